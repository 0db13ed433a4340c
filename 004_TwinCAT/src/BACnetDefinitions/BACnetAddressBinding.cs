/*
 * Pairs a device object identifier with the network address that device is reached at.
 */
namespace BACnetDefinitions
{
    public struct BACnetAddressBinding
    {
        public BACnetObjectIdentifier deviceObjectIdentifier;
        public BACnetAddress deviceAddress;
    }
}
