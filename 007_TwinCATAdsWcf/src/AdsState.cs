/*
 * Names the states an ADS device can report, as a data contract enum whose members are all marked
 * for serialization, numbered 0 to 17.
 */
using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Describes the ADS state of an ADS device.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public enum AdsState
    {
        [EnumMember]Invalid = 0,
        [EnumMember]Idle = 1,
        [EnumMember]Reset = 2,
        [EnumMember]Init = 3,
        [EnumMember]Start = 4,
        [EnumMember]Run = 5,
        [EnumMember]Stop = 6,
        [EnumMember]SaveConfig = 7,
        [EnumMember]LoadConfig = 8,
        [EnumMember]PowerFailure = 9,
        [EnumMember]PowerGood = 10,
        [EnumMember]Error = 11,
        [EnumMember]Shutdown = 12,
        [EnumMember]Suspend = 13,
        [EnumMember]Resume = 14,
        [EnumMember]Config = 15,
        [EnumMember]Reconfig = 16,
        /// <summary>
        /// Maxstates equals the count of the states before it, 0 through 16.
        /// </summary>
        [EnumMember]Maxstates = 17,
    }
}
