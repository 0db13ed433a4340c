/*
 * Shows the properties of one BACnet object in a data grid and lets the user edit them, either in
 * the XML configuration of a System Manager tree item (offline view) or on a running device over
 * ADS (online). Init2 collects the device AMS net id, ADS port, object type and object identifier
 * from the XML of the tree item and its ancestors. Reads go through ReadAndSortPropertyData.
 * Offline, it walks the supported offline properties; online, it connects with ConnectAds and
 * tries one bulk read before falling back to one read per property. DrawPropertyData then writes
 * the sorted result into the grid. Edits enter through UpdateGridData, which runs the cross-field
 * fixups up the entry tree, commits to the XML or to the device, and schedules a deferred refresh.
 * Online refreshes run on a background thread that a ManualResetEvent wakes, and that thread hands
 * its results to the UI thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using TwinCAT.Ads;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using BACnetExtensionCtrl.Controls;
using TCatSysManagerLib;
using System.Resources;
using System.Runtime.InteropServices;
using BACnetDefinitions;
using BACnetExtensionCtrl.ExtentionHelper;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// COM-visible with a fixed ProgId and Guid so the host can create the page through COM;
    /// RegisterClass and UnregisterClass below add and remove the extra registry entries during COM
    /// registration.
    /// </summary>
    [ProgId("BACnetObjectProperties.ExtensionPP")]
    [Guid("89BB4535-5A89-43a0-89C5-19A4697E5C5F")]
    [ComVisible(true)]
    public class BACnetObjectProperties : BACnetDataGridBase, ITcSmExtensionPP3
    {
        /// <summary>
        /// Positions in propViewCtx.Items as built in InitializeComponent: 0 read, 1 write, 3 copy,
        /// 4 paste, 6 add element, 7 add elements, 8 remove, 10 auto update, 11 auto commit, 12
        /// expand all, with separators at 2, 5 and 9. dataGridView1_CellMouseClick indexes the menu
        /// with the literal numbers, so the menu order and these values must change together.
        /// </summary>
        private const int CTX_UPPROP = 0;
        private const int CTX_WRITEPROP = 1;
        private const int CTX_COPY = 3;
        private const int CTX_PASTE = 4;
        private const int CTX_ADDELEM = 6;
        private const int CTX_ADDELEMMUL = 7;
        private const int CTX_REMELEM = 8;
        private const int CTX_AUTOUP = 10;
        private const int CTX_AUTOCMT = 11;
        private const int CTX_EXPAND = 12;

        /// <summary>
        /// Target of every ADS connection; Init2 sets the net id from the device tree item and the
        /// port from the client or server tree item.
        /// </summary>
        private AmsNetId deviceNetId;
        private ushort amsPort;
        /// <summary>
        /// Static and false, so read errors add no grid rows. AddErrGridEntry still sets
        /// isNotOnlineAvail on the description, and AddGridData then adds no new row for that
        /// property unless this flag is true.
        /// </summary>
        private static Boolean showErrorsInGrid = false;

        /// <summary>
        /// Shared transfer buffer for reads and writes; its 200000 bytes match the maximum read
        /// length that ReadAllProperties passes. Every user sets Position to 0 before a transfer,
        /// because the reader and writer work from the current position.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200000);
        /// <summary>
        /// Created in ConnectAds over adsStream, so any method that decodes with it needs a
        /// ConnectAds call first.
        /// </summary>
        private AdsBinaryReader adsReader;
        /// <summary>
        /// Recreated over adsStream at the start of each CommitOnlineData write.
        /// </summary>
        private AdsBinaryWriter adsWriter;
        /// <summary>
        /// Raw BACnet object identifier, used as the ADS index offset for every property read and
        /// write. CommitOfflineData reloads it after an offline edit of the ObjectIdentifier.
        /// </summary>
        private uint objId;
        /// <summary>
        /// Remote objects get the longer BACnet timeout in ConnectAds and have their write
        /// protection cleared instead of read from the device.
        /// </summary>
        private bool isRemoteObj = false;
        /// <summary>
        /// Clipboard value deserialized for the type of the last right-clicked row; null disables
        /// Paste.
        /// </summary>
        private object copyPasteValue = null;
        /// <summary>
        /// Set by Init2 from the TcIoBACnetIsDynamicObj parameter; dynamic objects skip offline
        /// property initialization and are passed to SupportedOfflineProps like remote ones.
        /// </summary>
        private bool isDynamicObj = false;

        /// <summary>
        /// Row-header and value-cell icons, loaded once for all instances by the static constructor
        /// and drawn in dataGridView1_CellPainting.
        /// </summary>
        private static Bitmap InEditBitmap;
        private static Bitmap WriteProtBitmap;
        private static Bitmap MagicColumnBitmap;

        /// <summary>
        /// Background refresh thread. UpdateOnlineOfflineDataDeferred creates it lazily and wakes
        /// it through the event. StopDeferredUpdateThread ends it by setting
        /// bQuitDeferredUpdateThread and then signalling the event.
        /// </summary>
        private Thread deferredUpdateThread = null;
        private ManualResetEvent deferredUpdateThreadEvent = new ManualResetEvent(false);
        private Boolean bQuitDeferredUpdateThread = false;
        /// <summary>
        /// Column picked by a header click. ReadAndSortPropertyData sorts by name for 0, by numeric
        /// id for 1 and by type text plus id for 3.
        /// </summary>
        private int sortColumnIdx = 0;

        /// <summary>
        /// Loads three embedded 16x16 icons by manifest resource name and converts each to a Bitmap
        /// once per process; the names must match the embedded resource names exactly.
        /// </summary>
        static BACnetObjectProperties()
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            System.Drawing.Icon inEditIcon = new System.Drawing.Icon(myAssembly.GetManifestResourceStream(@"BACnetExtensionCtrl.Resources.InEdit.ico"), new System.Drawing.Size(16, 16));
            System.Drawing.Icon writeProtIcon = new System.Drawing.Icon(myAssembly.GetManifestResourceStream(@"BACnetExtensionCtrl.Resources.WriteProt.ico"), new System.Drawing.Size(16, 16));
            System.Drawing.Icon magicColumnIcon = new System.Drawing.Icon(myAssembly.GetManifestResourceStream(@"BACnetExtensionCtrl.Resources.MagicColumn.ico"), new System.Drawing.Size(16, 16));

            InEditBitmap = inEditIcon.ToBitmap();
            WriteProtBitmap = writeProtIcon.ToBitmap();
            MagicColumnBitmap = magicColumnIcon.ToBitmap();
        }

        /// <summary>
        /// Builds the grid and context menu, then checks Auto Commit by default; Init2 later sets
        /// the check from bAutoCommitActive.
        /// </summary>
        public BACnetObjectProperties()
        {
            InitializeComponent();
            autoCommitToolStripMenuItem.Checked = true;
        }

        /// <summary>
        /// Scratch document that is reused for everything. Init2 loads three different tree items
        /// into it in turn, and after that it holds the object item's XML, which offline reads and
        /// commits reload before use.
        /// </summary>
        XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Client used by the UI thread for synchronous refreshes and all writes; the background
        /// thread opens its own client.
        /// </summary>
        TcAdsClient adsClient = new TcAdsClient();
        private DataGridViewDateTimePickerCell DateTimePicker23 = new DataGridViewDateTimePickerCell();

        /// <summary>
        /// Runs at finalization: disposes a connected client and empties the XML document.
        /// </summary>
        ~BACnetObjectProperties()
        {
            if (adsClient.IsConnected)
            {
                adsClient.Dispose();
            }
            doc.RemoveAll();
            GC.Collect();
        }

        /// <summary>
        /// Tab caption from the localized resources: the SETTINGS text in the offline view and the
        /// PROPERTIES text online.
        /// </summary>
        public string Caption
        {
            get
            {
                if (offlineViewMode)
                {
                    return LangHelper.ResMan.GetString("SETTINGS");
                }
                else
                {
                    return LangHelper.ResMan.GetString("PROPERTIES");
                }
            }
        }

        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called during COM registration with the class's registry key path. The HKEY_CLASSES_ROOT
        /// prefix is stripped so the rest can be opened under Registry.ClassesRoot. It then adds an
        /// empty Control subkey and stores the assembly CodeBase under InprocServer32. OpenSubKey
        /// returns null for a missing key, so a key that is absent makes the next call on it throw.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip HKEY_CLASSES_ROOT\ from the passed key.
            System.Text.StringBuilder sb = new
               System.Text.StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} subkey for write access.
            Microsoft.Win32.RegistryKey k =
               Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key -
            // this allows it to show up in
            // the ActiveX control container.
            Microsoft.Win32.RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            Microsoft.Win32.RegistryKey inprocServer =
               k.OpenSubKey("InprocServer32", true);
            inprocServer.SetValue("CodeBase",
               System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer.Close();
            k.Close();
        }

        /// <summary>
        /// Called during COM unregistration with the same key path, stripped the same way as in
        /// RegisterClass; it removes the registry entries that RegisterClass created.
        /// </summary>
        [System.Runtime.InteropServices.ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access.
            Microsoft.Win32.RegistryKey k =
               Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // Delete the 'Control' key, but don't throw an exception if it does not exist.
            k.DeleteSubKey("Control", false);
            // Next open up InprocServer32.
            k.OpenSubKey("InprocServer32", true);
            // And delete the CodeBase key, again not throwing if missing.
            k.DeleteSubKey("CodeBase", false);

            k.Close();
        }

        /// <summary>
        /// Climbs from the page's tree item until the parent's PathName is "TIID" and returns that
        /// node's child, which Init2 treats as the device item. An item that already sits directly
        /// under "TIID" is returned as it is.
        /// </summary>
        private ITcSmTreeItem GetDeviceTreeItem()
        {
            ITcSmTreeItem deviceTreeItem = _ipTreeItem;
            while (deviceTreeItem.Parent.PathName != "TIID")
            {
                deviceTreeItem = deviceTreeItem.Parent;
            }
            return deviceTreeItem;
        }

        /// <summary>
        /// Same climb, stopped one level deeper: the result is the item whose grandparent is
        /// "TIID", i.e. a child of the device item, from which Init2 reads the ADS port.
        /// </summary>
        private ITcSmTreeItem GetClientServerTreeItem()
        {
            ITcSmTreeItem clientserverTreeItem = _ipTreeItem;
            while (clientserverTreeItem.Parent.Parent.PathName != "TIID")
            {
                clientserverTreeItem = clientserverTreeItem.Parent;
            }
            return clientserverTreeItem;
        }

        #region ITcSmExtensionPP implementation

        /// <summary>
        /// Does nothing; Init2 calls it and does all the setup itself.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        /// <summary>
        /// Reads all connection and object settings in a fixed order: device net id, then ADS port,
        /// then the object's own parameters, each from a fresh load of doc. Any exception ends the
        /// method silently and leaves later fields at their defaults, e.g. objId 0 and amsPort 0,
        /// so online reads will then fail to connect or address the wrong object.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, Int32 languageId)
        {
            try
            {
                // load the node context (all parameters within node context)
                _ipTreeItem = ipItem;
                Init(ipSysMan, ipItem, ipExtension);

                // Must come after the _ipTreeItem assignment, because both tree climbs start
                // there. The net id is kept in the XML as a 64-bit integer and converted to the
                // string form that AmsNetId accepts.
                string str = GetDeviceTreeItem().ProduceXml(true);
                doc.LoadXml(str);
                UInt64 netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
                deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));

                str = GetClientServerTreeItem().ProduceXml(true);
                doc.LoadXml(str);
                amsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");
                // The server configuration's port is tried first; 0 means it is unset or absent,
                // and the client configuration's port is read instead.
                if (amsPort == 0)
                    amsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetClientConfiguration.adsPort");


                str = ipItem.ProduceXml(true);
                doc.LoadXml(str);
                // These three values come from the object item itself; doc keeps this XML after
                // Init2, and offline reads use it.
                objType = XmlHelper.ReadObjectType(doc);
                objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                isRemoteObj = XmlHelper.ReadParameterValueBoolean(doc, "IsRemoteObj");
                // The flag is stored as enum text. An empty string means the parameter is missing
                // and leaves isDynamicObj false; any other text must parse with Boolean.Parse, or
                // the catch below ends Init2 early.
                string strIndDynamic = XmlHelper.ReadParameterValueEnum(doc, "TcIoBACnetIsDynamicObj");
                if ((strIndDynamic != "") && Boolean.Parse(strIndDynamic))
                    isDynamicObj = true;

                // Only local, non-dynamic objects have their offline property support initialized
                // from the XML.
                if (!isDynamicObj && !isRemoteObj)
                    ObjectDescriptions.InitSupportedOfflineProps(doc, objType, isRemoteObj);

                // The auto-update timer fires every 1000 ms on a timer thread; updateTimer_Elapsed
                // only signals the background thread and never touches the grid.
                if (bAutoUpdateActive && !offlineViewMode)
                {
                    autoUpdateToolStripMenuItem.Checked = true;
                    updateTimer = new System.Timers.Timer();
                    updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateTimer_Elapsed);
                    updateTimer.Interval = 1000;
                    updateTimer.AutoReset = true;
                    updateTimer.Start();
                }

                // Auto commit is only offered online; in the offline view the menu check is
                // cleared whatever bAutoCommitActive holds.
                if (bAutoCommitActive && !offlineViewMode)
                {
                    autoCommitToolStripMenuItem.Checked = true;
                }
                else
                {
                    autoCommitToolStripMenuItem.Checked = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// On save (bSaveAndValidate true) disposes the UI client and asks the background thread to
        /// end, before the base update runs.
        /// </summary>
        public override void UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate)
            {
                // dispose the AMS router
                if (adsClient.IsConnected)
                {
                    adsClient.Dispose();
                }
                StopDeferredUpdateThread();
            }
            base.UpdateData(bSaveAndValidate);
        }

        /// <summary>
        /// Leaving the page ends the background refresh thread. A later deferred online update
        /// starts a new one, because the old thread will then be in the Stopped state.
        /// </summary>
        public override void SetActivate(bool newActivateState)
        {
            if (!newActivateState)
                StopDeferredUpdateThread();

            base.SetActivate(newActivateState);
        }
        #endregion

        #region ITcSmExtensionPP2 implementation

        /// <summary>
        /// Two paths. Offline, or when only a redraw of cached values is wanted (noDataRead), a 5
        /// ms WinForms timer runs the matching tick handler on the UI thread. An online read goes
        /// to the background thread instead: a new one is started when none exists or the last one
        /// has stopped, and otherwise the running one is woken.
        /// </summary>
        public override void UpdateOnlineOfflineDataDeferred(bool noDataRead)
        {
            if (noDataRead || offlineViewMode)
            {
                // A new timer is created only when none is running. An enabled timer is just
                // started again and keeps the tick handler it was created with, so the handler
                // follows the first request of a burst.
                if (deferredTimer == null || !deferredTimer.Enabled)
                {
                    deferredTimer = new System.Windows.Forms.Timer();
                    deferredTimer.Interval = 5;
                    if (noDataRead)
                        deferredTimer.Tick += new EventHandler(deferredTimer_Tick_NoDataRead);
                    else
                        deferredTimer.Tick += new EventHandler(deferredTimer_Tick);
                }
                deferredTimer.Start();
            }
            else
            {
                if ((deferredUpdateThread == null) || (deferredUpdateThread.ThreadState == System.Threading.ThreadState.Stopped))
                {
                    // The quit flag must be cleared before the start, or a stop request from
                    // before would make the new thread leave its loop without reading.
                    bQuitDeferredUpdateThread = false;
                    deferredUpdateThread = new Thread(new ThreadStart(DeferredUpdateThread));
                    deferredUpdateThread.Start();

                }
                else
                    deferredUpdateThreadEvent.Set();
            }
        }

        /// <summary>
        /// The flag is set before the signal, so the woken thread sees it at its next loop test. A
        /// read already in progress finishes, and then the thread exits without another pass.
        /// </summary>
        private void StopDeferredUpdateThread()
        {
            bQuitDeferredUpdateThread = true;
            deferredUpdateThreadEvent.Set();
        }

        /// <summary>
        /// Background thread body. It owns a separate TcAdsClient so its reads never use the UI
        /// thread's client. It reads and sorts, posts DrawPropertyData to the UI thread, then
        /// blocks until woken. Setting the in-update flag around the read makes updateTimer_Elapsed
        /// and UpdateOnlineOfflineData skip while it runs.
        /// </summary>
        private void DeferredUpdateThread()
        {
            TcAdsClient thAdsClient = new TcAdsClient();

            while (!bQuitDeferredUpdateThread)
            {
                MethodInvoker mi = null;

                m_bInUpdateOnlineOfflineData = true;
                IList<PropertyGridEntry> propValues = ReadAndSortPropertyData(thAdsClient, false);

                // Nothing is posted for an empty result, so a failed connection leaves the grid
                // showing its last values.
                if (propValues.Count > 0)
                {
                    try
                    {
                        if (mi == null)
                            mi = delegate { DrawPropertyData(propValues); };
                        // BeginInvoke queues the redraw on the UI thread and returns at once; the
                        // delegate captures this pass's propValues list. If the control has no
                        // window handle, the call throws and the catch drops the redraw.
                        this.BeginInvoke(mi);
                    }
                    catch (Exception)
                    {
                        // ignored intentionally
                    }
                }

                m_bInUpdateOnlineOfflineData = false;

                // The event is manual-reset, so it is cleared after each wake; without the Reset,
                // WaitOne would return at once and the loop would read without pause. A signal
                // that arrives during a read stays set until this WaitOne and causes exactly one
                // more pass.
                deferredUpdateThreadEvent.WaitOne();
                deferredUpdateThreadEvent.Reset();
            }
            // Only reached after a stop request; the thread's own client is disposed here.
            thAdsClient.Dispose();
        }

        /// <summary>
        /// Runs on a timer thread each second and only wakes the background thread. A tick is
        /// skipped while a read is running or a cell is being edited, so a refresh cannot overwrite
        /// the user's input. Any exception stops the timer for good by clearing AutoReset.
        /// </summary>
        protected override void updateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (updateTimer.Enabled)
                {
                    if (!m_bInUpdateOnlineOfflineData && !bCellEditActive)
                        deferredUpdateThreadEvent.Set();
                    else
                        Trace.WriteLine("AutoUpdate: Skip Update");
                }
            }
            catch (Exception)
            {
                updateTimer.AutoReset = false;
                updateTimer.Stop();
            }
        }

        /// <summary>
        /// Clears isWriteProt on the description of every supported online property of this object
        /// type that has one. ConnectAds uses this for remote objects, for which no protection data
        /// is read.
        /// </summary>
        public void ResetOnlineWriteProtectionCfg()
        {
            BACnetDefinitions.PropEntryDesc eDesc;
            uint propId;
            foreach (BACnetPropertyIdentifier prop in ObjectDescriptions.SupportedOnlineProps((BACnetObjectType)objType))
            {
                propId = (uint)prop;
                if (PropertyDescriptions.PropDescExists(propId))
                {
                    eDesc = PropertyDescriptions.GetPropDesc(propId);
                    eDesc.isWriteProt = false;
                }
            }
        }

        /// <summary>
        /// One read of index group 0x83C00000 at offset objId returns an array of
        /// BACnetPropertyFlagInfo records. Each record whose property has a description sets that
        /// description's isWriteProt from the record, except PriorityArray, which is always marked
        /// writable. It returns false on any exception, so the caller falls back to reading one
        /// property at a time.
        /// </summary>
        public Boolean ReadOnlineBulkWriteProtectionCfg(TwinCAT.Ads.TcAdsClient adsClient)
        {
            adsStream.Position = 0;
            int readBytes = 0;
            try
            {
                // Position is reset first so the reader takes exactly the readBytes bytes the read
                // just delivered.
                readBytes = adsClient.Read(0x83C00000, objId, adsStream);
                BACnetPropertyFlagInfo[] flagInfos = Deserializer<BACnetPropertyFlagInfo>.RawDeserializeArray(adsReader.ReadBytes(readBytes));
                foreach (BACnetPropertyFlagInfo flagInfo in flagInfos)
                {
                    if (PropertyDescriptions.PropDescExists((uint)flagInfo.propType))
                    {
                        PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((uint)flagInfo.propType);
                        if (flagInfo.propType == BACnetPropertyIdentifier.PriorityArray)
                            eDesc.isWriteProt = false;
                        else
                            eDesc.isWriteProt = flagInfo.IsWriteProt();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Fallback after a failed bulk read. For each supported online property with a
        /// description, one byte is read from index group 0x80C00000 plus the property id, e.g. id
        /// 0x10 gives 0x80C00010. A byte above zero marks the property writable, and zero marks it
        /// protected.
        /// </summary>
        public void ReadOnlineWriteProtectionCfg(TwinCAT.Ads.TcAdsClient adsClient)
        {
            if (ReadOnlineBulkWriteProtectionCfg(adsClient))
                return;

            uint propId;
            BACnetDefinitions.PropEntryDesc eDesc;

            foreach (BACnetPropertyIdentifier prop in ObjectDescriptions.SupportedOnlineProps((BACnetObjectType)objType))
            {
                propId = (uint)prop;
                if (PropertyDescriptions.PropDescExists(propId))
                {
                    eDesc = PropertyDescriptions.GetPropDesc(propId);
                    adsStream.Position = 0;

                    try
                    {
                        adsClient.Read(0x80C00000 + propId, objId, adsStream);
                        int answ = adsStream.ReadByte();
                        if (answ > 0)
                            eDesc.isWriteProt = false;
                        else
                            eDesc.isWriteProt = true;
                    }
                    catch (AdsErrorException ex)
                    {
                        // Any other ADS error leaves this description's isWriteProt as it was and
                        // moves on to the next property. Non-ADS exceptions mark the property
                        // protected instead.
                        AddErrGridEntry(propId, eDesc, ex);
                        if ((ex.ErrorCode == AdsErrorCode.ClientSyncTimeOut) || (ex.ErrorCode == AdsErrorCode.TargetMachineNotFound))
                            // lost connection to device
                            return;
                        else if (prop == BACnetPropertyIdentifier.ObjectIdentifier)
                            // error reading ObjectIdentifier property, stop reading remaining properties
                            return;
                    }
                    catch (Exception)
                    {
                        // ignored intentionally
                        eDesc.isWriteProt = true;
                    }
                }
            }
        }

        /// <summary>
        /// Connects only when not already connected, so repeated calls are cheap. The timeout is
        /// Const.AdsBACnetTimeOut for remote objects and Const.AdsTimeOut otherwise. On a new
        /// connection it binds adsReader to the shared stream and loads the write-protection flags.
        /// Connection errors are swallowed; callers learn the result only from the returned
        /// IsConnected.
        /// </summary>
        public bool ConnectAds(TcAdsClient adsClient)
        {
            if (!adsClient.IsConnected)
            {
                try
                {
                    adsClient.Connect(deviceNetId, amsPort);
                    if (isRemoteObj)
                        adsClient.Timeout = Const.AdsBACnetTimeOut;
                    else
                        adsClient.Timeout = Const.AdsTimeOut;

                    // adsReader is created only here. ReadAndSortPropertyData and CommitOnlineData
                    // call ConnectAds before any read or write, which keeps the reader ready for
                    // them.
                    adsReader = new AdsBinaryReader(adsStream);
                    if (adsClient.IsConnected)
                    {
                        if (!isRemoteObj)
                        {
                            ReadOnlineWriteProtectionCfg(adsClient);
                        }
                        else
                        {
                            ResetOnlineWriteProtectionCfg();         // no ReadOnlyGroup not allowed for remote objects
                        }
                    }
                }
                catch (Exception)
                {
                    // ignored intentionally
                }
            }
            return adsClient.IsConnected;
        }

        /// <summary>
        /// Turns the XML parameter named by eDesc.xmlParaName into the value type the grid shows
        /// for its display type. Text, numbers, object types and Booleans are read directly. Dates,
        /// lists and structs come from hex data that is deserialized. Any other display type is
        /// shown as hex text, or as "Unsupported DisplayType" when no hex data is found.
        /// </summary>
        private object ReadAndFormatOfflineData(PropEntryDesc eDesc)
        {
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_TEXT)
            {
                return XmlHelper.ReadParameterValueString(doc, eDesc.xmlParaName);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
            {
                UInt32 objId = XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
                BACnetObjectIdentifier id = new BACnetObjectIdentifier(objId);
                return id;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                return XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                return XmlHelper.ReadParameterValueSingle(doc, eDesc.xmlParaName);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJTYPE)
            {
                BACnetObjectType objType = (BACnetObjectType)XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
                return objType;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                return Boolean.Parse(XmlHelper.ReadParameterValueEnum(doc, eDesc.xmlParaName));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                UInt32 enumVal = XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
                // Enum values are taken by position among the type's defined values, so they are
                // assumed to count up from 0. With five defined values a stored 3 returns the
                // fourth one, while a stored 7 returns text made of the type name without its
                // namespace, "_" and 7.
                if (enumVal >= Enum.GetValues(eDesc.GetDotNetType(objType)).Length)
                    return eDesc.GetDotNetType(objType).ToString().Replace("BACnetDefinitions.", "") + @"_" + enumVal;
                return Enum.GetValues(eDesc.GetDotNetType(objType)).GetValue((int)enumVal);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                UInt32 val = XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
                // The byte width records the bitfield size so CommitOfflineData can choose UInt16
                // or UInt32 from the array length. For example, 0x1234 gives two bytes and 0x12345
                // gives four; 0xFFFF itself also takes the four-byte form.
                if (val < 0xFFFF)
                    return BitConverter.GetBytes((UInt16)val);
                return BitConverter.GetBytes(val);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME)
            {
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                BACnetDateTime bACnetDateTime = Deserializer<BACnetDateTime>.RawDeserialize(data);
                return bACnetDateTime;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                // The list object is built through its public parameterless constructor found by
                // reflection and then fills itself from the raw bytes.
                IListSerializable list = (IListSerializable)eDesc.GetDotNetType(objType).GetConstructor(new Type[] { }).Invoke(new object[] { });
                list.SetStreamData(data);
                return list;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT)
            {
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                if (eDesc.isArray(objType))
                    return eDesc.DeserializeDataArr(data, objType);
                else
                    return eDesc.DeserializeData(data, objType);
            }
            // Fallback for other display types: the raw bytes as hex text, e.g. bytes 0x01 and
            // 0xAB give "0x01AB".
            byte[] buffer = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
            if (buffer != null)
            {
                string res = "0x";
                for (int pos = 0; pos < buffer.Length; pos++)
                    res += string.Format("{0:X2}", buffer[pos]);
                return res;
            }
            return "Unsupported DisplayType";
        }

        /// <summary>
        /// Static decoder for raw device bytes, used by the bulk read, the single reads and any
        /// caller that has raw data. It returns null for display types it does not handle and for
        /// any decoding exception, so a short or malformed buffer shows as an empty value rather
        /// than aborting the whole read.
        /// </summary>
        public static object FormatOnlinePropertyValue(PropEntryDesc eDesc, byte[] data, UInt16 objType)
        {
            int len = data.Length;
            try
            {
                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_TEXT)
                {
                    string str = XmlHelper.DefaultEncoder.GetString(data);
                    // Device strings may be NUL-padded, so text is cut at the first NUL. A NUL at
                    // index 0 is not greater than 0, so a string that begins with NUL comes back
                    // whole.
                    if (str.IndexOf('\0') > 0)
                        return str.Substring(0, str.IndexOf('\0'));
                    return str;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
                {
                    if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeDouble)
                        return (double)BitConverter.ToDouble(data, 0);
                    else
                    {
                        // A single byte is widened to four with zeros before ToSingle, so it lands
                        // in the low byte: {0x05} becomes {0x05,0,0,0}.
                        if (data.Length == 1)
                        {
                            byte[] buffer = new byte[4];
                            buffer[0] = data[0];
                            data = buffer;
                        }
                        return BitConverter.ToSingle(data, 0);
                    }
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
                {
                    if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeSignedInteger)
                    {
                        int val = 0;
                        // Lengths other than 1, 2 or 4 leave 0. One byte is taken unsigned, so
                        // 0xFF gives 255, while two or four bytes are sign-extended, so
                        // {0xFF,0xFF} gives -1.
                        switch (data.Length)
                        {
                            case 1: val = data[0]; break;
                            case 2: val = BitConverter.ToInt16(data, 0); break;
                            case 4: val = BitConverter.ToInt32(data, 0); break;
                        }
                        return val;
                    }
                    else
                    {
                        uint val = 0;
                        switch (data.Length)
                        {
                            case 1: val = data[0]; break;
                            case 2: val = BitConverter.ToUInt16(data, 0); break;
                            case 4: val = BitConverter.ToUInt32(data, 0); break;
                        }
                        return val;
                    }
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
                {
                    string res = "0x";
                    for (int pos = 0; pos < len; pos++)
                        res += string.Format("{0:X2}", data[pos]);
                    return res;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME)
                {
                    return eDesc.DeserializeData(data, objType);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
                {
                    // Only the first byte counts; an empty array throws, and the catch turns that
                    // into null.
                    if (data[0] > 0)
                        return true;
                    return false;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
                {
                    UInt32 uid = BitConverter.ToUInt32(data, 0);
                    BACnetObjectIdentifier bACnetObjectId = new BACnetObjectIdentifier(uid);
                    return bACnetObjectId;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    IListSerializable list = (IListSerializable)eDesc.GetDotNetType(objType).GetConstructor(new Type[] { }).Invoke(new object[] { });
                    list.SetStreamData(data);
                    return list;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM ||
                         eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJTYPE)
                {
                    // Enum and object type values share the positional lookup used offline:
                    // {0x02,0x00} gives 2, the third defined value, and a three-byte buffer gives
                    // 0.
                    UInt32 val = 0;
                    switch (data.Length)
                    {
                        case 1: val = data[0]; break;
                        case 2: val = BitConverter.ToUInt16(data, 0); break;
                        case 4: val = BitConverter.ToUInt32(data, 0); break;
                    }
                    if (val >= Enum.GetValues(eDesc.GetDotNetType(objType)).Length)
                        return eDesc.GetDotNetType(objType).ToString().Replace("BACnetDefinitions.", "") + @"_" + val;
                    return Enum.GetValues(eDesc.GetDotNetType(objType)).GetValue((int)val);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    // Bitfields stay as raw bytes so the grid can edit bits and CommitOnlineData
                    // can write the same array back.
                    return data;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT ||
                         eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATELIST)
                {
                    if (eDesc.isArray(objType))
                        return eDesc.DeserializeDataArr(data, objType);
                    else
                        return eDesc.DeserializeData(data, objType);
                }
            }
            catch (Exception)
            {
                //ignored intentionally
            }
            return null;
        }

        /// <summary>
        /// Reads ObjectList one element at a time when the plain read fails. Each request is a
        /// ReadWrite to index group 0x8000004C at offset 0x02000000 plus the device instance id,
        /// with a 4-byte index as input. Index 0 returns the element count, and index i from 1 to n
        /// returns the packed identifier stored in slot i-1. For example, a count of 3 takes four
        /// ADS calls in total.
        /// </summary>
        public BACnetObjectIdentifier[] ReadObjList(TcAdsClient adsClient)
        {
            AdsStream objListAdsStream = new AdsStream(4);
            AdsBinaryReader objListAdsReader = new AdsBinaryReader(objListAdsStream);

            AdsStream readIndexAdsStream = new AdsStream(20);
            AdsBinaryWriter readIndexAdsWriter = new AdsBinaryWriter(readIndexAdsStream);

            // The variable NULL just holds the index 0, so the first request returns the number of
            // elements.
            uint NULL = 0;
            BACnetObjectIdentifier device = new BACnetObjectIdentifier(objId);
            readIndexAdsWriter.Write(NULL);
            objListAdsStream.Position = 0;

            // The offset adds the instance id of objId to 0x02000000, e.g. instance 5 gives
            // 0x02000005; the input is the 4-byte index and the output is 4 bytes.
            adsClient.ReadWrite(0x8000004C, (Int32)(0x02000000u + device.GetInstanceId()), objListAdsStream, 0, 4, readIndexAdsStream, 0, 4);

            uint objListLen = objListAdsReader.ReadUInt32();
            BACnetObjectIdentifier[] objectList = new BACnetObjectIdentifier[objListLen];

            for (uint i = 1; i <= objListLen; ++i)
            {
                readIndexAdsStream.Position = 0;
                // Rewinding before each write replaces the previous index in the 4-byte request
                // buffer instead of appending to it.
                readIndexAdsWriter.Write(i);
                objListAdsStream.Position = 0;

                adsClient.ReadWrite(0x8000004C, (Int32)(0x02000000u + device.GetInstanceId()), objListAdsStream, 0, 4, readIndexAdsStream, 0, 4);

                objectList[(i - 1)] = new BACnetObjectIdentifier(objListAdsReader.ReadUInt32());
            }

            return objectList;
        }

        /// <summary>
        /// LogBuffer is read from index group 0x83800000 plus its id, and all other properties from
        /// 0x80000000 plus their id, both at offset objId. A failed ObjectList read retries
        /// element-wise through ReadObjList, and any other exception goes up to the caller's error
        /// handling. The bytes read are decoded with FormatOnlinePropertyValue.
        /// </summary>
        public object ReadAndFormatOnlinePropertyValue(TcAdsClient adsClient, uint prop, BACnetDefinitions.PropEntryDesc eDesc)
        {
            adsStream.Position = 0;

            int readBytes = 0;
            if (eDesc.propType == BACnetPropertyIdentifier.LogBuffer)
            {
                readBytes = adsClient.Read(0x83800000 + prop, objId, adsStream);
            }
            else
            {
                try
                {
                    readBytes = adsClient.Read(0x80000000 + prop, objId, adsStream);
                }
                catch (Exception ex)
                {
                    if (prop == (uint)BACnetPropertyIdentifier.ObjectList)
                    {
                        return ReadObjList(adsClient);
                    }
                    throw ex;
                }
            }
            return FormatOnlinePropertyValue(eDesc, adsReader.ReadBytes(readBytes), objType);
        }

        /// <summary>
        /// Linear search of the top-level entries by property id; returns the first match, or null
        /// when there is none.
        /// </summary>
        public PropertyGridEntry GetGridPropertyEntry(uint id)
        {
            foreach (PropertyGridEntry gridEntry in m_properties)
            {
                if (gridEntry.propId == id)
                {
                    return gridEntry;
                }
            }
            return null;
        }

        /// <summary>
        /// Point through which every value reaches m_properties. A value passed in is used as it
        /// is. Otherwise it is read from the XML or the device. With noDataRead it is copied from
        /// the displayed row with the same id, so redraws reuse shown values without I/O. A new
        /// entry is added only for a property that is available online or when errors are shown. An
        /// existing entry keeps its value while its top-level entry is being edited.
        /// </summary>
        public void AddGridData(TwinCAT.Ads.TcAdsClient adsClient, PropEntryDesc eDesc, bool noDataRead, object o)
        {
            uint prop = (uint)eDesc.propType;

            if (offlineViewMode)
            {
                if (!noDataRead)
                {
                    if (o == null)
                        o = ReadAndFormatOfflineData(eDesc);
                }
                else
                {
                    // Every row is visited, so when several rows carry the same id the last one
                    // wins; with no match, o stays as passed.
                    foreach (PropertyGridEntry gridEntry in rowDesc.Values)
                    {
                        if (gridEntry.propId == prop)
                            o = gridEntry.propValue;
                    }
                }
            }
            else
            {
                if (!noDataRead)
                {
                    if (o == null)
                        o = ReadAndFormatOnlinePropertyValue(adsClient, prop, eDesc);
                }
                else
                {
                    foreach (PropertyGridEntry gridEntry in rowDesc.Values)
                    {
                        if (gridEntry.propId == prop)
                            o = gridEntry.propValue;
                    }
                }
            }


            PropertyGridEntry propGridEntry = GetGridPropertyEntry(prop);
            if (propGridEntry == null)
            {
                if (!eDesc.isNotOnlineAvail || showErrorsInGrid)
                {
                    propGridEntry = new PropertyGridEntry(eDesc.propName, prop, eDesc.TypeName(objType), o);
                    propGridEntry.eDesc = eDesc;
                    m_properties.Add(propGridEntry);
                }
            }
            else
            {
                // In edit mode it is very uncomfortable for the user
                // if data is changed while the user is in edit mode
                // -> We don't update the property value in that case
                if (!propGridEntry.GetTopLvlProperty().isInEditMode)
                    propGridEntry.propValue = o;
            }

            // ... add subnodes for special properties
            if (propGridEntry != null)
                AddGridSubItemData(propGridEntry, prop, o);
        }

        /// <summary>
        /// Bulk read: one ReadWrite to 0x82C00000 at offset objId sends the int 8 and receives up
        /// to 200000 bytes, which are decoded as a list of ReadPropertyMultipleResult. It returns
        /// false when nothing came back, the call threw or decoding failed, and
        /// ReadAndSortPropertyData then falls back to ReadSingleProperties. With noDataRead there
        /// is no I/O, and each current entry is re-added with its own value.
        /// </summary>
        public Boolean ReadAllProperties(TwinCAT.Ads.TcAdsClient adsClient, Boolean noDataRead)
        {
            AdsStream adsWriteStream = new AdsStream(20);
            AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsWriteStream);

            // read all supported object properties
            int readBytes = 0;
            try
            {
                if (!noDataRead)
                {
                    adsWriter.Write((int)8);
                    adsStream.Position = 0;
                    readBytes = adsClient.ReadWrite(0x82C00000, objId, adsStream, 0, 200000, adsWriteStream, 0, 4);

                    if (readBytes == 0)
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (noDataRead)
            {
                foreach (PropertyGridEntry gridEntry in m_properties)
                {
                    AddGridData(adsClient, gridEntry.eDesc, noDataRead, gridEntry.propValue);
                }
            }
            else
            {
                byte[] plainData = adsReader.ReadBytes(readBytes);
                ReadPropertyMultipleResult[] readPropertyMultipleResultList = null;
                try
                {
                    readPropertyMultipleResultList = ListDeserializer<ReadPropertyMultipleResult>.RawDeserializeList(plainData).ToArray();
                }
                catch (Exception)
                {
                    return false;
                }

                foreach (ReadPropertyMultipleResult result in readPropertyMultipleResultList)
                {
                    uint propValue = (uint)result.propId;

                    // The description is chosen by property id together with result.priority cast
                    // to BACnetDataTypes, so the same id can get a description for another data
                    // type.
                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(propValue, (BACnetDataTypes)result.priority);

                    try
                    {
                        object o = FormatOnlinePropertyValue(eDesc, result.propData, objType);
                        AddGridData(adsClient, eDesc, noDataRead, o);
                    }
                    catch (AdsErrorException ex)
                    {
                        AddErrGridEntry(propValue, eDesc, ex);
                    }
                    catch (Exception ex)
                    {
                        AddErrGridEntry(propValue, eDesc, ex);
                    }
                }

                // For Trendlog objects, LogBuffer is fetched through its own index group when the
                // bulk result lacks it; failures become error entries like other properties.
                if (objType == (uint)BACnetDefinitions.BACnetObjectType.Trendlog)
                {
                    Boolean foundLogBuffer = false;
                    foreach (ReadPropertyMultipleResult result in readPropertyMultipleResultList)
                    {
                        if (result.propId == BACnetPropertyIdentifier.LogBuffer)
                        {
                            foundLogBuffer = true;
                        }
                    }

                    if (!foundLogBuffer)
                    {
                        BACnetDefinitions.PropEntryDesc eDesc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)BACnetPropertyIdentifier.LogBuffer);
                        uint propValue = (uint)BACnetPropertyIdentifier.LogBuffer;
                        try
                        {
                            AddGridData(adsClient, eDesc, noDataRead, null);
                        }
                        catch (Exception ex)
                        {
                            AddErrGridEntry(propValue, eDesc, ex);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// One read per supported online property with an id below 512 that has a description.
        /// Errors become error entries and the loop goes on, except that a timeout or an
        /// unreachable target returns false at once, since later reads would fail the same way.
        /// </summary>
        public Boolean ReadSingleProperties(TwinCAT.Ads.TcAdsClient adsClient, Boolean noDataRead)
        {
            uint prop;
            BACnetDefinitions.PropEntryDesc eDesc;
            foreach (BACnetDefinitions.BACnetPropertyIdentifier supProp in ObjectDescriptions.SupportedOnlineProps((BACnetObjectType)objType))
            {
                prop = (uint)supProp;
                if ((prop < 512) && PropertyDescriptions.PropDescExists(prop))
                {
                    eDesc = PropertyDescriptions.GetPropDesc(prop);
                    try
                    {
                        AddGridData(adsClient, eDesc, noDataRead, null);
                    }
                    catch (AdsErrorException ex)
                    {
                        AddErrGridEntry(prop, eDesc, ex);
                        if ((ex.ErrorCode == AdsErrorCode.ClientSyncTimeOut) || (ex.ErrorCode == AdsErrorCode.TargetMachineNotFound))
                            // lost connection to device
                            return false;
                    }
                    catch (Exception ex)
                    {
                        AddErrGridEntry(prop, eDesc, ex);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rewrites the grid rows in place on the UI thread. It saves the first visible row, the
        /// horizontal offset and the current cell; refreshes combo cells; writes the entries from
        /// the top; deletes rows left over; then restores the position, clamped to the new row
        /// count.
        /// </summary>
        protected void DrawPropertyData(IList<PropertyGridEntry> propValues)
        {
            dataGridView1.SuspendLayout();

            int FirstDisplayedScrollingRowIndex = dataGridView1.FirstDisplayedScrollingRowIndex;
            int HorizontalScrollingOffset = dataGridView1.HorizontalScrollingOffset;
            int currRowIdx = 0;
            int currColIdx = 0;
            if (dataGridView1.CurrentCell != null)
            {
                currRowIdx = dataGridView1.CurrentCell.RowIndex;
                currColIdx = dataGridView1.CurrentCell.ColumnIndex;
            }

            if (FirstDisplayedScrollingRowIndex == -1)
                FirstDisplayedScrollingRowIndex = 0;

            for (int rowIdx = 0; rowIdx < dataGridView1.Rows.Count; rowIdx++)
            {
                // Combo box cells in the value and type columns are swapped for fresh empty cells
                // before the rows are rewritten with new values.
                if (dataGridView1[2, rowIdx] is DataGridViewComboBoxCell)
                    dataGridView1[2, rowIdx] = new DataGridViewComboBoxCell();
                if (dataGridView1[3, rowIdx] is DataGridViewComboBoxCell)
                    dataGridView1[3, rowIdx] = new DataGridViewComboBoxCell();
            }

            int currentRow = 0;
            foreach (PropertyGridEntry gridEntry in propValues)
            {
                int prevRows = currentRow;
                // AddAndExpandRows moves currentRow on past the rows this entry uses, so prevRows
                // is the entry's first row. Online, that row's name cell gets a tooltip with the
                // net id, port, index group and offset used to read it, e.g. id 0x1C on object
                // 0x00400001 shows 0x8000001C and 0x00400001.
                AddAndExpandRows(gridEntry, ref currentRow, 0);
                if (!offlineViewMode)
                    dataGridView1[0, prevRows].ToolTipText =
                        "AmsNetId : " + deviceNetId.ToString() +
                        "\nAds-Port :" + amsPort.ToString() +
                        "\nIndexGrp : 0x" + String.Format("{0:X8}", (uint)(0x80000000 + gridEntry.propId)) +
                        "\nIndexOffs: 0x" + String.Format("{0:X8}", objId);
            }

            int rows = dataGridView1.Rows.Count;
            // Rows from currentRow on remain from a longer previous list; removing at the same
            // index deletes each in turn, e.g. 40 old rows and 35 new ones take five RemoveAt(35)
            // calls.
            for (int row = currentRow; row < rows; row++)
            {
                dataGridView1.Rows.RemoveAt(currentRow);
            }

            // The current row is clamped to the last remaining row; with no rows at all
            // CurrentCell is null and the restore below is skipped.
            if ((currRowIdx + 1) > dataGridView1.Rows.Count)
                currRowIdx = dataGridView1.Rows.Count - 1;

            dataGridView1.AutoResizeRows();
            dataGridView1.HorizontalScrollingOffset = HorizontalScrollingOffset;

            if (dataGridView1.CurrentCell != null)
                dataGridView1.CurrentCell = dataGridView1[currColIdx, currRowIdx];

            dataGridView1.ResumeLayout();

            // The first visible row is clamped the same way; -1 with an empty grid leaves
            // scrolling untouched.
            if (dataGridView1.Rows.Count <= FirstDisplayedScrollingRowIndex)
                FirstDisplayedScrollingRowIndex = dataGridView1.Rows.Count - 1;

            if (FirstDisplayedScrollingRowIndex >= 0)
                dataGridView1.FirstDisplayedScrollingRowIndex = FirstDisplayedScrollingRowIndex;
        }

        /// <summary>
        /// Synchronous refresh on the calling UI thread with the UI client. The in-update flag
        /// blocks re-entry, and bOwnsUpdateFlag makes sure only the call that set the flag clears
        /// it, so an early return cannot clear a flag held by the background thread. With auto
        /// update on, a refresh over 5000 ms turns auto update off and tells the user.
        /// </summary>
        public override void UpdateOnlineOfflineData(Boolean noDataRead)
        {
            Boolean bOwnsUpdateFlag = false;
            try
            {
                if (m_bInUpdateOnlineOfflineData)
                    return;

                m_bInUpdateOnlineOfflineData = true;
                bOwnsUpdateFlag = true;
                int time1 = Environment.TickCount;
                IList<PropertyGridEntry> propValues = ReadAndSortPropertyData(adsClient, noDataRead);

                DrawPropertyData(propValues);

                // TickCount is in milliseconds, e.g. a start at 10000 and an end at 16200 give
                // 6200 > 5000 and disable auto update.
                if (bAutoUpdateActive && (Environment.TickCount - time1) > 5000)
                {
                    bAutoUpdateActive = false;
                    updateTimer.AutoReset = false;
                    updateTimer.Stop();
                    autoUpdateToolStripMenuItem.Checked = false;
                    MessageBox.Show("Auto update has been disabled. ( Update time > 5s )");
                }
            }
            catch (Exception)
            {
                // ignored intentionally
            }
            finally
            {
                if (bOwnsUpdateFlag)
                    m_bInUpdateOnlineOfflineData = false;
            }
        }

        /// <summary>
        /// Brings m_properties up to date and returns it sorted by sortColumnIdx, reversed when
        /// that column's header shows a descending glyph. Offline, it reloads the item's XML unless
        /// noDataRead is set, drops entries the object no longer supports, and re-adds every
        /// supported property. Online, it connects and tries the bulk read, then the single reads.
        /// </summary>
        protected IList<PropertyGridEntry> ReadAndSortPropertyData(TwinCAT.Ads.TcAdsClient adsClient, Boolean noDataRead)
        {
            if (offlineViewMode)
            {
                if (!noDataRead)
                {
                    String str = _ipTreeItem.ProduceXml(true);
                    doc.LoadXml(str);
                }

                List<BACnetPropertyIdentifier> suppProps = ObjectDescriptions.SupportedOfflineProps((BACnetObjectType)objType, isRemoteObj || isDynamicObj);
                List<PropertyGridEntry> delProps = new List<PropertyGridEntry>();
                foreach (PropertyGridEntry gridEntry in m_properties)
                {
                    // Entries whose id is no longer supported, e.g. after a change that alters the
                    // object's options, are collected first and removed after the loop, because
                    // m_properties cannot change while it is being enumerated.
                    if (!suppProps.Contains((BACnetPropertyIdentifier)gridEntry.propId))
                        delProps.Add(gridEntry);
                }
                foreach (PropertyGridEntry delProp in delProps)
                    m_properties.Remove(delProp);

                // read all supported object properties
                uint prop;
                BACnetDefinitions.PropEntryDesc eDesc;
                foreach (BACnetDefinitions.BACnetPropertyIdentifier supProp in suppProps)
                {
                    prop = (uint)supProp;
                    eDesc = PropertyDescriptions.GetPropDesc(prop);
                    try
                    {
                        AddGridData(adsClient, eDesc, noDataRead, null);
                    }
                    catch (Exception ex)
                    {
                        AddErrGridEntry(prop, eDesc, ex);
                    }
                }
            }
            else
            {
                if (ConnectAds(adsClient))
                {
                    if (!ReadAllProperties(adsClient, noDataRead))
                    {
                        ReadSingleProperties(adsClient, noDataRead);
                    }
                }
            }

            // Keys are the name for column 0, the numeric id for column 1 and the type text plus
            // id text for column 3; SortedList.Add throws on a duplicate key, so each key must be
            // unique. Column 3 keys sort as text: type "UINT" with ids 75 and 100 gives "UINT100"
            // before "UINT75".
            SortedList<String, PropertyGridEntry> sortedList = new SortedList<string, PropertyGridEntry>();
            SortedList<int, PropertyGridEntry> sortedIdList = new SortedList<int, PropertyGridEntry>();
            foreach (PropertyGridEntry gridEntry in m_properties)
            {
                if (sortColumnIdx == 0)
                    sortedList.Add(gridEntry.Name, gridEntry);
                if (sortColumnIdx == 1)
                    sortedIdList.Add(int.Parse(gridEntry.Id), gridEntry);
                if (sortColumnIdx == 3)
                    sortedList.Add(@gridEntry.propType + @gridEntry.Id, gridEntry);
            }

            IList<PropertyGridEntry> list;
            // An empty name-keyed list means id sorting, or no entries at all, so the id-keyed
            // list is returned.
            if (sortedList.Count > 0)
                list = sortedList.Values;
            else
                list = sortedIdList.Values;

            IList<PropertyGridEntry> sortedPropValues = list;
            // Descending order is the ascending list read backwards into a new list.
            if (dataGridView1.Columns[sortColumnIdx].HeaderCell.SortGlyphDirection == SortOrder.Descending)
            {
                list = new List<PropertyGridEntry>();
                for (int i = 0; i < sortedPropValues.Count; i++)
                    list.Add(sortedPropValues[sortedPropValues.Count - i - 1]);
            }
            return list;
        }

        /// <summary>
        /// Records a failed read of one property. When errors are shown, the message becomes the
        /// entry's value, in a new entry if needed. Either way eDesc.isNotOnlineAvail is set, which
        /// keeps AddGridData from adding that property unless errors are shown.
        /// </summary>
        private void AddErrGridEntry(uint prop, PropEntryDesc eDesc, Exception ex)
        {
            if (showErrorsInGrid)
            {
                PropertyGridEntry gridEntry = GetGridPropertyEntry(prop);
                if (gridEntry == null)
                {
                    gridEntry = new PropertyGridEntry(eDesc.propName, prop, eDesc.TypeName(objType), ex.Message);
                    gridEntry.eDesc = eDesc;
                    m_properties.Add(gridEntry);
                }
                else
                    gridEntry.Value = ex.Message;
            }
            eDesc.isNotOnlineAvail = true;
        }

        /// <summary>
        /// Rereads only the selected row's property into that row, then redraws with noDataRead, so
        /// AddGridData copies the new value from the row without another full read.
        /// </summary>
        private void UpdatePropertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UInt32 prop = rowDesc[dataGridView1.CurrentCell.RowIndex].propId;

            if (!PropertyDescriptions.PropDescExists(prop))
                return;
            PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(prop);
            try
            {
                rowDesc[dataGridView1.CurrentCell.RowIndex].propValue = ReadAndFormatOnlinePropertyValue(adsClient, prop, eDesc);
            }
            catch (AdsErrorException ex)
            {
                if (showErrorsInGrid)
                    rowDesc[dataGridView1.CurrentCell.RowIndex].propValue = ex.Message;
            }
            catch (System.Exception ex)
            {
                if (showErrorsInGrid)
                    rowDesc[dataGridView1.CurrentCell.RowIndex].propValue = ex.Message;
            }

            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Static inverse of FormatOnlinePropertyValue: turns a grid value into the bytes sent to
        /// the device, with null giving an empty array. The casts need the exact boxed types, e.g.
        /// UINT needs a UInt32 and TEXT a string, so a boxed int for UINT throws
        /// InvalidCastException. Types not matched by display type go through the raw serializer
        /// for their .NET type.
        /// </summary>
        public static byte[] SerializeOnlineData(PropEntryDesc eDesc, Object o, UInt16 objType)
        {
            if (o == null)
                return new byte[0];

            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_TEXT)
            {
                string text = (string)o;
                return XmlHelper.DefaultEncoder.GetBytes(text);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                return BitConverter.GetBytes((UInt32)o);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                return BitConverter.GetBytes(Convert.ToUInt32(o));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                return BitConverter.GetBytes(Convert.ToSingle(o));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                return BitConverter.GetBytes((Boolean)o);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                return (byte[])o;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                return ((IListSerializable)o).GetStreamData();
            }
            else if (eDesc.isArray(objType))
                return Deserializer<object>.RawSerializeArray((Array)o, eDesc.GetDotNetType(objType));
            else
                return Deserializer<object>.RawSerialize(o, eDesc.GetDotNetType(objType));
        }

        /// <summary>
        /// Writes one top-level entry to the device. The index group is 0x80000000 plus priority
        /// shifted left by 26 plus the property id, and any priority above 0 replaces the id with
        /// 0x55. For example, priority 8 gives 0x80000000 + 0x20000000 + 0x55 = 0xA0000055. Any
        /// error shows a balloon tooltip over the current cell for two seconds instead of throwing.
        /// </summary>
        public void CommitOnlineData(PropertyGridEntry gridEntry, byte priority)
        {
            UInt32 propId = gridEntry.propId;
            if (priority > 0)
                propId = 0x55;
            PropEntryDesc eDesc = gridEntry.GetTopLvlProperty().eDesc;
            int indexGroup = (int)(0x80000000 + (priority << 26) + propId);

            try
            {
                if (!ConnectAds(adsClient))
                    return;

                adsStream.Position = 0;
                adsWriter = new AdsBinaryWriter(adsStream);

                // A null value is written as a zero-length write.
                if (gridEntry.propValue == null)
                {
                    adsClient.Write(indexGroup, objId, adsStream, 0, 0);
                }
                else if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetPriorityValueArr)
                {
                    // Priorities passed here run from 1 to 16, so the element written is
                    // priority-1.
                    BACnetPriorityValue BACnetVal = ((BACnetPriorityValue[])gridEntry.propValue)[(priority - 1)];
                    switch (BACnetVal.choice)
                    {
                        case BACnetPriorityValueChoice.Null:
                            adsClient.Write(indexGroup, objId, adsStream, 0, 0);
                            break;
                        case BACnetPriorityValueChoice.Binary:
                            adsWriter.Write(Convert.ToUInt32(BACnetVal.Binary));
                            adsClient.Write(indexGroup, objId, adsStream, 0, 4);
                            break;
                        case BACnetPriorityValueChoice.Integer:
                            // An Integer choice of 0 is sent as 1.
                            if (BACnetVal.Integer == 0) BACnetVal.Integer = 1;
                            adsWriter.Write(BACnetVal.Integer);
                            adsClient.Write(indexGroup, objId, adsStream, 0, 4);
                            break;
                        case BACnetPriorityValueChoice.Real:
                            adsWriter.Write(BACnetVal.Real);
                            adsClient.Write(indexGroup, objId, adsStream, 0, 4);
                            break;
                    }
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_TEXT)
                {
                    string text = (string)gridEntry.propValue;
                    byte[] data = XmlHelper.DefaultEncoder.GetBytes(text);
                    adsWriter.Write(data);
                    adsClient.Write(indexGroup, objId, adsStream, 0, data.Length);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeSignedInteger)
                {
                    int val = (int)gridEntry.propValue;
                    int valSize = 4;
                    adsWriter.Write(val);
                    adsClient.Write(indexGroup, objId, adsStream, 0, valSize);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
                {
                    UInt32 val = (UInt32)gridEntry.propValue;
                    int valSize = 4;
                    // UINT values go out in the smallest width that holds them: 200 takes one
                    // byte, 300 two bytes and 70000 four bytes.
                    if (val <= 0xFF)
                    {
                        adsWriter.Write((byte)val);
                        valSize = 1;
                    }
                    else if (val <= 0xFFFF)
                    {
                        adsWriter.Write((UInt16)val);
                        valSize = 2;
                    }
                    else
                    {
                        adsWriter.Write(val);
                    }
                    adsClient.Write(indexGroup, objId, adsStream, 0, valSize);
                    // After the count is written, AdjustStateTextProperty is asked to resize the
                    // state texts to the new count.
                    if (gridEntry.propId == 0x4a) // number of states in BACnet_MultiState_Input
                        AdjustStateTextProperty((UInt32)gridEntry.propValue);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
                {
                    adsWriter.Write(Convert.ToUInt32(gridEntry.propValue));
                    adsClient.Write(indexGroup, objId, adsStream, 0, 4);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
                {
                    adsWriter.Write(Convert.ToSingle(gridEntry.propValue));
                    adsClient.Write(indexGroup, objId, adsStream, 0, 4);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
                {
                    adsWriter.Write((bool)gridEntry.propValue);
                    adsClient.Write(indexGroup, objId, adsStream, 0, 1);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    byte[] data = (byte[])gridEntry.Value;
                    adsWriter.Write(data);
                    adsClient.Write(indexGroup, objId, adsStream, 0, data.Length);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    byte[] data = ((IListSerializable)gridEntry.propValue).GetStreamData();
                    adsWriter.Write(data);
                    adsClient.Write(indexGroup, objId, adsStream, 0, data.Length);
                }
                else if (gridEntry.eDesc.isArray(objType))
                {
                    byte[] data = Deserializer<object>.RawSerializeArray((Array)gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                    adsWriter.Write(data);
                    adsClient.Write(indexGroup, objId, adsStream, 0, data.Length);
                }
                else
                {
                    byte[] data = Deserializer<object>.RawSerialize(gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                    adsWriter.Write(data);
                    adsClient.Write(indexGroup, objId, adsStream, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                // A new balloon tooltip is created for each failure and shown for 2000 ms just
                // above the current cell.
                ToolTip tt = new ToolTip();
                tt.ToolTipTitle = "WriteProperty Error";
                tt.IsBalloon = true;
                tt.UseFading = true;
                tt.ToolTipIcon = ToolTipIcon.Error;

                Rectangle rect = dataGridView1.GetCellDisplayRectangle(dataGridView1.CurrentCell.ColumnIndex, dataGridView1.CurrentCell.RowIndex, true);
                Point loc = rect.Location;

                tt.Show("Property " + ((BACnetPropertyIdentifier)rowDesc[dataGridView1.CurrentCell.RowIndex].GetTopLvlProperty().propId).ToString() + " (" + ex.Message + ")", this, loc.X + 10, loc.Y - 60, 2000);
            }
        }

        /// <summary>
        /// Offline only; it returns at once otherwise. The count is capped at 1000. It finds the
        /// first top-level entry with id 0x6e or 3 whose list length differs and truncates or
        /// extends that list; new entries are named "State_n" for id 110 and "Action_n" otherwise,
        /// with n counted from 1. For example, 2 entries and a count of 4 keep both and add State_3
        /// and State_4. That entry is then committed and the search stops.
        /// </summary>
        public void AdjustStateTextProperty(UInt32 nrOfStates)
        {
            if (!offlineViewMode)
                return;

            nrOfStates = Math.Min(nrOfStates, 1000);
            foreach (PropertyGridEntry gridEntry in m_properties)
            {
                if (gridEntry.propId == 0x6e || gridEntry.propId == 3)
                {
                    CharacterStringExtList strList = (CharacterStringExtList)gridEntry.propValue;
                    if (strList.entries.Length != nrOfStates)
                    {
                        String[] strings = new String[nrOfStates];
                        int copyLen = Math.Min(strList.entries.Length, strings.Length);
                        Array.Copy(strList.entries, 0, strings, 0, copyLen);
                        // The loop starts at the old length, so it adds nothing when the list
                        // shrinks; Array.Copy has already kept the leading entries.
                        for (int i = strList.entries.Length; i < nrOfStates; i++)
                        {
                            if (gridEntry.propId == 110)
                                strings[i] = "State_" + (i + 1);
                            else
                                strings[i] = "Action_" + (i + 1);
                        }
                        strList.entries = strings;
                        if (offlineViewMode)
                            CommitOfflineData(gridEntry);
                        else
                            CommitOnlineData(gridEntry, 0);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one entry's value into the parameter named by eDesc.xmlParaName, choosing the
        /// format by display type. A bitfield is written as UInt16 for 2 bytes or UInt32 for 4, and
        /// any other length writes nothing. A changed ObjectIdentifier also reloads this.objId, so
        /// later online addressing follows the new value.
        /// </summary>
        public void CommitOfflineData(PropEntryDesc eDesc, PropertyGridEntry gridEntry, XmlDocument doc)
        {
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_TEXT)
            {
                XmlHelper.WriteParameterStringValue(doc, gridEntry.eDesc.xmlParaName, (String)gridEntry.Value);
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
            {
                BACnetObjectIdentifier objId = (BACnetObjectIdentifier)gridEntry.Value;
                XmlHelper.WriteParameterValue(doc, gridEntry.eDesc.xmlParaName, objId.objId.ToString());
                this.objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                XmlHelper.WriteParameterEnumValue(doc, gridEntry.eDesc.xmlParaName, gridEntry.Value.ToString());
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                // UINT values may arrive as a boxed byte, written as UInt16, or as UInt32; any
                // other boxed type fails the cast.
                if (gridEntry.Value is byte)
                {
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, (UInt16)(byte)gridEntry.Value);
                }
                else
                {
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, (UInt32)gridEntry.Value);
                }
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, (float)gridEntry.Value);
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                XmlHelper.WriteParameterValue(doc, gridEntry.eDesc.xmlParaName, Convert.ToUInt32(gridEntry.propValue));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJTYPE)
            {
                XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, gridEntry.Value.ToString());
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                byte[] res = (byte[])gridEntry.Value;
                if (res.Length == 2)
                {
                    UInt16 val = BitConverter.ToUInt16(res, 0);
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, val);
                }
                else if (res.Length == 4)
                {
                    UInt32 val = BitConverter.ToUInt32(res, 0);
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, val);
                }
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                byte[] data = ((IListSerializable)gridEntry.propValue).GetStreamData();
                XmlHelper.WriteParameterHexData(doc, eDesc.xmlParaName, data);
            }
            else if (gridEntry.eDesc.isArray(objType))
            {
                byte[] data = Deserializer<object>.RawSerializeArray((Array)gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                XmlHelper.WriteParameterHexData(doc, eDesc.xmlParaName, data);
            }
            else
            {
                byte[] data = Deserializer<object>.RawSerialize(gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                XmlHelper.WriteParameterHexData(doc, eDesc.xmlParaName, data);
            }

            // After an edit of the state text list (0x6e), its new length is also written to the
            // 0x4a parameter, so the count and the list stay equal.
            if (gridEntry.propId == 0x6e)
            {
                CharacterStringExtList stateTextList = (CharacterStringExtList)gridEntry.propValue;
                PropEntryDesc eDescNrOfStates = PropertyDescriptions.GetPropDesc(0x4a);
                XmlHelper.WriteParameterValue(doc, eDescNrOfStates.xmlParaName, (UInt32)(stateTextList.entries.Length));
            }
        }

        /// <summary>
        /// Reloads the item's current XML, patches this one entry into it and pushes the whole
        /// document back with ConsumeParameters. inConsumeXml is true while the push runs. Errors
        /// are swallowed, and the next read from the XML shows what was actually stored.
        /// </summary>
        public void CommitOfflineData(PropertyGridEntry gridEntry)
        {
            PropEntryDesc eDesc = gridEntry.GetTopLvlProperty().eDesc;

            try
            {
                String strign = _ipTreeItem.ProduceXml(true);

                doc.LoadXml(strign);
                CommitOfflineData(eDesc, gridEntry, doc);
                inConsumeXml = true;
                XmlHelper.ConsumeParameters(_ipTreeItem, doc);
                inConsumeXml = false;
            }
            catch (Exception)
            {
                // ignored intentionally
            }
        }

        /// <summary>
        /// Header clicks change the sort: the first click on an unsorted column clears every other
        /// glyph and sorts ascending, and later clicks toggle between ascending and descending;
        /// then the grid is redrawn. Cell clicks select the cell and start editing. A right click
        /// sets up the context menu items by index and shows the menu. A left click on the name of
        /// an extensible row toggles its expanded state.
        /// </summary>
        protected override void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == -1)
                return;

            if (e.RowIndex == -1)
            {
                if (dataGridView1.Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
                {
                    if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.None)
                    {
                        foreach (DataGridViewColumn column in dataGridView1.Columns)
                        {
                            if (column.SortMode != DataGridViewColumnSortMode.NotSortable)
                            {
                                column.HeaderCell.SortGlyphDirection = SortOrder.None;
                            }
                        }
                        dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                        sortColumnIdx = e.ColumnIndex;
                    }
                    else
                    {
                        if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                        {
                            dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                        }
                        else
                        {
                            if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending)
                            {
                                dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                            }
                        }
                    }
                    UpdateOnlineOfflineData(true);
                }
                return;
            }

            dataGridView1.CurrentCell = dataGridView1[e.ColumnIndex, e.RowIndex];
            dataGridView1.BeginEdit(false);

            if (e.Button == MouseButtons.Right)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                UpdateClipBoardValue(gridEntry);
                // Add Element and Add Elements are enabled only for arrays and lists whose size
                // may change in the current view; Remove is enabled only on an element whose
                // parent is such a collection.
                if ((rowDesc[e.RowIndex].eDesc.isArray(objType) || rowDesc[e.RowIndex].eDesc.isList(objType)) && !rowDesc[e.RowIndex].eDesc.FixedListArraySize(offlineViewMode))
                {
                    propViewCtx.Items[6].Enabled = true;
                    propViewCtx.Items[7].Enabled = true;
                }
                else
                {
                    propViewCtx.Items[6].Enabled = false;
                    propViewCtx.Items[7].Enabled = false;
                }
                if (rowDesc[e.RowIndex].parent != null && (rowDesc[e.RowIndex].parent.eDesc.isArray(objType) || rowDesc[e.RowIndex].parent.eDesc.isList(objType)) && !rowDesc[e.RowIndex].parent.eDesc.FixedListArraySize(offlineViewMode))
                {
                    propViewCtx.Items[8].Enabled = true;
                }
                else
                    propViewCtx.Items[8].Enabled = false;

                // Reading and auto update need the device, so they are off in the offline view;
                // online, Read is offered only on top-level rows.
                if (offlineViewMode)
                {
                    propViewCtx.Items[10].Enabled = false;
                    propViewCtx.Items[0].Enabled = false;
                }
                else
                {
                    propViewCtx.Items[10].Enabled = true;
                    if (rowDesc[e.RowIndex].parent == null)
                        propViewCtx.Items[0].Enabled = true;
                    else
                        propViewCtx.Items[0].Enabled = false;
                }

                // Copy and Paste apply only to the value column. Paste also needs a cached
                // clipboard value of exactly the row value's runtime type and a writable cell.
                if (e.ColumnIndex == 2)
                {
                    propViewCtx.Items[3].Enabled = true;
                    if ((copyPasteValue != null) && (copyPasteValue.GetType() == rowDesc[e.RowIndex].propValue.GetType()) && (!dataGridView1.CurrentCell.ReadOnly))
                        propViewCtx.Items[4].Enabled = true;
                    else
                        propViewCtx.Items[4].Enabled = false;
                }
                else
                {
                    propViewCtx.Items[3].Enabled = false;
                    propViewCtx.Items[4].Enabled = false;
                }

                // Write is offered only online, for an entry with pending edits; commandable
                // properties get the priority submenu, and others get a plain write.
                if (!offlineViewMode && rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode)
                {
                    propViewCtx.Items[1].Enabled = true;
                    if (gridEntry.eDesc.isCommandable(objType))
                        EnablePriorityWriteProperty();
                    else
                        DisablePriorityWriteProperty();
                }
                else
                    propViewCtx.Items[1].Enabled = false;

                if (!offlineViewMode)
                    propViewCtx.Items[11].Enabled = true;
                else
                    propViewCtx.Items[11].Enabled = false;

                propViewCtx.Show((Control)dataGridView1, this.PointToClient(Cursor.Position));
            }
            // Only the name column of an extensible row toggles isExtended; the redraw then shows
            // or hides its children.
            if (e.Button == MouseButtons.Left && e.ColumnIndex == 0 && rowDesc[e.RowIndex].eDesc.isExtensible(objType))
            {
                DataGridViewExtensibleCell cell = (DataGridViewExtensibleCell)dataGridView1.CurrentCell;
                if (rowDesc[e.RowIndex].isExtended == true)
                {
                    rowDesc[e.RowIndex].isExtended = false;
                }
                else
                {
                    rowDesc[e.RowIndex].isExtended = true;
                }
                UpdateOnlineOfflineData(true);
            }
        }

        /// <summary>
        /// AddPropertyElement grows the entry's value, InjectToTop pushes the changed value up to
        /// the top-level entry, and UpdateGridData commits it like any other edit.
        /// </summary>
        private void addElementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
            AddPropertyElement(gridEntry);
            InjectToTop(gridEntry, gridEntry.propValue);
            UpdateGridData(gridEntry);
        }

        /// <summary>
        /// The element index is parsed from the row's name, and the value is rebuilt without it:
        /// five elements with index 2 removed copy 0..1, then 3..4, into four slots. For a list
        /// type, the array is the first field GetFields returns on the list object. A plain array
        /// replaces the parent's value and is pushed to the top.
        /// </summary>
        private void removeElementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // remove element from array ...
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

            int currElem = ParseHelper.GetElementStringElem(gridEntry.propName);

            if (gridEntry.parent.eDesc.isList(objType))
            {
                Type lType = gridEntry.parent.eDesc.GetDotNetType(objType);

                FieldInfo[] fields = lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Array valueArray = (Array)fields[0].GetValue(gridEntry.parent.propValue);
                Array newArray = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), valueArray.Length - 1);

                Array.Copy(valueArray, 0, newArray, 0, currElem);
                Array.Copy(valueArray, currElem + 1, newArray, currElem, newArray.Length - currElem);
                fields[0].SetValue(gridEntry.parent.propValue, newArray);
            }
            else
            {
                Array valueArray = (Array)gridEntry.parent.propValue;
                Array newArray = Array.CreateInstance(gridEntry.eDesc.GetDotNetType(objType), valueArray.Length - 1);

                Array.Copy(valueArray, 0, newArray, 0, currElem);
                Array.Copy(valueArray, currElem + 1, newArray, currElem, newArray.Length - currElem);
                gridEntry.parent.propValue = newArray;
                InjectToTop(gridEntry.parent, gridEntry.parent.propValue);
            }
            // The parent's cached child entries are cleared so the rows are rebuilt from the
            // shortened value.
            gridEntry.parent.childData.Clear();
            UpdateGridData(gridEntry);
        }

        /// <summary>
        /// Serializes the selected value to XML text on the clipboard, using the row type's
        /// serializer, with byte[] for bitfields so GetClipBoardValue can read it back the same
        /// way.
        /// </summary>
        private void copyValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

            try
            {
                XmlSerializer ser;
                if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                    ser = new XmlSerializer(typeof(byte[]));
                else
                    ser = new XmlSerializer(gridEntry.eDesc.GetDotNetSerializeType(objType));

                MemoryStream memStream = new MemoryStream();

                ser.Serialize(memStream, gridEntry.propValue);
                // The stream is rewound before reading, since serialization left its position at
                // the end.
                StreamReader r = new StreamReader(memStream);

                r.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                string s = r.ReadToEnd();

                Clipboard.SetText(s);
            }
            catch (Exception)
            {
                //ignored intentionally
            }
        }

        /// <summary>
        /// Clipboard text that last parsed to a value; UpdateClipBoardValue skips parsing again
        /// while the text is unchanged.
        /// </summary>
        String oldClipBoardValue = null;

        /// <summary>
        /// Parses clipboard XML with the serializer for the row's type. The result is returned only
        /// if its type matches exactly, byte[] for bitfields and the row's serialize type
        /// otherwise; any other result or a parse error gives null.
        /// </summary>
        private object GetClipBoardValue(PropertyGridEntry gridEntry, string clipBoardText)
        {
            try
            {
                // bugfix for DISPLAYTYPE_BITFIELD, clipboard type remapping between ushort/uint to byte[]
                XmlSerializer ser;
                if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                    ser = new XmlSerializer(typeof(byte[]));
                else
                    ser = new XmlSerializer(gridEntry.eDesc.GetDotNetSerializeType(objType));

                MemoryStream memStream = new MemoryStream();
                StreamWriter sw = new StreamWriter(memStream);
                sw.Write(clipBoardText);
                sw.Flush();
                memStream.Seek(0, SeekOrigin.Begin);

                Object clipBoardVal = ser.Deserialize(memStream);

                // check clipBoardVal type is equal to gridEntry.eDesc.GetDotNetSerializeType(objType)
                if ((gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD) &&
                     (clipBoardVal.GetType() == (typeof(byte[]))))
                    return clipBoardVal;
                else if (gridEntry.eDesc.GetDotNetSerializeType(objType) == clipBoardVal.GetType())
                    return clipBoardVal;
            }
            catch (Exception)
            {
                // ignored intentionally
            }
            return null;
        }

        /// <summary>
        /// Text that contains '&lt;' is treated as XML. Unchanged text keeps the previous
        /// copyPasteValue without parsing again, and new text replaces it only when it parses; text
        /// without '&lt;' clears it. Because a cached value survives a change of row, the type
        /// check in dataGridView1_CellMouseClick decides whether Paste is enabled.
        /// </summary>
        private void UpdateClipBoardValue(PropertyGridEntry gridEntry)
        {
            String clipBoardText = "";
            if (Clipboard.ContainsText())
                clipBoardText = Clipboard.GetText();
            if (clipBoardText.Contains("<"))
            {
                if (clipBoardText != oldClipBoardValue)
                {
                    Object o = GetClipBoardValue(gridEntry, clipBoardText);
                    if (o != null)
                    {
                        copyPasteValue = o;
                        oldClipBoardValue = clipBoardText;
                    }
                }
                return;
            }
            copyPasteValue = null;
        }

        /// <summary>
        /// Writes the cached clipboard value into the selected row, then commits it through
        /// UpdateGridData like a typed edit.
        /// </summary>
        private void pasteValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (copyPasteValue != null)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                WriteGridData(gridEntry, copyPasteValue);
                UpdateGridData(gridEntry);
            }
        }

        /// <summary>
        /// Cross-field fixups, run by UpdateGridData for the edited entry and each ancestor. An
        /// action command gets a property identifier valid for its object type and a refreshed
        /// value, and its children are cleared when the value's data type changes so the rows
        /// rebuild. In a notification class object, the NotificationClass value and the
        /// ObjectIdentifier instance are kept equal in both directions; a rejected change is undone
        /// and shown in a tooltip.
        /// </summary>
        protected void OnGridEntryChange(PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionCommand)
            {
                BACnetDefinitions.BACnetActionCommand col = (BACnetDefinitions.BACnetActionCommand)gridEntry.propValue;
                BACnetDefinitions.BACnetDataTypes dataTypeOld = col.propertyValue.dataType;

                // verify choosen property identifier is valid for choosen object identifier
                if (!BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(col.objectIdentifier.GetObjType()).Contains(col.propertyIdentifier))
                {
                    // A property identifier the chosen object type does not support is replaced by
                    // that type's first supported property.
                    col.propertyIdentifier = BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(col.objectIdentifier.GetObjType())[0];
                }

                col.UpdatePropertyValue(m_properties);
                if (col.propertyValue.dataType != dataTypeOld)
                {
                    gridEntry.childData.Clear();
                }
            }
            // Edits to the propertyValue child are copied into the parent command, with the BACnet
            // data type taken from the value's .NET type, or the Null type when there is no value.
            if (gridEntry.parent != null && gridEntry.parent.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionCommand && gridEntry.propName == "propertyValue")
            {
                BACnetDefinitions.BACnetActionCommand col = (BACnetDefinitions.BACnetActionCommand)gridEntry.parent.propValue;
                BACnetDefinitions.BACnetDataTypes dataTypeOld = col.propertyValue.dataType;
                if (gridEntry.propValue == null)
                {
                    col.propertyValue.dataType = BACnetDataTypes.DataTypeNull;
                }
                else
                {
                    col.propertyValue.data = gridEntry.propValue;
                    col.propertyValue.dataType = TypeTranslator.GetBACnetType(gridEntry.propValue.GetType());
                }
                col.UpdatePropertyValue(m_properties);
                if (col.propertyValue.dataType != dataTypeOld)
                {
                    gridEntry.childData.Clear();
                }
            }

            // Changing NotificationClass writes the same instance id into the ObjectIdentifier; if
            // that write throws, e.g. because the number is already in use by another notification
            // class, the old instance id is put back.
            if (objType == (uint)BACnetDefinitions.BACnetObjectType.Notificationclass)
            {
                if (gridEntry.GetTopLvlProperty().eDesc.propType == BACnetPropertyIdentifier.NotificationClass)
                {
                    foreach (PropertyGridEntry child in m_properties)
                    {
                        if (child.eDesc.propType == BACnetPropertyIdentifier.ObjectIdentifier)
                        {
                            BACnetObjectIdentifier objId = (BACnetObjectIdentifier)child.propValue;
                            objId.SetInstanceId((uint)gridEntry.propValue);
                            try
                            {
                                WriteGridData(child, objId.ToString());
                                UpdateGridData(child);
                                break;
                            }
                            catch (Exception)
                            {
                                gridEntry.propValue = ((BACnetObjectIdentifier)child.propValue).GetInstanceId();
                                String errMsg = "The entered value could not be processed!";
                                errMsg += "\n ( Notification class number already used by another notification class )";
                                ShowGridErrorToolTip(errMsg);
                                break;
                            }
                        }
                    }
                }
                else if (gridEntry.GetTopLvlProperty().eDesc.propType == BACnetPropertyIdentifier.ObjectIdentifier)
                {
                    foreach (PropertyGridEntry child in m_properties)
                    {
                        if (child.eDesc.propType == BACnetPropertyIdentifier.NotificationClass)
                        {
                            UInt32 objId = ((BACnetObjectIdentifier)gridEntry.GetTopLvlProperty().propValue).GetInstanceId();
                            UInt32 notClId = (uint)child.propValue;
                            if (notClId == objId)
                            {
                                // In normal case the instance id of the NotificationClass and the
                                // instance id of the object itself have the same value.
                                // If both values are already equal nothing to be done here.
                                break;
                            }
                            try
                            {
                                child.propValue = objId;
                                WriteGridData(child, child.propValue.ToString());
                                UpdateGridData(child);
                                break;
                            }
                            catch (Exception ex)
                            {
                                gridEntry.propValue = notClId;
                                String errMsg = "The entered value could not be processed!";
                                errMsg += "\n( " + ex.Message + " )";
                                ShowGridErrorToolTip(errMsg);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rereads the write-protection flags from the device after OutOfService changes; remote
        /// objects and the offline view skip it.
        /// </summary>
        protected void OnPropertyChangePost(PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.OutOfService)
            {
                // Everytime OutOfService is changed OutOfService-WriteProperty LED Cfg really has to be read from Target!
                // Reading from Target-File is not allowed ( changes of OutOfService offline value would not take effect for W-Prop LED Update )
                if (!offlineViewMode && !isRemoteObj)
                {
                    if (ConnectAds(adsClient))
                    {
                        ReadOnlineWriteProtectionCfg(adsClient);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point after any edit. It walks from the entry up to its top-level entry, running
        /// the fixups at each level. Offline, it resizes the state texts when needed, writes the
        /// XML, runs the post-change check and schedules a redraw. Online with auto commit, it
        /// writes the top-level entry to the device. Without auto commit, it only marks the entry
        /// as being edited and redraws from the cached values.
        /// </summary>
        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
            // Now that the value has been updated the
            // special sub items have to be updated as well
            PropertyGridEntry topLvlEntry = gridEntry;
            while (topLvlEntry.parent != null)
            {
                OnGridEntryChange(topLvlEntry);
                topLvlEntry = topLvlEntry.parent;
            }
            OnGridEntryChange(topLvlEntry);

            if (offlineViewMode)
            {
                if (gridEntry.propId == 0x4a)
                    AdjustStateTextProperty((UInt32)gridEntry.propValue);

                // The number of action texts follows the number of entries in the action list.
                if (topLvlEntry.propId == 0x02)
                {
                    BACnetActionListList actList = (BACnetActionListList)topLvlEntry.propValue;
                    AdjustStateTextProperty((UInt32)actList.entries.Length);
                }

                CommitOfflineData(topLvlEntry);
                OnPropertyChangePost(topLvlEntry);
                UpdateOnlineOfflineDataDeferred(false);
            }
            else
            {
                if (autoCommitToolStripMenuItem.Checked)
                {
                    if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.PriorityArray)
                    {
                        if (gridEntry.eDesc.dataType != BACnetDataTypes.DataTypeBACnetPriorityValue)
                        {
                            // Priority array writes take their priority from the element index in
                            // a name, plus one. A field inside element [7] uses its parent's name,
                            // giving priority 8; an edited element row uses its own name.
                            CommitOnlineData(topLvlEntry, (byte)(ParseHelper.GetElementStringElem(gridEntry.parent.Name) + 1));
                        }
                        else
                        {
                            CommitOnlineData(topLvlEntry, (byte)(ParseHelper.GetElementStringElem(gridEntry.Name) + 1));
                        }
                    }
                    else
                    {
                        CommitOnlineData(topLvlEntry, 0);
                    }
                    OnPropertyChangePost(topLvlEntry);
                    UpdateOnlineOfflineDataDeferred(false);
                }
                else
                {
                    topLvlEntry.isInEditMode = true;
                    UpdateOnlineOfflineDataDeferred(true);
                }
            }
        }

        private ToolStripMenuItem uToolStripMenuItem;

        /// <summary>
        /// Online row headers draw the in-edit icon at x+2 and the write-protect icon at x+20, and
        /// mark the event handled so default painting is skipped. Value cells that open a dialog
        /// paint normally, then get the icon in their bottom-right 16x16 corner.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == -1 && rowDesc.Count > e.RowIndex && e.RowIndex != -1)     // row header
            {
                if ((rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode || rowDesc[e.RowIndex].GetTopLvlProperty().eDesc.isWriteProt) && !offlineViewMode)
                {
                    e.PaintBackground(e.ClipBounds, true);
                    if (rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode)
                        e.Graphics.DrawImage(InEditBitmap, e.CellBounds.X + 2, e.CellBounds.Y + 3);
                    if (rowDesc[e.RowIndex].GetTopLvlProperty().eDesc.isWriteProt)
                        e.Graphics.DrawImage(WriteProtBitmap, e.CellBounds.X + 20, e.CellBounds.Y + 2);
                    e.Handled = true;
                }
            }

            if (e.ColumnIndex == 2 && rowDesc.Count > e.RowIndex && e.RowIndex != -1)     // value column
            {
                if (IsMagicColumn(rowDesc[e.RowIndex]))
                {
                    e.Paint(e.ClipBounds, e.PaintParts);
                    e.Graphics.DrawImage(MagicColumnBitmap, e.CellBounds.Right - 16, e.CellBounds.Bottom - 16);
                    e.Handled = true;
                }
            }
        }

        private ToolStripMenuItem writePropertyDataToolStripMenuItem;
        private ToolStripMenuItem addElementToolStripMenuItem;
        private ToolStripMenuItem removeElementToolStripMenuItem;
        private ToolStripMenuItem copyValueToolStripMenuItem;
        private ToolStripMenuItem pasteValueToolStripMenuItem;
        private ToolStripMenuItem autoCommitToolStripMenuItem;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem addElementsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private BindingSource propertyEntryBindingSource;

        /// <summary>
        /// Acts only while the submenu is empty, i.e. for properties that are not commandable;
        /// otherwise the priority items do the writing. A priority array writes each of its 16
        /// slots at priorities 1 to 16, except that index 5, priority 6, is skipped for
        /// BinaryOutput and BinaryValue. The entry then leaves edit mode and a fresh read is
        /// scheduled.
        /// </summary>
        private void writePropertyDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (writePropertyDataToolStripMenuItem.DropDownItems.Count == 0)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.PriorityArray)
                {
                    PropertyGridEntry pEntry = gridEntry.GetTopLvlProperty();
                    for (uint i = 0; i < 16; i++)
                    {
                        Boolean skipErr5 = false;
                        if (objType == (uint)BACnetDefinitions.BACnetObjectType.BinaryOutput && i == 5)
                            skipErr5 = true;
                        if (objType == (uint)BACnetDefinitions.BACnetObjectType.BinaryValue && i == 5)
                            skipErr5 = true;
                        if (!skipErr5)
                            CommitOnlineData(pEntry, (byte)(i + 1));
                    }
                }
                else
                {
                    CommitOnlineData(gridEntry.GetTopLvlProperty(), 0);
                }
                gridEntry.GetTopLvlProperty().isInEditMode = false;
                UpdateOnlineOfflineDataDeferred(false);
            }
        }

        /// <summary>
        /// Keeps bAutoCommitActive in step with the menu check, since Init2 restores the check from
        /// it the next time the page opens.
        /// </summary>
        private void autoCommitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.autoCommitToolStripMenuItem.Checked = !this.autoCommitToolStripMenuItem.Checked;
            if (this.autoCommitToolStripMenuItem.Checked)
                bAutoCommitActive = true;
            else
                bAutoCommitActive = false;
        }

        /// <summary>
        /// Marks every node as expanded, then redraws from the cached values.
        /// </summary>
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExpandAllNodes(m_properties);
            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Adds the number of elements chosen in the dialog, then pushes and commits once for all
        /// of them.
        /// </summary>
        private void addElementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddElementsDialog dlg = new AddElementsDialog();

            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

                for (int elem = 0; elem < dlg.GetSeletectNrOfElements(); elem++)
                {
                    // add grid entry for new list / array element
                    AddPropertyElement(gridEntry);
                }
                InjectToTop(gridEntry, gridEntry.propValue);
                UpdateGridData(gridEntry);
            }
        }

        private ToolStripMenuItem priority1ToolStripMenuItem;
        private ToolStripMenuItem priority2ToolStripMenuItem;
        private ToolStripMenuItem priority3ToolStripMenuItem;
        private ToolStripMenuItem priority4ToolStripMenuItem;
        private ToolStripMenuItem priority5ToolStripMenuItem;
        private ToolStripMenuItem priority6ToolStripMenuItem;
        private ToolStripMenuItem priority7ToolStripMenuItem;
        private ToolStripMenuItem priority8ToolStripMenuItem;
        private ToolStripMenuItem priority9ToolStripMenuItem;
        private ToolStripMenuItem priority10ToolStripMenuItem;
        private ToolStripMenuItem priority11ToolStripMenuItem;
        private ToolStripMenuItem priority12ToolStripMenuItem;
        private ToolStripMenuItem priority13ToolStripMenuItem;
        private ToolStripMenuItem priority14ToolStripMenuItem;
        private ToolStripMenuItem priorty15ToolStripMenuItem;
        private ToolStripMenuItem priority16ToolStripMenuItem;

        /// <summary>
        /// Writes the selected row's top-level entry at the chosen priority from 1 to 16, clears
        /// its edit mark and schedules a fresh read.
        /// </summary>
        private void WriteGridDataWithPriority(byte priority)
        {
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
            CommitOnlineData(gridEntry.GetTopLvlProperty(), priority);
            gridEntry.GetTopLvlProperty().isInEditMode = false;
            UpdateOnlineOfflineDataDeferred(false);
        }

        private void priority1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(1);
        }

        private void priority2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(2);
        }

        private void priority3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(3);
        }

        private void priority4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(4);
        }

        private void priority5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(5);
        }

        private void priority6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(6);
        }

        private void priority7ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(7);
        }

        private void priority8ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(8);
        }

        private void priority9ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(9);
        }

        private void priority10ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(10);
        }

        private void priority11ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(11);
        }

        private void priority12ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(12);
        }

        private void priority13ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(13);
        }

        private void priority14ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(14);
        }

        private void priorty15ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(15);
        }

        private void priority16ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(16);
        }

        /// <summary>
        /// Fills the write submenu with the 16 priority items. While it is non-empty,
        /// writePropertyDataToolStripMenuItem_Click does nothing, so writes go through these items.
        /// </summary>
        private void EnablePriorityWriteProperty()
        {
            writePropertyDataToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.priority1ToolStripMenuItem,
                this.priority2ToolStripMenuItem,
                this.priority3ToolStripMenuItem,
                this.priority4ToolStripMenuItem,
                this.priority5ToolStripMenuItem,
                this.priority6ToolStripMenuItem,
                this.priority7ToolStripMenuItem,
                this.priority8ToolStripMenuItem,
                this.priority9ToolStripMenuItem,
                this.priority10ToolStripMenuItem,
                this.priority11ToolStripMenuItem,
                this.priority12ToolStripMenuItem,
                this.priority13ToolStripMenuItem,
                this.priority14ToolStripMenuItem,
                this.priorty15ToolStripMenuItem,
                this.priority16ToolStripMenuItem});
        }

        /// <summary>
        /// Empties the submenu, which turns a click on Write Property Data back into a direct
        /// write.
        /// </summary>
        private void DisablePriorityWriteProperty()
        {
            writePropertyDataToolStripMenuItem.DropDownItems.Clear();
        }

        /// <summary>
        /// Only unsigned integer fields named "minute" are checked: values above 59 are rejected
        /// and errReason explains why. Such values must be boxed UInt32 for the cast.
        /// </summary>
        public override Boolean CheckInputData(PropEntryDesc eDesc, object propValue)
        {
            if (eDesc.DataType(this.objType) == BACnetDataTypes.DataTypeUnsignedInteger)
            {
                UInt32 val = (UInt32)propValue;
                if ((eDesc.propName == "minute") && (val > 59))
                {
                    errReason = "Valid values for minute range from 0 .. 59!";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True for writable values that are edited through a selection dialog on double-click; the
        /// list must match the branches in dataGridView1_CellMouseDoubleClick.
        /// </summary>
        private Boolean IsMagicColumn(PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.isWriteProt)
                return false;

            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetRecipient && gridEntry.eDesc.propName == "recipient")
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetObjectPropertyReference)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeReadAccessSpecificationList)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDate)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDateRange)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetCalendarEntry)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionList)
                return true;
            return false;
        }

        /// <summary>
        /// Double-clicking a value cell ends any edit and opens a dialog chosen by the data type.
        /// For the reference, recipient, list and action types, the value is pushed and committed
        /// after the dialog even when it is cancelled, unchanged in that case. The date types
        /// update only on OK. Errors while copying the dialog's selection are swallowed.
        /// </summary>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == -1)
                return;

            if (e.RowIndex == -1)
                return;

            if (e.ColumnIndex == 2)
            {
                dataGridView1.EndEdit();
                dataGridView1.CurrentCell = dataGridView1[e.ColumnIndex, e.RowIndex];
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

                if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference)
                {
                    BACnetDefinitions.BACnetDeviceObjectPropertyReference devObjPropRef = (BACnetDefinitions.BACnetDeviceObjectPropertyReference)gridEntry.propValue;
                    PropertySelectionDialog PropertySelection = new PropertySelectionDialog();
                    PropertySelection.Init(this._ipTreeItem, true, true, false, isRemoteObj);
                    PropertySelection.ShowDialog();
                    if (PropertySelection.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            // A negative selected device means flag 8 is cleared and its absolute
                            // value is used, e.g. -12 gives device 12; a non-negative device sets
                            // flag 8. Flags 1 and 2 are then set along with the object and
                            // property identifiers.
                            if (PropertySelection.GetSelectedDevice() < 0)
                            {
                                devObjPropRef.validFields &= ~8u;
                                devObjPropRef.deviceIdentifier.objId = (uint)(-PropertySelection.GetSelectedDevice());
                                devObjPropRef.deviceIdentifier.SetObjType(BACnetObjectType.Device);
                            }
                            else
                            {
                                devObjPropRef.validFields |= 8u;
                                devObjPropRef.deviceIdentifier.objId = (uint)PropertySelection.GetSelectedDevice();
                                devObjPropRef.deviceIdentifier.SetObjType(BACnetObjectType.Device);
                            }
                            devObjPropRef.validFields |= 1u;
                            devObjPropRef.objectIdentifier = PropertySelection.GetSelectedObject();
                            devObjPropRef.validFields |= 2u;
                            devObjPropRef.propertyIdentifier = PropertySelection.GetSelectedProperty();
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    gridEntry.propValue = devObjPropRef;

                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetRecipient && gridEntry.eDesc.propName == "recipient")
                {
                    BACnetDefinitions.BACnetRecipient recipient = (BACnetDefinitions.BACnetRecipient)gridEntry.propValue;
                    PropertySelectionDialog PropertySelection = new PropertySelectionDialog();
                    PropertySelection.Init(this._ipTreeItem, false, false, false, isRemoteObj);
                    PropertySelection.ShowDialog();
                    if (PropertySelection.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            recipient.choice = BACnetRecipientChoice.device;
                            if (PropertySelection.GetSelectedDevice() < 0)
                            {
                                recipient.device.objId = (uint)(-PropertySelection.GetSelectedDevice());
                            }
                            else
                            {
                                recipient.device.objId = (uint)PropertySelection.GetSelectedDevice();
                            }
                            recipient.device.SetObjType(BACnetObjectType.Device);
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    gridEntry.propValue = recipient;

                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetObjectPropertyReference)
                {
                    BACnetDefinitions.BACnetObjectPropertyReference devObjPropRef = (BACnetDefinitions.BACnetObjectPropertyReference)gridEntry.propValue;
                    PropertySelectionDialog PropertySelection = new PropertySelectionDialog();
                    PropertySelection.Init(this._ipTreeItem, true, true, true, isRemoteObj);
                    PropertySelection.ShowDialog();
                    if (PropertySelection.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            devObjPropRef.objectIdentifier = PropertySelection.GetSelectedObject();
                            devObjPropRef.propertyIdentifier = PropertySelection.GetSelectedProperty();
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    gridEntry.propValue = devObjPropRef;

                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeReadAccessSpecificationList)
                {
                    BACnetDefinitions.ReadAccessSpecificationList readAccessSpecificationList = (BACnetDefinitions.ReadAccessSpecificationList)gridEntry.propValue;
                    PropertySelectionDialog PropertySelection = new PropertySelectionDialog();
                    PropertySelection.Init(this._ipTreeItem, true, true, true, isRemoteObj);
                    PropertySelection.EnableMultiSelect();
                    PropertySelection.SetPropertiesSelection(readAccessSpecificationList);
                    PropertySelection.ShowDialog();
                    if (PropertySelection.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            readAccessSpecificationList = PropertySelection.GetSelectedProperties();
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    gridEntry.propValue = readAccessSpecificationList;

                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr)
                {
                    BACnetDefinitions.BACnetDeviceObjectPropertyReference[] devObjPropRefList = (BACnetDefinitions.BACnetDeviceObjectPropertyReference[])gridEntry.propValue;
                    PropertySelectionDialog PropertySelection = new PropertySelectionDialog();
                    PropertySelection.Init(this._ipTreeItem, true, true, false, isRemoteObj);
                    PropertySelection.EnableMultiSelect();
                    PropertySelection.SetPropertiesSelection(devObjPropRefList);
                    PropertySelection.ShowDialog();
                    if (PropertySelection.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            devObjPropRefList = PropertySelection.GetSelectedDeviceObjProperties();
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    gridEntry.propValue = devObjPropRefList;

                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDate)
                {
                    DateSelectionDialog DateSelection = new DateSelectionDialog();
                    DateSelection.ShowDialog();
                    if (DateSelection.DialogResult == DialogResult.OK)
                    {
                        gridEntry.propValue = DateSelection.GetSelectedDate();
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateGridData(gridEntry);
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDateRange)
                {
                    DateSelectionDialog DateSelection = new DateSelectionDialog();
                    DateSelection.ShowDialog();
                    if (DateSelection.DialogResult == DialogResult.OK)
                    {
                        gridEntry.propValue = DateSelection.GetSelectedDateRange();
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateGridData(gridEntry);
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetCalendarEntry)
                {
                    DateSelectionDialog DateSelection = new DateSelectionDialog();
                    DateSelection.ShowDialog();
                    if (DateSelection.DialogResult == DialogResult.OK)
                    {
                        gridEntry.propValue = DateSelection.GetSelectedCalendarEntry();
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateGridData(gridEntry);
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionList)
                {
                    BACnetDefinitions.BACnetActionList actionList = (BACnetDefinitions.BACnetActionList)gridEntry.propValue;
                    PropertySelectionDialog PropertySelection = new PropertySelectionDialog();
                    PropertySelection.Init(this._ipTreeItem, true, true, false, isRemoteObj);
                    PropertySelection.SetSelectedBACnetActions(actionList.entries);
                    PropertySelection.EnableMultiSelect();
                    PropertySelection.ShowDialog();
                    if (PropertySelection.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            actionList.entries = PropertySelection.GetSelectedBACnetActions(m_properties);
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    gridEntry.propValue = actionList;

                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
            }
        }

        /// <summary>
        /// Builds the context menu on top of the base grid setup. The order in AddRange sets the
        /// item indices that dataGridView1_CellMouseClick uses. The priority items are created here
        /// but added to the write submenu only by EnablePriorityWriteProperty.
        /// </summary>
        protected void InitializeComponent()
        {
            base.InitializeComponent();

            this.propertyEntryBindingSource = new BindingSource(this.components);

            this.propViewCtx = new ContextMenuStrip(this.components);
            this.uToolStripMenuItem = new ToolStripMenuItem();
            this.writePropertyDataToolStripMenuItem = new ToolStripMenuItem();
            this.priority1ToolStripMenuItem = new ToolStripMenuItem();
            this.priority2ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.copyValueToolStripMenuItem = new ToolStripMenuItem();
            this.pasteValueToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.addElementToolStripMenuItem = new ToolStripMenuItem();
            this.addElementsToolStripMenuItem = new ToolStripMenuItem();
            this.removeElementToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.autoCommitToolStripMenuItem = new ToolStripMenuItem();
            this.expandAllToolStripMenuItem = new ToolStripMenuItem();
            this.priority3ToolStripMenuItem = new ToolStripMenuItem();
            this.priority4ToolStripMenuItem = new ToolStripMenuItem();
            this.priority5ToolStripMenuItem = new ToolStripMenuItem();
            this.priority6ToolStripMenuItem = new ToolStripMenuItem();
            this.priority7ToolStripMenuItem = new ToolStripMenuItem();
            this.priority8ToolStripMenuItem = new ToolStripMenuItem();
            this.priority9ToolStripMenuItem = new ToolStripMenuItem();
            this.priority10ToolStripMenuItem = new ToolStripMenuItem();
            this.priority11ToolStripMenuItem = new ToolStripMenuItem();
            this.priority12ToolStripMenuItem = new ToolStripMenuItem();
            this.priority13ToolStripMenuItem = new ToolStripMenuItem();
            this.priority14ToolStripMenuItem = new ToolStripMenuItem();
            this.priorty15ToolStripMenuItem = new ToolStripMenuItem();
            this.priority16ToolStripMenuItem = new ToolStripMenuItem();

            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyEntryBindingSource)).BeginInit();
            this.propViewCtx.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
            // 
            // propViewCtx
            // 
            this.propViewCtx.Items.AddRange(new ToolStripItem[] {
            this.uToolStripMenuItem,
            this.writePropertyDataToolStripMenuItem,
            this.toolStripSeparator3,
            this.copyValueToolStripMenuItem,
            this.pasteValueToolStripMenuItem,
            this.toolStripSeparator2,
            this.addElementToolStripMenuItem,
            this.addElementsToolStripMenuItem,
            this.removeElementToolStripMenuItem,
            this.toolStripSeparator1,
            this.autoUpdateToolStripMenuItem,
            this.autoCommitToolStripMenuItem,
            this.expandAllToolStripMenuItem});
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(183, 264);
            // 
            // uToolStripMenuItem
            // 
            this.uToolStripMenuItem.Name = "uToolStripMenuItem";
            this.uToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.uToolStripMenuItem.Text = "Read Property Data";
            this.uToolStripMenuItem.Click += new System.EventHandler(this.UpdatePropertyToolStripMenuItem_Click);
            // 
            // writePropertyDataToolStripMenuItem
            // 
            this.writePropertyDataToolStripMenuItem.Name = "writePropertyDataToolStripMenuItem";
            this.writePropertyDataToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.writePropertyDataToolStripMenuItem.Text = "Write Property Data";
            this.writePropertyDataToolStripMenuItem.Click += new System.EventHandler(this.writePropertyDataToolStripMenuItem_Click);
            // 
            // priority1ToolStripMenuItem
            // 
            this.priority1ToolStripMenuItem.Name = "priority1ToolStripMenuItem";
            this.priority1ToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.priority1ToolStripMenuItem.Text = "Priority 1 - Manual-Life Safety";
            this.priority1ToolStripMenuItem.Click += new System.EventHandler(this.priority1ToolStripMenuItem_Click);
            // 
            // priority2ToolStripMenuItem
            // 
            this.priority2ToolStripMenuItem.Name = "priority2ToolStripMenuItem";
            this.priority2ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority2ToolStripMenuItem.Text = "Priority 2 - Automatic-Life Safety";
            this.priority2ToolStripMenuItem.Click += new System.EventHandler(this.priority2ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(179, 6);
            // 
            // copyValueToolStripMenuItem
            // 
            this.copyValueToolStripMenuItem.Name = "copyValueToolStripMenuItem";
            this.copyValueToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.copyValueToolStripMenuItem.Text = "Copy Value";
            this.copyValueToolStripMenuItem.Click += new System.EventHandler(this.copyValueToolStripMenuItem_Click);
            // 
            // pasteValueToolStripMenuItem
            // 
            this.pasteValueToolStripMenuItem.Name = "pasteValueToolStripMenuItem";
            this.pasteValueToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.pasteValueToolStripMenuItem.Text = "Paste Value";
            this.pasteValueToolStripMenuItem.Click += new System.EventHandler(this.pasteValueToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(179, 6);
            // 
            // addElementToolStripMenuItem
            // 
            this.addElementToolStripMenuItem.Name = "addElementToolStripMenuItem";
            this.addElementToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.addElementToolStripMenuItem.Text = "Add Element";
            this.addElementToolStripMenuItem.Click += new System.EventHandler(this.addElementToolStripMenuItem_Click);
            // 
            // addElementsToolStripMenuItem
            // 
            this.addElementsToolStripMenuItem.Name = "addElementsToolStripMenuItem";
            this.addElementsToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.addElementsToolStripMenuItem.Text = "Add Elements ...";
            this.addElementsToolStripMenuItem.Click += new System.EventHandler(this.addElementsToolStripMenuItem_Click);
            // 
            // removeElementToolStripMenuItem
            // 
            this.removeElementToolStripMenuItem.Name = "removeElementToolStripMenuItem";
            this.removeElementToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.removeElementToolStripMenuItem.Text = "Remove Element";
            this.removeElementToolStripMenuItem.Click += new System.EventHandler(this.removeElementToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(179, 6);
            // 
            // autoCommitToolStripMenuItem
            // 
            this.autoCommitToolStripMenuItem.Name = "autoCommitToolStripMenuItem";
            this.autoCommitToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.autoCommitToolStripMenuItem.Text = "Auto Commit";
            this.autoCommitToolStripMenuItem.Click += new System.EventHandler(this.autoCommitToolStripMenuItem_Click);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.expandAllToolStripMenuItem.Text = "Expand All";
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // priority3ToolStripMenuItem
            // 
            this.priority3ToolStripMenuItem.Name = "priority3ToolStripMenuItem";
            this.priority3ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority3ToolStripMenuItem.Text = "Priority 3";
            this.priority3ToolStripMenuItem.Click += new System.EventHandler(this.priority3ToolStripMenuItem_Click);
            // 
            // priority4ToolStripMenuItem
            // 
            this.priority4ToolStripMenuItem.Name = "priority4ToolStripMenuItem";
            this.priority4ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority4ToolStripMenuItem.Text = "Priority 4";
            this.priority4ToolStripMenuItem.Click += new System.EventHandler(this.priority4ToolStripMenuItem_Click);
            // 
            // priority5ToolStripMenuItem
            // 
            this.priority5ToolStripMenuItem.Name = "priority5ToolStripMenuItem";
            this.priority5ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority5ToolStripMenuItem.Text = "Priority 5 - Critical Equipment Control";
            this.priority5ToolStripMenuItem.Click += new System.EventHandler(this.priority5ToolStripMenuItem_Click);
            // 
            // priority6ToolStripMenuItem
            // 
            this.priority6ToolStripMenuItem.Name = "priority6ToolStripMenuItem";
            this.priority6ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority6ToolStripMenuItem.Text = "Priority 6 - Minimum On/Off";
            this.priority6ToolStripMenuItem.Click += new System.EventHandler(this.priority6ToolStripMenuItem_Click);
            // 
            // priority7ToolStripMenuItem
            // 
            this.priority7ToolStripMenuItem.Name = "priority7ToolStripMenuItem";
            this.priority7ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority7ToolStripMenuItem.Text = "Priority 7";
            this.priority7ToolStripMenuItem.Click += new System.EventHandler(this.priority7ToolStripMenuItem_Click);
            // 
            // priority8ToolStripMenuItem
            // 
            this.priority8ToolStripMenuItem.Name = "priority8ToolStripMenuItem";
            this.priority8ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority8ToolStripMenuItem.Text = "Priority 8 - Manual Operator";
            this.priority8ToolStripMenuItem.Click += new System.EventHandler(this.priority8ToolStripMenuItem_Click);
            // 
            // priority9ToolStripMenuItem
            // 
            this.priority9ToolStripMenuItem.Name = "priority9ToolStripMenuItem";
            this.priority9ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority9ToolStripMenuItem.Text = "Priority 9";
            this.priority9ToolStripMenuItem.Click += new System.EventHandler(this.priority9ToolStripMenuItem_Click);
            // 
            // priority10ToolStripMenuItem
            // 
            this.priority10ToolStripMenuItem.Name = "priority10ToolStripMenuItem";
            this.priority10ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority10ToolStripMenuItem.Text = "Priority 10";
            this.priority10ToolStripMenuItem.Click += new System.EventHandler(this.priority10ToolStripMenuItem_Click);
            // 
            // priority11ToolStripMenuItem
            // 
            this.priority11ToolStripMenuItem.Name = "priority11ToolStripMenuItem";
            this.priority11ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority11ToolStripMenuItem.Text = "Priority 11";
            this.priority11ToolStripMenuItem.Click += new System.EventHandler(this.priority11ToolStripMenuItem_Click);
            // 
            // priority12ToolStripMenuItem
            // 
            this.priority12ToolStripMenuItem.Name = "priority12ToolStripMenuItem";
            this.priority12ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority12ToolStripMenuItem.Text = "Priority 12";
            this.priority12ToolStripMenuItem.Click += new System.EventHandler(this.priority12ToolStripMenuItem_Click);
            // 
            // priority13ToolStripMenuItem
            // 
            this.priority13ToolStripMenuItem.Name = "priority13ToolStripMenuItem";
            this.priority13ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority13ToolStripMenuItem.Text = "Priority 13";
            this.priority13ToolStripMenuItem.Click += new System.EventHandler(this.priority13ToolStripMenuItem_Click);
            // 
            // priority14ToolStripMenuItem
            // 
            this.priority14ToolStripMenuItem.Name = "priority14ToolStripMenuItem";
            this.priority14ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority14ToolStripMenuItem.Text = "Priority 14";
            this.priority14ToolStripMenuItem.Click += new System.EventHandler(this.priority14ToolStripMenuItem_Click);
            // 
            // priorty15ToolStripMenuItem
            // 
            this.priorty15ToolStripMenuItem.Name = "priorty15ToolStripMenuItem";
            this.priorty15ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priorty15ToolStripMenuItem.Text = "Priorty 15";
            this.priorty15ToolStripMenuItem.Click += new System.EventHandler(this.priorty15ToolStripMenuItem_Click);
            // 
            // priority16ToolStripMenuItem
            // 
            this.priority16ToolStripMenuItem.Name = "priority16ToolStripMenuItem";
            this.priority16ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority16ToolStripMenuItem.Text = "Priority 16";
            this.priority16ToolStripMenuItem.Click += new System.EventHandler(this.priority16ToolStripMenuItem_Click);
            // 
            // ExtensionPP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "BACnetObjectProperties";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyEntryBindingSource)).EndInit();
            this.propViewCtx.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
