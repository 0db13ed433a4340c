using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf.ErrorFaults
{
    /// <summary>
    /// An error fault, that occurs, when exception other than defined are thrown.
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public class UnexpectedErrorFault
    {
        /// <summary>
        /// Only this text is serialized; the exception type and stack trace do not reach the
        /// client.
        /// </summary>
        private string message;

        /// <summary>
        /// Gets or sets the error message of fault
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return this.message; }
            internal set { this.message = value; }
        }


        /// <summary>
        /// Create a new ErrorFault
        /// </summary>
        public UnexpectedErrorFault(string message)
        {
            this.message = message;
        }
    }
}
