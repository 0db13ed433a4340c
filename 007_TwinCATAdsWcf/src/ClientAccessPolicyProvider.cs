/*
 * Answers the HTTP GET declared on the policy contract by reading clientaccesspolicy.xml from the
 * folder that holds this assembly and returning it as a raw WCF message.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using TwinCAT.Ads.Wcf.ErrorFaults;
using System.Xml;
using System.Reflection;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Each call gets a new instance, and ASP.NET compatibility mode is refused.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.NotAllowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class ClientAccessPolicyProvider : IClientAccessPolicyProvider
    {
        /// <summary>
        /// Gets the client access policy.
        /// </summary>
        public Message GetClientAccessPolicy()
        {
            string assembly = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);
            XmlReader reader = XmlReader.Create(assembly + "/clientaccesspolicy.xml");
            // MessageVersion.None gives a bare body with no SOAP envelope, as a plain HTTP GET
            // expects.
            return Message.CreateMessage(MessageVersion.None, "", reader);
        }
    }
}
