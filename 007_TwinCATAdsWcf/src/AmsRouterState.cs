using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// The contract type name is AmsRouterState, which is also what
    /// ITcAdsServiceCallbacks.AmsRouterNotification uses.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public enum AmsRouterState
    {
        /// <summary>
        /// The AmsRouter is in the state; it starts to receive and send messages.
        /// </summary>
        [EnumMember]Stop = 0,
        /// <summary>
        /// The AmsRouter does not accept route configurations.
        /// </summary>
        [EnumMember]Start = 1,
        [EnumMember]Removed = 2,
    }
}
