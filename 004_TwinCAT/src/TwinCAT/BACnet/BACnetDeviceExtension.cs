/*
 * Implements a TwinCAT System Manager COM extension for a BACnet device tree item. It names the
 * device's property pages, applies one-shot MS/TP and cycle-time setup in Recalc, tunes device
 * parameters in CheckConfig, and scans for remote BACnet devices that become client tree items.
 * The scan runs on a worker thread over a shared ADS client and stream, shows a dialog, and hands
 * the chosen rows to AddClients on another thread. AddClients creates client items and calls
 * ScanAndAddObjects, which mirrors each remote device's object list as child items. Init3 must run
 * before Recalc and the scan, since it stores the system manager, item, MS/TP flag and AMS net id
 * they read.
 */
using System;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using System.Xml;
using TwinCAT.Ads;

using System.IO;
using System.Windows.Forms;
using System.Threading;

using System.Drawing;
using System.Collections.Generic;
using System.Text;

using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionHelper;

using System.Reflection;

namespace TwinCAT.BACnet
{
	/// <summary>
	/// COM-visible extension object that the System Manager attaches to a BACnet device tree item.
	/// The item it serves is stored by Init and Init3, and the scan, add and check logic below all
	/// act on that item.
	/// </summary>
	[ProgId("BACnetExtensionCtrl.BACnetDeviceExtension")]
	[Guid("3B366494-B268-44a5-9CE4-903DF126E970")]
	[ComVisible(true)]
    public class BACnetDeviceExtension : ITcSmExtension4
	{
        /// <summary>
        /// Set only by Init3. Recalc, CheckConfig, the scan and the client-adding code all
        /// dereference it, so Init3 must have run before any of them.
        /// </summary>
        private ITcSysManager2 _ipSysMan;
        private ITcSmTreeItem _ipTreeItem;
        /// <summary>
        /// Result of an "as" cast in Init, so it is null when the tree item does not implement
        /// ITcSmExtensionOwner. Message boxes and extension XML reads go through it.
        /// </summary>
        private ITcSmExtensionOwner _extOwner;

        /// <summary>
        /// Cache of assemblies loaded by LoadAssembly, keyed by full file path. A name that
        /// resolves more than once returns the same Assembly instance instead of calling LoadFrom
        /// again.
        /// </summary>
        static Dictionary<string, Assembly> acc = new Dictionary<string, Assembly>();

        /// <summary>
        /// Runs once per AppDomain, before the first instance is created. From then on, assemblies
        /// that the runtime cannot find are looked up beside this extension's own DLL.
        /// </summary>
        static BACnetDeviceExtension()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += new ResolveEventHandler(LoadAssembly);
        }

        /// <summary>
        /// Takes the simple name from the requested full name and looks for "&lt;name&gt;.dll" in
        /// the folder of the executing assembly. For example, a request for "Foo, Version=...,
        /// Culture=neutral" probes "&lt;dir&gt;\Foo.dll". Returns null when that file does not
        /// exist, so the runtime carries on with its own resolution failure.
        /// </summary>
        private static Assembly LoadAssembly(object sender, ResolveEventArgs args) 
        {
            string asmDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string file = Path.Combine(asmDirectory, new AssemblyName(args.Name).Name + ".dll");
            if (File.Exists(file))
            {
                // A file loaded once is served from the cache. Without this check, the dictionary
                // Add below would throw on the second request for the same file.
                if (acc.ContainsKey(file))
                {
                    return acc[file];
                }

                Assembly loadedAsm = Assembly.LoadFrom(file);
                acc.Add(file, loadedAsm);
                return loadedAsm;
            }
            return null;
        }

		/// <summary>
		/// Releases this wrapper's reference to the tree item when the object is finalized. The
		/// IsComObject check skips the release when the item is a plain managed object.
		/// </summary>
		~BACnetDeviceExtension()
		{
			if (_ipTreeItem != null && Marshal.IsComObject(_ipTreeItem))
				Marshal.ReleaseComObject(_ipTreeItem); 
		}

		#region ITcSmExtension Members

		/// <summary>
		/// Returns the name of property page extensionIdx. Page order depends on m_bIsMsTpDevice,
		/// which Init3 sets, so the result before Init3 is always the non-MS/TP order. An MS/TP
		/// device gets MsTpSettings, Extension, Statistics. Any other device gets Extension,
		/// BBMDSettings, Statistics. Any index outside 0 to 2, or any type other than property
		/// pages, throws E_INVALIDARG.
		/// </summary>
		public string Extension(EXTENSION_TYPE extensionType, int extensionIdx)
		{
			string sRetVal=null;
			if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGES)
				throw new COMException("Invalid Extension index", (int)HResultFromWin32.E_INVALIDARG);

			switch(extensionIdx)
			{
				case 0:
                    if (m_bIsMsTpDevice)
                    {
                        sRetVal = "BACnetDeviceSettings.MsTpSettingsPP";
                    }
                    else
                    {
                        sRetVal = "BACnetDeviceSettings.ExtensionPP";
                    }
					break;

				case 1:
                    if (m_bIsMsTpDevice)
                    {
                        sRetVal = "BACnetDeviceSettings.ExtensionPP";
                    }
                    else
                    {
                        sRetVal = "BACnetDeviceSettings.BBMDSettingsPP";
                    }
					break;

                case 2:
                    sRetVal = "BACnetDeviceSettings.StatisticsPP";
                    break;

				default:
					throw new COMException("Invalid Extension index", (int)HResultFromWin32.E_INVALIDARG);
			}

