/*
 * Holds the communication data of one remote device: its identifier and network address, two
 * fields shown only in the visualisation, and the limits for APDU size, segmentation, timeouts and
 * retries, plus the Ethernet MAC address.
 */
namespace BACnetDefinitions
{
    public struct BACnetDevComData
    {
        public BACnetObjectIdentifier deviceObjIdentifier;
        public BACnetAddress netAddress;

        // Visu only parameters:
        public ushort udpPort;
        public uint iPadress;

        // Intern M_ value
        public ushort maxApdu;
        public ushort vendorId;
        public uint maxSegments;
        public uint segmentTimeout;
        public uint apduTimeout;
        public uint nApduRetries;
        public BACnetEthernetAddress ethernetMacAddr;
        public byte segmentsSupported;
        public byte reserved;
    }
}
