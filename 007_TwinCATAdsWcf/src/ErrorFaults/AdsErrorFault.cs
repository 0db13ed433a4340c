using System.Runtime.Serialization;
using TwinCAT.Ads;

namespace TwinCAT.Ads.Wcf.ErrorFaults
{
    /// <summary>
    /// An error fault, that occurs, when Sending an Ads-Error-Code by an Ads-Method.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public class AdsErrorFault
    {
        private string message;

        /// <summary>
        /// Gets or sets a message for more detailed error description.
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return this.message; }
            // This fault carries only text; AdsErrorErrorFault is the variant that also carries an
            // AdsErrorCode.
            internal set { this.message = value; }
        }


        /// <summary>
        /// Create a new ErrorFault
        /// </summary>
        public AdsErrorFault(string message)
        {
            this.message = message;
        }
    }
}
