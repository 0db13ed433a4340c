/*
 * Looks up network adapters and MAC addresses for BACnet devices in a TwinCAT configuration.
 * GetAdaptersInfo reads a raw adapter list from a target's ADS system service and cuts it into
 * fixed 640-byte records. The static helpers walk the System Manager tree. They load each tree
 * item's XML and match its Oid against sibling item ids by the rule (Oid & 0xfffffff0) ==
 * 0x03010000 + ItemId * 16. IsMpMode applies that rule through GetEthAdapterRoot and IsReferened.
 * GetBACnetDeviceAdapterMac combines tree data, Pnp entries and the online adapter list to pick a
 * MAC. No state is shared between calls, because each method builds its own XML documents and ADS
 * client.
 */
#region Using Directives
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
#endregion Using Directives

namespace TwinCAT.BACnet
{
    /// <summary>
    /// Network information retrieval class
    /// </summary>
    public class Network
    {
        #region constants

        /// <summary>
        /// max adapter name length
        /// </summary>
        const UInt32 MAX_ADAPTER_NAME_LENGTH = 256 + 3;

        /// <summary>
        /// max adapter description length
        /// </summary>
        const UInt32 MAX_ADAPTER_DESCRIPTION_LENGTH = 128 + 3;

        /// <summary>
        /// max adapter address length
        /// </summary>
        const UInt32 MAX_ADAPTER_ADDRESS_LENGTH = 7;

        /// <summary>
        /// system service index group for IP Helper API 701
        /// </summary>
        const UInt32 SYSTEMSERVICE_IPHELPERAPI = 701;

        /// <summary>
        /// system service index group for ip hostname
        /// </summary>
        const UInt32 SYSTEMSERVICE_IPHOSTNAME = 702;

        /// <summary>
        /// when the system service index group is 701, this corresponds with the GetAdaptersInfo function 
        /// </summary>
        const UInt32 IPHELPERAPI_ADAPTERSINFO = 1;

        const UInt32 MAX_LOCAL_ADAPTERS = 5;
        #endregion constants

        #region structures

        /// <summary>
        /// network adapter information
        /// </summary>
        public struct ST_IP_ADAPTER_INFO
        {
            /// <summary>
            /// GetAdaptersInfo fills every field of this struct by hand from fixed offsets in a
            /// 640-byte record and does not marshal it, so the MarshalAs sizes below do not steer
            /// that parsing. pNext is read from record offset 0.
            /// </summary>
            public UInt32 pNext;
            /// <summary>
            /// Read from record offset 4.
            /// </summary>
            public UInt32 dwComboIndex;

            /// <summary>
            /// Filled from MAX_ADAPTER_NAME_LENGTH = 259 bytes starting at record offset 8. Zero
            /// bytes are skipped rather than ending the string, so the field stays null if every
            /// byte is zero.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (Int32)MAX_ADAPTER_NAME_LENGTH)]
            public String sAdapterName;

            /// <summary>
            /// Filled from 131 bytes (MAX_ADAPTER_DESCRIPTION_LENGTH) starting at record offset
            /// 268, with the same zero-skipping rule as sAdapterName.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (Int32)MAX_ADAPTER_DESCRIPTION_LENGTH)]
            public String sDescription;

            /// <summary>
            /// Read from offset 400. arrAddr is filled with 8 bytes whatever this length says.
            /// </summary>
            public UInt32 uiAddrLen;

            /// <summary>
            /// Holds the eight bytes at record offsets 404 to 411, read as one UInt64 and turned
            /// back into bytes, so on a little-endian host they keep their buffer order.
            /// GetBACnetDeviceAdapterMac returns this array as it is, so a match there yields 8
            /// bytes, not 6.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (Int32)MAX_ADAPTER_ADDRESS_LENGTH + 1)]
            public Byte[] arrAddr;

