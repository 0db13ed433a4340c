/*
 * Backs the BACnet server item. On the first Init, while the server has no ADS port yet, it
 * refuses a second server on the same device and derives the BACnet device instance from the
 * device adapter's MAC. It also assigns an ADS port and a new configuration GUID, and seeds the
 * item with a Device object and two configuration-file objects. Recalc and CheckConfig run an
 * object-count check after child changes and a Yes/No prompt. ScanDevices connects over ADS, reads
 * the objects the running server reports and adds a named child for each one not yet configured.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using BACnetExtensionCtrl.ExtentionHelper;
using System.Xml;
using System.IO;
using TwinCAT.Ads;
using BACnetDefinitions;
using System.Threading;
using System.Collections.Generic;

namespace BACnetExtensionCtrl
{
    [Guid("3B366494-B268-44a5-9CE4-903DF126E973")]
    [ProgId("BACnetExtensionCtrl.BACnetServerExtension")]
    [ComVisible(true)]
    public class BACnetServerExtension : ITcSmExtension4
    {
        /// <summary>
        /// Set only by Init3.
        /// </summary>
        private ITcSysManager2 _ipSysMan;
        private ITcSmTreeItem _ipTreeItem;
        private ITcSmExtensionOwner _extOwner;
        /// <summary>
        /// Set once the server's port and identifiers have been pushed into the item; after that,
        /// InitializeServerCfg returns at once.
        /// </summary>
        private bool isInitialized = false;
        private int m_ChildCnt;
        /// <summary>
        /// Scratch XML buffer shared by InitializeServerCfg, CreateDeviceObject and ScanDevices.
        /// Each load replaces what an earlier step left, so a step must be done with its content
        /// before the next load.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Called by the garbage collector's finalizer, at no fixed time, to drop the COM
        /// references stored by Init and Init3.
        /// </summary>
        ~BACnetServerExtension()
        {
            if (_ipTreeItem != null)
            {
                // ReleaseComObject drops one reference held by this runtime wrapper, not
                // all of them.
                Marshal.ReleaseComObject(_ipTreeItem);
            }
            if (_ipSysMan != null)
            {
                Marshal.ReleaseComObject(_ipSysMan);
            }
        }

        public string Extension(TCatSysManagerLib.EXTENSION_TYPE extensionType, int extensionIdx)
        {
            if (extensionType != TCatSysManagerLib.EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE)
            {
                throw new COMException("Invalid Extension index", -2147024809);
            }

            // Index 0 is the settings page and 1 the object overview; the count from
            // ExtensionCount must match.
            switch (extensionIdx) 
            {
                case 0: return "BACnetServerSettings.ExtensionPP";
                case 1: return "BACnetObjectOverview.ExtensionPP";
                default: throw new COMException("Invalid Extension index", -2147024809);
            }
        }

        public int ExtensionCount(TCatSysManagerLib.EXTENSION_TYPE extensionType)
        {
            if (extensionType != TCatSysManagerLib.EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE)
            {
                return 0;
            }
            else
            {
                return 2;   // 2 property pages available
            }
        }
        
        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != (int)TCatSysManagerLib.ITEM_TYPES.ITEMTYPE_DEVICELEVEL)
            {
                throw new COMException("Invalid item type", -2147024809);
            }
            
            Trace.WriteLine("DotNetExtension.Init");

            _ipTreeItem = ipItem;
            // This is null if the item lacks ITcSmExtensionOwner, and CheckConfig then accepts
            // without a prompt.
            _extOwner = ipItem as ITcSmExtensionOwner;
            InitializeServerCfg();
        }

        private void DelayedDelete()
        {
            // Runs on its own thread, started from InitializeServerCfg, so the item is not deleted
            // inside its own Init call; the item is then removed from its parent by name.
            Thread.Sleep(50);
            _ipTreeItem.Parent.DeleteChild(_ipTreeItem.Name);
        }
        
        private void InitializeServerCfg()
        {
            if (isInitialized)
            {
                return;
            }
            
            string xml;

            xml = _ipTreeItem.ProduceXml(true);
            doc.LoadXml(xml);
            ushort adsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");
            // A port of 0 means this server has not been set up; once the port is stored, later
            // Init calls skip all of the following.
            if (adsPort == 0)
            {
                // Checks every child of the parent device, this item included, by 1-based index,
                // and each child's XML must contain a CTCID node. If any matches the value below,
                // the user is told only one server is allowed, this item is queued for deletion
                // and setup stops.
                for (int i = 0; i < _ipTreeItem.Parent.ChildCount; i++)
                {
                    ITcSmTreeItem child = _ipTreeItem.Parent.get_Child(i + 1);
                    XmlDocument childDoc = new XmlDocument();
                    string childXml = child.ProduceXml(true);
                    childDoc.LoadXml(childXml);
                    if (childDoc.SelectSingleNode("//CTCID").InnerText == "#x03060110")
                    {
                        MessageBox.Show("Only one server is allowed per BACnet device.", "Error");
                        new Thread(DelayedDelete).Start();
                        return;
                    }
                }

                // generate unique 4 byte MAC address from NetId+Port of the device, that the tree item belongs to
                byte[] devMac;
                devMac = Network.GetBACnetDeviceAdapterMac(_ipTreeItem.Parent);
                // Reads bytes 2 to 5 of the adapter MAC as an Int32, so the MAC must have at least
                // 6 bytes, and the low 22 bits become the BACnet instance. Example: if those bytes
                // read as 0x12345678, the masked value is 0x345678 = 3430008.
                int devId = BitConverter.ToInt32(devMac, 2);
                XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", devId & 0x3FFFFF);

                // BACnet over ADS port, derived from server NetId+Port
                ushort serverAdsPort = AdsHelper.GenerateAdsClientServerPort(_ipTreeItem);
                XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.adsPort", (ushort)serverAdsPort);
                // A fresh GUID is written as raw bytes, so each server set up here gets its own
                // configuration id.
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetConfigurationId", Deserializer<Guid>.RawSerialize(Guid.NewGuid()));

                // Only if the port written above reads back are the guard flag set and the XML
                // pushed into the item. This must happen before CreateDeviceObject, which reloads
                // the shared doc.
                if (XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort") == serverAdsPort)
                {
                    isInitialized = true;
                    XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
                }

                // The default objects are seeded only when the server has no children.
                if (_ipTreeItem.ChildCount == 0)
                    CreateDeviceObject(devMac);

                // The item is renamed with the same 22-bit instance as bacNetId, whether or not
                // the values above were pushed into the item.
                _ipTreeItem.Name = "Privalix_" + (devId & 0x3FFFFF) + " (BACnet Server)";
            }
        }

        private void CreateDeviceObject(byte [] devMac)
        {
            // Uses the same 4 bytes and 22-bit mask as InitializeServerCfg, so the Device object's
            // instance equals the server's bacNetId.
            int devId = BitConverter.ToInt32(devMac, 2);

            //Create a BACnetDevice Item
            ITcSmTreeItem xNode = _ipTreeItem.CreateChild("Device", (int)ITEM_TYPES.ITEMTYPE_DEVICELEVEL, "", 0x03060208u);
            xNode.Name = TComHelper.FixTreeItemName(xNode.Name);    // TCatSysManagerLib might be erronous ;-(

            string nodeXml = xNode.ProduceXml(false);
            doc.LoadXml(nodeXml);
            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "Privalix_" + (devId & 0x3FFFFF));
            // Device identifier = instance + the Device type shifted left by 22 bits, the same
            // layout that CreateObjId uses for object identifiers.
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", (devId & 0x3FFFFF) + (int)BACnetObjectType.Device * (1 << 22));
            XmlHelper.ConsumeParameterValues(xNode, doc);

            // add some objects, that are required (CurrentConfig.xml, BACnetOnline_.wbpprofile)
            // CurrentConfig.xml
            xNode = _ipTreeItem.CreateChild("CurrentConfig.xml", (int)ITEM_TYPES.ITEMTYPE_DEVICELEVEL, "", 0x0306020Au);
            xNode.Name = TComHelper.FixTreeItemName(xNode.Name);    // TCatSysManagerLib might be erronous ;-(

            nodeXml = xNode.ProduceXml(false);
            doc.LoadXml(nodeXml);
            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "CurrentConfig.xml");
            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropFileType", "TwinCAT Configuration File");
            // Type 10 shifted left by 22 bits, with instance 0, gives 41943040; the second file
            // object below uses instance 1, 41943041.
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", 10 * (1 << 22));
            XmlHelper.ConsumeParameterValues(xNode, doc);
            
            // BACnetOnline_0x1.wbp
            string xml;
            xml= _ipTreeItem.ProduceXml(true);
            doc.LoadXml(xml);
            // The server item's ItemId appears in hex in the file name: ItemId 26 gives
            // BACnetOnline_1A.wbp.
            uint targetNetId = uint.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerText);
            xNode = _ipTreeItem.CreateChild("BACnetOnline_" + targetNetId.ToString("X") + ".wbp", (int)ITEM_TYPES.ITEMTYPE_DEVICELEVEL,
                                            "", 0x0306020Au);
            nodeXml = xNode.ProduceXml(false);
            doc.LoadXml(nodeXml);
            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "BACnetOnline_" + targetNetId.ToString("X") + ".wbp");
            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropFileType", "TwinCAT Configuration File");
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", 10 * (1 << 22)+1);
            XmlHelper.ConsumeParameterValues(xNode, doc);
            xNode.Name = TComHelper.FixTreeItemName(xNode.Name);    // TCatSysManagerLib might be erronous ;-(
        }
        
        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            _ipSysMan = ipSysMan ;
            ((ITcSmTreeItemExtension)this).Init(ipItem);
        }

        private bool inRecalc = false;

        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;

            // hack in case of exception emmitted in checkconfig -> irrecaoverable state
            if (inRecalc == true)
                return ;

            if (_ipTreeItem != null)
            {
                // Runs the object-count check only when the child count differs from the last one
                // seen, starting from 0, and only when the parent device holds more than 1000
                // objects; the flag blocks re-entry meanwhile.
                if (_ipTreeItem.ChildCount != m_ChildCnt)
                {
                    m_ChildCnt = _ipTreeItem.ChildCount;
                    if (ExtHelper.GetDeviceObjectCount(_ipTreeItem.Parent) > 1000)
                    {
                        inRecalc = true;
                        XmlHelper.CheckAndIncrementMaxObjects(_ipTreeItem);
                        inRecalc = false; 
                    }
                }
            }
        }

        public bool CheckConfig()
        {
            if (_extOwner != null)
            {
                // Returns true only on a Yes answer.
                if (_extOwner.TcMessageBox("Invalid configuration. Continue anyway?",
                                            TCatSysManagerLib.TCMESSAGEBOX_TYPE.TCMESSAGEBOX_YESNO) == TCatSysManagerLib.TCMESSAGEBOX_RESULT.TCMR_YES)
                    return true;
                else
                    return false;
            }

            return true;
        }

        public void Freshup()
        {
        }
        
        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            // Set before anything can fail, so the caller is told to reload even when the scan
            // throws and the exception is swallowed below.
            bReloadRequired = true;
            if (_ipTreeItem != null)
            {
                // A 20000-byte buffer receives each ADS read, and binaryReader reads from it;
                // Position is reset to 0 before each read.
                AdsStream adsStream = new AdsStream(20000);
                TcAdsClient tcAdsClient = new TcAdsClient();

                try
                {
                    AdsBinaryReader binaryReader = null;
                    string xml;
                    // Server Port
                    xml = _ipTreeItem.ProduceXml(true);
                    doc.LoadXml(xml);
                    // The server's ADS port comes from this item, and the AMS NetId from the
                    // parent device's own-NetId parameter.
                    ushort serverPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");
                    // NetId
                    xml = _ipTreeItem.Parent.ProduceXml(true);
                    doc.LoadXml(xml);
                    ulong netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

                    if (!tcAdsClient.IsConnected)
                    {
                        AmsNetId adsServerAddress = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
                        tcAdsClient.Connect(adsServerAddress, serverPort);
                        tcAdsClient.Timeout = Const.AdsTimeOut;
                        // binaryReader is created only here, after the connection is made, and
                        // both reads below depend on it.
                        binaryReader = new AdsBinaryReader(adsStream);
                    }
                    //Read BACnetOnlineData and compare to the momentary device settings
                    if (tcAdsClient.IsConnected)
                    {
                        adsStream.Position = 0;
                        // Reads the identifiers that the running server reports; exactly bytesRead
                        // bytes are turned into an array of BACnetObjectIdentifier.
                        int bytesRead = tcAdsClient.Read(0x83400000, 0, adsStream);
                        BACnetObjectIdentifier[] idPropList = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(binaryReader.ReadBytes(bytesRead));
             
                        List<uint> deviceConfigIdList = new List<uint>();
                        // Collects the identifier of every configured child, by 1-based index, to
                        // tell new objects from known ones.
                        for (int i = 0; i < _ipTreeItem.ChildCount; i++)   // Add an entry for each tree child
                        {
                            ITcSmTreeItem childToScan = _ipTreeItem.get_Child(i + 1);
                            xml = childToScan.ProduceXml(true);
                            doc.LoadXml(xml);
                            uint configId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                            deviceConfigIdList.Add(configId);
                        }
                        // Only identifiers missing from the configured list get a new child item.
                        foreach (BACnetObjectIdentifier bacnetObjectId in idPropList)
                        {
                            // if there is no object for the discovered object in device configuration:
                            if (!deviceConfigIdList.Contains(bacnetObjectId.objId))
                            {
                                // Create a BACnet object with name from object id and ...
                                uint objectItemSubType = 0x030602FEu;
                                string objectItemName = bacnetObjectId.GetObjType().ToString() + "_" + bacnetObjectId.GetInstanceId().ToString();
                                ITcSmTreeItem objItem = _ipTreeItem.CreateChild(objectItemName, (int)ITEM_TYPES.ITEMTYPE_DEVICELEVEL, "", objectItemSubType);
                                // ... write type and instance into configuration
                                xml = objItem.ProduceXml(true);
                                doc.LoadXml(xml);
                                XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", bacnetObjectId.objId.ToString());
                                XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", ((uint)bacnetObjectId.GetObjType()).ToString());
                                XmlHelper.ConsumeParameterValues(objItem, doc);     //does also trigeer module search

                                string objInfo = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                                // try to read the object's name from device
                                {
                                    adsStream.Position = 0;
                                    int bytesReadInner = 0;
                                    try
                                    {
                                        // Asks the device for the object's name, with the
                                        // identifier as offset; a failed read leaves
                                        // bytesReadInner at 0.
                                        bytesReadInner = tcAdsClient.Read(0x8000004D, bacnetObjectId.objId, adsStream);
                                    }
                                    catch (Exception) { }     // in case object doesn't return readable name, give it a default one        
                                    if (bytesReadInner > 0)
                                    {
                                        char[] objName;
                                        // Uses exactly the returned bytes as characters for the
                                        // name, followed by the module name in brackets.
                                        objName = binaryReader.ReadChars(bytesReadInner);
                                        objItem.Name = new string(objName) + " " + objInfo;
                                    }
                                    else
                                    {
                                        // The fallback name is the short type name indexed by the
                                        // type number, then an underscore and the instance number.
                                        string objName = Enum.GetNames(typeof(BACnetDefinitions.BACnetObjectTypeShort)).GetValue((uint)bacnetObjectId.GetObjType()).ToString()
                                                     + "_" + bacnetObjectId.GetInstanceId();
                                        objItem.Name = objName + " " + objInfo;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                { }
                finally
                {
                    // The client is disposed whether the scan succeeds or fails.
                    if (tcAdsClient != null)
                        tcAdsClient.Dispose();
                }
            }
        }

        public bool IsScanDevicesAvailable()
        {
            return true;
        }
       
     }
}
