/*
 * Wraps one ADS client connected to a BACnet device port and turns each device operation into one
 * ADS read, write or read-write against a fixed index group, with responses decoded by
 * Deserializer into BACnet structures. The constructors only differ in how they find the target
 * AmsNetId. Every later method uses the same client, so Dispose should come after all other calls.
 * ScanClients must run its start, wait and stop steps in order before the Who-Is results are read.
 */
using System;
using System.Text;
using System.Xml;
using TwinCAT.Ads;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.ExtensionHelper;
using TCatSysManagerLib;


namespace TwinCAT.BACnet.Ads
{
    public class BACnetDeviceConnection
    {       
        /// <summary>
        /// Every constructor except the one taking an existing client connects to this port and
        /// sets the BACnet timeout.
        /// </summary>
        private const int DevicePort = 65535;
        private const string AmsNetIdParameter = "TcIoOwnAmsNetId.netId";

        private const uint IndexGroupGetPortByDevice = 0x80000000;
        private const uint IndexOffsetPort = 0;
        private const uint IndexGroupReadAsciiInfo = 0x80000000;
        private const uint IndexGroupStartWhoIsRequests = 0x80000006;
        private const uint IndexGroupReadWhoIsInformations = 0x80000007;
        private const uint IndexGroupStopWhoIsRequests = 0x80000008;
        private const uint IndexGroupIpSettings = 0x8000000D;
        private const uint IndexGroupDiagnostic = 0x8000000F;
        private const uint IndexGroupClientStatisticsRequest = 0x8000002F;
        private const uint IndexGroupCreateClientRead = 0x80000030;
        private const uint IndexGroupRemoteDeleteClient = 0x80000030;

        private const int AdsErrorDeviceInvalidOffset = 0x0703;

        protected TcAdsClient m_adsClient = new TcAdsClient();
        public BACnetDeviceConnection(AmsNetId deviceNetId)
        {
            m_adsClient.Connect(deviceNetId, DevicePort);
            m_adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
        }

        public BACnetDeviceConnection(byte treeItemId)
        {
            byte[] raw = AmsNetId.Local.ToBytes();
            // The fifth AmsNetId byte is replaced by treeItemId + 1, e.g. local 5.1.2.3.1.1 with
            // treeItemId 2 becomes 5.1.2.3.3.1; treeItemId 255 wraps to 0 through the byte cast.
            raw[4] = (byte)(treeItemId + 1);
            m_adsClient.Connect(new AmsNetId(raw), DevicePort);
            m_adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
        }

        public BACnetDeviceConnection(ITcSmTreeItem ipDevItem, ITcSysManager2 ipSysMan)
        {
            XmlDocument xml = BACnetExtension.GetXml(ipDevItem);
            ulong netId = XmlHelper.ReadParameterValueUInt64(xml, AmsNetIdParameter);
            // The AmsNetId stored in the device XML is adjusted against the target's AmsNetId from
            // the System Manager before connecting.
            AmsNetId adjustedNetId = AdsHelper.GetAdjustedNetId(netId, ipSysMan.GetTargetNetId());
            m_adsClient.Connect( adjustedNetId, DevicePort);
            m_adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
        }

        public BACnetDeviceConnection(TcAdsClient adsClient)
        {
            // The supplied client is used as it is, with no Connect or Timeout call, and Dispose
            // will dispose it too.
            m_adsClient = adsClient;
        }

        public AmsNetId GetNetId()
        {
            return new AmsNetId(m_adsClient.ServerNetID);
        }

        public ushort GetAdsPortByBACnetId(uint bacnetId)
        {
            AdsStream responseStream = new AdsStream(sizeof(ushort));
            AdsBinaryReader responseReader = new AdsBinaryReader(responseStream);
            AdsStream dataStream = new AdsStream(sizeof(uint));
            AdsBinaryWriter dataWriter = new AdsBinaryWriter(dataStream);
            // The request carries the BACnet id as four bytes, and the reply is a two-byte port.
            dataWriter.Write(bacnetId);
            responseStream.Position = 0;
            m_adsClient.ReadWrite(IndexGroupGetPortByDevice,
                                  IndexOffsetPort,
                                   responseStream, 0, sizeof(ushort),
                                   dataStream, 0, sizeof(uint));
            ushort port = responseReader.ReadUInt16();
            return port;
        }

        public ushort CreateClient(uint bacnetId)
        {
            AdsStream responseStream = new AdsStream(sizeof(ushort));
            AdsBinaryReader responseReader = new AdsBinaryReader(responseStream);
            m_adsClient.Read(IndexGroupCreateClientRead,
                            bacnetId, responseStream, 0, sizeof(ushort));
            return responseReader.ReadUInt16();
        }

