/*
 * Shows BACnet diagnosis counters, read over ADS from a device or client, as read-only rows in a
 * TwinCAT System Manager property page. Init2 takes the target AMS NetId (and, in client mode, the
 * ADS port) from the tree item's XML and can start a one-second refresh timer. ReadStatistics
 * connects on demand, reads a BACnetDiagnosis struct and a ClientStatistics array, and copies each
 * field into a grid entry matched by name; UpdateOnlineOfflineData then lays those entries out as
 * rows. With per-second display on, up to ten earlier snapshots are queued so AppendPerSecValues
 * can add rates to leaf values. Context-menu handlers send ADS writes to reset counters or toggle
 * time measurement, then read again.
 */
using BACnetExtensionCtrl.ExtentionHelper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TCatSysManagerLib;				// TwinCAT automation interface
using TwinCAT.Ads;						// TwinCAT ADS .NET
using System.Xml;
using BACnetDefinitions;
using BACnetExtensionCtrl;
using TwinCAT.Ads.TypeSystem;
using System.Reflection;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// Exposed to COM under its own ProgId and Guid so the System Manager can create it as a
    /// property page through the three extension interfaces.
    /// </summary>
    [ComVisible(true)]
	[ProgId("BACnetDeviceSettings.StatisticsPP")]
    [Guid("BDBFB3F2-BA7B-4ac7-A9F1-08710F2F11EB")]
    public class BACnetDeviceStatistics : BACnetDataGridBase, ITcSmExtensionPP3, ITcSmExtensionPP2, ITcSmExtensionPP
	{
		/// <summary>
		/// Chooses which index groups ReadStatistics uses; the base constructor clears it and
		/// BACnetDeviceClientStatistics sets it.
		/// </summary>
		protected bool bClientMode;
		/// <summary>
		/// Stays 65535 unless client mode reads a port from the item's XML in Init2.
		/// </summary>
		private ushort adsPort = 65535;
		private AmsNetId deviceNetId;
        /// <summary>
        /// One 200000-byte buffer shared by every ADS read and write here; each user resets
        /// Position to 0 first.
        /// </summary>
        private AdsStream  adsStream = new AdsStream(200000);
        private TcAdsClient adsClient = new TcAdsClient();
		private AdsBinaryReader adsReader;
		private AdsBinaryWriter adsWriter;
        private XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Static, so the per-second setting is shared by every instance of this page and of the
        /// client page; SetActivate reconciles it with each instance's menu check.
        /// </summary>
        private static bool bShowPerSecEnabled = false;
        /// <summary>
        /// Past diagnosis snapshots, oldest first; ReadStatistics keeps at most ten.
        /// </summary>
        private Queue<BACnetDiagnosis> diagFifo = new Queue<BACnetDiagnosis>(10);
        private DataGridViewTextBoxColumn Nr;
        private DataGridViewTextBoxColumn Time;
        private DataGridViewTextBoxColumn Source;
        private DataGridViewTextBoxColumn Parameter;
        private GroupBox EventList;
        private ToolStripMenuItem resetValuesToolStripMenuItem;
        private ToolStripMenuItem enableExecTimeMeasurementToolStripMenuItem;
        private ToolStripMenuItem showChangesToolStripMenuItem;

        public BACnetDeviceStatistics()
		{
			InitializeComponent();
			bClientMode = false;
		}

        ~BACnetDeviceStatistics()
        {
        }

        /// <summary>
        /// Title the System Manager shows for this page.
        /// </summary>
        public string Caption
        {
            get
            {
                return "Diagnosis";
            }
        }

        /// <summary>
        /// Empty; Init2 calls it last after doing the real setup.
        /// </summary>
        public new void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        // implements ITcSmExtensionPP2's Init2 method.
        public new void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, 
				ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
		{
            string xmlNodeData;

            _ipTreeItem = ipItem;
            // The item's XML is loaded into doc so its parameters can be read by name.
            xmlNodeData = ipItem.ProduceXml(true);
			doc.LoadXml(xmlNodeData);
			if (bClientMode)
			{
				// In client mode the port comes from this item, then doc is replaced by the
				// parent's XML, so the NetId below is read from the parent.
				adsPort = (ushort)doc.ReadParameterValueInt32("BACnetClientConfiguration.adsPort");
				xmlNodeData = ipItem.Parent.ProduceXml(true);				
				doc.LoadXml(xmlNodeData);
			}
			// The NetId is stored as a 64-bit integer and turned into dotted text before building
			// the AmsNetId.
			ulong uiNetId = doc.ReadParameterValueUInt64("TcIoOwnAmsNetId.netId");
			deviceNetId = new AmsNetId(BACnetExtensionCtrl.ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(uiNetId));
			
			this._ipSysMan = ipSysMan;
			this._ipExtension = ipExtension;
			this._extOwner = ipItem as ITcSmExtensionOwner;

			// The timer fires every 1000 ms; the per-second rates rely on this spacing between
			// reads.
			if (bAutoUpdateActive)
			{
				autoUpdateToolStripMenuItem.Checked = true;
				updateTimer = new System.Timers.Timer();
				updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateTimer_Elapsed);
				updateTimer.Interval = 1000;
				updateTimer.AutoReset = true; 
				updateTimer.Start();
			}

			Init(ipSysMan, ipItem, ipExtension);
		}

        /// <summary>
        /// Connects only once per client instance; the reader and writer over adsStream are created
        /// on that first connect. The result is ignored by ReadStatistics, whose reads then fail
        /// and are caught.
        /// </summary>
        public bool ConnectAds()
		{
			if (!adsClient.IsConnected)
			{
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = BACnetDefinitions.Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
				adsWriter = new AdsBinaryWriter(adsStream);
			}
			return adsClient.IsConnected;
		}

		/// <summary>
		/// Every existing ClientInfo entry in rowDesc gets the new array; only when none is found
		/// is a new entry built and appended to m_properties.
		/// </summary>
		private void AddOrUpdateClientInfo(ClientStatistics[] clientStat)
		{
			bool bFound = false;
			foreach(PropertyGridEntry gridEntry in rowDesc.Values)
			{
				if (gridEntry.propName == "ClientInfo")
				{
					gridEntry.propValue = clientStat;
					AddGridSubItemData(gridEntry, 0, clientStat);
					bFound = true;
				}
			}
			if (!bFound)
			{
				PropertyGridEntry entry = new PropertyGridEntry("ClientInfo", 170, 
					"ClientStatisticsArr", clientStat);
				entry.eDesc = new PropEntryDesc("ClientInfo", "", 
					BACnetDataTypes.DataTypeClientStatisticsArr, 
					BACnetPropertyIdentifier.All);
				AddGridSubItemData(entry, 0, entry.propValue);
				m_properties.Add(entry);
			}
		}
		
		/// <summary>
		/// Reads the diagnosis struct and client statistics, updates or creates one grid entry per
		/// diagnosis field, and, when enabled, appends per-second rates. Any exception ends the
		/// method without changing the grid further.
		/// </summary>
		private void ReadStatistics()
		{
           try
            {
                ConnectAds();
                BACnetDiagnosis diag;
                ClientStatistics[] clientStat = null;
                int bytesRead;
                try
                {
                    adsStream.Position = 0;
                        bytesRead = 0;
                    if (bClientMode)
                    {
                        // Each diagnosis read is issued twice; the first result is discarded and
                        // only the byte count of the second read, from Position 0, is
                        // deserialized.
                        adsClient.Read(0x84400000, 0, adsStream);
                        adsStream.Position = 0;
                        bytesRead = adsClient.Read(0x84400000, 0, adsStream);
                    }
                    else
                    {
                        adsClient.Read(0x8000000F, 0, adsStream);
                        adsStream.Position = 0;
                        bytesRead = adsClient.Read(0x8000000F, 0, adsStream);
                    }

                    diag = Deserializer<BACnetDiagnosis>.RawDeserialize(adsReader.ReadBytes(bytesRead));
                    // The client statistics read has its own catch, so its failure leaves
                    // clientStat null and the diagnosis is still shown without touching
                    // ClientInfo.
                    try
                    {
                        adsStream.Position = 0;
                        if (bClientMode)
                        {
                            bytesRead = adsClient.Read(0x84400000, 1, adsStream);
                        }
                        else
                        {
                            bytesRead = adsClient.Read(0x8000002F, 0, adsStream);
                        }
                        clientStat = Deserializer<ClientStatistics>.RawDeserializeArray(adsReader.ReadBytes(bytesRead));
                    }
                    catch (Exception e)
                    {
                    }                    
                }
                catch (Exception e)
                {
                    // A failed diagnosis read turns auto-update off and unchecks its menu item, so
                    // the timer does not keep retrying.
                    if (bAutoUpdateActive)
                    {
                        bAutoUpdateActive = false;
                        updateTimer.AutoReset = false;
                        updateTimer.Stop();
                        autoUpdateToolStripMenuItem.Checked = false;
                    }
                    return;
                }
                
                // Public instance fields only; their order also drives the positional pairing in
                // the per-second block below.
                FieldInfo[] memberInfo = diag.GetType().GetFields();
                foreach (FieldInfo mInfo in memberInfo)
                {
                    if (mInfo.Name == "LastUpdate")
                    {
                        // The ClientInfo entry is handled just before the LastUpdate field, so
                        // when both are created in one pass ClientInfo sits directly ahead of
                        // LastUpdate in m_properties.
                        if (clientStat != null)
                        {
                            AddOrUpdateClientInfo(clientStat);
                        }
                    }
                    bool bFound = false;
                    // Matching is by field name; every entry with that name is refreshed.
                    foreach (PropertyGridEntry entry in rowDesc.Values)
                    {
                        if (entry.propName == mInfo.Name)
                        {
                            entry.propValue = mInfo.GetValue(diag);
                            AddGridSubItemData(entry, 0, entry.propValue);
                            bFound = true;
                        }
                    }
                    if (!bFound)
                    {
                        // A new entry gets its BACnet type from the field's .NET type and a width
                        // of 170.
                        BACnetDataTypes dataType = TypeTranslator.GetBACnetType(mInfo.FieldType);
                        PropertyGridEntry entry = new PropertyGridEntry(mInfo.Name, 170, 
                            dataType.ToString(), mInfo.GetValue(diag));
                        entry.eDesc = new PropEntryDesc(mInfo.Name, "", dataType, BACnetPropertyIdentifier.All);
                        AddGridSubItemData(entry, 0, entry.propValue);
                        m_properties.Add(entry);
                    }
                }

                if (bShowPerSecEnabled)
                {
                    // Example: with three snapshots queued the oldest is only peeked and Count is
                    // 3; with ten queued the oldest is removed, Count becomes 9, and
                    // AppendPerSecValues divides by Count + 1, here 10.
                    if (diagFifo.Count > 0)
                    {
                        BACnetDiagnosis oldDiag = diagFifo.Peek();
                        if (diagFifo.Count == 10)
                        {
                            oldDiag = diagFifo.Dequeue();
                        }

                        int j = 0;
                        foreach (FieldInfo mInfo in memberInfo)
                        {
                            // This pairs m_properties by position with the fields of
                            // BACnetDiagnosis. It relies on the fields having been added first and
                            // in declaration order; the ClientInfo entry between them is skipped.
                            if (m_properties[j].propName == "ClientInfo")
                            {
                                j++;
                            }
                            AppendPerSecValues(m_properties[j], mInfo.GetValue(diag), 
                                mInfo.GetValue(oldDiag), diagFifo.Count, null);
                            j++;
                        }
                    }
                    // The current snapshot is queued after the comparison, so the first read after
                    // enabling shows no rates.
                    diagFifo.Enqueue(diag);
                }
            }
            catch (Exception e)
            {
            }
		}

        /// <summary>
        /// Recurses through a struct and its grid entry in step. Fields with HideAttribute are
        /// skipped without advancing i, so i tracks only the child rows that exist. Non-public
        /// fields are included here, unlike the top-level walk in ReadStatistics.
        /// </summary>
        public void AppendPerSecValues(PropertyGridEntry gridEntry, object curDiag, 
            object pastDiag, int secsPassed, string unit)
        {
            if (gridEntry.childData.Count > 0)
            {
                FieldInfo[] memberInfo = curDiag.GetType().GetFields(BindingFlags.Public | 
                    BindingFlags.NonPublic | BindingFlags.Instance);
                int i = 0;
                foreach (FieldInfo mInfo in memberInfo)
                {
                    if (mInfo.GetCustomAttributes(typeof(HideAttribute), false).Length <= 0)
                    {
                        // The unit comes from the field's DisplayPerSecAttribute and reaches the
                        // leaf call; fields without it pass null and get no rate.
                        if (mInfo.GetCustomAttributes(typeof(DisplayPerSecAttribute), false).Length > 0)
                        {
                            DisplayPerSecAttribute perSecAtribute = (DisplayPerSecAttribute)
                                mInfo.GetCustomAttributes(typeof(DisplayPerSecAttribute), false).GetValue(0);
                            AppendPerSecValues(gridEntry.childData[i], mInfo.GetValue(curDiag),
                                mInfo.GetValue(pastDiag), secsPassed, perSecAtribute._unit);
                        }
                        else
                        {
                            AppendPerSecValues(gridEntry.childData[i], mInfo.GetValue(curDiag),
                                mInfo.GetValue(pastDiag), secsPassed, null);
                        }
                        i++;
                    }
                }
            }
            else
            {
                // Only uint leaves with a unit get a rate, and top-level calls pass null, so a
                // rate appears only on a nested field marked DisplayPerSec.
                if (curDiag is uint && unit != null)
                {
                    uint currentValue = (uint)curDiag;
                    uint pastValue = (uint)pastDiag;
                    // Example: current 1500, past 1000, secsPassed 9 gives 500 / 10 = 50.00, shown
                    // as "1500 (50.00 unit/s)".
                    string perSecValue = string.Format("{0:F2}", 
                        (float)(currentValue - pastValue) / (secsPassed + 1));
                    gridEntry.propValue = gridEntry.propValue.ToString() 
                        + " (" + perSecValue + " " + unit + "/s)";
                }
            }
        }

		/// <summary>
		/// Rebuilds the grid from m_properties, reading fresh data first unless noDataRead is true.
		/// </summary>
		public override void UpdateOnlineOfflineData(bool noDataRead)
		{
			int row = 0;
			dataGridView1.SuspendLayout();
			
			for (int i = 0; i < dataGridView1.Rows.Count; i++)
			{
				if (dataGridView1[2, i] is DataGridViewComboBoxCell)
				{
					dataGridView1[2, i] = new DataGridViewComboBoxCell();
                }
                if (dataGridView1[3, i] is DataGridViewComboBoxCell)
                {
                    dataGridView1[3, i] = new DataGridViewComboBoxCell();
                }
            }
            // Callers pass true when only the display changed, as
            // showChangesToolStripMenuItem_Click does.
            if (!noDataRead)
            {
                ReadStatistics();
            }

			foreach (PropertyGridEntry entry in m_properties)
			{
				// AddAndExpandRows advances row past each entry and its expanded children, so row
				// ends as the count of rows in use.
				AddAndExpandRows(entry, ref row, 0);
			}

			// Remove superfluous rows, i.e. what is left on screen after the active parameter list was processed
			for (int j = dataGridView1.Rows.Count, i = row; i < j; ++i)
			{
				// Always removes index row because later rows shift down; with 12 rows and row at
				// 9 it removes index 9 three times.
				dataGridView1.Rows.RemoveAt(row);
			}

			dataGridView1.AutoResizeRows();
			dataGridView1.AutoResizeColumns();

			// Resume drawing of the DataGridView control.
			dataGridView1.ResumeLayout();	
		}

        /// <summary>
        /// Left empty, so no grid entry is written back from this page.
        /// </summary>
        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
        }

		public override void UpdateData(bool bSaveAndValidate)
		{
			// Saving disposes the ADS client and replaces it with a fresh one, which ConnectAds
			// connects again on the next read.
			if (bSaveAndValidate)
			{
                if (adsClient.IsConnected)
                {
                    adsClient.Dispose();
                    adsClient = new TcAdsClient();
                }
			}
			base.UpdateData(bSaveAndValidate);
		}

        /// <summary>
        /// On activation the static per-second flag stays on only when this instance's auto-update
        /// is checked, and the menu check is restored to match it.
        /// </summary>
        public override void SetActivate(bool newActivateState)
        {
            if (newActivateState)
            {
                if (autoUpdateToolStripMenuItem.Checked && bShowPerSecEnabled)
                {
                    showChangesToolStripMenuItem.Checked = true;
                }
                else
                {
                    bShowPerSecEnabled = false;
                }
            }
            base.SetActivate(newActivateState);
        }

		private void ExtensionPP_Load(object sender, EventArgs e)
		{
		}

        #region Component Designer generated code

		#region Com Registration Functions
		/// <summary>
		/// Method for registering the pp
		/// </summary>
		/// <param name="key">registry key</param>
		[ComRegisterFunction]		
		public static void RegisterClass(string key)
		{
			// The key arrives with the HKEY_CLASSES_ROOT prefix, which is stripped so it can be
			// opened under Registry.ClassesRoot.
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			RegistryKey rKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

			// Required.
			RegistryKey ctrl = rKey.CreateSubKey("Control");
			ctrl.Close();
		
			// Register the correct CodeBase entry for .NET run-time activation.
			RegistryKey inprocServer32 = rKey.OpenSubKey("InprocServer32", true);
			// CodeBase points COM at this assembly's file for .NET activation.
			inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
			inprocServer32.Close();
		
			rKey.Close();
		}
		
		/// <summary>
		/// Method for unregistering the pp
		/// </summary>
		/// <param name="key">registry key</param>
        [ComUnregisterFunction]		
		public static void UnregisterClass(string key)
		{
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			RegistryKey rKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			// With throwOnMissingSubKey false, an absent subkey is not an error.
			rKey.DeleteSubKey("Control", false);
			RegistryKey inprocServer32 = rKey.OpenSubKey("InprocServer32", true);
			rKey.DeleteSubKey("CodeBase", false);
			rKey.Close();
		}
		#endregion

        /// <summary>
        /// Writes 1 to enable or 0 to disable, as a 4-byte uint to index group 0x8080000F; the menu
        /// check flips only if the write does not throw. ReadStatistics then runs directly and once
        /// more inside UpdateOnlineOfflineData(false).
        /// </summary>
        private void enableExecTimeMeasurementMenuItem_Click(object sender, System.EventArgs e)
        {
            AdsBinaryWriter writer = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            try
            {
                if (enableExecTimeMeasurementToolStripMenuItem.Checked)
                {
                    writer.Write((uint)0);
                }
                else
                {
                    writer.Write((uint)1);
                }
                adsClient.Write(0x8080000F, 0, adsStream, 0, 4);
                if (enableExecTimeMeasurementToolStripMenuItem.Checked)
                {
                    enableExecTimeMeasurementToolStripMenuItem.Checked = false;
                }
                else
                {
                    enableExecTimeMeasurementToolStripMenuItem.Checked = true;
                }
            }
            catch (Exception e1)
            {
            }
            ReadStatistics();
            UpdateOnlineOfflineData(false);
        }

        private void resetValuesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AdsBinaryWriter writer = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            try
            {
                // Same index group as time measurement but with length 0, so no payload bytes are
                // sent.
                adsClient.Write(0x8080000F, 0, adsStream, 0, 0);
            }
            catch (Exception e1)
            {
            }            
            ReadStatistics();
            UpdateOnlineOfflineData(false);
        }

        /// <summary>
        /// Turning rates on clears the snapshot queue and starts auto-update if it is off, since
        /// rates assume one read per second; the grid is redrawn without a new read.
        /// </summary>
        private void showChangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (showChangesToolStripMenuItem.Checked)
            {
                showChangesToolStripMenuItem.Checked = false;
                bShowPerSecEnabled = false;
            }
            else
            {
                bShowPerSecEnabled = true;
                diagFifo.Clear();
                if (!autoUpdateToolStripMenuItem.Checked)
                {
                    autoUpdateToolStripMenuItem_Click(sender, e);
                }
                showChangesToolStripMenuItem.Checked = true;
            }

            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Only the Name and Value columns are shown: columns 1 and 3 are hidden, and Name is fixed
        /// at 200 pixels. The context menu also carries the base class's auto-update item.
        /// </summary>
        protected void InitializeComponent()
        {
			base.InitializeComponent();
            this.components = new System.ComponentModel.Container();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Nr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventList = new System.Windows.Forms.GroupBox();
            this.propViewCtx = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableExecTimeMeasurementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showChangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.EventList.SuspendLayout();
            this.SuspendLayout();
            // 
            // Nr
            // 
            this.Nr.HeaderText = "Name";
            this.Nr.Name = "Name";
            this.Nr.ReadOnly = true;
            this.Nr.MinimumWidth = 200;
            this.Nr.FillWeight = 100F;
            this.Nr.Width = 200;
            this.Nr.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Nr.Resizable = DataGridViewTriState.False;
            // 
            // Time
            // 
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.FillWeight = 1F;
            // 
            // Source
            // 
            this.Source.HeaderText = "Value";
            this.Source.Name = "Value";
            this.Source.ReadOnly = true;
            this.Source.Width = 1000;
            this.Source.FillWeight = 300F;
            // 
            // Parameter
            // 
            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.ReadOnly = true;
            this.Parameter.FillWeight = 1F;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Nr,
            this.Time,
            this.Source,
            this.Parameter});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(8, 21);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new System.Drawing.Size(744, 395);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
            // 
            this.dataGridView1.Columns[1].Visible = false;
            this.dataGridView1.Columns[3].Visible = false;
            this.dataGridView1.RowHeadersVisible = false;
            // propViewCtx
            // 
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(61, 4);
            // propViewCtx 
            // 
            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetValuesToolStripMenuItem,
            this.enableExecTimeMeasurementToolStripMenuItem,
            this.showChangesToolStripMenuItem,
            this.autoUpdateToolStripMenuItem});
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(171, 48);
            // 
            // resetValuesToolStripMenuItem
            // 
            this.resetValuesToolStripMenuItem.Name = "resetValuesToolStripMenuItem";
            this.resetValuesToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.resetValuesToolStripMenuItem.Text = "Reset Values";
            this.resetValuesToolStripMenuItem.Click += new System.EventHandler(this.resetValuesToolStripMenuItem_Click);
            // 
            // enableExecTimeMeasurementToolStripMenuItem
            // 
            this.enableExecTimeMeasurementToolStripMenuItem.Name = "enableExecTimeMeasurementToolStripMenuItem";
            this.enableExecTimeMeasurementToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.enableExecTimeMeasurementToolStripMenuItem.Text = "Enable Time Measurement";
            this.enableExecTimeMeasurementToolStripMenuItem.Click += new System.EventHandler(this.enableExecTimeMeasurementMenuItem_Click);
            // 
            // showChangesToolStripMenuItem
            // 
            this.showChangesToolStripMenuItem.Name = "showChangesToolStripMenuItem";
            this.showChangesToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.showChangesToolStripMenuItem.Text = "Show Changes/s";
            this.showChangesToolStripMenuItem.Click += new System.EventHandler(this.showChangesToolStripMenuItem_Click);
            // 
            // EventList
            // 
            this.EventList.Controls.Add(this.dataGridView1);
            this.EventList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EventList.Location = new System.Drawing.Point(10, 10);
            this.EventList.Name = "EventList";
            this.EventList.Padding = new System.Windows.Forms.Padding(8);
            this.EventList.Size = new System.Drawing.Size(760, 424);
            this.EventList.TabIndex = 1;
            this.EventList.TabStop = false;
            this.EventList.Text = "BACnet Device Statistics";
            // 
            // DataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Nr";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // DataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Time";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // DataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Source";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // DataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // BACnetDeviceStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EventList);
            this.Name = "BACnetDeviceStatistics";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(780, 444);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.EventList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    [ComVisible(true)]
    [ProgId("BACnetClientSettings.StatisticsPP")]
    [Guid("BDBFB3EE-BA7B-4ac7-A9F1-08711F2F11EB")]
    public class BACnetDeviceClientStatistics : BACnetDeviceStatistics
    {
        /// <summary>
        /// Runs after the base constructor has cleared bClientMode, so client mode is set before
        /// Init2 reads it.
        /// </summary>
        public BACnetDeviceClientStatistics()
        {
            bClientMode = true;
        }
    }

    public class ExtensionCtrl
    {
        /// <summary>
        /// Static, so one value is shared across the process; it starts false.
        /// </summary>
        public static bool skipChecks = false;
    }
}
