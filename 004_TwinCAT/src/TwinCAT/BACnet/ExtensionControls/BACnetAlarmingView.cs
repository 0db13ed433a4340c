/*
 * Shows the results of three BACnet alarm and event services in a grid, inside a property page
 * that the TwinCAT System Manager hosts through COM. Init2 stores the tree item and System
 * Manager, then selects a service, which starts a fetch. Each fetch runs on a worker thread that
 * opens a BACnetConnectionBase, calls the service and hands the response array back to the UI
 * thread with BeginInvoke. On the UI thread the grid columns are rebuilt from the per-service
 * column table, one row is added per response, and rows are shaded alternately. A right-click menu
 * on a row selects the matching object in the System Manager tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;
using System.Runtime.InteropServices;
using System.Threading;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionControls
{
    [ProgId("BACnetAlarmingView.ExtensionPP")]
    [Guid("FDB4054E-AFFE-49d8-A85F-294AEB429E31")]
    [ComVisible(true)]
    public partial class BACnetAlarmingView : UserControl, ITcSmExtensionPP3
    {
        /// <summary>
        /// Null until Init2 runs. Each fetch passes it and m_ipSysMan to a new
        /// BACnetConnectionBase, and the "Goto Object" action searches under this item.
        /// </summary>
        ITcSmTreeItem m_ipItem = null;
        ITcSysManager2 m_ipSysMan = null;
        /// <summary>
        /// Column table per service, read by ActivateGridColumns to build the columns and by the
        /// row builders to decide which values to emit. Both sides must skip the same hidden
        /// entries, or values end up under the wrong headers.
        /// </summary>
        Dictionary<ServiceType, Dictionary<string, ServiceConfiguration>> serviceCfg = new Dictionary<ServiceType, Dictionary<string, ServiceConfiguration>>();
        /// <summary>
        /// Filled on the UI thread by UpdateGrid just before the enrollment worker starts, then
        /// read by that worker.
        /// </summary>
        BACnetDefinitions.EnrollementSummaryCriteria m_EnrollmentCriteria;
        /// <summary>
        /// Holds only the most recently started fetch thread; it is replaced on every UpdateGrid
        /// call.
        /// </summary>
        Thread updateThread;
        
        public BACnetAlarmingView()
        {
            InitializeComponent();

            // Service configuration for Alarm Summary
            Dictionary<string, ServiceConfiguration> alarmSummaryCfg = new Dictionary<string, ServiceConfiguration>();
            // The row builders emit values in the same order the entries are added here. A new
            // entry needs a matching value at the same position in its row builder. The entries
            // passed true here are the ones whose row values are booleans taken from
            // IsBitFieldBitSet.
            alarmSummaryCfg.Add("ObjectID", new ServiceConfiguration("ObjectID", false));
            alarmSummaryCfg.Add("EventState", new ServiceConfiguration("EventState", false));
            alarmSummaryCfg.Add("ToOffNormal", new ServiceConfiguration("ToOffNormal", true));
            alarmSummaryCfg.Add("ToFault", new ServiceConfiguration("ToFault", true));
            alarmSummaryCfg.Add("ToNormal", new ServiceConfiguration("ToNormal", true));
            this.serviceCfg.Add(ServiceType.GetAlarmSummary, alarmSummaryCfg);

            // Service configuration for Event information
            Dictionary<string, ServiceConfiguration> eventInfoCfg = new Dictionary<string, ServiceConfiguration>();
            eventInfoCfg.Add("ObjectID", new ServiceConfiguration("ObjectID", false));
            eventInfoCfg.Add("EventState", new ServiceConfiguration("EventState", false));
            eventInfoCfg.Add("ToOffNormal", new ServiceConfiguration("ToOffNormal", true));
            eventInfoCfg.Add("ToFault", new ServiceConfiguration("ToFault", true));
            eventInfoCfg.Add("ToNormal", new ServiceConfiguration("ToNormal", true));
            eventInfoCfg.Add("TsToOffNormal", new ServiceConfiguration("TsToOffNormal", false));
            eventInfoCfg.Add("TsToFault", new ServiceConfiguration("TsToFault", false));
            eventInfoCfg.Add("TsToNormal", new ServiceConfiguration("TsToNormal", false));
            eventInfoCfg.Add("NotifyType", new ServiceConfiguration("NotifyType", false));
            eventInfoCfg.Add("EventEnable", new ServiceConfiguration("EventEnable", false));
            eventInfoCfg.Add("PrioOffNormal", new ServiceConfiguration("PrioOffNormal", false));
            eventInfoCfg.Add("PrioFault", new ServiceConfiguration("PrioFault", false));
            eventInfoCfg.Add("PrioNormal", new ServiceConfiguration("PrioNormal", false));
            this.serviceCfg.Add(ServiceType.GetEventInformation, eventInfoCfg);

            // Service configuration for Enrollment summary
            Dictionary<string, ServiceConfiguration> enrollmentsCfg = new Dictionary<string, ServiceConfiguration>();
            // Enrollment summary has no transition or timestamp entries, so its grid has a
            // different column set. This is why ActivateGridColumns clears and rebuilds the
            // columns on every draw.
            enrollmentsCfg.Add("ObjectID", new ServiceConfiguration("ObjectID", false));
            enrollmentsCfg.Add("EventState", new ServiceConfiguration("EventState", false));
            enrollmentsCfg.Add("EventType", new ServiceConfiguration("EventType", false));
            enrollmentsCfg.Add("Priority", new ServiceConfiguration("Priority", false));
            enrollmentsCfg.Add("NtfcCls", new ServiceConfiguration("NtfcCls", false));
            this.serviceCfg.Add(ServiceType.GetEnrollmentSummary, enrollmentsCfg);
            
            // filter elements
            foreach (var e in Enum.GetValues(typeof(BACnetDefinitions.BACnetAckFilter)))
            {
                // Each filter box lists every value of its enum. UpdateGrid casts SelectedItem
                // back to that enum, so a box must always have a selection.
                this.ackFilterBox.Items.Add(e);
            }
            // The "all" value is preselected; UpdateGrid treats it as "no filter" and leaves the
            // matching validFields bit clear.
            this.ackFilterBox.SelectedItem = BACnetDefinitions.BACnetAckFilter.all;
            foreach (var e in Enum.GetValues(typeof(BACnetDefinitions.BACnetEventStateFilter)))
            {
                this.eventStateFilterBox.Items.Add(e);
            }
            this.eventStateFilterBox.SelectedItem = BACnetDefinitions.BACnetEventStateFilter.all;
            foreach (var e in Enum.GetValues(typeof(BACnetDefinitions.BACnetEventTypeFilter)))
            {
                this.eventTypeFilterBox.Items.Add(e);
            }
            this.eventTypeFilterBox.SelectedItem = BACnetDefinitions.BACnetEventTypeFilter.all;
        }

        ~BACnetAlarmingView()
        {
        }

        #region Interface ITcSmExtensionPP/ ITcSmExtensionPP2
        public string Caption
        {
            // Fixed caption returned through the extension page interface.
            get { return "Alarms/Events"; }
        }
        
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {

        }
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // The item and System Manager must be stored before the selection on the next line.
            // That selection changes the index from -1, raises SelectedIndexChanged and starts a
            // worker that reads these fields.
            this.m_ipItem = ipItem;
            this.m_ipSysMan = ipSysMan;
            this.serviceComboBox.SelectedItem = "GetAlarmSummary";
        }

        public void UpdateData(bool bSaveAndValidate)
        {
        }
        
        public void SetActivate(bool newActivateState)
        {
        }


        #endregion
        private void ExtensionPP_Load(object sender, EventArgs e)
        {
            
        }

        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            StringBuilder sk = new StringBuilder(key);
            // The key passed to a COM register function starts with the HKEY_CLASSES_ROOT hive
            // name. It is stripped so the rest can be opened relative to Registry.ClassesRoot.
            sk.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{string} key for write access.
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sk.ToString(), true);

            // And create the 'Control' key -
            // this allows it to show up in
            // the ActiveX control container
            Microsoft.Win32.RegistryKey ctrl = regkey.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry
            Microsoft.Win32.RegistryKey inprocServer32 = regkey.OpenSubKey("InprocServer32", true);
            // CodeBase records the assembly's file location, so COM can load it from outside the
            // global assembly cache.
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            regkey.Close();
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            StringBuilder sk = new StringBuilder(key);
            sk.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{string} for write access and remove the Control key
            Microsoft.Win32.RegistryKey regkey =
                Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sk.ToString(), true);
            // Passing false makes the delete do nothing instead of throwing when the key is
            // already gone, so unregistering twice does not fail.
            regkey.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            regkey.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key
            regkey.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            regkey.Close();
        }

        /// <summary>
        /// Add Alarm Summary row
        /// </summary>
        /// <param name="resp"></param>
        object[] AddAlarmSummaryRow(BACnetDefinitions.AlarmSummaryResponse resp)
        {
            // Builds one row's cell values for the alarm summary. Bits 0, 1 and 2 of
            // ackedTransitions become the ToOffNormal, ToFault and ToNormal check cells. A value
            // is only appended when its column is shown. For example, with ToFault hidden the row
            // has four values and AddGridColumn has made four columns.
            List<object> gridRowData = new List<object>();
            if (this.serviceCfg[ServiceType.GetAlarmSummary]["ObjectID"].bShowColumn)
                gridRowData.Add(resp.objectIdentifier);
            if (this.serviceCfg[ServiceType.GetAlarmSummary]["EventState"].bShowColumn)
                gridRowData.Add(resp.eventState);
            if (this.serviceCfg[ServiceType.GetAlarmSummary]["ToOffNormal"].bShowColumn)
                gridRowData.Add(BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 0));
            if (this.serviceCfg[ServiceType.GetAlarmSummary]["ToFault"].bShowColumn)
                gridRowData.Add(BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 1));
            if (this.serviceCfg[ServiceType.GetAlarmSummary]["ToNormal"].bShowColumn)
                gridRowData.Add(BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 2));
            return gridRowData.ToArray();
        }

        /// <summary>
        /// Add Alarm Summary rows
        /// </summary>
        /// <param name="resps"></param>
        void AddAlarmSummaryRows(BACnetDefinitions.AlarmSummaryResponse[] resps)
        {
            // Runs on the UI thread via BeginInvoke. Rows are cleared before the columns are
            // rebuilt, so old rows never meet a new column layout. An empty response array leaves
            // an empty grid with headers and still reports "Success".
            this.statusLabel.Text = "Drawing data";
            dataGridView1.Rows.Clear();
            this.ActivateGridColumns(ServiceType.GetAlarmSummary);
            foreach (var resp in resps)
            {
                dataGridView1.Rows.Add(this.AddAlarmSummaryRow(resp));
            }
            dataGridView1.AutoResizeColumns();
            // Shading comes after all rows are added, because ColorizeGridRows walks the rows
            // present at that moment.
            this.ColorizeGridRows();
            this.statusLabel.Text = "Success";
        }
        /// <summary>
        /// Update Alarm Summary
        /// </summary>
        void UpdateAlarmSummary()
        {
            try
            {
                // Runs on the worker thread started by UpdateGrid. A new connection is opened for
                // every fetch and disposed in the finally block, whether the service call succeeds
                // or throws.
                var bacnetLib = new BACnetConnectionBase(m_ipItem, m_ipSysMan);
                try
                {
                    var resps = bacnetLib.GetAlarmSummary();
                    
                    // Grid controls may only be touched on the UI thread, so the drawing is posted
                    // there. It runs later, after this method has returned and the connection is
                    // disposed; only the returned array is used then.
                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            AddAlarmSummaryRows(resps);
                        }));
                }
                catch (Exception)
                {
                    // The rethrow sends any service failure to the outer catch, which reports it
                    // in the status label.
                    throw;
                }
                finally
                {
                    bacnetLib.Dispose();
                }
            }
            catch (Exception)
            {
                // BeginInvoke itself throws if the control has no window handle, for example once
                // the page is closed. The surrounding catch swallows that, so the worker thread
                // ends quietly.
                try
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.statusLabel.Text = "Error getting AlarmSummary";
                        }));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Add EventInformation row
        /// </summary>
        /// <param name="resp"></param>
        object[] AddEventInformationRow(BACnetDefinitions.EventInformationResponse resp)
        {
            // Same pattern as the alarm summary row, extended with timestamp, notify type, event
            // enable and the three priorities. It emits values in the order of the
            // GetEventInformation table entries.
            List<object> gridRowData = new List<object>();
            if (this.serviceCfg[ServiceType.GetEventInformation]["ObjectID"].bShowColumn)
                gridRowData.Add(resp.objectIdentifier);
            if (this.serviceCfg[ServiceType.GetEventInformation]["EventState"].bShowColumn)
                gridRowData.Add(resp.eventState);
            if (this.serviceCfg[ServiceType.GetEventInformation]["ToOffNormal"].bShowColumn)
                gridRowData.Add(BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 0));
            if (this.serviceCfg[ServiceType.GetEventInformation]["ToFault"].bShowColumn)
                gridRowData.Add(BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 1));
            if (this.serviceCfg[ServiceType.GetEventInformation]["ToNormal"].bShowColumn)
                gridRowData.Add(BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 2));
            if (this.serviceCfg[ServiceType.GetEventInformation]["TsToOffNormal"].bShowColumn)
                gridRowData.Add(resp.eventTimeStamp_offNormal);
            if (this.serviceCfg[ServiceType.GetEventInformation]["TsToFault"].bShowColumn)
                gridRowData.Add(resp.eventTimeStamp_fault);
            if (this.serviceCfg[ServiceType.GetEventInformation]["TsToNormal"].bShowColumn)
                gridRowData.Add(resp.eventTimeStamp_normal);
            if (this.serviceCfg[ServiceType.GetEventInformation]["NotifyType"].bShowColumn)
                gridRowData.Add(resp.notifyType);
            if (this.serviceCfg[ServiceType.GetEventInformation]["EventEnable"].bShowColumn)
                gridRowData.Add(resp.eventEnable);
            if (this.serviceCfg[ServiceType.GetEventInformation]["PrioOffNormal"].bShowColumn)
                gridRowData.Add(resp.eventPriority_offNormal);
            if (this.serviceCfg[ServiceType.GetEventInformation]["PrioFault"].bShowColumn)
                gridRowData.Add(resp.eventPriority_fault);
            if (this.serviceCfg[ServiceType.GetEventInformation]["PrioNormal"].bShowColumn)
                gridRowData.Add(resp.eventPriority_normal);

            return gridRowData.ToArray();
        }

        /// <summary>
        /// Add EventInformation rows
        /// </summary>
        /// <param name="resps"></param>
        void AddEventInformationRows(BACnetDefinitions.EventInformationResponse[] resps)
        {
            // Same clear, rebuild, fill, resize and shade sequence as AddAlarmSummaryRows, using
            // the GetEventInformation column set.
            this.statusLabel.Text = "Drawing data";
            dataGridView1.Rows.Clear();
            this.ActivateGridColumns(ServiceType.GetEventInformation);
            foreach (var resp in resps)
            {
                dataGridView1.Rows.Add(this.AddEventInformationRow(resp));
            }
            dataGridView1.AutoResizeColumns();
            this.ColorizeGridRows();
            this.statusLabel.Text = "Success";
        }
        /// <summary>
        /// Update Event Information
        /// </summary>
        void UpdateEventInformation()
        {
            try
            {
                // Worker-thread fetch with the same connection lifetime and error reporting as
                // UpdateAlarmSummary.
                var bacnetLib = new BACnetConnectionBase(m_ipItem, m_ipSysMan);
                try
                {
                    var resps = bacnetLib.GetEventInformation();
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        AddEventInformationRows(resps);
                    }));
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    bacnetLib.Dispose();
                }
            }
            catch (Exception)
            {
                try
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.statusLabel.Text = "Error getting EventInformation";
                        }));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Add EnrollmentSummary row
        /// </summary>
        /// <param name="resp"></param>
        object[] AddEnrollmentSummaryRow(BACnetDefinitions.EnrollmentSummaryResponse resp)
        {
            // Emits the enrollment fields in table order: identifier, state, type, priority, then
            // notification class.
            List<object> gridRowData = new List<object>();
            if (this.serviceCfg[ServiceType.GetEnrollmentSummary]["ObjectID"].bShowColumn)
                gridRowData.Add(resp.objectIdentifier);
            if (this.serviceCfg[ServiceType.GetEnrollmentSummary]["EventState"].bShowColumn)
                gridRowData.Add(resp.eventState);
            if (this.serviceCfg[ServiceType.GetEnrollmentSummary]["EventType"].bShowColumn)
                gridRowData.Add(resp.eventType);
            if (this.serviceCfg[ServiceType.GetEnrollmentSummary]["Priority"].bShowColumn)
                gridRowData.Add(resp.priority);
            if (this.serviceCfg[ServiceType.GetEnrollmentSummary]["NtfcCls"].bShowColumn)
                gridRowData.Add(resp.notificationClass);
            return gridRowData.ToArray();
        }

        /// <summary>
        /// Add EnrollmentSummary rows
        /// </summary>
        /// <param name="resps"></param>
        void AddEnrollmentSummaryRows(BACnetDefinitions.EnrollmentSummaryResponse[] resps)
        {
            // Same drawing sequence as the other services, using the enrollment column set.
            this.statusLabel.Text = "Drawing data";
            dataGridView1.Rows.Clear();
            this.ActivateGridColumns(ServiceType.GetEnrollmentSummary);
            foreach (var resp in resps)
            {
                dataGridView1.Rows.Add(this.AddEnrollmentSummaryRow(resp));
            }
            dataGridView1.AutoResizeColumns();
            this.ColorizeGridRows();
            this.statusLabel.Text = "Success";
        }
        /// <summary>
        /// Update enrollment summary
        /// </summary>
        void UpdateEnrollmentSummary()
        {
            try
            {
                // Worker-thread fetch like the others. It reads the criteria that UpdateGrid built
                // on the UI thread just before starting this thread.
                var bacnetLib = new BACnetConnectionBase(m_ipItem, m_ipSysMan);
                try
                {
                    // The criteria object is shared with UpdateGrid. A second update started
                    // before this call reads it can replace it with new filter values.
                    var resps = bacnetLib.GetEnrollmentSummary(this.m_EnrollmentCriteria);
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        AddEnrollmentSummaryRows(resps);
                    }));
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    bacnetLib.Dispose();
                }
            }
            catch (Exception)
            {
                try
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.statusLabel.Text = "Error getting EnrollmentSummary";
                        }));
                }
                catch (Exception) { }
            }

        }
        /// <summary>
        /// Add grid column
        /// </summary>
        /// <param name="gridColumns"></param>
        /// <param name="servEntry"></param>
        void AddGridColumn(List<DataGridViewColumn> gridColumns, ServiceConfiguration servEntry)
        {
            // Hidden entries produce no column at all rather than an invisible one. This matches
            // the row builders, which emit no value for them.
            if (servEntry.bShowColumn)
            {
                // Check box columns are used for the entries whose row values are booleans. Every
                // other entry is shown as text through the value's default display.
                if (servEntry.bIsCheckBox)
                {
                    var checkBoxColumn = new DataGridViewCheckBoxColumn();
                    checkBoxColumn.HeaderText = servEntry.headerText;
                    gridColumns.Add(checkBoxColumn);
                }
                else
                {
                    var textBoxColumn = new DataGridViewTextBoxColumn();
                    textBoxColumn.HeaderText = servEntry.headerText;
                    gridColumns.Add(textBoxColumn);

                }
            }
        }
        /// <summary>
        /// Activate grid columns
        /// </summary>
        /// <param name="serviceType"></param>
        void ActivateGridColumns(ServiceType serviceType)
        {
            // The old columns are dropped first and the new set is added in one AddRange call, in
            // the table's enumeration order.
            this.dataGridView1.Columns.Clear();
            List<DataGridViewColumn> gridColumns = new List<DataGridViewColumn>();
            
            foreach (ServiceConfiguration serviceCfg in this.serviceCfg[serviceType].Values )
            {
                this.AddGridColumn(gridColumns, serviceCfg);
            }
            this.dataGridView1.Columns.AddRange(gridColumns.ToArray());
        }

        /// <summary>
        /// Update the content of BACnet Alarm view Grid
        /// </summary>
        void UpdateGrid()
        {
            // The three checks are independent, but only one can match a given selection. If
            // nothing is selected, nothing starts and the status label is left unchanged.
            if ((string)this.serviceComboBox.SelectedItem == "GetAlarmSummary")
            {
                // The filter controls are enabled only while the enrollment summary is selected,
                // since only that service takes criteria.
                this.filterGroupBox.Enabled = false;
                this.statusLabel.Text = "Executing GetAlarmSummary service";
                this.updateThread = new Thread(new ThreadStart(UpdateAlarmSummary));
                // A new thread is started on every call without waiting for an earlier one. If two
                // fetches overlap, whichever posts its result last draws the grid.
                this.updateThread.Start();
            }
            if ((string)this.serviceComboBox.SelectedItem == "GetEventInformation")
            {
                this.filterGroupBox.Enabled = false;
                this.statusLabel.Text = "Executing GetEventInformation service";
                this.updateThread = new Thread(new ThreadStart(UpdateEventInformation));
                this.updateThread.Start();
            }
            if ((string)this.serviceComboBox.SelectedItem == "GetEnrollmentSummary")
            {
                this.filterGroupBox.Enabled = true;
                this.statusLabel.Text = "Executing GetEnrollmentSummary service";
                // A fresh criteria object is built on every update, so fields whose validFields
                // bit stays clear keep their default values.
                this.m_EnrollmentCriteria = new BACnetDefinitions.EnrollementSummaryCriteria();
                this.m_EnrollmentCriteria.acknowledgment = (BACnetDefinitions.BACnetAckFilter)this.ackFilterBox.SelectedItem;
                // Bit 0x1 is always set, so the acknowledgment filter is always sent, even when it
                // is "all".
                this.m_EnrollmentCriteria.validFields = 1;
                if ((BACnetDefinitions.BACnetEventStateFilter)this.eventStateFilterBox.SelectedItem != BACnetDefinitions.BACnetEventStateFilter.all)
                {
                    this.m_EnrollmentCriteria.eventStateFilter = (BACnetDefinitions.BACnetEventStateFilter)this.eventStateFilterBox.SelectedItem;
                    // Bits 0x4 and 0x8 mark the state and type filters, set only when a value
                    // other than "all" is chosen.
                    this.m_EnrollmentCriteria.validFields |= 0x4;
                }
                if ((BACnetDefinitions.BACnetEventTypeFilter)this.eventTypeFilterBox.SelectedItem != BACnetDefinitions.BACnetEventTypeFilter.all)
                {
                    this.m_EnrollmentCriteria.eventTypeFilter = (BACnetDefinitions.BACnetEventTypeFilter)this.eventTypeFilterBox.SelectedItem;
                    this.m_EnrollmentCriteria.validFields |= 0x8;
                }
                // Priority is sent only when the range differs from the full 0 to 255 default.
                // Both bounds are then sent together with bits 0x10 and 0x20. For example, ack
                // "all", a chosen event state and priority 10 to 200 give 0x1 | 0x4 | 0x10 | 0x20
                // = 0x35. A range of 0 to 254 is also sent.
                if (
                    this.prioMinFilterBox.Value != 0 ||
                    this.prioMaxFilterBox.Value != 255
                    )
                {
                    this.m_EnrollmentCriteria.minPriority = (uint)this.prioMinFilterBox.Value;
                    this.m_EnrollmentCriteria.maxPriority = (uint)this.prioMaxFilterBox.Value;
                    this.m_EnrollmentCriteria.validFields |= 0x10;
                    this.m_EnrollmentCriteria.validFields |= 0x20;
                }
                // This reads the check box, not whether the number box is enabled. The class value
                // is sent with bit 0x40 only while the box is ticked.
                if (this.ntfcClsFilterEnableBox.Checked)
                {
                    this.m_EnrollmentCriteria.notificationClassFilter = (uint)this.ntfcClsFilterBox.Value;
                    this.m_EnrollmentCriteria.validFields |= 0x40;
                }
                this.updateThread = new Thread(new ThreadStart(UpdateEnrollmentSummary));
                this.updateThread.Start();
            }
        }
        private void serviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the service fetches it immediately, including the initial selection made in
            // Init2.
            this.UpdateGrid();
            this.dataGridView1.Focus();
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            this.UpdateGrid();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Only enables or disables the number box; the filter itself is applied by UpdateGrid
            // reading Checked.
            if (this.ntfcClsFilterEnableBox.Checked)
                this.ntfcClsFilterBox.Enabled = true;
            else
                this.ntfcClsFilterBox.Enabled = false;
        }

        protected void ColorizeGridRow(int row)
        {
            // Odd rows are shaded LightCyan and even rows White, so row 0 is white, row 1 cyan and
            // row 2 white again. Both branches set a color, so a row that changes parity after
            // sorting is repainted.
            if ((row % 2) == 1)
            {
                for (int i = 0; i < this.dataGridView1.Columns.Count; i++)
                {
                    // The color is stored on each cell's own style, not on the row. The colors
                    // therefore travel with the cells when the grid is sorted.
                    this.dataGridView1[i, row].Style.BackColor = System.Drawing.Color.LightCyan;
                }
            }
            else
            {
                for (int i = 0; i < this.dataGridView1.Columns.Count; i++)
                {
                    this.dataGridView1[i, row].Style.BackColor = System.Drawing.Color.White;
                }
            }
        }
        protected void ColorizeGridRows()
        {
            // Walks the current row count, so an empty grid is a no-op.
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                this.ColorizeGridRow(i);
            }
        }

        private void dataGridView1_Sorted(object sender, EventArgs e)
        {
            // Sorting moves rows together with their per-cell colors, which breaks the
            // alternation. Recoloring by the new positions restores it.
            this.ColorizeGridRows();
        }

        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // An index of -1 means the click was on a row or column header. Those clicks neither
            // move the current cell nor open the menu.
            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                // The clicked cell becomes current before the menu opens, because the "Goto
                // Object" handler finds its row through CurrentCell.
                this.dataGridView1.CurrentCell = this.dataGridView1[e.ColumnIndex, e.RowIndex];
                // The screen cursor position is converted to grid coordinates, because Show with a
                // control expects a point relative to that control.
                if (e.Button == MouseButtons.Right)
                    this.objectContextMenu.Show((Control)this.dataGridView1, this.dataGridView1.PointToClient(Cursor.Position));
            }
        }

        private void gotoObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                
                // Reads the first column of the current row as the object identifier, which is
                // where ObjectID sits in every service's table. A missing current cell or a failed
                // cast throws into the empty catch, so the menu simply does nothing.
                BACnetDefinitions.BACnetObjectIdentifier objectId = (BACnetDefinitions.BACnetObjectIdentifier)this.dataGridView1[0, this.dataGridView1.CurrentCell.RowIndex].Value;
                var treeHelper = new TreeItemHelper();
                // Looks up the tree item for that identifier under the item this page was opened
                // for.
                var treeItem = treeHelper.GetTreeItemByBACnetObjectId(this.m_ipItem, objectId);
                var doc = new XmlDocument();
                // Builds a one-element document of the form SelectItem with a SelectPage attribute
                // of "1" and the text "true". It is sent to the found tree item through
                // ConsumeXml.
                XmlNode node = doc.CreateElement("SelectItem");
                node.Attributes.Append(doc.CreateAttribute("SelectPage"));
                node.Attributes["SelectPage"].InnerText = "1";
                node.InnerXml = "true";      // Select item
                doc.AppendChild(node);
                treeItem.ConsumeXml(doc.OuterXml);
            }
            catch (Exception)
            {
            }
            
        }
    }
}
