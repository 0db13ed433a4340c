/*
 * Contract behavior attribute whose only active hook installs a SilverlightFaultMessageInspector
 * into the service's dispatch runtime. That inspector turns the HTTP status of every fault reply
 * into 200. The other three hooks are empty, so client runtimes, binding parameters and validation
 * stay unchanged.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace TwinCAT.Ads.Wcf.BehaviorAttributes
{
    /// <summary>
    /// Add this attribute to the Class, if you need to call WCF Methods by silverlight.
    /// <b>No exception handling occur.</b>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SilverlightFaultBehaviorAttribute : Attribute, IContractBehavior
    {
        #region IContractBehavior Members

        /// <summary>
        /// WCF calls this when it builds the dispatcher for an endpoint with this contract, and
        /// each call adds a new inspector instance.
        /// </summary>
        void System.ServiceModel.Description.IContractBehavior.ApplyDispatchBehavior(System.ServiceModel.Description.ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.DispatchRuntime dispatchRuntime)
        {
            SilverlightFaultMessageInspector messageInspector = new SilverlightFaultMessageInspector();
            dispatchRuntime.MessageInspectors.Add(messageInspector);
        }

        void System.ServiceModel.Description.IContractBehavior.AddBindingParameters(System.ServiceModel.Description.ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
            
        }

        

        /// <summary>
        /// Left empty, so proxies built from the contract get no inspector.
        /// </summary>
        void System.ServiceModel.Description.IContractBehavior.ApplyClientBehavior(System.ServiceModel.Description.ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
        {
            
        }

        /// <summary>
        /// No checks are made, so any contract or endpoint is accepted.
        /// </summary>
        void System.ServiceModel.Description.IContractBehavior.Validate(System.ServiceModel.Description.ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint)
        {
            
        }

        #endregion
    }
}
