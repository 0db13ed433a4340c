// Stand-in for TwinCAT.Ads: state, device information and version of an ADS device.
namespace TwinCAT.Ads
{
    /// <summary>
    /// Holders of a device's state, name and version; only StateInfo lets its values be set after
    /// construction.
    /// </summary>
    public struct StateInfo
    {
        public StateInfo(AdsState adsState, short deviceState) : this()
        {
            AdsState = adsState;
            DeviceState = deviceState;
        }

        public AdsState AdsState { get; set; }

        public short DeviceState { get; set; }
    }

    public struct DeviceInfo
    {
        public DeviceInfo(string name, AdsVersion version) : this()
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }

        public AdsVersion Version { get; private set; }
    }

    public class AdsVersion
    {
        public AdsVersion(byte version, byte revision, short build)
        {
            Version = version;
            Revision = revision;
            Build = build;
        }

        public byte Version { get; private set; }

        public byte Revision { get; private set; }

        public short Build { get; private set; }
    }
}
