/*
 * Declares a sessionless WCF service contract through which clients read, write, read-and-write
 * and control-write raw byte data on an ADS target, or query its device information and state. The
 * target is named by netId and port on every call, because no session exists to remember it. The
 * overloads differ in how the data is addressed (a variable name, an int index pair or a long
 * index pair) and in whether a buffer offset and length are passed. Each overload carries an
 * explicit wire name so that all of them can live in one contract. Errors come back as the typed
 * faults declared on each operation.
 */
namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// SessionMode.NotAllowed makes the service reject session-based bindings, so nothing such as a
    /// connection or target carries over between calls, and each operation must name its target
    /// itself. The known-type list tells the serializer which enum, state and fault types may
    /// appear in messages. A type used where a less specific type is declared would fail to
    /// deserialize unless it is listed here. Changing the Namespace string changes every message
    /// and action name, which breaks existing clients.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://privalix.com/TwinCAT/Ads/Wcf/TcAdsServiceSimplex", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.AdsTransMode))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.AmsRouterState))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.StateInfo))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.AdsState))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.AmsPort))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.Wcf.AdsReservedIndexOffset))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.AdsErrorCode))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TwinCAT.Ads.AdsReservedIndexGroups))]
    internal interface ITcAdsServiceSimplex
    {
        /// <summary>
        /// WCF requires operation names to be unique within a contract, but C# overloads share one
        /// method name, so each overload sets Name; without it the service cannot build its
        /// description. Renaming Read1 changes the wire action, and clients built against the old
        /// name stop matching. This overload addresses data by a variable name string and asks for
        /// length bytes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Read1")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] Read(string netId, int port, string variableName, int length);
        
        /// <summary>
        /// Same request as Read1, but addressed by an index group and index offset that fit in int.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Read2")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] Read(string netId, int port, int indexGroup, int indexOffset, int length);
        
        /// <summary>
        /// The long overload exists for index values outside Int32 range. For example, 3000000000
        /// cannot be passed to Read2, whose int parameters top out at 2147483647, but it fits here.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Read3")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] Read(string netId, int port, long indexGroup, long indexOffset, int length);
        
        /// <summary>
        /// This operation takes no length, buffer or name, and it declares no ArgumentErrorFault. A
        /// typed fault that is not listed for an operation does not reach the client as that type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        TwinCAT.Ads.Wcf.DeviceInfo ReadDeviceInfo(string netId, int port);
        
        /// <summary>
        /// Returns a StateInfo, the same type WriteControl accepts, so a client can read a state,
        /// change it and send it back. With no session, nothing ties the two calls together or
        /// guards against a change made between them.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        TwinCAT.Ads.Wcf.StateInfo ReadState(string netId, int port);
        
        /// <summary>
        /// Sends wrbuffer and asks for rdLength bytes back within a single operation, addressed by
        /// an int index pair.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="ReadWrite1")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer);
        
        /// <summary>
        /// Long-index form of ReadWrite1, for group or offset values beyond Int32 range.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="ReadWrite2")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] ReadWrite(string netId, int port, long indexGroup, long indexOffset, int rdLength, byte[] wrbuffer);
        
        /// <summary>
        /// Adds wrOffset and wrLength as separate message parts next to wrbuffer. The contract does
        /// not check them against the buffer's length; it only declares ArgumentErrorFault as a
        /// possible reply.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="ReadWrite3")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer, int wrOffset, int wrLength);
        
        /// <summary>
        /// Long-index form of ReadWrite3, with the same separate wrOffset and wrLength parts.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="ReadWrite4")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        byte[] ReadWrite(string netId, int port, long indexGroup, long indexOffset, int rdLength, byte[] wrbuffer, int wrOffset, int wrLength);
        
        /// <summary>
        /// Writes the whole buffer to a target addressed by variable name. It returns nothing, so
        /// success is signalled only by the absence of a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write1")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, string variableName, byte[] buffer);
        
        /// <summary>
        /// Int-index form of Write1.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write2")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer);
        
        /// <summary>
        /// Long-index form of Write2, for index values that do not fit in int.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write3")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer);
        
        /// <summary>
        /// Name-addressed write that passes offset and length with the buffer. It relates to Write1
        /// the same way ReadWrite3 relates to ReadWrite1.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write4")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, string variableName, byte[] buffer, int offset, int length);
        
        /// <summary>
        /// Int-index write with an explicit offset and length accompanying the buffer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write5")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer, int offset, int length);
        
        /// <summary>
        /// Long-index counterpart of Write5.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write6")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer, int offset, int length);
        
        /// <summary>
        /// Carries no data, only the target and index pair. Like the other operations without a
        /// buffer, length or name, it declares no ArgumentErrorFault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write7")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, int indexGroup, int indexOffset);
        
        /// <summary>
        /// Long-index form of Write7, for index values beyond Int32 range.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="Write8")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void Write(string netId, int port, long indexGroup, long indexOffset);
        
        /// <summary>
        /// Sends only the StateInfo and, like the other operations that take no buffer, length or
        /// name, declares no ArgumentErrorFault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="WriteControl1")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void WriteControl(string netId, int port, TwinCAT.Ads.Wcf.StateInfo stateInfo);
        
        /// <summary>
        /// Adds a buffer with offset and length to the control write. With them it gains
        /// ArgumentErrorFault, which every operation in this contract taking a buffer, length or
        /// variable name declares.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="WriteControl2")]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.UnexpectedErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.ArgumentErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorErrorFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(TwinCAT.Ads.Wcf.ErrorFaults.AdsErrorFault))]
        void WriteControl(string netId, int port, TwinCAT.Ads.Wcf.StateInfo stateInfo, byte[] buffer, int offset, int length);
    }
}
