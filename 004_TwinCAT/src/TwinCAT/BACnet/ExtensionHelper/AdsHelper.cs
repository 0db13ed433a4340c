using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace TwinCAT.BACnet.ExtensionHelper
{
    class AdsHelper
    {
        private const uint SYSTEMSERVICE_TARGETINFO        = 700;
        
        /// <summary>
        /// Formats the low six bytes, with the least significant byte last. For example,
        /// 0x060504030201 becomes "6.5.4.3.2.1". Bits above the sixth byte are ignored.
        /// </summary>
        public static string ConvertUint64ToNetIdString(UInt64 netId)
        {
            string ret = "";
            for (int i = 0; i < 6; i++)
            {
                ret = (netId & 0xFF).ToString() + ret;
                if (i != 5)
                    ret = "." + ret;
                netId = netId >> 8;
            }
            return ret;
        }

        public static AmsNetId GetAdjustedNetId(UInt64 netId, string targetNetIdStr)
        {
            AmsNetId deviceNetId = new AmsNetId(ConvertUint64ToNetIdString(netId));
            return AdjustLocalNetId(deviceNetId, new AmsNetId(targetNetIdStr));
        }

        /// <summary>
        /// Copies only the first four bytes from targetNetId and keeps the last two from
        /// deviceNetId. For example, device 0.0.0.0.1.2 with target 5.6.7.8.1.1 gives 5.6.7.8.1.2.
        /// Any other device ID is returned unchanged.
        /// </summary>
        public static AmsNetId AdjustLocalNetId(TwinCAT.Ads.AmsNetId deviceNetId, TwinCAT.Ads.AmsNetId targetNetId)
        {
            if (deviceNetId.ToString().StartsWith("0.0.0.0"))
            {
                byte[] targetarray =  deviceNetId.ToBytes();
                byte[] devicearray = targetNetId.ToBytes();
                for (int i = 0; i < 4; i++)
                {
                    targetarray[i] = devicearray[i];
                }
                deviceNetId = new AmsNetId(targetarray);
            }
            return deviceNetId;
        }

        public static string AdjustLocalNetIdString(string deviceNetIdStr, string targetNetIdStr)
        {
            if (deviceNetIdStr.ToString().StartsWith("0.0.0.0"))
            {
                byte[] devicearray = new AmsNetId(targetNetIdStr).ToBytes();

                string ret = "[";
                for (int i = 0; i < 4; i++)
                {
                    ret += devicearray[i].ToString() + ".";
                }
                ret = ret.TrimEnd(new char[] { '.'});
                ret += "]";
                return deviceNetIdStr.Replace("0.0.0.0", ret);
            }
            return deviceNetIdStr;
        }

        /// <summary>
        /// Collects the client, server and TcIo ADS ports from the XML of every child of ipItem's
        /// parent, which includes ipItem itself. Children are fetched as 1 through ChildCount.
        /// </summary>
        public static ushort GenerateAdsClientServerPort(ITcSmTreeItem ipItem)
        {
            XmlDocument doc = new XmlDocument();
            List<ushort> portList = new List<ushort>();

            for (int i = 0; i < ipItem.Parent.ChildCount; i++)
            {
                ITcSmTreeItem bacnetItem = ipItem.Parent.get_Child(i + 1);
                string configuration = bacnetItem.ProduceXml(true);
                doc.LoadXml(configuration);

                portList.Add((ushort)XmlHelper.ReadParameterValueUInt32(doc, "BACnetClientConfiguration.adsPort"));
                portList.Add((ushort)XmlHelper.ReadParameterValueUInt32(doc, "BACnetServerConfiguration.adsPort"));
                portList.Add((ushort)XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetAdsPort"));
            }

            // Returns the first port counting up from 1000 that no sibling uses. The bound is
            // 65033 + 488 = 65521, which is returned if every lower port is taken.
            ushort baseAdsPort = 1000;
            for (; baseAdsPort < 65033 + 488; baseAdsPort++)
            {
                if (portList.Contains(baseAdsPort) == false)
                    break;
            }
             string configuration2 = ipItem.ProduceXml(true);
             doc.LoadXml(configuration2);

            return baseAdsPort;
        }

        /// <summary>
        /// Reads the target description in two steps. The first read fetches a 4-byte length, and
        /// the second read fetches exactly that many bytes, which are decoded as UTF-8. A short
        /// read at either step, or any exception, gives null.
        /// </summary>
        public static string ReadTargetDesc(TwinCAT.Ads.AmsNetId netId)
        {
            try
            {
                using (TcAdsClient tcClient = new TcAdsClient())
                {
                tcClient.Connect(netId, AmsPort.SystemService);
                AdsStream dataStream = new AdsStream(4);
                AdsBinaryReader dataWriter = new AdsBinaryReader(dataStream);
                int bytesRead = tcClient.Read(SYSTEMSERVICE_TARGETINFO, 1, dataStream, 0, 4);
                if (bytesRead == 4)
                {
                    int length = (int)dataWriter.ReadUInt32();
                    dataStream = new AdsStream(length);
                    dataWriter = new AdsBinaryReader(dataStream);
                    bytesRead = tcClient.Read(SYSTEMSERVICE_TARGETINFO, 1, dataStream, 0, length);
                    if (bytesRead == length)
                    {
                        byte[] data = dataWriter.ReadBytes(bytesRead);
                        return (new UTF8Encoding()).GetString(data);
                    }
                }
                }
            }
            catch(Exception e)
            {
            }
            return null;
        }
   }
}
