/*
 * Shows, in a COM-visible WinForms property page for the TwinCAT System Manager, the BACnet COV
 * and event notifications stored by a notification sink on the device, fetched over ADS. Init2
 * takes the ADS port from the tree item's XML and the AMS net id from its parent's XML.
 * ReadNotifications then connects on demand and fills m_properties by reading a count and, per
 * index, the notification and its status. UpdateOnlineOfflineData turns m_properties into grid
 * rows, and the context-menu handlers acknowledge or delete by the index stored in each row's
 * name. One ADS stream buffer is shared by every transfer and is rewound to position 0 before each
 * one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using TCatSysManagerLib;
using TwinCAT.Ads;
using System.Xml;
using BACnetDefinitions;
using BACnetExtensionCtrl.ExtentionHelper;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// The ProgId and Guid are the COM identity under which the host creates this page;
    /// RegisterClass and UnregisterClass below edit the registry key of this Guid.
    /// </summary>
    [ProgId("BACnetNotificationSinkExtension.OnlinePP")]
    [GuidAttribute("BDBFB3F2-BA7B-4ac7-A9F1-08710F2F11EA")]
    [ComVisible(true)]
    public class NotificationSinkOnlineView : BACnetExtensionCtrl.BACnetDataGridBase, ITcSmExtensionPP3
    {
        /// <summary>
        /// Target of the ADS connection, set in Init2 from the parent item's XML; ConnectAds needs
        /// Init2 to have run first.
        /// </summary>
        AmsNetId deviceNetId;
        /// <summary>
        /// ADS port of the BACnet device, read in Init2 from the item's own XML parameter
        /// TcIoBACnetAdsPort.
        /// </summary>
        ushort adsPort;

        /// <summary>
        /// A single 200000-byte buffer holds every ADS request and response in this class, so each
        /// response must fit in it and each transfer first resets Position to 0.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200000);
        private AdsBinaryReader adsReader;
        private AdsBinaryWriter adsWriter;
        /// <summary>
        /// One client per page; ConnectAds connects it lazily and UpdateData disposes it when the
        /// host saves.
        /// </summary>
        TcAdsClient adsClient = new TcAdsClient();

        private System.Windows.Forms.DataGridViewTextBoxColumn Nr;
        private System.Windows.Forms.DataGridViewTextBoxColumn Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Source;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter;
        private System.Windows.Forms.GroupBox EventList;
        private System.Windows.Forms.ToolStripMenuItem deleteNotificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ackNotificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;

        /// <summary>
        /// ADS index groups of the notification sink; for the READ, INFO, DELETE and ACK groups the
        /// index offset selects which notification is meant.
        /// </summary>
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_CNT = 1;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_CNT = 2;
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_READ = 3;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_READ = 4;
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE = 5;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE = 6;
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_INFO = 7;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_INFO = 8;
        private const uint ADSIGRP_WRITE_BACNET_NTFSINK_EVENTNTF_ACK = 9;

        /// <summary>
        /// Builds the grid and context menu; no ADS traffic happens until a read is requested.
        /// </summary>
        public NotificationSinkOnlineView()
        {
            InitializeComponent();
        }

        #region ITcSmExtensionPP Members

        /// <summary>
        /// The tab caption comes from the localized resource string PROPERTIES.
        /// </summary>
        public string Caption
        {
            get { return LangHelper.ResMan.GetString("PROPERTIES"); }
        }


        /// <summary>
        /// One XmlDocument is reused: loaded first with the item's XML, then overwritten with the
        /// parent's XML.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Left empty; Init2 does the work and calls this only for the interface.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipTreeItem = ipItem;

            // ProduceXml(true) returns the item's configuration XML, from which the ADS port
            // parameter is read.
            string xmlRetStr = ipItem.ProduceXml(true);
            doc.LoadXml(xmlRetStr);

            adsPort = XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort");

            // The net id lives on the parent item, so the parent's XML replaces the item's in doc.
            xmlRetStr = ipItem.Parent.ProduceXml(true);
            doc.LoadXml(xmlRetStr);

            // The net id is stored as a 64-bit number and is turned into dotted text before an
            // AmsNetId is built from it.
            UInt64 u64NetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
            string netIdStrSplit = AdsHelper.ConvertUint64ToNetIdString(u64NetId);
            deviceNetId = new AmsNetId(netIdStrSplit);

            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;

            Init(ipSysMan, ipItem, ipExtension);
        }
        #endregion

        public bool ConnectAds()
        {
            // Connects only once; the reader and writer over adsStream are created just after the
            // first successful Connect, so until then they stay null.
            if (adsClient.IsConnected == false)
            {
                adsClient.Connect(deviceNetId, adsPort);
                adsClient.Timeout = Const.AdsTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
                adsWriter = new AdsBinaryWriter(adsStream);
            }
            // Callers here ignore the result and rely on later ADS calls throwing if the link is
            // down.
            return adsClient.IsConnected;
        }

        /// <summary>
        /// Rebuilds m_properties from the device: COV notifications first, then event
        /// notifications, each as count, then per index the raw notification list plus a status
        /// record. Any exception ends the read silently, leaving whatever entries were added so
        /// far.
        /// </summary>
        private void ReadNotifications()
        {
            try
            {
                ConnectAds();

                // Cleared before reading, so a failed read leaves an empty or partial list rather
                // than stale entries.
                m_properties.Clear();
                adsStream.Position = 0;
                // The count response is a single UInt32 read from the start of the stream.
                int bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_CNT, 0, adsStream);
                uint slavec = adsReader.ReadUInt32();
                for (uint sl = 0; sl < slavec; sl++)
                {
                    adsStream.Position = 0;
                    // The offset sl picks the notification; the response is deserialized as a
                    // list, and only its first element is shown.
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_READ, sl, adsStream);
                    byte[] buf = adsReader.ReadBytes(bytesRead);

                    List<COVNotificationRequest> ntfList = ListDeserializer<COVNotificationRequest>.RawDeserializeList(buf);

                    adsStream.Position = 0;
                    // The status record supplies recvTime, which becomes the row's displayed time
                    // for COV notifications.
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_INFO, sl, adsStream);
                    buf = adsReader.ReadBytes(bytesRead);
                    NotificationStatus fResp = Deserializer<NotificationStatus>.RawDeserialize(buf);

                    // The name "COVNotification_<index>" is parsed back by the menu handlers to
                    // get the ADS offset, e.g. "COVNotification_3" gives offset 3.
                    PropertyGridEntry item = new PropertyGridEntry("COVNotification_" + sl.ToString(), 170u, "COVNotificationRequest", null);
                    item.bEventTime = true;
                    item.eDesc = new PropEntryDesc("COV Notification", "", BACnetDataTypes.DataTypeCOVNotificationRequest, BACnetPropertyIdentifier.All);
                    item.eventTime = fResp.recvTime;
                    item.propValue = ntfList[0];
                    AddGridSubItemData(item, 0, item.propValue);
                    m_properties.Add(item);
                }

                adsStream.Position = 0;
                bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_CNT, 0, adsStream);
                slavec = adsReader.ReadUInt32();
                for (uint sl = 0; sl < slavec; sl++)
                {
                    adsStream.Position = 0;
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_READ, sl, adsStream);
                    byte[] buf = adsReader.ReadBytes(bytesRead);

                    List<EventNotificationRequest> ntfList = ListDeserializer<EventNotificationRequest>.RawDeserializeList(buf);

                    adsStream.Position = 0;
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_INFO, sl, adsStream);
                    buf = adsReader.ReadBytes(bytesRead);
                    NotificationStatus fResp = Deserializer<NotificationStatus>.RawDeserialize(buf);

                    BACnetDateTime timeStamp = new BACnetDateTime();
                    // Bit 0x8 of validFields marks the timeStamp field as present; if it is clear,
                    // the row keeps a default BACnetDateTime.
                    if ((ntfList[0].validFields & 8u) > 0)
                    {
                        // Only the dateTime choice carries a calendar time; other choices fall
                        // back to the sink's receive time.
                        if (ntfList[0].timeStamp.choice == BACnetTimeStampChoice.dateTime)
                            timeStamp = ntfList[0].timeStamp.dateTime;
                        else
                        {
                            // No luck. We need TimeSyncService support. 
                            timeStamp = fResp.recvTime;
                        }
                    }

                    // As for COV, "EventNotification_<index>" encodes the offset used by
                    // acknowledge and delete.
                    PropertyGridEntry item = new PropertyGridEntry("EventNotification_" + sl.ToString(), 170u, "EventNotificationRequest", null);
                    item.bEventTime = true;
                    item.eventTime = timeStamp;
                    item.eDesc = new PropEntryDesc("Event Notification", "", BACnetDataTypes.DataTypeEventNotificationRequest, BACnetPropertyIdentifier.All);
                    item.propValue = ntfList[0];
                    AddGridSubItemData(item, 0, item.propValue);
                    m_properties.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        #region BACnetDataGridBase API
        /// <summary>
        /// Rebuilds all rows from m_properties; with noDataRead true the list is reused without any
        /// ADS read, which the delete handlers use right after their own read.
        /// </summary>
        public override void UpdateOnlineOfflineData(bool noDataRead)
        {
            int row = 0;
            rowDesc.Clear();

            // we hide the combobox and reinsert it lateron
            dataGridView1.SuspendLayout();
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                // Any combo box cells in columns 2 and 3 are replaced with fresh ones before the
                // rows are cleared.
                if (dataGridView1[2, i] is DataGridViewComboBoxCell)
                    dataGridView1[2, i] = new DataGridViewComboBoxCell();

                if (dataGridView1[3, i] is DataGridViewComboBoxCell)
                    dataGridView1[3, i] = new DataGridViewComboBoxCell();
            }

            dataGridView1.Rows.Clear();


            // read new online settings if any
            if (!noDataRead)
            {
                ReadNotifications();
            }

            foreach (PropertyGridEntry entry in m_properties)
            {
                // AddAndExpandRows advances row and fills rowDesc, which maps grid row numbers
                // back to entries for the menu handlers.
                AddAndExpandRows(entry, ref row, 0);
            }

            dataGridView1.AutoResizeRows();
            dataGridView1.AutoResizeColumns();
            dataGridView1.ResumeLayout();
        }

        /// <summary>
        /// Will be called if a cell valus was changed.
        /// </summary>
        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
        }

        /// <summary>
        /// A "Save" indicates that the client shuts down.
        /// </summary>
        /// <param name="bSaveAndValidate"></param>
        public override void UpdateData(bool bSaveAndValidate)
        {
            // Only a save with an open connection releases the ADS client; a plain update leaves
            // it connected.
            if (bSaveAndValidate && adsClient.IsConnected)
                adsClient.Dispose();

            // propagte the save through the base
            base.UpdateData(bSaveAndValidate);
        }

        #endregion

        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }

        #region regasm
        /// <summary>
        /// The key passed at registration begins with HKEY_CLASSES_ROOT\, which is stripped so it
        /// can be opened relative to Registry.ClassesRoot.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            System.Text.StringBuilder sb = new System.Text.StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 
            RegistryKey ctrl = k.CreateSubKey("Control");
            // The empty Control subkey is what marks the class as an ActiveX control for
            // containers.
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            // CodeBase points COM at the assembly's file location so it can be loaded from there.
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }

        /// <summary>
        /// Reverses RegisterClass on unregistration, tolerating a Control key that is already gone.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            System.Text.StringBuilder sb = new System.Text.StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing 
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            k.Close();
        }
        #endregion

        /// <summary>
        /// Acknowledges only event notifications: the index parsed from the row's top-level name is
        /// the ACK offset, and the identifier string is written into the stream as payload. Errors
        /// are ignored and the grid is not reloaded.
        /// </summary>
        private void ackNotificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // rowDesc is indexed by grid row; a child row resolves to its notification through
            // GetTopLvlProperty.
            PropertyGridEntry entry = rowDesc[dataGridView1.CurrentCell.RowIndex];
            try
            {
                if (entry.GetTopLvlProperty().propName.StartsWith("EventNotification_"))
                {
                    // For a name like "EventNotification_2" the Replace leaves "2", so offset 2 is
                    // sent.
                    uint deviceId = uint.Parse(entry.GetTopLvlProperty().propName.Replace("EventNotification_", ""));
                    String auuid = "TwinCAT SystemManager";

                    adsStream.Position = 0;
                    adsWriter.Write(auuid);
                    // The write sends auuid.Length bytes from the start of the stream.
                    adsClient.Write(ADSIGRP_WRITE_BACNET_NTFSINK_EVENTNTF_ACK, deviceId, adsStream, 0, auuid.Length);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// Deletes the selected notification by issuing an ADS read on the matching DELETE group
        /// with its index as offset, then reloads.
        /// </summary>
        private void deleteNotificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGridEntry entry = rowDesc[dataGridView1.CurrentCell.RowIndex];

            try
            {
                if (entry.GetTopLvlProperty().propName.StartsWith("EventNotification_"))
                {
                    uint deviceId = uint.Parse(entry.GetTopLvlProperty().propName.Replace("EventNotification_", ""));
                    adsStream.Position = 0;
                    adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE, deviceId, adsStream);
                }
                else if (entry.GetTopLvlProperty().propName.StartsWith("COVNotification_"))
                {
                    uint deviceId = uint.Parse(entry.GetTopLvlProperty().propName.Replace("COVNotification_", ""));
                    adsStream.Position = 0;
                    adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE, deviceId, adsStream);
                }
            }
            catch (Exception err)
            {
            }
            // Reads fresh data here, then redraws with noDataRead true so the device is not read
            // twice.
            ReadNotifications();
            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// For each listed entry one delete is sent on the group of its kind, always at offset 0,
        /// so the number of requests per group equals the number of entries of that kind.
        /// </summary>
        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (PropertyGridEntry entry in m_properties)
            {
                try
                {
                    if (entry.GetTopLvlProperty().propName.StartsWith("EventNotification_"))
                    {
                        uint deviceId = 0;
                        adsStream.Position = 0;
                        adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE, deviceId, adsStream);
                    }
                    else if (entry.GetTopLvlProperty().propName.StartsWith("COVNotification_"))
                    {
                        uint deviceId = 0;
                        adsStream.Position = 0;
                        adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE, deviceId, adsStream);
                    }
                }
                catch (Exception err)
                {
                }
            }
            // Deletion errors are swallowed per entry, so the reload runs even if some requests
            // failed.
            ReadNotifications();
            UpdateOnlineOfflineData(true);
        }

        #region Initialize Component
        /// <summary>
        /// Creates the read-only grid with Nr, Time, Source and Parameter columns inside the
        /// Notifications group box, and the context menu with delete, acknowledge, delete-all and
        /// autoUpdateToolStripMenuItem. base.InitializeComponent runs first, and layout is
        /// suspended until every control is configured. Grid events are wired to handlers named
        /// dataGridView1_*.
        /// </summary>
        protected void InitializeComponent()
        {
            base.InitializeComponent();

            this.components = new System.ComponentModel.Container();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            Nr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Parameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            EventList = new System.Windows.Forms.GroupBox();
            this.propViewCtx = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteNotificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ackNotificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();

            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).BeginInit();
            EventList.SuspendLayout();
            this.SuspendLayout();

            //
            // dataGridView1
            //
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Nr,
            this.Time,
            this.Source,
            this.Parameter});
            dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView1.Location = new System.Drawing.Point(8, 21);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.Size = new System.Drawing.Size(744, 395);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(dataGridView1_CellValueChanged);
            dataGridView1.CellMouseClick += new DataGridViewCellMouseEventHandler(dataGridView1_CellMouseClick);
            dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(dataGridView1_CellEndEdit);
            dataGridView1.CurrentCellDirtyStateChanged += new EventHandler(dataGridView1_CurrentCellDirtyStateChanged);
            dataGridView1.DataError += new DataGridViewDataErrorEventHandler(dataGridView1_DataError);
            dataGridView1.CellClick += new DataGridViewCellEventHandler(dataGridView1_CellContentClick);
            dataGridView1.Resize += new EventHandler(this.dataGridView1_Resize);
            //
            // Nr
            //
            this.Nr.HeaderText = "Nr";
            this.Nr.Name = "Nr";
            this.Nr.ReadOnly = true;

            //
            // Time
            //
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            //
            // Source
            //
            this.Source.HeaderText = "Source";
            this.Source.Name = "Source";
            this.Source.ReadOnly = true;
            //
            // Parameter
            //
            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.ReadOnly = true;

            //
            // propViewCtx
            // 
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(61, 4);
            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteNotificationToolStripMenuItem, this.ackNotificationToolStripMenuItem, deleteAllToolStripMenuItem,
            this.autoUpdateToolStripMenuItem});
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(171, 48);
            // 
            // deleteNotificationToolStripMenuItem
            // 
            this.deleteNotificationToolStripMenuItem.Name = "deleteNotificationToolStripMenuItem";
            this.deleteNotificationToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.deleteNotificationToolStripMenuItem.Text = "Delete Notification";
            this.deleteNotificationToolStripMenuItem.Click += new System.EventHandler(this.deleteNotificationToolStripMenuItem_Click);
            // 
            // ackNotificationToolStripMenuItem
            // 
            this.ackNotificationToolStripMenuItem.Name = "ackNotificationToolStripMenuItem";
            this.ackNotificationToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.ackNotificationToolStripMenuItem.Text = "Acknowledge Notification";
            this.ackNotificationToolStripMenuItem.Click += new System.EventHandler(this.ackNotificationToolStripMenuItem_Click);
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "ackNotificationToolStripMenuItem";
            this.deleteAllToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.deleteAllToolStripMenuItem.Text = "Delete All Notifications";
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);

            //
            // EventList
            //
            EventList.Controls.Add(dataGridView1);
            EventList.Dock = System.Windows.Forms.DockStyle.Fill;
            EventList.Location = new System.Drawing.Point(10, 10);
            EventList.Name = "EventList";
            EventList.Padding = new System.Windows.Forms.Padding(8);
            EventList.Size = new System.Drawing.Size(760, 424);
            EventList.TabIndex = 1;
            EventList.TabStop = false;
            EventList.Text = "Notifications";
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
            // Properties
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(EventList);
            this.Name = "NotificationSinkOnlineView";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(780, 444);

            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).EndInit();
            EventList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
