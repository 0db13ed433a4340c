/*
 * Contract with one session-less operation, mapped by WebGet to the relative URI
 * clientaccesspolicy.xml.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace TwinCAT.Ads.Wcf
{
    [ServiceContract(SessionMode = SessionMode.NotAllowed)]
    public interface IClientAccessPolicyProvider
    {
        [OperationContract]
        [WebGet(UriTemplate = "clientaccesspolicy.xml")]
        Message GetClientAccessPolicy();
    }
}
