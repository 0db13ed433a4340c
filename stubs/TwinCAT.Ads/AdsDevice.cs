// Stand-in for an ADS device behind the router: a memory keyed by index group and offset, symbols,
// an ADS state and device notifications, all in-process; a host may give it the behaviour of a
// device's firmware (WriteHandler, ReadHandler); the system service port has the target's files.
using System;
using System.Collections.Generic;
using System.Threading;

namespace TwinCAT.Ads
{
    internal class AdsDevice
    {
        private class Notification
        {
            public TcAdsClient Client;
            public int Handle;
            public uint IndexGroup;
            public uint IndexOffset;
            public AdsStream DataStream;
            public AdsTransMode TransMode;
            public object UserData;
            public Timer Timer;
        }

        private const long TARGETINFO = 700, IPHELPERAPI = 701;

        private static int s_lastNotificationHandle;

        private readonly Dictionary<KeyValuePair<uint, uint>, byte[]> m_memory = new Dictionary<KeyValuePair<uint, uint>, byte[]>();
        private readonly Dictionary<string, int> m_symbols = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Notification> m_notifications = new List<Notification>();

        public AdsDevice(AmsNetId netId, int port)
        {
            NetId = netId;
            Port = port;
            Name = "ADS device " + port;
            Version v = typeof(AdsDevice).Assembly.GetName().Version;
            Version = new AdsVersion((byte)v.Major, (byte)v.Minor, (short)v.Build);
            State = new StateInfo(AdsState.Run, 0);
            if (port == (int)AmsPort.SystemService)
                Files = new SystemServiceFiles();
        }

        public AmsNetId NetId { get; private set; }

        public int Port { get; private set; }

        public string Name { get; private set; }

        public AdsVersion Version { get; private set; }

        public StateInfo State { get; set; }

        /// <summary>
        /// The file access of the system service; null on other ports.
        /// </summary>
        public SystemServiceFiles Files { get; private set; }

        /// <summary>
        /// Called after each write that stores data, with its index group, offset and data.
        /// </summary>
        public Action<long, long, byte[]> WriteHandler { get; set; }

        /// <summary>
        /// Called at each read with its index group, offset and what is stored there (null where
        /// nothing is); what it gives is the device's answer (null: zeros).
        /// </summary>
        public Func<long, long, byte[], byte[]> ReadHandler { get; set; }

        private static KeyValuePair<uint, uint> Key(long indexGroup, long indexOffset)
        {
            return new KeyValuePair<uint, uint>((uint)indexGroup, (uint)indexOffset);
        }

        /// <summary>
        /// What is stored at the address (or what the read handler gives), at most length bytes;
        /// length zeros where nothing is.
        /// The system service answers a read of 4 bytes of its target description (index group
        /// 700) or of its IP helper tables (701, e.g. the adapters' information) with their size.
        /// </summary>
        public byte[] Read(long indexGroup, long indexOffset, int length)
        {
            byte[] stored;
            lock (m_memory)
                m_memory.TryGetValue(Key(indexGroup, indexOffset), out stored);
            Func<long, long, byte[], byte[]> handler = ReadHandler;
            if (handler != null)
                stored = handler(indexGroup, indexOffset, stored);
            if (stored == null)
                return new byte[length];
            if (Files != null && (indexGroup == TARGETINFO || indexGroup == IPHELPERAPI) && length == 4)
                return BitConverter.GetBytes(stored.Length);
            byte[] data = new byte[Math.Min(length, stored.Length)];
            Array.Copy(stored, data, data.Length);
            return data;
        }