        public void DeleteClient(uint bacnetId)
        {
            // Uses the same index group value as CreateClient, with the BACnet id as the offset
            // and no data.
            m_adsClient.Write(IndexGroupRemoteDeleteClient, bacnetId );
        }

        public BACnetScanResult[] ScanClients(int msTimeout)
        {
            AdsStream readStream = new AdsStream(200000);
            AdsBinaryReader readReader = new AdsBinaryReader(readStream);
            // The start and stop reads also write into readStream, which is why its position is
            // reset to 0 before the results are read.
            m_adsClient.Read(IndexGroupStartWhoIsRequests, 0,readStream);
            // Blocks the calling thread for msTimeout milliseconds so the device can collect
            // Who-Is replies.
            System.Threading.Thread.Sleep(msTimeout);
            m_adsClient.Read(IndexGroupStopWhoIsRequests, 0, readStream);
            readStream.Position = 0;
            // Only bytesRead bytes are deserialized, so the unused part of the 200000-byte buffer
            // is ignored.
            int bytesRead = m_adsClient.Read(IndexGroupReadWhoIsInformations, uint.MaxValue, readStream);
            return Deserializer<BACnetScanResult>.RawDeserializeArray(readReader.ReadBytes(bytesRead));
        }

        public BACnetScanResult[] GetClientInfos()
        {
            AdsStream readStream = new AdsStream(200000);
            AdsBinaryReader readReader = new AdsBinaryReader(readStream);
            // Reads the stored Who-Is results without starting a new scan.
            int bytesRead = m_adsClient.Read(IndexGroupReadWhoIsInformations, uint.MaxValue, readStream);
            BACnetScanResult[] results = Deserializer<BACnetScanResult>.RawDeserializeArray(readReader.ReadBytes(bytesRead));
            return results;
        }

        public string GetStackVersion()
        {
            AdsStream readStream = new AdsStream(200);
            AdsBinaryReader readReader = new AdsBinaryReader(readStream);
            try
            {
                int bytesRead = m_adsClient.Read(IndexGroupReadAsciiInfo, 0, readStream);
                return XmlHelper.DefaultEncoder.GetString(readReader.ReadBytes(bytesRead));
            }
            catch (Exception ex)
            {
                AdsErrorException adsEx = ex as AdsErrorException;
                // Only the low 16 bits of the error code are compared, so an invalid-offset error
                // returns the fixed version string. Any other exception is swallowed, and the
                // method returns an empty string.
                if (adsEx != null && ((int)adsEx.ErrorCode & 0xFFFF) == AdsErrorDeviceInvalidOffset)
                {
                    return "1.0.0.7";
                }
            }
            return "";
        }

        public bool IsStackVersionGreater(string version)
        {
            // An empty or dot-less current version gives 0, so in that case the result is false
            // for any input.
            return GetStackVN(GetStackVersion()) > GetStackVN(version);
        }

        private ulong GetStackVN(string version)
        {
            ulong stackVN = 0;
            if (version.Contains("."))
            {
                string[] nums = version.Split('.');
                for (int i = 0; i < nums.Length; i++) stackVN = stackVN * 100 + uint.Parse(nums[i].Replace(" Beta", ""));
            }
            return stackVN;
        }

        public BACnetDiagnosis ReadDiagnosis()
        {
            AdsStream responseStream = new AdsStream(200000);
            AdsBinaryReader responseReader = new AdsBinaryReader(responseStream);
            responseStream.Position = 0;
            int bytesRead = m_adsClient.Read(IndexGroupDiagnostic, 0, responseStream);
            // A single BACnetDiagnosis is built from exactly the bytes the device returned.
            return Deserializer<BACnetDiagnosis>.RawDeserialize(responseReader.ReadBytes(bytesRead));
        }

        public ClientStatistics[] ReadClientStatistics()
        {
            AdsStream responseStream = new AdsStream(200000);
            AdsBinaryReader responseReader = new AdsBinaryReader(responseStream);
            int bytesRead = m_adsClient.Read(IndexGroupClientStatisticsRequest, 0, responseStream);
            return Deserializer<ClientStatistics>.RawDeserializeArray(responseReader.ReadBytes(bytesRead));
        }

        public void WriteIpSettings(TcIoIpSettings ipSettings)
        {
            // The settings struct is serialized to raw bytes and written unchanged at offset 0 of
            // the IP settings index group.
            byte[] buffer = Deserializer<TcIoIpSettings>.RawSerialize(ipSettings);
            AdsStream stream = new AdsStream(buffer.Length);
            AdsBinaryWriter writer = new AdsBinaryWriter(stream);
            writer.Write(buffer);
            m_adsClient.Write(IndexGroupIpSettings, 0, stream);
        }

        public void Dispose()
        {
            m_adsClient.Dispose();
        }
    }
}