            /// <summary>
            /// dwIndex, uiType, uiDhcpEnabled and pCurrIpAddr are read in that order from offsets
            /// 412, 416, 420 and 424.
            /// </summary>
            public UInt32 dwIndex;
            public UInt32 uiType;
            public UInt32 uiDhcpEnabled;
            public UInt32 pCurrIpAddr;

            /// <summary>
            /// Each ST_IP_ADDR_STRING takes 40 bytes in the record: pNext, a 16-byte address, a
            /// 16-byte mask and dwContext. The five lists start at offsets 428, 468, 508, 552 and
            /// 592.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stIpAddrList;

            [MarshalAs(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stGatewayList;

            [MarshalAs(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stDhcpServer;

            /// <summary>
            /// Read as a 16-bit value from offset 548 and widened, so only the low two of its four
            /// bytes count.
            /// </summary>
            public Int32 iHaveWins;

            [MarshalAs(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stPrimWinsSrv;

            [MarshalAs(UnmanagedType.Struct)]
            public ST_IP_ADDR_STRING stSecWinsSrv;

            /// <summary>
            /// Built from the 32-bit values at offsets 632 and 636 through
            /// DateTime.FromFileTimeUtc, and these end the record at byte 640.
            /// </summary>
            public System.DateTime tLeaseObt;
            public System.DateTime tLeaseExp;
        }

        /// <summary>
        /// network adapter addresses
        /// </summary>
        public struct ST_IP_ADDR_STRING
        {
            /// <summary>
            /// pNext is read but not followed, so only the first entry of each list comes back.
            /// </summary>
            public UInt32 pNext;

            /// <summary>
            /// Only the first 15 of the 16 bytes are read, and non-zero bytes are appended one by
            /// one, so an all-zero slot leaves the string null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String sIpAddr;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String sIpMask;

            public UInt32 dwContext;
        }

        #endregion structures

        #region functions

        /// <summary>
        /// Gets the adapters info.
        /// </summary>
        /// <param name="_AmsNetId">The target AMS net id.</param>
        /// <returns>result array</returns>
        public ST_IP_ADAPTER_INFO[] GetAdaptersInfo(String _AmsNetId)
        {
            int ArraySize = 0;
            UInt32 uiReadbytes = 0;
            // Starts empty so that a failure before the size is known ends in the null return
            // below.
            ST_IP_ADAPTER_INFO[] stRet = new ST_IP_ADAPTER_INFO[ArraySize];

            String sLocalHostName = String.Empty;
            String sTargetHostName = String.Empty;

            TcAdsClient ipClient = null;

            try
            {
                ipClient = new TcAdsClient();
                // Connects to AMS port 10000 on the given net id. The client is disposed in the
                // finally block whether or not parsing succeeds.
                ipClient.Connect(_AmsNetId, 10000);

                // The first read, into a 4-byte stream, fetches only the leading four bytes. These
                // are taken, in host byte order, as the total size of the adapter list in bytes.
                AdsStream _AdsStream = new AdsStream(4);
                ipClient.Read(SYSTEMSERVICE_IPHELPERAPI, IPHELPERAPI_ADAPTERSINFO, _AdsStream);

                uiReadbytes = BitConverter.ToUInt32((_AdsStream as System.IO.MemoryStream).GetBuffer(), 0);

                // calculate the amount of network adapters 
                ArraySize = Convert.ToInt32(uiReadbytes / 640);

                // ST_IP_ADAPTER_INFO has a length of 640 bytes
                stRet = new ST_IP_ADAPTER_INFO[ArraySize];

                // The second read asks for the whole list. With a reported size of 1300, ArraySize
                // is 1300 / 640 = 2 and the trailing 20 bytes are never parsed. Any size under 640
                // gives no records and a null result.
                AdsStream _NetAdapterStream = new AdsStream(Convert.ToInt32(uiReadbytes));
                ipClient.Read(SYSTEMSERVICE_IPHELPERAPI, IPHELPERAPI_ADAPTERSINFO, _NetAdapterStream);

                Int32 iOffset = 0;

                for (int iatr = 0; iatr < ArraySize; iatr++)
                {
                    // Every field comes from GetBuffer on the same stream, at an offset relative
                    // to iOffset, the start of the current record. The last field read, at offset
                    // 636, ends exactly at byte 640.
                    stRet[iatr].pNext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset);
                    stRet[iatr].dwComboIndex = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 4);

                    for (int iltr = iOffset + 8; iltr < iOffset + 8 + MAX_ADAPTER_NAME_LENGTH; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].sAdapterName += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    // The description window begins one byte past the end of the name window, at
                    // iOffset + 268.
                    for (int iltr = iOffset + 9 + Convert.ToInt32(MAX_ADAPTER_NAME_LENGTH); iltr < iOffset + 9 + Convert.ToInt32(MAX_ADAPTER_NAME_LENGTH) + Convert.ToInt32(MAX_ADAPTER_DESCRIPTION_LENGTH); iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].sDescription += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    stRet[iatr].uiAddrLen = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 400);
                    stRet[iatr].arrAddr = BitConverter.GetBytes(BitConverter.ToUInt64((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 404));

                    stRet[iatr].dwIndex = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 412);
                    stRet[iatr].uiType = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 416);
                    stRet[iatr].uiDhcpEnabled = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 420);
                    stRet[iatr].pCurrIpAddr = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 424);
                    stRet[iatr].stIpAddrList.pNext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 428);

                    // Each address or mask loop converts non-zero bytes one at a time with
                    // Convert.ToChar, so every byte becomes the char with the same code.
                    for (int iltr = iOffset + 432; iltr < iOffset + 432 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stIpAddrList.sIpAddr += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    for (int iltr = iOffset + 432 + 16; iltr < iOffset + 432 + 16 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stIpAddrList.sIpMask += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    // dwContext follows the address and mask, 32 bytes after the list's pNext.
                    stRet[iatr].stIpAddrList.dwContext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 464);
                    stRet[iatr].stGatewayList.pNext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 468);

                    for (int iltr = iOffset + 472; iltr < iOffset + 472 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stGatewayList.sIpAddr += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    for (int iltr = iOffset + 472 + 16; iltr < iOffset + 472 + 16 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stGatewayList.sIpMask += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    stRet[iatr].stGatewayList.dwContext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 504);
                    stRet[iatr].stDhcpServer.pNext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 508);

                    for (int iltr = iOffset + 512; iltr < iOffset + 512 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stDhcpServer.sIpAddr += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    for (int iltr = iOffset + 528; iltr < iOffset + 528 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stDhcpServer.sIpMask += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    stRet[iatr].stDhcpServer.dwContext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 544);
                    stRet[iatr].iHaveWins = BitConverter.ToInt16((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 548);
                    stRet[iatr].stPrimWinsSrv.pNext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 552);

                    for (int iltr = iOffset + 556; iltr < iOffset + 556 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stPrimWinsSrv.sIpAddr += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    for (int iltr = iOffset + 572; iltr < iOffset + 572 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stPrimWinsSrv.sIpMask += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    stRet[iatr].stPrimWinsSrv.dwContext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 588);
                    stRet[iatr].stSecWinsSrv.pNext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 592);

                    for (int iltr = iOffset + 596; iltr < iOffset + 596 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stSecWinsSrv.sIpAddr += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    for (int iltr = iOffset + 612; iltr < iOffset + 612 + 15; iltr++)
                    {
                        if ((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr] != 0)
                            stRet[iatr].stSecWinsSrv.sIpMask += System.Convert.ToChar((_NetAdapterStream as System.IO.MemoryStream).GetBuffer()[iltr]);
                    }

                    stRet[iatr].stSecWinsSrv.dwContext = BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 628);
                    stRet[iatr].tLeaseObt = System.DateTime.FromFileTimeUtc((long)BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 632));
                    stRet[iatr].tLeaseExp = System.DateTime.FromFileTimeUtc((long)BitConverter.ToUInt32((_NetAdapterStream as System.IO.MemoryStream).GetBuffer(), iOffset + 636));

                    // Records sit 640 bytes apart in the buffer. pNext holds a pointer in the
                    // remote system's memory, so it is not used to locate the next record.
                    iOffset += 640;
                }
            }
            catch (Exception Ex)
            {
                // Any exception from connecting, reading or parsing is only traced. Records
                // already parsed stay in stRet, and entries that were never filled keep their
                // default values.
                System.Diagnostics.Trace.WriteLine("Error in GetAdaptersInfo(): " + Ex.Message);
            }
            finally
            {
                if (ipClient != null)
                {
                    ipClient.Dispose();
                }
            }