        /// <summary>
        /// Stores the data at the address (a write without data stores nothing) and sends the
        /// on-change notifications whose bytes it changed.
        /// </summary>
        public void Write(long indexGroup, long indexOffset, byte[] data)
        {
            if (data.Length == 0)
                return;
            List<Notification> changed = new List<Notification>();
            lock (m_memory)
            {
                List<Notification> watching = m_notifications.FindAll(n => n.TransMode == AdsTransMode.OnChange &&
                                                                         n.IndexGroup == (uint)indexGroup && n.IndexOffset == (uint)indexOffset);
                List<byte[]> before = watching.ConvertAll(n => Read(indexGroup, indexOffset, (int)n.DataStream.Length));
                m_memory[Key(indexGroup, indexOffset)] = data;
                for (int i = 0; i < watching.Count; i++)
                {
                    byte[] after = Read(indexGroup, indexOffset, (int)watching[i].DataStream.Length);
                    if (!Same(before[i], after))
                        changed.Add(watching[i]);
                }
            }
            foreach (Notification notification in changed)
                Send(notification);
            Action<long, long, byte[]> handler = WriteHandler;
            if (handler != null)
                handler(indexGroup, indexOffset, data);
        }

        private static bool Same(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        /// <summary>
        /// The handle of a symbol, the index offset of its value in index group SymbolValueByHandle.
        /// Every name is a symbol of this device; it keeps its handle while the device lives.
        /// </summary>
        public int CreateHandle(string variableName)
        {
            lock (m_memory)
            {
                int handle;
                if (!m_symbols.TryGetValue(variableName, out handle))
                {
                    handle = m_symbols.Count + 1;
                    m_symbols.Add(variableName, handle);
                }
                return handle;
            }
        }

        public void CheckHandle(int variableHandle)
        {
            lock (m_memory)
            {
                if (!m_symbols.ContainsValue(variableHandle))
                    throw new AdsErrorException(AdsErrorCode.DeviceSymbolNotFound);
            }
        }

        public int AddNotification(TcAdsClient client, long indexGroup, long indexOffset, AdsStream dataStream,
                                   AdsTransMode transMode, int cycleTime, object userData)
        {
            Notification notification = new Notification
            {
                Client = client,
                Handle = Interlocked.Increment(ref s_lastNotificationHandle),
                IndexGroup = (uint)indexGroup,
                IndexOffset = (uint)indexOffset,
                DataStream = dataStream,
                TransMode = transMode,
                UserData = userData
            };
            lock (m_memory)
                m_notifications.Add(notification);
            if (transMode == AdsTransMode.Cyclic)
            {
                int period = Math.Max(cycleTime, 1);
                notification.Timer = new Timer(state => Send(notification), null, period, period);
            }
            return notification.Handle;
        }

        public void DeleteNotification(TcAdsClient client, int notificationHandle)
        {
            Notification notification;
            lock (m_memory)
                notification = m_notifications.Find(n => n.Client == client && n.Handle == notificationHandle);
            if (notification == null)
                throw new AdsErrorException(AdsErrorCode.DeviceNotifyHandleInvalid);
            Remove(notification);
        }

        public void RemoveNotifications(TcAdsClient client)
        {
            List<Notification> notifications;
            lock (m_memory)
                notifications = m_notifications.FindAll(n => n.Client == client);
            notifications.ForEach(Remove);
        }

        private void Remove(Notification notification)
        {
            lock (m_memory)
                m_notifications.Remove(notification);
            if (notification.Timer != null)
                notification.Timer.Dispose();
        }

        /// <summary>
        /// Puts the watched bytes at the start of the notification's stream and raises the client's
        /// AdsNotification event.
        /// </summary>
        private void Send(Notification notification)
        {
            AdsStream stream = notification.DataStream;
            lock (stream)
            {
                byte[] data = Read(notification.IndexGroup, notification.IndexOffset, (int)stream.Length);
                stream.Position = 0;
                stream.Write(data, 0, data.Length);
                stream.Position = 0;
                notification.Client.OnNotification(new AdsNotificationEventArgs(DateTime.Now.ToFileTime(), notification.UserData,
                                                                                notification.Handle, data.Length, 0, stream));
            }
        }
    }
}
