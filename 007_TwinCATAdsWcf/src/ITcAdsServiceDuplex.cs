using System;
using System.ServiceModel;
using TwinCAT.Ads.Wcf.ErrorFaults;



namespace TwinCAT.Ads.Wcf {
    /// <summary>
    /// Interface to an ADS service on a remote device.<br />
    /// Use the AdsClient and the AdsNetClientDuplex class, to connect and disconnect to the service.<br />
    /// Make sure, that the service is running and activated.<br />
    /// </summary>
    [ServiceContractAttribute(Namespace="http://privalix.com/TwinCAT/Ads/Wcf/TcAdsServiceDuplex", SessionMode=SessionMode.Required, CallbackContract=typeof(ITcAdsServiceCallbacks))]
    [ServiceKnownTypeAttribute(typeof(UnexpectedErrorFault))]
    [ServiceKnownTypeAttribute(typeof(AdsErrorFault))]
    [ServiceKnownTypeAttribute(typeof(AdsErrorErrorFault))]
    [ServiceKnownTypeAttribute(typeof(ArgumentErrorFault))]
    [ServiceKnownTypeAttribute(typeof(AdsNotificationClientNotFoundErrorFault))]
    [ServiceKnownTypeAttribute(typeof(AdsState))]
    [ServiceKnownTypeAttribute(typeof(AdsTransMode))]
    [ServiceKnownTypeAttribute(typeof(AdsErrorCode))]
    [ServiceKnownTypeAttribute(typeof(AdsReservedIndexOffset))]
    [ServiceKnownTypeAttribute(typeof(AdsReservedIndexGroups))]
    [ServiceKnownTypeAttribute(typeof(AmsPort))]
    [ServiceKnownTypeAttribute(typeof(AmsRouterState))]
    [ServiceKnownTypeAttribute(typeof(StateInfo))]
    internal interface ITcAdsServiceDuplex {
        
        /// <summary>
        /// Subscribes an event for an ads notification.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        void SubscribeAdsNotificationEvent(string netId, int port);
        
        /// <summary>
        /// Subscribes an event for a ads notification error.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        void SubscribeAdsNotificationErrorEvent(string netId, int port);
        
        /// <summary>
        /// Subscribes an event for a notification on a device state changed.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        void SubscribeAdsStateChangedEvent(string netId, int port);
        
        /// <summary>
        /// Subscribes an event for a notification at a symbol with changing version.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        void SubscribeAdsSymbolVersionChangedEvent(string netId, int port);
        
        /// <summary>
        /// Subscribes an event for a notification at a state change of the AMS reouter.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        void SubscribeAmsRouterNotificationEvent(string netId, int port);
        
