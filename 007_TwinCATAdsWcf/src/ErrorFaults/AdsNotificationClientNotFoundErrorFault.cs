/*
 * Wraps one text message in a WCF data contract, so the message is serialized under the declared
 * namespace.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

namespace TwinCAT.Ads.Wcf.ErrorFaults
{
    [DataContract(Namespace = "http://vendor.example/TwinCAT/Ads/Wcf/Types")]
    public class AdsNotificationClientNotFoundErrorFault
    {
        String message;

        /// <summary>
        /// Only this property is marked as a data member, so it alone is serialized; code outside
        /// this assembly can set the message only through the constructor.
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return message; }
            internal set { message = value; }
        }

        public AdsNotificationClientNotFoundErrorFault(String message)
        {
            this.message = message;
        }
    }

}
