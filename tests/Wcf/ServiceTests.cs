/*
 * Integration tests of the ADS WCF service. HostFixture seeds the router and opens the hosts once
 * for the test class. The tests call the service over a shared basic HTTP simplex channel, plus
 * net.tcp duplex channels whose Callbacks instance receives the pushes. Callbacks adds each pushed
 * value to a blocking collection, so a test can wait for it with a timeout. The tests share the
 * host and the seeded device, so each one uses its own index offsets to keep its data apart.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.ServiceModel;
using TwinCAT.Ads;
using TwinCAT.Ads.Wcf.ErrorFaults;
using Xunit;
using AdsState = TwinCAT.Ads.Wcf.AdsState;
using AdsTransMode = TwinCAT.Ads.Wcf.AdsTransMode;
using AmsRouterState = TwinCAT.Ads.Wcf.AmsRouterState;
using StateInfo = TwinCAT.Ads.Wcf.StateInfo;

namespace Tests.Wcf
{
    /// <summary>
    /// The host program's start (seed file, service host, policy host) on ports apart from its defaults.
    /// </summary>
    public class HostFixture
    {
        /// <summary>
        /// These are the net id and port of the seeded device. Its device info names port 851.
        /// </summary>
        public const string NetId = "5.1.2.3.1.1";
        public const int Port = 851;

        public HostFixture()
        {
            // The router must be seeded before the host opens. Seed.txt is read from beside the
            // test assembly.
            AmsRouter.LoadSeedFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seed.txt"));
            // The hosts stay open until the run ends: Mono's net.tcp listener, aborted while it accepts,
            // throws on a thread pool thread, which ends the whole run.
            TcAdsWcfHost.Program.Open("127.0.0.1", 18090, 18091);
            // A single channel serves every test, since BasicHttpBinding has no session, matching
            // the contract's SessionMode.NotAllowed.
            Simplex = new ChannelFactory<ITcAdsServiceSimplex>(new BasicHttpBinding(), "http://127.0.0.1:18090/TcAdsService").CreateChannel();
        }

        public ITcAdsServiceSimplex Simplex { get; private set; }

        /// <summary>
        /// Each call opens a new channel and session, so one test's pushes never reach another
        /// test's Callbacks. Each test aborts its channel at the end.
        /// </summary>
        public ITcAdsServiceDuplex Duplex(Callbacks callbacks)
        {
            return new DuplexChannelFactory<ITcAdsServiceDuplex>(new InstanceContext(callbacks), new NetTcpBinding(SecurityMode.None),
                                                                 "net.tcp://127.0.0.1:18091/TcAdsService").CreateChannel();
        }
    }

    /// <summary>
    /// Multiple concurrency without a synchronization context lets callbacks run while the test
    /// thread is blocked in a service call or in TryTake, instead of waiting on it.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class Callbacks : TwinCAT.Ads.Wcf.ITcAdsServiceCallbacks
    {
        /// <summary>
        /// Only the buffer is kept, and length, offset and time stamp are dropped. The buffered
        /// test therefore indexes into the whole array.
        /// </summary>
        public readonly BlockingCollection<byte[]> Notifications = new BlockingCollection<byte[]>();
        public readonly BlockingCollection<StateInfo> States = new BlockingCollection<StateInfo>();
        public readonly BlockingCollection<bool> HeartBeats = new BlockingCollection<bool>();

        public void AdsStateChanged(string netId, int port, StateInfo state) { States.Add(state); }
        /// <summary>
        /// Router, error and symbol-version callbacks are accepted and ignored, since no test waits
        /// on them.
        /// </summary>
        public void AmsRouterNotification(string netId, int port, AmsRouterState state) { }
        public void AdsNotification(string netId, int port, byte[] buffer, int length, int notificationHandle, int offset, long timeStamp, object userData)
        {
            Notifications.Add(buffer);
        }
        public void AdsNotificationError(string netId, int port, Exception error) { }
        public void AdsSymbolVersionChanged(string netId, int port) { }
        public void HeartBeat() { HeartBeats.Add(true); }
    }

    public class ServiceTests : IClassFixture<HostFixture>
    {
        private const string NetId = HostFixture.NetId;
        private const int Port = HostFixture.Port;
        private readonly HostFixture m_host;

        public ServiceTests(HostFixture host)
        {
            m_host = host;
        }

        [Fact]
        public void WriteThenReadBySymbolName()
        {
            m_host.Simplex.Write(NetId, Port, "MAIN.nSetpoint", new byte[] { 0x2A, 0, 0, 0 });
            Assert.Equal(new byte[] { 0x2A, 0, 0, 0 }, m_host.Simplex.Read(NetId, Port, "MAIN.nSetpoint", 4));
        }

        [Fact]
        public void WriteThenReadByIndexGroupAndOffset()
        {
            m_host.Simplex.Write(NetId, Port, 0x4020, 16, new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, m_host.Simplex.Read(NetId, Port, 0x4020, 16, 3));
            // Write6 takes 2 bytes from offset 1, so bytes 8 and 7 land at index offset 20, where
            // Read3 reads them back.
            m_host.Simplex.Write(NetId, Port, 0x4020L, 20L, new byte[] { 9, 8, 7, 6 }, 1, 2);
            Assert.Equal(new byte[] { 8, 7 }, m_host.Simplex.Read(NetId, Port, 0x4020L, 20L, 2));
        }

        // Every call writes the same log file: calls at the same time must not fail on it.
        [Fact]
        public void CallsAtTheSameTimeAllSucceed()
        {
            m_host.Simplex.Write(NetId, Port, 0x4020, 48, new byte[] { 3, 4 });
            // The 200 reads create TcAdsService in-process, bypassing WCF, so the calls overlap on
            // the log file.
            System.Threading.Tasks.Parallel.For(0, 200,
                i => Assert.Equal(new byte[] { 3, 4 }, new TwinCAT.Ads.Wcf.TcAdsService().Read(NetId, Port, 0x4020, 48, 2)));
        }

        [Fact]
        public void ReadWriteAnswersWithWhatTheDeviceHolds()
        {
            m_host.Simplex.Write(NetId, Port, 0xF020, 0, new byte[] { 5 });
            // The answer is the byte written before, 5, not the { 0 } sent with the read.
            Assert.Equal(new byte[] { 5 }, m_host.Simplex.ReadWrite(NetId, Port, 0xF020, 0, 1, new byte[] { 0 }));
        }

        [Fact]
        public void WriteControlChangesTheStateThatReadStateAndTheCallbackGive()
        {
            Callbacks callbacks = new Callbacks();
            ITcAdsServiceDuplex duplex = m_host.Duplex(callbacks);
            // Subscribing before the state change lets the callback report it.
            duplex.SubscribeAdsStateChangedEvent(NetId, Port);
            // The test relies on the device starting in Run, and it puts Run back below so that
            // later tests find the same state.
            Assert.Equal(AdsState.Run, m_host.Simplex.ReadState(NetId, Port).AdsState);
            m_host.Simplex.WriteControl(NetId, Port, new StateInfo { AdsState = AdsState.Stop, DeviceState = 3 });
            StateInfo state = m_host.Simplex.ReadState(NetId, Port);
            Assert.Equal(AdsState.Stop, state.AdsState);
            Assert.Equal(3, state.DeviceState);
            // The callback arrives asynchronously, so TryTake waits up to 5 seconds for it.
            Assert.True(callbacks.States.TryTake(out state, 5000));
            Assert.Equal(AdsState.Stop, state.AdsState);
            // Restoring Run through the duplex channel also checks that the session's own
            // WriteControl raises the callback.
            duplex.WriteControl(NetId, Port, new StateInfo { AdsState = AdsState.Run });
            Assert.True(callbacks.States.TryTake(out state, 5000));
            Assert.Equal(AdsState.Run, state.AdsState);
            Assert.Equal("ADS device 851", m_host.Simplex.ReadDeviceInfo(NetId, Port).Name);
            ((IClientChannel)duplex).Abort();
        }

        // ProvideFault: an AdsErrorException becomes AdsErrorErrorFault with its code; the service's
        // own argument faults pass as they are.
        [Fact]
        public void ErrorsArriveAsTypedFaults()
        {
            FaultException<AdsErrorErrorFault> adsError = Assert.Throws<FaultException<AdsErrorErrorFault>>(
                () => m_host.Simplex.Read("5.1.2.99.1.1", Port, 0x4020, 0, 4));
            Assert.Equal(AdsErrorCode.TargetMachineNotFound, adsError.Detail.ErrorCode);
            Assert.Throws<FaultException<ArgumentErrorFault>>(() => m_host.Simplex.Read(NetId, Port, 0x4020, 0, 0));
        }

        // A call that fails (the device unreachable) releases its client, the router's port, as one that succeeds does.
        [Fact]
        public void FailedCallsReleaseTheirClient()
        {
            const string unreachable = "5.1.2.99.1.1";
            Action[] calls =
            {
                () => m_host.Simplex.Read(unreachable, Port, "MAIN.nSetpoint", 4),
                () => m_host.Simplex.Read(unreachable, Port, 0x4020, 0, 4),
                () => m_host.Simplex.ReadWrite(unreachable, Port, 0xF020, 0, 1, new byte[] { 0 }),
                () => m_host.Simplex.Write(unreachable, Port, "MAIN.nSetpoint", new byte[] { 1 })
            };
            foreach (Action call in calls)
            {
                // The count is read before each call and must be unchanged after the fault, so a
                // failed call leaves no client registered at the router's port.
                int clients = AmsRouter.ClientCount(unreachable, Port);
                Assert.Throws<FaultException<AdsErrorErrorFault>>(call);
                Assert.Equal(clients, AmsRouter.ClientCount(unreachable, Port));
            }
        }

        [Fact]
        public void NotificationsArriveAsCallbacksUntilDeleted()
        {
            Callbacks callbacks = new Callbacks();
            ITcAdsServiceDuplex duplex = m_host.Duplex(callbacks);
            duplex.SubscribeAdsNotificationEvent(NetId, Port);
            int onChange = duplex.AddDeviceNotification(NetId, Port, 0x4020, 32, 2, AdsTransMode.OnChange, 0, 0, null);
            // The cyclic notification on MAIN.nCycle fires every 50 ms, so pushes keep coming
            // until it is deleted.
            int cyclic = duplex.AddDeviceNotification(NetId, Port, "MAIN.nCycle", 1, AdsTransMode.Cyclic, 50, 0, null);
            byte[] data;
            // Two pushes must arrive after the registrations.
            Assert.True(callbacks.Notifications.TryTake(out data, 5000));
            Assert.True(callbacks.Notifications.TryTake(out data, 5000));
            duplex.DeleteDeviceNotification(NetId, Port, cyclic);
            // This drains pending pushes until 200 ms pass without one, so that the next take sees
            // only the push caused by the write.
            while (callbacks.Notifications.TryTake(out data, 200)) { }
            m_host.Simplex.Write(NetId, Port, 0x4020, 32, new byte[] { 7, 1 });
            Assert.True(callbacks.Notifications.TryTake(out data, 5000));
            Assert.Equal(new byte[] { 7, 1 }, data);
            duplex.DeleteDeviceNotification(NetId, Port, onChange);
            m_host.Simplex.Write(NetId, Port, 0x4020, 32, new byte[] { 7, 2 });
            // After the on-change handle is deleted, a write must bring no push within 500 ms.
            Assert.False(callbacks.Notifications.TryTake(out data, 500));
            ((IClientChannel)duplex).Abort();
        }

        // A buffered notification sends maxValues samples in one callback: each the data, then an 8 byte time stamp.
        [Fact]
        public void BufferedNotificationSendsItsSamplesTogether()
        {
            Callbacks callbacks = new Callbacks();
            ITcAdsServiceDuplex duplex = m_host.Duplex(callbacks);
            duplex.SubscribeAdsNotificationEvent(NetId, Port);
            // With maxValues 2, two samples must gather before anything is sent.
            int handle = duplex.AddBufferedDeviceNotification(NetId, Port, 0x4020, 40, 2, AdsTransMode.OnChange, 0, 0, 2, null);
            m_host.Simplex.Write(NetId, Port, 0x4020, 40, new byte[] { 1, 10 });
            byte[] data;
            // One change is only one sample, fewer than maxValues, so nothing may be pushed yet.
            Assert.False(callbacks.Notifications.TryTake(out data, 300));
            m_host.Simplex.Write(NetId, Port, 0x4020, 40, new byte[] { 2, 20 });
            Assert.True(callbacks.Notifications.TryTake(out data, 5000));
            // Each sample is 2 data bytes plus an 8-byte time stamp, so 2 × 10 = 20 bytes, and the
            // second sample starts at byte 10.
            Assert.Equal(20, data.Length);
            Assert.Equal(new byte[] { 1, 10 }, new[] { data[0], data[1] });
            Assert.Equal(new byte[] { 2, 20 }, new[] { data[10], data[11] });
            duplex.DeleteDeviceNotification(NetId, Port, handle);
            ((IClientChannel)duplex).Abort();
        }

        [Fact]
        public void TimeoutAndHeartBeatOfADuplexSession()
        {
            // A fresh service instance has no subscription, so it has no client for this net id
            // and port.
            Assert.Throws<FaultException<AdsNotificationClientNotFoundErrorFault>>(
                () => new TwinCAT.Ads.Wcf.TcAdsService().GetTimeout(NetId, Port));
            Callbacks callbacks = new Callbacks();
            ITcAdsServiceDuplex duplex = m_host.Duplex(callbacks);
            duplex.SubscribeAdsStateChangedEvent(NetId, Port);
            // SetTimeout and GetTimeout only find the client because of the subscription made just
            // before.
            duplex.SetTimeout(NetId, Port, 1234);
            Assert.Equal(1234, duplex.GetTimeout(NetId, Port));
            bool beat;
            // The heartbeat is pushed to the session without any request from the test.
            Assert.True(callbacks.HeartBeats.TryTake(out beat, 5000));
            ((IClientChannel)duplex).Abort();
        }

        // An empty net id is the local one: each port keeps its own client and timeout.
        [Fact]
        public void EmptyNetIdKeepsAClientPerPort()
        {
            ITcAdsServiceDuplex duplex = m_host.Duplex(new Callbacks());
            duplex.SubscribeAdsStateChangedEvent("", Port);
            // With an empty net id, ports 851 and 10000 get separate clients, so a timeout set on
            // 10000 leaves 851's unchanged.
            duplex.SubscribeAdsStateChangedEvent("", 10000);
            duplex.SetTimeout("", 10000, 1234);
            Assert.NotEqual(1234, duplex.GetTimeout("", Port));
            ((IClientChannel)duplex).Abort();
        }

        [Fact]
        public void ClientAccessPolicyIsServedAtTheRoot()
        {
            // The policy file is served at the root of the HTTP host's port, beside the service
            // path.
            string policy = new WebClient().DownloadString("http://127.0.0.1:18090/clientaccesspolicy.xml");
            Assert.Contains("<access-policy>", policy);
        }
    }
}
