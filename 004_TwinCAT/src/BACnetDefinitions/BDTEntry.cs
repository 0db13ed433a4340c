/*
 * Two entry layouts share an IP and a mask and differ only in the width of udpPort.
 */
namespace BACnetDefinitions
{
    public struct BDTEntry
    {
        public IpEntry ipAddr; /* structure */
        public MaskEntry mask; /* structure */
        public uint udpPort;

    }

    /// <summary>
    /// udpPort here is a 2-byte ushort, not the 4-byte uint of BDTEntry, so the two structs aren't
    /// interchangeable byte for byte.
    /// </summary>
    public struct BDTEntryNoAlign
    {
        public IpEntry ipAddr; /* structure */
        public MaskEntry mask; /* structure */
        public ushort udpPort;

    }
}
