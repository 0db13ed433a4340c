// Stand-in for TwinCAT.Ads: the ADS client. It talks to the in-process devices of AmsRouter instead of
// an ADS router; the calls and errors are those of an ADS client.
using System;

namespace TwinCAT.Ads
{
    public class TcAdsClient : IDisposable
    {
        private AmsNetId m_netId;
        private int m_port;

        public TcAdsClient()
        {
            Timeout = 5000;
        }

        public event AdsNotificationEventHandler AdsNotification;
        public event AdsNotificationErrorEventHandler AdsNotificationError;
        public event AdsStateChangedEventHandler AdsStateChanged;
        public event EventHandler AdsSymbolVersionChanged;
        public event AmsRouterNotificationEventHandler AmsRouterNotification;

        public bool Disposed { get; private set; }

        public bool IsConnected
        {
            get { return m_netId != null && !Disposed; }
        }

        public bool IsLocal
        {
            get { return AmsNetId.Local.Equals(m_netId); }
        }

        /// <summary>
        /// Kept for the callers; events are raised on the thread that causes them.
        /// </summary>
        public bool Synchronize { get; set; }

        /// <summary>
        /// Milliseconds; the in-process devices answer at once.
        /// </summary>
        public int Timeout { get; set; }

        public string ServerNetID
        {
            get { return m_netId == null ? null : m_netId.ToString(); }
        }

        public int ServerPort
        {
            get { return m_port; }
        }

        /// <summary>
        /// An empty net id is the local one.
        /// </summary>
        public void Connect(string netId, int srvPort)
        {
            Connect(netId.Length == 0 ? AmsNetId.Local : new AmsNetId(netId), srvPort);
        }

        public void Connect(AmsNetId netId, AmsPort port)
        {
            Connect(netId, (int)port);
        }

        /// <summary>
        /// Sets the target only, as an ADS client does: a missing device shows on the first call.
        /// A disposed client connects anew (the pages dispose their client and connect it again).
        /// </summary>
        public void Connect(AmsNetId netId, int srvPort)
        {
            Disposed = false;
            m_netId = netId;
            m_port = srvPort;
            AmsRouter.AddClient(this);
        }

        public void Dispose()
        {
            if (Disposed)
                return;
            AmsRouter.RemoveClient(this);
            Disposed = true;
        }

        private AdsDevice Device
        {
            get
            {
                if (Disposed)
                    throw new ObjectDisposedException(GetType().Name);
                if (m_netId == null)
                    throw new AdsException("The client is not connected.");
                return AmsRouter.GetDevice(m_netId, m_port);
            }
        }

        public int Read(long indexGroup, long indexOffset, AdsStream dataStream)
        {
            return Read(indexGroup, indexOffset, dataStream, 0, (int)dataStream.Length);
        }

        /// <summary>
        /// Reads length bytes into the stream's buffer at offset and returns how many the device gave.
        /// </summary>
        public int Read(long indexGroup, long indexOffset, AdsStream dataStream, int offset, int length)
        {
            byte[] data = Device.Read(indexGroup, indexOffset, length);
            CopyInto(dataStream, offset, data);
            return data.Length;
        }

        public int Read(int variableHandle, AdsStream dataStream)
        {
            Device.CheckHandle(variableHandle);
            return Read((long)AdsReservedIndexGroups.SymbolValueByHandle, variableHandle, dataStream);
        }

        public void Write(long indexGroup, long indexOffset)
        {
            Device.Write(indexGroup, indexOffset, new byte[0]);
        }

        public void Write(long indexGroup, long indexOffset, AdsStream dataStream)
        {
            Write(indexGroup, indexOffset, dataStream, 0, (int)dataStream.Length);
        }

        public void Write(long indexGroup, long indexOffset, AdsStream dataStream, int offset, int length)
        {
            Device.Write(indexGroup, indexOffset, CopyOut(dataStream, offset, length));
        }

        public void Write(int variableHandle, AdsStream dataStream)
        {
            Write(variableHandle, dataStream, 0, (int)dataStream.Length);
        }

