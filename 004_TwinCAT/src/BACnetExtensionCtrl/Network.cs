/*
 * Reads network adapter records from a TwinCAT system over ADS and uses them to fill in a BACnet
 * device's IP settings or to report its adapter's hardware address. GetAdaptersInfo connects to a
 * given AMS Net ID and reads a byte count from the IP helper system service. It then reads that
 * many bytes and decodes each 640-byte record into an ST_IP_ADAPTER_INFO using fixed offsets. The
 * two static entry points parse the device's XML from its system manager tree item. They take the
 * adapter name from a Pnp DeviceName and the AMS Net ID from a parameter, then match that name
 * against the decoded records. IpStringtoNumber turns dotted address text into the integers that
 * SetBACnetDeviceInitialIp writes back into the XML before handing it to the tree item.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using TwinCAT.Ads;
using System.Diagnostics;
using System.Xml;
using TCatSysManagerLib;

namespace BACnetExtensionCtrl
{
    #region ============== STRUCTURES && CLASSES ===============
    public class Network
    {
        #region ============== VARIABLES ===============
        // IPHelperAPI IP_ADAPTER_INFO, IP_ADDR_STRING definitions
        private const uint MAX_ADAPTER_NAME_LENGTH = 256 + 3;
        /// <summary>
        /// Both length constants set the marshalled string sizes and match the spans
        /// GetAdaptersInfo scans: 259 name bytes from record offset 8 and 131 description bytes
        /// from offset 268.
        /// </summary>
        private const uint MAX_ADAPTER_DESCRIPTION_LENGTH = 128 + 3;
        private const uint MAX_ADAPTER_ADDRESS_LENGTH = 8 - 1;
        /// <summary>
        /// Index group of the ADS system service that GetAdaptersInfo reads;
        /// IPHELPERAPI_ADAPTERSINFO below is the index offset used in both of its reads.
        /// </summary>
        private const uint SYSTEMSERVICE_IPHELPERAPI = 701;
        private const uint SYSTEMSERVICE_IPHOSTNAME = 702;
        private const uint IPHELPERAPI_ADAPTERSINFO = 0x00000001;
        private const uint MAX_LOCAL_ADAPTERS = 5;
        #endregion

        #region ============== STRUCTURES ==============
        /// <summary>
        /// TwinCAT IP_ADAPTER_INFO
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ST_IP_ADAPTER_INFO
        {
            /// <summary>
            /// Pointer fields are held as UInt32, so each counts 4 bytes in the 640-byte record;
            /// GetAdaptersInfo fills every field from raw offsets rather than by marshalling this
            /// layout.
            /// </summary>
            public UInt32 pNext;
            public UInt32 dwComboIndex;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = (int)MAX_ADAPTER_NAME_LENGTH)]
            public String sAdapterName;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = (int)MAX_ADAPTER_DESCRIPTION_LENGTH)]
            public String sDescription;
            public UInt32 uiAddrLen;
            /// <summary>
            /// GetAdaptersInfo copies all 8 bytes at record offset 404 into this array without
            /// trimming it to uiAddrLen, so callers always receive 8 bytes.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] arrAddr;
            public UInt32 dwIndex;
            public UInt32 uiType;
            public UInt32 uiDhcpEnabled;
            public UInt32 pCurrIpAddr;
            [MarshalAsAttribute(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stIpAddrList;
            [MarshalAsAttribute(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stGatewayList;
            [MarshalAsAttribute(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stDhcpServer;
            public Int32 iHaveWins;
            [MarshalAsAttribute(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stPrimWinsSrv;
            [MarshalAsAttribute(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stSecWinsSrv;
            /// <summary>
            /// Both lease times are built by passing a 4-byte value, read at offset 632 or 636, to
            /// DateTime.FromFileTimeUtc.
            /// </summary>
            public DateTime tLeaseObt;
            public DateTime tLeaseExp;
        }//end structure ST_IP_ADAPTER_INFO

        /// <summary>
        /// TwinCAT IP_ADDR_STRING
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ST_IP_ADDR_STRING
        {
            /// <summary>
            /// Occupies 40 bytes in a record: a 4-byte pNext, two 16-byte text fields and a 4-byte
            /// context; five of these sit back to back from offset 428.
            /// </summary>
            public UInt32 pNext;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String sIpAddr;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String sIpMask;
            public UInt32 dwContext;
        }//end structure ST_IP_ADDR_STRING
        #endregion

        #region ============ GET INFO =============
        /// <summary>
        /// Returns one entry per 640-byte record reported by the target, or null when the array is
        /// empty. On an exception the error is traced and the array built so far is returned. A
        /// failure during the second read or the parsing can therefore yield entries with only some
        /// fields set, while a failure before the count is known yields null.
        /// </summary>
        public ST_IP_ADAPTER_INFO[] GetAdaptersInfo(string _AmsNetId)
        {
            // Local variables
            int iAdapterCount = 0;
            UInt32 uiBytesRead = 0;
            // Starts empty so that a failure before the count is known ends in the null return
            // below.
            ST_IP_ADAPTER_INFO[] lstAdaptersInfo = new ST_IP_ADAPTER_INFO[iAdapterCount];
            AdsStream dataStream;
            String HostName = string.Empty;
            String DomainName = string.Empty;
            TcAdsClient client = null;

            try
            {
                client = new TcAdsClient();
                // Connects to ADS port 10000 on the target; the finally block disposes the client
                // whether or not the reads succeed.
                client.Connect(_AmsNetId, 10000);
                #region ================ READ NUMBER OF ADAPTERS ================
                // With a 4-byte buffer the first read returns only the leading UInt32, which the
                // code takes as the total size in bytes of the adapter data.
                dataStream = new AdsStream(sizeof(UInt32));
                client.Read(SYSTEMSERVICE_IPHELPERAPI, IPHELPERAPI_ADAPTERSINFO, dataStream);
                uiBytesRead = BitConverter.ToUInt32(dataStream.GetBuffer(), 0);
                #endregion

                #region ========= READ ADAPTERS DETAILS ==========
                // Integer division by the record size. 1280 bytes gives 2 adapters, 1300 also
                // gives 2 and the trailing 20 bytes are ignored, and fewer than 640 gives 0, so
                // the method returns null.
                iAdapterCount = Convert.ToInt32(uiBytesRead / 640); // Calculate the number of adapters
                lstAdaptersInfo = new ST_IP_ADAPTER_INFO[iAdapterCount]; // Resize the structure list
                // The second read repeats the same group and offset with a buffer of the reported
                // size, so all records arrive in one buffer.
                dataStream = new AdsStream(Convert.ToInt32(uiBytesRead));
                client.Read(SYSTEMSERVICE_IPHELPERAPI, IPHELPERAPI_ADAPTERSINFO, dataStream);
                int iSeek = 0;
                for (int i = 0; i < iAdapterCount; ++i)
                {
                    // Every offset below is relative to iSeek, the start of the current record.
                    lstAdaptersInfo[i].pNext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek);
                    lstAdaptersInfo[i].dwComboIndex = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 4);

                    // Parse Adapter Name
                    for (int y = iSeek + 8; y < iSeek + 267; ++y)
                    {
                        // Zero bytes are skipped rather than ending the string, so padding adds
                        // nothing. A field with no nonzero byte leaves its string null. The same
                        // rule holds for every text field below.
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].sAdapterName += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    // Parse Description
                    for (int y = iSeek + 268; y < iSeek + 399; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].sDescription += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    // Offset 400 holds the address length and 404 the 8-byte address; converting
                    // to UInt64 and back with the same machine byte order copies those 8 bytes
                    // unchanged.
                    lstAdaptersInfo[i].uiAddrLen = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 400);
                    lstAdaptersInfo[i].arrAddr = BitConverter.GetBytes(BitConverter.ToUInt64(dataStream.GetBuffer(), iSeek + 404));

                    // Parse MAC 
                    for (int y = iSeek + 404; y < iSeek + 404 + 6; y = y + 6)
                    {
                        String sMAC = String.Format("{0:X02}", dataStream.GetBuffer()[y]) + '-' +
                                     String.Format("{0:X02}", dataStream.GetBuffer()[y + 1]) + '-' +
                                     String.Format("{0:X02}", dataStream.GetBuffer()[y + 2]) + '-' +
                                     String.Format("{0:X02}", dataStream.GetBuffer()[y + 3]) + '-' +
                                     String.Format("{0:X02}", dataStream.GetBuffer()[y + 4]) + '-' +
                                     String.Format("{0:X02}", dataStream.GetBuffer()[y + 5]);
                    }

                    // Offsets 412 to 427 hold four 4-byte values: index, type, DHCP flag and the
                    // current-address pointer.
                    lstAdaptersInfo[i].dwIndex = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 412);
                    lstAdaptersInfo[i].uiType = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 416);
                    lstAdaptersInfo[i].uiDhcpEnabled = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 420);
                    lstAdaptersInfo[i].pCurrIpAddr = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 424);

                    // The address list starts at 428. It holds pNext, then 16 bytes of address
                    // text at 432 and 16 of mask text at 448, of which the loops read the first
                    // 15, then dwContext at 464.
                    lstAdaptersInfo[i].stIpAddrList.pNext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 428);

                    // Parse IP
                    for (int y = iSeek + 432; y < iSeek + 447; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stIpAddrList.sIpAddr += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    // Parse Subnetmask
                    for (int y = iSeek + 448; y < iSeek + 463; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stIpAddrList.sIpMask += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    lstAdaptersInfo[i].stIpAddrList.dwContext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 464);

                    // The gateway entry repeats the 40-byte layout at 468.
                    lstAdaptersInfo[i].stGatewayList.pNext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 468);

                    // Parse Gateway
                    for (int y = iSeek + 472; y < iSeek + 487; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stGatewayList.sIpAddr += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    // Parse Gateway Subnetmask
                    for (int y = iSeek + 488; y < iSeek + 503; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stGatewayList.sIpMask += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    lstAdaptersInfo[i].stGatewayList.dwContext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 504);

                    // The DHCP server entry repeats the 40-byte layout at 508.
                    lstAdaptersInfo[i].stDhcpServer.pNext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 508);

                    // Parse DHCP Server
                    for (int y = iSeek + 512; y < iSeek + 527; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stDhcpServer.sIpAddr += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }
                    for (int y = iSeek + 528; y < iSeek + 543; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stDhcpServer.sIpMask += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    lstAdaptersInfo[i].stDhcpServer.dwContext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 544);
                    // Only 2 bytes at 548 are read for the WINS flag; the primary and secondary
                    // WINS entries follow at 552 and 592.
                    lstAdaptersInfo[i].iHaveWins = BitConverter.ToInt16(dataStream.GetBuffer(), iSeek + 548);
                    lstAdaptersInfo[i].stPrimWinsSrv.pNext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 552);

                    // Parse Primary Wins
                    for (int y = iSeek + 556; y < iSeek + 571; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stPrimWinsSrv.sIpAddr += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }
                    for (int y = iSeek + 572; y < iSeek + 587; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stPrimWinsSrv.sIpMask += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    lstAdaptersInfo[i].stPrimWinsSrv.dwContext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 588);
                    lstAdaptersInfo[i].stSecWinsSrv.pNext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 592);

                    // Parse Secondary Wins
                    for (int y = iSeek + 596; y < iSeek + 611; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stSecWinsSrv.sIpAddr += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }
                    for (int y = iSeek + 612; y < iSeek + 627; ++y)
                    {
                        if (dataStream.GetBuffer()[y] != 0)
                            lstAdaptersInfo[i].stSecWinsSrv.sIpMask += Convert.ToChar(dataStream.GetBuffer()[y]);
                    }

                    lstAdaptersInfo[i].stSecWinsSrv.dwContext = BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 628);
                    // The two lease values at 632 and 636 close the 640-byte record.
                    lstAdaptersInfo[i].tLeaseObt = DateTime.FromFileTimeUtc(BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 632));
                    lstAdaptersInfo[i].tLeaseExp = DateTime.FromFileTimeUtc(BitConverter.ToUInt32(dataStream.GetBuffer(), iSeek + 636));

                    // Records sit 640 bytes apart in the buffer. pNext holds a pointer in the
                    // remote system's memory, so it is not used to locate the next record.
                    iSeek += 640;
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                
                // Errors are only traced; whatever lstAdaptersInfo holds now decides the return
                // below.
                Trace.WriteLine("Error in GetAdaptersInfo(): "+ex.Message);                
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                }
            }

            // Return nothing if operation failed
            if (lstAdaptersInfo.Length == 0)
                return null;

            // Return the final adapter list
            return lstAdaptersInfo;

        }//end GetAdaptersInfo()
        #endregion

        public static int IpStringtoNumber(string IpAddress)
        {
            if (IpAddress == null)
            {
                return 0;
            }

            try
            {
                String[] sIpParts = IpAddress.Split(new char[] { '.' });
                byte[] byteIpAddress = new byte[4];
                int bytePos = 3;
                foreach (String s in sIpParts)
                {
                    // A fifth part drives bytePos to -1, and the resulting index exception is
                    // caught and turned into 0.
                    byteIpAddress[bytePos] = Convert.ToByte(s.ToString());
                    bytePos--;
                }
                return BitConverter.ToInt32(byteIpAddress, 0);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("Error in BACnetExtensionCtrl.IpTextBox.SetIpValue: "+ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Get the hardware address of the network adapter used by the BACnet device
        /// </summary>
        public static byte[] GetBACnetDeviceAdapterMac(ITcSmTreeItem ipItem)
        {
            // The XML the tree item produces supplies both the adapter name and the AMS Net ID
            // used to query the adapters.
            XmlDocument DevDesc = new XmlDocument();
            // Local data
            Network network = new Network();
            Network.ST_IP_ADAPTER_INFO[] adapterInfos;
            try
            {
                if (ipItem != null)
                {
                    string itemXml = ipItem.ProduceXml(true);
                    DevDesc.LoadXml(itemXml);
                    String sName = string.Empty;
                    XmlNodeList nodes = DevDesc.GetElementsByTagName("Pnp");
                    // When several Pnp elements carry a DeviceName, the last one read wins. Only
                    // names containing '{' lose their first 8 characters; such a name shorter than
                    // 8 characters throws and ends in the zero result.
                    for (int iNode = 0; iNode < nodes.Count; ++iNode)
                    {
                        XmlNode xInfo = nodes[iNode].SelectSingleNode("DeviceName");
                        if (xInfo != null)
                        {
                            sName = xInfo.InnerText;
                            if (sName != string.Empty && sName.Contains("{"))
                            {
                                sName = sName.Substring(8); //Remove the driver number
                            }
                        }
                    }
                    string netid = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterNetId(DevDesc, "TcIoOwnAmsNetId.netId");
                    // If GetAdaptersInfo returns null, the foreach throws, the catch traces it and
                    // the method falls through to the zero result.
                    adapterInfos = network.GetAdaptersInfo(netid);
                    foreach (Network.ST_IP_ADAPTER_INFO info in adapterInfos)
                    {
                        // The first adapter whose name equals the trimmed DeviceName supplies all
                        // 8 bytes of arrAddr.
                        if (info.sAdapterName == sName)
                        {
                            return info.arrAddr;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("Error in SetBACnetDeviceInitialIp(): " + ex.Message);
            }
            // Six zero bytes are returned when ipItem is null, no adapter matched, or any step
            // threw.
            return new byte[6];
        }

        /// <summary>
        /// Set the BACnet device IP configuration from its network adapter if no IP address is set yet
        /// </summary>
        public static void SetBACnetDeviceInitialIp(ITcSmTreeItem ipItem)
        {
            // Works on an XML copy of the item's settings; new values reach the item only through
            // ConsumeParameterValues.
            XmlDocument DevDesc = new XmlDocument();
            // Local data
            Network network = new Network();
            try 
            {
                if (ipItem != null)
                {
                    Network.ST_IP_ADAPTER_INFO[] adapterInfos;
                    string itemXml = ipItem.ProduceXml(true);
                    DevDesc.LoadXml(itemXml);
                    String sName = string.Empty;
                    XmlNodeList nodes = DevDesc.GetElementsByTagName("Pnp");
                    for (int iNode = 0; iNode < nodes.Count; ++iNode)
                    {
                        XmlNode xInfo = nodes[iNode].SelectSingleNode("DeviceName");
                        if (xInfo != null)
                        {
                            sName = xInfo.InnerText;
                            // Unlike GetBACnetDeviceAdapterMac, any non-empty DeviceName loses its
                            // first 8 characters here, with or without '{'. A shorter name throws,
                            // and the method only traces the error.
                            if (sName != string.Empty)
                            {
                                sName = sName.Substring(8); //Remove the driver number
                            }
                        }
                    }
                    var ip = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueInt32(DevDesc, "TcIoBACnetIpConfiguration.IpAddress");
                    // An address of 0 counts as unset. Any other value leaves the configuration
                    // untouched, and no adapters are queried.
                    if (ip == 0)
                    {
                        string netid = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterNetId(DevDesc, "TcIoOwnAmsNetId.netId");
                        adapterInfos = network.GetAdaptersInfo(netid);
                        foreach (Network.ST_IP_ADAPTER_INFO info in adapterInfos)
                        {
                            // Each adapter whose name matches writes its values and hands the XML
                            // back to the item, so with several matches the last one's values
                            // remain.
                            if (info.sAdapterName == sName)
                            {
                                // Text fields GetAdaptersInfo left null, and any text that fails
                                // to parse, become 0, so one bad field does not stop the other
                                // writes.
                                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(DevDesc, "TcIoBACnetIpConfiguration.IpAddress", IpStringtoNumber(info.stIpAddrList.sIpAddr));
                                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(DevDesc, "TcIoBACnetIpConfiguration.SubnetMask", IpStringtoNumber(info.stIpAddrList.sIpMask));
                                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(DevDesc, "TcIoBACnetIpConfiguration.Gateway", IpStringtoNumber(info.stGatewayList.sIpAddr));
                                // Called after all three writes, so the XML handed back already
                                // holds the new address, mask and gateway.
                                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(ipItem, DevDesc);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("Error in SetBACnetDeviceInitialIp(): " + ex.Message);
            }
        }
    }
    #endregion
}
