using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Provides information about the state of the ADS device.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public struct StateInfo
    {
        /// <summary>
        /// gets or sets the ADS state of the ADS device.
        /// </summary>
        [DataMember]
        public AdsState AdsState { get; set; }
        /// <summary>
        /// Gets or sets the device state of the ADS device.
        /// </summary>
        [DataMember]
        public short DeviceState { get; set; }
    }
}
