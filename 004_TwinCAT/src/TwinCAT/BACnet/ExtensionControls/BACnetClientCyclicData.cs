/*
 * Provides a COM-registered property page for a BACnet client item in the TwinCAT System Manager.
 * The page edits the client's automatic-mode extension parameters and lists the client's cyclic
 * read and write properties. Init2 loads the check boxes and numeric boxes from extension XML
 * through XmlHelper, and only then attaches the check-box handlers; after that, each edit writes
 * the parameters back and reloads the controls. Activating the page starts a worker thread that
 * walks the object tree; its per-object callback counts properties into shared counters and tick
 * arrays and queues grid rows, which DrawItems adds on the UI thread. The bStopUpdateThread flag
 * lets Apply, Copy and a save abort a running walk, because the callback throws when the flag is
 * set.
 */
using TCatSysManagerLib;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;
using TwinCAT.Ads;
using System.Threading;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml;
using TwinCAT.BACnet.BACnetDefinitions;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Ads;

namespace TwinCAT.BACnet.ExtensionControls
{
    [ProgId("BACnetClientCyclicData.ExtensionPP")]
    [Guid("89BC4545-5A89-43b0-89C5-19B4697E5C5E")]
    [ComVisible(true)]
    public partial class BACnetClientCyclicData : System.Windows.Forms.UserControl, ITcSmExtensionPP3
    {
        /// <summary>
        /// Scratch document that Init2 reuses, first for the item's own XML and then for the
        /// parent's, so values from the first load must be read before the second load replaces it.
        /// </summary>
        private XmlDocument                     doc = new XmlDocument();
        private ITcSmTreeItem                   _ipItem;
        private ITcSysManager2                  _ipSysMan;
        private ITcSmExtension                  _ipExtension;
        private uint                            m_Rev = 6;

        private AdsStream                       adsStream = new AdsStream(200000);
        private TcAdsClient                     adsClient = new TcAdsClient();

        ulong                                   netId;
        public bool                             updating = false;
        /// <summary>
        /// Worker that runs UpdateDataThread; UpdateData replaces it only when it is null or not in
        /// the Running state.
        /// </summary>
        private Thread                          updateThread = null;
        /// <summary>
        /// Abort request for the tree walk. UpdateData(true), Apply and Copy set it, each object
        /// callback checks it, and UpdateData() and the worker's catch clear it.
        /// </summary>
        private bool                            bStopUpdateThread = false;

        /// <summary>
        /// Grid rows that the callback produces on the worker thread and DrawItems drains on the UI
        /// thread; each row holds nine values in the grid's column order.
        /// </summary>
        private Queue<object[]>                 lineList = new Queue<object[]>();
        /// <summary>
        /// Counts of process input properties read, the subset of those read in an RPM mode, and
        /// process output properties written; they feed the statistics box and are reset at the
        /// start of every walk.
        /// </summary>
        private uint                            readP = 0;
        private uint                            readPRpm = 0;
        private uint                            writeP = 0;
        /// <summary>
        /// BACnet task cycle in whole milliseconds, computed for each walk; it is 0 when the cycle
        /// is below 1 ms.
        /// </summary>
        private uint                            taskCycleTimeMs = 0;
        /// <summary>
        /// Load for each tick modulo slot, indexed by the property's tick modulo, so that value
        /// must lie in 0..255; a larger index throws and ends the walk through the worker's catch.
        /// Each write adds 1; each read adds 1, or 0.025 in an RPM mode.
        /// </summary>
        private float[]                         writeTickState = new float[256];
        private float[]                         readTickState = new float[256];
        /// <summary>
        /// Sums of the read poll times and of the write cycle times, later divided by readP and
        /// writeP to give average cycles.
        /// </summary>
        private float                           readCycleTime = 0;
        private float                           writeCycleTime = 0;

        public BACnetClientCyclicData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the page is finalized, releases the runtime callable wrappers for the tree item and
        /// the system manager if they are COM objects.
        /// </summary>
        ~BACnetClientCyclicData()
        {
            if (_ipItem != null && Marshal.IsComObject(_ipItem))
                Marshal.ReleaseComObject(_ipItem);

            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
                Marshal.ReleaseComObject(_ipSysMan);
        }

        #region ITcSmExtensionPP Members

        /// <summary>
        /// Caption the host shows for this page.
        /// </summary>
        [System.CLSCompliant(false)]
        public string Caption
        {
            get
            {
                return "Cyclic Data";
            }
        }

