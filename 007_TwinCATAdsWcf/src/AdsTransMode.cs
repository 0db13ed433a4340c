using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Specifies when an ADS notification is sent.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public enum AdsTransMode
    {
        /// <summary>
        /// No member is zero, so a default AdsTransMode matches neither mode.
        /// </summary>
        [EnumMember]Cyclic = 3,
        [EnumMember]OnChange = 4,
    }
}
