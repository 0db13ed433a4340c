using System;
using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Describes a version of TwinCAT ADS
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
     public struct AdsVersion
    {
        // Properties

        /// <summary>
        /// gets or sets the build number.
        /// </summary>
        [DataMember]
        public int Build{ get; set;}
        /// <summary>
        /// gets or sets the revision number.
        /// </summary>
        [DataMember]
        public byte Revision {get;set;}      
        /// <summary>
        /// Gets or sets the version number.
        /// </summary>
        [DataMember]
        public byte Version {get;set;}
    }
}