			return sRetVal;
		}

		/// <summary>
		/// Reports three property pages, matching the indices 0 to 2 that Extension accepts. For
		/// every other extension type it returns 0, so the host never calls Extension for that
		/// type.
		/// </summary>
		public int ExtensionCount(EXTENSION_TYPE extensionType)
		{
			int nRetVal=0;
			if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGES)
				return nRetVal;

			nRetVal = 3;

			return nRetVal;
		}
        #endregion

        #region ITcSmTreeItemExtension Members
        /// <summary>
        /// Filled by Init3 from the device XML. It selects the property page set, the MS/TP setup
        /// done in Recalc, and the MS/TP address format used in the scan rows.
        /// </summary>
        public bool m_bIsMsTpDevice = false;
        /// <summary>
        /// Read from the device XML in Init3. Together with the MS/TP flag, it makes the first scan
        /// dialog start with the local-scan checkbox checked.
        /// </summary>
        public bool m_bIsRoutingEnabled = false;

        /// <summary>
        /// Creates the task that drives this device, unless the tree item at "TIRT" already has
        /// children, in which case nothing changes. The new child is named "&lt;device&gt;_Task11".
        /// Its XML gets fixed AmsPort, AutoStart and Priority values, and then the device's
        /// IoCaller parameter gets a fixed PTCID. If any of these XML nodes is missing,
        /// SelectSingleNode returns null and the assignment throws.
        /// </summary>
        public void CreateMappingTask()
        {
            ITcSmTreeItem checkForExisting = _ipSysMan.LookupTreeItem(@"TIRT");

            if (checkForExisting.ChildCount > 0)
                return;

            ITcSmTreeItem newTask = checkForExisting.CreateChild(_ipTreeItem.Name + "_Task11", 1, "", null);

            XmlDocument taskDoc = new XmlDocument();
            string taskDocString = newTask.ProduceXml(true);
            taskDoc.LoadXml(taskDocString);

            XmlNode apsPortNode = taskDoc.SelectSingleNode("//AmsPort");
            apsPortNode.InnerText = "366";

            XmlNode autoStartNode = taskDoc.SelectSingleNode("//AutoStart");
            autoStartNode.InnerText = "1";

            XmlNode prio = taskDoc.SelectSingleNode("//Priority");
            prio.InnerText = "20";

            newTask.ConsumeXml(taskDoc.OuterXml);

            taskDocString = newTask.ProduceXml(true);

            // The same XmlDocument is reused: it now holds the device XML instead of the task XML.
            // The XPath selects the PTCID element whose sibling Name is "IoCaller".
            taskDocString = _ipTreeItem.ProduceXml(true);
            taskDoc.LoadXml(taskDocString);
            XmlNode ptcidNode = taskDoc.SelectSingleNode("//PTCID[../Name='IoCaller']");
            ptcidNode.InnerText = "#x02000114";
            _ipTreeItem.ConsumeXml(taskDoc.OuterXml);
        }

		/// <summary>
		/// Accepts only device tree items and throws E_INVALIDARG for any other item type. It
		/// stores the item and its extension-owner view.
		/// </summary>
		public void Init(ITcSmTreeItem ipItem)
		{
			if (ipItem.ItemType != (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE)
				throw new COMException("Invalid item type", (int)HResultFromWin32.E_INVALIDARG);

			this._ipTreeItem = ipItem;

			this._extOwner = ipItem as ITcSmExtensionOwner;
		}

        /// <summary>
        /// The system manager is stored before Init so that the whole object is set up by the time
        /// flags are derived. The object id list is cleared before the device's configuration is
        /// read. The two one-shot flags set here are consumed by later Recalc calls.
        /// </summary>
        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            _ipSysMan = ipSysMan;
            Init(ipItem);

            BACnetObjectExtension.ClearObjIdList();

            XmlDocument deviceXml = BACnetExtension.GetXml(ipItem);
            m_bIsMsTpDevice = BACnetDeviceConfiguration.IsMsTpDevice(deviceXml);
            // Resolved once here. ScanClients uses it to connect, and ScanAndAddObjects uses it
            // for every client connection, so a change of target after Init3 is not picked up by
            // either.
            m_AmsNetId = BACnetDeviceConfiguration.GetAbsoluteTargetAmsNetId(deviceXml, ipSysMan);

            // An empty PathName together with an IoCaller value of 0 is treated as a freshly added
            // device, so Recalc will set the task cycle time once.
            if (ipItem.PathName == "" && XmlHelper.ReadParameterValueUInt32(deviceXml, "IoCaller") == 0)
            {
                m_bSetCycleTime = true;
            }

            if (m_bIsMsTpDevice)
            {
                m_bInitMstp = true;
            }

            m_bIsRoutingEnabled = BACnetDeviceConfiguration.IsRoutingEnabled(deviceXml);

            TreeItemNaming.InitTreeItemNamingMode(ipItem);

            ExtensionCtrl.InitWbpStr(ipItem);
        }

        /// <summary>
        /// One-shot requests raised in Init3. Recalc clears each flag only after its work has
        /// succeeded, so a step that fails is retried on the next Recalc.
        /// </summary>
        bool m_bSetCycleTime = false;
        bool m_bInitMstp = false;

        /// <summary>
        /// Never asks the host to refresh the view. The cycle-time request (40) is retried until
        /// SetBACnetTaskCycleTime returns true. The MS/TP adapter-mode step runs on each Recalc
        /// that begins with the cycle-time flag set, even the one that clears it.
        /// </summary>
        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;

            if (m_bSetCycleTime)
            {
                if (BACnetDeviceConfiguration.SetBACnetTaskCycleTime(_ipSysMan, _ipTreeItem, 40))
                {
                    m_bSetCycleTime = false;
                }

                if (m_bIsMsTpDevice)
                {
                    XmlDocument xml = BACnetExtension.GetXml(this._ipTreeItem);
                    if (BACnetDeviceConfiguration.GetNetworkAdapterMode(_ipSysMan, xml) != BACnetDeviceConfiguration.NetworkAdapterMode.QueueTask)
                    {
                        BACnetDeviceConfiguration.SetNetworkAdapterMode(_ipSysMan, xml, BACnetDeviceConfiguration.NetworkAdapterMode.QueueTask);
                        XmlHelper.ConsumeParameters(_ipTreeItem, xml);
                    }
                }
            }

            // MS/TP initialisation counts as done when a BACnetMsTpCfg parameter already holds a
            // baud rate above zero. Otherwise the configuration is copied from the MS/TP EL item.
            // If no such item is found, the flag stays set and the copy is tried again on a later
            // Recalc.
            if (m_bInitMstp)
            {
                XmlDocument mstpDoc = BACnetExtension.GetXml(_ipTreeItem);

                bool bSetInitFalse = true;
                if (XmlHelper.HexBinParameterExists(mstpDoc, "BACnetMsTpCfg"))
                {
                    byte[] data = XmlHelper.ReadParameterHexData(mstpDoc, "BACnetMsTpCfg");
                    BACnetMsTpCfg config = (BACnetMsTpCfg)Deserializer<BACnetMsTpCfg>.RawDeserialize(data);
                    if (config.baudRate > 0)
                    {
                        m_bInitMstp = false;
                        bSetInitFalse = false;
                    }
                }

                if (bSetInitFalse)
                {
                    ITcSmTreeItem mstpElItem = BACnetDeviceConfiguration.GetMstpELItem(mstpDoc, _ipSysMan);
                    if (mstpElItem != null)
                    {
                        BACnetMsTpCfg elCfg = BACnetDeviceConfiguration.GetBACnetMsTpCfg(mstpElItem);

                        // WriteParameterHexData needs the parameter to exist, so it is created
                        // with its fixed id before the serialized EL configuration is written into
                        // it.
                        if (!XmlHelper.HexBinParameterExists(mstpDoc, "BACnetMsTpCfg"))
                        {
                            XmlHelper.AddParameterHexBin(mstpDoc, "BACnetMsTpCfg", 0x030A0074);
                        }
                        
                        byte[] data = Deserializer<BACnetMsTpCfg>.RawSerialize(elCfg);
                        XmlHelper.WriteParameterHexData(mstpDoc, "BACnetMsTpCfg", data);

                        m_bInitMstp = false;

                        XmlHelper.ConsumeParameters(_ipTreeItem, mstpDoc);
                    }
                }
            }
        }
  
        /// <summary>
        /// Target net id saved by BeforeCheck. An empty value means nothing was saved, and
        /// AfterCheck then leaves the target unchanged.
        /// </summary>
        string oldNetId = "";

        /// <summary>
        /// Turns off the object-id and max-object checks in ExtensionCtrl and points the system
        /// manager at a fixed all-255 net id, keeping the previous id in oldNetId. AfterCheck
        /// undoes both. Exceptions are ignored, so a failure can leave the checks off or the target
        /// unchanged.
        /// </summary>
        private void BeforeCheck()
        {
            try
            {
                ExtensionCtrl.skipObjIdChecks = true;
                ExtensionCtrl.skipMaxObjCheck = true;
                oldNetId = this._ipSysMan.GetTargetNetId();
                _ipSysMan.SetTargetNetId("255.255.255.255.255.255");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Turns the ExtensionCtrl checks back on and restores the target net id saved by
        /// BeforeCheck, when one was saved.
        /// </summary>
        private void AfterCheck()
        {
            try
            {
                ExtensionCtrl.skipObjIdChecks = false;
                ExtensionCtrl.skipMaxObjCheck = false;
                if (oldNetId != "")
                    _ipSysMan.SetTargetNetId(oldNetId);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Filled by Init3. Both the scan's ADS client and every BacnetClientConnection connect to
        /// this net id.
        /// </summary>
        private AmsNetId m_AmsNetId = new AmsNetId();
        /// <summary>
        /// A single 200000-byte buffer used for every ADS read and write made by this instance: the
        /// scan start, the scan results and ReadClientName. Each write resets Position to 0 first.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200000);
        /// <summary>
        /// Created in ScanClients over adsStream when the connection is first opened. It is reused
        /// on later scans for as long as adsClient stays connected.
        /// </summary>
        private AdsBinaryReader adsReader;
        /// <summary>
        /// Opened lazily by ScanClients. It is disposed and replaced after a scan that adds no
        /// clients, so the next scan reconnects.
        /// </summary>
        TcAdsClient adsClient = new TcAdsClient();

        /// <summary>
        /// Adjusts device parameters in deviceDoc before the configuration is used. It writes back
        /// only when the XML text differs from the snapshot taken at the start. Every exception is
        /// swallowed, and the method returns true except on the path where the user agrees to
        /// disable the OPC UA server. Recalc is disabled on the tree item for the whole run and
        /// re-enabled on both exits.
        /// </summary>
        public bool CheckConfig()
        {
            // The tick count read here is not used afterwards.
            int tick =  System.Environment.TickCount;
            try
            {
                // Extension-level switches of this device. GENVIEWINFODISABLED skips the server
                // buffer sizing, OPTCLIENTSDISABLED skips the client tuning, EXPERTMODE skips all
                // automatic adjustments below, and CLIENTCUSTOMMODE stops the client mode from
                // being applied to each client.
                XmlDocument testDoc = XmlHelper.ProduceExtensionXml(this, _extOwner);
                bool genViewDis = XmlHelper.ReadExtensionParaBool(testDoc, "GENVIEWINFODISABLED");
                bool optClientDis = XmlHelper.ReadExtensionParaBool(testDoc, "OPTCLIENTSDISABLED");
                bool expertMode = XmlHelper.ReadExtensionParaBool(testDoc, "EXPERTMODE");
                bool clientCustomMode = XmlHelper.ReadExtensionParaBool(testDoc, "CLIENTCUSTOMMODE");


                ExtHelper.DisableRecalc(_ipTreeItem);

                // Passed by reference to OptimizeClientTickModulo for each client, so its value
                // carries from one client to the next. It is reset to 0 before each client only
                // when the device has fewer than 8 children.
                byte maxParallel = 0;

                // Ends up as the last server child with a description revision above 6. Only that
                // server's first child gets its model name adjusted further down.
                ITcSmTreeItem deviceItemToCheck = null;

                XmlDocument deviceDoc = BACnetExtension.GetXml(_ipTreeItem);
                // Snapshot of the device XML, compared with the final XML so that
                // ConsumeParameters runs only when something changed.
                string deviceDocOriginal = deviceDoc.OuterXml;

                // Advanced parameters are read through this dialog object and written into
                // deviceDoc. The dialog is never shown.
                AdvancedSettingsDialog asd = new AdvancedSettingsDialog(_ipTreeItem);

                if (m_bIsMsTpDevice)
                {
                    BACnetDeviceConfiguration.UpdateMstpAddrInfo(deviceDoc, this._ipSysMan);
                }

                // check servers on application level
                for (int i = 0; i < _ipTreeItem.ChildCount; i++)
                {
                    // Child indices are 1-based, hence i + 1.
                    ITcSmTreeItem subItem = _ipTreeItem.get_Child(i + 1);

                    XmlDocument subDoc = BACnetExtension.GetXml(subItem);
                    if (BACnetExtension.IsServer(subDoc) && BACnetDescription.GetRevision(subDoc) > 6 && !genViewDis)
                    {
                        deviceItemToCheck = subItem;
                        uint tlLogBufferSize = 0;
                        uint tlmBufferSize = 0;
                        uint strViewSize = 0 ;
                        // Fills the three sizes from the server's structured-view, trend-log and
                        // trend-log-multiple configuration. Outside expert mode, each size is then
                        // raised to at least its advanced-parameter default.
                        BACnetServerConfiguration.UpdateStructuredViewInfos(subItem, ref tlLogBufferSize, ref tlmBufferSize, ref strViewSize);

                        if (!expertMode)
                        {
                            tlLogBufferSize = Math.Max(tlLogBufferSize, (uint)asd.ReadAdvancedParameter("DYN_TRENDLOG_BUFFERSIZE"));
                            tlmBufferSize = Math.Max(tlmBufferSize, (uint)asd.ReadAdvancedParameter("DYN_TLM_BUFFERSIZE"));
                            strViewSize = Math.Max(strViewSize, (uint)asd.ReadAdvancedParameter("DYN_TRENDLOG_BUFFERSIZE"));

                            ulong maxTrendLogEntrySize = asd.ReadAdvancedParameter("MAX_TRENDLOG_ENTRYSIZE");
                            ulong maxTlmRecordSize = asd.ReadAdvancedParameter("MAX_TLM_RECORDSIZE");

                            // ARCHIVE_BUFFER_SIZE is raised to the largest of several needs, and
                            // none of the steps can lower it. Example: an entry size of 64 with
                            // tlLogBufferSize 1000 requires 64000, so a smaller value is replaced.
                            // The element count times 40, the list allocation size, the record
                            // size times tlmBufferSize, and 376 times strViewSize are then checked
                            // in the same way.
                            if (maxTrendLogEntrySize * tlLogBufferSize > asd.ReadAdvancedParameter("ARCHIVE_BUFFER_SIZE"))
                                asd.WriteAdvancedParameter(deviceDoc, "ARCHIVE_BUFFER_SIZE", maxTrendLogEntrySize * tlLogBufferSize);

                            if (asd.ReadAdvancedParameter("ARCHIVE_BUFFER_SIZE") < asd.ReadAdvancedParameter("MAX_PROPERTY_ARRAYELEMENTS") * 40)
                                asd.WriteAdvancedParameter(deviceDoc, "ARCHIVE_BUFFER_SIZE", asd.ReadAdvancedParameter("MAX_PROPERTY_ARRAYELEMENTS") * 40);

                            if (asd.ReadAdvancedParameter("ARCHIVE_BUFFER_SIZE") < asd.ReadAdvancedParameter("LIST_ALLOC_MEM_BYTES"))
                                asd.WriteAdvancedParameter(deviceDoc, "ARCHIVE_BUFFER_SIZE", asd.ReadAdvancedParameter("LIST_ALLOC_MEM_BYTES"));

                            if (maxTlmRecordSize * tlmBufferSize > asd.ReadAdvancedParameter("ARCHIVE_BUFFER_SIZE"))
                                asd.WriteAdvancedParameter(deviceDoc, "ARCHIVE_BUFFER_SIZE", maxTlmRecordSize * tlmBufferSize);

                            if (376 * strViewSize > asd.ReadAdvancedParameter("ARCHIVE_BUFFER_SIZE"))
                                asd.WriteAdvancedParameter(deviceDoc, "ARCHIVE_BUFFER_SIZE", 376 * strViewSize);
                        }
                    }

                    if (BACnetExtension.IsClient(subDoc) && !optClientDis)
                    {
                        XmlDocument clientDoc = XmlHelper.ProduceExtensionXml(null, subItem as ITcSmExtensionOwner);
                        // A client that has its own CLIENTCUSTOMMODE set is left untouched: its
                        // COV limit, client mode, tick modulo and max-object check are all
                        // skipped.
                        if (!XmlHelper.ReadExtensionParaBool(clientDoc, "CLIENTCUSTOMMODE"))
                        {
                            if (XmlHelper.ExtensionParaExist(clientDoc, "PERSEC"))
                            {
                                uint persec = XmlHelper.ReadExtensionParaUInt(clientDoc, "PERSEC");

                                // With fewer than 200 updates per second, MAX_PARALLEL_COV_SUBS
                                // becomes persec / 10 + 1. For example, PERSEC 95 gives 9 + 1 =
                                // 10. It is written only when it differs from the current value.
                                // At 200 or more, the parameter is left as it is.
                                if (persec < 200)
                                {
                                    ulong pcovs = asd.ReadAdvancedParameter("MAX_PARALLEL_COV_SUBS");
                                    if (pcovs != persec / 10 + 1)
                                        asd.WriteAdvancedParameter(deviceDoc, "MAX_PARALLEL_COV_SUBS", persec / 10 + 1);
                                }
                            }

                            // Object-id and max-object checks are suppressed while the client mode
                            // and tick modulo are applied. They are turned back on before
                            // CheckAndIncrementMaxObjects runs for this client.
                            ExtensionCtrl.skipObjIdChecks = true;
                            ExtensionCtrl.skipMaxObjCheck = true;
                            ProcessDataWizardFunctions pdwf = new ProcessDataWizardFunctions(subItem);
                            if (!clientCustomMode)
                            {
                                pdwf.CalculateAndApplyClientMode(_ipSysMan, subItem);
                            }

                            if (_ipTreeItem.ChildCount < 8)
                            {
                                maxParallel = 0;
                            }

                            pdwf.OptimizeClientTickModulo(_ipSysMan, _ipTreeItem, ref maxParallel);

                            ExtensionCtrl.skipObjIdChecks = false;
                            ExtensionCtrl.skipMaxObjCheck = false;

                            XmlHelper.CheckAndIncrementMaxObjects(subItem);
                        }
                    }
                }

                // Picks the network adapter mode: MultiProtocol when Network reports MP mode,
                // otherwise QueueTask. When QueueTask is already set, CheckQueueTaskOid checks the
                // existing queue task instead.
                if (!expertMode)
                {
                    if (Network.IsMpMode(_ipTreeItem))
                    {
                        if (BACnetDeviceConfiguration.GetNetworkAdapterMode(_ipSysMan, deviceDoc) != BACnetDeviceConfiguration.NetworkAdapterMode.MultiProtocol)
                        {
                            BACnetDeviceConfiguration.SetNetworkAdapterMode(_ipSysMan, deviceDoc, BACnetDeviceConfiguration.NetworkAdapterMode.MultiProtocol);
                        }
                    }
                    else
                    {
                        if (BACnetDeviceConfiguration.GetNetworkAdapterMode(_ipSysMan, deviceDoc) != BACnetDeviceConfiguration.NetworkAdapterMode.QueueTask)
                        {
                            BACnetDeviceConfiguration.SetNetworkAdapterMode(_ipSysMan, deviceDoc, BACnetDeviceConfiguration.NetworkAdapterMode.QueueTask);
                        }
                        else
                        {
                            BACnetDeviceConfiguration.CheckQueueTaskOid(_ipSysMan, _ipTreeItem, deviceDoc);
                        }
                    }

                    // The target description is read over ADS from the current target net id. A
                    // null result skips all the model-specific adjustments.
                    string targetDescAsStr = AdsHelper.ReadTargetDesc(new AmsNetId(this._ipSysMan.GetTargetNetId()));

                    if (targetDescAsStr != null)
                    {
                        XmlDocument targetDesc = new XmlDocument();
                        targetDesc.LoadXml(targetDescAsStr);

                        if (targetDesc.SelectSingleNode(@"./TcTargetDesc/Hardware/Model") != null)
                        {
                            string model = targetDesc.SelectSingleNode(@"./TcTargetDesc/Hardware/Model").InnerText;

                            // Adjustments for this exact model. PROPOSED_WINDOW_SIZE is clamped to
                            // at most 4, with 0 also replaced by 4. The server's model name is
                            // fixed. Both queue sizes drop to 250 if either one is 1000. An
                            // installed OPC UA server triggers a prompt.
                            if (model == "CX8091")
                            {
                                ulong pws = asd.ReadAdvancedParameter("PROPOSED_WINDOW_SIZE");
                                if (pws == 0 || pws > 4)
                                    asd.WriteAdvancedParameter(deviceDoc, "PROPOSED_WINDOW_SIZE", 4);

                                // fix modelname
                                if (deviceItemToCheck != null)
                                {
                                    // The first child of the chosen server is treated as its
                                    // device property item. Its model name parameter is created if
                                    // missing and rewritten only when the text differs, so an
                                    // unchanged name causes no ConsumeParameters call. The field
                                    // doc is used for this XML.
                                    ITcSmTreeItem deviceProp = deviceItemToCheck.get_Child(1);
                                    if (deviceProp != null)
                                    {
                                        doc = BACnetExtension.GetXml(deviceProp);
                                        if (BACnetDescription.GetRevision(doc) > 6)
                                        {
                                            if (!XmlHelper.StringParameterExists(doc, "TcIoBACnetPropCfg_PropModelName"))
                                            {
                                                XmlHelper.AddParameterString(doc, "TcIoBACnetPropCfg_PropModelName", 0x030A0146);
                                            }
                                            if (BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ModelName) != "TwinCAT BACnet/IP - CX8091")
                                            {
                                                BACnetObjectConfiguration.WriteProperty<string>(doc, BACnetPropertyIdentifier.ModelName, "TwinCAT BACnet/IP - CX8091");
                                                XmlHelper.ConsumeParameters(deviceProp, doc);
                                            }
                                        }
                                    }
                                }

                                if (BACnetDeviceConfiguration.GetRecvQueueSize(deviceDoc) == 1000 || BACnetDeviceConfiguration.GetSendQueueSize(deviceDoc) == 1000)
                                {
                                    BACnetDeviceConfiguration.SetRecvQueueSize(deviceDoc, 250);
                                    BACnetDeviceConfiguration.SetSendQueueSize(deviceDoc, 250);
                                }

                                // The file helper's path mode is switched for this check and set
                                // back to 0x40000 on both exits from this block.
                                AdsFileHelper.pathMode = 0x10000;
                                if (AdsFileHelper.FileExits(new AmsNetId(this._ipSysMan.GetTargetNetId()), @"\Hard Disk\System\TcOpcUaSrv.exe"))
                                {
                                    // When the user answers Yes, the server executable is renamed
                                    // with a leading underscore on the target, and CheckConfig
                                    // returns false at once. Any changes made to deviceDoc up to
                                    // this point are then not consumed.
                                    if (MessageBox.Show("OPC Ua Server and BACnet should not run in parallel. Do you like to disable OPC Ua server? (A reboot is required to activate new settings.)", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    {
                                        AdsFileHelper.MoveFile(new AmsNetId(this._ipSysMan.GetTargetNetId()), @"\Hard Disk\System\TcOpcUaSrv.exe", @"\Hard Disk\System\_TcOpcUaSrv.exe");
                                        AdsFileHelper.pathMode = 0x40000;

                                        ExtHelper.EnableRecalc(_ipTreeItem);

                                        return false;
                                    }
                                }

                                AdsFileHelper.pathMode = 0x40000;
                            }

                            // Models whose string starts with this prefix only get their server's
                            // model name fixed, in the same way as above.
                            if (model.StartsWith("CX9020"))
                            {
                                if (deviceItemToCheck != null)
                                {
                                    ITcSmTreeItem deviceProp = deviceItemToCheck.get_Child(1);
                                    if (deviceProp != null)
                                    {
                                        doc = BACnetExtension.GetXml(deviceProp);
                                        if (BACnetDescription.GetRevision(doc) > 6)
                                        {
                                            if (!XmlHelper.StringParameterExists(doc, "TcIoBACnetPropCfg_PropModelName"))
                                            {
                                                XmlHelper.AddParameterString(doc, "TcIoBACnetPropCfg_PropModelName", 0x030A0146);
                                            }
                                            if (BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ModelName) != "TwinCAT BACnet/IP - CX9020")
                                            {
                                                BACnetObjectConfiguration.WriteProperty<string>(doc, BACnetPropertyIdentifier.ModelName, "TwinCAT BACnet/IP - CX9020");
                                                XmlHelper.ConsumeParameters(deviceProp, doc);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (deviceDocOriginal != deviceDoc.OuterXml)
                {
                    XmlHelper.ConsumeParameters(_ipTreeItem, deviceDoc);
                }
            }catch(Exception ex)
            {
            }

            ExtHelper.EnableRecalc(_ipTreeItem);
            return true;
        }
        /// <summary>
        /// Scratch XmlDocument shared by ScanClients, CheckConfig, AddBACnetClientTreeItem,
        /// CreateRemoteObj, StoreClientInfos and ScanAndAddObjects, each of which loads its own XML
        /// into it. When clients are scanned in parallel, ScanAndAddObjects is serialised by
        /// scanDocLock because of this shared field.
        /// </summary>
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

        #endregion

        public void Freshup() { }

        /// <summary>
        /// scanActive blocks a second ScanClients thread while one is running. m_bScanEx records
        /// whether the device stack supports the extended scan, which decides the extra grid
        /// columns and whether AddClients reloads devices.
        /// </summary>
        System.Timers.Timer scanTimer = new System.Timers.Timer();
        bool scanActive = false;
        bool m_bScanEx = false;

        private ClientScanDialog clientScanDiag;
        private List<ClientInfo> clients;
        private BACnetDeviceConnection m_devConn;

        /// <summary>
        /// Starts ScanClients on a new thread and returns at once, so bReloadRequired is always
        /// false. Nothing starts when there is no tree item or a scan is still active. The flag is
        /// cleared by ScanClients on every exit path.
        /// </summary>
        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            bReloadRequired = false;

            if (this._ipTreeItem != null && !scanActive)
            {
                scanActive = true;
                Thread t = new Thread(new ThreadStart(ScanClients));
                t.Start();
            }
        }

        /// <summary>
        /// Serialises a client configuration holding the IP, device id and ADS port 65534, and
        /// writes it through the shared stream to a fixed index group. It returns an empty string
        /// in every case.
        /// </summary>
        private string ReadClientName(int ip, int deviceId)
        {
            byte[] arrIn = Deserializer<TcIoBACnetClientCfg>.RawSerialize(new TcIoBACnetClientCfg { ipAddr = ip, bacNetId = deviceId, adsPort = 65534 });
            AdsBinaryWriter writer = new AdsBinaryWriter(this.adsStream);
            this.adsStream.Position = 0;
            writer.Write(arrIn);
            this.adsClient.Write(0x8000002C, 0, this.adsStream, 0, arrIn.Length);
            return "";
        }

        /// <summary>
        /// One row of scan results. cnt is the entry's index in the scan result array and is used
        /// as its grid row index. client stays null until AddClients creates a tree item for the
        /// entry.
        /// </summary>
        public struct ClientInfo
        {
            public ITcSmTreeItem client;
            public uint deviceId;
            public int ip;
            public string name;
            public BACnetScanResult scanEntry;
            public ushort adsPort;
            public uint cnt;

            /// <summary>
            /// Builds the address from the bytes of ip in reverse order. On a little-endian host
            /// this puts the most significant byte of the int first, so the value is read as a
            /// network-order IPv4 address.
            /// </summary>
            public System.Net.IPAddress GetIpAddress()
            {
                System.Net.IPAddress ipAddr = new System.Net.IPAddress(new byte[] { BitConverter.GetBytes(ip)[3], BitConverter.GetBytes(ip)[2], BitConverter.GetBytes(ip)[1], BitConverter.GetBytes(ip)[0] });
                return ipAddr;
            }
        }

        /// <summary>
        /// Creates the dialog if there is none or it was disposed, and sets the progress bar to
        /// count 50 ms steps. The local-scan checkbox is pre-checked only on the first round of a
        /// scan, and only for MS/TP or routing devices, so a choice made before a Retry is kept.
        /// </summary>
        void InitScanDialog(bool bFirstInit)
        {
            if (clientScanDiag == null || clientScanDiag.IsDisposed)
            {
                clientScanDiag = new ClientScanDialog();
                clientScanDiag.Location = new Point(100, 100);
            }

            clientScanDiag.clientGroupBox.Text = "Select Clients";
            clientScanDiag.SuspendLayout();
            clientScanDiag.progressBar.Minimum = 1;
            clientScanDiag.progressBar.Maximum = clientScanDiag.Get50msSteps();
            clientScanDiag.progressBar.Step = 1;

            if (m_bIsMsTpDevice || m_bIsRoutingEnabled)
            {
                if (bFirstInit)
                {
                    clientScanDiag.localScanCheckbox.Checked = true;
                }
            }

            clientScanDiag.Show();

            clientScanDiag.ResumeLayout();
        }

        /// <summary>
        /// Asks the user whether to reload the configuration. Returns true only after ReloadDevices
        /// has been called because the user said Yes.
        /// </summary>
        private bool CheckLoadConfiguration()
        {
            TCMESSAGEBOX_RESULT res = this._extOwner.TcMessageBox("No BACnet device loaded. Reload configuration ?", TCMESSAGEBOX_TYPE.TCMESSAGEBOX_TYPE_YESNO);
        
            if (res == TCMESSAGEBOX_RESULT.TCMESSAGEBOX_RESULT_YES)
            {
                ExtHelper.ReloadDevices(this._ipSysMan);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Number of selected rows, stored when the user confirms with OK.
        /// </summary>
        int nrOfSelectedClients = 0;

        /// <summary>
        /// Worker-thread body of ScanDevices. Each round of the loop starts a scan on the device,
        /// waits for the scan time, reads the results into the dialog grid and shows the dialog
        /// modally. OK hands the selection to AddClients, Retry runs another round, and any other
        /// result ends the scan. scanActive is cleared on every exit path.
        /// </summary>
        private void ScanClients()
        {
            uint netNumber = 0;
            bool createClients = true;
            ThreadStart addClientsThreadStart = null;
            // The connection is opened when the client is not connected: at the first scan and
            // after a scan that added no clients, which replaced the client. Other scans reuse the
            // open client together with the reader created here.
            if (!adsClient.IsConnected)
            {
                string deviceXml = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(deviceXml);

                netNumber = BACnetDeviceConfiguration.GetNetworkNumber(doc);

                try
                {
                    // A failed connect prompts for a reload. Yes continues to the connection check
                    // below, and No ends the scan.
                    adsClient.Connect(this.m_AmsNetId, 0xFFFF);
                }catch(Exception ex)
                {
                    TCMESSAGEBOX_RESULT res = this._extOwner.TcMessageBox("No BACnet device loaded. Reload configuration ?", TCMESSAGEBOX_TYPE.TCMESSAGEBOX_TYPE_YESNO);

                    if (res == TCMESSAGEBOX_RESULT.TCMESSAGEBOX_RESULT_YES)
                    {
                        ExtHelper.ReloadDevices(this._ipSysMan);
                    }
                    else
                    {
                        scanActive = false;
                        return;
                    }
                }

                adsClient.Timeout = BACnetDefinitions.Const.AdsTimeOut; //ms

                adsReader = new AdsBinaryReader(adsStream);
            }

            // Ends the scan when the connect or the reload still did not produce a connection.
            if (!adsClient.IsConnected)
            {
                scanActive = false;
                return;
            }

            List<String> existingClients = new List<string>();

            bStopScanDiag = false;
            bool bFirstInit = true;
            while (!bStopScanDiag)
            {
                // A new device connection is created on each round. It is kept in m_devConn so
                // that ScanAndAddObjects can look up a client's ADS port by its BACnet id.
                m_devConn = new BACnetDeviceConnection(adsClient);

                m_bScanEx = m_devConn.IsStackVersionGreater("2.2.0.0");

                InitScanDialog(bFirstInit);
                bFirstInit = false;

                if (!m_bScanEx)
                {
                    clientScanDiag.RemoveExtendetCols();
                }

                try
                {
                    // Starts the scan. With the extended scan and a non-empty dialog
                    // configuration, the configuration is written to the index group. Otherwise a
                    // read on the same group starts the default scan.
                    if (m_bScanEx)
                    {
                        if (clientScanDiag.UseScanEx())
                        {
                            AdsBinaryWriter writer = new AdsBinaryWriter(this.adsStream);
                            this.adsStream.Position = 0;
                            int cfgLen = clientScanDiag.GetExScanCfg(writer);

                            if (cfgLen > 0)
                            {
                                adsClient.Write(0x80000006, 0, adsStream, 0, cfgLen);
                            }
                            else
                            {
                                adsClient.Read(0x80000006, 0, adsStream);
                            }
                        }
                        else
                        {
                            adsClient.Read(0x80000006, 0, adsStream);
                        }
                    }
                    else
                    {
                        adsClient.Read(0x80000006, 0, adsStream);
                    }
                }
                catch (Exception)
                {
                    // After a failure, the start is retried once, but only if the user chose to
                    // reload. A second failure, or a No, ends the scan.
                    if (CheckLoadConfiguration())
                    {
                        try
                        {
                            if (m_bScanEx)
                            {
                                if (clientScanDiag.UseScanEx())
                                {
                                    AdsBinaryWriter writer = new AdsBinaryWriter(this.adsStream);
                                    this.adsStream.Position = 0;
                                    int cfgLen = clientScanDiag.GetExScanCfg(writer);

                                    if (cfgLen > 0)
                                    {
                                        adsClient.Write(0x80000006, 0, adsStream, 0, cfgLen);
                                    }
                                    else
                                    {
                                        adsClient.Read(0x80000006, 0, adsStream);
                                    }
                                }
                                else
                                {
                                    adsClient.Read(0x80000006, 0, adsStream);
                                }
                            }
                            else
                            {
                                adsClient.Read(0x80000006, 0, adsStream);
                            }
                        }
                        catch (Exception)
                        {
                            scanActive = false;
                            return;
                        }
                    }
                    else
                    {
                        scanActive = false;
                        return;
                    }
                }

                uint cycle = 0;

                // BACnet ids of clients already under the device, kept as strings. Rows that match
                // one of them are locked as checked further down.
                existingClients = new List<string>();
                string deviceXmlString = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(deviceXmlString);

                for (int i = 0; i < _ipTreeItem.ChildCount; i++)
                {
                    string childString = _ipTreeItem.get_Child(i + 1).ProduceXml(false);
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(childString);

                    if (BACnetExtension.IsClient(xml))
                    {
                        int bacNetId = XmlHelper.ReadParameterValueInt32(xml, "BACnetClientConfiguration.bacNetId");
                        string bacNetIdStr = bacNetId.ToString();

                        existingClients.Add(bacNetIdStr);
                    }
                }

                clientScanDiag.Update();
                clientScanDiag.Refresh();

                // wait until scan time is finished
                while (cycle < (uint)clientScanDiag.Get50msSteps() && (clientScanDiag.DialogResult != System.Windows.Forms.DialogResult.Cancel))
                {
                    cycle++;
                    clientScanDiag.progressBar.PerformStep();
                    Thread.Sleep(50);
                }

                try
                {
                    // Reads one index group, then reads the result array from another into the
                    // stream at position 0. The reader then takes exactly readLen bytes from the
                    // start of the stream.
                    adsClient.Read(0x80000008, 0, adsStream);
                    adsStream.Position = 0;
                    int readLen = adsClient.Read(0x80000007, 0xFFFFFFFF, adsStream);

                    BACnetScanResult[] vals = (BACnetScanResult[])Deserializer<BACnetScanResult>.RawDeserializeArray(adsReader.ReadBytes(readLen));

                    uint nrOfEntries = (uint)vals.Length;

                    clients = new List<ClientInfo>();
                    for (uint i = 0; i < nrOfEntries; i++)
                    {
                        try
                        {
                            ClientInfo newInfo = default(ClientInfo);
                            newInfo.client = null;
                            newInfo.deviceId = vals[i].deviceObjIdentifier.GetInstanceId();
                            newInfo.ip = vals[i].ipAddress;
                            newInfo.scanEntry = vals[i];
                            // The array index becomes the row index used by
                            // UpdateExtendetScanProperties. It matches because rows are added in
                            // this order to a grid that is empty at that point.
                            newInfo.cnt = i;
                            clients.Add(newInfo);
                        }
                        catch (Exception ex) { }
                    }

                    clientScanDiag.SuspendLayout();

                    foreach (ClientInfo cEl in clients)
                    {
                        ClientInfo client = cEl;
                        System.Net.IPAddress ipAddr = client.GetIpAddress();

                        string tooltip = "";
                        tooltip += "Device:\t\t" + client.scanEntry.deviceObjIdentifier.GetInstanceId().ToString() + "\n";
                        tooltip += "IP Address:\t" + ipAddr.ToString() + "\n";
                        tooltip += "UDP Port:\t" + (client.scanEntry.udpPort).ToString() + "\n";
                        tooltip += "MAC Address:\t" + client.scanEntry.ethernetMacAddr.ToString() + "\n";
                        if (client.scanEntry.netAddress.network_number > 0)
                            tooltip += "Net Address:\t" + ExtensionHelper.StructParser.StructToString(typeof(BACnetAddress), client.scanEntry.netAddress) + "\n";
                        tooltip += "Vendor-ID:\t" + client.scanEntry.vendorId.ToString();

                        // A device reported without a network number gets the local network number
                        // read at connect time. A result of 0 leaves the network cell empty.
                        uint netNr = client.scanEntry.netAddress.network_number;
                        if (netNr == 0)
                        {
                            netNr = netNumber;
                        }

                        string netNrStr = (netNr > 0) ? netNr.ToString() : "";
                        // For MS/TP, only the low byte of ipAddress is shown as the station
                        // address. For example, 0x2A gives "MS/TP: 42". Otherwise the text is
                        // "<ip>:<udp port>". A non-empty network address replaces either form.
                        string addrStr = (this.m_bIsMsTpDevice) ? "MS/TP: " + (client.scanEntry.ipAddress & 0xFF).ToString() : ipAddr.ToString() + ":" + client.scanEntry.udpPort;
                        string macAddr = (!client.scanEntry.netAddress.IsEmpty()) ? client.scanEntry.netAddress.PrintAddress() : addrStr;

                        if (m_bScanEx)
                        {
                            // The extended scan adds six empty cells. The background threads later
                            // fill them from column 4 onwards.
                            clientScanDiag.clientScanDataGrid.Rows.Add(new object[] {
                                    true, 
                                    (netNrStr),
                                    client.deviceId,
                                    (macAddr),"","","","","",""});
                        }
                        else
                        {
                            clientScanDiag.clientScanDataGrid.Rows.Add(new object[] {
                                    true, 
                                    (netNrStr),
                                    client.deviceId,
                                    (macAddr)});
                        }

                        clientScanDiag.clientScanDataGrid[2, clientScanDiag.clientScanDataGrid.Rows.Count - 1].ToolTipText = tooltip;
                        // Column 2 carries the ClientInfo in its Tag, which the dialog can read
                        // back for the selected rows.
                        clientScanDiag.clientScanDataGrid[2, clientScanDiag.clientScanDataGrid.Rows.Count - 1].Tag = client;

                        // Devices that already exist stay checked and cannot be unchecked.
                        if (existingClients.Contains(client.scanEntry.deviceObjIdentifier.GetInstanceId().ToString()))
                        {
                            clientScanDiag.clientScanDataGrid[0, clientScanDiag.clientScanDataGrid.Rows.Count - 1].Value = true;
                            clientScanDiag.clientScanDataGrid[0, clientScanDiag.clientScanDataGrid.Rows.Count - 1].ReadOnly = true;

                            clientScanDiag.MarkRowDisabled(clientScanDiag.clientScanDataGrid.Rows.Count - 1);
                        }
                    }
                    clientScanDiag.clientGroupBox.Text = "Select Clients - Found " + clients.Count.ToString() + " devices";

                    if (m_bScanEx)
                    {
                        UpdateExtendetScanProperties(m_devConn);
                    }

                    clientScanDiag.clients = clients;
                    clientScanDiag.ResumeLayout();
                    clientScanDiag.Visible = false;
                    clientScanDiag.ShowDialog();
                   
                    if (clientScanDiag.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        // AddClients runs on its own thread while the dialog is shown modally a
                        // second time with its controls disabled. AddClients closes the dialog
                        // when it is done. createClients is set to false so that the open ADS
                        // client is kept for the worker threads.
                        if (addClientsThreadStart == null)
                            addClientsThreadStart = new ThreadStart(AddClients);

                        Thread addClientThread = new Thread(addClientsThreadStart);
                        nrOfSelectedClients = (int)clientScanDiag.GetNrOfSelectedClients();

                        addClientThread.Start();

                        clientScanDiag.rescan.Enabled = false;
                        clientScanDiag.addClientsButton.Enabled = false;
                        clientScanDiag.clientScanDataGrid.Enabled = false;
                        clientScanDiag.timeoutCfgBox.Enabled = false;

                        clientScanDiag.ShowDialog();

                        bStopScanDiag = true;
                        createClients = false;
                    }
                    else if (clientScanDiag.DialogResult == System.Windows.Forms.DialogResult.Retry)
                    {
                        // Resets the progress bar and clears the grid for another scan round with
                        // the same dialog.
                        clientScanDiag.progressBar.Minimum = 1;
                        clientScanDiag.progressBar.Maximum = clientScanDiag.Get50msSteps();
                        clientScanDiag.progressBar.Step = 1;
                        clientScanDiag.clientScanDataGrid.Rows.Clear();
                        clientScanDiag.progressBar.Value = 1;
                        clientScanDiag.Show();
                    }
                    else
                        bStopScanDiag = true;
                }
                catch (Exception ex)
                {
                    bStopScanDiag = true;
                    MessageBox.Show("Error during Scan : " + ex.Message);
                }
            }
            try
            {
                if (clientScanDiag != null)
                {
                    clientScanDiag.Dispose();
                }

                // The ADS client is disposed and replaced only when no clients were added. On the
                // add path, the connection stays open for use by the worker threads.
                if (createClients == true)
                {
                    this.adsClient.Dispose();
                    this.adsClient = new TcAdsClient();
                }
            }
            catch (Exception ex)
            {
            }

            scanActive = false;
        }

        bool bStopScanDiag = false;
        /// <summary>
        /// Serialises ScanAndAddObjects across the parallel client threads in AddClients, because
        /// those scans share the doc field and the connection state.
        /// </summary>
        private readonly object scanDocLock = new object();

        /// <summary>
        /// Starts one thread per scanned device to fill the extended grid columns. Each thread asks
        /// the device connection to create a client, then tries up to 20 times, 500 ms apart, to
        /// connect to that client's ADS port, and stops early once bStopScanDiag is set. Six Device
        /// properties are read, and the cells are written on the UI thread through BeginInvoke.
        /// Errors in a thread are swallowed, so its cells stay empty.
        /// </summary>
        private void UpdateExtendetScanProperties(BACnetDeviceConnection devConn)
        {
            try
            {
                ClientScanDialog scanDiag = clientScanDiag;
                foreach (ClientInfo client in clients)
                {
                    try
                    {
                        ClientInfo cInfo = client;
                        Thread initThread = new Thread(new ThreadStart(() =>
                        {
                            try
                            {
                                devConn.CreateClient(cInfo.deviceId);
                                Thread.Sleep(300);

                                int tryCnt = 20;
                                BacnetClientConnection clientConn = null;
                                while (clientConn == null && tryCnt-- > 0 && bStopScanDiag == false)
                                {
                                    try
                                    {
                                        clientConn = new BacnetClientConnection(devConn.GetNetId(), (int)devConn.GetAdsPortByBACnetId(cInfo.deviceId));
                                    }
                                    catch (Exception ex)
                                    {
                                        Thread.Sleep(500);
                                    }
                                }

                                if (clientConn != null)
                                {
                                    try
                                    {
                                        ReadPropertyMultipleResult[] rpmRes = clientConn.ReadMultipleProperties(new BACnetObjectIdentifier(BACnetObjectType.Device, cInfo.deviceId), new BACnetPropertyIdentifier[]{
                                                        BACnetPropertyIdentifier.ObjectName,
                                                        BACnetPropertyIdentifier.Description,
                                                        BACnetPropertyIdentifier.Location,
                                                        BACnetPropertyIdentifier.FirmwareRevision,
                                                        BACnetPropertyIdentifier.VendorName,
                                                        BACnetPropertyIdentifier.ProtocolRevision
                                                        }, true);

                                        clientConn.Dispose();

                                        // Result i goes to column i + 4 of the row at cInfo.cnt.
                                        // No cell is written once the scan dialog is stopping.
                                        scanDiag.BeginInvoke(new MethodInvoker(delegate
                                        {
                                            for (int i = 0; i < rpmRes.Length; i++)
                                            {
                                                if (bStopScanDiag == false)
                                                {
                                                    if (i < scanDiag.clientScanDataGrid.ColumnCount)
                                                        scanDiag.clientScanDataGrid[i + 4, (int)cInfo.cnt].Value = rpmRes[i].GetPropertyText();
                                                }
                                            }
                                        }));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                        initThread.Start();
                        Thread.Sleep(1);
                    }
                    catch (Exception ex) { }
                }
            }
            catch (Exception ex2)
            {
            }
        }

        /// <summary>
        /// Runs on its own thread after OK. It first creates a tree item for every selected row and
        /// stores it in clients[i]. It then scans the objects of each new client, either one after
        /// another or on one thread per client. Without the extended scan, devices are reloaded and
        /// it waits 1 s before any object scan.
        /// </summary>
        private void AddClients()
        {
            bool createdClient = false;
            Thread.Sleep(50);
            try
            {
                int createClientCnt = 0;
                int nSelectedClients = 0;

                // Counted first so that the progress bar and the "(n/total)" text know the total
                // before any item is created.
                for (int i = 0; i < clients.Count; i++)
                {
                    if (clientScanDiag.IsClientToAdd(i))
                    {
                        nSelectedClients++;
                    }
                }

                InitClientDiagProgressBar(nSelectedClients);

                for (int i = 0; i < clients.Count; i++)
                {

                    if (clientScanDiag.IsClientToAdd(i))
                    {
                        createClientCnt++;
                        clientScanDiag.SetNewProgressText("Create client (" + createClientCnt.ToString() + "/" + nSelectedClients.ToString() + ")");

                        ClientInfo selClientInfo = clientScanDiag.GetRowClientInfo(i);
                        selClientInfo.client = AddBACnetClientTreeItem(selClientInfo.ip, selClientInfo.deviceId, selClientInfo);
                        clients[i] = selClientInfo;
                        createdClient = true;

                        clientScanDiag.Invoke(new MethodInvoker(() => { clientScanDiag.progressBar.PerformStep(); }));
                    }
                }

                if (createdClient == true)
                {
                    if (m_bScanEx == false)
                    {
                        ExtHelper.ReloadDevices(this._ipSysMan);
                        System.Threading.Thread.Sleep(1000);
                    }

                    bool parallel = clientScanDiag.GetParallelMode();

                    // Sequential mode: each client is scanned with the checks enabled, the dialog
                    // is then closed, and the devices are reloaded.
                    if (parallel == false)
                    {
                        createClientCnt = 0;
                        for (int i = 0; i < clients.Count; i++)
                        {
                            if (clients[i].client != null)
                            {
                                createClientCnt++;
                                clientScanDiag.SetNewProgressText("Add clients " + createClientCnt.ToString() + "/" + nSelectedClients.ToString());

                                ScanAndAddObjects(clients[i].client, _ipSysMan, true, true, false);
                            }
                        }

                        if (!clientScanDiag.IsDisposed)
                        {
                            clientScanDiag.Invoke(new MethodInvoker(clientScanDiag.Close));
                        }

                        ExtHelper.ReloadDevices(this._ipSysMan);
                    }
                    else
                    {
                        createClientCnt = 0;
                        int nActiveClientScans = nSelectedClients;

                        // Parallel mode gives each client two progress steps, one when its thread
                        // starts and one when it ends. For example, 3 clients give a maximum of 6.
                        InitClientDiagProgressBar(nSelectedClients * 2);
                        clientScanDiag.SetNewProgressText("Add clients objects: " + (nSelectedClients - nActiveClientScans).ToString() + "/" + nSelectedClients + " complete.");

                        ClientScanDialog _clientScanDiag = clientScanDiag;

                        // Clearing the field makes ScanAndAddObjects, InitClientDiagProgressBar
                        // and PerformProgressBarStep skip the dialog, because they all test
                        // clientScanDiag for null. The dialog is reached only through the local
                        // copy. The max-object check stays off for the whole batch.
                        clientScanDiag = null;
                        ExtensionCtrl.skipMaxObjCheck = true;

                        for (int i = 0; i < clients.Count; i++)
                        {
                            if (clients[i].client != null)
                            {
                                createClientCnt++;
                                ITcSmTreeItem clientItem = clients[i].client;

                                new Thread(new ThreadStart(() =>
                                {
                                    try
                                    {
                                        if (_clientScanDiag != null && !_clientScanDiag.IsDisposed)
                                        {
                                            _clientScanDiag.Invoke(new MethodInvoker(() =>
                                            {
                                                try
                                                {
                                                    _clientScanDiag.progressBar.PerformStep();
                                                }
                                                catch (Exception ex3)
                                                {
                                                }
                                            }));
                                        }

                                        // Only one client scan runs at a time, even though each
                                        // client has its own thread.
                                        lock (scanDocLock)
                                        {
                                            ScanAndAddObjects(clientItem, _ipSysMan, true, true, true);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    try
                                    {
                                        // Whichever thread brings the counter to zero finishes the
                                        // batch. It turns the max-object check back on, runs it
                                        // for its own client item, closes the dialog and, without
                                        // the extended scan, reloads the devices.
                                        int remainingScans = Interlocked.Decrement(ref nActiveClientScans);

                                        if (_clientScanDiag != null && !_clientScanDiag.IsDisposed)
                                        {
                                            _clientScanDiag.Invoke(new MethodInvoker(() =>
                                            {


                                                try
                                                {
                                                    _clientScanDiag.progressBar.PerformStep();
                                                }
                                                catch (Exception ex3)
                                                {
                                                }

                                            }));

                                            _clientScanDiag.SetNewProgressText("Add clients objects: " + (nSelectedClients - nActiveClientScans).ToString() + "/" + nSelectedClients + " complete.");
                                        }

                        if (remainingScans == 0)
                        {
                            ExtensionCtrl.skipMaxObjCheck = false;
                            XmlHelper.CheckAndIncrementMaxObjects(clientItem);

                            if (_clientScanDiag != null && !_clientScanDiag.IsDisposed)
                            {
                                _clientScanDiag.Invoke(new MethodInvoker(_clientScanDiag.Close));
                            }

                            if (m_bScanEx == false)
                            {
                                ExtHelper.ReloadDevices(this._ipSysMan);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                    }
                })).Start();

                                // Staggers the thread starts by 100 ms.
                                Thread.Sleep(100);

                            }
                        }
                    }
                }
            }
            catch (Exception ex){
                // On a failure the dialog is closed, if the field still holds it.
                if (clientScanDiag != null && !clientScanDiag.IsDisposed)
                {
                    clientScanDiag.Invoke(new MethodInvoker(clientScanDiag.Close));
                }

            }
        }

        /// <summary>
        /// Adds a "BACnet Client" child of item type 48 under the device, using the
        /// revision-specific class id. The scanned IP, device id and UDP port are written to it,
        /// and the port parameter is created first if missing. The client's first child then gets
        /// the object identifier 0x2000000 + devId, for example 0x20004D2 for device 1234. That
        /// value is written only when it differs.
        /// </summary>
        private ITcSmTreeItem AddBACnetClientTreeItem(int ipAddr, uint devId, ClientInfo cInfo)
        { 
            // copy device-client-object
            ITcSmTreeItem cCltDevItem = _ipTreeItem.CreateChild("BACnet Client", 48, "", XmlHelper.GetRevCLSID(_ipTreeItem, 0x03060120));
            string cCltDevXml = cCltDevItem.ProduceXml(true);
            doc.LoadXml(cCltDevXml);

            XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.ipAddr", ipAddr);
            XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", devId);

            if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetUdpPort"))
            {
                XmlHelper.AddParameterWord(doc, "TcIoBACnetUdpPort", XmlHelper.GetRevCLSID(doc, 0x03060022));
            }

            XmlHelper.WriteParameterValue(doc, "TcIoBACnetUdpPort", cInfo.scanEntry.udpPort);

            XmlHelper.ConsumeParameterValues(cCltDevItem, doc);

            ITcSmTreeItem cCltPropItem = cCltDevItem.get_Child(1);
            doc.LoadXml(cCltPropItem.ProduceXml(false));
            uint clientObjIdValue = 0x2000000 + devId;

            if (XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier") != clientObjIdValue)
            {
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", clientObjIdValue);
                XmlHelper.ConsumeParameterValues(cCltPropItem, doc);
            }

            return cCltDevItem;
        }

        /// <summary>
        /// Stores the length in objListLen, then sets up the bar on the UI thread through Invoke.
        /// When there is no dialog, only the field is updated.
        /// </summary>
        private void InitClientDiagProgressBar(int objListLen)
        { 
            this.objListLen = objListLen;
			if (clientScanDiag != null) 
				clientScanDiag.Invoke(new MethodInvoker(SetClientDiagProgessBar));
        }

        /// <summary>
        /// Splits the identifier into the upper bits (type) and the low 22 bits (instance). For
        /// example, 0x00800005 gives type 2 and instance 5. A type supported by the current
        /// revision gets its own class id, any other type gets the generic class. A class id of 0
        /// creates nothing and returns null. createdObjs.Add throws if objId was already added.
        /// </summary>
        private ITcSmTreeItem CreateRemoteObj(BACnetObjectIdentifier objId, ITcSmTreeItem parentItem, Dictionary<BACnetObjectIdentifier, ITcSmTreeItem> createdObjs)
        {
            uint typeValue = objId.objId >> 22;
            uint instanceValue = objId.objId & 0x3FFFFF;

            uint objClsId = 0;
            if (BACnetDescription.IsObjTypeSupportedByRev(objId.GetObjType()))
            {
                objClsId = XmlHelper.GetRevCLSID(doc, (0x03060300 + typeValue));
            }
            else
            {
                objClsId = XmlHelper.GetRevCLSID(doc, 0x0306FFFF);
            }

            if (objClsId != 0)
            {
				// The child is named "<type>_<instance>", for example "2_5". ScanAndAddObjects
				// later renames it from the remote object name.
				string name = typeValue.ToString() + "_" + instanceValue.ToString();
				ITcSmTreeItem newObj = parentItem.CreateChild(name, 48, "", objClsId);
				string objXml = newObj.ProduceXml(true);
				doc.LoadXml(objXml);
				// Writes the identifier rebuilt from its two parts, which is the same value as
				// objId.objId.
				XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", ((typeValue << 22) + instanceValue).ToString());

                // Only the generic class needs the object type stored separately. The class id is
                // looked up again here from the new object's XML, now loaded in doc.
                if (objClsId == XmlHelper.GetRevCLSID(doc, 0x0306FFFF))
                {
                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", typeValue.ToString());
                }
                    

				XmlHelper.ConsumeParameterValues(newObj, doc);

				PerformProgressBarStep();

				createdObjs.Add(objId, newObj);
				return newObj;
            }
            return null;
        }

        /// <summary>
        /// Follows path through the tree of existing items, one node per level. A level that is
        /// missing means the object cannot exist yet, so it is created under parent. Each matched
        /// path node, and the object itself when found, goes into usedObjs, so that stale items can
        /// be removed later. Found objects return their existing item, and missing ones are
        /// created.
        /// </summary>
        private ITcSmTreeItem GetOrCreateRemoteObj(TreeItemHelper treeHelper, BACnetObjectIdentifier objId, List<BACnetDeviceExtension.StructViewNode> path, ITcSmTreeItem parent, List<BACnetObjectIdentifier> usedObjs, Dictionary<BACnetObjectIdentifier, ITcSmTreeItem> createdObjs)
        {
            int cnt = 0;
            TreeItemHelper.TreeLeaf pathLeaf = treeHelper.m_treeRoot;
            while (cnt < path.Count)
            {
                pathLeaf = pathLeaf.GetSubLeaf(path[cnt].objId);
                if (pathLeaf == null)
                {
                    return CreateRemoteObj(objId, parent, createdObjs);
                }

                usedObjs.Add(pathLeaf.obj.objId);
                cnt++;
            }

            if (pathLeaf.IsSubObj(objId))
            {
                usedObjs.Add(objId);
                return pathLeaf.GetSubObj(objId).ipItem;
            }
            else
            {
                return CreateRemoteObj(objId, parent, createdObjs);
            }
        }

        /// <summary>
        /// Depth-first walk of the view tree. Each child is found or created under parent, then its
        /// own children are processed under it. Each level gets a copy of path, so siblings never
        /// see each other's entries.
        /// </summary>
        private void CreateObjNodes(TreeItemHelper treeHelper, ITcSmTreeItem parent, StructViewNode node, List<StructViewNode> path, List<BACnetObjectIdentifier> usedObjs, Dictionary<BACnetObjectIdentifier, ITcSmTreeItem> createdObjs)
        {
            foreach (KeyValuePair<BACnetObjectIdentifier, StructViewNode> subNode in node.objs)
            {
                ITcSmTreeItem newParent = GetOrCreateRemoteObj(treeHelper, subNode.Key, path, parent, usedObjs, createdObjs);
                List<StructViewNode> newPath = new List<StructViewNode>(path);
                newPath.Add(subNode.Value);
                CreateObjNodes(treeHelper, newParent, subNode.Value, newPath, usedObjs, createdObjs);
            }
        }

        /// <summary>
        /// Depth-first search of the whole subtree, comparing the raw identifier value. Returns the
        /// first node whose key matches, or null.
        /// </summary>
        private StructViewNode GetSubNode(StructViewNode node, BACnetObjectIdentifier objId)
        {
            foreach (KeyValuePair<BACnetObjectIdentifier, StructViewNode> subNode in node.objs)
            {
                if (subNode.Key.objId == objId.objId)
                    return subNode.Value;
                StructViewNode structViewNode = GetSubNode(subNode.Value, objId);
                if (structViewNode != null)
                    return structViewNode;
            }
            return null;
        }

        /// <summary>
        /// Node of the object hierarchy built in ScanAndAddObjects, with child nodes keyed by
        /// identifier. nodeName is set only for groups made from dotted object names, and those are
        /// the only nodes that GetChildByName can match.
        /// </summary>
        public class StructViewNode
        {
            public BACnetObjectIdentifier objId;
            public string nodeName;
            public Dictionary<BACnetObjectIdentifier, StructViewNode> objs = new Dictionary<BACnetObjectIdentifier, StructViewNode>();
            public StructViewNode(BACnetObjectIdentifier objId)
            {
                this.objId = objId;
            }
            public StructViewNode(BACnetObjectIdentifier objId, string nodeName)
            {
                this.objId = objId;
                this.nodeName = nodeName;
            }
            public StructViewNode()
            {
            }

            /// <summary>
            /// Linear search over the direct children. Returns the first one with this name, or
            /// null.
            /// </summary>
            public StructViewNode GetChildByName(string nodeName)
            {
                foreach (StructViewNode node in objs.Values)
                {
                    if (node.nodeName == nodeName)
                        return node;
                }

                return null;
            }
        }

        /// <summary>
        /// Stores the remote device's vendor, protocol revision and supported object types and
        /// services in the client's extension XML. SUPPRP is always true. SUPPRPM, SUPPCOV and
        /// SUPPCOVP each follow one bit of the services bit field. Finally the field doc is
        /// reloaded from the client, so that later steps of ScanAndAddObjects work on the updated
        /// XML.
        /// </summary>
        public void StoreClientInfos(ITcSmTreeItem clientItem, BacnetClientConnection conn, uint vendorId, uint revision)
        {
            XmlDocument clientDoc = XmlHelper.ProduceExtensionXml(null, clientItem as ITcSmExtensionOwner);

            XmlHelper.WriteExtensionPara(clientDoc, "VENDORID", vendorId);
            XmlHelper.WriteExtensionPara(clientDoc, "REVISION", revision);

            byte[] supp_objs = conn.ReadProperty<byte[]>(conn.GetDeviceObjId(), BACnetPropertyIdentifier.ProtocolObjectTypesSupported);
            XmlHelper.WriteExtensionPara(clientDoc, "SUPPOBJS", supp_objs);

            byte[] supp_svrs = conn.ReadProperty<byte[]>(conn.GetDeviceObjId(), BACnetPropertyIdentifier.ProtocolServicesSupported);
            XmlHelper.WriteExtensionPara(clientDoc, "SUPPSVRS", supp_svrs);

            XmlHelper.WriteExtensionPara(clientDoc, "SUPPRP", true);

            if (ExtensionHelper.BitFieldHelper.IsBitFieldBitSet(supp_svrs, (byte)BACnetServicesSupported.SuppReadPropertyMultiple))
            {
                XmlHelper.WriteExtensionPara(clientDoc, "SUPPRPM", true);
            }
            else
            {
                XmlHelper.WriteExtensionPara(clientDoc, "SUPPRPM", false);
            }

            if (ExtensionHelper.BitFieldHelper.IsBitFieldBitSet(supp_svrs, (byte)BACnetServicesSupported.SuppSubscribeCOV))
            {
                XmlHelper.WriteExtensionPara(clientDoc, "SUPPCOV", true);
            }
            else
            {
                XmlHelper.WriteExtensionPara(clientDoc, "SUPPCOV", false);
            }

            if (ExtensionHelper.BitFieldHelper.IsBitFieldBitSet(supp_svrs, (byte)BACnetServicesSupported.SuppSubscribeCOVProperty))
            {
                XmlHelper.WriteExtensionPara(clientDoc, "SUPPCOVP", true);
            }
            else
            {
                XmlHelper.WriteExtensionPara(clientDoc, "SUPPCOVP", false);
            }

            XmlHelper.ConsumeExtensionXml(null, clientItem as ITcSmExtensionOwner, clientDoc);

            doc = BACnetExtension.GetXml(clientItem);
        }

        /// <summary>
        /// Reads FIXEDCLIENTS from the extension XML of the device that owns the client. When it is
        /// set, ScanAndAddObjects leaves the object items unchanged.
        /// </summary>
        private bool IsFixedClient(ITcSmTreeItem clientItem)
        {
            ITcSmTreeItem parentItem = BACnetExtension.GetDeviceTreeItem(clientItem);
            XmlDocument parentDoc = XmlHelper.ProduceExtensionXml(null, parentItem as ITcSmExtensionOwner);
            return XmlHelper.ReadExtensionParaBool(parentDoc, "FIXEDCLIENTS");
        }
       
		/// <summary>
		/// Mirrors a remote device's objects under clientItem. It connects, optionally renames the
		/// client, reads the object list and names, and offers to fix identifiers that changed. It
		/// then builds a hierarchy, creates missing items, deletes items no longer present and
		/// renames everything. Remote reads retry up to 10 times, 200 ms apart, on one specific ADS
		/// error; any other error ends that step. With bSkipChecks false, the max-object check is
		/// suppressed during creation and runs in finally.
		/// </summary>
		public void ScanAndAddObjects(ITcSmTreeItem clientItem, ITcSysManager2 ipSysMan, bool bUpdateClientName, bool bNewClient, bool bSkipChecks)
        {
            int tryCount = 10;
            bool fixedClients = false;
            // New clients are never treated as fixed, so their objects are always created.
            if (!bNewClient)
            {
                fixedClients = IsFixedClient(clientItem);
            }

            String progressStr = "";

			if (clientScanDiag != null)
			{
				InitClientDiagProgressBar(2);
				progressStr = clientScanDiag.GetProgressText();
                clientScanDiag.SetNewProgressText(progressStr + " - read object list");
			}

            doc = BACnetExtension.GetXml(clientItem);
            BACnetDescription.SetCurrentRevision(doc);
            uint description_revision = BACnetDescription.GetRevision(doc);
            uint BACnetId = BACnetClientConfiguration.GetBACnetId(doc);
            int port = (int)BACnetClientConfiguration.GetAdsPort(doc);
            // The port from the client configuration is used unless the scan's device connection
            // can resolve it by BACnet id. A failed lookup keeps the configured port.
            if (m_devConn != null)
            {
                try
                {
                    port = m_devConn.GetAdsPortByBACnetId(BACnetId);
                }
                catch (System.Exception bad)
                {
                }
            }

            BacnetClientConnection conn = new BacnetClientConnection(this.m_AmsNetId, port, BACnetId);


            TreeItemHelper treeHelper = new TreeItemHelper();
            treeHelper.InitObjTree(clientItem);

            try
            {
                if (bUpdateClientName)
                {
                    tryCount = 10;
                    while (tryCount > 0)
                    {
                        try
                        {
                            string devName = conn.ReadProperty<string>(conn.GetDeviceObjId(), BACnetPropertyIdentifier.ObjectName);
                            clientItem.Name = devName + " (BACnet Client " + conn.GetDeviceObjId().GetInstanceId().ToString() + ")";

                            // Renames the first child from the remote device name and its object
                            // identifier.
                            ITcSmTreeItem al = clientItem.get_Child(1); // assume first child is Application
                            string s = al.Name;
                            al.Name = TreeItemNaming.GetRemoteTreeItemName(devName, conn.GetDeviceObjId());
                            tryCount = 0;
                        }
                        catch (AdsErrorException ex)
                        {
                            if ((uint)ex.ErrorCode == 0x98110707)
                            {
                                Thread.Sleep(200);
                                tryCount--;
                            }
                            else
                            {
                                tryCount = 0;
                            }
                        }
                        catch (Exception ex)
                        {
                            string s = clientItem.Name;
                            // If the name cannot be read, the item becomes "Device_<id>" followed
                            // by the text from the first "(" of the current name. Without a "(",
                            // only "Device_<id>" is used.
                            int parenIdx = s.IndexOf('(');
                            clientItem.Name = "Device_" + conn.GetBACnetId().ToString() + (parenIdx >= 0 ? " " + s.Remove(0, parenIdx) : "");
                            tryCount = 0;
                        }
                    }
                }

                BACnetObjectIdentifier[] objList = new BACnetObjectIdentifier[0];
                Dictionary<string, BACnetObjectIdentifier> objNameList = null;
                Dictionary<BACnetObjectIdentifier, string> invObjNameList = null;
                uint vendor = 0;
                uint protRev = 0;

                tryCount = 10;
                while (tryCount > 0)
                {
                    try
                    {
                        objList = conn.GetObjectList();
                        vendor = conn.ReadProperty<uint>(conn.GetDeviceObjId(), BACnetPropertyIdentifier.VendorIdentifier);
                        protRev = conn.ReadProperty<uint>(conn.GetDeviceObjId(), BACnetPropertyIdentifier.ProtocolRevision);

                        try
                        {
                            // Names are read in bulk only for description revision above 6. A
                            // failure leaves objNameList null, so the id check below is skipped
                            // and names are later read one by one.
                            if (description_revision > 6)
                            {
                                objNameList = conn.GetObjectNameList(objList);
                                invObjNameList = conn.InvertObjNameList(objNameList);
                            }
                            else
                            {
                                objNameList = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            objNameList = null;
                        }

                        StoreClientInfos(clientItem, conn, vendor, protRev);
                        tryCount = 0;
                    }
                    catch (AdsErrorException ex)
                    {
                        if ((uint)ex.ErrorCode == 0x98110707)
                        {
                            Thread.Sleep(200);
                            tryCount--;
                        }
                        else
                        {
                            tryCount = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        tryCount = 0;
                    }
                }

                //smartview check for id changes
                if (objNameList != null)
                {
                    uint nrOfChangedIds = 0;
                    foreach (BACnetObjectInfo el in treeHelper.m_objList)
                    {
                        BACnetObjectInfo info = el;
                        if (objNameList.ContainsKey(info.objName))
                        {
                            if (info.objId.objId != objNameList[info.objName].objId)
                                nrOfChangedIds++;
                        }
                    }
                    if (nrOfChangedIds > 0)
                    {
                        if (MessageBox.Show("Found " + nrOfChangedIds.ToString() + " objects with changed object identifier. Ajdust IDs now?", "Scan Objects", MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            foreach (BACnetObjectInfo el in treeHelper.m_objList)
                            {
                                BACnetObjectInfo info = el;
                                if (objNameList.ContainsKey(info.objName))
                                {
                                    if (info.objId.objId != objNameList[info.objName].objId)
                                    {
                                        BACnetObjectConfiguration.WriteProperty<BACnetObjectIdentifier>(info.ipItem, BACnetPropertyIdentifier.ObjectIdentifier, objNameList[info.objName]);
                                    }
                                }
                            }
                            treeHelper = new TreeItemHelper();
                            treeHelper.InitObjTree(clientItem);
                        }
                    }
                }

                StructViewNode rootNode = new StructViewNode();

                Dictionary<BACnetObjectIdentifier, string> newModules = new Dictionary<BACnetObjectIdentifier, string>();

                // Starts with every remote object at the root. Duplicate identifiers in the list
                // are ignored.
                foreach (BACnetObjectIdentifier bObj in objList)
                {
                    if (!rootNode.objs.ContainsKey(bObj))
                    {
                        rootNode.objs.Add(bObj, new StructViewNode(bObj));
                    }
                }

                if (BACnetDescription.GetRevision(doc) > 6)
                {
                    // Devices above protocol revision 6 supply their own hierarchy. Each object in
                    // a Structured View's subordinate list moves under that view's node, wherever
                    // the view currently sits in the tree. A subordinate that is no longer at the
                    // root is not moved.
                    if (protRev > 6)
                    {
                        foreach (BACnetObjectIdentifier bObj in objList)
                        {
                            if (bObj.GetObjType() == BACnetObjectType.StructuredView)
                            {
                                StructViewNode parent0 = GetSubNode(rootNode, bObj);
                                BACnetDeviceObjectReference[] subordinate = conn.ReadProperty<BACnetDeviceObjectReference[]>(bObj, BACnetPropertyIdentifier.SubordinateList);
                                foreach (BACnetDeviceObjectReference item in subordinate)
                                {
                                    if (rootNode.objs.ContainsKey(item.objectIdentifier))
                                    {
                                        if (!parent0.objs.ContainsKey(item.objectIdentifier))
                                        {
                                            parent0.objs.Add(item.objectIdentifier, rootNode.objs[item.objectIdentifier]);
                                        }
                                        if (rootNode.objs.ContainsKey(item.objectIdentifier))
                                        {
                                            rootNode.objs.Remove(item.objectIdentifier);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Older devices are grouped by dotted names. For example, "A.B.T" creates
                        // or reuses group "A" at the root and "B" under it, and the object moves
                        // under "B". Each new group gets a Structured View identifier numbered
                        // from 0 and is recorded in newModules for naming. File and Device
                        // objects, and names without a dot, stay at the root.
                        string nameSep = ".";
                        uint structViewCnt = 0;
                        foreach (BACnetObjectIdentifier objId in objList)
                        {
                            string sv_name = "";

                            if (invObjNameList != null && invObjNameList.ContainsKey(objId))
                            {
                                sv_name = invObjNameList[objId];
                            }
                            else
                            {
                                sv_name = conn.ReadProperty<string>(objId, BACnetPropertyIdentifier.ObjectName);
                            }
                            string[] names = sv_name.Split(new string[] { nameSep }, StringSplitOptions.RemoveEmptyEntries);
                            int cnt = 1;
                            if (names.Length > 1)
                            {
                                if (objId.GetObjType() != BACnetObjectType.File && objId.GetObjType() != BACnetObjectType.Device)
                                {
                                    StructViewNode actNode = rootNode;
                                    while (cnt != names.Length)
                                    {
                                        StructViewNode parentNode = actNode.GetChildByName(names[cnt - 1]);
                                        if (parentNode == null)
                                        {
                                            parentNode = new StructViewNode(new BACnetObjectIdentifier(BACnetObjectType.StructuredView, structViewCnt), names[cnt - 1]);
                                            newModules.Add(parentNode.objId, names[cnt - 1]);
                                            actNode.objs.Add(parentNode.objId, parentNode);
                                            structViewCnt++;
                                        }

                                        actNode = parentNode;
                                        cnt++;
                                    }

                                    StructViewNode subNode = rootNode.objs[objId];
                                    rootNode.objs.Remove(objId);
                                    actNode.objs.Add(objId, subNode);
                                }
                            }
                        }
                    }
                }

                InitClientDiagProgressBar(objList.Length);

                if (objList.Length > 0)
                {
                   InitClientDiagProgressBar(objList.Length);

                    if (clientScanDiag != null)
                    {
                        clientScanDiag.SetNewProgressText(progressStr + " - add objects");
                    }

                    List<BACnetObjectIdentifier> usedObjs = new List<BACnetObjectIdentifier>();
                    Dictionary<BACnetObjectIdentifier, ITcSmTreeItem> createdObjs = new Dictionary<BACnetObjectIdentifier, ITcSmTreeItem>();


                    if (fixedClients == false)
                    {
                        if (bSkipChecks == false)
                        {
                            ExtensionCtrl.skipMaxObjCheck = true;
                        }
                        ExtHelper.DisableRecalc(clientItem);
                        CreateObjNodes(treeHelper, clientItem, rootNode, new List<StructViewNode>(), usedObjs, createdObjs);
                        ExtHelper.EnableRecalc(clientItem);

                        if (bSkipChecks == false)
                        {
                            ExtensionCtrl.skipMaxObjCheck = false;
                            XmlHelper.CheckAndIncrementMaxObjects(clientItem);
                        }

                        // Any existing item whose identifier was not reached while building is
                        // deleted. Used items that were already present go into createdObjs, so
                        // that they are renamed too.
                        foreach (BACnetObjectInfo el in treeHelper.m_objList)
                        {
                            BACnetObjectInfo info = el;
                            if (!usedObjs.Contains(info.objId))
                            {
                                try
                                {
                                    info.ipItem.Parent.DeleteChild(info.ipItem.Name);
                                    if (Marshal.IsComObject(info.ipItem)) Marshal.ReleaseComObject(info.ipItem);
                                }
                                catch (Exception ex) { }
                            }
                            else if (!createdObjs.ContainsKey(info.objId))
                            {
                                //object already exists, reload
                                createdObjs.Add(info.objId, info.ipItem);
                            }
                        }

                    }

                    if (clientScanDiag != null)
                    {
                        clientScanDiag.SetNewProgressText(progressStr + " - load objects");
                    }

                    InitClientDiagProgressBar(objList.Length);

                    if (clientScanDiag != null)
                    {
                        clientScanDiag.SetNewProgressText(progressStr + " - update object names");
                    }

                    // Groups made from names take their group text as the name. Every other object
                    // takes its remote name, from the bulk list or read one at a time. For
                    // revision above 6 it is also stored as the remote object name. The COM
                    // reference to each item is released after use.
                    foreach (KeyValuePair<BACnetObjectIdentifier, ITcSmTreeItem> obj in createdObjs)
                    {
                        tryCount = 10;
                        while (tryCount > 0)
                        {
                            try
                            {
                                if (newModules.ContainsKey(obj.Key))
                                {
                                    obj.Value.Name = TreeItemNaming.GetRemoteTreeItemName(newModules[obj.Key], obj.Key);
                                    if (Marshal.IsComObject(obj.Value)) Marshal.FinalReleaseComObject(obj.Value);
                                    tryCount = 0;
                                }
                                else
                                {
                                    string name = "";
                                    if (invObjNameList != null && invObjNameList.ContainsKey(obj.Key))
                                    {

                                        name = invObjNameList[obj.Key];
                                    }
                                    else
                                    {
                                        name = conn.ReadProperty<string>(obj.Key, BACnetPropertyIdentifier.ObjectName);
                                    }
                                    string objName = obj.Value.Name;
                                    obj.Value.Name = TreeItemNaming.GetRemoteTreeItemName(name, obj.Key);

                                    if (description_revision > 6)
                                    {
                                        BACnetObjectConfiguration.SetRemoteObjectName(obj.Value, name);
                                    }
                                    if (Marshal.IsComObject(obj.Value)) Marshal.ReleaseComObject(obj.Value);
                                    tryCount = 0;
                                }
                            }
                            catch (AdsErrorException ex)
                            {
                                if ((uint)ex.ErrorCode == 0x98110707)
                                {
                                    Thread.Sleep(200);
                                    tryCount--;
                                }
                                else
                                {
                                    tryCount = 0;
                                }
                            }
                            catch (Exception ex)
                            {
                                tryCount = 0;
                            }
                        }

                        PerformProgressBarStep();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The connection is disposed on every path. Unless the caller suppresses the
                // checks, the max-object check runs even after a failure.
                conn.Dispose();

                if (bSkipChecks == false)
                {
                    ExtensionCtrl.skipMaxObjCheck = false;
                    XmlHelper.CheckAndIncrementMaxObjects(clientItem);
                }
            }
        }

        /// <summary>
        /// True only while a scan dialog exists and its result is Cancel.
        /// </summary>
        private bool IsScanCancelRequest()
        {
            if (clientScanDiag != null && clientScanDiag.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                return true;
            else
                return false;
        }
        int objListLen = 0;

        /// <summary>
        /// Steps the bar on the UI thread through Invoke. Does nothing when there is no dialog, as
        /// in parallel mode.
        /// </summary>
        private void PerformProgressBarStep()
        {
            if (clientScanDiag != null)
                clientScanDiag.Invoke(new MethodInvoker(clientScanDiag.progressBar.PerformStep));
        }

        /// <summary>
        /// Runs on the UI thread. The maximum is kept at least 1 so that it never falls below the
        /// minimum; an empty object list therefore gives a range of 1 to 1.
        /// </summary>
        private void SetClientDiagProgessBar()
        { 
			clientScanDiag.progressBar.Minimum = 1;
			clientScanDiag.progressBar.Maximum = Math.Max(1, objListLen);
			clientScanDiag.progressBar.Value = 1;

        }

        /// <summary>
        /// Always reports that scanning is available.
        /// </summary>
        public bool IsScanDevicesAvailable()
        {
            return true;
        }
    }
}
