/*
 * Attaches to a BACnet tree item as the one server of its parent BACnet device. On first setup it
 * checks that no other server sits under the same device. It then derives a device instance from
 * the MS/TP station address or the adapter MAC, assigns an ADS port and a new configuration GUID,
 * and creates a Device object and two file objects as children. Recalc watches the child count and
 * hands the object limit to a helper when the device holds more than 1000 objects. ScanDevices
 * reads the running server's object identifiers over ADS and adds a child for each one not yet in
 * the tree. The single XmlDocument field serves as scratch space for all of these steps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using TCatSysManagerLib;

namespace TwinCAT.BACnet
{
    [ProgId("BACnetExtensionCtrl.BACnetServerExtension"),
    Guid("3B366494-B268-44a5-9CE4-903DF126E973"),
    ComVisible(true)]
    public class BACnetServerExtension : ITcSmExtension4, ITcSmExtension2, ITcSmExtension, ITcSmTreeItemExtension
    {
        #region Declarations
        private ITcSysManager2 _ipSysMan;  // to access I/O configuration
        private ITcSmTreeItem _ipTreeItem; // to access the tree item, to which the extension is bound.
        private ITcSmExtensionOwner _extOwner; // channel link adviser, i.e. callback interface
        /// <summary>
        /// Set once the generated configuration has been written back, and stops
        /// InitializeServerCfg from running again on a later Init.
        /// </summary>
        private bool m_bIsInitialized;
        /// <summary>
        /// Child count seen by the last Recalc; it starts at 0, so the first Recalc that sees any
        /// children runs the object-count check.
        /// </summary>
        private int m_ChildCnt;

        private const int bacnetItemType = 48;
        /// <summary>
        /// Server CLSIDs; a sibling with either one counts as a server when duplicates are looked
        /// for.
        /// </summary>
        private const uint serverClsId = 0x03060110;
        private const uint serverClsIdAlt = 0x030A0110;
        private const uint deviceObjectClsId = 0x03060208;
        private const uint fileObjectClsId = 0x0306020A;
        /// <summary>
        /// CLSID given to objects that ScanDevices adds from the running server.
        /// </summary>
        private const uint scannedObjectClsId = 0x030602FE;
        #endregion //Declarations

        #region ITcSmExtension2 Member
        public string Extension(EXTENSION_TYPE extensionType, Int32 extensionIdx)
        {
            if (extensionType != EXTENSION_TYPE.PP)
                throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
            switch (extensionIdx)
            {
                case 0:
                    return "BACnetServerSettings.ExtensionPP";
                case 1:
                    return "BACnetObjectOverview.ExtensionPP";
                case 2:
                    return "BACnetOfflineObjectsOverview.ExtensionPP";
                case 3:
                    // The alarming page exists only for revisions above 6. m_Rev holds 6 until
                    // InitializeServerCfg reads the real revision, so index 3 throws before that
                    // and on items of revision 6 or lower.
                    if (m_Rev > 6)
                        return "BACnetAlarmingView.ExtensionPP";
                    else
                        throw new COMException("Invalid Extension index", unchecked((int)0x80070057));

                default:
                    throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
            }
        }

        /// <summary>
        /// Reports 4 pages for the PP type whatever the revision, and 0 for any other type.
        /// </summary>
        public Int32 ExtensionCount(EXTENSION_TYPE extensionType)
        {
            if (extensionType != EXTENSION_TYPE.PP)
                return 0;
            return 4;
        }
        #endregion //ITcSmExtension2 Member

        #region ITcSmExtension Member
        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != bacnetItemType)
                throw new COMException("Invalid item type", unchecked((int)0x80070057));
            System.Diagnostics.Trace.WriteLine("DotNetExtension.Init");
            _ipTreeItem = ipItem;
            _extOwner = ipItem as ITcSmExtensionOwner;
            InitializeServerCfg();
        }
        #endregion //ITcSmExtension Member

        #region Constructor-Destructor
        public BACnetServerExtension()
        {
        }
        ~BACnetServerExtension()
        {
            if (_ipTreeItem != null && Marshal.IsComObject(_ipTreeItem))
                Marshal.ReleaseComObject(_ipTreeItem);
            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
                Marshal.ReleaseComObject(_ipSysMan);
        }
        #endregion //Constructor-Destructor

        /// <summary>
        /// Revision read from the item's XML in InitializeServerCfg; it stays 6 until then.
        /// </summary>
        private uint m_Rev = 6;
        /// <summary>
        /// Scratch XML shared by setup, object creation and scanning; each step reloads it with the
        /// XML of the item it works on before reading or writing.
        /// </summary>
        private System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

        #region Process-routines
        /// <summary>
        /// Runs on its own thread: it waits 50 ms and then deletes this item from its parent by
        /// name. InitializeServerCfg starts it and returns at once, so the deletion happens after
        /// Init has returned.
        /// </summary>
        private void DelayedDelete()
        {
            System.Threading.Thread.Sleep(50);
            _ipTreeItem.Parent.DeleteChild(_ipTreeItem.Name);
        }
        private void InitializeServerCfg()
        {
            // Later calls return here, so repeated Init calls do not reassign ports or recreate
            // objects.
            if (m_bIsInitialized) return;
            string val = _ipTreeItem.ProduceXml();
            doc.LoadXml(val);
            m_Rev = BACnetDefinitions.BACnetDescription.GetRevision(doc);

            // A zero ADS port marks an item that has not been configured yet.
            if (ExtensionHelper.XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort") == 0)
            {
                int cntBacnetServer = 0;
                // Counts server items among all siblings, this one included, so a count above 1
                // means another server is already under the same device.
                for (int i = 0; i < _ipTreeItem.Parent.ChildCount; i++)
                {
                    ITcSmTreeItem tpT = _ipTreeItem.Parent[i + 1];
                    System.Xml.XmlDocument dummy = new System.Xml.XmlDocument();
                    string val2 = tpT.ProduceXml();
                    dummy.LoadXml(val2);

                    if (ExtensionHelper.XmlHelper.GetCLSID(dummy) == serverClsId || ExtensionHelper.XmlHelper.GetCLSID(dummy) == serverClsIdAlt)
                        cntBacnetServer++;
                }
                if (cntBacnetServer > 1)
                {
                    System.Windows.Forms.MessageBox.Show("Only one server is allowed per BACnet device.", "Error");
                    new System.Threading.Thread(new System.Threading.ThreadStart(DelayedDelete)).Start();
                    return;
                }

                int mac = 0;
                // For an MS/TP device, the instance comes from the device's station address if
                // that parameter exists and stays 0 otherwise. For any other device, it is built
                // from the adapter MAC.
                if (TwinCAT.BACnet.Extension.BACnetDeviceConfiguration.IsMsTpDevice(_ipTreeItem.Parent))
                {
                    System.Xml.XmlDocument dummy = TwinCAT.BACnet.Extension.BACnetExtension.GetXml(_ipTreeItem.Parent);
                    if (ExtensionHelper.XmlHelper.HexBinParameterExists(dummy, "BACnetStationAddr"))
                        mac = ExtensionHelper.XmlHelper.ReadParameterValueUInt16(dummy, "BACnetStationAddr");
                }
                else
                {
                    byte[] arrayLocalMac = Network.GetBACnetDeviceAdapterMac(_ipSysMan, _ipTreeItem.Parent);
                    // Packs MAC bytes 2 to 5 into an int, most significant first; the bytes
                    // 00-01-0A-0B-0C-0D give 0x0A0B0C0D.
                    for (int i = 0; i < 4; i++)
                        mac = mac * 256 + arrayLocalMac[2 + i];
                }
                // Keeps the low 22 bits, which is the instance range of a BACnet object
                // identifier, so 0x0A0B0C0D becomes 0x0B0C0D.
                ExtensionHelper.XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", mac & 0x3FFFFF);

                ushort adsPort = ExtensionHelper.AdsHelper.GenerateAdsClientServerPort(_ipTreeItem);
                ExtensionHelper.XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.adsPort", adsPort);

                // Stores the raw bytes of a new GUID as this configuration's identifier.
                ExtensionHelper.XmlHelper.WriteParameterHexData(doc, "TcIoBACnetConfigurationId",
                    ExtensionHelper.Deserializer<Guid>.RawSerialize(Guid.NewGuid()));
                // Commits only when the port reads back as written; only then is the item marked
                // initialized and the XML handed to the tree item.
                if (ExtensionHelper.XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort") == adsPort)
                {
                    m_bIsInitialized = true;
                    ExtensionHelper.XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
                }

                // Children are created only for an empty server, so a server that already holds
                // objects keeps them unchanged.
                if (_ipTreeItem.ChildCount == 0)
                {
                    CreateDeviceObject(mac);
                }
                _ipTreeItem.Name = "Privalix_" + (mac & 0x3FFFFF) + " (BACnet Server)";
            }
        }

        /// <summary>
        /// Creates three children in order: the Device object, the CurrentConfig.xml file object
        /// and an online file object. For each one it creates the item and loads its XML into doc.
        /// It then writes the object name, the identifier and, for files, the file type. Next it
        /// adds the two categories that hide the context and interface pages, and finally hands the
        /// XML back to the child. An identifier puts the object type above bit 22 and the instance
        /// in the low 22 bits. For MAC 0x0A0B0C0D the Device gets 0x0B0C0D + (8 &lt;&lt; 22) =
        /// 0x020B0C0D.
        /// </summary>
        private void CreateDeviceObject(int mac)
        {
            ITcSmTreeItem child = _ipTreeItem.CreateChild("Device", bacnetItemType, "",
                ExtensionHelper.XmlHelper.GetRevCLSID(_ipTreeItem, deviceObjectClsId));

            // tranfer xml configuration into child item
            string val = child.ProduceXml(false);
            doc.LoadXml(val);
            child.Name = TwinCAT.BACnet.Extension.TreeItemNaming.GetTreeItemName("Privalix_" + (mac & 0x3FFFFF),
                new BACnetDefinitions.BACnetObjectIdentifier((uint)((mac & 0x3FFFFF) + (8 << 22))));

            // The child's XML is loaded again after the rename, and this second copy is the one
            // that is edited and written back.
            val = child.ProduceXml(false);
            doc.LoadXml(val);

            ExtensionHelper.XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "Privalix_" + (mac & 0x3FFFFF));
            ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", (mac & 0x3FFFFF) + (8 << 22));
            ExtensionHelper.XmlHelper.AddCategory(doc, "HideTcComContextPP");
            ExtensionHelper.XmlHelper.AddCategory(doc, "HideTcComInterfacePP");
            ExtensionHelper.XmlHelper.ConsumeParameterValues(child, doc);

            // Only MS/TP devices get the extra MS/TP properties on the Device object.
            if (TwinCAT.BACnet.Extension.BACnetDeviceConfiguration.IsMsTpDevice(TwinCAT.BACnet.Extension.BACnetExtension.GetDeviceTreeItem(_ipTreeItem)))
            {
                TwinCAT.BACnet.Extension.BACnetDeviceConfiguration.AddMstpProperties(child);
            }

            // CurrentConfig.xml file object
            ITcSmTreeItem child2 = _ipTreeItem.CreateChild ("CurrentConfig.xml", bacnetItemType, "",
                ExtensionHelper.XmlHelper.GetRevCLSID(doc, fileObjectClsId));

            // tranfer xml configuration into child item
            val = child2.ProduceXml(false);
            doc.LoadXml(val);

            ExtensionHelper.XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "CurrentConfig.xml");
            ExtensionHelper.XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropFileType", "TwinCAT Configuration File");
            // Type 10 with instance 0, the same identifier that BACnetObjectType.File with
            // instance 0 gives for the item's tree name.
            ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", 0x0 + (10 << 22));
            ExtensionHelper.XmlHelper.AddCategory(doc, "HideTcComContextPP");
            ExtensionHelper.XmlHelper.AddCategory(doc, "HideTcComInterfacePP");
            ExtensionHelper.XmlHelper.ConsumeParameterValues(child2, doc);

            child2.Name = TwinCAT.BACnet.Extension.TreeItemNaming.GetTreeItemName ("CurrentConfig.xml",
                new BACnetDefinitions.BACnetObjectIdentifier (BACnetDefinitions.BACnetObjectType.File, 0));

            val = _ipTreeItem.ProduceXml();
            doc.LoadXml(val);

            // The tree item's ItemId, shown in hex, ties the online file's name to this server
            // item: ItemId 26 gives BACnetOnline_1A followed by the wbpExtStr suffix.
            uint bitstringMask = uint.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerText);
            ITcSmTreeItem child3 = _ipTreeItem.CreateChild("BACnetOnline_" + bitstringMask.ToString("X") + ExtensionCtrl.wbpExtStr, bacnetItemType, "",
                ExtensionHelper.XmlHelper.GetRevCLSID(doc, fileObjectClsId));

            // tranfer xml configuration into child item
            val = child3.ProduceXml(false);
            doc.LoadXml(val);

            ExtensionHelper.XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "BACnetOnline_" + bitstringMask.ToString("X") + ExtensionCtrl.wbpExtStr);
            ExtensionHelper.XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropFileType", "TwinCAT Configuration File");
            // Instance 1 of the file type, so this file does not share an identifier with
            // CurrentConfig.xml at instance 0.
            ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", 0x1 + (10 << 22));
            ExtensionHelper.XmlHelper.AddCategory(doc, "HideTcComContextPP");
            ExtensionHelper.XmlHelper.AddCategory(doc, "HideTcComInterfacePP");
            ExtensionHelper.XmlHelper.ConsumeParameterValues(child3, doc);

            child3.Name = TwinCAT.BACnet.Extension.TreeItemNaming.GetTreeItemName("BACnetOnline_" + bitstringMask.ToString("X") + ExtensionCtrl.wbpExtStr,
                new BACnetDefinitions.BACnetObjectIdentifier(BACnetDefinitions.BACnetObjectType.File, 1));

            // Called only after all three objects exist.
            BACnetObjectExtension.ClearObjIdList();
        }
        #endregion //Process-routines

        #region ITcSmExtension4
        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            // The system manager has to be stored before Init, because first-time setup passes it
            // to Network.GetBACnetDeviceAdapterMac.
            _ipSysMan = ipSysMan;
            this.Init(ipItem);
        }
        #endregion //ITcSmExtension4

        #region ITcSmTreeItemExtension Member
        
        /// <summary>
        /// Re-entry guard: a Recalc that starts while CheckAndIncrementMaxObjects is running
        /// returns at once.
        /// </summary>
        private bool inRecalc = false;
        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;
            if (inRecalc == true) return;
            // The object check runs only when the global skip flag is off and the child count
            // differs from the one seen last time.
            if (ExtensionCtrl.skipMaxObjCheck == false)
            {
                int childCnt = ExtensionHelper.ExtHelper.GetChildCount(_ipTreeItem);
                if (_ipTreeItem != null && childCnt != m_ChildCnt)
                {
                    m_ChildCnt = childCnt;
                    uint devObjCnt = (uint)ExtensionHelper.ExtHelper.GetDeviceObjectCount(_ipTreeItem.Parent);
                    // The count covers the whole parent device, not just this server; above 1000
                    // the item goes to CheckAndIncrementMaxObjects.
                    if (devObjCnt > 1000)
                    {
                        inRecalc = true;
                        ExtensionHelper.XmlHelper.CheckAndIncrementMaxObjects(_ipTreeItem);
                        inRecalc = false;
                    }
                }
            }
        }


        public bool CheckConfig()
        {
            return true;
        }

        public void Freshup()
        {
        }
        #endregion //ITcSmTreeItemExtension Member

        #region ITcSmTreeItemExtension Member
        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            // The host is told to reload after every scan, whether or not any objects were added.
            bReloadRequired = true;
            const uint indexGroup_BACnetObjectRights_IdentifierList = 0x83400000;
            if (_ipTreeItem != null)
            {
                // Each ADS read fills this stream from position 0, so a single read returns at
                // most 20000 bytes.
                TwinCAT.Ads.AdsStream stream = new TwinCAT.Ads.AdsStream (20000);
                TwinCAT.Ads.TcAdsClient adsClient = new TwinCAT.Ads.TcAdsClient();
                TwinCAT.Ads.AdsBinaryReader reader = null;
                try
                {
                    var val = _ipTreeItem.ProduceXml();
                    doc.LoadXml(val);
                    // The server's ADS port comes from this item and the AMS net id from the
                    // parent device; GetAdjustedNetId combines that net id with the target's net
                    // id.
                    ushort adsPort = ExtensionHelper.XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");

                    val = _ipTreeItem.Parent.ProduceXml();
                    doc.LoadXml(val);
                    ulong netId = ExtensionHelper.XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

                    if (adsClient.IsConnected == false)
                    {
                        TwinCAT.Ads.AmsNetId amsNetId = ExtensionHelper.AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                        adsClient.Connect(amsNetId, adsPort);
                        adsClient.Timeout = BACnetDefinitions.Const.AdsTimeOut;

                        reader = new TwinCAT.Ads.AdsBinaryReader(stream);
                    }
                    if (adsClient.IsConnected == true)
                    {
                        stream.Position = 0;
                        // Reads the server's list of object identifiers; the returned byte count
                        // limits how much of the stream is deserialized.
                        int byteCount = adsClient.Read(indexGroup_BACnetObjectRights_IdentifierList, 0, stream);
                        byte[] rawData = reader.ReadBytes(byteCount);

                        TwinCAT.BACnet.BACnetDefinitions.BACnetObjectIdentifier[] arrObjId = ExtensionHelper.Deserializer<TwinCAT.BACnet.BACnetDefinitions.BACnetObjectIdentifier>.RawDeserializeArray(rawData);

                        // Collects the identifiers of objects already in the tree, reading each
                        // child by 1-based index.
                        List<uint> lstChildObjIds = new List<uint>();
                        for (int childCnt = 0; childCnt < _ipTreeItem.ChildCount; childCnt++)
                        {
                            ITcSmTreeItem child = _ipTreeItem[childCnt + 1];
                            val = child.ProduceXml();
                            doc.LoadXml(val);
                            uint objId = ExtensionHelper.XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                            lstChildObjIds.Add(objId);
                        }

                        foreach (BACnetDefinitions.BACnetObjectIdentifier boi in arrObjId)
                        {
                            // Only identifiers missing from the tree are added, so a second scan
                            // leaves the existing children alone.
                            if (!lstChildObjIds.Contains(boi.objId))
                            {
                                // add new object
                                uint revCLSID = ExtensionHelper.XmlHelper.GetRevCLSID(doc, scannedObjectClsId);
                                string name = boi.GetObjType().ToString() + "_" + boi.GetInstanceId().ToString();
                                ITcSmTreeItem child = _ipTreeItem.CreateChild(name, bacnetItemType, "", revCLSID);
                                val = child.ProduceXml();
                                doc.LoadXml(val);
                                ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", boi.objId.ToString());
                                ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", ((uint)boi.GetObjType()).ToString());
                                ExtensionHelper.XmlHelper.ConsumeParameterValues(child, doc);

                                // The module name is read from the new child's XML and appended to
                                // the display name.
                                string moduleName = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                                stream.Position = 0;
                                byteCount = 0;
                                // Asks the server for the object's name, using the identifier as
                                // offset. Any failure leaves byteCount at 0, which selects the
                                // type-based name below.
                                try
                                {
                                    byteCount = adsClient.Read(0x8000004D, boi.objId, stream);
                                }
                                catch(Exception)
                                { }
                                if(byteCount > 0)
                                {
                                    rawData = reader.ReadBytes(byteCount);
                                    child.Name = ExtensionHelper.XmlHelper.DecodeCharacterString(rawData) + " " + moduleName;
                                }
                                else
                                {
                                    // The fallback name takes the BACnetObjectTypeShort member at
                                    // the position equal to the type number and adds the instance,
                                    // so instance 5 of type 0 gives the first member's name
                                    // followed by _5.
                                    uint typeId = (uint)boi.GetObjType();
                                    string objectType = Enum.GetNames(typeof(BACnetDefinitions.BACnetObjectTypeShort)).GetValue(typeId) as string;
                                    string s = objectType + "_" + boi.GetInstanceId().ToString();
                                    child.Name = s + " " + moduleName;
                                }
                            }
                        }
                    }
                }
                catch(Exception)
                { }
                finally
                {
                    // Any exception ends the scan with no message, and the ADS client is disposed
                    // in every case.
                    if (adsClient != null)
                        adsClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Scanning is offered for every server item.
        /// </summary>
        public bool IsScanDevicesAvailable()
        {
            return true;
        }
        #endregion //ITcSmTreeItemExtension Member
    }
}
