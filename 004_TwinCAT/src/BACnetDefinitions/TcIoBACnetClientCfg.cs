/*
 * Holds a client id, IP, ADS port and two reserved bytes, 12 bytes total.
 */
namespace BACnetDefinitions
{
    public struct TcIoBACnetClientCfg
    {
        public int bacNetId;
        public int ipAddr;
        public ushort adsPort;
        public ushort reserved;

    }
}
