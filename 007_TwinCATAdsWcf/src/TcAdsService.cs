using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using System.IO;
using System.Reflection;
using TwinCAT.Ads.Wcf.Properties;
using TwinCAT.Ads.Wcf.BehaviorAttributes;
using TwinCAT.Ads.Wcf.ErrorFaults;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// <para>Implementing the TcAdsService class</para>
    /// <para>The service contract is defined in ITcAdsServiceDuplex as a duplex connection.</para>
    /// <para>Read</para>
    /// <para>ReadDeviceInfo</para>
    /// <para>ReadState</para>
    /// <para>ReadWrite</para>
    /// <para>Write</para>
    /// <para>WriteControl</para>
    /// <para>AddDeviceNotification</para>
    /// <para>DeleteDeviceNotification</para>
    /// </summary>
    [ServiceBehavior(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/TcAdsService",
                     InstanceContextMode = InstanceContextMode.PerSession,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    [SilverlightFaultBehavior]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.NotAllowed)]
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class TcAdsService : ITcAdsServiceDuplex,
                                ITcAdsServiceSimplex,
                                IErrorHandler,
                                IServiceBehavior,
                                IDisposable
    {
        /// <summary>
        /// 5s interval to transmit a heartbeat to the client.
        /// </summary>
        private const int CLIENT_HEARTBEAT_INTERVAL = 5000;

        /// <summary>
        /// The operation session context.
        /// </summary>
        private OperationContext sessionOperationContext;
        /// <summary>
        /// The callback channel for communication back to the duplex client.
        /// </summary>
        private ITcAdsServiceCallbacks sessionCallbackChannel;

        /// <summary>
        /// List of antive TcAdsClient connections for handling ADS notifications.
        /// </summary>
        private List<TcAdsClient> adsClientCache = new List<TcAdsClient>();

        /// <summary>
        /// List of all active ADS notification handles.
        /// </summary>
        private List<AdsNotification> adsNotifiactionCache = new List<AdsNotification>();

        /// <summary>
        /// List of all active buffered ADS notification handles.
        /// </summary>
        private List<BufferedAdsNotification> bufferedAdsNotificationCache = new List<BufferedAdsNotification>();

        /// <summary>
        /// Initializes a new instance of the TcAdsService class.
        /// </summary>
        public TcAdsService()
        {
            if (OperationContext.Current != null && OperationContext.Current.EndpointDispatcher.ContractName.Equals("ITcAdsServiceDuplex"))
            {
                sessionOperationContext = OperationContext.Current;
                sessionCallbackChannel = sessionOperationContext.GetCallbackChannel<ITcAdsServiceCallbacks>();
                ThreadPool.QueueUserWorkItem(ClientHeartBeatLoop); //start heartbeat thread
            }
        }

        #region TcAdsclient.Read functions

        /// <summary>
        /// Reads data synchronously from an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="variableName">Variable/Symbol Name to read.</param>
        /// <param name="length">Length in bytes of the variable to be read.</param>
        /// <returns>Read data in an bytearray.</returns>
        public byte[] Read(string netId, int port, string variableName, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), variableName, length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] buffer = null;
            TcAdsClient adsClient = null;
            try
            {
                if (length <= 0)
                {
                    string message = "Argument \"length\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (variableName == null || variableName.Equals(string.Empty))
                {
                    string message = "Argument \"variableName\" can't be null or empty";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                int varHandle = adsClient.CreateVariableHandle(variableName);
                try
                {
                    buffer = new byte[length];
                    adsClient.Read(varHandle, new AdsStream(buffer));
                }
                finally
                {
                    adsClient.DeleteVariableHandle(varHandle);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteError("Read", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
            return buffer;
        }

        /// <summary>
        /// Reads data synchronously from an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to read.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to read.</param>
        /// <param name="length">The length of the data to read in bytes.</param>
        /// <returns>Read data in an bytearray.</returns>
        public byte[] Read(string netId, int port, int indexGroup, int indexOffset, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(), length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] buffer = null;
            TcAdsClient adsClient = null;
            try
            {
                if (length <= 0)
                {
                    string message = "Argument \"length\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                buffer = new byte[length];
                adsClient.Read(indexGroup, indexOffset, new AdsStream(buffer));
            }
            catch (Exception ex)
            {
                Logging.WriteError("Read", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }

            return buffer;
        }

        /// <summary>
        /// Reads data synchronously from an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to read.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to read.</param>
        /// <param name="length">The length of the data to read in bytes.</param>
        /// <returns>Read data in an bytearray.</returns>
        public byte[] Read(string netId, int port, long indexGroup, long indexOffset, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(), length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] buffer = null;
            TcAdsClient adsClient = null;
            try
            {
                if (length <= 0)
                {
                    string message = "Argument \"length\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                buffer = new byte[length];
                adsClient.Read(indexGroup, indexOffset, new AdsStream(buffer));
            }
            catch (Exception ex)
            {
                Logging.WriteError("Read", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }

            return buffer;
        }

        #endregion

        
        #region TcAdsClient.ReadDeviceInfo() functions

        /// <summary>
        /// Reads ADS information from an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <returns>The DeviceInfo class encapsulates the basic information about an ADS Device.</returns>
        public DeviceInfo ReadDeviceInfo(string netId, int port)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            DeviceInfo deviceInfo = new DeviceInfo();
            TcAdsClient adsClient = null;
            try
            {
                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                TwinCAT.Ads.DeviceInfo twinCATDeviceInfo = adsClient.ReadDeviceInfo();
                AdsVersion version = new AdsVersion();
                version.Build = twinCATDeviceInfo.Version.Build;
                version.Revision = twinCATDeviceInfo.Version.Revision;
                version.Version = twinCATDeviceInfo.Version.Version;
                deviceInfo.Name = twinCATDeviceInfo.Name;
                deviceInfo.Version = version;
            }
            catch (Exception ex)
            {
                Logging.WriteError("ReadDeviceInfo", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
            return deviceInfo;
        }

        #endregion


        #region TcAdsClient.ReadState functions

        /// <summary>
        /// Reads the ADSSTate and the DevcieState of an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <returns>The AdsState and DeviceState class contains the state information of an ADS device.</returns>
        public StateInfo ReadState(string netId, int port)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            StateInfo stateInfo = new StateInfo();
            TcAdsClient adsClient = null;
            try
            {
                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                TwinCAT.Ads.StateInfo twinCATStateInfo = adsClient.ReadState();
                stateInfo.AdsState = (AdsState)twinCATStateInfo.AdsState;
                stateInfo.DeviceState = twinCATStateInfo.DeviceState;
            }
            catch (Exception ex)
            {
                Logging.WriteError("ReadState", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
            return stateInfo;
        }
        #endregion



        #region TcAdsClient.ReadWrite functions

        /// <summary>
        /// Reads and writes data in a single ADS operation.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="rdLength">Length to read.</param>
        /// <param name="wrbuffer">Buffer with written data.</param>
        /// <returns>Byte buffer with read data.</returns>
        public byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(), rdLength.ToString(),
                                             wrbuffer == null ? "null" : wrbuffer.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] readDataArray = null;
            TcAdsClient adsClient = null;
            try
            {
                if (rdLength <= 0)
                {
                    string message = "Argument \"rdLength\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (wrbuffer == null)
                {
                    string message = "Argument \"wrbuffer\" can't be null.";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                readDataArray = new byte[rdLength];
                adsClient.ReadWrite(indexGroup, indexOffset, new AdsStream(readDataArray), new AdsStream(wrbuffer));
            }
            catch (Exception ex)
            {
                Logging.WriteError("ReadWrite", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }

            return readDataArray;
        }

        /// <summary>
        /// Reads and writes data in a single ADS operation.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="rdLength">Length to read.</param>
        /// <param name="wrbuffer">Buffer with written data.</param>
        /// <returns>Byte buffer with read data.</returns>
        public byte[] ReadWrite(string netId, int port, long indexGroup, long indexOffset, int rdLength, byte[] wrbuffer)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(), rdLength.ToString(),
                                             wrbuffer == null ? "null" : wrbuffer.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] readDataArray = null;
            TcAdsClient adsClient = null;
            try
            {
                if (rdLength <= 0)
                {
                    string message = "Argument \"rdLength\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (wrbuffer == null)
                {
                    string message = "Argument \"wrbuffer\" can't be null.";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                readDataArray = new byte[rdLength];
                adsClient.ReadWrite(indexGroup, indexOffset, new AdsStream(readDataArray), new AdsStream(wrbuffer));
            }
            catch (Exception ex)
            {
                Logging.WriteError("ReadWrite", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }

            return readDataArray;
        }

        /// <summary>
        /// Reads and writes data in a single ADS operation.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="rdLength">Length to write.</param>
        /// <param name="wrbuffer">Buffer with written data.</param>
        /// <param name="wrOffset">Offset of the data to write.</param>
        /// <param name="wrLength">Length of the data to write.</param>
        /// <returns>Byte buffer with read data.</returns>
        public byte[] ReadWrite(string netId, int port, int indexGroup, int indexOffset, int rdLength, byte[] wrbuffer,
                                int wrOffset, int wrLength)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(), rdLength.ToString(),
                                             wrbuffer == null ? "null" : wrbuffer.ToString(), wrOffset.ToString(), wrLength.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] readDataArray = null;
            TcAdsClient adsClient = null;
            try
            {
                if (rdLength <= 0)
                {
                    string message = "Argument \"rdLength\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (wrbuffer == null)
                {
                    string message = "Argument \"wrbuffer\" can't be null.";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                readDataArray = new byte[rdLength];
                adsClient.ReadWrite(indexGroup, indexOffset, new AdsStream(readDataArray), 0, rdLength, 
                                    new AdsStream(wrbuffer), wrOffset, wrLength);
            }
            catch (Exception ex)
            {
                Logging.WriteError("ReadWrite", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }

            return readDataArray;
        }

        /// <summary>
        /// Reads and writes data in a single ADS operation.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="rdLength">Length to write.</param>
        /// <param name="wrbuffer">Buffer with written data.</param>
        /// <param name="wrOffset">Offset of the data to write.</param>
        /// <param name="wrLength">Length of the data to write.</param>
        /// <returns>Byte buffer with read data.</returns>
        public byte[] ReadWrite(string netId, int port, long indexGroup, long indexOffset, int rdLength, byte[] wrbuffer,
                                int wrOffset, int wrLength)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(), rdLength.ToString(),
                                             wrbuffer == null ? "null" : wrbuffer.ToString(), wrOffset.ToString(), wrLength.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            byte[] readDataArray = null;
            TcAdsClient adsClient = null;
            try
            {
                if (rdLength <= 0)
                {
                    string message = "Argument \"rdLength\" can't be less or equal than zero";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (wrbuffer == null)
                {
                    string message = "Argument \"wrbuffer\" can't be null.";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                readDataArray = new byte[rdLength];
                adsClient.ReadWrite(indexGroup, indexOffset, new AdsStream(readDataArray), 0, rdLength,
                                    new AdsStream(wrbuffer), wrOffset, wrLength);
            }
            catch (Exception ex)
            {
                Logging.WriteError("ReadWrite", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }

            return readDataArray;
        }

        #endregion



        #region TcAdsClient.Write functions

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="variableName">Variable name to write.</param>
        /// <param name="buffer">Buffer with written data.</param>
        public void Write(string netId, int port, string variableName, byte[] buffer)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), variableName, buffer == null ? "null" : buffer.Length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));
           
            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (variableName == null || variableName.Equals(string.Empty))
                {
                    string message = "Argument \"variableName\" can't be null or empty";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                int varHandle = adsClient.CreateVariableHandle(variableName);
                try
                {
                    adsClient.Write(varHandle, new AdsStream(buffer));
                }
                finally
                {
                    adsClient.DeleteVariableHandle(varHandle);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="buffer">Buffer with written data.</param>
        public void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(),
                                             buffer == null ? "null" : buffer.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                adsClient.Write(indexGroup, indexOffset, new AdsStream(buffer));
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="buffer">Buffer with written data.</param>
        public void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(),
                                             buffer == null ? "null" : buffer.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                adsClient.Write(indexGroup, indexOffset, new AdsStream(buffer));
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="variableName">Variable name to write.</param>
        /// <param name="buffer">Buffer with written data.</param>
        /// <param name="offset">Offset from where the data will be read from.</param>
        /// <param name="length">The length of the data that will be read.</param>
        public void Write(string netId, int port, string variableName, byte[] buffer, int offset, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), variableName, buffer == null ? "null" : buffer.ToString(),
                                             offset.ToString(), length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }
                if (variableName == null || variableName.Equals(string.Empty))
                {
                    string message = "Argument \"variableName\" can't be null or empty";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                int varHandle = adsClient.CreateVariableHandle(variableName);
                try
                {
                    adsClient.Write(varHandle, new AdsStream(buffer), offset, length);
                }
                finally
                {
                    adsClient.DeleteVariableHandle(varHandle);
                }

            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="buffer">Buffer with written data.</param>
        /// <param name="offset">Offset from where the data will be read from.</param>
        /// <param name="length">The length of the data that will be read.</param>
        public void Write(string netId, int port, int indexGroup, int indexOffset, byte[] buffer, int offset, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(),
                                             buffer == null ? "null" : buffer.ToString(), offset.ToString(), length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                adsClient.Write(indexGroup, indexOffset, new AdsStream(buffer), offset, length);
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        /// <param name="buffer">Buffer with written data.</param>
        /// <param name="offset">Offset from where the data will be read from.</param>
        /// <param name="length">The length of the data that will be read.</param>
        public void Write(string netId, int port, long indexGroup, long indexOffset, byte[] buffer, int offset, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString(),
                                             buffer == null ? "null" : buffer.ToString(), offset.ToString(), length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                adsClient.Write(indexGroup, indexOffset, new AdsStream(buffer), offset, length);
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        public void Write(string netId, int port, int indexGroup, int indexOffset)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                adsClient.Write(indexGroup, indexOffset);
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes data synchronously to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to write.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to write.</param>
        public void Write(string netId, int port, long indexGroup, long indexOffset)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), indexGroup.ToString(), indexOffset.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                adsClient.Write(indexGroup, indexOffset);
            }
            catch (Exception ex)
            {
                Logging.WriteError("Write", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        #endregion



        #region TcAdsClient.WriteControl functions

        /// <summary>
        /// Writes a new ADS state and device state to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="stateInfo">The AdsState and DeviceState class contains the state information of an ADS device.</param>
        public void WriteControl(string netId, int port, StateInfo stateInfo)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), stateInfo.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                TwinCAT.Ads.StateInfo twinCATStateInfo = new TwinCAT.Ads.StateInfo();
                twinCATStateInfo.AdsState = (TwinCAT.Ads.AdsState)stateInfo.AdsState;
                twinCATStateInfo.DeviceState = stateInfo.DeviceState;
                adsClient.WriteControl(twinCATStateInfo);
            }
            catch (Exception ex)
            {
                Logging.WriteError("WriteControl", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        /// <summary>
        /// Writes a new ADS state and device state to an ADS device.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="stateInfo">The AdsState and DeviceState class contains the state information of an ADS device.</param>
        /// <param name="buffer">Buffer with written data.</param>
        /// <param name="offset">Offset from where the data will be read from.</param>
        /// <param name="length">The length of the data that will be read.</param>
        public void WriteControl(string netId, int port, StateInfo stateInfo, byte[] buffer, int offset, int length)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            ParameterInfo[] pars = method.GetParameters();
            string[] values = new string[] { netId, port.ToString(), stateInfo.ToString(), buffer == null ? "null" : buffer.ToString(),
                                             offset.ToString(), length.ToString() };
            Logging.WriteInfo("Entering method " + Logging.CreateInfoMessage(method, values, pars));

            TcAdsClient adsClient = null;
            try
            {
                if (buffer == null)
                {
                    string message = "Argument \"buffer\" can't be null";
                    throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
                }

                adsClient = new TcAdsClient();
                adsClient.Connect(netId, port);
                TwinCAT.Ads.StateInfo twinCATStateInfo = new TwinCAT.Ads.StateInfo();
                twinCATStateInfo.AdsState = (TwinCAT.Ads.AdsState)stateInfo.AdsState;
                twinCATStateInfo.DeviceState = stateInfo.DeviceState;
                adsClient.WriteControl(twinCATStateInfo, new AdsStream(buffer), offset, length);
            }
            catch (Exception ex)
            {
                Logging.WriteError("WriteControl", ex);
                throw;
            }
            finally
            {
                if (adsClient != null)
                    adsClient.Dispose();
            }
        }

        #endregion

        #region Server Callback Heartbeat

        /// <summary>
        /// The HeartbeatLoop function called by the client heartbeat thread.
        /// </summary>
        /// <param name="userState">Should be always null.</param>
        private void ClientHeartBeatLoop(object userState)
        {
            try
            {
                sessionCallbackChannel.HeartBeat();

                Thread.Sleep(CLIENT_HEARTBEAT_INTERVAL);
                ThreadPool.QueueUserWorkItem(ClientHeartBeatLoop);
            }
            catch
            {
                if (sessionOperationContext != null)
                    sessionOperationContext.InstanceContext.Abort();
            }
        }

        #endregion


        #region Helper functions


        /// <summary>
        /// Gets a connected TcAdsClient instance. If there was no client found false will be returned.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="adsClient">The connected TcAdsClient instance.</param>
        /// <returns>true if a connected TcAdsClient is found, else false</returns>
        private bool TryGetAdsClient(string netId, int port, out TcAdsClient adsClient)
        {
            for (int i = 0; i < adsClientCache.Count; i++)
            {
                TcAdsClient adsClientObj = adsClientCache[i];
                //if netId string is empty local AmsNetId will be used (see TcAdsClient class documentation)
                if (netId.Equals(string.Empty))
                {
                    if (adsClientObj.IsConnected && adsClientObj.IsLocal && adsClientObj.ServerPort == port)
                    {
                        adsClient = adsClientObj;
                        return true;
                    }
                }
                else
                {
                    if (adsClientObj.IsConnected && adsClientObj.ServerNetID.Equals(netId) && adsClientObj.ServerPort == port)
                    {
                        adsClient = adsClientObj;
                        return true;
                    }
                }
            }
            adsClient = null;
            return false;
        }

        /// <summary>
        /// Gets a BufferedAdsNotification instance. If there was no BufferedAdsNotification instance found false will be returned.
        /// </summary>
        /// <param name="notificationHandle">ADS notification handle to search for.</param>
        /// <param name="bufferedAdsNotification">The matching BufferedAdsNotification instance.</param>
        /// <returns>true if a BufferedAdsNotification instance is found, else false</returns>
        private bool TryGetBufferedAdsNotification(TcAdsClient adsClient, int notificationHandle, out BufferedAdsNotification bufferedAdsNotification)
        {
            bufferedAdsNotification = new BufferedAdsNotification();
            lock (bufferedAdsNotificationCache)
            {
                for (int i = 0; i < bufferedAdsNotificationCache.Count; i++)
                {
                    BufferedAdsNotification bufferedAdsNotificationObj = bufferedAdsNotificationCache[i];
                    if (ReferenceEquals(bufferedAdsNotificationObj.AdsClient, adsClient) && bufferedAdsNotificationObj.NotificationHandle == notificationHandle)
                    {
                        bufferedAdsNotification = bufferedAdsNotificationObj;
                        return true;
                    }
                }
                return false;
            }

        }

        /// <summary>
        /// Gets a AdsNotification instance. If there was no AdsNotification instance found false will be returned.
        /// </summary>
        /// <param name="notificationHandle">ADS notification handle to search for.</param>
        /// <param name="adsNotification">The matching AdsNotification instance.</param>
        /// <returns>true if a AdsNotification instance is found, else false</returns>
        private bool TryGetAdsNotification(TcAdsClient adsClient, int notificationHandle, out AdsNotification adsNotification)
        {
            adsNotification = new AdsNotification();
            lock (adsNotifiactionCache)
            {
                for (int i = 0; i < adsNotifiactionCache.Count; i++)
                {
                    AdsNotification adsNotificationObj = adsNotifiactionCache[i];
                    if (ReferenceEquals(adsNotificationObj.AdsClient, adsClient) && adsNotificationObj.NotificationHandle == notificationHandle)
                    {
                        adsNotification = adsNotificationObj;
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Checks if a TcAdsClient instance has active ADS notifications.
        /// </summary>
        /// <param name="adsClient">The TcAdsClient instance to check.</param>
        /// <returns>True if the TcAdsClient has active notifications, otherwise false.</returns>
        private bool HasActiveAdsNotifications(TcAdsClient adsClient)
        {
            bool hasActiveAdsNotifications = false;

            for (int i = 0; i < adsNotifiactionCache.Count; i++)
            {
                if (adsNotifiactionCache[i].AdsClient.Equals(adsClient))
                {
                    hasActiveAdsNotifications = true;
                    break;
                }
            }

            if (!hasActiveAdsNotifications)
            {
                for (int i = 0; i < bufferedAdsNotificationCache.Count; i++)
                {
                    if (bufferedAdsNotificationCache[i].AdsClient.Equals(adsClient))
                    {
                        hasActiveAdsNotifications = true;
                        break;
                    }
                }
            }

            return hasActiveAdsNotifications;
        }

        #endregion


        #region TcAdsClient.Subscribe/Unsubscribe{Event} Implementation

        /// <summary>
        /// Subscribes the AdsNotification event of a TcAdsClient instance.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        public void SubscribeAdsNotificationEvent(string netId, int port)
        {
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                adsClient.AdsNotification -= this.AdsNotification;
                adsClient.AdsNotification += this.AdsNotification;
            }
        }

        /// <summary>
        /// Subscribes the AdsNotificationError event of a TcAdsClient instance.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        public void SubscribeAdsNotificationErrorEvent(string netId, int port)
        {
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                adsClient.AdsNotificationError -= this.AdsNotificationError;
                adsClient.AdsNotificationError += this.AdsNotificationError;
            }
        }

        /// <summary>
        /// Subscribes the AdsStateChanged event of a TcAdsClient instance.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        public void SubscribeAdsStateChangedEvent(string netId, int port)
        {
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                adsClient.AdsStateChanged -= this.AdsStateChanged;
                adsClient.AdsStateChanged += this.AdsStateChanged;
            }
        }

        /// <summary>
        /// Subscribes the AdsSymbolVersionChanged event of a TcAdsClient instance.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        public void SubscribeAdsSymbolVersionChangedEvent(string netId, int port)
        {
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                adsClient.AdsSymbolVersionChanged -= this.AdsSymbolVersionChanged;
                adsClient.AdsSymbolVersionChanged += this.AdsSymbolVersionChanged;
            }
        }

        /// <summary>
        /// Subscribes the AmsRouterNotification event of a TcAdsClient instance.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        public void SubscribeAmsRouterNotificationEvent(string netId, int port)
        {
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                adsClient.AmsRouterNotification -= this.AmsRouterNotification;
                adsClient.AmsRouterNotification += this.AmsRouterNotification;
            }
        }

        #endregion


        #region TcAdsClient.[Add/Delete]DeviceNotification functions

        /// <summary>
        /// Adds a new device notification. This method returns a handle that is required to delete
        /// the device notification.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="variableName">Variable/Symbol Name to read.</param>
        /// <param name="length">Length of the data to read</param>
        /// <param name="transMode">Command that determines the conditions that will activate a notification.</param>
        /// <param name="cycleTime">The cycle time that defines how often the ADS server checks if the ADS variable has changed.</param>
        /// <param name="maxDelay">The time after which a notification that has not yet been sent is to be sent.</param>
        /// <param name="userData">User (custom) defined value.</param>
        /// <returns>The ADS notification handle.</returns>
        public int AddDeviceNotification(string netId, int port, string variableName, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData)
        {
            if (length == 0)
            {
                string message = "Argument \"length\" can't be zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }
            if (variableName == null || variableName.Equals(string.Empty))
            {
                string message = "Argument \"variableName\" can't be null or empty.";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }

            int notificationHandle = -1;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                notificationHandle = adsClient.AddDeviceNotification(variableName, new AdsStream(new byte[length]), (TwinCAT.Ads.AdsTransMode)transMode,
                                                                     cycleTime, maxDelay, userData);
                lock (adsNotifiactionCache)
                {
                    AdsNotification adsNotification = new AdsNotification();
                    adsNotification.AdsClient = adsClient;
                    adsNotification.NotificationHandle = notificationHandle;
                    adsNotifiactionCache.Add(adsNotification);
                }
            }

            return notificationHandle;
        }

        /// <summary>
        /// Adds a new device notification. This method returns a handle that is required to delete
        /// the device notification.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to read.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to read.</param>
        /// <param name="length">Length of the data to read</param>
        /// <param name="transMode">Command that determines the conditions that will activate a notification.</param>
        /// <param name="cycleTime">The cycle time that defines how often the ADS server checks if the ADS variable has changed.</param>
        /// <param name="maxDelay">The time after which a notification that has not yet been sent is to be sent.</param>
        /// <param name="userData">User (custom) defined value.</param>
        /// <returns>The ADS notification handle.</returns>
        public int AddDeviceNotification(string netId, int port, int indexGroup, int indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData)
        {
            if (length == 0)
            {
                string message = "Argument \"length\" can't be zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }

            int notificationHandle = -1;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                notificationHandle = adsClient.AddDeviceNotification(indexGroup, indexOffset, new AdsStream(new byte[length]), (TwinCAT.Ads.AdsTransMode)transMode,
                                                                     cycleTime, maxDelay, userData);
                lock (adsNotifiactionCache)
                {
                    AdsNotification adsNotification = new AdsNotification();
                    adsNotification.AdsClient = adsClient;
                    adsNotification.NotificationHandle = notificationHandle;
                    adsNotifiactionCache.Add(adsNotification);
                }
            }

            return notificationHandle;
        }

        /// <summary>
        /// Adds a new device notification. This method returns a handle that is required to delete
        /// the device notification.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to read.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to read.</param>
        /// <param name="length">Length of the data to read</param>
        /// <param name="transMode">Command that determines the conditions that will activate a notification.</param>
        /// <param name="cycleTime">The cycle time that defines how often the ADS server checks if the ADS variable has changed.</param>
        /// <param name="maxDelay">The time after which a notification that has not yet been sent is to be sent.</param>
        /// <param name="userData">User (custom) defined value.</param>
        /// <returns>The ADS notification handle.</returns>
        public int AddDeviceNotification(string netId, int port, long indexGroup, long indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, object userData)
        {
            if (length == 0)
            {
                string message = "Argument \"length\" can't be zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }

            int notificationHandle = -1;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                notificationHandle = adsClient.AddDeviceNotification(indexGroup, indexOffset, new AdsStream(new byte[length]), (TwinCAT.Ads.AdsTransMode)transMode,
                                                                     cycleTime, maxDelay, userData);
                lock (adsNotifiactionCache)
                {
                    AdsNotification adsNotification = new AdsNotification();
                    adsNotification.AdsClient = adsClient;
                    adsNotification.NotificationHandle = notificationHandle;
                    adsNotifiactionCache.Add(adsNotification);
                }
            }

            return notificationHandle;
        }

        /// <summary>
        /// Adds a new buffered device notification by variable name. This method returns a handle that is required to delete
        /// the device notification.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="variableName">Variable/Symbol Name to read.</param>
        /// <param name="length">Length of the data to read</param>
        /// <param name="transMode">Command that determines the conditions that will activate a notification.</param>
        /// <param name="cycleTime">The cycle time that defines how often the ADS server checks if the ADS variable has changed.</param>
        /// <param name="maxDelay">The time after which a notification that has not yet been sent is to be sent.</param>
        /// <param name="maxValues">The maximum of samples stored.</param>
        /// <param name="userData">User (custom) defined value.</param>
        /// <returns>The ADS notification handle.</returns>
        public int AddBufferedDeviceNotification(string netId, int port, string variableName, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData)
        {
            if (length == 0)
            {
                string message = "Argument \"length\" can't be zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }
            if (variableName == null || variableName.Equals(string.Empty))
            {
                string message = "Argument \"variableName\" can't be null or empty.";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }

            int notificationHandle = -1;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                notificationHandle = adsClient.AddDeviceNotification(variableName, new AdsStream(new byte[length]), (TwinCAT.Ads.AdsTransMode)transMode, cycleTime, maxDelay, userData);

                lock (bufferedAdsNotificationCache)
                {
                    BufferedAdsNotification adsNotification = new BufferedAdsNotification();
                    adsNotification.AdsClient = adsClient;
                    adsNotification.NotificationHandle = notificationHandle;
                    adsNotification.MaxValues = maxValues;
                    adsNotification.BufferedData = new List<BufferedData>();
                    bufferedAdsNotificationCache.Add(adsNotification);
                }
            }

            return notificationHandle;
        }

        /// <summary>
        /// Adds a new buffered device notification by index group and index offset. This method returns a handle that is required to delete
        /// the device notification.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to read.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to read.</param>
        /// <param name="length">Length of the data to read</param>
        /// <param name="transMode">Command that determines the conditions that will activate a notification.</param>
        /// <param name="cycleTime">The cycle time that defines how often the ADS server checks if the ADS variable has changed.</param>
        /// <param name="maxDelay">The time after which a notification that has not yet been sent is to be sent.</param>
        /// <param name="maxValues">The maximum of samples stored.</param>
        /// <param name="userData">User (custom) defined value.</param>
        /// <returns>The ADS notification handle.</returns>
        public int AddBufferedDeviceNotification(string netId, int port, int indexGroup, int indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData)
        {
            if (length == 0)
            {
                string message = "Argument \"length\" can't be zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }

            int notificationHandle = -1;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                notificationHandle = adsClient.AddDeviceNotification(indexGroup, indexOffset, new AdsStream(new byte[length]), (TwinCAT.Ads.AdsTransMode)transMode, cycleTime, maxDelay, userData);

                lock (bufferedAdsNotificationCache)
                {
                    BufferedAdsNotification adsNotification = new BufferedAdsNotification();
                    adsNotification.AdsClient = adsClient;
                    adsNotification.NotificationHandle = notificationHandle;
                    adsNotification.MaxValues = maxValues;
                    adsNotification.BufferedData = new List<BufferedData>();
                    bufferedAdsNotificationCache.Add(adsNotification);
                }
            }

            return notificationHandle;
        }

        /// <summary>
        /// Adds a new buffered device notification by index group and index offset. This method returns a handle that is required to delete
        /// the device notification.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="indexGroup">Index Group of the ADS variable to read.</param>
        /// <param name="indexOffset">Index Offset of the ADS variable to read.</param>
        /// <param name="length">Length of the data to read.</param>
        /// <param name="transMode">Command that determines the conditions that will activate a notification.</param>
        /// <param name="cycleTime">The cycle time that defines how often the ADS server checks if the ADS variable has changed.</param>
        /// <param name="maxDelay">The time after which a notification that has not yet been sent is to be sent.</param>
        /// <param name="maxValues">The maximum of samples stored.</param>
        /// <param name="userData">User (custom) defined value.</param>
        /// <returns>The ADS notification handle.</returns>
        public int AddBufferedDeviceNotification(string netId, int port, long indexGroup, long indexOffset, int length, AdsTransMode transMode, int cycleTime, int maxDelay, int maxValues, object userData)
        {
            if (length == 0)
            {
                string message = "Argument \"length\" can't be zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }

            int notificationHandle = -1;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient = new TcAdsClient();
                    adsClient.Synchronize = false;
                    adsClient.Connect(netId, port);
                    adsClientCache.Add(adsClient);
                }
                notificationHandle = adsClient.AddDeviceNotification(indexGroup, indexOffset, new AdsStream(new byte[length]), (TwinCAT.Ads.AdsTransMode)transMode, cycleTime, maxDelay, userData);

                lock (bufferedAdsNotificationCache)
                {
                    BufferedAdsNotification adsNotification = new BufferedAdsNotification();
                    adsNotification.AdsClient = adsClient;
                    adsNotification.NotificationHandle = notificationHandle;
                    adsNotification.MaxValues = maxValues;
                    adsNotification.BufferedData = new List<BufferedData>();
                    bufferedAdsNotificationCache.Add(adsNotification);
                }
            }

            return notificationHandle;
        }

        /// <summary>
        /// Deletes a device notification. The notification has to be activated.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="notificationHandle">ADS notification handle.</param>
        public void DeleteDeviceNotification(string netId, int port, int notificationHandle)
        {
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (TryGetAdsClient(netId, port, out adsClient))
                {
                    adsClient.DeleteDeviceNotification(notificationHandle);

                    BufferedAdsNotification bufferedAdsNotification;
                    if (TryGetBufferedAdsNotification(adsClient, notificationHandle, out bufferedAdsNotification))
                    {
                        lock (bufferedAdsNotificationCache)
                        {
                            bufferedAdsNotificationCache.Remove(bufferedAdsNotification);
                        }
                    }
                    AdsNotification adsNotification;
                    if (TryGetAdsNotification(adsClient, notificationHandle, out adsNotification))
                    {
                        lock (adsNotifiactionCache)
                        {
                            adsNotifiactionCache.Remove(adsNotification);
                        }
                    }
                    if (!HasActiveAdsNotifications(adsClient))
                    {
                        adsClient.Dispose();
                        adsClientCache.Remove(adsClient);
                    }
                }
            }
        }

        #endregion

        
        #region TcAdsClient.{Get/Set]Timeout functions

        /// <summary>
        /// Gets the timeout of aTcAdsClient instance.
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <returns>Timeout [ms]</returns>
        public int GetTimeout(string netId, int port)
        {
            int timeout = 0;
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    string message = "No connected TcAdsClient for AdsNotification handling was found!";
                    throw new FaultException<AdsNotificationClientNotFoundErrorFault>(
                        new AdsNotificationClientNotFoundErrorFault(message), message,
                        new FaultCode("AdsNotificationClientNotFoundErrorFault"));
                }
                timeout = adsClient.Timeout;
            }
            return timeout;
        }

        /// <summary>
        /// Sets the Timeout of a TcAdsClient instance
        /// </summary>
        /// <param name="netId">NetId of the remote computer.</param>
        /// <param name="port">Ams Port of the remote ADS server.</param>
        /// <param name="value">Timeout in [ms]</param>
        public void SetTimeout(string netId, int port, int value)
        {
            if (value < 0)
            {
                string message = "Argument \"value\" can't less than zero";
                throw new FaultException<ArgumentErrorFault>(new ArgumentErrorFault(message), message, new FaultCode("ArgumentErrorFault"));
            }
            TcAdsClient adsClient = null;
            lock (adsClientCache)
            {
                if (!TryGetAdsClient(netId, port, out adsClient))
                {
                    string message = "No connected TcAdsClient for AdsNotification handling was found!";
                    throw new FaultException<AdsNotificationClientNotFoundErrorFault>(
                        new AdsNotificationClientNotFoundErrorFault(message), message,
                        new FaultCode("AdsNotificationClientNotFoundErrorFault"));
                }
                adsClient.Timeout = value;
            }
        }

        #endregion


        #region TcAdsClient event implementation

        /// <summary>
        /// Callback function for the AmsRouterNotification event of the TcAdsClient class.
        /// </summary>
        /// <param name="sender">The sender object (must be a TcAdsClient instance).</param>
        /// <param name="e">AmsRouterNotificationEventArgs</param>
        private void AmsRouterNotification(object sender, AmsRouterNotificationEventArgs e)
        {
            TcAdsClient adsClient = (TcAdsClient)sender;
            string netId = adsClient.ServerNetID;
            int port = adsClient.ServerPort;
            if (sessionCallbackChannel != null)
            {
                try
                {
                    sessionCallbackChannel.AmsRouterNotification(netId, port, (AmsRouterState)e.State);
                }
                catch
                {
                    if (sessionOperationContext != null)
                        sessionOperationContext.InstanceContext.Abort();
                }
            }
        }

        /// <summary>
        /// Callback function for the AdsSymbolVersionChanged event of the TcAdsClient class.
        /// </summary>
        /// <param name="sender">The sender object (must be a TcAdsClient instance).</param>
        /// <param name="e">EventArgs</param>
        private void AdsSymbolVersionChanged(object sender, EventArgs e)
        {
            TcAdsClient adsClient = (TcAdsClient)sender;
            string netId = adsClient.ServerNetID;
            int port = adsClient.ServerPort;
            if (sessionCallbackChannel != null)
            {
                try
                {
                    sessionCallbackChannel.AdsSymbolVersionChanged(netId, port);
                }
                catch
                {
                    if (sessionOperationContext != null)
                        sessionOperationContext.InstanceContext.Abort();
                }
            }
        }

        /// <summary>
        /// Callback function for the AdsStateChanged event of the TcAdsClient class.
        /// </summary>
        /// <param name="sender">The sender object (must be a TcAdsClient instance).</param>
        /// <param name="e">AdsStateChangedEventArgs</param>
        private void AdsStateChanged(object sender, AdsStateChangedEventArgs e)
        {
            TcAdsClient adsClient = (TcAdsClient)sender;
            string netId = adsClient.ServerNetID;
            int port = adsClient.ServerPort;
            if (sessionCallbackChannel != null)
            {
                StateInfo stateInfo = new StateInfo();
                stateInfo.AdsState = (AdsState)e.State.AdsState;
                stateInfo.DeviceState = e.State.DeviceState;
                try
                {
                    sessionCallbackChannel.AdsStateChanged(netId, port,
                                                           stateInfo);
                }
                catch
                {
                    if (sessionOperationContext != null)
                        sessionOperationContext.InstanceContext.Abort();
                }
            }
        }

        /// <summary>
        /// Callback function for the AdsNotificationError event of the TcAdsClient class.
        /// </summary>
        /// <param name="sender">The sender object (must be a TcAdsClient instance).</param>
        /// <param name="e">AdsNotificationErrorEventArgs</param>
        private void AdsNotificationError(object sender, AdsNotificationErrorEventArgs e)
        {
            TcAdsClient adsClient = (TcAdsClient)sender;
            string netId = adsClient.ServerNetID;
            int port = adsClient.ServerPort;
            if (sessionCallbackChannel != null)
            {
                try
                {
                    sessionCallbackChannel.AdsNotificationError(netId, port, e.Exception);
                }
                catch
                {
                    if (sessionOperationContext != null)
                        sessionOperationContext.InstanceContext.Abort();
                }
            }
        }

        /// <summary>
        /// Callback function for the AdsNotification event of the TcAdsClient class.
        /// </summary>
        /// <param name="sender">The sender object (must be a TcAdsClient instance).</param>
        /// <param name="e">AdsNotificationEventArgs</param>
        private void AdsNotification(object sender, AdsNotificationEventArgs e)
        {
            TcAdsClient adsClient = (TcAdsClient)sender;
            string netId = adsClient.ServerNetID;
            int port = adsClient.ServerPort;
            if (sessionCallbackChannel != null)
            {
                try
                {
                    BufferedAdsNotification bufferedAdsNotification;
                    if (TryGetBufferedAdsNotification(adsClient, e.NotificationHandle, out bufferedAdsNotification))
                    {
                        lock (bufferedAdsNotificationCache)
                        {
                            byte[] data = new byte[e.Length];
                            e.DataStream.Position = e.Offset;
                            e.DataStream.Read(data, 0, e.Length);
                            bufferedAdsNotification.BufferedData.Add(new BufferedData { TimeStamp = e.TimeStamp, Data = data });

                            if (bufferedAdsNotification.BufferedData.Count >= bufferedAdsNotification.MaxValues)
                            {
                                //every BufferedData item size is the sizeof(long) TimeStamp + e.Length data bytes
                                int cnt = bufferedAdsNotification.MaxValues * e.Length + bufferedAdsNotification.MaxValues * sizeof(long);
                                MemoryStream memoryStream = new MemoryStream(cnt);
                                BinaryWriter bifflog = new BinaryWriter(memoryStream);
                                for (int i = 0; i < bufferedAdsNotification.BufferedData.Count; i++)
                                {
                                    BufferedData bufferedData = bufferedAdsNotification.BufferedData[i];
                                    bifflog.Write(bufferedData.Data);
                                    bifflog.Write(bufferedData.TimeStamp);
                                }
                                bufferedAdsNotification.BufferedData.Clear();
                                sessionCallbackChannel.AdsNotification(netId, port, memoryStream.GetBuffer(), cnt,
                                                                       e.NotificationHandle, e.Offset,
                                                                       e.TimeStamp, e.UserData);
                            }
                        }
                    }
                    else
                    {
                        byte[] data = new byte[e.Length];
                        e.DataStream.Position = e.Offset;
                        e.DataStream.Read(data, 0, e.Length);
                        sessionCallbackChannel.AdsNotification(netId, port, data, e.Length, e.NotificationHandle, e.Offset, e.TimeStamp, e.UserData);
                    }
                }
                catch
                {
                    if (sessionOperationContext != null)
                        sessionOperationContext.InstanceContext.Abort();
                }
            }
        }

        #endregion


        #region IErrorHandler

        #region IErrorHandler Members

        /// <summary>
        /// Used from IErrorHandler interface but not used.
        /// </summary>
        /// <param name="error"></param>
        /// <returns>false</returns>
        bool IErrorHandler.HandleError(Exception error)
        {
            return false;
        }

        /// <summary>
        /// Provides a message to be returned to the client as a FaultException.
        /// </summary>
        /// <param name="error">error</param>
        /// <param name="version">version</param>
        /// <param name="fault">Fault error Message</param>
        void IErrorHandler.ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (error.GetType() == typeof(FaultException<ArgumentErrorFault>))
            {
                FaultException<ArgumentErrorFault> fex = (FaultException<ArgumentErrorFault>)error;
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
            else if (error.GetType() == typeof(FaultException<AdsNotificationClientNotFoundErrorFault>))
            {
                FaultException<AdsNotificationClientNotFoundErrorFault> fex = (FaultException<AdsNotificationClientNotFoundErrorFault>)error;
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
            else if (error.GetType() == typeof(FaultException<AdsErrorFault>))
            {
                FaultException<AdsErrorFault> fex = (FaultException<AdsErrorFault>)error;
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
            else if (error.GetType() == typeof(FaultException<AdsErrorErrorFault>))
            {
                FaultException<AdsErrorErrorFault> fex = (FaultException<AdsErrorErrorFault>)error;
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
            else if (error.GetType() == typeof(AdsErrorException))
            {
                var fex = new FaultException<AdsErrorErrorFault>(
                          new AdsErrorErrorFault(error.Message, ((AdsErrorException)error).ErrorCode), error.Message, new FaultCode("AdsErrorErrorFault"));
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
            else if (error.GetType() == typeof(AdsException))
            {
                var fex = new FaultException<AdsErrorFault>(
                          new AdsErrorFault(error.Message), error.Message, new FaultCode("AdsErrorErrorFault"));
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
            else
            {
                string message = "An Unexpected Error occured";
                FaultException<UnexpectedErrorFault> fex = new FaultException<UnexpectedErrorFault>(
                    new UnexpectedErrorFault(message), message, new FaultCode("UnexpectedErrorFault"));
                MessageFault msgFault = fex.CreateMessageFault();
                fault = System.ServiceModel.Channels.Message.CreateMessage(version, msgFault, fex.Action);
            }
        }

        #endregion

        #endregion


        #region IServiceBehavior

        #region IServiceBehavior Members

        /// <summary>
        /// Used from IServiceBehavior interface but not used.
        /// </summary>
        void IServiceBehavior.AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                                                   System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints,
                                                   BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Registers this instance as error handler on every channel dispatcher of the service host.
        /// </summary>
        void IServiceBehavior.ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                channelDispatcher.ErrorHandlers.Add(this);
            }
        }

        /// <summary>
        /// Used from IServiceBehavior interface but not used.
        /// </summary>
        void IServiceBehavior.Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }


        #endregion


        #endregion


        #region IDisposable Members

        /// <summary>
        /// Releases all resources of the service and removes the object from the finalization queue.
        /// </summary>
        public void Dispose() {

            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Disposes all cached TcAdsClient instances, clears the notification caches and aborts the session channel.
        /// </summary>
        /// <param name="dispose">true if called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose( bool dispose ) {

            // Check to see if Dispose has already been called. 
            if ( !disposed && !disposing ) {
                disposing = true;
                if ( dispose ) {
                    lock ( adsClientCache ) {
                        foreach ( TcAdsClient adsClient in adsClientCache ) {
                            adsClient.Dispose();
                        }
                        adsClientCache.Clear();
                    }
                    lock ( adsNotifiactionCache ) {
                        foreach ( AdsNotification adsNotification in adsNotifiactionCache ) {
                            adsNotification.AdsClient.Dispose();
                        }
                        adsNotifiactionCache.Clear();
                    }
                    lock ( bufferedAdsNotificationCache ) {
                        foreach ( BufferedAdsNotification bufferedAdsNotification in bufferedAdsNotificationCache ) {
                            bufferedAdsNotification.AdsClient.Dispose();
                        }
                        bufferedAdsNotificationCache.Clear();
                    }
                    if ( sessionOperationContext != null && sessionOperationContext.Channel != null ) {
                        sessionOperationContext.Channel.Abort();
                    }
                }
                disposed = true;
                disposing = false;
            }
        }

        private bool disposed;
        private bool disposing;

        #endregion
    }
}