        /// <summary>
        /// Registers a device for notification. Only if the value changes, the client is notified.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="variableName">variable name of local plc variable. The value will be hashed to the right index groupp and offset by the remoteservice.</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <param name="transMode">indicating how often the server will be send its value</param>
        /// <param name="cycleTime">Cycles are indexed in ms. maxDelay / Cycle time = cycle count</param>
        /// <param name="maxDelay">the maximum delay time, before the server sends the message</param>
        /// <param name="userData">this object will be sent back to the client with the event</param>
        /// <returns>returns the notification handle</returns>
        [OperationContractAttribute(Name="AddDeviceNotification1")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        int AddDeviceNotification(string netId, int port, string variableName, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData);
        
        /// <summary>
        /// Registers a device for notification. Only if the value changes, the client is notified.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <param name="transMode">indicating how often the server will be send its value</param>
        /// <param name="cycleTime">Cycles are indexed in ms. maxDelay / Cycle time = cycle count</param>
        /// <param name="maxDelay">the maximum delay time, before the server sends the message</param>
        /// <param name="userData">this object will be sent back to the client with the event</param>
        /// <returns>returns the notification handle</returns>
        [OperationContractAttribute(Name="AddDeviceNotification2")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        int AddDeviceNotification(string netId, int port, int indexGroup, int indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData);
        
        /// <summary>
        /// Registers a device for notification. Only if the value changes, the client is notified.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <param name="transMode">indicating how often the server will be send its value</param>
        /// <param name="cycleTime">Cycles are indexed in ms. maxDelay / Cycle time = cycle count</param>
        /// <param name="maxDelay">the maximum delay time, before the server sends the message</param>
        /// <param name="userData">this object will be sent back to the client with the event</param>
        /// <returns>returns the notification handle</returns>
        [OperationContractAttribute(Name="AddDeviceNotification3")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        int AddDeviceNotification(string netId, int port, long indexGroup, long indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData);
        
        /// <summary>
        /// Adds a device notification, that caches all his received values.<br />
        /// When maxValues is equal or greater then 1, the callback function
        /// of the IAdsClientDuplex is called with an int array.<br />
        /// The values are inserted with increasing index.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="variableName">variable name of local plc variable. The value will be hashed to the right index groupp and offset by the remoteservice.</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <param name="transMode">indicating how often the server will be send its value</param>
        /// <param name="cycleTime">Cycles are indexed in ms. maxDelay / Cycle time = cycle count</param>
        /// <param name="maxDelay">the maximum delay time, before the server sends the message</param>
        /// <param name="maxValues">number of maximum buffered values (&gt; 0)</param>
        /// <param name="userData">this object will be sent back to the client with the event</param>
        /// <returns>returns the notification handle</returns>
        [OperationContractAttribute(Name="AddBufferedDeviceNotification1")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        int AddBufferedDeviceNotification(string netId, int port, string variableName, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData);
        
        /// <summary>
        /// Adds a device notification, that caches all his received values.<br />
        /// When maxValues is equal or greater then 1, the callback function
        /// of the IAdsClientDuplex is called with an int array.<br />
        /// The values are inserted with increasing index.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <param name="transMode">indicating how often the server will be send its value</param>
        /// <param name="cycleTime">Cycles are indexed in ms. maxDelay / Cycle time = cycle count</param>
        /// <param name="maxDelay">the maximum delay time, before the server sends the message</param>
        /// <param name="maxValues">number of maximum buffered values (&gt; 0)</param>
        /// <param name="userData">this object will be sent back to the client with the event</param>
        /// <returns>returns the notification handle</returns>
        [OperationContractAttribute(Name="AddBufferedDeviceNotification2")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        int AddBufferedDeviceNotification(string netId, int port, int indexGroup, int indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData);
        
        /// <summary>
        /// Adds a device notification, that caches all his received values.<br />
        /// When maxValues is equal or greater then 1, the callback function
        /// of the IAdsClientDuplex is called with an int array.<br />
        /// The values are inserted with increasing index.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <param name="transMode">indicating how often the server will be send its value</param>
        /// <param name="cycleTime">Cycles are indexed in ms. maxDelay / Cycle time = cycle count</param>
        /// <param name="maxDelay">the maximum delay time, before the server sends the message</param>
        /// <param name="maxValues">number of maximum buffered values (&gt; 0)</param>
        /// <param name="userData">this object will be sent back to the client with the event</param>
        /// <returns>returns the notification handle</returns>
        [OperationContractAttribute(Name="AddBufferedDeviceNotification3")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        int AddBufferedDeviceNotification(string netId, int port, long indexGroup, long indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData);
        
        /// <summary>
        /// Deletes a device notification.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="notificationHandle">Notification handle, previously returned by the AddDeviceNotification method.</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        void DeleteDeviceNotification(string netId, int port, int notificationHandle);
        
        /// <summary>
        /// Gets the timeout now set in the AdsClient object.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <returns>returns the timeout in ms</returns>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsNotificationClientNotFoundErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        int GetTimeout(string netId, int port);
        
        /// <summary>
        /// Sets the timeout for subsequent communication.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="value">timeout value in milliseconds</param>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsNotificationClientNotFoundErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        void SetTimeout(string netId, int port, int value);
        
        /// <summary>
        /// Reads bytes for variable name.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="variableName">variable name of local plc variable. The value will be hashed to the right index groupp and offset by the remoteservice.</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <returns>Returns a byte array with the read bytes</returns>
        [OperationContractAttribute(Name="Read1")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        byte[] Read(string netId, int port, string variableName, int length);
        
        /// <summary>
        /// Reads bytes for a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <returns>Returns a byte array with the read bytes</returns>
        [OperationContractAttribute(Name="Read2")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        byte[] Read(string netId, int port, int indexGroup, int indexOffset, int length);
        
        /// <summary>
        /// Reads bytes for a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="length">number of bytes, the variable has</param>
        /// <returns>Returns a byte array with the read bytes</returns>
        [OperationContractAttribute(Name="Read3")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        byte[] Read(string netId, int port, long indexGroup, long indexOffset, int length);
        
        /// <summary>
        /// Reads device information.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <returns>Returns a DeviceInfo object containing all information available</returns>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        DeviceInfo ReadDeviceInfo(string netId, int port);
        
        /// <summary>
        /// Reads the state of a remote device.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <returns>Returns StateInfo, containing the AdsState and the DeviceState</returns>
        [OperationContractAttribute()]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        StateInfo ReadState(string netId, int port);
        
        /// <summary>
        /// Writes and reads bytes to and from a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="rdLength">number of bytes to read</param>
        /// <param name="wrbuffer">Data to write</param>
        /// <returns>byte array with Data read</returns>
        [OperationContractAttribute(Name="ReadWrite1")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer);
        
        /// <summary>
        /// Writes and reads bytes to and from a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="rdLength">number of bytes to read</param>
        /// <param name="wrbuffer">byte array to write</param>
        /// <returns>byte array with Data read</returns>
        [OperationContractAttribute(Name="ReadWrite2")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        byte[] ReadWrite(string netId, int port, long indexGroup, long indexOffset, int rdLength, byte[] wrbuffer);
        
        /// <summary>
        /// Writes and reads bytes to and from a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="rdLength">number of bytes to read</param>
        /// <param name="wrbuffer">Data to write</param>
        /// <param name="wrOffset">buffer offset of the data to write</param>
        /// <param name="wrLength">number of bytes to write</param>
        /// <returns>byte array with Data read</returns>
        [OperationContractAttribute(Name="ReadWrite3")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer, int wrOffset, int wrLength);
        
        /// <summary>
        /// Writes and reads bytes to and from a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="rdLength">number of bytes to read</param>
        /// <param name="wrbuffer">byte array to write</param>
        /// <param name="wrOffset">buffer offset of the data to write</param>
        /// <param name="wrLength">number of bytes to write</param>
        /// <returns>byte array with Data read</returns>
        [OperationContractAttribute(Name="ReadWrite4")]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        byte[] ReadWrite(string netId, int port, long indexGroup, long indexOffset, int rdLength, byte[] wrbuffer, int wrOffset, int wrLength);
        
        /// <summary>
        /// Writes the bytes of variable name.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="variableName">variable name of local plc variable. The value will be hashed to the right index groupp and offset by the remoteservice.</param>
        /// <param name="buffer">byte array to write</param>
        [OperationContractAttribute(Name="Write1")]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        void Write(string netId, int port, string variableName, byte[] buffer);
        
        /// <summary>
        /// Writes bytes into a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="buffer">byte array to write</param>
        [OperationContractAttribute(Name="Write2")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer);
        
        /// <summary>
        /// Writes bytes into a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="buffer">byte array to write</param>
        [OperationContractAttribute(Name="Write3")]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer);
        
        /// <summary>
        /// Writes the bytes of variable name.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="variableName">variable name of local plc variable. The value will be hashed to the right index groupp and offset by the remoteservice.</param>
        /// <param name="buffer">byte array to write</param>
        /// <param name="offset">buffer offset of the data to write</param>
        /// <param name="length">number of bytes to write</param>
        [OperationContractAttribute(Name="Write4")]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        void Write(string netId, int port, string variableName, byte[] buffer, int offset, int length);
        
        /// <summary>
        /// Writes bytes into a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="buffer">byte array to write</param>
        /// <param name="offset">buffer offset of the data to write</param>
        /// <param name="length">number of bytes to write</param>
        [OperationContractAttribute(Name="Write5")]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer, int offset, int length);
        
        /// <summary>
        /// Writes bytes into a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        /// <param name="buffer">byte array to write</param>
        /// <param name="offset">buffer offset of the data to write</param>
        /// <param name="length">number of bytes to write</param>
        [OperationContractAttribute(Name="Write6")]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer, int offset, int length);
        
        /// <summary>
        /// Writes data of zero length into a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        [OperationContractAttribute(Name="Write7")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        void Write(string netId, int port, int indexGroup, int indexOffset);
        
        /// <summary>
        /// Writes data of zero length into a certain index group and offset.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="indexGroup">Index group of the service</param>
        /// <param name="indexOffset">Index offset of the service</param>
        [OperationContractAttribute(Name="Write8")]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        void Write(string netId, int port, long indexGroup, long indexOffset);
        
        /// <summary>
        /// Writes the ads and device state of a remote ads device.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="stateInfo">StateInfo containing the new ads and device state, that will be written..</param>
        [OperationContractAttribute(Name="WriteControl1")]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        void WriteControl(string netId, int port, StateInfo stateInfo);
        
        /// <summary>
        /// Writes the ads and device state of a remote ads device, with additional data.
        /// </summary>
        /// <param name="netId">Net id of the remote device.</param>
        /// <param name="port">Ams port number of the remote service. For example: 10000</param>
        /// <param name="stateInfo">StateInfo containing the new ads and device state, that will be written.</param>
        /// <param name="buffer">Contains additional data</param>
        /// <param name="offset">Offset position in the data buffer</param>
        /// <param name="length">Data length</param>
        [OperationContractAttribute(Name="WriteControl2")]
        [FaultContractAttribute(typeof(UnexpectedErrorFault))]
        [FaultContractAttribute(typeof(ArgumentErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorErrorFault))]
        [FaultContractAttribute(typeof(AdsErrorFault))]
        void WriteControl(string netId, int port, StateInfo stateInfo, byte[] buffer, int offset, int length);
    }
}
