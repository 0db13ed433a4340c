/*
 * A property page that reads BACnet diagnosis statistics over ADS and shows them as a tree in a
 * read-only grid. Init2 has to run first, because it loads the net id and, in client mode, the
 * port. ReadStatistics then fills the shared m_properties list by reflection over BACnetDiagnosis
 * plus a client statistics entry, and marks fields whose value differs from their declared normal
 * value. When per-second display is on, it also turns the counters into rates against older
 * snapshots kept in diagFifo. UpdateOnlineOfflineData runs the read on the calling thread and
 * hands DrawStatistics to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.ExtensionControls
{
	/// <summary>
	/// The GUID and ProgId let the host create this page through COM; RegisterClass and
	/// UnregisterClass run when the assembly is registered or unregistered.
	/// </summary>
	[GuidAttribute("BDBFB3F2-BA7B-4ac7-A9F1-08710F2F11EB")]
	[ProgIdAttribute("BACnetDeviceSettings.StatisticsPP")]
	[ComVisible(true)]
	public class BACnetDeviceStatistics : BACnetDataGridBase, ITcSmExtensionPP3
	{		
		/// <summary>
		/// When true, Init2 takes the ADS port from the item's own XML and the net id from its
		/// parent item, and every read uses the client index group instead of the device one.
		/// </summary>
		protected bool bClientMode;
		private System.Windows.Forms.DataGridViewTextBoxColumn Nr;
		private System.Windows.Forms.DataGridViewTextBoxColumn Time;
		private System.Windows.Forms.DataGridViewTextBoxColumn Source;
		private System.Windows.Forms.DataGridViewTextBoxColumn Parameter;
		private System.Windows.Forms.GroupBox EventList;
        /// <summary>
        /// Init2 changes this only in client mode, so in device mode connections use port 0xFFFF.
        /// </summary>
        private ushort adsPort = 0xFFFF;
        private AmsNetId deviceNetId;
        /// <summary>
        /// Every read and write in this class goes through this one buffer, so each access sets
        /// Position to 0 first and reads back exactly the byte count returned.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200000);
        /// <summary>
        /// Created on the first successful connect in ConnectAds, over adsStream.
        /// </summary>
        private AdsBinaryReader adsReader;
        private AdsBinaryWriter adsWriter;
        private XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Holds up to 10 past snapshots: ReadStatistics dequeues one before enqueuing once the
        /// count reaches 10. With the 1 s timer this spans about ten seconds of history.
        /// </summary>
        private Queue<BACnetDiagnosis> diagFifo = new Queue<BACnetDiagnosis>(10);
        private static Image warnBitmap;
        /// <summary>
        /// Static, so toggling rate display in one instance affects every open statistics page.
        /// </summary>
        private static bool bShowPerSecEnabled = false;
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
        /// Loads the warning icon once for all instances at 16x16 and keeps only the converted
        /// image; the icon itself is disposed right after.
        /// </summary>
        static BACnetDeviceStatistics()
        {
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            Icon warnIcon = new Icon(thisExe.GetManifestResourceStream("TwinCAT.BACnet.Resources.WarnIcon.ico"), new Size(16, 16));
            warnBitmap = GuiHelper.GetDrawImage(warnIcon);
            warnIcon.Dispose();
        }

		#region ITcSmExtensionPP2

		public string Caption
		{
			get { return "Diagnosis"; }
		}


		public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
		{
		}

		/// <summary>
		/// The host calls this once per page; it must run before ConnectAds, which uses deviceNetId
		/// and adsPort.
		/// </summary>
		public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
		{
			_ipTreeItem = ipItem;
			string xmlText = ipItem.ProduceXml(true);
			doc.LoadXml(xmlText);
            
			// In client mode the port comes from this item, then doc is replaced with the parent's
			// XML, so the net id on the next line is read from the parent.
			if (bClientMode == true)
			{
				adsPort = (ushort)XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.adsPort");
				xmlText = ipItem.Parent.ProduceXml(true);
				doc.LoadXml(xmlText);
			}
			ulong netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
			// The stored net id is adjusted against the system manager's current target before
			// use.
			deviceNetId = AdsHelper.GetAdjustedNetId(netId, ipSysMan.GetTargetNetId());

			_ipSysMan = ipSysMan;
			_ipExtension = ipExtension;
			_extOwner = ipItem as ITcSmExtensionOwner;

			// With auto update on, updateTimer_Elapsed fires every 1000 ms and repeats until it is
			// stopped.
			if (bAutoUpdateActive == true)
			{
				autoUpdateToolStripMenuItem.Checked = true;
				updateTimer = new System.Timers.Timer();
				updateTimer.Elapsed +=new ElapsedEventHandler(updateTimer_Elapsed);
				updateTimer.Interval = 1000;
				updateTimer.AutoReset = true;
				updateTimer.Start();
			}
            // Calls the empty Init so that both entry points behave the same.
            Init(ipSysMan, ipItem, ipExtension);
		}

		#endregion

		/// <summary>
		/// Connects only when not already connected, and builds a fresh reader and writer for each
		/// new connection. Exceptions from Connect propagate to the caller. The return value is the
		/// connection state after the attempt.
		/// </summary>
		public bool ConnectAds(TcAdsClient adsClient)
		{
			if (adsClient.IsConnected == false)
			{
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = Const.AdsTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
                adsWriter = new AdsBinaryWriter(adsStream);
            }

			return adsClient.IsConnected;
		}

        /// <summary>
        /// Every existing entry named ClientInfo gets the new array. An entry is appended only when
        /// none exists, which keeps exactly one ClientInfo row across repeated reads.
        /// </summary>
        private void AddOrUpdateClientInfo(ClientStatistics[] clientStat)
        {
            bool bFound = false;
            foreach(PropertyGridEntry entry in m_properties)
            {
                if(entry.propName == "ClientInfo")
                {
                    entry.propValue = clientStat;
                    this.AddGridSubItemData(entry, 0, clientStat);
                    bFound = true;
                }
            }
            if(!bFound)
            {
                PropertyGridEntry newEntry = new PropertyGridEntry("ClientInfo", 170, "ClientStatisticsArr", clientStat);
                newEntry.eDesc = new PropEntryDesc("ClientInfo", "", BACnetDataTypes.DataTypeClientStatisticsArr, BACnetPropertyIdentifier.All);
                this.AddGridSubItemData(newEntry, 0, newEntry.propValue);
                m_properties.Add(newEntry);
            }
        }

        /// <summary>
        /// Same update-or-append as AddOrUpdateClientInfo, but for a single fixed-length record;
        /// the entry is flagged isExtended.
        /// </summary>
        private void AddOrUpdateNonPrivalixClientInfo(ClientStatistics clientStat)
        {
            bool bFound = false;
            foreach (PropertyGridEntry entry in m_properties)
            {
                if (entry.propName == "ClientInfo")
                {
                    entry.propValue = clientStat;
                    this.AddGridSubItemData(entry, 0, clientStat);
                    bFound = true;
                }
            }
            if (!bFound)
            {
                PropertyGridEntry newEntry = new PropertyGridEntry("ClientInfo", 170, "ClientStatistics", clientStat);
                newEntry.eDesc = new PropEntryDesc("ClientInfo", "", BACnetDataTypes.DataTypeClientStatistics, BACnetPropertyIdentifier.All);
                newEntry.isExtended = true;
                this.AddGridSubItemData(newEntry, 0, newEntry.propValue);
                m_properties.Add(newEntry);
            }
        }
	
		/// <summary>
		/// Reads one snapshot and merges it into m_properties. On a read failure auto update is
		/// switched off; any other exception is swallowed. Rows are not drawn here.
		/// </summary>
		private void ReadStatistics(TcAdsClient adsClient)
		{
			try 
			{
				ConnectAds(adsClient);

                BACnetDiagnosis MyDiag = new BACnetDiagnosis();
                ClientStatistics[] clientStatArr = null;
                bool bIsNonPrivalixClient = false;
                    
				try
				{
                    adsStream.Position = 0;
                    int bytesRead = 0;
                    if (bClientMode == true)
                    {
                        try
                        {
                            // The first read only serves as a length check. Position is reset and
                            // the same request is repeated, and its byte count bounds the
                            // deserialization below.
                            adsClient.Read(0x84400000, 0, adsStream); //Length Check privalix
                            adsStream.Position = 0;
                            bytesRead = adsClient.Read(0x84400000, 0, adsStream); //client statistics privalix
                        }
                        catch (Exception)
                        {
                            adsStream.Position = 0;
                            // When the first client request throws, this alternative group returns
                            // only client statistics. They are deserialized at once, and the flag
                            // makes the code below skip the diagnosis struct.
                            bytesRead = adsClient.Read(0x84800000, 0, adsStream); //client statistics non privalix
                            clientStatArr = Deserializer<ClientStatistics>.RawDeserializeArray(adsReader.ReadBytes(bytesRead));
                            bIsNonPrivalixClient = true;
                            
                        }
                    }
                    else
                    {
                        // Device mode uses the same two-step read on its own index group.
                        adsClient.Read(0x8000000F, 0, adsStream); //Length Check
                        adsStream.Position = 0;
                        bytesRead = adsClient.Read(0x8000000F, 0, adsStream);
                    }
                    if (bIsNonPrivalixClient == false)
                    {

                            // Only the bytesRead bytes from the last request are deserialized, so
                            // stale buffer content past that point is ignored.
                            MyDiag = Deserializer<BACnetDiagnosis>.RawDeserialize(adsReader.ReadBytes(bytesRead));
                            //we just ask for the clientInfo if the whole Diagnosis was read, this can save time
                            //For non Privalix Statistics its not possible with this structure because its fixed length
                            try
                            {
                                // The client array is a separate request; if it fails,
                                // clientStatArr stays null and the ClientInfo entry is left
                                // unchanged.
                                adsStream.Position = 0;
                                if (bClientMode == true)
                                {
                                    bytesRead = adsClient.Read(0x84400000, 1, adsStream);
                                }
                                else
                                {
                                    bytesRead = adsClient.Read(0x8000002F, 0, adsStream);
                                }

                                clientStatArr = Deserializer<ClientStatistics>.RawDeserializeArray(adsReader.ReadBytes(bytesRead));

                            }
                            catch (Exception)
                            {
                            }
                     }
				}
				catch (Exception)
				{
					// Stops the timer and unchecks the menu so that a dead connection is not
					// polled every second.
					if (bAutoUpdateActive == true)
					{
						bAutoUpdateActive = false;
                        updateTimer.AutoReset = false;
                        updateTimer.Stop();
                        autoUpdateToolStripMenuItem.Checked = false;
                    }
                return;
				}

                
                // Each public field of the snapshot maps to a top-level entry by name. ClientInfo
                // is inserted just before the LastUpdate field, so on the first pass it lands in
                // m_properties right before the LastUpdate entry. The per-second loop below relies
                // on that position.
                if (bIsNonPrivalixClient == false)
                {
                    PropertyGridEntry newEntry;
                    FieldInfo[] finfos = MyDiag.GetType().GetFields();

                    foreach (FieldInfo finfo in finfos)
                    {
                        if (finfo.Name == "LastUpdate" && clientStatArr != null)
                        {
                            AddOrUpdateClientInfo(clientStatArr);
                        }

                        bool bpropFound = false;
                        foreach (PropertyGridEntry entry in m_properties)
                        {
                            if (entry.propName == finfo.Name)
                            {
                                entry.propValue = finfo.GetValue(MyDiag);
                                this.AddGridSubItemData(entry, 0, entry.propValue);
                                bpropFound = true;
                            }
                        }
                        if (bpropFound == false)
                        {
                            BACnetDataTypes eType = TypeTranslator.GetBACnetType(finfo.FieldType);
                            newEntry = new PropertyGridEntry(finfo.Name, 170, eType.ToString(), finfo.GetValue(MyDiag));
                            newEntry.eDesc = new PropEntryDesc(finfo.Name, "", eType, BACnetPropertyIdentifier.All);
                            this.AddGridSubItemData(newEntry, 0, newEntry.propValue);
                            m_properties.Add(newEntry);
                        }
                    }
                }
                else
                {
                    // In the alternative client case only the first record is shown, and the
                    // diagnosis entries keep their previous values.
                    AddOrUpdateNonPrivalixClientInfo(clientStatArr[0]);
                }
				// This runs before AppendPerSecValues, which rewrites propValue as text with a
				// rate suffix, so warning checks see the plain values.
				foreach(PropertyGridEntry entry in m_properties)
				{
					UpdateWarnStatus(entry);
				}
                if (bShowPerSecEnabled == true)
                {
                    if (diagFifo.Count>0)
                    {

                        FieldInfo[] finfos = MyDiag.GetType().GetFields();
                        BACnetDiagnosis pastDiag = diagFifo.Peek();
                        // The baseline is the oldest snapshot. Below 10 it is only peeked; at 10
                        // it is removed, keeping the queue bounded once the current one is
                        // enqueued. The first read after clearing has no baseline and only
                        // enqueues.
                        if (diagFifo.Count == 10)
                        {
                            pastDiag = diagFifo.Dequeue();
                        }
                        // LastUpdate is counted in 100 ms units. Example: 1250 now and 1150 at the
                        // baseline gives 100, divided by 10 gives 10 seconds.
                        int secPassed = (int)(MyDiag.LastUpdate.Get100msValue() - pastDiag.LastUpdate.Get100msValue()) / 10;
                        int i = 0;
                        foreach (FieldInfo finfo in finfos)
                        {
                            // Fields are paired with m_properties by position. This only works
                            // while the top-level entries were added in the same order as the
                            // fields of BACnetDiagnosis; the ClientInfo entry between them is skipped.
                            if (m_properties[i].propName == "ClientInfo")
                            {
                                i++;
                            }
                            // Each field of the current and the baseline snapshot goes to the
                            // entry at the same position, and the index is advanced past
                            // ClientInfo.
                            AppendPerSecValues(m_properties[i], finfo.GetValue(MyDiag), finfo.GetValue(pastDiag), secPassed, null);
                            i++;
                        }
                    }
                    // Enqueued only while rate display is on, so the history starts fresh whenever
                    // it is switched on.
                    diagFifo.Enqueue(MyDiag);
                }
            }
			catch(Exception)
			{
            }
        }

        /// <summary>
        /// For a child of a struct entry, looks up the field of that name on the parent's .NET
        /// type. If the field carries StatisticsWarningAttribute, its string value is compared with
        /// normalValue, and isInEditMode serves as the warning flag. Top-level entries have no
        /// parent and are never flagged themselves; the method recurses into all children.
        /// </summary>
        private void UpdateWarnStatus(PropertyGridEntry gridEntry)
        {
            if (gridEntry.parent != null)
            {
                if (gridEntry.parent.eDesc.dispType == DisplayType.DISPLAYTYPE_STRUCT)
                {
                    
                    FieldInfo fInfo = gridEntry.parent.eDesc.GetDotNetType(0).GetField(gridEntry.propName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    if ((fInfo != null) && (fInfo.GetCustomAttributes(typeof(StatisticsWarningAttribute), false).Length) > 0)
                    {
                        StatisticsWarningAttribute sAttr = (StatisticsWarningAttribute)(fInfo.GetCustomAttributes(typeof(StatisticsWarningAttribute), false).GetValue(0));
                        if (gridEntry.propValue.ToString() != sAttr.normalValue) //gridEntry.isInEditMode must always be set. Else the cell will not be redrawn
                            gridEntry.isInEditMode = true;
                        else
                            gridEntry.isInEditMode = false;
                    }
                }
            }
            foreach(PropertyGridEntry childEntry in gridEntry.childData)
            {
                UpdateWarnStatus(childEntry);
            }
        }

        /// <summary>
        /// Walks the value's fields in declaration order next to the entry's children. The i-th
        /// non-hidden field pairs with childData[i], so hidden fields must have no child row. Only
        /// a leaf whose own field carries DisplayPerSecAttribute gets a unit, because other fields
        /// pass null downward.
        /// </summary>
        public void AppendPerSecValues(PropertyGridEntry gridEntry, object curDiag, object pastDiag, int secsPassed, String unit)
        {
            if (curDiag == null)
                return;
            if (gridEntry.childData.Count > 0)
            {
                FieldInfo[] finfoSubItems = curDiag.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                int i = 0;
                foreach (FieldInfo finfoSub in finfoSubItems)
                {
                    if (finfoSub.GetCustomAttributes(typeof(HideAttribute), false).Length > 0)
                        continue;
                    

                    if (finfoSub.GetCustomAttributes(typeof(DisplayPerSecAttribute), false).Length > 0)
                    {
                        DisplayPerSecAttribute reportAttr = (DisplayPerSecAttribute)finfoSub.GetCustomAttributes(typeof(DisplayPerSecAttribute), false).GetValue(0);
                        // Exceptions in this branch are not caught here; they end the whole
                        // ReadStatistics pass through its outer catch.
                        AppendPerSecValues(gridEntry.childData[i], finfoSub.GetValue(curDiag), finfoSub.GetValue(pastDiag), secsPassed, reportAttr._unit);
                    }
                    else
                    {
                        try
                        {
                            AppendPerSecValues(gridEntry.childData[i], finfoSub.GetValue(curDiag), finfoSub.GetValue(pastDiag), secsPassed, null);
                        }
                        catch (Exception)
                        { }
                                
                     }
                    i++;
                            
                }
            }
            else
            {
                // Only UInt32 leaves with a unit get a suffix. Example: current 1500, past 1000,
                // 10 s gives "1500 (50.00 pkt/s)". With no elapsed time, the raw current value is
                // shown as the rate.
                if ((curDiag is UInt32) && (unit != null))
                {
                    UInt32 curVal = (UInt32)curDiag;
                    UInt32 pastVal = (UInt32)pastDiag;
                    string diffNum;
                    
                    if (secsPassed > 0)
                    {
                        diffNum = string.Format("{0:F2}", (float)(curVal-pastVal) / (float)secsPassed);
                        gridEntry.propValue = gridEntry.propValue.ToString() + " (" + diffNum + " " + unit + "/s)";
                    }
                    else
                    {
                        gridEntry.propValue = gridEntry.propValue.ToString() + " (" + curVal + " " + unit + "/s)";
                    }
                }
                        
            }
        }

		/// <summary>
		/// Rows are reused from the top through AddAndExpandRows, and curRow ends at the first
		/// unused row. Combo cells in the Value and Parameter columns are replaced first so that no
		/// old cell state carries over.
		/// </summary>
		private void DrawStatistics(List<PropertyGridEntry> statisticData)
        {

            int curRow = 0;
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

            foreach (PropertyGridEntry entry in statisticData)
            {
                AddAndExpandRows(entry, ref curRow, 0);
            }
            int rowCount = dataGridView1.Rows.Count;
            // Removing at the fixed index curRow drops the trailing rows one by one. Example: 30
            // rows with 22 used gives eight removals at index 22.
            for (int i = curRow; i < rowCount; i++)
            {
                dataGridView1.Rows.RemoveAt(curRow);
            }
            dataGridView1.AutoResizeRows();
            dataGridView1.AutoResizeColumns();
            dataGridView1.ResumeLayout();
        }

        /// <summary>
        /// Can be called from the timer thread. A second call while one is running returns at once,
        /// and only the call that set the flag clears it in finally. With noDataRead true, it only
        /// redraws.
        /// </summary>
        public override void UpdateOnlineOfflineData(bool noDataRead, TcAdsClient tcAdsClient)
        {
            MethodInvoker methodInvokerDelegate = null;
            bool bOwnsUpdateFlag = false;

            try
            {
                if (m_bInUpdateOnlineOfflineData)
                {
                    return;
                }
                m_bInUpdateOnlineOfflineData = true;
                bOwnsUpdateFlag = true;
                if (!noDataRead)
                {
                    ReadStatistics(tcAdsClient);
                }
                if (methodInvokerDelegate == null)
                {
                    methodInvokerDelegate = delegate()
                    {
                        DrawStatistics(m_properties);
                    };
                }
                // BeginInvoke queues the redraw on the UI thread without waiting, so the grid is
                // drawn after this method returns.
                this.BeginInvoke(methodInvokerDelegate);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (bOwnsUpdateFlag)
                {
                    m_bInUpdateOnlineOfflineData = false;
                }
            }
        }

		//we update nothing, because we only read Statistics.
		//If we wanted to set Opt Params we have to walk through all entries and write to PLC
		protected override void UpdateGridData(PropertyGridEntry gridEntry) 
		{
		}

		//Only disconnect Ads
		public override void UpdateData(bool bSaveAndValidate)
		{
			// On save, a connected client is disposed and replaced with a new instance, so the
			// next ConnectAds opens a fresh connection.
			if (bSaveAndValidate==true)
			{
				if (adsClient.IsConnected == true)
				{
					adsClient.Dispose();
					adsClient = new TcAdsClient();
				}
			}
			base.UpdateData(bSaveAndValidate);
		}

        /// <summary>
        /// Tell the control whether it is beeing active(showed) or not. So it can deactivate Updating
        /// </summary>
        /// <param name="newActivateState"></param>
        public override void SetActivate(bool newActivateState)
        {
            // On activation, the check mark for rate display is restored only while auto update is
            // checked. Without auto update the static rate flag is cleared, because rates need
            // successive snapshots.
            if (newActivateState == true)
            {
                if (autoUpdateToolStripMenuItem.Checked == true)
                {
                    if (bShowPerSecEnabled == true)
                    {
                        showChangesToolStripMenuItem.Checked = true;
                    }
                    
                }
                else
                {
                    bShowPerSecEnabled = false;
                }
            }
            base.SetActivate(newActivateState);
        }

		private void ExtensionPP_Load(object sender, System.EventArgs e)
		{
		}

        #region COM Register/Unregister

        /// <summary>
        /// Strips the hive prefix from the key so it can be opened under ClassesRoot, adds an empty
        /// Control subkey, and sets CodeBase under InprocServer32 to this assembly's location.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterClass(string key) 
		{
			// Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			
			// Open the CLSID\{guid} key for write access
			Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            Microsoft.Win32.RegistryKey VBControlKey = k.CreateSubKey("Control");
			VBControlKey.Close();

			// Open the key for write access
			Microsoft.Win32.RegistryKey inprocServerKey = k.OpenSubKey("InprocServer32", true);
			// And change the CodeBase to the passed string
			inprocServerKey.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
			inprocServerKey.Close();
			k.Close();
		}

		/// <summary>
		/// Reverses RegisterClass under the same key; passing false means a missing subkey raises
		/// no error.
		/// </summary>
		[ComUnregisterFunction()]
		public static void UnregisterClass(string key) 
		{
			// Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			
			// Open the CLSID\{guid} key for write access
			Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

			k.DeleteSubKey("Control", false);
			k.OpenSubKey("InprocServer32", true);
			k.DeleteSubKey("CodeBase", false);
			k.Close();
		}
        #endregion

        /// <summary>
        /// The request sent depends on the check state before the click, and the check mark is
        /// flipped only if no exception occurred. Client mode uses zero-length reads at different
        /// offsets. Device mode writes a 4-byte value from the start of adsStream. Both modes then
        /// re-read and redraw.
        /// </summary>
        private void enableExecTimeMeasurementMenuItem_Click(object sender, EventArgs e)
        {
            AdsBinaryWriter writer = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            try
            {
                ConnectAds(adsClient);
                if (bClientMode == true)
                {
                    if (enableExecTimeMeasurementToolStripMenuItem.Checked == true)
                    {
                        adsClient.Read(0x84400000, 3, adsStream, 0, 0); //enable
                    }
                    else
                    {
                        adsClient.Read(0x84400000, 2, adsStream, 0, 0); //disable
                    }
                }
                else
                {
                    if (enableExecTimeMeasurementToolStripMenuItem.Checked==true)
                    {
                        writer.Write((UInt32)0x0);
                    }
                    else
                    {
                        writer.Write((UInt32)0x1);
                    }
                    adsClient.Write(0x8080000F, 0, adsStream, 0, 4);
                }
                if (enableExecTimeMeasurementToolStripMenuItem.Checked == true)
                {
                    enableExecTimeMeasurementToolStripMenuItem.Checked = false;
                }
                else
                {
                    enableExecTimeMeasurementToolStripMenuItem.Checked = true;
                }
            }
            catch (Exception)
            {

            }
            ReadStatistics(adsClient);
            this.UpdateOnlineOfflineData(false);
        }

        /// <summary>
        /// The history is cleared after a reset so that later rates are not computed against
        /// counters from before it.
        /// </summary>
        private void resetValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AdsBinaryWriter writer = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            try
            {
                ConnectAds(adsClient);
                if (bClientMode == true)
                {
                    adsClient.Read(0x84400000, 4, adsStream, 0, 0); //reset
                }
                else
                {
                    adsClient.Write(0x8080000F, 0, adsStream, 0, 0);
                    
                }
                diagFifo.Clear();
            }
            catch (Exception)
            {

            }
            ReadStatistics(adsClient);
            this.UpdateOnlineOfflineData(false);
        }

        /// <summary>
        /// Switching rates on clears the history and starts auto update if needed, since rates need
        /// periodic reads. Then the grid is only redrawn, with no read.
        /// </summary>
        private void showChangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (showChangesToolStripMenuItem.Checked == true)
            {
                showChangesToolStripMenuItem.Checked = false;
                bShowPerSecEnabled = false;
            }
            else
            {
                bShowPerSecEnabled = true;
                //freshen fifo data
                diagFifo.Clear();
                //activate auto updating if not active
                if (autoUpdateToolStripMenuItem.Checked == false)
                {
                    autoUpdateToolStripMenuItem_Click(sender, e);
                }
                showChangesToolStripMenuItem.Checked = true;
            }
            this.UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Combines the flag over the whole subtree. It visits every node instead of stopping at
        /// the first hit.
        /// </summary>
        private bool IsAnyChildInWarn(PropertyGridEntry gridEntry)
        {
            bool warnStatus = false;
            warnStatus |= gridEntry.isInEditMode;
            foreach (PropertyGridEntry entry in gridEntry.childData)
            {
                warnStatus |= this.IsAnyChildInWarn(entry);
            }
            return warnStatus;
        }

        /// <summary>
        /// Only row header cells of rows listed in rowDesc are handled. When the row or any
        /// descendant is in warning, the background is painted, the icon is drawn at offset (20,
        /// 3), and Handled suppresses the default painting.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if ((e.ColumnIndex == -1) && (e.RowIndex < this.rowDesc.Count) && (e.RowIndex != -1))
			{
                if (IsAnyChildInWarn(rowDesc[e.RowIndex]))
				{
					e.PaintBackground(e.ClipBounds, true);
					e.Graphics.DrawImage(warnBitmap, e.CellBounds.X + 20, e.CellBounds.Y + 3);
                    e.Handled = true;
                }
			}
        }

        #region Komponenten-Designer-generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
            this.Nr.FillWeight = 100;
            this.Nr.Width = 200;
            this.Nr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Nr.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Nr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Time
            // 
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.FillWeight = 1F;
            this.Time.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Source
            // 
            this.Source.HeaderText = "Value";
            this.Source.Name = "Value";
            this.Source.ReadOnly = true;
            this.Source.Width = 1000;
            this.Source.FillWeight = 300F;
            this.Source.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Parameter
            // 
            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.ReadOnly = true;
            this.Parameter.FillWeight = 1F;
            this.Parameter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.dataGridView1.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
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
            this.dataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dataGridView1.Columns[1].Visible = false;
            this.dataGridView1.Columns[3].Visible = false;
            // 
            // EventList
            // 
            this.dataGridView1.RowHeadersVisible = true;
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
            // propViewCtx
            // 
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(61, 4);
            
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
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Nr";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Time";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Source";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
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
}
