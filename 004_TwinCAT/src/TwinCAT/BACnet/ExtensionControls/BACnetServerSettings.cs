/*
 * A COM-visible WinForms page that the TwinCAT System Manager shows as a settings tab for a BACnet
 * server tree item, with a fixed initial size and a caption taken from resources. It keeps lookup
 * tables of BACnet object identifiers, object names and dotted tree paths, built by walking the
 * server's child tree items and reading their XML. GenerateNewID and GenerateNewIDwithOffset use
 * those tables to hand out unused identifiers, and the GetObjTreeItem lookups use them before
 * falling back to a tree search. UpdateDeviceStatus captures the selected object type and
 * identifier on the GUI thread, then runs a worker thread that reads object lists from the device
 * over ADS and posts button states back through BeginInvoke. Data type lookups in tpyDoc are
 * cached by name so repeated queries skip the XPath search.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TwinCAT.Ads;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using TwinCAT.BACnet.Extension;
using TCatSysManagerLib;
using System.Net.NetworkInformation;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Ext. COM for the TwinCAT 2 System Manager
    /// </summary>
    [ProgId("BACnetServerSettings.ExtensionPP")] 
    [Guid("89BB4535-5A89-43a0-89C5-19A4697E5C60")]
    [ComVisible(true)]
    public partial class BACnetServerSettings : System.Windows.Forms.UserControl, TCatSysManagerLib.ITcSmExtensionPP3, TCatSysManagerLib.ITcSmExtensionPP2, TCatSysManagerLib.ITcSmExtensionPP
    {
        XmlDocument doc = new XmlDocument();
        #region Member Variables

        /// <summary>
        /// Read on the system ADS port with 0x80000000 ORed in as the index group; the reply is
        /// deserialized into advParameters to size the object list buffer.
        /// </summary>
        const uint ADSIGRP_BACNET_DEV_READ_ADVANCEDPARAMETERS = 0x001F; // Get additional parameter values
        const int guiUpdateInterval = 500;

        protected ITcSmTreeItem _ipItem = null;
        private ITcSysManager2 _ipSysMan = null;
        private AdsBinaryReader adsReader = null;
        private AmsNetId deviceNetId;

        TwinCAT.BACnet.BACnetDefinitions.BACnetObjectType selObjType;
        TwinCAT.BACnet.BACnetDefinitions.BACnetObjectIdentifier selObjId;
        BACnetObjectIdentifier[] dynObjList;
        BACnetObjectIdentifier[] objList;
        AdvancedParameters advParameters;
        /// <summary>
        /// Maps a BACnet object identifier to its tree item; a null value marks an identifier
        /// reserved by GenerateNewID that has no tree item yet, and GetObjTreeItem then falls back
        /// to searching the tree.
        /// </summary>
        private Dictionary<uint, ITcSmTreeItem> usedIds = new Dictionary<uint, ITcSmTreeItem>();
        /// <summary>
        /// Keyed by the object's BACnet name; when several items share a name, the first one
        /// registered keeps the entry.
        /// </summary>
        Dictionary<string, stObjectInfo> m_objTable = new Dictionary<string, stObjectInfo>();
        /// <summary>
        /// Keyed by the lower-cased dotted tree path, for example "room1.temp", so lookups must
        /// lower-case the path the same way.
        /// </summary>
        Dictionary<string, stObjectInfo> m_symCacheTable = new Dictionary<string, stObjectInfo>();
        TcAdsClient adsClient = new TcAdsClient();
        /// <summary>
        /// UpdateDeviceStatusThread declares its own local client and stream with these names, so
        /// the worker does not touch these two fields.
        /// </summary>
        AdsStream adsStream = new AdsStream(200);
        private Thread updateDeviceStatusThread;

        /// <summary>
        /// Passed with the target net id to AdsHelper.GetAdjustedNetId to get the AMS net id the
        /// worker thread connects to.
        /// </summary>
        private ulong netId = 0;
        /// <summary>
        /// Port the worker thread's adsClient connects to; the system client always uses port
        /// 65535.
        /// </summary>
        private ushort adsPort = 0;
        private uint bacNetId = 0;

        private TCatSysManagerLib.ITcSmExtensionOwner _extOwner = null;
        private TCatSysManagerLib.ITcSmExtension _ipExtension = null;
        public bool updating = false;
        private uint m_clsidBase = 50724864;
        private Thread ioBusMappingThread;
        private string plcMapDropBoxSelectItem;

        private float defaultResolution = 1.0f;
        private string tpyName;
        private ITcSmTreeItem m_ipPlcProj;

        // offline mapping
        private Dictionary<int, ITcSmTreeItem> mapItemCache = new Dictionary<int, ITcSmTreeItem>();
        private Dictionary<string, ITcSmTreeItem>[] plcVarTables = new Dictionary<string, ITcSmTreeItem>[2];
        private bool bPlcMappingInProgress;
        private AutomappingProgressDialog progressDialog;

        private Thread plcMappingThread;
        private Dictionary<string, ITcSmTreeItem> m_viewTable = new Dictionary<string, ITcSmTreeItem>();
        private Dictionary<string, Dictionary<string, object>> m_plcSymTable = new Dictionary<string, Dictionary<string, object>>();
        private bool bPlcUnMapInProgress;
        private string plcMappingSelectedProject;
        List<ReferenceInfo> m_referenceTable = new List<ReferenceInfo>();
        List<ActionReferenceInfo> m_actionRefTable = new List<ActionReferenceInfo>();
        List<ActionReferenceInfo> m_groupRefTable = new List<ActionReferenceInfo>();
        List<ActionReferenceInfo> m_SchedRefTable = new List<ActionReferenceInfo>();
        List<ActionReferenceInfo> m_eeRefTable = new List<ActionReferenceInfo>();
        private Dictionary<string, BACnetObjectIdentifier> m_symObjIdTable = new Dictionary<string, BACnetObjectIdentifier>();
        private Dictionary<string, uint> m_nestedIdtable = new Dictionary<string, uint>();
        private Dictionary<string, BACnetObjectInfo> m_objInfoCache = new Dictionary<string, BACnetObjectInfo>();
        private Dictionary<string, DataTypeNodeInfo> m_dataTypeNodeCache = new Dictionary<string, DataTypeNodeInfo>();
        private Dictionary<string, int> m_symVarInOutCache = new Dictionary<string, int>();
        private Dictionary<string, int> m_varInOutCache = new Dictionary<string, int>();
        BACnetObjectProperties m_objPropHelper = new BACnetOfflineObjectProperties();


        private UnMapProgressDialog unMapProgressDialog;
        private Thread plcUnMappingThread;
        private Dictionary<string, List<LinkPathInfo>> m_externalLinkTable = new Dictionary<string, List<LinkPathInfo>>();
        private Dictionary<string, List<XmlNode>> m_addPropTable = new Dictionary<string, List<XmlNode>>();
        DeviceTreeItemHelper m_clientTable = new DeviceTreeItemHelper();
        Dictionary<string, DeviceTreeItemHelper> m_adapterTable = new Dictionary<string, DeviceTreeItemHelper>();

        private ITcSmTreeItem viewObj;
        private int maxIoModules;
        private IoBusMappingDialog mapDiag;
        private uint curModuleId;
        private uint curModuleIdOffset;
        public uint stat_createdObjects;
        public uint stat_linksCreated;
        public uint stat_propsWritten;
        public uint stat_removedObjects;
        private int startTick;
        public int unMapChilds;
        private int plcMappingStartTime;
        private XmlNodeList symbols;
        private string curProgressLabel;
        private XmlDocument mdoc;
        private XmlNode mapNode;
        private XmlDocument tpyDoc;
        private XmlNodeList varConfigs;

        private List<ITcSmTreeItem> m_releaseObjList = new List<ITcSmTreeItem>();
        private string oldNetId = "";
        private Dictionary<string, List<LinkEntry>> m_oldLinkTable = new Dictionary<string, List<LinkEntry>>();
        private Dictionary<string, ObjMapCfgEntry> m_oldMapCfgTable = new Dictionary<string, ObjMapCfgEntry>();
        private List<string> m_oldObjTable = new List<string>();
        private List<string> m_pass1Handled = new List<string>();
        private string m_curTreeItemId = "";
        private Dictionary<string, string> viewExpandTable = new Dictionary<string, string>();
        private Dictionary<string, string> svDescTable = new Dictionary<string, string>();
        private Dictionary<string, string> svIdTable = new Dictionary<string, string>();
        private Dictionary<string, string> svNodeSubtypeTable = new Dictionary<string, string>();
        private string m_structSep = ".";
        private List<string> m_handledViewObjs = new List<string>();

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox adsPortBox;
        private System.Windows.Forms.TextBox bacNetIdBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button ecatUnmapButton;
        private System.Windows.Forms.Button ecatMapButton;
        private System.Windows.Forms.ComboBox ioBusMapDropBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox plcMapDropBox;
        private System.Windows.Forms.GroupBox dynObjGroupBox;
        private System.Windows.Forms.Button viewObjectsButton;
        private System.Windows.Forms.Button delObjButton;
        private System.Windows.Forms.Button createObjButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox objIdBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox objTypeBox;
        private System.Windows.Forms.Button scanButton;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox persistCheckBox;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox udpPortBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox usvCheckBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button setPasswordButton;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown persistIntervalBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button plcUnmapButton;
        private System.Windows.Forms.Button plcMapButton;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button onlineDataMgmtButton;
        private System.Windows.Forms.Button saveOnlineDataButton;

		/// <summary>
		/// Fills objTypeBox with every object type whose numeric value is at most StructuredView,
		/// leaving out Device. The SortedDictionary is keyed by the enum name, so the combo lists
		/// the types alphabetically and not by numeric value.
		/// </summary>
		public BACnetServerSettings()
		{
            //
            // Required für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
            // get all possible object types
            SortedDictionary<string, BACnetObjectType> names = new SortedDictionary<string, BACnetObjectType>();
            foreach (Enum val in Enum.GetValues(typeof(BACnetObjectType)))
            {
                // Convert.ToUInt32 turns the boxed enum into its number so the range check also
                // works on values outside the named members.
                if(Convert.ToUInt32(val) <= (uint)BACnetObjectType.StructuredView && (BACnetObjectType) val != BACnetObjectType.Device)
                    names.Add(val.ToString(), (BACnetObjectType) val);
            }
            foreach (BACnetObjectType val in names.Values)
            {
                objTypeBox.Items.Add(val);
            }
            // Selects the second entry in alphabetical order, not the type with value 1.
            objTypeBox.SelectedIndex = 1;
		}



		/// <summary>
		/// Finalizer that releases the COM references to the tree item and the system manager. It
		/// runs on the finalizer thread, and the IsComObject check skips references that are plain
		/// managed objects.
		/// </summary>
		~BACnetServerSettings()
		{
			if ( _ipItem != null && Marshal.IsComObject(_ipItem) )
				Marshal.ReleaseComObject(_ipItem);

			if ( _ipSysMan != null && Marshal.IsComObject(_ipSysMan) )
				Marshal.ReleaseComObject(_ipSysMan);
        }

        #region ITcSmExtensionPP Member

        /// <summary>
        /// Gibt die Anfangswerte des Fensters zurück
        /// </summary>
        /// <param name="pcx">Breite</param>
        /// <param name="pcy">Höhe</param>
        public void GetSize(ref int pcx, ref int pcy)
        {
            // Fixed initial width and height reported to the host through the ref parameters.
            pcx = 400;
            pcy = 268;
        }

        /// <summary>
        /// Das Fenster wird geschlossen
        /// </summary>
        public void OnClose()
        {
        }

        /// <summary>
        /// Gibt den Namen des Tabs zurück
        /// </summary>
        public string Caption
        {
            // Tab caption, looked up from the localized resource string "SETTINGS" on each read.
            get { return LangHelper.ResMan.GetString("SETTINGS"); }
        }

        /// <param name="ipSysMan">Referenz auf den SysMan-Tree</param>
        /// <param name="ipItem">Referenz auf das Tree-Item</param>
        /// <param name="ipExtension">Referenz auf das Item, das für das Fenster zuständig ist</param>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        #endregion

        /// <summary>
        /// Clears the id, name, object and path tables and rebuilds them from the server's whole
        /// subtree. The empty prefix makes top-level paths start with the item name and no leading
        /// dot. The object-info and data type caches are not cleared here.
        /// </summary>
        public void InitUsedObjIDTable(ITcSmTreeItem ipServer)
        {
            usedIds.Clear();
            m_objTable.Clear();
            m_symCacheTable.Clear();
            objNameTable.Clear();
            InitUsedObjIDTable(ipServer, "");
        }
        Dictionary<string,ITcSmTreeItem> objNameTable = new Dictionary<string,ITcSmTreeItem>();
        /// <summary>
        /// Depth-first walk over all descendants. Each child's XML supplies its trimmed item name,
        /// object name and object identifier. Because the recursive call runs before the child's
        /// own entries are added, descendants are registered first and win any duplicate key.
        /// Example: child "Room1" holding "Temp" gives symName "Room1.Temp" and cache key
        /// "room1.temp".
        /// </summary>
        void InitUsedObjIDTable(ITcSmTreeItem treeItem, string treePath)
        {
            // Each recursion level has its own document, so after the recursive call this one
            // still holds the current child's XML for the reads that follow.
            XmlDocument doc = new XmlDocument();
            for (int i = 0; i < treeItem.ChildCount; i++)
            {
                // get_Child is 1-based, hence i + 1.
                ITcSmTreeItem child = treeItem.get_Child(i + 1);

                string xml_child = child.ProduceXml(false);
                doc.LoadXml(xml_child);

                string itemName = XmlHelper.TrimItemName(doc.SelectSingleNode("//TreeItem/ItemName").InnerText);
                string symName = treePath != "" ? treePath + "." + itemName : itemName;
                // recursive call
                InitUsedObjIDTable(child, symName);

                // Objects with the same BACnet name keep only the first item seen in objNameTable
                // and m_objTable.
                BACnetCharacterString objName = XmlHelper.ReadParameterValueStringEx(doc, "TcIoBACnetPropCfg_PropObjectName");
                string name = objName.stringData;
                if (!objNameTable.ContainsKey(name))
                    objNameTable.Add(name, child);
                
                // If two items share an identifier, only the first registered is kept.
                uint itemId  = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                if (!usedIds.ContainsKey(itemId))
                    usedIds.Add(itemId, child);

                stObjectInfo stObjInfo = new stObjectInfo();
                stObjInfo.objId = itemId;
                stObjInfo.symName = symName;
                stObjInfo.treeItem = child;
                if (!m_objTable.ContainsKey(name))
                    m_objTable.Add(name, stObjInfo);
                if (!m_symCacheTable.ContainsKey(symName.ToLower()))
                    m_symCacheTable.Add(symName.ToLower(), stObjInfo);
            }

        }

        /// <summary>
        /// Clears only the id and name tables; m_objTable and m_symCacheTable keep their entries
        /// until InitUsedObjIDTable runs again.
        /// </summary>
        public void ClearUsedObjIDTable()
        {
            usedIds.Clear();
            objNameTable.Clear();

        }

        /// <summary>
        /// Returns the dataType node with the given decoration.
        /// </summary>
        /// <param name="decoration">decoration name</param>
        /// <returns>null or typeName node.
        /// Attention: This is not the same node as returned by GetDataTypeNodeCached!</returns>
        public DataTypeNodeInfo GetDataTypeByDecoration(string decoration)
        {
            // Matches the Name element that carries the given Decoration attribute and wraps its
            // parent DataType element. tpyDoc must already be loaded, or this line throws.
            XmlNode dataTypeNode = tpyDoc.SelectSingleNode("//Name[@Decoration='" + decoration + "']");
            if (dataTypeNode != null)
                return new DataTypeNodeInfo(dataTypeNode.ParentNode).GetAddInfo();
            else
                return null;
        }

        /// <summary>
        /// On a cache miss, the DataType element whose Name child equals dataTypeName is wrapped
        /// and stored, so later calls for the same name skip the XPath query. Each call returns
        /// GetAddInfo of the cached entry.
        /// </summary>
        public DataTypeNodeInfo GetDataTypeNodeCachedInfo(string dataTypeName)
        {
            if (m_dataTypeNodeCache.ContainsKey(dataTypeName))
            {
                return m_dataTypeNodeCache[dataTypeName].GetAddInfo();
            }
            else
            {
                // The result is cached even when no element matches, so a missing type is not
                // searched again.
                XmlNode dataTypeNode = tpyDoc.SelectSingleNode("//DataType[./Name='" + dataTypeName + "']");
                DataTypeNodeInfo dataTypeInfo = new DataTypeNodeInfo(dataTypeNode);
                m_dataTypeNodeCache.Add(dataTypeName, dataTypeInfo);
                return dataTypeInfo.GetAddInfo();
            }
        }
        /// <summary>
        /// Shares m_dataTypeNodeCache with GetDataTypeNodeCachedInfo but returns the raw DataType
        /// node. Whichever of the two runs first for a name creates the cache entry.
        /// </summary>
        public XmlNode GetDataTypeNodeCached(string dataTypeName)
        {
            if (m_dataTypeNodeCache.ContainsKey(dataTypeName))
            {
                return m_dataTypeNodeCache[dataTypeName].dataTypeNode;
            }
            else
            {
                XmlNode dataTypeNode = tpyDoc.SelectSingleNode("//DataType[./Name='" + dataTypeName + "']");
                m_dataTypeNodeCache.Add(dataTypeName, new DataTypeNodeInfo(dataTypeNode));
                return dataTypeNode;
            }
        }

        /// <summary>
        /// Caches object info by the item's PathName. Info whose identifier equals uint.MaxValue is
        /// returned without caching, so such items are read from the tree again on every call.
        /// </summary>
        public BACnetObjectInfo GetObjInfoCached(ITcSmTreeItem objItem)
        {
            string objPath = objItem.PathName;
            if (!m_objInfoCache.ContainsKey(objPath))
            {
                BACnetObjectInfo objInfo = TreeItemHelper.GetBACnetObjectInfo(objItem);
                if(objInfo.objId.objId != uint.MaxValue)
                    m_objInfoCache.Add(objPath, objInfo);
                else
                    return objInfo;
            }
            return m_objInfoCache[objPath];
        }

        /// <summary>
        /// gets the ITcSmTreeItem object with the given objId within the tree or sub tree starting at ipServer
        /// </summary>
        /// <param name="ipServer">tree or sub tree to search in</param>
        /// <param name="objId">search criteria, objId</param>
        /// <returns></returns>
        public ITcSmTreeItem GetObjTreeItem(ITcSmTreeItem ipServer, uint objId)
        {
            // Fast path: a registered identifier returns its tree item directly. A null entry, as
            // left by GenerateNewID, falls through to the full search.
            if (usedIds.ContainsKey(objId))
            {
                ITcSmTreeItem treeItem = usedIds[objId];
                if (treeItem != null)
                {
                    return treeItem;
                }            
            }
            // Recursive depth-first search. Each child's subtree is searched before the child's
            // own identifier is compared, and ipServer itself is never compared, only its
            // descendants.
            int count = ipServer.ChildCount;
            for (int i = 0; i < count; i++)
            {
                ITcSmTreeItem child = ipServer.get_Child(i + 1);
                ITcSmTreeItem root = GetObjTreeItem(child, objId);
                if (root != null)
                    return root;
                else
                {
                    BACnetObjectInfo objInfo = GetObjInfoCached(child);
                    if (objInfo.objId.objId == objId)
                        return child;
                }
            }
            return null;
        }

        /// <summary>
        /// gets the ITcSmTreeItem object with the given objName within the tree or sub tree starting at ipServer
        /// </summary>
        /// <param name="ipServer">tree or sub tree to search in</param>
        /// <param name="objName">search criteria, objName</param>
        /// <returns></returns>
        public ITcSmTreeItem GetObjTreeItemByName(ITcSmTreeItem ipServer, string objName)
        {
            // Fast path through objNameTable, filled by InitUsedObjIDTable; otherwise each child's
            // XML is produced and parsed in turn, which costs one ProduceXml call per item
            // visited.
            if (objNameTable.ContainsKey(objName))
                return objNameTable[objName];
            XmlDocument doc = new XmlDocument();
            int count = ipServer.ChildCount;
            for (int i = 0; i < count; i++)
            {
                ITcSmTreeItem child = ipServer.get_Child(i + 1);
                ITcSmTreeItem root = GetObjTreeItemByName(child, objName);
                if (root != null)
                    return root;
                else
                {
                    string childXml = child.ProduceXml(false);
                    doc.LoadXml(childXml);
                    BACnetCharacterString curObjName = XmlHelper.ReadParameterValueStringEx(doc, "TcIoBACnetPropCfg_PropObjectName");
                    if (curObjName.stringData == objName)
                        return child;
                }
            }
            return null;
        }

        public uint GenerateNewID(ushort objType)
        {
            // The object type goes into the bits from 22 upward, as in a BACnet object identifier,
            // and the search counts up from instance 0. Example: type 2 starts at 2 << 22 =
            // 8388608; if 8388608 and 8388609 are taken, 8388610 is returned.
            uint objId = ((uint)objType) << 22;
            while (usedIds.ContainsKey(objId))
                ++objId;
            // Reserves the identifier with a null tree item so the next call cannot return it
            // again.
            usedIds.Add(objId, null);
            return objId;
        }

        public uint GenerateNewIDwithOffset(ushort objType, uint offset)
        {
            // Same as GenerateNewID but starts at the given instance offset. Example: type 2 and
            // offset 100 start at 8388608 + 100 = 8388708, then count up past used values.
            uint objId = (((uint)objType) << 22) + offset;
            while (usedIds.ContainsKey(objId))
                ++objId;
            usedIds.Add(objId, null);
            return objId;
        }

        public bool isIDUsed(uint id)
        {
            // Also true for identifiers only reserved by the two GenerateNewID methods.
            return usedIds.ContainsKey(id);
        }

         public bool isNameUsed(string objName)
        {
            return objNameTable.ContainsKey(objName);
        }

        /* ************************************************************************** */
        public void UpdateDeviceStatus()
        {
            
            // The thread is created lazily on first use.
            if (updateDeviceStatusThread == null)
                updateDeviceStatusThread = new Thread(new ThreadStart(UpdateDeviceStatusThread));

            // A finished Thread object cannot be started again, so when the thread is neither
            // running nor unstarted a fresh one replaces it.
            if (updateDeviceStatusThread.ThreadState != System.Threading.ThreadState.Running)
            {
                if (updateDeviceStatusThread.ThreadState != System.Threading.ThreadState.Unstarted)
                    updateDeviceStatusThread = new Thread(new ThreadStart(UpdateDeviceStatusThread));
                // The selected type and identifier are copied into fields here on the GUI thread,
                // because the worker compares the device's lists against these fields.
                if (objTypeBox.SelectedItem != null)
                {
                    selObjType = (TwinCAT.BACnet.BACnetDefinitions.BACnetObjectType)objTypeBox.SelectedItem;
                    selObjId = GetSelectedObjectId();
                }
                // Without a tree item the thread is not started, and the button states stay as
                // they are.
                if (_ipItem != null)
                {
                    updateDeviceStatusThread.Start();
                }
            }
        }

         /// <summary>
        /// retrieves infos that require a connected ADS client
        /// such as the dynamic and static object tables of the device
        /// to be executed on seperate thread to keep GUI active
        /// </summary>
        public void UpdateDeviceStatusThread()
        {
            AdsStream adsStream = new AdsStream(200);
            TcAdsClient adsClient = new TcAdsClient();
            TcAdsClient sysClient = new TcAdsClient();
            try
            {
                AdsBinaryReader reader;
                int res;
                AmsNetId ownerNetId = TwinCAT.BACnet.ExtensionHelper.AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                if(!sysClient.IsConnected)
                {
                    sysClient.Connect(ownerNetId, 65535);
                    sysClient.Timeout = Const.AdsTimeOut;
                }
                if(!adsClient.IsConnected)
                {
                    adsClient.Connect(ownerNetId, (int)adsPort);
                    adsClient.Timeout = Const.AdsTimeOut;
                }
                if (adsClient.IsConnected)
                {
                    MethodInvoker delEnableFunc = null, delDisableFunc = null, createDisableFunc = null, createEnableFunc = null, viewButEnableFunc = null, mainBoxDisableFunc = null;
                    {

                        // Default buffer size in entries, used when the advanced parameters cannot
                        // be read.
                        int advParsSize = 50000;

                        // Parse throws on a non-numeric BACnet id; the outer catch then disables
                        // the dynamic object group box.
                        uint addId = UInt32.Parse(bacNetIdBox.Text);

                        if (sysClient.IsConnected)
                        {
                            try
                            {
                                adsStream = new AdsStream(100);
                                reader = new AdsBinaryReader(adsStream);
                                adsStream.Position = 0;
                                // res is the number of bytes actually read, so ReadBytes(res)
                                // passes exactly the reply to the deserializer.
                                res = sysClient.Read(0x80000000 | ADSIGRP_BACNET_DEV_READ_ADVANCEDPARAMETERS, 0, adsStream);
                                advParameters = Deserializer<AdvancedParameters>.RawDeserialize(reader.ReadBytes(res));
                                advParsSize = (int)advParameters.ap_HASHTABLE_MAX_OBJECTS;
                            }
                            catch (Exception)
                            {
                                // keep in defaults
                            }
                        }

                        // The buffer holds advParsSize * 4 bytes; with the default that is 200000
                        // bytes.
                        adsStream = new AdsStream(advParsSize * 4);
                        reader = new AdsBinaryReader(adsStream);
                        adsStream.Position = 0;

                        // The dynamic object list is read first and then the static list, reusing
                        // the same stream and reader after rewinding the position.
                        res = adsClient.Read(0x83400000, 0, adsStream);

                        dynObjList = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(reader.ReadBytes(res));

                        adsStream.Position = 0;
                        // The offset is 0x2000000 plus the BACnet id entered in bacNetIdBox.
                        res = adsClient.Read(0x8000004C, 0x2000000u + addId, adsStream);

                        objList = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(reader.ReadBytes(res));
                        if (delEnableFunc == null)
                            delEnableFunc = delegate()
                            {
                                dynObjGroupBox.Enabled = true;
                            };
                        // BeginInvoke queues the change on the GUI thread and returns without
                        // waiting, so the queued updates run in the order they are posted.
                        this.BeginInvoke(delEnableFunc);
                        bool bObjInList = false;
                        for (int i = 0; i < dynObjList.Length; i++)
                        {
                            if (dynObjList[i].objId == selObjId.objId)
                                bObjInList = true;
                        }
                        // Selected object already exists dynamically: creating is blocked, and
                        // deleting is allowed only if the type can be deleted dynamically.
                        // Otherwise creating depends on the type and deleting is blocked.
                        if (bObjInList)
                        {
                            if (createDisableFunc == null)
                                createDisableFunc = delegate()
                                {
                                    createObjButton.Enabled = false;
                                };
                            this.BeginInvoke(createDisableFunc);

                            bool objDel = TwinCAT.BACnet.BACnetDefinitions.ObjectTypeInfo.isDynDeleteable(selObjType);
                            if (delDisableFunc == null)
                                delDisableFunc = delegate()
                                {
                                    delObjButton.Enabled = objDel;
                                };
                            this.BeginInvoke(delDisableFunc);
                        }
                        else
                        {
                            bool objCreate = TwinCAT.BACnet.BACnetDefinitions.ObjectTypeInfo.isDynCreateable(selObjType);
                            if (createEnableFunc == null)
                                createEnableFunc = delegate()
                                {
                                    createObjButton.Enabled = objCreate;
                                };
                            this.BeginInvoke(createEnableFunc);
                            if (delDisableFunc == null)
                                delDisableFunc = delegate()
                                {
                                    delObjButton.Enabled = false;
                                };
                            this.BeginInvoke(delDisableFunc);
                        }
                    }

                    // Runs after the dynamic-list updates are queued, so a match in the static
                    // list disables createObjButton even when it was enabled just before.
                    for (int i = 0; i < objList.Length; i++)
                    {
                        if (objList[i].objId == selObjId.objId)
                        {
                            if (mainBoxDisableFunc == null)
                                mainBoxDisableFunc = delegate()
                                {
                                    createObjButton.Enabled = false;
                                };
                            this.BeginInvoke(mainBoxDisableFunc);
                        }
                    }
                    // Reaching this point means the ADS client is connected, so viewing objects is
                    // enabled.
                    if (viewButEnableFunc == null)
                        viewButEnableFunc = delegate()
                        {
                            viewObjectsButton.Enabled = true;
                        };
                    this.BeginInvoke(viewButEnableFunc);
                }
            }
            catch (Exception)
            {
                // The inner try swallows a failure of BeginInvoke itself, for example when the
                // control has no window handle, so the worker thread ends quietly.
                try
                {
                    MethodInvoker delDisableFunc = null;
                    if (delDisableFunc == null)
                        delDisableFunc = delegate()
                        {
                            dynObjGroupBox.Enabled = false;
                        };
                    this.BeginInvoke(delDisableFunc);

                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Each Dispose has its own try, so a failure disposing one client does not skip
                // the other.
                try
                {
                    adsClient.Dispose();
                }
                catch (Exception)
                {
                }
                try
                {
                    sysClient.Dispose();
                }
                catch (Exception)
                {
                }
            }
            
        }

         #region change handler
        /// <summary>
        /// Each call adds another subscription, so calling it twice makes every handler run twice
        /// per event.
        /// </summary>
        void InitChangeHandler()
        {
            bacNetIdBox.TextChanged += new EventHandler(bacNetIdBox_TextChanged);
            persistIntervalBox.TextChanged += new EventHandler(persistIntervalBox_TextChanged);
            persistIntervalBox.ValueChanged += new EventHandler(persistIntervalBox_ValueChanged);
            persistCheckBox.CheckedChanged += new EventHandler(persistCheckBox_CheckedChanged);
            usvCheckBox.CheckedChanged += new EventHandler(usvCheckBox_CheckedChanged);

        }
        
        #endregion

        #region helper functions
        int iPass;
        bool m_bReMap = false;
        bool m_bMove = false;
        /* ************************************************************************** */
        uint m_objGenStartId = 0;
        uint m_objGenHighId = 0;
        /* ************************************************************************** */
        bool m_bTc3;

        private TreeItemNameMode oldNameMode = TreeItemNameMode.FULLTYPENAME;
        /* ************************************************************************** */
        bool m_bUseFullVarPath = false;
        int m_nProgressSteps = 0;

        /// <summary>
        /// used to remotely store the current configuration trees
        /// used to undo changes after an error prompted aborting an operation
        /// </summary>
        [ThreadStatic]
        public static RemoteConfiguration remoteCfg = null;
        
        /* ************************************************************************** */
        XmlNode m_curSaveNode = null;
        /* ************************************************************************** */
        string[] m_structSigns;
        /* ************************************************************************** */
       
        bool m_bSVUsePathName = false;
        private bool m_bForceWrites = false;
        #endregion
    }
}
