using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.Net;
using TwinCAT.Ads.Wcf.ErrorFaults;

namespace TwinCAT.Ads.Wcf.BehaviorAttributes
{
    /// <summary>
    /// Is part of the Silverlight-Fault and enables full support of faultcontexts for silverlight.
    /// </summary>
    public class SilverlightFaultMessageInspector : IDispatchMessageInspector
    {
        #region IDispatchMessageInspector Members

        /// <summary>
        /// Befores the send reply.
        /// </summary>
        /// <param name="reply">The reply.</param>
        /// <param name="correlationState">State of the correlation.</param>
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            // Fault replies normally go out with an HTTP error status, which the browser plugin
            // hides from the client. Forcing 200 lets the client read the fault body.
            if (reply.IsFault)
            {
                HttpResponseMessageProperty respProp = new HttpResponseMessageProperty();
                respProp.StatusCode = System.Net.HttpStatusCode.OK;
                reply.Properties[HttpResponseMessageProperty.Name] = respProp;
            }
        }

        /// <summary>
        /// Afters the receive request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="instanceContext">The instance context.</param>
        public object AfterReceiveRequest(ref Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            // No correlation state is needed, because BeforeSendReply ignores it.
            return null;
        }

        #endregion
    }
}