        public void Write(int variableHandle, AdsStream dataStream, int offset, int length)
        {
            Device.CheckHandle(variableHandle);
            Write((long)AdsReservedIndexGroups.SymbolValueByHandle, variableHandle, dataStream, offset, length);
        }

        public int ReadWrite(long indexGroup, long indexOffset, AdsStream rdDataStream, AdsStream wrDataStream)
        {
            return ReadWrite(indexGroup, indexOffset, rdDataStream, 0, (int)rdDataStream.Length,
                             wrDataStream, 0, (int)wrDataStream.Length);
        }

        /// <summary>
        /// Sends the write data as the request; the answer is what the device holds at the address,
        /// or, for the system service's file functions, what they give.
        /// </summary>
        public int ReadWrite(long indexGroup, long indexOffset, AdsStream rdDataStream, int rdOffset, int rdLength,
                             AdsStream wrDataStream, int wrOffset, int wrLength)
        {
            AdsDevice device = Device;
            if (device.Files == null || !SystemServiceFiles.Serves(indexGroup))
                return Read(indexGroup, indexOffset, rdDataStream, rdOffset, rdLength);
            byte[] data = device.Files.ReadWrite(indexGroup, indexOffset, rdLength, CopyOut(wrDataStream, wrOffset, wrLength));
            CopyInto(rdDataStream, rdOffset, data);
            return data.Length;
        }

        public int CreateVariableHandle(string variableName)
        {
            return Device.CreateHandle(variableName);
        }

        public void DeleteVariableHandle(int variableHandle)
        {
            Device.CheckHandle(variableHandle);
        }

        public StateInfo ReadState()
        {
            return Device.State;
        }

        public void WriteControl(StateInfo stateInfo)
        {
            AmsRouter.ChangeState(Device, stateInfo);
        }

        public void WriteControl(StateInfo stateInfo, AdsStream dataStream, int offset, int length)
        {
            WriteControl(stateInfo);
        }

        public DeviceInfo ReadDeviceInfo()
        {
            AdsDevice device = Device;
            return new DeviceInfo(device.Name, device.Version);
        }

        /// <summary>
        /// Watches the symbol's value; the stream's length is the watched size.
        /// </summary>
        public int AddDeviceNotification(string variableName, AdsStream dataStream, AdsTransMode transMode,
                                         int cycleTime, int maxDelay, object userData)
        {
            return AddDeviceNotification((long)AdsReservedIndexGroups.SymbolValueByHandle, CreateVariableHandle(variableName),
                                         dataStream, transMode, cycleTime, maxDelay, userData);
        }

        /// <summary>
        /// Watches the bytes at the address; the stream's length is the watched size. maxDelay is not
        /// used: the devices send at once.
        /// </summary>
        public int AddDeviceNotification(long indexGroup, long indexOffset, AdsStream dataStream, AdsTransMode transMode,
                                         int cycleTime, int maxDelay, object userData)
        {
            return Device.AddNotification(this, indexGroup, indexOffset, dataStream, transMode, cycleTime, userData);
        }

        public void DeleteDeviceNotification(int notificationHandle)
        {
            Device.DeleteNotification(this, notificationHandle);
        }

        internal void OnNotification(AdsNotificationEventArgs e)
        {
            AdsNotificationEventHandler handler = AdsNotification;
            if (handler != null)
                handler(this, e);
        }

        internal void OnStateChanged(StateInfo state)
        {
            AdsStateChangedEventHandler handler = AdsStateChanged;
            if (handler != null)
                handler(this, new AdsStateChangedEventArgs(state));
        }

        internal bool IsClientOf(AdsDevice device)
        {
            return IsConnected && device.NetId.Equals(m_netId) && device.Port == m_port;
        }

        private static void CopyInto(AdsStream stream, int offset, byte[] data)
        {
            if (data.Length == 0)
                return;
            long position = stream.Position;
            stream.Position = offset;
            stream.Write(data, 0, data.Length);
            stream.Position = position;
        }

        private static byte[] CopyOut(AdsStream stream, int offset, int length)
        {
            byte[] data = new byte[length];
            if (length > 0)
                Array.Copy(stream.GetBuffer(), offset, data, 0, length);
            return data;
        }
    }
}
