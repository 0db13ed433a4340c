using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// An IPv4 address: ip1 to ip4 in the order they are written ("ip1.ip2.ip3.ip4"); Ip holds
    /// the same four bytes as one number.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IpEntry
    {
        [FieldOffset(0)] public byte ip1;
        [FieldOffset(1)] public byte ip2;
        [FieldOffset(2)] public byte ip3;
        [FieldOffset(3)] public byte ip4;
        [FieldOffset(0)] public UInt32 Ip;

        /// <summary>
        /// Written in dotted form, which ParseHelper reads.
        /// </summary>
        public override string ToString()
        {
            return ip1 + "." + ip2 + "." + ip3 + "." + ip4;
        }
    }

    /// <summary>
    /// An IPv4 network mask, laid out as IpEntry.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct MaskEntry
    {
        [FieldOffset(0)] public byte mask1;
        [FieldOffset(1)] public byte mask2;
        [FieldOffset(2)] public byte mask3;
        [FieldOffset(3)] public byte mask4;
        [FieldOffset(0)] public UInt32 Ip;

        /// <summary>
        /// Written in dotted form, which ParseHelper reads.
        /// </summary>
        public override string ToString()
        {
            return mask1 + "." + mask2 + "." + mask3 + "." + mask4;
        }
    }

    /// <summary>
    /// Settings of the BACnet broadcast management device; the parameter TcIoBACnetBBMDSettings
    /// holds this struct followed by the entries of the broadcast distribution table (BDTEntry).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BBMDSettings
    {
        public bool useBBMD;
        public bool registerRemote;
        public bool allowForeignDevices;
        /// <summary>
        /// Sizes of the broadcast distribution table and of the foreign device table.
        /// </summary>
        public UInt32 bdTableSize;
        public UInt32 fdTableSize;
        /// <summary>
        /// Address of the remote BBMD to register at, and the time to live of that registration
        /// in seconds.
        /// </summary>
        public UInt32 remoteBBMDIp;
        public UInt16 ttl;
        public UInt16 udpPort;
    }
}
