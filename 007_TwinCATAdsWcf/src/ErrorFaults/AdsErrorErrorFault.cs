using System.Linq;
using System.Runtime.Serialization;
using TwinCAT.Ads;



namespace TwinCAT.Ads.Wcf.ErrorFaults
{
    /// <summary>
    /// An error fault, that occurs, when Sending an Ads-Error-Code by an Ads-Method.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public class AdsErrorErrorFault
    {
        private string message;
        /// <summary>
        /// Both fields are data members, so the client receives the message together with the
        /// TwinCAT.Ads error code.
        /// </summary>
        private AdsErrorCode errorCode;

        /// <summary>
        /// Gets or sets a message for more detailed error description.
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return this.message; }
            internal set { this.message = value; }
        }
        /// <summary>
        /// Gets a detailed error code from the <see cref="TwinCAT.Ads.AdsErrorCode">AdsErrorCode</see> enumeration.
        /// </summary>
        [DataMember]
        public AdsErrorCode ErrorCode
        {
            get { return this.errorCode; }
            internal set { this.errorCode = value; }
        }


        /// <summary>
        /// Create a new ErrorFault
        /// </summary>
        public AdsErrorErrorFault(string message, AdsErrorCode errorCode)
        {
            this.message = message;
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Create a new ErrorFault with an empty message.
        /// </summary>
        public AdsErrorErrorFault(AdsErrorCode errorCode)
        {
            // An empty string rather than null, so a client reading Message from a fault built
            // this way never gets null.
            message = string.Empty;
            this.errorCode = errorCode;
        }
    }
}