            // Zero adapters, or a failure before the array was sized, give null instead of an
            // empty array, and callers test for that.
            if (stRet.Length == 0)
                return null;
            return stRet;
        }

        /// <summary>
        /// Converts an IP-Address (string) to a number.
        /// </summary>
        /// <param name="IpAddress">number</param>
        /// <returns>integer IP address</returns>
        public static int IpStringtoNumber(string IpAddress)
        {
            if (IpAddress == null)
                return 0;

            string[] sOctets;
            byte[] bNumber;
            int iVal;

            try
            {
                sOctets = IpAddress.Split('.');

                bNumber = new byte[4];

                int HiLoLp = 3;
                foreach (string sNumber in sOctets)
                {
                    String sIP = sNumber;

                    // A fifth octet would index -1 and throw. A part that is empty, non-numeric or
                    // above 255 makes ToByte throw. Each of these ends in the catch returning 0.
                    // Fewer than four parts leave the low bytes zero, so "10.1" gives 0x0A010000.
                    bNumber[HiLoLp]
                    = System.Convert.ToByte(sIP);
                    --HiLoLp;
                }

                iVal = System.BitConverter.ToInt32(bNumber, 0);

            }
            catch (Exception Ex)
            {
                System.Diagnostics.Trace.WriteLine("Error in BACnetExtensionCtrl.IpTextBox.SetIpValue: " + Ex.Message);

                return 0;
            }

            return iVal;
        }

