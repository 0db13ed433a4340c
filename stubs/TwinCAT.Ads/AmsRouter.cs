// Stand-in for the ADS router: it finds the in-process device for a net id and port, and a host
// seeds the devices' memory from a text file and gives a target its files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace TwinCAT.Ads
{
    /// <summary>
    /// The devices reachable from this machine. Known net ids are the local one and every net id of the
    /// seed files; each of them has the system service port (10000), and a device on every other port
    /// that a seed file names.
    /// </summary>
    public static class AmsRouter
    {
        private static readonly Dictionary<string, AdsDevice> s_devices = new Dictionary<string, AdsDevice>();
        private static readonly HashSet<AmsNetId> s_netIds = new HashSet<AmsNetId> { AmsNetId.Local };
        private static readonly List<TcAdsClient> s_clients = new List<TcAdsClient>();

        /// <summary>
        /// Loads a seed file into the devices' memory. One entry a line, fields apart by blanks:
        /// net id, port, index group, index offset, data bytes in hex (e.g. "01 00 FF" or "0100FF").
        /// Numbers are decimal or hex with 0x. A line of net id and port alone only adds the device.
        /// Text after '#' is a comment.
        /// </summary>
        public static void LoadSeedFile(string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Split('#')[0].Trim();
                if (line.Length == 0)
                    continue;
                string[] fields = Regex.Split(line, @"\s+");
                if (fields.Length == 3)
                    throw new FormatException(string.Format("{0}({1}): index offset missing", path, i + 1));
                AdsDevice device = AddDevice(new AmsNetId(fields[0]), (int)ParseNumber(fields[1]));
                if (fields.Length > 2)
                    device.Write(ParseNumber(fields[2]), ParseNumber(fields[3]), ParseHex(string.Join("", fields, 4, fields.Length - 4)));
            }
        }

        /// <summary>
        /// Gives the device at net id and port the behaviour of its firmware: after each write that
        /// stores data, the handler gets the index group, index offset and data, and answers in the
        /// device's memory as the device would. One handler a device; a later one replaces it.
        /// </summary>
        public static void SetWriteHandler(string netId, int port, Action<long, long, byte[]> handler)
        {
            AddDevice(new AmsNetId(netId), port).WriteHandler = handler;
        }

        /// <summary>
        /// Gives the device at net id and port its firmware's answers: each read's index group,
        /// index offset and what the memory holds there (null where nothing is) go to the handler,
        /// whose result is the answer (null: zeros). One handler a device; a later one replaces it.
        /// </summary>
        public static void SetReadHandler(string netId, int port, Func<long, long, byte[], byte[]> handler)
        {
            AddDevice(new AmsNetId(netId), port).ReadHandler = handler;
        }

        /// <summary>
        /// Gives the target of the net id its files: the system service's file functions work on
        /// the folder given (generic names under it, the boot paths under its subfolder Boot), which
        /// is created if missing.
        /// </summary>
        public static void SetFileRoot(string netId, string path)
        {
            Directory.CreateDirectory(Path.Combine(path, "Boot"));
            AddDevice(new AmsNetId(netId), (int)AmsPort.SystemService).Files.Root = path;
        }

        /// <summary>
        /// Makes the device at net id and port answer at a second port too, as a device does whose
        /// new configuration gives the same service that port; what answered there before goes.
        /// </summary>
        public static void AddPort(string netId, int port, int newPort)
        {
            lock (s_devices)
                s_devices[new AmsNetId(netId) + ":" + newPort] = GetDevice(new AmsNetId(netId), port);
        }

        private static long ParseNumber(string text)
        {
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return long.Parse(text.Substring(2), NumberStyles.HexNumber);
            return long.Parse(text);
        }

        private static byte[] ParseHex(string hex)
        {
            if (hex.Length % 2 != 0)
                throw new FormatException("Data bytes are pairs of hex digits: " + hex);
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
            return data;
        }

        private static AdsDevice AddDevice(AmsNetId netId, int port)
        {
            lock (s_devices)
            {
                s_netIds.Add(netId);
                AdsDevice device;
                if (!s_devices.TryGetValue(netId + ":" + port, out device))
                {
                    device = new AdsDevice(netId, port);
                    s_devices.Add(netId + ":" + port, device);
                }
                return device;
            }
        }

        internal static AdsDevice GetDevice(AmsNetId netId, int port)
        {
            lock (s_devices)
            {
                if (!s_netIds.Contains(netId))
                    throw new AdsErrorException(AdsErrorCode.TargetMachineNotFound);
                AdsDevice device;
                if (s_devices.TryGetValue(netId + ":" + port, out device))
                    return device;
                if (port != (int)AmsPort.SystemService)
                    throw new AdsErrorException(AdsErrorCode.TargetPortNotFound);
                return AddDevice(netId, port);
            }
        }

        internal static void AddClient(TcAdsClient client)
        {
            lock (s_clients)
            {
                if (!s_clients.Contains(client))
                    s_clients.Add(client);
            }
        }

        /// <summary>
        /// How many clients are connected to the net id and port, not disposed yet (the router's
        /// ports that they hold).
        /// </summary>
        public static int ClientCount(string netId, int port)
        {
            lock (s_clients)
                return s_clients.FindAll(c => c.ServerNetID == netId && c.ServerPort == port).Count;
        }

        /// <summary>
        /// Drops the client and the notifications it added.
        /// </summary>
        internal static void RemoveClient(TcAdsClient client)
        {
            lock (s_clients)
                s_clients.Remove(client);
            // Outside the router's lock: a device's read handler reads through the router.
            List<AdsDevice> devices;
            lock (s_devices)
                devices = new List<AdsDevice>(s_devices.Values);
            devices.ForEach(device => device.RemoveNotifications(client));
        }

        /// <summary>
        /// Sets the device's state and, when it changes, tells every client connected to it.
        /// </summary>
        internal static void ChangeState(AdsDevice device, StateInfo state)
        {
            if (device.State.Equals(state))
                return;
            device.State = state;
            List<TcAdsClient> clients;
            lock (s_clients)
                clients = s_clients.FindAll(c => c.IsClientOf(device));
            foreach (TcAdsClient client in clients)
                client.OnStateChanged(state);
        }
    }
}
