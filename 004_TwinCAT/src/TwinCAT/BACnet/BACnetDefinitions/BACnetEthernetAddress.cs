using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Six consecutive bytes of an Ethernet MAC address, mac1 first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetEthernetAddress
    {
        public byte mac1;
        public byte mac2;
        public byte mac3;
        public byte mac4;
        public byte mac5;
        public byte mac6;

        /// <summary>
        /// Written as hex bytes separated by ':' ("00:01:05:1A:2B:3C"), the form ParseHelper reads.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", mac1, mac2, mac3, mac4, mac5, mac6);
        }
    }

    /// <summary>
    /// The 48 bit Neuron ID of a LonTalk node, six consecutive bytes, id1 first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetLonTalkNeuronId
    {
        public byte id1;
        public byte id2;
        public byte id3;
        public byte id4;
        public byte id5;
        public byte id6;
    }
}