        /// <summary>
        /// Gets the eth adapter root.
        /// </summary>
        /// <param name="ipItem">The ip item.</param>
        /// <param name="oidString">The OID string.</param>
        /// <param name="depth">The depth.</param>
        /// <returns>root item</returns>
        private static ITcSmTreeItem GetEthAdapterRoot(ITcSmTreeItem ipItem, string oidString, int depth)
        {
            // Calls with depth 0 to 100 proceed. A chain of Oid references that never reaches an
            // Oid-free sibling therefore ends in null instead of unbounded recursion.
            if (depth > 100)
            {
                return null;
            }
            // Siblings are the parent's children, fetched with 1-based get_Child indices. ipItem
            // itself is skipped by reference comparison.
            for (int i = 0; i < ipItem.Parent.ChildCount; i++)
            {
                ITcSmTreeItem item = ipItem.Parent.get_Child((i + 1));
                if (item != ipItem)
                {
                    string sXML = item.ProduceXml(false);
                    XmlDocument xmldemo = new XmlDocument();
                    xmldemo.LoadXml(sXML);
                    XmlNode nodes = xmldemo.SelectSingleNode(@"/TreeItem/DeviceDef/AddressInfo/TCom/Oid");
                    // A sibling that has its own Oid is followed only when it is the item that
                    // oidString names (same rule as below); other siblings with an Oid are skipped.
                    if (nodes != null)
                    {
                        // uint.Parse reads Oid and ItemId as decimal text and throws on anything
                        // else, uncaught here. For ItemId 5 the target is 0x03010000 + 80 =
                        // 0x03010050, and masking the low four bits lets any Oid from 0x03010050
                        // to 0x0301005F match. The recursive result is returned even when null, so
                        // later siblings are not tried.
                        if ((uint.Parse(oidString) & 0xfffffff0) == (0x03010000 + uint.Parse(xmldemo.SelectSingleNode(@"/TreeItem/ItemId").InnerText) * 16))
                        {
                            return GetEthAdapterRoot(item, nodes.InnerText, depth + 1);
                        }
                    }
                    else
                    {
                        uint tempId = uint.Parse(xmldemo.SelectSingleNode(@"/TreeItem/ItemId").InnerText);
                        uint tempOid = uint.Parse(oidString);
                        // A sibling without an Oid that passes the same test ends the search and
                        // is returned as the root.
                        if ((tempOid & 0xfffffff0) == (0x03010000 + tempId * 16))
                        {
                            return item;
                        }
                    }
                }
            }
            // No matching sibling, or a parent with no other children, gives null.
            return null;
        }

