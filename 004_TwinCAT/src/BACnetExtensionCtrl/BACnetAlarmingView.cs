/*
 * Shows the results of three BACnet alarm and event queries in a grid inside a TwinCAT System
 * Manager property page. Choosing a service or pressing Update calls UpdateGrid on the UI thread.
 * UpdateGrid starts a worker thread that opens a BACnetConnectionBase on the tree item stored by
 * Init2 and runs the request. The worker posts the response array back with BeginInvoke, where the
 * Add*Rows methods rebuild the columns from serviceCfg, fill one row per response and recolour the
 * rows. serviceCfg is the single shared table that drives both the columns and the cells of each
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;

// COM Components specific
using TCatSysManagerLib;
using BACnetDefinitions;
using TwinCAT.BACnet.Ads;

namespace BACnetExtensionCtrl
{

    [ProgId("BACnetAlarmingView.ExtensionPP")]
    [Guid("FDB4054E-AFFE-49d8-A85F-294AEB429E31")]
    [ComVisible(true)]
    public partial class BACnetAlarmingView : System.Windows.Forms.UserControl, ITcSmExtensionPP3
    {
        /// <summary>
        /// Maps each service to its grid layout: one ServiceConfiguration per column, keyed by a
        /// short name. ActivateGridColumns builds the columns by walking the entries in insertion
        /// order, and each Add*Row method adds cells under the same keys, in the same order and
        /// with the same bShowColumn tests. Adding, removing or reordering an entry here therefore
        /// means changing the matching row builder in the same way, or cells will land under the
        /// wrong headers.
        /// </summary>
        private Dictionary<ServiceType, Dictionary<string, ServiceConfiguration>> serviceCfg = new Dictionary<ServiceType, Dictionary<string, ServiceConfiguration>>();
        /// <summary>
        /// Tree item received in Init2; each worker thread builds a new BACnetConnectionBase from
        /// it for every request.
        /// </summary>
        private ITcSmTreeItem m_ipItem = null;
        /// <summary>
        /// Filter criteria for GetEnrollmentSummary. UpdateGrid builds them on the UI thread just
        /// before it starts the worker thread, which then reads this field.
        /// </summary>
        private EnrollementSummaryCriteria m_EnrollmentCriteria;
        /// <summary>
        /// Holds only the most recently started request thread; each UpdateGrid call replaces it
        /// with a new thread.
        /// </summary>
        private System.Threading.Thread updateThread;

        public BACnetAlarmingView()
        {
            // Runs first because the filter combo boxes filled below are created inside
            // InitializeComponent.
            InitializeComponent();
            Dictionary<string, ServiceConfiguration> AlarmSummaryServiceCfg = new Dictionary<string, ServiceConfiguration>();

            AlarmSummaryServiceCfg.Add("ObjectID", new ServiceConfiguration("ObjectID", false));
            AlarmSummaryServiceCfg.Add("EventState", new ServiceConfiguration("EventState", false));
            // The second argument is true only for the three transition columns, whose cells are
            // booleans taken from bits of ackedTransitions.
            AlarmSummaryServiceCfg.Add("ToNormal", new ServiceConfiguration("ToNormal", true));
            AlarmSummaryServiceCfg.Add("ToOffNormal", new ServiceConfiguration("ToOffNormal", true));
            AlarmSummaryServiceCfg.Add("ToFault", new ServiceConfiguration("ToFault", true));

            serviceCfg.Add(ServiceType.GetAlarmSummary, AlarmSummaryServiceCfg);

            Dictionary<string, ServiceConfiguration> EventInformationServiceCfg = new Dictionary<string, ServiceConfiguration>();

            EventInformationServiceCfg.Add("ObjectID", new ServiceConfiguration("ObjectID", false));
            EventInformationServiceCfg.Add("EventState", new ServiceConfiguration("EventState", false));
            EventInformationServiceCfg.Add("ToNormal", new ServiceConfiguration("ToNormal", true));
            EventInformationServiceCfg.Add("ToOffNormal", new ServiceConfiguration("ToOffNormal", true));
            EventInformationServiceCfg.Add("ToFault", new ServiceConfiguration("ToFault", true));
            EventInformationServiceCfg.Add("TsToOffNormal", new ServiceConfiguration("TsToOffNormal", false));
            EventInformationServiceCfg.Add("TsToFault", new ServiceConfiguration("TsToFault", false));
            EventInformationServiceCfg.Add("TsToNormal", new ServiceConfiguration("TsToNormal", false));
            EventInformationServiceCfg.Add("NotifyType", new ServiceConfiguration("NotifyType", false));
            EventInformationServiceCfg.Add("EventEnable", new ServiceConfiguration("EventEnable", false));
            EventInformationServiceCfg.Add("PrioOffNormal", new ServiceConfiguration("PrioOffNormal", false));
            EventInformationServiceCfg.Add("PrioFault", new ServiceConfiguration("PrioFault", false));
            EventInformationServiceCfg.Add("PrioNormal", new ServiceConfiguration("PrioNormal", false));

            serviceCfg.Add(ServiceType.GetEventInformation, EventInformationServiceCfg);

            Dictionary<string, ServiceConfiguration> EnrollmentSummaryServiceCfg = new Dictionary<string, ServiceConfiguration>();

            EnrollmentSummaryServiceCfg.Add("ObjectID", new ServiceConfiguration("ObjectID", false));
            EnrollmentSummaryServiceCfg.Add("EventState", new ServiceConfiguration("EventState", false));
            EnrollmentSummaryServiceCfg.Add("EventType", new ServiceConfiguration("EventType", false));
            EnrollmentSummaryServiceCfg.Add("Priority", new ServiceConfiguration("Priority", false));
            EnrollmentSummaryServiceCfg.Add("NtfcCls", new ServiceConfiguration("NtfcCls", false));
            
            serviceCfg.Add(ServiceType.GetEnrollmentSummary, EnrollmentSummaryServiceCfg);
            
            // Initialize FilterBoxes with Enums
            foreach(var e in Enum.GetValues(typeof(BACnetDefinitions.BACnetAckFilter))){
                // Adds the enum values themselves, not strings, so UpdateGrid can cast
                // SelectedItem straight back to the enum type.
                ackFilterBox.Items.Add(e);
            }
            // Starts on 'all', which UpdateGrid treats as no restriction for the state and type
            // filters.
            ackFilterBox.SelectedItem = BACnetDefinitions.BACnetAckFilter.all;

            foreach(var e in Enum.GetValues(typeof(BACnetDefinitions.BACnetEventStateFilter))){
                eventStateFilterBox.Items.Add(e);
            }
            eventStateFilterBox.SelectedItem = BACnetDefinitions.BACnetEventStateFilter.all;

            foreach(var e in Enum.GetValues(typeof(BACnetDefinitions.BACnetEventTypeFilter))){
                eventTypeFilterBox.Items.Add(e);
            }
            eventTypeFilterBox.SelectedItem = BACnetDefinitions.BACnetEventTypeFilter.all;
        }
        #region ExtensionPPImplementation

        ~BACnetAlarmingView()
        {
        }

        #region ITcSmExtensionPP3

        public string Caption
        {
            // Fixed tab title returned through the ITcSmExtensionPP3 Caption property.
            get { return "Alarms/Events"; }
        }

        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // Only the tree item is kept; the other arguments are ignored.
            m_ipItem = ipItem;
        }

        #endregion

        public void UpdateData(bool bSaveAndValidate)
        {
        }

        public void SetActivate(bool newActivateState)
        {
        }

        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }
        #endregion
        #region registration

        [System.Runtime.InteropServices.ComRegisterFunction()]
        public static void RegisterClass(String key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it

            StringBuilder sb = new StringBuilder(key);
            // Registry.ClassesRoot is already the HKEY_CLASSES_ROOT hive, so the passed key has to
            // be made relative before OpenSubKey can find it.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access

            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 

            Microsoft.Win32.RegistryKey ctrl = k.CreateSubKey("Control");
            // Only the existence of the Control key matters, so it is closed at once without any
            // values.
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            // Stores the location the assembly was loaded from, so COM can load this in-process
            // server by path.
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }


        [System.Runtime.InteropServices.ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            k.Close();
        }
        #endregion
        #region private Functions

        #region AlarmSummaryServices
        /// <summary>
        /// Builds one grid row from an alarm summary entry. The cells are added in the same order
        /// as the GetAlarmSummary entries in serviceCfg, so they line up with the columns made by
        /// ActivateGridColumns. For example, if ackedTransitions has bits 0 and 2 set, the row
        /// reads ObjectID, EventState, true, false, true.
        /// </summary>
        private object[] AddAlarmSummaryRow(AlarmSummaryResponse resp)
        {
            List<object> row = new List<object>();
            if (serviceCfg[ServiceType.GetAlarmSummary]["ObjectID"].bShowColumn) row.Add(resp.objectIdentifier);
            if (serviceCfg[ServiceType.GetAlarmSummary]["EventState"].bShowColumn) row.Add(resp.eventState);
            if (serviceCfg[ServiceType.GetAlarmSummary]["ToNormal"].bShowColumn) row.Add(ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 0));
            if (serviceCfg[ServiceType.GetAlarmSummary]["ToOffNormal"].bShowColumn) row.Add(ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 1));
            if (serviceCfg[ServiceType.GetAlarmSummary]["ToFault"].bShowColumn) row.Add(ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 2));
            return row.ToArray();
        }

        /// <summary>
        /// Runs on the UI thread. Columns are rebuilt before any rows are added, so each row array
        /// matches the current layout. An empty response leaves a grid that has headers but no
        /// rows.
        /// </summary>
        private void AddAlarmSummaryRows(AlarmSummaryResponse[] resps)
        {
            statusLabel.Text = "Drawing data";
            dataGridView1.Rows.Clear();
            ActivateGridColumns(ServiceType.GetAlarmSummary);
            foreach (AlarmSummaryResponse resp in resps)
            {
                dataGridView1.Rows.Add(AddAlarmSummaryRow(resp));
            }
            dataGridView1.AutoResizeColumns();
            ColorizeGridRows();
            statusLabel.Text = "Success";
        }

        /// <summary>
        /// Worker-thread body: the blocking connection and service call run here so the UI stays
        /// responsive while the request is pending.
        /// </summary>
        private void UpdateAlarmSummary()
        {
            try
            {
                BACnetConnectionBase con = new BACnetConnectionBase(m_ipItem);

                AlarmSummaryResponse[] resps = con.GetAlarmSummary();
                // Grid and label changes must run on the thread that created the control, so the
                // drawing is posted there and this thread ends without waiting.
                this.BeginInvoke(new MethodInvoker(() =>
                        {
                            AddAlarmSummaryRows(resps);
                        }));
                

            }
            catch (Exception)
            {
                // BeginInvoke can itself throw, for example when the control has no window handle.
                // That case is ignored and the thread just ends.
                try
                {
                    MethodInvoker showError = new MethodInvoker(() => { statusLabel.Text = "Error getting AlarmSummary"; });
                    this.BeginInvoke(showError);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
        #endregion

        #region EventInformationServices
        /// <summary>
        /// Same layout rule as AddAlarmSummaryRow, extended with the three timestamps, the notify
        /// type, the event enable and the three priorities, in the order of the GetEventInformation
        /// entries.
        /// </summary>
        private object[] AddEventInformationRow(EventInformationResponse resp)
        {
            List<object> row = new List<object>();
            if (serviceCfg[ServiceType.GetEventInformation]["ObjectID"].bShowColumn) row.Add(resp.objectIdentifier);
            if (serviceCfg[ServiceType.GetEventInformation]["EventState"].bShowColumn) row.Add(resp.eventState);
            if (serviceCfg[ServiceType.GetEventInformation]["ToNormal"].bShowColumn) row.Add(ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 0));
            if (serviceCfg[ServiceType.GetEventInformation]["ToOffNormal"].bShowColumn) row.Add(ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 1));
            if (serviceCfg[ServiceType.GetEventInformation]["ToFault"].bShowColumn) row.Add(ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(resp.ackedTransitions, 2));
            if (serviceCfg[ServiceType.GetEventInformation]["TsToOffNormal"].bShowColumn) row.Add(resp.eventTimeStamp_offNormal);
            if (serviceCfg[ServiceType.GetEventInformation]["TsToFault"].bShowColumn) row.Add(resp.eventTimeStamp_fault);
            if (serviceCfg[ServiceType.GetEventInformation]["TsToNormal"].bShowColumn) row.Add(resp.eventTimeStamp_normal);
            if (serviceCfg[ServiceType.GetEventInformation]["NotifyType"].bShowColumn) row.Add(resp.notifyType);
            if (serviceCfg[ServiceType.GetEventInformation]["EventEnable"].bShowColumn) row.Add(resp.eventEnable);
            if (serviceCfg[ServiceType.GetEventInformation]["PrioOffNormal"].bShowColumn) row.Add(resp.eventPriority_offNormal);
            if (serviceCfg[ServiceType.GetEventInformation]["PrioFault"].bShowColumn) row.Add(resp.eventPriority_fault);
            if (serviceCfg[ServiceType.GetEventInformation]["PrioNormal"].bShowColumn) row.Add(resp.eventPriority_normal);
            return row.ToArray();
        }

        /// <summary>
        /// UI-thread counterpart for GetEventInformation: the same clear, rebuild, fill, resize and
        /// recolour sequence as AddAlarmSummaryRows.
        /// </summary>
        private void AddEventInformationRows(EventInformationResponse[] resps)
        {
            statusLabel.Text = "Drawing data";
            dataGridView1.Rows.Clear();
            ActivateGridColumns(ServiceType.GetEventInformation);
            foreach (EventInformationResponse resp in resps)
            {
                dataGridView1.Rows.Add(AddEventInformationRow(resp));
            }
            dataGridView1.AutoResizeColumns();
            ColorizeGridRows();
            statusLabel.Text = "Success";
        }

        /// <summary>
        /// Worker-thread body for GetEventInformation. It follows the same connect, query and post
        /// pattern as UpdateAlarmSummary.
        /// </summary>
        private void UpdateEventInformation()
        {
            try
            {
                BACnetConnectionBase con = new BACnetConnectionBase(m_ipItem);

                EventInformationResponse[] resps = con.GetEventInformation();
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    AddEventInformationRows(resps);
                }));

            }
            catch (Exception)
            {
                try
                {
                    MethodInvoker showError = new MethodInvoker(() => { statusLabel.Text = "Error getting EventInformation"; });
                    this.BeginInvoke(showError);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
        #endregion

        #region EnrollmentSummaryServices
        /// <summary>
        /// All five enrollment columns are plain text columns; no bits are decoded here.
        /// </summary>
        private object[] AddEnrollmentSummaryRow(EnrollmentSummaryResponse resp)
        {
            List<object> row = new List<object>();
            if (serviceCfg[ServiceType.GetEnrollmentSummary]["ObjectID"].bShowColumn) row.Add(resp.objectIdentifier);
            if (serviceCfg[ServiceType.GetEnrollmentSummary]["EventState"].bShowColumn) row.Add(resp.eventState);
            if (serviceCfg[ServiceType.GetEnrollmentSummary]["EventType"].bShowColumn) row.Add(resp.eventType);
            if (serviceCfg[ServiceType.GetEnrollmentSummary]["Priority"].bShowColumn) row.Add(resp.priority);
            if (serviceCfg[ServiceType.GetEnrollmentSummary]["NtfcCls"].bShowColumn) row.Add(resp.notificationClass);
            return row.ToArray();
        }

        /// <summary>
        /// UI-thread counterpart for GetEnrollmentSummary: the same clear, rebuild, fill, resize
        /// and recolour sequence as the other two.
        /// </summary>
        private void AddEnrollmentSummaryRows(EnrollmentSummaryResponse[] resps)
        {
            statusLabel.Text = "Drawing data";
            dataGridView1.Rows.Clear();
            ActivateGridColumns(ServiceType.GetEnrollmentSummary);
            foreach (EnrollmentSummaryResponse resp in resps)
            {
                dataGridView1.Rows.Add(AddEnrollmentSummaryRow(resp));
            }
            dataGridView1.AutoResizeColumns();
            ColorizeGridRows();
            statusLabel.Text = "Success";
        }

        private void UpdateEnrollmentSummary()
        {
            try
            {
                BACnetConnectionBase con = new BACnetConnectionBase(m_ipItem);

                // Passes whatever criteria UpdateGrid placed in m_EnrollmentCriteria before it
                // started this thread.
                EnrollmentSummaryResponse[] resps = con.GetEnrollmentSummary(m_EnrollmentCriteria);
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    AddEnrollmentSummaryRows(resps);
                }));

            }
            catch (Exception)
            {
                try
                {
                    MethodInvoker showError = new MethodInvoker(() => { statusLabel.Text = "Error getting EnrollmentSummary"; });
                    this.BeginInvoke(showError);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Adds nothing for a hidden entry, so hidden columns leave no gap. This matches the row
        /// builders, which skip the same cells.
        /// </summary>
        private void AddGridColumn(List<DataGridViewColumn> gridColumns , ServiceConfiguration servEntry)
        {
            if (servEntry.bShowColumn)
            {
                if (servEntry.bIsCheckBox)
                {
                    DataGridViewCheckBoxColumn chBehaviorColm = new DataGridViewCheckBoxColumn();
                    chBehaviorColm.HeaderText = servEntry.headerText;

                    gridColumns.Add(chBehaviorColm);
                }
                else
                {
                    DataGridViewTextBoxColumn chTextboxColm = new DataGridViewTextBoxColumn();
                    chTextboxColm.HeaderText = servEntry.headerText;

                    gridColumns.Add(chTextboxColm);
                }
            }
        }

        /// <summary>
        /// Clearing the columns also drops any rows, and it removes the layout of the previously
        /// shown service.
        /// </summary>
        private void ActivateGridColumns(ServiceType serviceType)
        {
            dataGridView1.Columns.Clear();

            List<DataGridViewColumn> gridColumns = new List<DataGridViewColumn>();
            foreach (ServiceConfiguration servEntry in serviceCfg[serviceType].Values)
            {
                AddGridColumn(gridColumns, servEntry);
            }

            // AddRange adds all columns in one call, in the order the entries were enumerated.
            dataGridView1.Columns.AddRange(gridColumns.ToArray());
        }

        /// <summary>
        /// Dispatches on the selected text, which must match the strings in serviceComboBox.Items
        /// exactly. If nothing is selected, the null cast gives null, no branch matches and nothing
        /// happens. The filter box is enabled only for GetEnrollmentSummary, the one service that
        /// uses it.
        /// </summary>
        private void UpdateGrid()
        {
            if (((string)serviceComboBox.SelectedItem) == "GetAlarmSummary")
            {
                filterGroupBox.Enabled = false;
                statusLabel.Text = "Executing GetAlarmSummary service";
                updateThread = new System.Threading.Thread(() => UpdateAlarmSummary());
                updateThread.Start();
            }

            if (((string)serviceComboBox.SelectedItem) == "GetEventInformation")
            {
                filterGroupBox.Enabled = false;
                statusLabel.Text = "Executing GetEventInformation service";

                updateThread = new System.Threading.Thread(() => UpdateEventInformation());
                updateThread.Start();
            }

            if (((string)serviceComboBox.SelectedItem) == "GetEnrollmentSummary")
            {
                filterGroupBox.Enabled = true;
                statusLabel.Text = "Executing GetEnrollmentSummary service";
                
                m_EnrollmentCriteria = new EnrollementSummaryCriteria();
                m_EnrollmentCriteria.acknowledgment = (BACnetAckFilter)ackFilterBox.SelectedItem;
                // Sets one bit in validFields for each criterion that is filled in. The
                // acknowledgement filter (bit value 1) is always sent. For example, a chosen event
                // state plus an enabled class filter gives 1 | 4 | 64 = 69.
                m_EnrollmentCriteria.validFields |= 1;
                if ((BACnetEventStateFilter)eventStateFilterBox.SelectedItem != BACnetEventStateFilter.all)
                {
                    m_EnrollmentCriteria.eventStateFilter = (BACnetEventStateFilter)eventStateFilterBox.SelectedItem;
                    m_EnrollmentCriteria.validFields |= 4;
                }
                if ((BACnetEventTypeFilter)eventTypeFilterBox.SelectedItem != BACnetEventTypeFilter.all)
                {
                    m_EnrollmentCriteria.eventTypeFilter = (BACnetEventTypeFilter)eventTypeFilterBox.SelectedItem;
                    m_EnrollmentCriteria.validFields |= 8;
                }
                // The priority range is sent only when it differs from the full default range of 0
                // to 255, and then both bounds are sent together. For example, min 0 and max 100
                // adds 16 and 32, making validFields 49 with the acknowledgement bit.
                if (prioMinFilterBox.Value != 0 || prioMaxFilterBox.Value != 255)
                {
                    m_EnrollmentCriteria.minPriority = (UInt32)prioMinFilterBox.Value;
                    m_EnrollmentCriteria.maxPriority = (UInt32)prioMaxFilterBox.Value;
                    m_EnrollmentCriteria.validFields |= 16;
                    m_EnrollmentCriteria.validFields |= 32;
                }
                // The class number is used only when its checkbox is ticked. The numeric box
                // accepts values from 0 to 4194302.
                if (ntfcClsFilterEnableBox.Checked)
                {
                    m_EnrollmentCriteria.notificationClassFilter = (UInt32)ntfcClsFilterBox.Value;
                    m_EnrollmentCriteria.validFields |= 64;
                }

                updateThread = new System.Threading.Thread(() => UpdateEnrollmentSummary());
                updateThread.Start();
            }

        }
        #endregion

        #region event_handler
        private void serviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGrid();
            // Moves focus to the grid after a new service is chosen. The data itself arrives later
            // from the worker thread.
            dataGridView1.Focus();
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            UpdateGrid();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The class number box can be edited only while its checkbox is ticked, which is also
            // the condition UpdateGrid uses to send it.
            if (ntfcClsFilterEnableBox.Checked) ntfcClsFilterBox.Enabled = true;
            else ntfcClsFilterBox.Enabled = false;
        }

        #endregion

        #region decorator
        /// <summary>
        /// Colours the cells by display index: odd rows get LightCyan and even rows White. For
        /// example, row 3 turns LightCyan and row 4 turns White. The colour is set on every cell,
        /// so it travels with the row when the grid is sorted.
        /// </summary>
        protected void ColorizeGridRow(int row)
        {
            if ((row % 2) == 1)
            {
                for (int j = 0; j < dataGridView1.Columns.Count; j++)
                {
                    dataGridView1[j, row].Style.BackColor = Color.LightCyan;
                }
            }
            else
            {
                for (int j = 0; j < dataGridView1.Columns.Count; j++)
                {
                    dataGridView1[j, row].Style.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Called after every fill and after every sort, so the stripes always follow the current
        /// display order.
        /// </summary>
        protected void ColorizeGridRows()
        {
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                ColorizeGridRow(i);
            }
        }

        /// <summary>
        /// Sorting moves rows along with their cell colours, which breaks the alternating pattern.
        /// Recolouring here restores it.
        /// </summary>
        private void dataGridView1_Sorted(object sender, EventArgs e)
        {
            ColorizeGridRows();
        }

        #endregion
    }
}
