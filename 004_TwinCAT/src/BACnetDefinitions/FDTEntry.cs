/*
 * Holds an IP entry with port, time to live, purge seconds and flags.
 */
namespace BACnetDefinitions
{
    public struct FDTEntry
    {
        public IpEntry ipAddr; /* structure */
        public ushort udpPort;
        public ushort timeToLiveSecs;
        public ushort purgeSecs;
        public ushort flags;
    }
}
