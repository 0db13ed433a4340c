using System;
using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Specifies a member of a view
	/// some specific index that is allocated for the ADS protocol and is reserved for all devices.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public enum AdsReservedIndexOffset
    {
        /// <summary>
        /// (VT_I2) Index for ADS state read- and writeable.
        /// </summary>
        [EnumMember]DeviceDataAdsState = 0x0000,

        /// <summary>
        /// (VT_I2) Index for device state read- and writeable.
        /// </summary>
        [EnumMember]DeviceDataDeviceState = 0x0002,

        /// <summary>
        /// (VT_I4) Index for device config-ID read- and writeable.
        /// </summary>
        [EnumMember]DeviceDataConfigID = 0x0004,
    }
}
