using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Is used to define the address-type (choice) which is used to select a destination device.
    /// </summary>
    public enum BACnetAddressChoice
    {
        /// <summary>
        /// Members carry no explicit values, so each choice is its declaration position starting at
        /// zero; inserting or reordering entries renumbers every later choice.
        /// </summary>
        Ethernet,
        Arcnet,
        MsTp,
        LonTalk,
        LonTalkNeuronId,
        Address_3,
        Address_4,
        Address_5,
        /// <summary>
        /// Address->needed on destination address
        /// </summary>
        Broadcast,
    }

    /// <summary>
    /// Explicit offsets pin each byte to its position, so this struct is exactly three consecutive
    /// bytes with addr1 first.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetAddress_3
    {
        /// <summary>
        /// First byte of address
        /// </summary>
        [FieldOffset(0)]
        public byte addr1;
        /// <summary>
        /// Second byte of address
        /// </summary>
        [FieldOffset(1)]
        public byte addr2;
        /// <summary>
        /// Third byte of address
        /// </summary>
        [FieldOffset(2)]
        public byte addr3;
    }

    /// <summary>
    /// Four consecutive bytes at offsets 0 to 3, addr1 first; adding a field at another offset
    /// changes the marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetAddress_4
    {
        /// <summary>
        /// First byte of address
        /// </summary>
        [FieldOffset(0)]
        public byte addr1;
        /// <summary>
        /// Second byte of address
        /// </summary>
        [FieldOffset(1)]
        public byte addr2;
        /// <summary>
        /// Third byte of address
        /// </summary>
        [FieldOffset(2)]
        public byte addr3;
        /// <summary>
        /// Fourth byte of address
        /// </summary>
        [FieldOffset(3)]
        public byte addr4;
    }

    /// <summary>
    /// Five consecutive bytes at offsets 0 to 4, addr1 first.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetAddress_5
    {
        /// <summary>
        /// First byte of address
        /// </summary>
        [FieldOffset(0)]
        public byte addr1;
        /// <summary>
        /// Second byte of address
        /// </summary>
        [FieldOffset(1)]
        public byte addr2;
        /// <summary>
        /// Third byte of address
        /// </summary>
        [FieldOffset(2)]
        public byte addr3;
        /// <summary>
        /// Fourth byte of address
        /// </summary>
        [FieldOffset(3)]
        public byte addr4;
        /// <summary>
        /// Fifth byte of address
        /// </summary>
        [FieldOffset(4)]
        public byte addr5;
    }

    /// <summary>
    /// Two consecutive bytes, lon1 at offset 0 and lon2 at offset 1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetLonTalkAddress
    {
        /// <summary>
        /// First byte of address
        /// </summary>
        [FieldOffset(0)]
        public byte lon1;
        /// <summary>
        /// Second byte of address
        /// </summary>
        [FieldOffset(1)]
        public byte lon2;
    }

}