        /// <summary>
        /// Determines whether tiidItem is Referened
        /// </summary>
        /// <param name="tiidItem">device item</param>
        /// <param name="itemId">the item identifier.</param>
        /// <returns>
        /// 	<c>true</c> if is Referened; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsReferened(ITcSmTreeItem tiidItem, uint itemId)
        {
            // Checks whether any direct child of tiidItem carries an Oid pointing at itemId, by
            // the same masked rule as GetEthAdapterRoot. Children without an Oid never count.
            for (int i = 0; i < tiidItem.ChildCount; i++)
            {
                ITcSmTreeItem item = tiidItem.get_Child((i + 1));
                string sXML = item.ProduceXml(false);
                XmlDocument xmldemo = new XmlDocument();
                xmldemo.LoadXml(sXML);
                XmlNode nodes = xmldemo.SelectSingleNode(@"/TreeItem/DeviceDef/AddressInfo/TCom/Oid");
                if (nodes != null)
                {
                    // do not search recorsivly
                    if (item.ItemSubType != 147)
                    {
                        // Returns at the first match. A non-decimal Oid makes uint.Parse throw to
                        // the caller.
                        uint Oid = uint.Parse(nodes.InnerText);
                        if ((Oid & 0xfffffff0) == 0x03010000 + itemId * 16)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether MP Mode is active  for the specified bacnet device.
        /// </summary>
        /// <param name="ipItem">bacnet device.</param>
        /// <returns>
        /// 	<c>true</c> if MP Mode is active; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMpMode(ITcSmTreeItem ipItem)
        {
            string sXML;
            XmlDocument xmldemo = new XmlDocument();

            sXML = ipItem.ProduceXml(true);
            xmldemo.LoadXml(sXML);
            XmlNode nodes = xmldemo.SelectSingleNode(@"/TreeItem/DeviceDef/AddressInfo/TCom/Oid");
            if (nodes != null)
            {
                // The root search starts at depth 0. An Ethernet adapter package as root means not
                // MP mode, and any other root found means MP mode.
                ITcSmTreeItem item = GetEthAdapterRoot(ipItem, nodes.InnerText, 0);
                if (item != null)
                {
                    if (item.ItemType == (int)TCatSysManagerLib.TCTREEITEMCLASSES.TREEITEMCLASS_PACKAGE && item.ItemSubType == (int)TCatSysManagerLib.TCTREEITEMTYPES.TREEITEMTYPE_ETHADAPTERCOM)
                    {
                        return false;
                    }

                    return true;
                }
            }

            // Reached when the device has no Oid or no root was found. The answer then depends on
            // whether another child of the same parent references this device's ItemId. A missing
            // ItemId node throws to the caller.
            return (IsReferened(ipItem.Parent, uint.Parse(xmldemo.SelectSingleNode(@"/TreeItem/ItemId").InnerText)));
        }

        /// <summary>
        /// Returns the MAC bytes of the Ethernet adapter a BACnet device is bound to. It tries
        /// three sources in order: a MAC configured on a child of a sibling Ethernet adapter
        /// package, the online adapter list matched by Pnp device name, and the Pnp DeviceData
        /// text. The result is 6 bytes from parsed text, or the 8 raw arrAddr bytes from the online
        /// list. It is 6 zero bytes when ipItem is null, nothing matches, or any step throws.
        /// </summary>
        public static byte[] GetBACnetDeviceAdapterMac(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // An instance is created only because GetAdaptersInfo is not static, and it holds no
            // state.
            Network Network = new Network();
            ST_IP_ADAPTER_INFO[] stAdapterInfoArray;

            try
            {
                if (ipItem != null)
                {
                    string xmlString = ipItem.ProduceXml(true);
                    xmlDoc.LoadXml(xmlString);

                    XmlNode search2 = xmlDoc.SelectSingleNode(@"/TreeItem/DeviceDef/AddressInfo/TCom/Oid");

                    // Without a device Oid the tree search is skipped, and only the device's own
                    // Pnp data and the online list are used.
                    if (search2 != null)
                    {
                        for (int i = 0; i < ipItem.Parent.ChildCount; i++)
                        {
                            ITcSmTreeItem item = ipItem.Parent.get_Child((i + 1));
                            xmlString = item.ProduceXml(false);
                            XmlDocument xmldemo = new XmlDocument();
                            xmldemo.LoadXml(xmlString);

                            // When a sibling lists a port whose Oid text equals the device Oid,
                            // that sibling's XML replaces xmlDoc. The Pnp lookup below then reads
                            // the adapter's data instead of the device's, and if several siblings
                            // match, the last one wins.
                            XmlNodeList nodes = xmldemo.SelectNodes(@"/TreeItem/EthernetAdapter/Ports/Port");
                            foreach (XmlNode nodeHelper in nodes)
                            {
                                XmlNode search3 = nodeHelper.SelectSingleNode(@"./Oid");
                                if (search3 != null && search2.InnerXml == search3.InnerXml)
                                {
                                    xmlDoc = xmldemo;
                                }
                            }

                            // if there is EthernetAdapter witch is also part of the ip adapter config, use it
                            if (xmldemo.SelectSingleNode("/TreeItem/ItemType").InnerText == ((int)TCatSysManagerLib.TCTREEITEMCLASSES.TREEITEMCLASS_PACKAGE).ToString())
                            {
                                // A missing ItemType or ItemSubType node throws, and the outer
                                // catch turns that into the zero-filled result.
                                if (xmldemo.SelectSingleNode("/TreeItem/ItemSubType").InnerText == ((int)TCatSysManagerLib.TCTREEITEMTYPES.TREEITEMTYPE_ETHADAPTERCOM).ToString())
                                {
                                    // The device Oid is compared with the Oids of the adapter's
                                    // children, 0x03010000 + item id * 16 (as in GetEthAdapterRoot).
                                    int iBacnetId = int.Parse(search2.InnerXml);
                                    //the oid is from the first time increments with 1 (1 netid)
                                    for (int j = 0; j < item.ChildCount; j++)
                                    {
                                        ITcSmTreeItem subItem = item.get_Child((j + 1));
                                        xmlString = subItem.ProduceXml(false);
                                        XmlDocument xmldemo2 = new XmlDocument();
                                        xmldemo2.LoadXml(xmlString);

                                        // The child's ItemId sets the window, and the strict
                                        // bounds accept only base + 1 to base + 3. With ItemId 2
                                        // (base 0x03010020), device Oids 0x03010021, 0x03010022
                                        // and 0x03010023 select this child.
                                        int itemId = int.Parse(xmldemo2.SelectSingleNode("/TreeItem/ItemId").InnerText);

                                        // check if it's the correct ethernetadapter
                                        if (iBacnetId > 0x03010000 + itemId * 16 && iBacnetId < 0x03010000 + itemId * 16 + 4)
                                        {
                                            // Spaces are removed first, so the MAC text must hold
                                            // exactly 12 hex digits. Each pair becomes one byte
                                            // through Byte.Parse with AllowHexSpecifier, giving 6
                                            // bytes. Any other length moves on to the next child,
                                            // and a non-hex pair throws into the outer catch.
                                            string MacAdress = xmldemo2.SelectSingleNode(@"/TreeItem/EthernetAdapter/MacAddress").InnerText;
                                            MacAdress = MacAdress.Replace(" ", "");
                                            if (MacAdress.Length == 12)
                                            {
                                                byte[] parseData = new byte[MacAdress.Length / 2];
                                                for (int x = 0; x < parseData.Length; x++)
                                                {
                                                    string hex = MacAdress.Substring(x * 2, 2);
                                                    parseData[x] = System.Byte.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
                                                }

                                                return parseData;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //get adapter name and mac from the pnp data
                    string sItemName = string.Empty;
                    string sItemMac = string.Empty;

                    // Every Pnp element is read in turn, so when several exist the last DeviceName
                    // and the last DeviceData found are kept.
                    XmlNodeList propertyNodes = xmlDoc.GetElementsByTagName("Pnp");
                    for (int i = 0; i < propertyNodes.Count; i++)
                    {
                        XmlNode search = propertyNodes[i].SelectSingleNode("DeviceName");
                        if (search != null)
                        {
                            sItemName = search.InnerText;
                            // A name containing '{' loses its first 8 characters before it is
                            // compared with sAdapterName from the online list. Such a name shorter
                            // than 8 characters makes Substring throw into the outer catch.
                            if (sItemName != string.Empty && sItemName.Contains("{"))
                                sItemName = sItemName.Substring(8);
                                
                        }

                        search = propertyNodes[i].SelectSingleNode("DeviceData");
                        if (search != null)
                        {
                          sItemMac = search.InnerText;// Format = xx xx  ... (12 times)
                        }
                    }

                    string sAmsNetId = "";
                    // The target net id comes from the System Manager when one is passed.
                    // Otherwise it is read from the TcIoOwnAmsNetId.netId parameter in xmlDoc,
                    // which may be the adapter XML chosen above.
                    if (ipSysMan != null)
                    {
                        sAmsNetId = ipSysMan.GetTargetNetId();
                    }
                    else
                    {
                        sAmsNetId = TwinCAT.BACnet.ExtensionHelper.XmlHelper.ReadParameterNetId(xmlDoc, "TcIoOwnAmsNetId.netId");
                    }

                    //get parentnode from online scan list
                    stAdapterInfoArray = Network.GetAdaptersInfo(sAmsNetId);

                    // GetAdaptersInfo returns null on failure or with no adapters, and this step
                    // then falls through to the DeviceData fallback. Otherwise the first adapter
                    // whose name equals sItemName wins.
                    if (stAdapterInfoArray != null)
                    {
                        foreach (ST_IP_ADAPTER_INFO singleAdapterInfo in stAdapterInfoArray)
                        {
                            if (singleAdapterInfo.sAdapterName == sItemName)
                            {
                                return singleAdapterInfo.arrAddr;
                            }
                        }
                    }

                    //fallback
                    if (sItemMac.Length == 12)
                    {
                        // DeviceData is parsed only when its text is exactly 12 characters long.
                        // Unlike the tree MAC, spaces are not removed here, and every two
                        // characters are read as one hex byte.
                        byte[] parseData = new byte[sItemMac.Length / 2];
                        for (int x = 0; x < parseData.Length; x++)
                        {
                            string hex = sItemMac.Substring(x * 2, 2);
                            parseData[x] = System.Byte.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
                        }

                        return parseData;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and end in the zero-filled result below.
                System.Diagnostics.Trace.WriteLine("Error in SetBACnetDeviceInitialIp(): " + ex.Message);
            }

            // MAX_ADAPTER_ADDRESS_LENGTH - 1 = 6, so the result when no MAC was found is six zero
            // bytes, not null.
            return new byte[MAX_ADAPTER_ADDRESS_LENGTH-1];
        }

        #endregion functions
    }
}
