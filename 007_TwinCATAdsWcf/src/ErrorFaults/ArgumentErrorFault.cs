using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf.ErrorFaults
{
    /// <summary>
    /// An error fault that occurs, when calling Service-Methods.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public class ArgumentErrorFault
    {
        /// <summary>
        /// The message is the only field, so the client receives no parameter name or value beyond
        /// what the service puts in this text.
        /// </summary>
        private string message;

        /// <summary>
        /// Gets or sets the error message of fault
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return this.message; }
            // The setter is internal, so code outside this assembly can only read the message.
            internal set { this.message = value; }
        }


        /// <summary>
        /// Create a new ErrorFault
        /// </summary>
        public ArgumentErrorFault(string message)
        {
            this.message = message;
        }
    }
}
