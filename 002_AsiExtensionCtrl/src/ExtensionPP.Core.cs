/*
 * Shows and edits an AS-i master terminal that is reached over EtherCAT CoE through ADS, as a
 * property page of a TwinCAT tree item. Init2 finds the terminal's address in the item's XML and
 * connects. It then reads the ADS addresses of the control variables, loads the slave settings
 * from the item's CoE startup entries, reads the terminal once and draws the overview. After that,
 * timer1 starts bgwUpdateProcessData, which calls ReadTerminal off the UI thread; the reading
 * comes back through ProgressChanged, where ApplyTerminalImage merges it into m_SlaveData and
 * UpdateAsiSystemOverviewView repaints the tiles and the status strip. Settings edits go into the
 * item's InitCmds XML through ProduceXmlDoc and ConsumeXmlDoc, so the shared m_XmlDoc is reloaded
 * before each edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ExtensionPP;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// The page of the EL6201 AS-i master: the fields of its designer part, the page's state, its
    /// ITcSmExtensionPP3 members, the handlers the designer wires and the helpers they use.
    /// </summary>
    [ProgId("AsiExtension.ExtensionPP")]
    [Guid("32316AF0-052E-4FB9-B527-6AEC6C3C2AA8")]
    [ComVisible(true)]
    public partial class ExtensionPP
    {
        #region designer fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer0;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tlpASILists;
        private System.Windows.Forms.ListView lvwASILists;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ComboBox cboASILists;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button cmdASISysOverview;
        private System.Windows.Forms.Button cmdASIOptions;
        private System.Windows.Forms.Button cmdASITerminalView;
        private System.Windows.Forms.Panel panel_AsiSysOverview;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label_NEX;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label_DNP;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label_DPA;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// One of the four legend tiles; the constructor gives it the red state that
        /// UpdateAsiSystemOverviewView uses for a projected slave that is not detected.
        /// </summary>
        private SlaveProcessDataControl2 slaveProcessDataControl24;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel8;
        private SlaveProcessDataControl2 slaveProcessDataControl23;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panLegendStartup;
        private SlaveProcessDataControl2 slaveProcessDataControl21;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel panLegendSettingsModified;
        private SlaveProcessDataControl2 slaveProcessDataControl22;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panSysOverview;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenuStrip cmsViewOptions;
        private System.Windows.Forms.ToolStripMenuItem showOnlyDetectedSlavesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showProcessDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showAllSlaveIDCodesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showSlaveProcessDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem showSlaveValuesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem chkHexView;
        private System.Windows.Forms.ToolStripMenuItem hideLegendToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_A;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_B;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Panel panel14;
        /// <summary>
        /// The tile of slave 0 in the header; the constructor puts it into m_SlaveTiles[0], so Tile
        /// never creates one for tag 0.
        /// </summary>
        private SlaveProcessDataControl2 slaveProcessDataControl_Slave0;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Label lblSlaveOverview;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.RadioButton optExpertMode;
        private System.Windows.Forms.RadioButton optEasyMode;
        private System.Windows.Forms.Button cmdViewOptions;
        private System.Windows.Forms.Panel panel_TerminalData;
        private System.Windows.Forms.PictureBox pictureBox_ASiPower24;
        private System.Windows.Forms.TextBox textBox_ExtensionDllVersion;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox textBox_FirmwareVersion;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.GroupBox groupBox_Control;
        private System.Windows.Forms.Button button_M4SlaveSupport;
        private System.Windows.Forms.Button button_togglePower24;
        private System.Windows.Forms.Button button_GoConfigMode;
        private System.Windows.Forms.Button button_GoProtectedMode;
        private System.Windows.Forms.CheckBox checkBox_DataExchActive;
        private System.Windows.Forms.CheckBox checkBox_GoOfflineMode;
        private System.Windows.Forms.CheckBox checkBox_AutoProgEna;
        private System.Windows.Forms.GroupBox groupBox_Status;
        private System.Windows.Forms.CheckBox checkBox_M4SupportActive;
        private System.Windows.Forms.CheckBox checkBox_Power24Fail;
        private System.Windows.Forms.CheckBox checkBox_Power24ModeEnabled;
        private System.Windows.Forms.TextBox textBox_ASI_Phase;
        private System.Windows.Forms.Label label_ASI_Phase;
        private System.Windows.Forms.CheckBox checkBox_SyncError;
        private System.Windows.Forms.CheckBox checkBox_NormalOp;
        private System.Windows.Forms.CheckBox checkBox_OfflineReady;
        private System.Windows.Forms.CheckBox checkBox_SlaveWithAddr0;
        private System.Windows.Forms.CheckBox checkBox_ProMoActive;
        private System.Windows.Forms.CheckBox checkBox_AutoAddrAva;
        private System.Windows.Forms.CheckBox checkBox_AutoAddrEna;
        private System.Windows.Forms.CheckBox checkBox_PowerFail;
        private System.Windows.Forms.CheckBox checkBox_ConfigOK;
        /// <summary>
        /// Its Tick starts a background reading. SetActivate enables it only while the page is
        /// active and connected, and ProgressChanged sets its interval after each reading.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label_NotSupported;
        private System.Windows.Forms.StatusStrip statusStrip_Status;
        private System.Windows.Forms.ToolStripDropDownButton toolStripStatusLabel_TargetStatus;
        private System.Windows.Forms.ToolStripMenuItem oPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sAFEOPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pREOPToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toggleOnlineOfflineToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_AsiPowerStatus;
        private System.Windows.Forms.ToolStripDropDownButton toolStripStatusLabel_AsiMode;
        private System.Windows.Forms.ToolStripDropDownButton toolStripStatusLabel_DataExchange;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_ConfigOK;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_PeripheralFault;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusMessages;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Calls ReadTerminal off the UI thread and hands the result back through ReportProgress,
        /// so page state and controls change only on the UI thread.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgwUpdateProcessData;
        private System.Windows.Forms.ContextMenuStrip cmsOptions;
        private System.Windows.Forms.ToolStripMenuItem scanAnalogPDOAssignmentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuProjectDetectedSlaves;
        private System.Windows.Forms.ToolStripMenuItem loadSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem clearStartupEntryListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiRestoreFactoryDefault;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem autoBootInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem protectedModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configModeToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsSlaveContextMenu;
        private System.Windows.Forms.ToolStripMenuItem slaveInProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeAddressToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeAnalogRangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
        #endregion

        #region constant declarations
        /// <summary>
        /// Length of every per-slave array; a tag runs from 0 to ASI_MAX_SLAVE_COUNT - 1.
        /// </summary>
        private const int ASI_MAX_SLAVE_COUNT = ASiDataExchange.ASI_MAX_SLAVE_COUNT;
        /// <summary>
        /// First tag of the B range: tag % ASI_SLAVE_RANGE_A is the slave address and tag /
        /// ASI_SLAVE_RANGE_A is 0 for an A slave and 1 for a B slave; the tag equal to this value
        /// (address 0 of the B range) is skipped everywhere.
        /// </summary>
        private const int ASI_SLAVE_RANGE_A = ASiDataExchange.ASI_SLAVE_RANGE_A;

        /// <summary>
        /// ProgressChanged picks one of these two intervals for timer1, depending on whether the
        /// last reading reached the terminal.
        /// </summary>
        private const int UPDATE_TIMER_REFRESH_ONLINE = ASiDataExchange.UPDATE_TIMER_REFRESH_ONLINE;
        private const int UPDATE_TIMER_REFRESH_OFFLINE = ASiDataExchange.UPDATE_TIMER_REFRESH_OFFLINE;
        // KnownColor.LightBlue and KnownColor.PapayaWhip, the back colours of the tiles in advanced mode.
        private const int VALID_SLAVE_SETTINGS_AT_STARTUP_COLOR = ASiDataExchange.VALID_SLAVE_SETTINGS_AT_STARTUP_COLOR;
        private const int MODIFIED_SLAVE_SETTINGS_COLOR = ASiDataExchange.MODIFIED_SLAVE_SETTINGS_COLOR;
        /// <summary>
        /// Mask ANDed into each code byte, both when it is read from the terminal and when it is
        /// read from a startup entry.
        /// </summary>
        private const int SLAVE_SETTINGS_DATA_FILTER = ASiDataExchange.SLAVE_SETTINGS_DATA_FILTER;

        // Control bits (0xF200 sub 1..7) and status bits (0xF100 sub 1..14) by index, taken from
        // ASiDataExchange; CTRL_STARTUP_SIZE and STAT_ASI_PHASE are the page's own.
        private const int CTRL_DATA_EXCH_ACTIVE = ASiDataExchange.CTRL_DATA_EXCH_ACTIVE;
        private const int CTRL_GO_PROTECT_MODE = ASiDataExchange.CTRL_GO_PROTECT_MODE;
        private const int CTRL_GO_CONFIG_MODE = ASiDataExchange.CTRL_GO_CONFIG_MODE;
        private const int CTRL_TOGGLE_POWER24_MODE = ASiDataExchange.CTRL_TOGGLE_POWER24_MODE;
        private const int CTRL_TOGGLE_M4SLAVE_SUPPORT = ASiDataExchange.CTRL_TOGGLE_M4SLAVE_SUPPORT;
        /// <summary>
        /// Length of the control array that protectedModeToolStripMenuItem_Click writes as startup
        /// entries, giving subindexes 1 to CTRL_STARTUP_SIZE of the control object.
        /// </summary>
        private const int CTRL_STARTUP_SIZE = 5;

        private const int STAT_CONFIG_OK = ASiDataExchange.STAT_CONFIG_OK;
        private const int STAT_POWER_FAIL = ASiDataExchange.STAT_POWER_FAIL;
        private const int STAT_PROTECT_MODE_ACTIVE = ASiDataExchange.STAT_PROTECT_MODE_ACTIVE;
        private const int STAT_OFFLINE_READY = ASiDataExchange.STAT_OFFLINE_READY;
        private const int STAT_NORMAL_OP = ASiDataExchange.STAT_NORMAL_OP;
        private const int STAT_M4SUPPORT_ACTIVE = ASiDataExchange.STAT_M4SUPPORT_ACTIVE;
        /// <summary>
        /// Status subindex whose byte is also kept as a number (AsiPhase), not only as a flag.
        /// </summary>
        private const int STAT_ASI_PHASE = 9;
        private const int STAT_POWER24_ENABLED = ASiDataExchange.STAT_POWER24_ENABLED;
        /// <summary>
        /// Number of status subindexes ReadTerminal reads, and the length of every status array.
        /// </summary>
        private const int STAT_DATA_SIZE = ASiDataExchange.STAT_DATA_SIZE;

        // The terminal's settings (nominal configuration) 0x8pp0, its info data (actual configuration)
        // 0x9pp0, analog inputs 0x6pp0 and outputs 0x7pp0, pp = slave number; subindex 0x20 the first
        // code of the A slave, 0x25 of the B slave.
        private const int COE_SETTINGS = 0x8000;
        private const int COE_INFO_DATA = 0x9000;
        private const int COE_ANALOG_INPUTS = 0x6000;
        private const int COE_ANALOG_OUTPUTS = 0x7000;
        private const int COE_STATUS = 0xF100;
        private const int COE_CONTROL = 0xF200;
        /// <summary>
        /// Path of the startup entries below /TreeItem; InitCmds walks it name by name, and
        /// LoadSettingsFromXml uses it as an XPath.
        /// </summary>
        private const string INIT_CMDS = "EtherCAT/Slave/Mailbox/CoE/InitCmds";
        #endregion

        #region state
        private ITcSysManager2 m_ipSysMan;
        private ITcSmTreeItem m_ipItem;
        /// <summary>
        /// Null when the item is no EtherCAT terminal; the handlers that reach the terminal check
        /// this first.
        /// </summary>
        private CTcComCmd m_cTcComCmd;
        /// <summary>
        /// Uses the same ADS connection through ccTcComCmd, so both objects talk to the same
        /// terminal port.
        /// </summary>
        private ASiDataExchange m_cAsiDataExchange;
        /// <summary>
        /// Shared buffer for the item's XML; ProduceXmlDoc reloads it before each edit, so every
        /// edit starts from the item's current startup entries.
        /// </summary>
        private XmlDocument m_XmlDoc = new XmlDocument();
        /// <summary>
        /// One entry per tag, created in the constructor and never replaced; readings and settings
        /// only overwrite its fields.
        /// </summary>
        private SlaveData[] m_SlaveData = new SlaveData[ASI_MAX_SLAVE_COUNT];
        /// <summary>
        /// Tiles are created on demand by Tile, except index 0, which the constructor fills.
        /// </summary>
        private SlaveProcessDataControl2[] m_SlaveTiles = new SlaveProcessDataControl2[ASI_MAX_SLAVE_COUNT];
        /// <summary>
        /// Set when the slave context menu opens; its item handlers act on this tile and do nothing
        /// when it is null.
        /// </summary>
        private SlaveProcessDataControl2 m_ContextTile;
        // Status and control bits of the terminal; null until it was read once.
        private bool[] m_arrASI_Status;
        private bool[] m_arrASI_Control;
        /// <summary>
        /// ADS address of each control output variable, by control index; Valid is false when the
        /// variable's XML lacks any of the four ADS values.
        /// </summary>
        private CTcComCmd.T_AdsPdoAddress[] m_arrAdsPdoAddress = new CTcComCmd.T_AdsPdoAddress[(int)CTcComCmd.E_AsiCoE_CtrlStatPdoIndex.EL6002ControlCount];
        /// <summary>
        /// Input per control index, in the same order as m_arrAdsPdoAddress; the first three are
        /// check boxes, which UpdateStatusView and checkBox_Control_CheckedChanged rely on.
        /// </summary>
        private Control[] m_arrControlInputs;
        /// <summary>
        /// Number kept from the AS-i phase status byte of the last successful reading.
        /// </summary>
        private int m_nAsiPhase;
        /// <summary>
        /// While set, no reading is made, and timer1 redraws the overview from the settings only.
        /// </summary>
        private bool m_bManualOffline;
        /// <summary>
        /// Whether the last reading got all status subindexes; it chooses the online or offline
        /// view and timer interval.
        /// </summary>
        private bool m_bAdsTerminalOnline;
        /// <summary>
        /// Whether any slave is projected in the startup entries; LoadSettingsFromXml and
        /// SaveAllSlaveSettingsAsStartUp recompute it.
        /// </summary>
        private bool m_bStartUpsExisting;
        /// <summary>
        /// Set while UpdateStatusView moves the control check boxes, so their CheckedChanged
        /// handler does not write the values back to the terminal.
        /// </summary>
        private bool m_bUpdatingControls;
        internal WaitForm WaitForm = new WaitForm();
        private CWriteAndStoreAsiSettingsToCoE m_cWriteAndStoreAsiSettingsToCoE = new CWriteAndStoreAsiSettingsToCoE();

        /// <summary>
        /// Null until Init2 has connected, and it stays null for an item without EtherCAT address.
        /// </summary>
        internal CTcComCmd TcComCmd
        {
            get { return m_cTcComCmd; }
        }
        #endregion

        /// <summary>
        /// m_arrControlInputs is filled after InitializeComponent, since the controls it lists
        /// exist only from then on.
        /// </summary>
        public ExtensionPP()
        {
            InitializeComponent();
            for (int i = 0; i < ASI_MAX_SLAVE_COUNT; ++i)
            {
                m_SlaveData[i] = new SlaveData();
                // Each slave starts with its own address and no projected bit; for example tag
                // ASI_SLAVE_RANGE_A + 5 gets address 5.
                ProjectAddress(false, (uint)i, ref m_SlaveData[i].SlaveSettings._ASI_Address);
            }
            for (int i = 0; i < m_arrAdsPdoAddress.Length; ++i)
                m_arrAdsPdoAddress[i] = new CTcComCmd.T_AdsPdoAddress();
            m_arrControlInputs = new Control[] { checkBox_AutoProgEna, checkBox_GoOfflineMode, checkBox_DataExchActive, button_GoProtectedMode,
                                                 button_GoConfigMode, button_togglePower24, button_M4SlaveSupport };
            m_SlaveTiles[0] = slaveProcessDataControl_Slave0;

            // legend: the states and back colours that UpdateAsiSystemOverviewView gives the tiles
            slaveProcessDataControl21.BackColor = Color.FromKnownColor((KnownColor)VALID_SLAVE_SETTINGS_AT_STARTUP_COLOR);
            slaveProcessDataControl22.BackColor = Color.FromKnownColor((KnownColor)MODIFIED_SLAVE_SETTINGS_COLOR);
            slaveProcessDataControl23.SlaveState = SlaveProcessDataControl2.StateColors.YELLOW_HATCHING;
            slaveProcessDataControl24.SlaveState = SlaveProcessDataControl2.StateColors.RED;

            changeAddressToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(changeAddressToolStripMenuItem_DropDownItemClicked);
            changeAnalogRangeToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(changeAnalogRangeToolStripMenuItem_DropDownItemClicked);
            // Shows the version of the assembly that holds this page.
            textBox_ExtensionDllVersion.Text = GetType().Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Stops the timer first, so no tick starts a reading while the page is being torn down;
        /// ADS is disconnected only if Init2 connected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer1.Stop();
                if (components != null)
                    components.Dispose();
                WaitForm.Dispose();
                if (m_cTcComCmd != null)
                    m_cTcComCmd.DisconnectAds();
            }
            base.Dispose(disposing);
        }

        #region ITcSmExtensionPP3
        public string Caption
        {
            get { return "ASI Master"; }
        }

        /// <summary>
        /// Passes fixed defaults for the Init2 parameters the page does not use.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
            Init2(ipSysMan, ipItem, ipExtension, true, false, 0);
        }

        /// <summary>
        /// The terminal is reached through its EtherCAT master: the master's AmsNetId (the device's
        /// DeviceDef) and the terminal's EtherCAT address as port. An item without them is no
        /// EtherCAT terminal, and the page shows "Function not supported!".
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            m_ipSysMan = ipSysMan;
            m_ipItem = ipItem;
            XmlDocument deviceDoc = new XmlDocument();
            // The parent item is the EtherCAT device, whose XML holds the AmsNetId.
            deviceDoc.LoadXml(ipItem.Parent.ProduceXml(false));
            XmlNode netId = deviceDoc.SelectSingleNode("/TreeItem/DeviceDef/AmsNetId");
            // ProduceXmlDoc loads the item's own XML into m_XmlDoc, which LoadSettingsFromXml
            // reads again below; if loading fails, physAddr stays null.
            XmlNode physAddr = ProduceXmlDoc(false) ? m_XmlDoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/PhysAddr") : null;
            if (netId == null || physAddr == null)
            {
                tableLayoutPanel1.Visible = false;
                return;
            }
            m_cTcComCmd = new CTcComCmd();
            m_cTcComCmd.m_sSdoAmsNetId = netId.InnerText;
            // int.Parse throws if PhysAddr is not a decimal number.
            m_cTcComCmd.m_nSdoAmsPort = int.Parse(physAddr.InnerText);
            m_cTcComCmd.ConnectAds();
            m_cAsiDataExchange = new ASiDataExchange(m_cTcComCmd.m_sSdoAmsNetId, m_cTcComCmd.m_nSdoAmsPort);
            m_cAsiDataExchange.ccTcComCmd = m_cTcComCmd;

            // ReadPdoAddresses must run before the first reading, since ReadTerminal reads the
            // control PDOs through m_arrAdsPdoAddress; the settings must be loaded before drawing,
            // since IsProjected reads them.
            ReadPdoAddresses();
            LoadSettingsFromXml(m_XmlDoc);
            UpdateAllSlaveData(true);
            // The view is offline when the first reading did not reach the terminal.
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// The page writes its settings into the item when they change; an update from the item
        /// reads them again.
        /// </summary>
        public void UpdateData(bool bSaveAndValidate)
        {
            // Only the direction from the item to the page is handled; without a connection
            // nothing is reloaded.
            if (!bSaveAndValidate && m_cTcComCmd != null)
                GetAllSlaveSettingsFromStartUp(true);
        }

        public void SetActivate(bool newActivateState)
        {
            // The timer runs only while the page is active and a connection exists.
            timer1.Enabled = newActivateState && m_cTcComCmd != null;
        }
        #endregion

        #region page and views
        private void ExtensionPP_Load(object sender, EventArgs e)
        {
            // Index 0 is "Detected", so the list first shows the detected slaves.
            cboASILists.SelectedIndex = 0;
            UpdateAsiList();
            cmdASISysOverview_Click(sender, e);
        }

        private void ExtensionPP_Paint(object sender, PaintEventArgs e)
        {

        }

        private void ExtensionPP_Resize(object sender, EventArgs e)
        {

        }

        private void cmdASISysOverview_Click(object sender, EventArgs e)
        {
            panel_AsiSysOverview.Visible = true;
            panel_TerminalData.Visible = false;
            // A border of 2 marks the view that is shown, 1 the other one.
            cmdASISysOverview.FlatAppearance.BorderSize = 2;
            cmdASITerminalView.FlatAppearance.BorderSize = 1;
        }

        private void cmdASITerminalView_Click(object sender, EventArgs e)
        {
            panel_TerminalData.Visible = true;
            panel_AsiSysOverview.Visible = false;
            cmdASITerminalView.FlatAppearance.BorderSize = 2;
            cmdASISysOverview.FlatAppearance.BorderSize = 1;
        }

        private void cmdASIOptions_Click(object sender, EventArgs e)
        {
            // Opens the menu below the button.
            cmsOptions.Show(cmdASIOptions, new Point(0, cmdASIOptions.Height));
        }

        private void cmdViewOptions_Click(object sender, EventArgs e)
        {
            cmsViewOptions.Show(cmdViewOptions, new Point(0, cmdViewOptions.Height));
        }

        /// <summary>
        /// Address and range of a tag: tag 5 gives "5A", tag ASI_SLAVE_RANGE_A + 5 gives "5B".
        /// </summary>
        internal static string SlaveAddrText(int tag)
        {
            return (tag % ASI_SLAVE_RANGE_A) + (tag < ASI_SLAVE_RANGE_A ? "A" : "B");
        }

        /// <summary>
        /// Reads the projected bit that ProjectAddress sets in the slave's settings address: 0x1000
        /// for an A slave, 0x2000 for a B slave.
        /// </summary>
        private bool IsProjected(int tag)
        {
            int bit = tag < ASI_SLAVE_RANGE_A ? 0x1000 : 0x2000;
            return (m_SlaveData[tag].SlaveSettings._ASI_Address & bit) != 0;
        }

        /// <summary>
        /// The tile of a slave; the tiles of the A slaves are made into the A column, those of the B
        /// slaves into the B column when first shown. Slave 0 has the tile in the header.
        /// </summary>
        private SlaveProcessDataControl2 Tile(int tag)
        {
            if (m_SlaveTiles[tag] == null)
            {
                SlaveProcessDataControl2 tile = new SlaveProcessDataControl2();
                tile.SlaveTag = tag;
                tile.SlaveAddrText = SlaveAddrText(tag);
                tile.Margin = new Padding(4);
                // Default bar range; it equals the last choice of the analog range menu.
                tile.MaxAnalogValue = 65535;
                SetContextMenu(tile);
                tile.OpenSlaveInfo += new SlaveProcessDataControl2.openSlaveInfoEventHandler(OpenSlaveInfo);
                // -1 shows the info page and 0 the process data page; a new tile follows the
                // current menu choice.
                tile.switchPanel(showAllSlaveIDCodesToolStripMenuItem.Checked ? -1 : 0);
                (tag < ASI_SLAVE_RANGE_A ? flowLayoutPanel_A : flowLayoutPanel_B).Controls.Add(tile);
                m_SlaveTiles[tag] = tile;
            }
            return m_SlaveTiles[tag];
        }

        /// <summary>
        /// The slave context menu on the tile and on each of its parts, since not every platform
        /// hands a part's right click on to the tile.
        /// </summary>
        private void SetContextMenu(Control control)
        {
            control.ContextMenuStrip = cmsSlaveContextMenu;
            foreach (Control child in control.Controls)
                SetContextMenu(child);
        }

        /// <summary>
        /// Projected: red when missing, green when detected and active, yellow hatching when
        /// detected but inactive. Not projected: green-yellow when detected and active, yellow when
        /// only detected, gray otherwise.
        /// </summary>
        private static SlaveProcessDataControl2.StateColors SlaveStateColor(bool detected, bool active, bool projected)
        {
            if (projected)
                return !detected ? SlaveProcessDataControl2.StateColors.RED
                                 : (active ? SlaveProcessDataControl2.StateColors.GREEN : SlaveProcessDataControl2.StateColors.YELLOW_HATCHING);
            if (detected)
                return active ? SlaveProcessDataControl2.StateColors.GREEN_YELLOW : SlaveProcessDataControl2.StateColors.YELLOW;
            return SlaveProcessDataControl2.StateColors.GRAY;
        }

        /// <summary>
        /// Shows every slave in its tile: the state light (the terminal's lists: detected, activated,
        /// projected), the codes, the process data, the projection of the settings (italic), in
        /// advanced mode the startup and modified settings as back colour. Offline only the settings
        /// are shown. Tiles of slaves neither detected nor projected are
        /// hidden unless bShowAll. Then the status strip and the terminal view follow.
        /// </summary>
        private void UpdateAsiSystemOverviewView(bool bOffline, bool bShowAll)
        {
            // Layout is suspended so that creating, filling and hiding many tiles lays out each
            // column only once.
            flowLayoutPanel_A.SuspendLayout();
            flowLayoutPanel_B.SuspendLayout();
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT; ++tag)
            {
                // Address 0 of the B range is no slave and has no tile.
                if (tag == ASI_SLAVE_RANGE_A)
                    continue;
                SlaveData slave = m_SlaveData[tag];
                SlaveProcessDataControl2 tile = Tile(tag);
                // Offline every slave counts as not detected and not active, so its state comes
                // from the projection alone.
                bool detected = !bOffline && slave.Detected;
                // Offline the projection comes from the page's own settings, online from the
                // terminal's projected list.
                bool projected = bOffline ? IsProjected(tag) : slave.Projected;
                tile.SlaveState = SlaveStateColor(detected, !bOffline && slave.Active, projected);
                tile.IsProjectedAsStartup = slave.ProjectedAsStartup;
                tile.IsProjected = IsProjected(tag);
                tile.SettingsModified = slave.SettingsModified;
                tile.EasyMode = optEasyMode.Checked;
                // Easy mode, or a slave with neither modified nor startup settings, gets the plain
                // back colour; otherwise modified takes precedence over startup.
                if (optEasyMode.Checked || !(slave.SettingsModified || slave.ProjectedAsStartup))
                    tile.BackColor = SystemColors.ControlLight;
                else
                    tile.BackColor = Color.FromKnownColor((KnownColor)(slave.SettingsModified ? MODIFIED_SLAVE_SETTINGS_COLOR : VALID_SLAVE_SETTINGS_AT_STARTUP_COLOR));
                // Before the first reading m_arrASI_Status is null, and M4 support counts as off.
                tile.M4Support = m_arrASI_Status != null && m_arrASI_Status[STAT_M4SUPPORT_ACTIVE] ? 1 : 0;
                tile.HexView = chkHexView.Checked;
                // A detected slave shows its actual codes, any other slave its codes from the
                // settings.
                tile.SlaveInfoData = detected ? slave.IDCode : slave.SlaveSettings._IDCode;
                if (!showProcessDataToolStripMenuItem.Checked)
                    tile.IoType = SlaveProcessDataControl2.IO_Type.HIDE;
                else
                    tile.IoType = detected ? slave.IoType : SlaveProcessDataControl2.IO_Type.NOTYPE;
                tile.PeripheralFault = detected && slave.PeripheralFault;
                // Each slave has four digital inputs, four digital outputs and four analog values
                // each way.
                for (int i = 0; i < 4; ++i)
                {
                    tile.setInputPinValue(i, slave.Inputs[i]);
                    tile.setOutputPinValue(i, slave.Outputs[i]);
                    tile.setAnalogInputValue(i, slave.AnalogInputs[i]);
                    tile.setAnalogOutputValue(i, slave.AnalogOutputs[i]);
                }
                tile.refreshDigitalData(false);
                tile.refreshAnalogData(false);
                // Slave 0 is always shown; other tiles show only when detected, projected, or when
                // all slaves are wanted.
                tile.Visible = tag == 0 || bShowAll || detected || projected;
            }
            flowLayoutPanel_A.ResumeLayout();
            flowLayoutPanel_B.ResumeLayout();
            UpdateStatusView(bOffline);
        }

        private void UpdateStatusView(bool bOffline)
        {
            // Before the first reading every status flag counts as false.
            bool[] status = m_arrASI_Status ?? new bool[STAT_DATA_SIZE];
            bool bPeripheralFault = false;
            // The strip shows a peripheral fault if any slave has one.
            foreach (SlaveData slave in m_SlaveData)
                bPeripheralFault |= slave.PeripheralFault;

            toolStripStatusLabel_TargetStatus.Text = bOffline ? "OFFLINE" : "ONLINE";
            toolStripStatusLabel_TargetStatus.Enabled = true;
            toolStripStatusLabel_AsiPowerStatus.Text = bOffline ? "" : (status[STAT_POWER_FAIL] ? "ASI Power Failed" : "ASI Power OK");
            // Offline-ready takes precedence over protected mode; without either the terminal is
            // in configuration mode.
            toolStripStatusLabel_AsiMode.Text = bOffline ? "" : (status[STAT_OFFLINE_READY] ? "Offline Mode" : (status[STAT_PROTECT_MODE_ACTIVE] ? "Protected Mode" : "Configuration Mode"));
            toolStripStatusLabel_AsiMode.Enabled = true;
            toolStripStatusLabel_DataExchange.Text = bOffline ? "" : (Control(CTRL_DATA_EXCH_ACTIVE) ? "Data Exchange active" : "Data Exchange inactive");
            toolStripStatusLabel_ConfigOK.Text = status[STAT_CONFIG_OK] ? "ASI Config OK" : "ASI Config NOT OK";
            toolStripStatusLabel_ConfigOK.Visible = !bOffline;
            toolStripStatusLabel_PeripheralFault.Text = bOffline ? "" : (bPeripheralFault ? "Peripheral Fault" : "No Peripheral Fault");

            // The boxes are listed by status index; indexes 9 and 10 have no box, and index 9
            // (STAT_ASI_PHASE) is shown as a number in textBox_ASI_Phase.
            CheckBox[] statusBoxes = { checkBox_ConfigOK, checkBox_PowerFail, checkBox_AutoAddrEna, checkBox_AutoAddrAva, checkBox_ProMoActive, checkBox_SlaveWithAddr0,
                                       checkBox_OfflineReady, checkBox_NormalOp, checkBox_M4SupportActive, null, null, checkBox_Power24ModeEnabled, checkBox_Power24Fail, checkBox_SyncError };
            for (int i = 0; i < statusBoxes.Length; ++i)
                if (statusBoxes[i] != null)
                    statusBoxes[i].Checked = status[i];
            textBox_ASI_Phase.Text = m_nAsiPhase.ToString();
            pictureBox_ASiPower24.Visible = status[STAT_POWER24_ENABLED];
            m_bUpdatingControls = true;
            // The first three control inputs are check boxes in control-index order, so Control(i)
            // sets box i; the guard keeps this from writing back.
            for (int i = 0; i < 3; ++i)
                ((CheckBox)m_arrControlInputs[i]).Checked = Control(i);
            m_bUpdatingControls = false;
        }

        private void cboASILists_SelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateAsiList();
        }

        /// <summary>
        /// Fills the list with the slaves of the chosen list: detected (LDS), activated (LAS),
        /// projected (LPS), peripheral faults (LPF), analog and safety slaves (ID code B).
        /// </summary>
        private void UpdateAsiList()
        {
            string[] texts = { "Detected", "Activated", "Projected", "Peripheral Fault", "Analog", "Safety" };
            lvwASILists.BeginUpdate();
            lvwASILists.Items.Clear();
            // With no list chosen (SelectedIndex -1) the loop does not run and the list stays
            // empty.
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT && cboASILists.SelectedIndex >= 0; ++tag)
            {
                SlaveData slave = m_SlaveData[tag];
                // The flags follow the order of texts and of the combo box entries. Analog means
                // detected and either not a digital I/O type or a tile that reports an analog
                // slave; safety means ID code 0xB.
                bool[] lists = { slave.Detected, slave.Active, slave.Projected, slave.PeripheralFault,
                                 slave.Detected && (slave.IoType != SlaveProcessDataControl2.IO_Type.DIGITAL || (m_SlaveTiles[tag] != null && m_SlaveTiles[tag].IsAnalogSlave)),
                                 slave.Detected && slave.IDCode.sIdCode == 0xB };
                if (tag != ASI_SLAVE_RANGE_A && lists[cboASILists.SelectedIndex])
                {
                    ListViewItem item = new ListViewItem(new string[] { SlaveAddrText(tag), texts[cboASILists.SelectedIndex] });
                    // The tag maps a list entry back to its slave in SelectedListTile.
                    item.Tag = tag;
                    lvwASILists.Items.Add(item);
                }
            }
            lvwASILists.EndUpdate();
        }

        private SlaveProcessDataControl2 SelectedListTile()
        {
            if (lvwASILists.SelectedItems.Count == 0)
                return null;
            // Only the first selected entry counts; Tile creates the tile if it was never shown.
            return Tile((int)lvwASILists.SelectedItems[0].Tag);
        }

        private void lvwASILists_Click(object sender, EventArgs e)
        {
            SlaveProcessDataControl2 tile = SelectedListTile();
            if (tile == null)
                return;
            // Switches to the overview first, since the tile is only reachable there.
            cmdASISysOverview_Click(sender, e);
            if (tile.Parent is ScrollableControl)
                ((ScrollableControl)tile.Parent).ScrollControlIntoView(tile);
            tile.Focus();
        }

        private void lvwASILists_DoubleClick(object sender, EventArgs e)
        {
            SlaveProcessDataControl2 tile = SelectedListTile();
            if (tile != null)
                OpenSlaveInfo(tile, tile.SlaveTag);
        }

        private void OpenSlaveInfo(object sender, int slaveTag)
        {
            // Nothing opens before Init2 has connected.
            if (m_cAsiDataExchange == null)
                return;
            using (SlaveInfoForm form = new SlaveInfoForm(m_cAsiDataExchange, slaveTag, m_SlaveData[slaveTag]))
                form.ShowDialog(this);
        }

        private void showOnlyDetectedSlavesToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // The menu item means "only detected", so the show-all flag is its negation.
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Info data (the profile caption) and process data are the two pages of a tile; one of them
        /// is shown.
        /// </summary>
        private void showAllSlaveIDCodesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Keeps the two page menu items exclusive; the checked state of this item decides the
            // page of every existing tile.
            showSlaveProcessDataToolStripMenuItem.Checked = !showAllSlaveIDCodesToolStripMenuItem.Checked;
            foreach (SlaveProcessDataControl2 tile in m_SlaveTiles)
                if (tile != null)
                    tile.switchPanel(showAllSlaveIDCodesToolStripMenuItem.Checked ? -1 : 0);
        }

        private void showSlaveProcessDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sets the other item to the opposite and lets its handler switch the tiles.
            showAllSlaveIDCodesToolStripMenuItem.Checked = !showSlaveProcessDataToolStripMenuItem.Checked;
            showAllSlaveIDCodesToolStripMenuItem_Click(sender, e);
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A full reading, including firmware version and every slave's codes, then list and
            // overview.
            UpdateAllSlaveData(true);
            UpdateAsiList();
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        private void chkHexView_CheckStateChanged(object sender, EventArgs e)
        {
            foreach (SlaveProcessDataControl2 tile in m_SlaveTiles)
                if (tile != null)
                    tile.HexView = chkHexView.Checked;
        }
        #endregion

        #region slave context menu
        private void cmsSlaveContextMenu_Opened(object sender, EventArgs e)
        {
            // The right click may come from a part of a tile, so the parents are searched up to
            // the tile; with no tile found, the menu items do nothing.
            Control source = cmsSlaveContextMenu.SourceControl;
            while (source != null && !(source is SlaveProcessDataControl2))
                source = source.Parent;
            m_ContextTile = (SlaveProcessDataControl2)source;
            if (m_ContextTile == null)
                return;
            int tag = m_ContextTile.SlaveTag;
            slaveInProjectToolStripMenuItem.Checked = IsProjected(tag);
            // the free addresses the slave can be given
            changeAddressToolStripMenuItem.DropDownItems.Clear();
            // Offers every address from 1 up that no detected slave holds; address 0 and address 0
            // of the B range are left out.
            for (int newTag = 1; newTag < ASI_MAX_SLAVE_COUNT; ++newTag)
                if (newTag != ASI_SLAVE_RANGE_A && !m_SlaveData[newTag].Detected)
                    changeAddressToolStripMenuItem.DropDownItems.Add(SlaveAddrText(newTag)).Tag = newTag;
            // Readdressing needs the terminal online and the slave present.
            changeAddressToolStripMenuItem.Enabled = m_bAdsTerminalOnline && !m_bManualOffline && m_SlaveData[tag].Detected;
            changeAnalogRangeToolStripMenuItem.Enabled = m_ContextTile.IsAnalogSlave;
        }

        private void slaveInProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_ContextTile == null)
                return;
            int tag = m_ContextTile.SlaveTag;
            SlaveData slave = m_SlaveData[tag];
            // Projecting a detected slave takes its actual codes into the settings; unprojecting
            // keeps the codes but clears the projected bit.
            if (slaveInProjectToolStripMenuItem.Checked && slave.Detected)
                slave.SlaveSettings._IDCode = slave.IDCode;
            ProjectAddress(slaveInProjectToolStripMenuItem.Checked, (uint)tag, ref slave.SlaveSettings._ASI_Address);
            slave.SettingsModified = true;
            // The startup entries are rewritten at once, so the item always holds the current
            // projection.
            SaveAllSlaveSettingsAsStartUp();
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        private void changeAddressToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (m_ContextTile != null)
                ChangeAddress(m_ContextTile.SlaveTag, (int)e.ClickedItem.Tag);
        }

        /// <summary>
        /// Gives the slave a new address through the terminal's addressing call and shows the
        /// terminal's answer.
        /// </summary>
        private void ChangeAddress(int tag, int newTag)
        {
            // A non-zero nError means the request itself could not be made; the answer is then
            // polled.
            int nError = m_cAsiDataExchange.DoChangeAddress(tag, newTag);
            int nStatus = 0, nResult = 0;
            // The terminal answers when its status is back to 0.
            for (int i = 0; nError == 0 && i < 100; ++i)
            {
                nError = m_cAsiDataExchange.CheckChangeAddrResponse(out nStatus, out nResult);
                if (nStatus == 0)
                    break;
                Thread.Sleep(10);
            }
            if (nError != 0)
                lblStatusMessages.Text = "Address change failed: terminal busy or not reachable (" + nError + ")";
            else if (nResult != 0)
                MessageBox.Show(ADSErrorCodes.getErrorMessage((uint)nResult), "Change address", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
                lblStatusMessages.Text = SlaveAddrText(tag) + " -> " + SlaveAddrText(newTag) + ": " + ADSErrorCodes.getErrorMessage(0);
            // Rereads everything, since the slave now appears at its new address.
            UpdateAllSlaveData(true);
            UpdateAsiList();
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// The range the analog bars of the slave show: the menu items' tags 0..3.
        /// </summary>
        private void changeAnalogRangeToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each menu item's Tag is a string index into this array; Tag "2" gives 32767.
            int[] ranges = { 10000, 20000, 32767, 65535 };
            if (m_ContextTile != null)
                m_ContextTile.MaxAnalogValue = ranges[int.Parse((string)e.ClickedItem.Tag)];
        }

        /// <summary>
        /// Analog slaves (profiles S-7.3 and S-7.4) exchange their values in the analog PDOs: inputs
        /// where bit 3 of ID2 is set, outputs otherwise; the tiles show them as such.
        /// </summary>
        private void button_ScanPDO_Click(object sender, EventArgs e)
        {
            int nCount = 0;
            // Only the A slaves from 1 up are checked; a match needs I/O configuration 7 and ID
            // code 3 or 4 among the detected slaves.
            for (int tag = 1; tag < ASI_SLAVE_RANGE_A; ++tag)
            {
                SlaveData slave = m_SlaveData[tag];
                if (slave.Detected && slave.IDCode.sIOConfig == 7 && (slave.IDCode.sIdCode == 3 || slave.IDCode.sIdCode == 4))
                {
                    // IoType is kept in m_SlaveData, and ApplyTerminalImage does not overwrite it,
                    // so the choice lasts until the next scan.
                    slave.IoType = (slave.IDCode.sExtIdCode2 & 8) != 0 ? SlaveProcessDataControl2.IO_Type.ANALOG_IN : SlaveProcessDataControl2.IO_Type.ANALOG_OUT;
                    ++nCount;
                }
            }
            lblStatusMessages.Text = nCount + " analog slave(s) found";
            // A reading without info data, so the codes of known slaves are kept and only the
            // lists and values are refreshed.
            UpdateAllSlaveData(false);
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }
        #endregion

        #region control and status
        /// <summary>
        /// False before the first reading and for any bit not read.
        /// </summary>
        private bool Control(int index)
        {
            return m_arrASI_Control != null && m_arrASI_Control[index];
        }

        /// <summary>
        /// The control PDO: the terminal's first output variables, in the order of
        /// E_AsiCoE_CtrlStatPdoIndex. A mapped (linked) variable belongs to its task: its control is
        /// marked '*' and disabled.
        /// </summary>
        private void ReadPdoAddresses()
        {
            string[] names = { "NetId", "Port", "IndexGroup", "IndexOffset" };
            // Reads at most as many variables as there are addresses and output variables; get_Var
            // counts from 1.
            for (int i = 0; i < m_arrAdsPdoAddress.Length && i < m_ipItem.get_VarCount(1); ++i)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(m_ipItem.get_Var(1, i + 1).ProduceXml(false));
                string[] info = new string[names.Length];
                for (int j = 0; j < names.Length; ++j)
                {
                    XmlNode node = doc.SelectSingleNode("/TreeItem/VarDef/AdsInfo/" + names[j]);
                    info[j] = node == null ? null : node.InnerText;
                }
                CTcComCmd.T_AdsPdoAddress address = m_arrAdsPdoAddress[i];
                // Valid only when all four ADS values were present.
                address.Valid = Array.IndexOf(info, null) < 0;
                if (address.Valid)
                {
                    address.sNetId = info[0];
                    // These parses throw on a value that is not a decimal number.
                    address.nPort = int.Parse(info[1]);
                    address.nIndexGroup = long.Parse(info[2]);
                    address.nIndexOffset = long.Parse(info[3]);
                }
                XmlNode linked = doc.SelectSingleNode("/TreeItem/VarDef/LinkedWith");
                address.sLinkedWith = linked == null ? string.Empty : linked.InnerText;
                // A linked variable gets " *" added to its control's text.
                if (address.sLinkedWith.Length > 0)
                    m_arrControlInputs[i].Text += " *";
            }
            // A control is usable only with a full ADS address and no link.
            for (int i = 0; i < m_arrControlInputs.Length; ++i)
                m_arrControlInputs[i].Enabled = m_arrAdsPdoAddress[i].Valid && m_arrAdsPdoAddress[i].sLinkedWith.Length == 0;
        }

        private void WriteControl(int index, bool value)
        {
            CTcComCmd.T_AdsPdoAddress address = m_arrAdsPdoAddress[index];
            // Without a connection, a full address, or with a linked variable, nothing is written
            // and only a message is shown.
            if (m_cTcComCmd == null || !address.Valid || !string.IsNullOrEmpty(address.sLinkedWith))
            {
                lblStatusMessages.Text = "Settings work only with unmapped variables!";
                return;
            }
            m_cTcComCmd.WriteControlPdo(address, value);
            // The local copy follows the write at once, so toggles and the view use the new value
            // before the next reading.
            if (m_arrASI_Control != null)
                m_arrASI_Control[index] = value;
        }

        private void checkBox_Control_CheckedChanged(object sender, EventArgs e)
        {
            // Each control check box's Tag holds its control index as a decimal string.
            if (!m_bUpdatingControls)
                WriteControl(int.Parse((string)((CheckBox)sender).Tag), ((CheckBox)sender).Checked);
        }

        private void button_GoProtectedMode_Click(object sender, EventArgs e)
        {
            // The config bit is cleared before the protect bit is set, so the two are never set at
            // the same time; GoConfigMode does the same the other way round.
            WriteControl(CTRL_GO_CONFIG_MODE, false);
            WriteControl(CTRL_GO_PROTECT_MODE, true);
        }

        private void button_GoConfigMode_Click(object sender, EventArgs e)
        {
            WriteControl(CTRL_GO_PROTECT_MODE, false);
            WriteControl(CTRL_GO_CONFIG_MODE, true);
        }

        private void button_togglePower24_Click(object sender, EventArgs e)
        {
            // Toggles by inverting the value last read or written; before the first reading this
            // writes true.
            WriteControl(CTRL_TOGGLE_POWER24_MODE, !Control(CTRL_TOGGLE_POWER24_MODE));
        }

        private void button_M4SlaveSupport_Click(object sender, EventArgs e)
        {
            WriteControl(CTRL_TOGGLE_M4SLAVE_SUPPORT, !Control(CTRL_TOGGLE_M4SLAVE_SUPPORT));
        }

        private void toolStripStatusLabel_AsiMode_Click(object sender, EventArgs e)
        {
            // Disabled until the next status update, as the target status.
            toolStripStatusLabel_AsiMode.Enabled = false;
            // Without a status reading the terminal is sent to protected mode.
            if (m_arrASI_Status != null && m_arrASI_Status[STAT_PROTECT_MODE_ACTIVE])
                button_GoConfigMode_Click(sender, e);
            else
                button_GoProtectedMode_Click(sender, e);
        }

        private void toolStripStatusLabel_DataExchange_Click(object sender, EventArgs e)
        {
            WriteControl(CTRL_DATA_EXCH_ACTIVE, !Control(CTRL_DATA_EXCH_ACTIVE));
        }

        private void changeTermState(CTcComCmd.E_EcSlaveState state)
        {
            if (m_cTcComCmd == null)
                return;
            int nError = m_cTcComCmd.SetEcState(state);
            // The message reports only whether the request was accepted, not the state reached.
            lblStatusMessages.Text = "EtherCAT state " + state + (nError == 0 ? " requested" : " failed (" + nError + ")");
        }
        #endregion

        #region terminal data
        /// <summary>What one reading of the terminal gives.</summary>
        private class T_TerminalImage
        {
            /// <summary>
            /// True only when every status subindex could be read; otherwise the rest of the image
            /// stays empty.
            /// </summary>
            public bool Online;
            public bool ValuesRead;
            public bool[] Status = new bool[STAT_DATA_SIZE];
            public int AsiPhase;
            /// <summary>
            /// Null in an image that did not reach the terminal.
            /// </summary>
            public bool[] Control;
            public string FirmwareVersion;
            /// <summary>
            /// An entry stays null where the slave's diagnosis could not be read;
            /// ApplyTerminalImage treats it as an empty slave.
            /// </summary>
            public SlaveData[] Slaves = new SlaveData[ASI_MAX_SLAVE_COUNT];
        }

        /// <summary>
        /// Returns null on any read error, otherwise exactly the bytes the terminal sent, which can
        /// be fewer than size.
        /// </summary>
        private byte[] ReadCoE(int index, int subIndex, int size)
        {
            AdsStream stream = new AdsStream(size);
            int bytesRead;
            if (m_cTcComCmd.Read_CoE_SDO(index, subIndex, false, ref stream, out bytesRead) != 0)
                return null;
            byte[] data = new byte[bytesRead];
            Array.Copy(stream.GetBuffer(), data, bytesRead);
            return data;
        }

        /// <summary>
        /// Returns the ADS error code, 0 on success.
        /// </summary>
        private int WriteCoE(int index, int subIndex, byte[] data)
        {
            return m_cTcComCmd.Write_CoE_SDO(index, subIndex, false, new AdsStream(data));
        }

        /// <summary>The codes of slave pp's A (ab 0) or B (ab 1) slave in object index (settings or info data).</summary>
        private SlaveData.SlaveIDCode ReadIdCode(int index, int pp, int ab)
        {
            // The four codes sit in consecutive subindexes: 0x20 to 0x23 for the A slave and 0x25
            // to 0x28 for the B slave. For example, pp 3 in the settings object is index 0x8030.
            uint[] values = new uint[4];
            for (int i = 0; i < values.Length; ++i)
            {
                byte[] data = ReadCoE(index + pp * 16, 0x20 + ab * 5 + i, 1);
                // A failed or wrong-sized read gives the code 0.
                values[i] = data != null && data.Length == 1 ? (uint)(data[0] & SLAVE_SETTINGS_DATA_FILTER) : 0;
            }
            SlaveData.SlaveIDCode code = new SlaveData.SlaveIDCode();
            code.sIOConfig = values[0];
            code.sIdCode = values[1];
            code.sExtIdCode1 = values[2];
            code.sExtIdCode2 = values[3];
            return code;
        }

        /// <summary>
        /// Reads the terminal: status (0xF100), control PDO, per slave the lists (diagnosis 0xA0n0),
        /// the codes of the slaves found (0x9pp0; of all found ones if bReadInfoData), and with
        /// bReadValues in normal operation the digital and analog process data.
        /// </summary>
        private T_TerminalImage ReadTerminal(bool bReadInfoData, bool bReadValues)
        {
            // Runs on both the UI thread and the worker thread; it writes only into the new image,
            // so page state changes in ApplyTerminalImage alone.
            T_TerminalImage image = new T_TerminalImage();
            for (int i = 0; i < STAT_DATA_SIZE; ++i)
            {
                byte[] data = ReadCoE(COE_STATUS, i + 1, 1);
                // The first failed status read ends the reading, with Online still false.
                if (data == null || data.Length != 1)
                    return image;
                image.Status[i] = data[0] != 0;
                if (i == STAT_ASI_PHASE)
                    image.AsiPhase = data[0];
            }
            image.Online = true;
            image.Control = new bool[m_arrAdsPdoAddress.Length];
            for (int i = 0; i < image.Control.Length; ++i)
                image.Control[i] = m_arrAdsPdoAddress[i].Valid && m_cTcComCmd.ReadControlPdo(m_arrAdsPdoAddress[i]);
            if (bReadInfoData)
            {
                // 0x100A is the CANopen software version object; trailing NULs of the fixed-size
                // read are cut off.
                byte[] data = ReadCoE(0x100A, 0, 32);
                image.FirmwareVersion = data == null ? "" : Encoding.ASCII.GetString(data).TrimEnd('\0');
            }

            bool[] inputs = null, outputs = null;
            // Process values are read only when they are wanted and the terminal is in normal
            // operation.
            image.ValuesRead = bReadValues && image.Status[STAT_NORMAL_OP];
            if (image.ValuesRead)
            {
                inputs = m_cAsiDataExchange.ReadAllAsiDigitalInputs();
                outputs = m_cAsiDataExchange.ReadAllAsiDigitalOutputs();
            }
            for (int pp = 0; pp < ASI_SLAVE_RANGE_A; ++pp)
            {
                T_AsiSlaveDataEx diag;
                // A slave number whose diagnosis fails leaves both its A and B entries null.
                if (m_cAsiDataExchange.ReadAsiSlaveDiagData(pp, out diag) != 0)
                    continue;
                for (int ab = 0; ab < 2; ++ab)
                {
                    int tag = pp + ab * ASI_SLAVE_RANGE_A;
                    // The first byte of each slave's diagnosis data holds its communication state
                    // with the list flags.
                    int commState = ab == 0 ? diag.Data_A[0] : diag.Data_B[0];
                    SlaveData slave = new SlaveData();
                    slave.Detected = (commState & T_AsiSlaveDataEx.COMM_STATE_LDS) != 0;
                    slave.Active = (commState & T_AsiSlaveDataEx.COMM_STATE_LAS) != 0;
                    slave.Projected = (commState & T_AsiSlaveDataEx.COMM_STATE_LPS) != 0;
                    slave.PeripheralFault = (commState & T_AsiSlaveDataEx.COMM_STATE_LPF) != 0;
                    slave.DiagData = diag;
                    if (slave.Detected)
                        slave.IDCode = bReadInfoData || !m_SlaveData[tag].Detected ? ReadIdCode(COE_INFO_DATA, pp, ab) : m_SlaveData[tag].IDCode;
                    // 4 flags a slave in the digital images, 1A..31A then 1B..31B
                    if (inputs != null && outputs != null && pp > 0)
                        for (int i = 0; i < 4; ++i)
                        {
                            // For example, pp 2 of the B range takes flags (31 + 1) * 4 = 128 to
                            // 131.
                            slave.Inputs[i] = inputs[(ab * 31 + pp - 1) * 4 + i];
                            slave.Outputs[i] = outputs[(ab * 31 + pp - 1) * 4 + i];
                        }
                    // Analog values are read only for detected A slaves whose tile reports an
                    // analog slave, as unsigned 16-bit values per channel.
                    if (image.ValuesRead && slave.Detected && ab == 0 && pp > 0 && m_SlaveTiles[tag] != null && m_SlaveTiles[tag].IsAnalogSlave)
                        for (int i = 0; i < 4; ++i)
                        {
                            byte[] data = ReadCoE(COE_ANALOG_INPUTS + pp * 16, i + 1, 2);
                            slave.AnalogInputs[i] = data != null && data.Length == 2 ? BitConverter.ToUInt16(data, 0) : 0;
                            data = ReadCoE(COE_ANALOG_OUTPUTS + pp * 16, i + 1, 2);
                            slave.AnalogOutputs[i] = data != null && data.Length == 2 ? BitConverter.ToUInt16(data, 0) : 0;
                        }
                    image.Slaves[tag] = slave;
                }
            }
            return image;
        }

        /// <summary>
        /// Takes a reading into the page's state; returns whether a list of a slave changed.
        /// </summary>
        private bool ApplyTerminalImage(T_TerminalImage image)
        {
            // Going online or offline counts as a change, so the list is rebuilt.
            bool bChanged = m_bAdsTerminalOnline != image.Online;
            m_bAdsTerminalOnline = image.Online;
            // An offline image keeps the last status, control and phase.
            if (image.Online)
            {
                m_arrASI_Status = image.Status;
                m_arrASI_Control = image.Control;
                m_nAsiPhase = image.AsiPhase;
            }
            // The firmware text changes only in a reading with info data.
            if (image.FirmwareVersion != null)
                textBox_FirmwareVersion.Text = image.FirmwareVersion;
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT; ++tag)
            {
                SlaveData slave = m_SlaveData[tag];
                // A missing entry counts as an empty slave: not detected and in no list.
                SlaveData read = image.Slaves[tag] ?? new SlaveData();
                bChanged |= slave.Detected != read.Detected || slave.Active != read.Active || slave.Projected != read.Projected
                            || slave.PeripheralFault != read.PeripheralFault || slave.IDCode != read.IDCode;
                slave.Detected = read.Detected;
                slave.Active = read.Active;
                slave.Projected = read.Projected;
                slave.PeripheralFault = read.PeripheralFault;
                slave.IDCode = read.IDCode;
                slave.DiagData = read.DiagData;
                // Process values are replaced only when they were read, so otherwise the last
                // values remain.
                if (image.ValuesRead)
                {
                    slave.Inputs = read.Inputs;
                    slave.Outputs = read.Outputs;
                    slave.AnalogInputs = read.AnalogInputs;
                    slave.AnalogOutputs = read.AnalogOutputs;
                }
            }
            return bChanged;
        }

        private void UpdateAllSlaveData(bool bReadInfoData)
        {
            // Reads synchronously on the UI thread; it does nothing without a connection or in
            // manual offline mode.
            if (m_cTcComCmd != null && !m_bManualOffline)
                ApplyTerminalImage(ReadTerminal(bReadInfoData, showSlaveValuesToolStripMenuItem.Checked));
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // A new reading starts only when the worker is idle, so readings never overlap.
            if (!bgwUpdateProcessData.IsBusy && !m_bManualOffline)
                bgwUpdateProcessData.RunWorkerAsync(showSlaveValuesToolStripMenuItem.Checked);
            else if (m_bManualOffline)
                UpdateAsiSystemOverviewView(true, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        private void bgwUpdateProcessData_DoWork(object sender, DoWorkEventArgs e)
        {
            // The image travels back through ReportProgress, so ProgressChanged applies it on the
            // UI thread.
            bgwUpdateProcessData.ReportProgress(0, ReadTerminal(false, (bool)e.Argument));
        }

        private void bgwUpdateProcessData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A result that arrives after the page was disposed, or in manual offline mode, is
            // dropped.
            if (IsDisposed || m_bManualOffline)
                return;
            // The list is rebuilt only when a slave's list membership, codes or the online state
            // changed.
            if (ApplyTerminalImage((T_TerminalImage)e.UserState))
                UpdateAsiList();
            timer1.Interval = m_bAdsTerminalOnline ? UPDATE_TIMER_REFRESH_ONLINE : UPDATE_TIMER_REFRESH_OFFLINE;
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Copies the slave's actual configuration (info data 0x9pp0) into its settings: its
        /// address, not projected, and its codes.
        /// </summary>
        private void ReadOneCoeInfoDataAndCopyToSlaveSettings(int tag)
        {
            // A slave not detected, or no connection, keeps its last known codes, which still go
            // into the settings.
            SlaveData slave = m_SlaveData[tag];
            if (slave.Detected && m_cTcComCmd != null)
                slave.IDCode = ReadIdCode(COE_INFO_DATA, tag % ASI_SLAVE_RANGE_A, tag / ASI_SLAVE_RANGE_A);
            slave.SlaveSettings._IDCode = slave.IDCode;
            ProjectAddress(false, (uint)tag, ref slave.SlaveSettings._ASI_Address);
        }

        /// <summary>
        /// The address of the slave in the settings (bits 0-4), with its projected bit (12 for an A
        /// slave, 13 for a B slave) set or cleared.
        /// </summary>
        private void ProjectAddress(bool bProject, uint tag, ref ushort address)
        {
            // Replaces the whole value: the projected bit is set or cleared and the address is
            // taken from the tag. For example, tag ASI_SLAVE_RANGE_A + 7 projected gives 0x2007.
            ushort projected = (ushort)(tag < ASI_SLAVE_RANGE_A ? 0x1000 : 0x2000);
            address = (ushort)((int)(tag % ASI_SLAVE_RANGE_A) | (bProject ? projected : 0));
        }

        /// <summary>
        /// Hands the slave settings to the worker that writes and stores them in the terminal.
        /// </summary>
        private void SaveSlaveSettings()
        {
            // A fresh array is handed over, and every slave counts as no longer modified.
            m_cWriteAndStoreAsiSettingsToCoE.Settings = new SlaveData.T_SlaveSettings[ASI_MAX_SLAVE_COUNT];
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT; ++tag)
            {
                m_cWriteAndStoreAsiSettingsToCoE.Settings[tag] = m_SlaveData[tag].SlaveSettings;
                m_SlaveData[tag].SettingsModified = false;
            }
        }

        /// <summary>
        /// Restores the terminal's default settings (0x1011:01 "load") and deletes the startup entries.
        /// </summary>
        private void toolStripMenuItem9_Click(object sender, EventArgs e)
        {
            if (m_cTcComCmd == null || MessageBox.Show("All settings of the terminal will be set to their default values and the startup entries deleted.\nContinue?",
                                                       "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            // Writing "load" to 0x1011:01 is the CANopen command to restore default parameters;
            // the result is reported after the startup entries are deleted.
            int nError = WriteCoE(0x1011, 1, Encoding.ASCII.GetBytes("load"));
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT; ++tag)
                m_SlaveData[tag].SlaveSettings = new SlaveData.T_SlaveSettings();
            // Reuses the delete handler, which also clears the auto boot choices and redraws the
            // overview.
            button_DelFromStartUp_Click(sender, e);
            lblStatusMessages.Text = nError == 0 ? "Default values restored" : "Restoring the default values failed (" + nError + ")";
        }
        #endregion

        #region settings in the item (startup entries) and in files
        /// <summary>
        /// Any failure returns false, and callers then skip their edit.
        /// </summary>
        private bool ProduceXmlDoc(bool bRecursive)
        {
            try
            {
                m_XmlDoc.LoadXml(m_ipItem.ProduceXml(bRecursive));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With bShowError false, a failure is ignored.
        /// </summary>
        private void ConsumeXmlDoc(XmlDocument doc, bool bShowError)
        {
            try
            {
                m_ipItem.ConsumeXml(doc.OuterXml);
            }
            catch (Exception ex)
            {
                if (bShowError)
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>The item's CoE startup entries (made when missing).</summary>
        private static XmlNode InitCmds(XmlDocument doc)
        {
            XmlNode node = doc.DocumentElement;
            // For example, on "<TreeItem/>" this creates the whole chain
            // EtherCAT/Slave/Mailbox/CoE/InitCmds and returns its last element.
            foreach (string name in INIT_CMDS.Split('/'))
                node = node[name] ?? node.AppendChild(doc.CreateElement(name));
            return node;
        }

        /// <summary>Index and subindex of a startup entry (decimal or "#x" hex), with its data.</summary>
        private static int StartUpValue(XmlNode cmd, string name)
        {
            // A missing element counts as 0; "#x1A" gives 26 and "26" gives 26.
            string text = cmd[name] == null ? "0" : cmd[name].InnerText;
            return text.StartsWith("#x") ? int.Parse(text.Substring(2), NumberStyles.HexNumber) : int.Parse(text);
        }

        private static bool IsSettingsEntry(XmlNode cmd)
        {
            int index = StartUpValue(cmd, "Index");
            // True for the settings objects of slave numbers 0 to ASI_SLAVE_RANGE_A - 1.
            return index >= COE_SETTINGS && index < COE_SETTINGS + ASI_SLAVE_RANGE_A * 16;
        }

        private static void AddStartUpEntry(XmlDocument doc, string comment, int index, int subIndex, byte[] data)
        {
            XmlElement cmd = doc.CreateElement("InitCmd");
            // Each entry runs at the PS transition. Index and subindex are written in decimal,
            // which StartUpValue also reads, and the data is lowercase hex without separators.
            cmd.InnerXml = "<Transition>PS</Transition><Comment></Comment><Timeout>0</Timeout><Ccs>1</Ccs><Index>" + index + "</Index><SubIndex>" + subIndex
                           + "</SubIndex><Data>" + BitConverter.ToString(data).Replace("-", "").ToLowerInvariant() + "</Data>";
            // Set through InnerText, so the comment text is escaped and not parsed as markup.
            cmd["Comment"].InnerText = comment;
            InitCmds(doc).AppendChild(cmd);
        }

        private void DeleteAllSlaveSettingsAsStartup(XmlDocument doc)
        {
            XmlNode initCmds = InitCmds(doc);
            // Removes every settings entry and every control entry; other startup entries stay.
            foreach (XmlNode cmd in initCmds.SelectNodes("InitCmd"))
                if (IsSettingsEntry(cmd) || StartUpValue(cmd, "Index") == COE_CONTROL)
                    initCmds.RemoveChild(cmd);
        }

        /// <summary>
        /// The control bits the terminal starts with (0xF200 sub 1..5), replacing those there are.
        /// </summary>
        private void AddAsiControlStartUpEntry(XmlDocument doc, bool[] arrASI_Control)
        {
            XmlNode initCmds = InitCmds(doc);
            foreach (XmlNode cmd in initCmds.SelectNodes("InitCmd"))
                if (StartUpValue(cmd, "Index") == COE_CONTROL)
                    initCmds.RemoveChild(cmd);
            // Writes one byte, 1 or 0, per control bit at subindex index + 1, which
            // LoadSettingsFromXml reads back.
            for (int i = 0; i < arrASI_Control.Length; ++i)
                AddStartUpEntry(doc, "ASI Control " + (i + 1), COE_CONTROL, i + 1, new byte[] { (byte)(arrASI_Control[i] ? 1 : 0) });
        }

        /// <summary>
        /// The settings of the projected slaves as startup entries: per slave number its address
        /// (0x8pp0:01) and the codes of its projected A and B slave.
        /// </summary>
        private void WriteSlaveSettingsAsStartUp(XmlDocument doc)
        {
            XmlNode initCmds = InitCmds(doc);
            foreach (XmlNode cmd in initCmds.SelectNodes("InitCmd"))
                if (IsSettingsEntry(cmd))
                    initCmds.RemoveChild(cmd);
            // Slave number 0 is never written; a number gets entries only when its A or B slave is
            // projected.
            for (int pp = 1; pp < ASI_SLAVE_RANGE_A; ++pp)
            {
                if (!IsProjected(pp) && !IsProjected(pp + ASI_SLAVE_RANGE_A))
                    continue;
                // Both addresses share the same low bits, so the OR adds the projected bits. For
                // example, pp 5 with only the A slave projected gives 0x1005, written as two
                // little-endian bytes.
                ushort address = (ushort)(m_SlaveData[pp].SlaveSettings._ASI_Address | m_SlaveData[pp + ASI_SLAVE_RANGE_A].SlaveSettings._ASI_Address);
                AddStartUpEntry(doc, "ASI Slave " + pp, COE_SETTINGS + pp * 16, 1, BitConverter.GetBytes(address));
                for (int ab = 0; ab < 2; ++ab)
                {
                    // Codes are written only for a projected slave.
                    if (!IsProjected(pp + ab * ASI_SLAVE_RANGE_A))
                        continue;
                    SlaveData.SlaveIDCode code = m_SlaveData[pp + ab * ASI_SLAVE_RANGE_A].SlaveSettings._IDCode;
                    uint[] values = { code.sIOConfig, code.sIdCode, code.sExtIdCode1, code.sExtIdCode2 };
                    for (int i = 0; i < values.Length; ++i)
                        AddStartUpEntry(doc, "ASI Slave " + SlaveAddrText(pp + ab * ASI_SLAVE_RANGE_A), COE_SETTINGS + pp * 16, 0x20 + ab * 5 + i, new byte[] { (byte)values[i] });
                }
            }
        }

        private void SaveAllSlaveSettingsAsStartUp()
        {
            // If the item's XML cannot be loaded, nothing is written and the startup flags stay as
            // they were.
            if (!ProduceXmlDoc(false))
                return;
            WriteSlaveSettingsAsStartUp(m_XmlDoc);
            ConsumeXmlDoc(m_XmlDoc, true);
            m_bStartUpsExisting = false;
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT; ++tag)
            {
                // After writing, the projection in the settings is exactly what the startup
                // entries hold.
                m_SlaveData[tag].ProjectedAsStartup = IsProjected(tag);
                m_bStartUpsExisting |= IsProjected(tag);
            }
        }

        /// <summary>
        /// Takes the slave settings from the startup entries of the document (the item's or a
        /// settings file), and the auto boot mode from its control entries.
        /// </summary>
        private void LoadSettingsFromXml(XmlDocument doc)
        {
            // Every slave is reset first, so a slave without entries ends up unprojected with
            // empty codes.
            m_bStartUpsExisting = false;
            for (int tag = 0; tag < ASI_MAX_SLAVE_COUNT; ++tag)
            {
                m_SlaveData[tag].SlaveSettings = new SlaveData.T_SlaveSettings();
                ProjectAddress(false, (uint)tag, ref m_SlaveData[tag].SlaveSettings._ASI_Address);
                m_SlaveData[tag].ProjectedAsStartup = false;
            }
            foreach (XmlNode cmd in doc.SelectNodes("/TreeItem/" + INIT_CMDS + "/InitCmd"))
            {
                int index = StartUpValue(cmd, "Index");
                int subIndex = StartUpValue(cmd, "SubIndex");
                // Two hex characters per byte; a missing Data element gives no bytes, and an odd
                // last character is dropped.
                string hex = cmd["Data"] == null ? "" : cmd["Data"].InnerText;
                byte[] data = new byte[hex.Length / 2];
                for (int i = 0; i < data.Length; ++i)
                    data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
                // Control subindexes are the control index + 1, matching
                // AddAsiControlStartUpEntry.
                if (index == COE_CONTROL && data.Length > 0 && subIndex == CTRL_GO_PROTECT_MODE + 1)
                    protectedModeToolStripMenuItem.Checked = data[0] != 0;
                if (index == COE_CONTROL && data.Length > 0 && subIndex == CTRL_GO_CONFIG_MODE + 1)
                    configModeToolStripMenuItem.Checked = data[0] != 0;
                if (!IsSettingsEntry(cmd) || data.Length == 0)
                    continue;
                // For example, index 0x8050 gives slave number 5.
                int pp = (index - COE_SETTINGS) / 16;
                if (subIndex == 1 && data.Length == 2)
                {
                    ushort address = BitConverter.ToUInt16(data, 0);
                    for (int ab = 0; ab < 2; ++ab)
                    {
                        SlaveData slave = m_SlaveData[pp + ab * ASI_SLAVE_RANGE_A];
                        // Bit 0x1000 projects the A slave and 0x2000 the B slave of this number.
                        ProjectAddress((address & (0x1000 << ab)) != 0, (uint)(pp + ab * ASI_SLAVE_RANGE_A), ref slave.SlaveSettings._ASI_Address);
                        slave.ProjectedAsStartup = IsProjected(pp + ab * ASI_SLAVE_RANGE_A);
                        m_bStartUpsExisting |= slave.ProjectedAsStartup;
                    }
                }
                else if (subIndex >= 0x20 && subIndex < 0x29 && subIndex != 0x24)
                {
                    SlaveData slave = m_SlaveData[pp + (subIndex >= 0x25 ? ASI_SLAVE_RANGE_A : 0)];
                    uint value = (uint)(data[0] & SLAVE_SETTINGS_DATA_FILTER);
                    switch ((subIndex - 0x20) % 5)
                    {
                        case 0: slave.SlaveSettings._IDCode.sIOConfig = value; break;
                        case 1: slave.SlaveSettings._IDCode.sIdCode = value; break;
                        case 2: slave.SlaveSettings._IDCode.sExtIdCode1 = value; break;
                        case 3: slave.SlaveSettings._IDCode.sExtIdCode2 = value; break;
                    }
                }
            }
        }

        private void GetAllSlaveSettingsFromStartUp(bool bUpdateView)
        {
            // A failed load keeps the current settings.
            if (ProduceXmlDoc(false))
                LoadSettingsFromXml(m_XmlDoc);
            if (bUpdateView)
                UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        private void button_DelFromStartUp_Click(object sender, EventArgs e)
        {
            if (ProduceXmlDoc(false))
            {
                DeleteAllSlaveSettingsAsStartup(m_XmlDoc);
                ConsumeXmlDoc(m_XmlDoc, true);
            }
            // The local startup flags are cleared even if the item's XML could not be loaded.
            m_bStartUpsExisting = false;
            foreach (SlaveData slave in m_SlaveData)
                slave.ProjectedAsStartup = false;
            protectedModeToolStripMenuItem.Checked = false;
            configModeToolStripMenuItem.Checked = false;
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Auto boot in protected mode or in config mode: the control startup entries.
        /// </summary>
        private void protectedModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Protected and config auto boot exclude each other.
            if (protectedModeToolStripMenuItem.Checked)
                configModeToolStripMenuItem.Checked = false;
            // All CTRL_STARTUP_SIZE control entries are rewritten each time, the others as 0; for
            // example, with protected mode checked, only subindex CTRL_GO_PROTECT_MODE + 1 holds
            // 1.
            bool[] arrASI_Control = new bool[CTRL_STARTUP_SIZE];
            arrASI_Control[CTRL_GO_PROTECT_MODE] = protectedModeToolStripMenuItem.Checked;
            arrASI_Control[CTRL_GO_CONFIG_MODE] = configModeToolStripMenuItem.Checked;
            if (ProduceXmlDoc(false))
            {
                AddAsiControlStartUpEntry(m_XmlDoc, arrASI_Control);
                ConsumeXmlDoc(m_XmlDoc, true);
            }
        }

        private void configModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the other choice, then shares the writer of the protected mode item.
            if (configModeToolStripMenuItem.Checked)
                protectedModeToolStripMenuItem.Checked = false;
            protectedModeToolStripMenuItem_Click(sender, e);
        }

        private void button_SaveSettings_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                SaveSettingsToFile(saveFileDialog1.FileName);
        }

        private void button_LoadSettings_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                LoadSettingsFromFile(openFileDialog1.FileName);
        }

        /// <summary>A settings file holds the slave settings as the item's startup entries.</summary>
        private void SaveSettingsToFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // The root element is enough: InitCmds creates the path, so the file has the same
            // layout that LoadSettingsFromXml reads from the item.
            doc.LoadXml("<TreeItem/>");
            WriteSlaveSettingsAsStartUp(doc);
            doc.Save(fileName);
        }

        /// <summary>
        /// The settings of the file become the item's startup entries; they are modified until
        /// they are written to the terminal.
        /// </summary>
        private void LoadSettingsFromFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Load throws on a missing or malformed file.
            doc.Load(fileName);
            LoadSettingsFromXml(doc);
            foreach (SlaveData slave in m_SlaveData)
                slave.SettingsModified = true;
            // The loaded settings are written to the item at once, which also sets
            // ProjectedAsStartup from them.
            SaveAllSlaveSettingsAsStartUp();
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }
        #endregion
    }
}
