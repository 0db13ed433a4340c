using System;
using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// DeviceInfo is a Datacontract used as inputparameter of the Read device info method.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public struct DeviceInfo
    {
        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Gets the version of the device.
        /// </summary>
        /// <value>The version.</value>
        [DataMember]
        public AdsVersion Version { get; set; }
    }
}