        /// <summary>
        /// Empty; Init2 does the set-up and calls this method afterwards.
        /// </summary>
        [System.CLSCompliant(false)]
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }
        /// <summary>
        /// Stores the host interfaces first, because every later load reads extension XML through
        /// _ipItem and _ipExtension. The revision comes from the item's XML and the AMS Net ID from
        /// the parent's. InitChangeHandler runs last, so the Checked values loaded by
        /// UpdateSuppServices do not trigger SaveSuppServices and write back what was just read.
        /// </summary>
        [System.CLSCompliant(false)]
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipItem = ipItem;
            _ipExtension = ipExtension;
            _ipSysMan = ipSysMan;

            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);
            m_Rev = BACnetDescription.GetRevision(doc);

            xml = ipItem.Parent.ProduceXml(true);
            doc.LoadXml(xml);
            netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

            Init(ipSysMan, ipItem, ipExtension);
            UpdateSuppServices();
            UpdateRemoteSettings();
            InitChangeHandler();
        }
        /// <summary>
        /// On activation, posts UpdateData to the UI message queue with BeginInvoke, so the host's
        /// call returns before the worker starts; deactivation does nothing here.
        /// </summary>
        [System.CLSCompliant(false)]
        public void SetActivate(bool newActivateState)
        {
            if (newActivateState)
            {
                this.BeginInvoke(new MethodInvoker(delegate { UpdateData(); }));
            }
        }
        /// <summary>
        /// When the host saves, closes the ADS client if it is connected and asks a running walk to
        /// stop; with false, nothing happens.
        /// </summary>
        [System.CLSCompliant(false)]
        public void UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate)
            {
                // now we could save all information.
                if (adsClient.IsConnected)
                    adsClient.Dispose();

                bStopUpdateThread = true;
            }
        }

        #endregion        

        #region Register Class Function

        private void ExtensionPP_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Registers this PP-Page
        /// </summary>
        /// <param name="key">the registry key</param>
        [ComRegisterFunctionAttribute()]
        public static void RegisterClass(string key)
        {
            // Runs at COM registration. It removes the HKEY_CLASSES_ROOT\ prefix so the key can be
            // opened under Registry.ClassesRoot, adds an empty Control subkey, and stores the
            // assembly's CodeBase under InprocServer32. If the key or InprocServer32 is absent,
            // OpenSubKey returns null and the following call throws.
            StringBuilder sb = new System.Text.StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            RegistryKey ctrl = regKey.CreateSubKey("Control");
            ctrl.Close();
            RegistryKey inprocServer32 = regKey.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();
            regKey.Close();
        }

        /// <summary>
        /// Unregisters this PP-Page
        /// </summary>
        /// <param name="key">the regustry key</param>
        [ComUnregisterFunctionAttribute()]
        public static void UnregisterClass(string key)
        {
            // Runs at COM unregistration and removes the Control subkey; the false argument makes
            // DeleteSubKey skip the exception when a subkey is absent.
            StringBuilder sb = new System.Text.StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            regKey.DeleteSubKey("Control", false);
            RegistryKey inprocServer32 = regKey.OpenSubKey("InprocServer32", true);
            regKey.DeleteSubKey("CodeBase", false);
            regKey.Close();
        }
        #endregion

        /// <summary>
        /// Loads the mode and the four supported-service flags from the extension parameters;
        /// automatic mode is the inverse of CLIENTCUSTOMMODE. Only the presence of SUPPRP decides
        /// whether the other three flags are read; without it, all four boxes are cleared. The
        /// boxes are editable only in automatic mode.
        /// </summary>
        private void UpdateSuppServices()
        {
            XmlDocument docExtension = XmlHelper.ProduceExtensionXml(null, _ipItem as ITcSmExtensionOwner);

            autoMode.Checked = !XmlHelper.ReadExtensionParaBool(docExtension, "CLIENTCUSTOMMODE");

            if (XmlHelper.ExtensionParaExist(docExtension, "SUPPRP"))
            {
                suppRpBox.Checked = XmlHelper.ReadExtensionParaBool(docExtension, "SUPPRP");
                suppRpmBox.Checked = XmlHelper.ReadExtensionParaBool(docExtension, "SUPPRPM");
                suppCovBox.Checked = XmlHelper.ReadExtensionParaBool(docExtension, "SUPPCOV");
                suppCovPBox.Checked = XmlHelper.ReadExtensionParaBool(docExtension, "SUPPCOVP");
            }
            else
            {
                suppRpBox.Checked = false;
                suppRpmBox.Checked = false;
                suppCovBox.Checked = false;
                suppCovPBox.Checked = false;
            }

            if (autoMode.Checked)
            {
                suppRpBox.Enabled = true;
                suppRpmBox.Enabled = true;
                suppCovBox.Enabled = true;
                suppCovPBox.Enabled = true;
            }
            else
            {
                suppRpBox.Enabled = false;
                suppRpmBox.Enabled = false;
                suppCovBox.Enabled = false;
                suppCovPBox.Enabled = false;
            }
                        
        }

        /// <summary>
        /// Writes the mode and the four service flags into a freshly produced extension document
        /// and hands it back with ConsumeExtensionXml. CLIENTCUSTOMMODE is stored inverted, so a
        /// checked autoMode stores false.
        /// </summary>
        private void SaveSuppServices()
        {
            XmlDocument docExtension = XmlHelper.ProduceExtensionXml(_ipExtension, _ipItem as ITcSmExtensionOwner);

            XmlHelper.WriteExtensionPara(docExtension, "CLIENTCUSTOMMODE", !autoMode.Checked);

            XmlHelper.WriteExtensionPara(docExtension, "SUPPRP", suppRpBox.Checked);
            XmlHelper.WriteExtensionPara(docExtension, "SUPPRPM", suppRpmBox.Checked);
            XmlHelper.WriteExtensionPara(docExtension, "SUPPCOV", suppCovBox.Checked);
            XmlHelper.WriteExtensionPara(docExtension, "SUPPCOVP", suppCovPBox.Checked);

            XmlHelper.ConsumeExtensionXml(_ipExtension, _ipItem as ITcSmExtensionOwner, docExtension);
        }

        /// <summary>
        /// Loads the timing settings. USECYCLE chooses between the read and write cycle times and
        /// the requests-per-second limit, and useReqPerSeq is set to its opposite here. Stored
        /// values are raised to the boxes' minimums, e.g. a READCYCLE of 50 becomes 100. Missing
        /// values default to 1000 ms, 200 requests and 1000 ms. A value above a box's Maximum makes
        /// NumericUpDown throw ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateRemoteSettings()
        {
            XmlDocument docExtension = XmlHelper.ProduceExtensionXml(_ipExtension, _ipItem as ITcSmExtensionOwner);

            useReadSettings.Checked = XmlHelper.ReadExtensionParaBool(docExtension, "USECYCLE");
            useReqPerSeq.Checked = !useReadSettings.Checked;                
            
            if (XmlHelper.ExtensionParaExist(docExtension, "READCYCLE"))
            {
                readCycleTimeBox.Value = Math.Max(100, XmlHelper.ReadExtensionParaUInt(docExtension, "READCYCLE"));
            }
            else
            {
                readCycleTimeBox.Value = 1000;
            }

            if (XmlHelper.ExtensionParaExist(docExtension, "PERSEC"))
            {
                reqPerSecBox.Value = Math.Max(1, XmlHelper.ReadExtensionParaUInt(docExtension, "PERSEC"));
            }
            else
            {
                reqPerSecBox.Value = 200;
            }

            if (XmlHelper.ExtensionParaExist(docExtension, "WRITECYCLE"))
            {
                writeCycle.Value = Math.Max(100, XmlHelper.ReadExtensionParaUInt(docExtension, "WRITECYCLE"));
            }
            else
            {
                writeCycle.Value = 1000;
            }

            // In automatic mode, Apply is enabled and only the group chosen by USECYCLE is
            // editable: the two cycle boxes when it is set, the requests-per-second box otherwise.
            // In custom mode, Apply and every timing control are disabled.
            if (autoMode.Checked)
            {
                applyButton.Enabled = true;

                useReadSettings.Enabled = true;
                useReqPerSeq.Enabled = true;

                if (useReadSettings.Checked)
                {
                    readCycleTimeBox.Enabled = true;
                    writeCycle.Enabled = true;
                    reqPerSecBox.Enabled = false;                    
                }
                else
                {
                    readCycleTimeBox.Enabled = false;
                    writeCycle.Enabled = false;
                    reqPerSecBox.Enabled = true;                    
                }
            }
            else
            {
                applyButton.Enabled = false;

                reqPerSecBox.Enabled = false;                
                useReqPerSeq.Enabled = false;

                useReadSettings.Enabled = false;
                readCycleTimeBox.Enabled = false;
                writeCycle.Enabled = false;                
            }            
        }

        /// <summary>
        /// Stores all four timing values, truncating the decimals to uint. Any failure is
        /// swallowed, and the closing UpdateRemoteSettings reloads the controls from what was
        /// actually stored.
        /// </summary>
        private void SaveRemoteSettings()
        {
            XmlDocument docExtension = XmlHelper.ProduceExtensionXml(_ipExtension, _ipItem as ITcSmExtensionOwner);

            try
            {
                XmlHelper.WriteExtensionPara(docExtension, "USECYCLE", useReadSettings.Checked);
                XmlHelper.WriteExtensionPara(docExtension, "READCYCLE", (uint)readCycleTimeBox.Value);
                XmlHelper.WriteExtensionPara(docExtension, "WRITECYCLE", (uint)writeCycle.Value);
                XmlHelper.WriteExtensionPara(docExtension, "PERSEC", (uint)reqPerSecBox.Value);

                XmlHelper.ConsumeExtensionXml(_ipExtension, _ipItem as ITcSmExtensionOwner, docExtension);
            }
            catch (Exception)
            {
            }

            UpdateRemoteSettings();
        }

        /// <summary>
        /// Reads the supported services from the remote client through a new connection, stores
        /// them on the item and reloads the check boxes; any failure only shows a message box.
        /// InitChangeHandler wires this handler.
        /// </summary>
        private void updateSuppServicesButton_Click(object sender, EventArgs e)
        {
            try
            {
                BacnetClientConnection clientConn = new BacnetClientConnection(_ipItem, _ipSysMan);
                clientConn.ReadAndStoreClientInfos(_ipItem);
                clientConn.Dispose();                
                UpdateSuppServices();
            }
            catch (Exception)
            {
                MessageBox.Show("Could not read Client Information.");
            }
        }

        /// <summary>
        /// Must run once, after the initial load: each call adds another subscription, which would
        /// make every handler save twice.
        /// </summary>
        private void InitChangeHandler()
        {
            suppRpBox.CheckedChanged += new System.EventHandler(suppRpBox_CheckedChanged);
            suppRpmBox.CheckedChanged += new System.EventHandler(suppRpmBox_CheckedChanged);
            suppCovBox.CheckedChanged += new System.EventHandler(suppCovBox_CheckedChanged);
            suppCovPBox.CheckedChanged += new System.EventHandler(suppCovPBox_CheckedChanged);
            updateSuppServicesButton.Click += new System.EventHandler(updateSuppServicesButton_Click);

            autoMode.CheckedChanged += new System.EventHandler(autoMode_CheckedChanged);
        }

        /// <summary>
        /// Saves first so the new mode is stored, then reloads both panels so the enabled state of
        /// every control follows the mode.
        /// </summary>
        private void autoMode_CheckedChanged(object sender, EventArgs e)
        {
            SaveSuppServices();
            UpdateSuppServices();
            UpdateRemoteSettings();
        }

        /// <summary>
        /// Each service box writes all four flags, so the stored set always matches the boxes as a
        /// whole.
        /// </summary>
        private void suppRpBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveSuppServices();
        }

        private void suppRpmBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveSuppServices();
        }

        private void suppCovBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveSuppServices();
        }

        private void suppCovPBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveSuppServices();
        }

        /// <summary>
        /// Uses MouseClick instead of CheckedChanged, so only user clicks save; programmatic
        /// Checked changes in UpdateRemoteSettings do not. By the time this runs, the click has
        /// already toggled Checked, and SaveRemoteSettings stores that state as USECYCLE.
        /// </summary>
        private void useReadSettings_MouseClick(object sender, MouseEventArgs e)
        {
            SaveRemoteSettings();
            UpdateRemoteSettings();
        }

        /// <summary>
        /// Only USECYCLE is stored and useReqPerSeq is derived from it, so a click here flips
        /// useReadSettings instead. Example: with USECYCLE true, a click stores false, and
        /// UpdateRemoteSettings enables reqPerSecBox and disables both cycle boxes.
        /// </summary>
        private void useReqPerSeq_MouseClick(object sender, MouseEventArgs e)
        {
            useReadSettings.Checked = !useReadSettings.Checked;

            SaveRemoteSettings();
            UpdateRemoteSettings();

        }

        private void useCovSettings_MouseClick(object sender, MouseEventArgs e)
        {
            SaveRemoteSettings();
        }

        private void useWriteSettings_MouseClick(object sender, MouseEventArgs e)
        {
            SaveRemoteSettings();
        }

        /// <summary>
        /// ValueChanged also fires for programmatic changes, such as the clamping done after a
        /// walk, so those values are persisted too.
        /// </summary>
        private void readCycleTimeBox_ValueChanged(object sender, EventArgs e)
        {
            SaveRemoteSettings();
        }
               
        private void writeCycle_ValueChanged(object sender, EventArgs e)
        {
            SaveRemoteSettings();
        }
                
        private void reqPerSecBox_ValueChanged(object sender, EventArgs e)
        {
            SaveRemoteSettings();
        }

        /// <summary>
        /// Clears any pending stop request and starts a below-normal-priority worker only when none
        /// exists or the last one is not Running; lock(this) keeps two callers from both creating a
        /// thread.
        /// </summary>
        private void UpdateData()
        {
            lock (this)
            {
                bStopUpdateThread = false;
                if ((updateThread == null) || (updateThread.ThreadState != ThreadState.Running))
                {
                    updateThread = new Thread(new ThreadStart(UpdateDataThread));
                    updateThread.Priority = ThreadPriority.BelowNormal;
                    updateThread.Start();
                }                                
            }
        }

        /// <summary>
        /// Runs on the UI thread and adds every queued row, colouring each by its new index. It is
        /// posted after each object and once after the walk; a call that finds the queue empty adds
        /// nothing.
        /// </summary>
        private void DrawItems()
        {
            dataGridView1.SuspendLayout();
            while (lineList.Count > 0)
            {
                object[] lineEntry = lineList.Dequeue();
                dataGridView1.Rows.Add(lineEntry);
                ColorizeGridRow(dataGridView1.Rows.Count - 1);
            }
            dataGridView1.ResumeLayout();
        }

        /// <summary>
        /// Resets the counters and tick arrays, walks the object tree, and then posts a delegate
        /// that computes the statistics. Delegates posted from one thread with BeginInvoke run in
        /// order, so the grid clear comes before every DrawItems and the statistics see the
        /// finished counters. Any exception, including the callback's stop exception, ends the walk
        /// quietly and clears the stop flag.
        /// </summary>
        private void UpdateDataThread()
        {
            try
            {
                lineList.Clear();
                readP = 0;
                readPRpm = 0;
                writeP = 0;
                // Converts the task cycle from 100 ns units to milliseconds with integer division:
                // 100000 gives 10 ms, and anything under 10000 gives 0.
                taskCycleTimeMs = BACnetDeviceConfiguration.GetBACnetTaskCycleTime100ns(_ipSysMan, BACnetExtension.GetDeviceTreeItem(_ipItem)) / 10000;
                readCycleTime = 0;
                writeCycleTime = 0;

                this.BeginInvoke(new MethodInvoker(delegate { dataGridView1.Rows.Clear(); }));

                TreeItemHelper treeHelper = new TreeItemHelper();
                treeHelper.AddedObjInfo += new NewObjInfo(treeHelper_AddedObjInfo);
                writeTickState = new float[256];
                readTickState = new float[256];
                // Raises AddedObjInfo once per object, so the handler fills the counters and the
                // queue before the following DrawItems and statistics delegates are posted.
                treeHelper.InitObjTree(_ipItem);

                this.BeginInvoke(new MethodInvoker(delegate { DrawItems(); }));

                this.BeginInvoke(new MethodInvoker(delegate
                {
                    // The poll cycles are limited to 255 task cycles, e.g. 255 * 10 ms = 2550 ms.
                    // Value is clamped before Maximum is lowered, and the ValueChanged handler
                    // stores the clamped value in the extension. A task cycle below 1 ms (0 here)
                    // sets no limit, and the tick modulo then shows 255.
                    if (taskCycleTimeMs > 0)
                    {
                        if (readCycleTimeBox.Value > 255 * taskCycleTimeMs)
                            readCycleTimeBox.Value = 255 * taskCycleTimeMs;
                        readCycleTimeBox.Maximum = 255 * taskCycleTimeMs;

                        if (writeCycle.Value > 255 * taskCycleTimeMs)
                            writeCycle.Value = 255 * taskCycleTimeMs;
                        writeCycle.Maximum = 255 * taskCycleTimeMs;
                    }

                    // Largest tick modulo that still fits the average read poll time: the summed
                    // poll times divided by readP, then divided by the task cycle, capped at 255.
                    // Example: a readCycleTime of 30000 over a readP of 30 averages 1000 ms; with
                    // a 10 ms task this gives 100.
                    uint maxReadTickMod = taskCycleTimeMs > 0 ? (uint)(readCycleTime / (float)readP) / taskCycleTimeMs : 255;
                    maxReadTickMod = maxReadTickMod > 255 ? 255 : maxReadTickMod;

                    // Peak read load of any tick slot, rounded up: 3 plain reads and 2 RPM reads
                    // in one slot sum to 3.05 and give 4.
                    uint maxReqsPerCycle = 0;
                    foreach (float item in readTickState)
                    {
                        float value = (float)item;
                        maxReqsPerCycle = Math.Ceiling(value) > maxReqsPerCycle ? (uint)Math.Ceiling(value) : maxReqsPerCycle;
                    }

                    // The same peak for writes, where each property counts 1.
                    uint maxWriteReqsPerCycle = 0;
                    foreach (float item in writeTickState)
                    {
                        float value = (float)item;
                        maxWriteReqsPerCycle = Math.Ceiling(value) > maxWriteReqsPerCycle ? (uint)Math.Ceiling(value) : maxWriteReqsPerCycle;
                    }

                    string statText = "";
                    string statValue = "";

                    statText += "Properties Read:\r\n";
                    statValue += readP + "\r\n";
                    statText += "Properties Write:\r\n";
                    statValue += writeP + "\r\n";
                    statText += "BACnet Cycletime:\r\n";
                    statValue += taskCycleTimeMs + " ms\r\n";
                    statText += "Max. Tickmodulo:\r\n";
                    statValue += maxReadTickMod + "\r\n";
                    // Rates are shown only when properties exist, because they divide by readP or
                    // writeP.
                    if (readP > 0)
                    {
                        statText += "Max. Read Req./sec.:\r\n";
                        // Estimated read requests per second: plain reads plus one request per 50
                        // RPM reads (integer division), times the polls per second implied by the
                        // average poll time. Example: a readP of 120 with a readPRpm of 100 gives
                        // 20 + 2 = 22 requests; a readCycleTime of 120000 averages 1000 ms, so the
                        // result is 22 per second.
                        statValue += Math.Ceiling(((float)(readP - readPRpm + (readPRpm / 50)) * (1000 / (readCycleTime / (float)readP)))) + "\r\n";
                        statText += "Max. Read Req./Cycle:\r\n";
                        statValue += maxReqsPerCycle + "\r\n";
                    }
                    if (writeP > 0)
                    {
                        statText += "Max. Write Req./sec.:\r\n";
                        // Write requests per second: writeP times the writes per second implied by
                        // the average cycle. Example: a writeP of 10 with a writeCycleTime of 5000
                        // averages 500 ms, giving 10 * 2 = 20.
                        statValue += Math.Ceiling((float)writeP * (1000 / (writeCycleTime / (float)writeP))) + "\r\n";
                        statText += "Max. Write Req./Cycle:\r\n";
                        statValue += maxWriteReqsPerCycle + "\r\n";
                    }

                    statTxtBox.Text = statText;
                    statValBox.Text = statValue;

                }));
            }
            catch (Exception)
            {
                bStopUpdateThread = false;
            }
        }

        /// <summary>
        /// Called from the tree walk once per object. Throwing when a stop is requested unwinds
        /// InitObjTree into the worker's catch. Two passes over the object's supported online
        /// properties count the active process inputs as reads and the active process outputs as
        /// writes, each adding a row to lineList. The closing post lets rows appear while the walk
        /// continues.
        /// </summary>
        void treeHelper_AddedObjInfo(BACnetObjectInfo objInfo)
        {
            if (bStopUpdateThread)
                throw new Exception("Terminated by user");


            foreach (BACnetPropertyIdentifier item in PropertyDescriptions.GetSupportedOnlineProps(objInfo.objId.GetObjType(), true))
            {
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)item);

                string propName = propDesc.propName;

                if ((propDesc.isProcessInData((ushort)objInfo.objId.GetObjType(), true) == true)
                    && (BACnetObjectConfiguration.IsPropProcessInputDataActive(objInfo.doc, item, true) == true))
                {
                    // For Schedule objects, PresentValueReal is the only special present value
                    // identifier listed, under the name PresentValue, so the schedule yields one
                    // row rather than one per variant.
                    if ((objInfo.objId.GetObjType() == BACnetObjectType.Schedule)
                        && (PropertyDescriptions.IsSpecialPresentValue((uint)item) == true))
                    {
                        if (item != BACnetPropertyIdentifier.PresentValueReal)
                            continue;
                        propName = "PresentValue";
                    }
                    ClientPDInCfg configInData = BACnetObjectConfiguration.GetClientPDInCfg(objInfo.doc, (ushort)item);

                    readP += 1;
                    // RPM reads weigh 0.025 in their tick slot, so 40 of them load the slot like
                    // one plain read; they are also counted in readPRpm for the rate estimate.
                    if ((configInData.GetReadMode() == PdReadMode.RpmC) || (configInData.GetReadMode() == PdReadMode.RpmO))
                    {
                        readTickState[configInData.GetTickModulo()] += 0.025f;
                        readPRpm += 1;
                    }
                    else
                    {
                        readTickState[configInData.GetTickModulo()] += 1;
                    }
                    readCycleTime += (float)configInData.timeDataPoll;

                    // Values follow the grid columns: the priority stays empty for reads, while
                    // CovInc and Resub come from the COV increment and the COV time.
                    lineList.Enqueue(new object [] {
                                        objInfo.objName, 
                                        propName, 
                                        "Read", 
                                        configInData.GetReadMode().ToString(), 
                                        configInData.timeDataPoll,
                                        configInData.GetTickModulo(),
                                        "",
                                        configInData.covInc.ToString(),
                                        configInData.timeDataCOV.ToString()
                    });
                }
            }

            foreach (BACnetPropertyIdentifier item in PropertyDescriptions.GetSupportedOnlineProps(objInfo.objId.GetObjType(), true))
            {
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)item);


                if ((propDesc.isProcessOutData((ushort)objInfo.objId.GetObjType(), true) == true)
                    && (BACnetObjectConfiguration.IsPropProcessOutputDataActive(objInfo.doc, item, true) == true))
                {
                    ClientPDOutCfg configOutData = BACnetObjectConfiguration.GetClientPDOutCfg(objInfo.doc, (ushort)item);

                    writeP += 1;
                    writeTickState[configOutData.GetTickModulo()] += 1;
                    writeCycleTime += (float)configOutData.cycleTime;

                    // Write rows show the priority and leave the two COV columns empty.
                    lineList.Enqueue(new object[]{objInfo.objName,
                                                  propDesc.propName,
                                                  "Write",
                                                  configOutData.GetWriteMode().ToString(),
                                                  configOutData.cycleTime,
                                                  configOutData.GetTickModulo(),
                                                  configOutData.GetPriority().ToString(),
                                                  "",
                                                  ""
                    });
                }
            }

            this.BeginInvoke(new MethodInvoker(delegate { DrawItems(); }));
        }

        /// <summary>
        /// With Shift held, every sibling under the parent whose XML marks it as a client is added
        /// to the wizard; otherwise, only the client or server item resolved from this page is
        /// added. The parent's children are indexed from 1, hence i + 1. The grid is rebuilt after
        /// the dialog closes.
        /// </summary>
        private void wizardButton_Click(object sender, EventArgs e)
        {
            ProcessDataWizardDialog wizardDlg = new ProcessDataWizardDialog();

            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                for (int i = 0; i < this._ipItem.Parent.ChildCount; i++)
                {
                    ITcSmTreeItem item = this._ipItem.Parent[i + 1];
                    XmlDocument xml = BACnetExtension.GetXml(item);

                    if (BACnetExtension.IsClient(xml))
                    {
                        wizardDlg.InitObjectsAndProperties(_ipSysMan, item);
                        wizardDlg.InitClientSettings(item);
                    }
                }
            }
            else
            {
                wizardDlg.InitObjectsAndProperties(_ipSysMan, BACnetObjectExtension.GetClientServerTreeItem(_ipItem));
                wizardDlg.InitClientSettings(BACnetObjectExtension.GetClientServerTreeItem(_ipItem));                
            }

            wizardDlg.ShowDialog();
            UpdateData();
        }

        #region column highlighting
        /// <summary>
        /// Alternates row colours by index: light gray for odd rows and white for even rows. The
        /// colours are stored in each cell's style and stay with the row when it moves, so after
        /// sorting, dataGridView1_Sorted recolours all rows by their new positions.
        /// </summary>
        protected void ColorizeGridRow(int row)
        {
            if (row % 2 == 1)
            {
                for (int i = 0; i < this.dataGridView1.Columns.Count; i++)
                {
                    this.dataGridView1[i, row].Style.BackColor = Color.LightGray;
                }
            }
            else
            {
                for (int i = 0; i < this.dataGridView1.Columns.Count; i++)
                {
                    this.dataGridView1[i, row].Style.BackColor = Color.White;
                }
            }
        }

        protected void ColorizeGridRows()
        {
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                ColorizeGridRow(i);
            }
        }
        #endregion

        private void dataGridView1_Sorted(object sender, EventArgs e)
        {
            ColorizeGridRows();
        }

        /// <summary>
        /// Stops a running walk and disables Apply, then posts the work so the click handler
        /// returns first. While the client mode and tick modulos are computed, object-ID and
        /// max-object checks are skipped and recalculation on the parent is turned off; failures
        /// there are swallowed, so the restore steps still run. UpdateData then clears the stop
        /// flag and rebuilds the grid, and Apply is re-enabled even after an error.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            bStopUpdateThread = true;
            applyButton.Enabled = false;

            this.BeginInvoke(new MethodInvoker(delegate
            {
                try
                {
                    // Starting invoke ID, passed by reference to OptimizeClientTickModulo.
                    byte invokeId = 0;

                    ExtensionCtrl.skipObjIdChecks = true;
                    ExtensionCtrl.skipMaxObjCheck = true;
                    ExtensionHelper.ExtHelper.DisableRecalc(this._ipItem.Parent);
                    try
                    {
                        ProcessDataWizardFunctions functions = new ProcessDataWizardFunctions(_ipItem);
                        functions.CalculateAndApplyClientMode(_ipSysMan, _ipItem);
                        functions.OptimizeClientTickModulo(_ipSysMan, BACnetExtension.GetDeviceTreeItem(_ipItem), ref invokeId);
                    }
                    catch (Exception)
                    {
                    }
                    ExtensionHelper.ExtHelper.EnableRecalc(this._ipItem.Parent);
                    ExtensionCtrl.skipObjIdChecks = false;
                    ExtensionCtrl.skipMaxObjCheck = false;
                    UpdateData();                    
                }
                catch (Exception)
                {                    
                }
                applyButton.Enabled = true;
            }));
        }

        /// <summary>
        /// Edits the RPM limits stored in the TcIoBACnetRpmCfg parameter. Existing data is
        /// deserialized into the dialog; otherwise, 80 properties per request and 40 requests are
        /// offered. Only OK writes both values back and consumes the parameters on the item.
        /// </summary>
        private void advancedRpmSettings_Click(object sender, EventArgs e)
        {
            AdvancedClientSettingsDialog dialog = new AdvancedClientSettingsDialog();
            XmlDocument xml = BACnetExtension.GetXml(_ipItem);

            if (XmlHelper.HexBinParameterExists(xml, "TcIoBACnetRpmCfg"))
            {
                byte[] data = XmlHelper.ReadParameterHexData(xml, "TcIoBACnetRpmCfg");
                TcIoRpmSettings settings = ExtensionHelper.Deserializer<TcIoRpmSettings>.RawDeserialize(data);
                dialog.propPerRpmBox.Value = settings.propsPerReq;
                dialog.maxRequestsBox.Value = settings.maxRequests;
            }
            else
            {
                dialog.propPerRpmBox.Value = 80;
                dialog.maxRequestsBox.Value = 40;
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                BACnetClientConfiguration.SetRpmMaxParameter(xml, (uint)dialog.propPerRpmBox.Value, (uint)dialog.maxRequestsBox.Value);
                XmlHelper.ConsumeParameters(_ipItem, xml);
            }
        }

        /// <summary>
        /// Stops a running walk, then copies this page's mode, service flags and timing settings
        /// from the controls to every selected item whose XML marks it as a client. A failure on
        /// one item is swallowed, so the remaining items are still written.
        /// </summary>
        private void copyButton_Click(object sender, EventArgs e)
        {
            bStopUpdateThread = true;

            PropertySelectionDialog dialog = new PropertySelectionDialog();
            dialog.Init(_ipItem, false, false, false, true);
            dialog.EnableMultiSelect();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                List<ITcSmTreeItem> clients = dialog.GetSelectedClients();

                foreach (ITcSmTreeItem item in clients)
                {
                    try
                    {
                        XmlDocument xmlConfiguration = BACnetExtension.GetXml(item);

                        if (BACnetExtension.IsClient(xmlConfiguration))
                        {
                            XmlDocument docExtension = XmlHelper.ProduceExtensionXml(null, item as ITcSmExtensionOwner);

                            XmlHelper.WriteExtensionPara(docExtension, "CLIENTCUSTOMMODE", !autoMode.Checked);

                            XmlHelper.WriteExtensionPara(docExtension, "SUPPRP", suppRpBox.Checked);
                            XmlHelper.WriteExtensionPara(docExtension, "SUPPRPM", suppRpmBox.Checked);
                            XmlHelper.WriteExtensionPara(docExtension, "SUPPCOV", suppCovBox.Checked);
                            XmlHelper.WriteExtensionPara(docExtension, "SUPPCOVP", suppCovPBox.Checked);

                            XmlHelper.WriteExtensionPara(docExtension, "USECYCLE", useReadSettings.Checked);
                            XmlHelper.WriteExtensionPara(docExtension, "READCYCLE", (uint)readCycleTimeBox.Value);
                            XmlHelper.WriteExtensionPara(docExtension, "WRITECYCLE", (uint)writeCycle.Value);
                            XmlHelper.WriteExtensionPara(docExtension, "PERSEC", (uint)reqPerSecBox.Value);

                            XmlHelper.ConsumeExtensionXml(null, item as ITcSmExtensionOwner, docExtension);
                        }
                    }
                    catch (Exception)
                    {                        
                    }
                }
            }
        }        
    }
}
