/*
 * A COM-registered WinForms property page that edits one item's notification sink settings:
 * process ID, event and COV queue sizes, auto-acknowledge flags, and a list of COV subscription
 * requests. Values flow in when ProduceXml reads the item's XML into the controls and into
 * covSubsList. Edits flow back when ConsumeXml fetches fresh XML, overwrites these parameters and
 * hands the document back to the item. The shared updating flag makes each direction skip the
 * other, so control change events raised while ProduceXml fills the controls do not write back.
 * covSubsList and the grid entries in m_properties are kept parallel, and each top-level entry's
 * propId is its index into covSubsList.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using Microsoft.Win32;
using System.Collections;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Controls;
using System.Diagnostics;




namespace TwinCAT.BACnet.ExtensionControls
{
    // Register the assembly for COM interop
    [Guid("E640B8C3-345B-41f9-9572-439AAD33F9D6")]
    [ComVisible(true)]
    [ProgId("BACnetNotificationSinkExtension.SettingsPP")]
    public class NotificationSinkSettings : BACnetDataGridBase, ITcSmExtensionPP3
    {
        /// <summary>
        /// Reentrancy guard shared by ProduceXml, ConsumeXml, SetActivate and UpdateData; while it
        /// is set, those calls return at once.
        /// </summary>
        public bool updating;

        /// <summary>
        /// Scratch document reused by ProduceXml and ConsumeXml; both reload it from the tree item
        /// before reading or writing.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Subscriptions in the same order as m_properties; the grid code indexes it with an
        /// entry's propId.
        /// </summary>
        List<SubscribeCOVPropertyRequest> covSubsList = new List<SubscribeCOVPropertyRequest>();
        /// <summary>
        /// Builds the controls only; nothing is read from the item until Init2 and a later
        /// ProduceXml.
        /// </summary>
        public NotificationSinkSettings()
        {
            InitializeComponent();
        }
        ~NotificationSinkSettings()
        {
        }
        #region ITcSmExtensionPP3 Members
        public string Caption
        {
            get { return LangHelper.ResMan.GetString("SETTINGS"); }
        }
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }
        /// <summary>
        /// _ipTreeItem is stored before anything else, because ProduceXml and ConsumeXml do nothing
        /// while it is null. The ADS port is read here once into a read-only box and is never
        /// written back.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipTreeItem = ipItem;
            String xmlText = ipItem.ProduceXml(true);
            doc.LoadXml(xmlText);

            ushort tmpVal = XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort");
            adsPortBox.Text = tmpVal.ToString();

            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;
            Init(ipSysMan, ipItem, ipExtension);
        }
        /// <summary>
        /// Refreshes every control and the subscription grid from the item's current XML.
        /// </summary>
        public void ProduceXml()
        {
            if (updating)
            {
                return;
            }
            updating = true;

            if (_ipTreeItem != null)
            {
                String xmlText = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlText);

                procIdBox.Text = XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetProcessId").ToString();

                // The boxes accept only 0 to 256 (Maximum 256, default Minimum 0), so the stored
                // sizes must lie in that range.
                eventQueueSizeBox.Value = (decimal)XmlHelper.ReadParameterValueInt32(doc, "EventNotificatonListSize");
                covQueueSizeBox.Value = (decimal)XmlHelper.ReadParameterValueInt32(doc, "CovNotificatonListSize");

                // Boolean.Parse ignores case, so the "TRUE"/"FALSE" text that ConsumeXml writes
                // parses back correctly.
                if (bool.Parse(XmlHelper.ReadParameterValueEnum(doc, "TcIoBACnetEventAutoAck")))
                {
                    eventAutoAckBox.CheckState = CheckState.Checked;
                }
                else
                {
                    eventAutoAckBox.CheckState = CheckState.Unchecked;
                }

                if (bool.Parse(XmlHelper.ReadParameterValueEnum(doc, "TcIoBACnetCovAutoAck")))
                {
                    covAutoAckBox.CheckState = CheckState.Checked;
                }
                else
                {
                    covAutoAckBox.CheckState = CheckState.Unchecked;
                }

                // The hex blob is decoded into an array of requests that replaces the whole list.
                // InitSubscriptions then rebuilds the grid entries from it before the grid is
                // redrawn.
                byte[] tmpArr = XmlHelper.ReadParameterHexData(doc, "CovSubsscriptions");
                covSubsList = new List<SubscribeCOVPropertyRequest>(Deserializer<SubscribeCOVPropertyRequest>.RawDeserializeArray(tmpArr));

                //Init CovSubs View
                InitSubscriptions();

                UpdateOnlineOfflineData(true);
            }
            updating = false;
        }
        /// <summary>
        /// Writes all page values back to the item. The XML is fetched again first, so any
        /// parameter this page does not touch keeps its current value.
        /// </summary>
        public void ConsumeXml()
        {
            if (updating)
            {
                return;
            }
            updating = true;

            if (_ipTreeItem != null)
            {
                String xmlText = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlText);

                // UInt32.Parse needs a non-negative integer here; procIdBox_TextChanged resets
                // text it cannot parse to "0".
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetProcessId", UInt32.Parse(procIdBox.Text));

                XmlHelper.WriteParameterValue(doc, "EventNotificatonListSize", (uint)eventQueueSizeBox.Value);
                XmlHelper.WriteParameterValue(doc, "CovNotificatonListSize", (uint)covQueueSizeBox.Value);

                if (eventAutoAckBox.CheckState == CheckState.Checked)
                {
                    XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetEventAutoAck", "TRUE");
                }
                else
                {
                    XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetEventAutoAck", "FALSE");
                }

                if (covAutoAckBox.CheckState == CheckState.Checked)
                {
                    XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetCovAutoAck", "TRUE");
                }
                else
                {
                    XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetCovAutoAck", "FALSE");
                }

                // The whole list is serialized every time, so each add, remove or edit rewrites
                // the complete blob.
                byte[] arr = Deserializer<SubscribeCOVPropertyRequest>.RawSerializeArray(covSubsList.ToArray());
                XmlHelper.WriteParameterHexData(doc, "CovSubsscriptions", arr);

                XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
            }
            updating = false;
        }
        /// <summary>
        /// Only activation reloads data. Nothing is done on deactivation, because the change
        /// handlers already write each edit as it happens.
        /// </summary>
        public void SetActivate(bool newActivateState)
        {
            if (updating)
            {
                return;
            }
            if (newActivateState)
            {
                ProduceXml();
            }
        }

        #endregion

        /// <summary>
        /// The load direction (false) refreshes from the item before the base runs; the save
        /// direction goes straight to the base.
        /// </summary>
        public override void UpdateData(bool bSaveAndValidate)
        {
            if (updating)
            {
                return;
            }

            if (!bSaveAndValidate)
            {
                this.ProduceXml();
            }
            base.UpdateData(bSaveAndValidate);
        }
        void InitSubscriptions()
        {
            // Gives one top-level entry per list element, with propId equal to its index. For
            // example, three subscriptions become Subscription0, Subscription1 and Subscription2
            // with ids 0, 1 and 2.
            m_properties.Clear();

            uint idCnt = 0;
            foreach (SubscribeCOVPropertyRequest obj in covSubsList)
            {
                PropertyGridEntry tmpEntry = new PropertyGridEntry("Subscription" + idCnt.ToString(), idCnt, "SubscribeCOVPropertyRequest", null);
                tmpEntry.eDesc = new PropEntryDesc("Cov Subs", "", BACnetDataTypes.DataTypeSubscribeCOVPropertyRequest, BACnetPropertyIdentifier.All);
                tmpEntry.propValue = obj;

                //Add sub properties for grid
                AddGridSubItemData(tmpEntry, 0, tmpEntry.propValue);
                m_properties.Add(tmpEntry);
                idCnt++;
            }
        }
        public override void UpdateOnlineOfflineData(bool noDataRead)
        {
            // noDataRead is not used here: the grid is always rebuilt from m_properties.
            int propertyCounter = 0;
            //Clear Data Grid
            dataGridView1.SuspendLayout();
            for (int rowCnt = 0; rowCnt < dataGridView1.Rows.Count; rowCnt++)
            {
                if (dataGridView1[2, rowCnt] is DataGridViewComboBoxCell)
                    dataGridView1[2, rowCnt] = new DataGridViewComboBoxCell();
                if (dataGridView1[3, rowCnt] is DataGridViewComboBoxCell)
                    dataGridView1[3, rowCnt] = new DataGridViewComboBoxCell();
            }
            dataGridView1.Rows.Clear();
            // rowDesc maps a grid row index to its entry (removeToolStripMenuItem_Click relies on
            // it), so it has to be cleared together with the rows.
            rowDesc.Clear();

            //Get Properties for every object and update the dataGrid (AddAndExpandRows)
            foreach (PropertyGridEntry entry in m_properties)
            {
                // The counter is passed by ref, so row numbering runs on across all entries
                // instead of restarting for each one.
                AddAndExpandRows(entry, ref propertyCounter, 0);
            }
            dataGridView1.AutoResizeRows();
            dataGridView1.ResumeLayout();
        }
        /// <summary>
        /// Any edited row, even a sub-property row, leads to its top-level entry. That entry's
        /// value is copied back into covSubsList at position propId, so propId must match the list
        /// position.
        /// </summary>
        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
            //Top lvl propery handed over
            PropertyGridEntry tmpEntry = gridEntry.GetTopLvlProperty();

            covSubsList[(int)tmpEntry.propId] = (SubscribeCOVPropertyRequest)tmpEntry.propValue;
            //Update Sub properties for grid
            AddGridSubItemData(tmpEntry, 0, tmpEntry.propValue);

            //Write Data
            ConsumeXml();

            UpdateOnlineOfflineDataDeferred(true);
        }
        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }
        #region Registration of Class for COM

        /// <summary>
        /// The registry key is given with its hive prefix, but Registry.ClassesRoot.OpenSubKey
        /// takes a relative path. For example,
        /// "HKEY_CLASSES_ROOT\CLSID\{E640B8C3-345B-41f9-9572-439AAD33F9D6}" becomes
        /// "CLSID\{E640B8C3-345B-41f9-9572-439AAD33F9D6}".
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Set the CodeBase value of the InprocServer32 key
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            // CodeBase holds the assembly's location so COM can load it from where it lies.
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();
            k.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // Passing false means a missing subkey raises no exception.
            k.DeleteSubKey("Control", false);

            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);

            k.DeleteSubKey("CodeBase", false);

            k.Close();
        }
        #endregion

        #region ViewContextMenu
        //Update subscription Ids
        void UpdateSubscriptionIds()
        {
            // Renumbers the entries after an add or remove so that propId and name again match the
            // list position. For example, removing Subscription1 out of 0, 1, 2 turns the former
            // Subscription2 into Subscription1 with id 1.
            uint idCnt = 0;
            foreach (PropertyGridEntry entry in m_properties)
            {
                entry.propId = idCnt;
                entry.propName = "Subscription" + idCnt.ToString();
                idCnt++;
            }
        }
        private void addSubsscriptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SubscribeCOVPropertyRequest subObj;
            subObj = new SubscribeCOVPropertyRequest();
            // Both validFields values are used as given; the subscriber process ID is copied from
            // procIdBox.
            subObj.validFields = 31u;
            subObj.subscriberProcessIdentifier = UInt32.Parse(procIdBox.Text);
            subObj.monitoredPropertyIdentifier.validFields = 1u;
            covSubsList.Add(subObj);

            //Update local Data Grid
            uint idCnt = 0;
            // The id 0 is temporary: UpdateSubscriptionIds gives the new last entry its list index
            // before UpdateGridData indexes covSubsList with it and persists through ConsumeXml.
            PropertyGridEntry tmpEntry = new PropertyGridEntry("Subscription" + idCnt.ToString(), idCnt, "SubscribeCOVPropertyRequest", null);
            tmpEntry.eDesc = new PropEntryDesc("Cov Subs", "", BACnetDataTypes.DataTypeSubscribeCOVPropertyRequest, BACnetPropertyIdentifier.All);
            tmpEntry.propValue = subObj;

            //Add sub properties for grid
            AddGridSubItemData(tmpEntry, 0, tmpEntry.propValue);
            m_properties.Add(tmpEntry);
            UpdateSubscriptionIds();

            UpdateGridData(tmpEntry);
            UpdateOnlineOfflineData(true);
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
            {
                return;
            }
            // Any row of a subscription, including its sub-property rows, resolves through
            // GetTopLvlProperty to the same top-level entry.
            PropertyGridEntry tmpEntry = (PropertyGridEntry)rowDesc[dataGridView1.CurrentCell.RowIndex];
            covSubsList.Remove((SubscribeCOVPropertyRequest)(tmpEntry.GetTopLvlProperty().propValue));

            //Find gridEntry to delete
            foreach (PropertyGridEntry entry in m_properties)
            {
                if (tmpEntry.GetTopLvlProperty().propId == entry.propId)
                {
                    // The loop breaks right after Remove, because enumerating a modified List
                    // throws.
                    m_properties.Remove(entry);
                    break;
                }
            }
            UpdateSubscriptionIds();

            ConsumeXml();
            UpdateOnlineOfflineData(true);
        }
        #endregion

        #region ViewEvents
        private void dataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is positioned relative to covSubscriptionBox, using the cursor's screen
                // position converted to that box's coordinates.
                propViewCtx.Show(covSubscriptionBox, covSubscriptionBox.PointToClient(Cursor.Position));
            }
        }
        private void NotificationSinkSettings_Resize(object sender, EventArgs e)
        {
            // Keeps the subscription box sized to the page minus fixed margins; the default
            // 706x506 page gives 676x406.
            covSubscriptionBox.Size = new Size(this.Size.Width - 30, this.Size.Height - 100);
            covSubscriptionBox.Update();
        }

        private void procIdBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text that is empty, non-numeric or above 4294967295 lands in the catch.
                // Resetting it to "0" raises this event again, which then sets every
                // subscription's process ID to 0.
                uint tmpProcId = UInt32.Parse(procIdBox.Text);
                // Update all subscriptions with appros. new Id
                foreach (PropertyGridEntry entry in m_properties)
                {
                    //Top lvl propery handed over
                    SubscribeCOVPropertyRequest tmpObj = (SubscribeCOVPropertyRequest)entry.propValue;
                    tmpObj.subscriberProcessIdentifier = tmpProcId;
                    entry.propValue = tmpObj;
                    // Each call writes the entry back into covSubsList and calls ConsumeXml; while
                    // ProduceXml runs, that ConsumeXml returns at once.
                    UpdateGridData(entry);
                }
            }
            catch (Exception)
            {
                procIdBox.Text = "0";
            }
            ConsumeXml();
        }
        /// <summary>
        /// Each settings control writes the whole page back at once. These writes are skipped while
        /// ProduceXml is filling the controls.
        /// </summary>
        private void covAutoAckBox_CheckStateChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }
        private void eventAutoAckBox_CheckStateChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }
        private void covQueueSizeBox_ValueChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }
        private void eventQueueSizeBox_ValueChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }
        /// <summary>
        /// A local XmlDocument shadows the shared field here, so this dialog flow leaves doc
        /// untouched.
        /// </summary>
        private void groupBox1_DoubleClick(object sender, EventArgs e)
        {
            //Search BACnet device and read id from device object
            XmlDocument doc = new XmlDocument();
            String xmlText = _ipTreeItem.ProduceXml(true);
            doc.LoadXml(xmlText);

            PropertySelectionDialog frmDeviceId = new PropertySelectionDialog();
            frmDeviceId.Init(_ipTreeItem, false, false, false, false);
            frmDeviceId.Text = "Target Device for COV subscriptions";
            frmDeviceId.ShowDialog();

            if (frmDeviceId.DialogResult == DialogResult.OK)
            {                
                uint value = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetSinkClientId");
                // Add the parameter only if it is not set yet
                if (value == 0)
                {
                    XmlHelper.AddParameterUlong(doc, "TcIoBACnetSinkClientId", 0x3060042);
                    XmlHelper.ConsumeParameters(_ipTreeItem, doc);
                    // The XML is read again after the parameter is added, so the value below is
                    // written into the node as the item now stores it.
                    xmlText = _ipTreeItem.ProduceXml(true);
                    doc.LoadXml(xmlText);
                }

                XmlHelper.WriteParameterValue(doc, "TcIoBACnetSinkClientId", frmDeviceId.GetSelectedDevice());
                XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
            }
        }

        #endregion
        /// <summary>
        /// The base controls are built first; the grid's cell events are wired to handlers of the
        /// base. The queue boxes' Maximum uses the decimal int-array form, where {256,0,0,0} means
        /// 256.
        /// </summary>
        protected void InitializeComponent()
        {
            base.InitializeComponent();
            this.components = (new System.ComponentModel.Container());
            this.adsPortBox = new System.Windows.Forms.TextBox();
            this.procIdBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.covAutoAckBox = new System.Windows.Forms.CheckBox();
            this.eventAutoAckBox = new System.Windows.Forms.CheckBox();
            this.covQueueSizeLabel = new System.Windows.Forms.Label();
            this.covQueueSizeBox = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.eventQueueSizeBox = new System.Windows.Forms.NumericUpDown();
            this.covSubscriptionBox = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Subscription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.propViewCtx = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Datatype = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addSubsscriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.covQueueSizeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventQueueSizeBox)).BeginInit();
            this.covSubscriptionBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            this.propViewCtx.SuspendLayout();
            // 
            // adsPortBox
            // 
            this.adsPortBox.Location = new System.Drawing.Point(121, 46);
            this.adsPortBox.Name = "adsPortBox";
            this.adsPortBox.ReadOnly = true;
            this.adsPortBox.Size = new System.Drawing.Size(58, 20);
            this.adsPortBox.TabIndex = 7;
            // 
            // procIdBox
            // 
            this.procIdBox.Location = new System.Drawing.Point(121, 16);
            this.procIdBox.Name = "procIdBox";
            this.procIdBox.Size = new System.Drawing.Size(58, 20);
            this.procIdBox.TabIndex = 6;
            this.procIdBox.TextChanged += new System.EventHandler(this.procIdBox_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.adsPortBox);
            this.groupBox1.Controls.Add(this.procIdBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(14, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(193, 80);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Identification";
            this.groupBox1.DoubleClick += new System.EventHandler(this.groupBox1_DoubleClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Ads Port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Process ID";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.covAutoAckBox);
            this.groupBox2.Controls.Add(this.eventAutoAckBox);
            this.groupBox2.Controls.Add(this.covQueueSizeLabel);
            this.groupBox2.Controls.Add(this.covQueueSizeBox);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.eventQueueSizeBox);
            this.groupBox2.Location = new System.Drawing.Point(224, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(336, 80);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Configuration";
            // 
            // covAutoAckBox
            // 
            this.covAutoAckBox.AutoSize = true;
            this.covAutoAckBox.Location = new System.Drawing.Point(183, 45);
            this.covAutoAckBox.Name = "covAutoAckBox";
            this.covAutoAckBox.Size = new System.Drawing.Size(141, 17);
            this.covAutoAckBox.TabIndex = 5;
            this.covAutoAckBox.Text = "COV Auto Acknowledge";
            this.covAutoAckBox.UseVisualStyleBackColor = true;
            this.covAutoAckBox.CheckStateChanged += new System.EventHandler(this.covAutoAckBox_CheckStateChanged);
            // 
            // eventAutoAckBox
            // 
            this.eventAutoAckBox.AutoSize = true;
            this.eventAutoAckBox.Location = new System.Drawing.Point(183, 18);
            this.eventAutoAckBox.Name = "eventAutoAckBox";
            this.eventAutoAckBox.Size = new System.Drawing.Size(147, 17);
            this.eventAutoAckBox.TabIndex = 4;
            this.eventAutoAckBox.Text = "Event Auto Acknowledge";
            this.eventAutoAckBox.UseVisualStyleBackColor = true;
            this.eventAutoAckBox.CheckStateChanged += new System.EventHandler(this.eventAutoAckBox_CheckStateChanged);
            // 
            // covQueueSizeLabel
            // 
            this.covQueueSizeLabel.AutoSize = true;
            this.covQueueSizeLabel.Location = new System.Drawing.Point(8, 48);
            this.covQueueSizeLabel.Name = "covQueueSizeLabel";
            this.covQueueSizeLabel.Size = new System.Drawing.Size(87, 13);
            this.covQueueSizeLabel.TabIndex = 3;
            this.covQueueSizeLabel.Text = "COV Queue Size";
            // 
            // covQueueSizeBox
            // 
            this.covQueueSizeBox.Location = new System.Drawing.Point(108, 44);
            this.covQueueSizeBox.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.covQueueSizeBox.Name = "covQueueSizeBox";
            this.covQueueSizeBox.Size = new System.Drawing.Size(58, 20);
            this.covQueueSizeBox.TabIndex = 2;
            this.covQueueSizeBox.ValueChanged += new System.EventHandler(this.covQueueSizeBox_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Event Queue Size";
            // 
            // eventQueueSizeBox
            // 
            this.eventQueueSizeBox.Location = new System.Drawing.Point(108, 16);
            this.eventQueueSizeBox.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.eventQueueSizeBox.Name = "eventQueueSizeBox";
            this.eventQueueSizeBox.Size = new System.Drawing.Size(58, 20);
            this.eventQueueSizeBox.TabIndex = 0;
            this.eventQueueSizeBox.ValueChanged += new System.EventHandler(this.eventQueueSizeBox_ValueChanged);
            // 
            // covSubscriptionBox
            // 
            this.covSubscriptionBox.Controls.Add(this.dataGridView1);
            this.covSubscriptionBox.Location = new System.Drawing.Point(14, 99);
            this.covSubscriptionBox.Name = "covSubscriptionBox";
            this.covSubscriptionBox.Padding = new System.Windows.Forms.Padding(8);
            this.covSubscriptionBox.Size = new System.Drawing.Size(668, 343);
            this.covSubscriptionBox.TabIndex = 4;
            this.covSubscriptionBox.TabStop = false;
            this.covSubscriptionBox.Text = "COV Subscriptions";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Subscription,
            this.ID,
            this.Parameter,
            this.Datatype});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(8, 21);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(652, 314);
            this.dataGridView1.TabIndex = 6;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseClick);
            // 
            // Subscription
            // 
            this.Subscription.HeaderText = "Subscription";
            this.Subscription.Name = "Subscription";
            this.Subscription.Width = 90;
            // 
            // propViewCtx
            // 
            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSubsscriptionToolStripMenuItem,
            this.removeToolStripMenuItem});
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(171, 48);
            // 
            // ID
            // 
            this.ID.HeaderText = "ID";
            this.ID.Name = "ID";
            this.ID.Width = 43;
            // 
            // Parameter
            // 
            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.Width = 80;
            // 
            // Datatype
            // 
            this.Datatype.HeaderText = "Datatype";
            this.Datatype.Name = "Datatype";
            this.Datatype.Width = 75;
            // 
            // addSubsscriptionToolStripMenuItem
            // 
            this.addSubsscriptionToolStripMenuItem.Name = "addSubsscriptionToolStripMenuItem";
            this.addSubsscriptionToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.addSubsscriptionToolStripMenuItem.Text = "Add Subsscription";
            this.addSubsscriptionToolStripMenuItem.Click += new System.EventHandler(this.addSubsscriptionToolStripMenuItem_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Subscription";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 90;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "ID";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 43;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 80;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Datatype";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 75;
            // 
            // NotificationSinkSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.covSubscriptionBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "NotificationSinkSettings";
            this.Size = new System.Drawing.Size(706, 506);
            this.Resize += new System.EventHandler(this.NotificationSinkSettings_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.covQueueSizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventQueueSizeBox)).EndInit();
            this.covSubscriptionBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.propViewCtx.ResumeLayout(false);

        }
        /// <summary>
        /// Assigning any of these value controls raises its change handler, which writes to the
        /// item unless updating is set.
        /// </summary>
        Label label3;
        TextBox adsPortBox;
        TextBox procIdBox;
        GroupBox groupBox1;
        Label label2;
        public GroupBox groupBox2;
        NumericUpDown eventQueueSizeBox;
        CheckBox covAutoAckBox;
        CheckBox eventAutoAckBox;
        Label covQueueSizeLabel;
        NumericUpDown covQueueSizeBox;
        Label label1;
        private GroupBox covSubscriptionBox;
        private DataGridViewTextBoxColumn Subscription;
        private DataGridViewTextBoxColumn ID;
        private DataGridViewTextBoxColumn Parameter;
        private DataGridViewTextBoxColumn Datatype;
        private ToolStripMenuItem addSubsscriptionToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
    }

}
