/*
 * Property page that edits the MS/TP settings of a BACnet device item in the TwinCAT system
 * manager, and registers itself as a COM control. Init walks the tree below the node found at path
 * TIID and records each EL6861 item of type 5 in adapterCache, then fills the adapter list from
 * it. Init2 loads the station address, the timeouts, MaxMaster and MaxInfoFrames from the item's
 * XML or from its server child, and selects the configured adapter; only after that does it attach
 * the change handlers. Each handler gets fresh XML with BACnetExtension.GetXml, creates the
 * parameter if it is absent, writes the new value and hands the document back with
 * ConsumeParameters. The adapter and baud rate handlers also serialize a BACnetMsTpCfg structure
 * into the device's hex parameter, and the baud rate handler pushes the new rate to the adapter
 * item first.
 */
namespace TwinCAT.BACnet.ExtensionControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using TCatSysManagerLib;
    using Microsoft.Win32;
    using TwinCAT.BACnet;
    using TwinCAT.BACnet.Extension;
    using TwinCAT.BACnet.BACnetDefinitions;
    using TwinCAT.BACnet.Ads;
    using TwinCAT.Ads;
    using TwinCAT.BACnet.ExtensionHelper;

    /// <summary>
    /// COM identity under which the host creates this page; RegisterClass and UnregisterClass below
    /// maintain the registry entries for this class.
    /// </summary>
    [Guid("89BB4555-5A9A-43a0-89C5-19A4697E5C60"), ComVisible(true), ProgId("BACnetDeviceSettings.MsTpSettingsPP")]
    public class BACnetMsTpSettings : UserControl, ITcSmExtensionPP3
    {
        private const uint ADSIGRP_BACNET_DEV_READ_ADVANCEDPARAMETERS = 0x1F;
        /// <summary>
        /// Device tree item being edited. Every handler reads and writes its XML, so Init or Init2
        /// must set it before any control event fires.
        /// </summary>
        protected ITcSmTreeItem _ipItem;
        /// <summary>
        /// System manager used to turn the adapter paths stored in adapterCache back into tree
        /// items.
        /// </summary>
        private ITcSysManager2 _ipSysMan;

        public bool updating;

        /// <summary>
        /// Extension created by the last scan; each successful version check in scanButton_Click
        /// replaces it.
        /// </summary>
        private BACnetDeviceExtension m_devEx;

        /// <summary>
        /// Maps adapter display name to tree path. Its keys fill adapterBox, so the handlers use
        /// the selected combo entry as the lookup key; a second adapter with the same name keeps
        /// the path of the first.
        /// </summary>
        private Dictionary<string, string> adapterCache = new Dictionary<string, string>();

        #region Variables

        private XmlDocument doc = new XmlDocument();

        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private NumericUpDown stationAddrBox;

        private GroupBox groupBox2;
        private Label label4;
        private ComboBox adapterBox;
        private Label label3;
        private ComboBox baudRateBox;
        private GroupBox mstpParmsGroup;
        private NumericUpDown usageTimeoutBox;
        private NumericUpDown replyTimeoutBox;
        private Label label5;
        private Label label2;
        private GroupBox groupBox3;
        private Label label6;
        private Button scanButton;
        private NumericUpDown maxInfoFramesBox;
        private Label label8;
        private NumericUpDown maxMasterBox;
        private Label label7;

        /// <summary>
        /// Baud rates offered in baudRateBox. UpdateBaudrate adds them as boxed uint values, so
        /// selecting an entry needs a uint of equal value.
        /// </summary>
        private static uint[] baudRates = new uint[] { 9600, 19200, 38400, 57600, 76800, 115200 };
        #endregion

        public BACnetMsTpSettings()
        {
            // Builds the controls only; the tree items arrive later through Init or Init2.
            this.InitializeComponent();

        }

        /// <summary>
        /// Releases the runtime callable wrappers of the host objects when the control is
        /// collected; the IsComObject checks skip instances that are not COM wrappers.
        /// </summary>
        ~BACnetMsTpSettings()
        {
            if (_ipItem != null && Marshal.IsComObject(_ipItem))
            {
                Marshal.ReleaseComObject(_ipItem);
            }

            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
                Marshal.ReleaseComObject(_ipSysMan);
        }

        #region ITcSmExtensionPP Member

        /// <summary>
        /// Size this page reports to the host, independent of the designer size set in
        /// InitializeComponent.
        /// </summary>
        public void GetSize(ref int pcx, ref int pcy)
        {
            pcx = 400;
            pcy = 268;
        }

        public void OnClose()
        {
            //nothing to do
        }

        public string Caption
        {
            // Title the host shows for this page.
            get { return "MS/TP"; }
        }

        #endregion

        /// <summary>
        /// Depth-first walk over the tree; children are indexed from 1, hence i + 1. Each level has
        /// its own try block. An exception inside a child's call is caught there, and the caller's
        /// loop goes on with the next sibling. An exception while reading this item ends only its
        /// own remaining children.
        /// </summary>
        public void TraverseTree(ITcSmTreeItem ipItem)
        {
            try
            {
                if (ipItem.ItemType == 5)
                    if (ipItem.ItemSubTypeName.StartsWith("EL6861"))
                        if (!this.adapterCache.ContainsKey(ipItem.Name))
                            this.adapterCache.Add(ipItem.Name, ipItem.PathName);

                for (int i = 0; i < ipItem.ChildCount; i++)
                    this.TraverseTree(ipItem.get_Child(i + 1));
            }
            catch (Exception)
            {
            }
        }

        #region ITcSmExtension Member

        /// <summary>
        /// Stores the host objects and rebuilds the adapter list from scratch. Both the combo and
        /// the cache are cleared first, so repeated calls do not pile up entries.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan,
            ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
            _ipSysMan = ipSysMan;
            _ipItem = ipItem;


            this.adapterBox.Items.Clear();
            adapterCache.Clear();
            // The walk starts at the node with path TIID; GetDeviceTreeItem uses the same path as
            // its stopping point.
            ITcSmTreeItem io = this._ipSysMan.LookupTreeItem("TIID");
            this.TraverseTree(io);

            foreach (string key in adapterCache.Keys)
                this.adapterBox.Items.Add(key);
        }

        /// <summary>
        /// Entry point the host calls with the item to edit. Values are assigned to the controls
        /// before InitChangeHandler runs, so loading them does not fire the handlers that write
        /// back into the XML.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem,
            ITcSmExtension ipExtension,
                          bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipItem = ipItem;
            this.Init(ipSysMan, ipItem, ipExtension);
            XmlDocument doc1 = BACnetExtension.GetXml(ipItem);
            try
            {
                // Each value is read only if the parameter exists; otherwise the designer default
                // stays (station 0, reply timeout 255, usage timeout 20). A stored value outside a
                // box's range makes the Value setter throw, and the catch below then skips the
                // remaining reads.
                if (XmlHelper.HexBinParameterExists(doc1, "BACnetStationAddr"))
                {
                    this.stationAddrBox.Value = (decimal)XmlHelper.ReadParameterValueUInt16(doc1, "BACnetStationAddr");
                }

                if (XmlHelper.HexBinParameterExists(doc1, "BACnetMsTpReplyTimeout"))
                {
                    this.replyTimeoutBox.Value = (decimal)XmlHelper.ReadParameterValueUInt16(doc1, "BACnetMsTpReplyTimeout");
                }

                if (XmlHelper.HexBinParameterExists(doc1, "BACnetMsTpTokenTimeout"))
                {
                    this.usageTimeoutBox.Value = (decimal)XmlHelper.ReadParameterValueUInt16(doc1, "BACnetMsTpTokenTimeout");
                }

                ITcSmTreeItem serverItem = BACnetExtension.GetServer(ipItem);

                // MaxMaster and MaxInfoFrames come from the server item's first child when one
                // exists, because their handlers write there too. Otherwise the device parameters
                // are used, falling back to 127 and 30 when absent.
                if (serverItem != null && serverItem.ChildCount > 0)
                {
                    XmlDocument serverDoc = BACnetExtension.GetXml(serverItem.get_Child(1));

                    this.maxMasterBox.Value = (decimal)BACnetObjectConfiguration.ReadProperty<uint>(serverDoc, BACnetPropertyIdentifier.MaxMaster);
                    this.maxInfoFramesBox.Value = (decimal)BACnetObjectConfiguration.ReadProperty<uint>(serverDoc, BACnetPropertyIdentifier.MaxInfoFrames);
                }
                else
                {
                    if (XmlHelper.ValueParameterExists(doc1, "MaxMaster"))
                    {
                        this.maxMasterBox.Value = (decimal)XmlHelper.ReadParameterValueUInt32(doc1, "MaxMaster");
                    }
                    else
                    {
                        this.maxMasterBox.Value = 127;
                    }

                    if (XmlHelper.ValueParameterExists(doc1, "MaxInfoFrames"))
                    {
                        this.maxInfoFramesBox.Value = (decimal)XmlHelper.ReadParameterValueUInt32(doc1, "MaxInfoFrames");
                    }
                    else
                    {
                        this.maxInfoFramesBox.Value = 30;
                    }

                }

                // Selecting the adapter here fires no handler yet, so the baud rate is read
                // straight from the adapter's own MS/TP configuration.
                ITcSmTreeItem mstpElement = BACnetDeviceConfiguration.GetMstpELItem(doc1, ipSysMan);
                if (mstpElement != null)
                {
                    this.adapterBox.SelectedItem = mstpElement.Name;
                    this.UpdateBaudrate(BACnetDeviceConfiguration.GetBACnetMsTpCfg(mstpElement));
                }
            }
            catch (Exception)
            {
            }
            // Runs even after a failed load, so the controls still persist later edits.
            this.InitChangeHandler();
        }

        /// <summary>
        /// Wires each editable control to the handler that persists it; the scan button is wired in
        /// InitializeComponent instead.
        /// </summary>
        private void InitChangeHandler()
        {
            adapterBox.SelectedIndexChanged += new EventHandler(adapterBox_SelectedIndexChanged);
            baudRateBox.SelectedIndexChanged += new EventHandler(baudRateBox_SelectedIndexChanged);
            stationAddrBox.ValueChanged += new EventHandler(stationAddrBox_ValueChanged);
            replyTimeoutBox.ValueChanged += new EventHandler(replyTimeoutBox_ValueChanged);
            usageTimeoutBox.ValueChanged += new EventHandler(UsageTimeoutBox_ValueChanged);
            maxMasterBox.ValueChanged += new EventHandler(maxMasterBox_ValueChanged);
            maxInfoFramesBox.ValueChanged += new EventHandler(maxInfoFramesBox_ValueChanged);
        }

        /// <summary>
        /// Only traces and calls UpdateData, which has no body, so showing or hiding the page
        /// neither saves nor reloads anything.
        /// </summary>
        public void SetActivate(bool newActivateState)
        {
            Trace.WriteLine("SetActive to " + newActivateState);

            UpdateData(true);
        }

        public void UpdateData(bool bSaveAndValidate)
        {
        }

        #endregion

        #region Events

        private void ExtensionPP_Load(object sender, EventArgs e)
        {

        }

        #endregion

        #region Register / Unregister the DotNet Configurator

        /// <summary>
        /// Runs during COM registration of the assembly. It marks the class as a control and
        /// records the assembly location so the host can load it.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access.
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key.
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }

        /// <summary>
        /// Counterpart that runs during COM unregistration of the assembly.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access.
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist.
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32.
            k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing.
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key.
            k.Close();
        }

        #endregion

        #region Private Helper functions

        /// <summary>
        /// Reads the numeric ItemId from the item's produced XML. It throws if the node is missing,
        /// or if int.Parse rejects its text.
        /// </summary>
        private static int GetItemId(ITcSmTreeItem ipItem)
        {
            string txt = ipItem.ProduceXml(false);
            XmlDocument dev = new XmlDocument();
            dev.LoadXml(txt);
            return Int32.Parse(dev.SelectSingleNode("/TreeItem/ItemId").InnerText);
        }

        /// <summary>
        /// Climbs parents until it reaches the item whose parent has path TIID, that is, the
        /// top-level item below that node. An item already directly below it is returned unchanged.
        /// </summary>
        private ITcSmTreeItem GetDeviceTreeItem(ITcSmTreeItem ipItem)
        {
            ITcSmTreeItem deviceTreeItem = ipItem;

            while (deviceTreeItem.Parent.PathName != "TIID")
                deviceTreeItem = deviceTreeItem.Parent;

            return deviceTreeItem;
        }

        private void ConsumeParameter()
        {
        }

        /// <summary>
        /// Fills the list on first use only, then selects the entry equal to cfg.baudRate. Once the
        /// handlers are attached, a selection change here fires baudRateBox_SelectedIndexChanged,
        /// which writes the rate back to the adapter and to the device.
        /// </summary>
        private void UpdateBaudrate(BACnetMsTpCfg cfg)
        {
            if (this.baudRateBox.Items.Count == 0)
            {
                foreach (uint baudrate in baudRates)
                    this.baudRateBox.Items.Add(baudrate);
            }

            this.baudRateBox.SelectedItem = cfg.baudRate;
        }

        #endregion

        #region Event delegates

        /// <summary>
        /// Resolves the chosen adapter through adapterCache and points the device's EtherCAT
        /// address info at it, by name and by ItemId. It then copies the adapter's MS/TP
        /// configuration into the device's BACnetMsTpCfg hex parameter. Any exception is swallowed,
        /// and the steps after it are not run.
        /// </summary>
        private void adapterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ITcSmTreeItem adapter = this._ipSysMan.LookupTreeItem(this.adapterCache[(string)this.adapterBox.SelectedItem]);
                XmlDocument doc = BACnetExtension.GetXml(_ipItem);
                XmlNode etherNameNode = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Ecat/EtherCATDeviceName");
                XmlNode etherIdNode = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Ecat/EtherCATDeviceId");

                if (etherNameNode != null)
                    etherNameNode.InnerText = adapter.Name;

                etherIdNode.InnerText = BACnetExtension.GetXml(adapter).SelectSingleNode("/TreeItem/ItemId").InnerText;

                BACnetMsTpCfg cfg = BACnetDeviceConfiguration.GetBACnetMsTpCfg(adapter);

                // Creates the hex parameter when missing, so the data write that follows has a
                // node to fill.
                if (!XmlHelper.HexBinParameterExists(doc, "BACnetMsTpCfg"))
                {
                    XmlHelper.AddParameterHexBin(doc, "BACnetMsTpCfg", 0x30A0074UL);
                }

                // Raw byte image of the structure, which is the form the hex parameter stores.
                byte[] data = Deserializer<BACnetMsTpCfg>.RawSerialize(cfg);
                XmlHelper.WriteParameterHexData(doc, "BACnetMsTpCfg", data);

                XmlHelper.ConsumeParameters(_ipItem, doc);

                //Update baudrate from selected MS/TP adapter
                this.UpdateBaudrate(cfg);
            }
            catch (Exception)
            {
            }
        }

        private void slaveModeBox_MouseClick(object sender, MouseEventArgs e)
        {
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        /// <summary>
        /// The box limits the station address to 0–255, so the ushort cast cannot overflow.
        /// </summary>
        private void stationAddrBox_ValueChanged(object sender, EventArgs e)
        {
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);

            if (!XmlHelper.HexBinParameterExists(doc, "BACnetStationAddr"))
            {
                XmlHelper.AddParameterByte(doc, "BACnetStationAddr", 0x30A0076UL);
            }

            XmlHelper.WriteParameterValue(doc, "BACnetStationAddr", (ushort)this.stationAddrBox.Value);
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        private void networkNrBox_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With an adapter selected, the new rate is set in the adapter's XML and consumed by the
        /// adapter, and cfg is reread so the device gets the adapter's full configuration. With no
        /// adapter, a default structure carrying only the rate is stored. Example: choosing 38400
        /// writes 38400 into the adapter, then the same value into the device's BACnetMsTpCfg.
        /// </summary>
        private void baudRateBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            BACnetMsTpCfg cfg = new BACnetMsTpCfg();
            XmlDocument doc = new XmlDocument();

            if (this.adapterBox.SelectedItem != null)
            {
                ITcSmTreeItem adapter = this._ipSysMan.LookupTreeItem(this.adapterCache[(string)this.adapterBox.SelectedItem]);
                doc = BACnetExtension.GetXml(adapter);
                //set new baudrate in BACnetMsTpCfg parameter                
                BACnetDeviceConfiguration.SetBaudrate(doc, (uint)this.baudRateBox.SelectedItem);

                //consume to EL6861 adapter
                adapter.ConsumeXml(doc.OuterXml);

                //update control
                cfg = BACnetDeviceConfiguration.GetBACnetMsTpCfg(adapter);
            }

            // The device XML is fetched again here, replacing the adapter document, so the device
            // parameters are edited rather than the adapter's.
            doc = BACnetExtension.GetXml(_ipItem);

            if (!XmlHelper.HexBinParameterExists(doc, "BACnetMsTpCfg"))
            {
                XmlHelper.AddParameterHexBin(doc, "BACnetMsTpCfg", 0x30A0074UL);
            }

            cfg.baudRate = (uint)this.baudRateBox.SelectedItem;
            byte[] data = Deserializer<BACnetMsTpCfg>.RawSerialize(cfg);
            XmlHelper.WriteParameterHexData(doc, "BACnetMsTpCfg", data);

            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        private void scanButton_Click(object sender, EventArgs e)
        {
            try
            {
                BACnetDeviceConnection dev_con = new BACnetDeviceConnection(_ipItem, _ipSysMan);
                if (dev_con.IsStackVersionGreater("2.2.0.0"))
                {
                    m_devEx = new BACnetDeviceExtension();
                    m_devEx.Init3(_ipItem, _ipSysMan);
                    bool show_ui = false;
                    m_devEx.ScanDevices(false, false, out show_ui);
                }
                dev_con.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The box range is 200–300, so the value always fits the ushort cast.
        /// </summary>
        private void replyTimeoutBox_ValueChanged(object sender, EventArgs e)
        {
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);

            if (!XmlHelper.HexBinParameterExists(doc, "BACnetMsTpReplyTimeout"))
            {
                XmlHelper.AddParameterUlong(doc, "BACnetMsTpReplyTimeout", 0x30A007DUL);
            }

            XmlHelper.WriteParameterValue(doc, "BACnetMsTpReplyTimeout", (ushort)this.replyTimeoutBox.Value);
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        /// <summary>
        /// The box range is 20 up to the NumericUpDown default maximum of 100.
        /// </summary>
        private void UsageTimeoutBox_ValueChanged(object sender, EventArgs e)
        {
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);

            if (!XmlHelper.HexBinParameterExists(doc, "BACnetMsTpTokenTimeout"))
            {
                XmlHelper.AddParameterUlong(doc, "BACnetMsTpTokenTimeout", 0x30A007CUL);
            }

            XmlHelper.WriteParameterValue(doc, "BACnetMsTpTokenTimeout", (ushort)this.usageTimeoutBox.Value);
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        /// <summary>
        /// Writes MaxMaster as the MaxMaster property of the server's first child, when there is
        /// one, and also as the device parameter. This keeps both sources that Init2 may read from
        /// in step.
        /// </summary>
        private void maxMasterBox_ValueChanged(object sender, EventArgs e)
        {
            ITcSmTreeItem serverItem = BACnetExtension.GetServer(_ipItem);

            if (serverItem != null && serverItem.ChildCount > 0)
            {
                XmlDocument serverDoc = BACnetExtension.GetXml(serverItem.get_Child(1));

                BACnetObjectConfiguration.WriteProperty<uint>(serverDoc, BACnetPropertyIdentifier.MaxMaster, (uint)this.maxMasterBox.Value);
                XmlHelper.ConsumeParameterValues(serverItem.get_Child(1), serverDoc);
            }

            //Parameter MaxMaster, MaxInfoFrames
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);

            if (!XmlHelper.ValueParameterExists(doc, "MaxMaster"))
            {
                XmlHelper.AddParameterUlong(doc, "MaxMaster", 0x30A0078UL);
            }

            XmlHelper.WriteParameterValue(doc, "MaxMaster", (uint)this.maxMasterBox.Value);
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        /// <summary>
        /// Same double write as maxMasterBox_ValueChanged, here for MaxInfoFrames, whose box allows
        /// 0–255.
        /// </summary>
        private void maxInfoFramesBox_ValueChanged(object sender, EventArgs e)
        {
            ITcSmTreeItem serverItem = BACnetExtension.GetServer(_ipItem);

            if (serverItem != null && serverItem.ChildCount > 0)
            {
                XmlDocument serverDoc = BACnetExtension.GetXml(serverItem.get_Child(1));

                BACnetObjectConfiguration.WriteProperty<uint>(serverDoc, BACnetPropertyIdentifier.MaxInfoFrames, (uint)this.maxInfoFramesBox.Value);
                XmlHelper.ConsumeParameterValues(serverItem.get_Child(1), serverDoc);
            }

            //Parameter MaxMaster, MaxInfoFrames
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);

            if (!XmlHelper.ValueParameterExists(doc, "MaxInfoFrames"))
            {
                XmlHelper.AddParameterUlong(doc, "MaxInfoFrames", 0x30A0079UL);
            }

            XmlHelper.WriteParameterValue(doc, "MaxInfoFrames", (uint)this.maxInfoFramesBox.Value);
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal; the base call then disposes
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.stationAddrBox = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.baudRateBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.adapterBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mstpParmsGroup = new System.Windows.Forms.GroupBox();
            this.maxInfoFramesBox = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.maxMasterBox = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.usageTimeoutBox = new System.Windows.Forms.NumericUpDown();
            this.replyTimeoutBox = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.scanButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.stationAddrBox).BeginInit();
            this.groupBox2.SuspendLayout();
            this.mstpParmsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.maxInfoFramesBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.maxMasterBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.usageTimeoutBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.replyTimeoutBox).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.stationAddrBox);
            this.groupBox1.Location = new System.Drawing.Point(9, 93);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(236, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Address";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Station Address";
            // 
            // stationAddrBox
            // 
            this.stationAddrBox.Location = new System.Drawing.Point(138, 19);
            this.stationAddrBox.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.stationAddrBox.Name = "stationAddrBox";
            this.stationAddrBox.Size = new System.Drawing.Size(88, 20);
            this.stationAddrBox.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.baudRateBox);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.adapterBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(9, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(236, 84);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "RS/485 Adapter";
            // 
            // baudRateBox
            // 
            this.baudRateBox.FormattingEnabled = true;
            this.baudRateBox.Location = new System.Drawing.Point(138, 50);
            this.baudRateBox.Name = "baudRateBox";
            this.baudRateBox.Size = new System.Drawing.Size(88, 21);
            this.baudRateBox.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Baudrate";
            // 
            // adapterBox
            // 
            this.adapterBox.FormattingEnabled = true;
            this.adapterBox.Location = new System.Drawing.Point(57, 23);
            this.adapterBox.Name = "adapterBox";
            this.adapterBox.Size = new System.Drawing.Size(169, 21);
            this.adapterBox.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Adapter";
            // 
            // mstpParmsGroup
            // 
            this.mstpParmsGroup.Controls.Add(this.maxInfoFramesBox);
            this.mstpParmsGroup.Controls.Add(this.label8);
            this.mstpParmsGroup.Controls.Add(this.maxMasterBox);
            this.mstpParmsGroup.Controls.Add(this.label7);
            this.mstpParmsGroup.Controls.Add(this.usageTimeoutBox);
            this.mstpParmsGroup.Controls.Add(this.replyTimeoutBox);
            this.mstpParmsGroup.Controls.Add(this.label5);
            this.mstpParmsGroup.Controls.Add(this.label2);
            this.mstpParmsGroup.Location = new System.Drawing.Point(9, 149);
            this.mstpParmsGroup.Name = "mstpParmsGroup";
            this.mstpParmsGroup.Size = new System.Drawing.Size(236, 128);
            this.mstpParmsGroup.TabIndex = 2;
            this.mstpParmsGroup.TabStop = false;
            this.mstpParmsGroup.Text = "MS/TP Parameter";
            // 
            // maxInfoFramesBox
            // 
            this.maxInfoFramesBox.Location = new System.Drawing.Point(138, 97);
            this.maxInfoFramesBox.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.maxInfoFramesBox.Name = "maxInfoFramesBox";
            this.maxInfoFramesBox.Size = new System.Drawing.Size(88, 20);
            this.maxInfoFramesBox.TabIndex = 7;
            this.maxInfoFramesBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 99);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(79, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "MaxInfoFrames";
            // 
            // maxMasterBox
            // 
            this.maxMasterBox.Location = new System.Drawing.Point(138, 71);
            this.maxMasterBox.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.maxMasterBox.Name = "maxMasterBox";
            this.maxMasterBox.Size = new System.Drawing.Size(88, 20);
            this.maxMasterBox.TabIndex = 5;
            this.maxMasterBox.Value = new decimal(new int[] {
            127,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 73);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "MaxMaster";
            // 
            // usageTimeoutBox
            // 
            this.usageTimeoutBox.Location = new System.Drawing.Point(138, 45);
            this.usageTimeoutBox.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.usageTimeoutBox.Name = "usageTimeoutBox";
            this.usageTimeoutBox.Size = new System.Drawing.Size(88, 20);
            this.usageTimeoutBox.TabIndex = 3;
            this.usageTimeoutBox.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // replyTimeoutBox
            // 
            this.replyTimeoutBox.Location = new System.Drawing.Point(138, 20);
            this.replyTimeoutBox.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.replyTimeoutBox.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.replyTimeoutBox.Name = "replyTimeoutBox";
            this.replyTimeoutBox.Size = new System.Drawing.Size(88, 20);
            this.replyTimeoutBox.TabIndex = 2;
            this.replyTimeoutBox.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Usage Timeout [ms]";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Reply Timeout [ms]";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.scanButton);
            this.groupBox3.Location = new System.Drawing.Point(9, 283);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(236, 53);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Scan Devices - Only Run Mode";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Scan MS/TP Devices:";
            // 
            // scanButton
            // 
            this.scanButton.Location = new System.Drawing.Point(138, 19);
            this.scanButton.Name = "scanButton";
            this.scanButton.Size = new System.Drawing.Size(88, 23);
            this.scanButton.TabIndex = 4;
            this.scanButton.Text = "Scan";
            this.scanButton.UseVisualStyleBackColor = true;
            this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
            // 
            // BACnetMsTpSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.mstpParmsGroup);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "BACnetMsTpSettings";
            this.Size = new System.Drawing.Size(429, 343);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.stationAddrBox).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.mstpParmsGroup.ResumeLayout(false);
            this.mstpParmsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.maxInfoFramesBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.maxMasterBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.usageTimeoutBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.replyTimeoutBox).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
