/*
 * These are client-side copies of the ADS service contracts that the tests open channels with,
 * kept under the same names and XML namespaces so that messages match the service. Overloads share
 * a C# method name but carry distinct operation Names, because one contract can't expose two
 * operations under one name, and those names must match the service's. The simplex contract is
 * sessionless, while the duplex one requires a session and names the callback contract through
 * which the service pushes notifications and state changes. Faults are typed on the client only
 * where a FaultContract lists them.
 */
using System.ServiceModel;
using TwinCAT.Ads.Wcf;
using TwinCAT.Ads.Wcf.ErrorFaults;

namespace Tests.Wcf
{
    /// <summary>
    /// Client copies of the service's internal contracts (same names and namespaces), with the
    /// operations that the tests call.
    /// </summary>
    [ServiceContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/TcAdsServiceSimplex", SessionMode = SessionMode.NotAllowed)]
    public interface ITcAdsServiceSimplex
    {
        /// <summary>
        /// Each listed FaultContract lets the client receive that fault as FaultException&lt;T&gt;
        /// instead of an untyped FaultException.
        /// </summary>
        [OperationContract(Name = "Read1")]
        [FaultContract(typeof(AdsErrorErrorFault))]
        byte[] Read(string netId, int port, string variableName, int length);

        /// <summary>
        /// Read2 also declares ArgumentErrorFault, which a read with a zero length produces.
        /// </summary>
        [OperationContract(Name = "Read2")]
        [FaultContract(typeof(AdsErrorErrorFault))]
        [FaultContract(typeof(ArgumentErrorFault))]
        byte[] Read(string netId, int port, int indexGroup, int indexOffset, int length);

        /// <summary>
        /// The long-index overload is a separate operation, Read3, not the int one widened.
        /// </summary>
        [OperationContract(Name = "Read3")]
        byte[] Read(string netId, int port, long indexGroup, long indexOffset, int length);

        [OperationContract]
        DeviceInfo ReadDeviceInfo(string netId, int port);

        [OperationContract]
        StateInfo ReadState(string netId, int port);

        [OperationContract(Name = "ReadWrite1")]
        [FaultContract(typeof(AdsErrorErrorFault))]
        byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer);

        [OperationContract(Name = "Write1")]
        [FaultContract(typeof(AdsErrorErrorFault))]
        void Write(string netId, int port, string variableName, byte[] buffer);

        [OperationContract(Name = "Write2")]
        void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer);

        /// <summary>
        /// Write6 sends length bytes of buffer starting at offset, not the whole buffer.
        /// </summary>
        [OperationContract(Name = "Write6")]
        void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer, int offset, int length);

        [OperationContract(Name = "WriteControl1")]
        void WriteControl(string netId, int port, StateInfo stateInfo);
    }

    /// <summary>
    /// The session is required because the callback channel and the per-session subscriptions
    /// belong to it.
    /// </summary>
    [ServiceContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/TcAdsServiceDuplex", SessionMode = SessionMode.Required,
                     CallbackContract = typeof(ITcAdsServiceCallbacks))]
    public interface ITcAdsServiceDuplex
    {
        [OperationContract]
        void SubscribeAdsNotificationEvent(string netId, int port);

        [OperationContract]
        void SubscribeAdsStateChangedEvent(string netId, int port);

        [OperationContract(Name = "AddDeviceNotification1")]
        int AddDeviceNotification(string netId, int port, string variableName, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData);

        [OperationContract(Name = "AddDeviceNotification2")]
        int AddDeviceNotification(string netId, int port, int indexGroup, int indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData);

        /// <summary>
        /// maxValues samples are collected before a single callback carries them together.
        /// </summary>
        [OperationContract(Name = "AddBufferedDeviceNotification2")]
        int AddBufferedDeviceNotification(string netId, int port, int indexGroup, int indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData);

        [OperationContract]
        void DeleteDeviceNotification(string netId, int port, int notificationHandle);

        /// <summary>
        /// This is the fault the tests expect when no subscription has set up a client for that net
        /// id and port.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AdsNotificationClientNotFoundErrorFault))]
        int GetTimeout(string netId, int port);

        [OperationContract]
        void SetTimeout(string netId, int port, int value);

        /// <summary>
        /// WriteControl is also on the duplex contract, so a state change made through the session
        /// reaches its own callback.
        /// </summary>
        [OperationContract(Name = "WriteControl1")]
        void WriteControl(string netId, int port, StateInfo stateInfo);
    }
}
