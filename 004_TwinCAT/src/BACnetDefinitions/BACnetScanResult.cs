/*
 * Records one discovered device: identifier, network address, IP, UDP port, vendor and Ethernet
 * MAC.
 */
namespace BACnetDefinitions
{
   public struct BACnetScanResult
    {
        public BACnetObjectIdentifier deviceObjIdentifier;

        /* Required */
        public BACnetAddress netAddress;

        /* Optional in BACnetAddress*/
        public int ipAddress;
        /// <summary>
        /// The port and vendor id are each 2-byte unsigned values, so 65535 is the largest either
        /// can hold.
        /// </summary>
        public ushort udpPort;
        public ushort vendorId;

        /* Optional in BACnetAddress*/
        public BACnetEthernetAddress ethernetMacAddr;

    }
}
