/*
 * Shows the COV and event notifications held by a BACnet notification sink in a grid on a TwinCAT
 * tree item page, reading them over ADS. Init2 reads the revision, the ADS port and the device net
 * id from the tree item's XML. UpdateOnlineOfflineData then calls ReadAndSortPropertyData, which
 * reads each notification and its status, orders them by time and flags events still awaiting
 * acknowledgement, and queues DrawPropertyData onto the UI thread. The context-menu handlers
 * acknowledge, delete or locate the selected notification through the same ADS client and stream,
 * and the acknowledge and delete handlers then request a deferred refresh. ConnectAds must run
 * before any read or write because it creates the reader and writer over the shared stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using System.Timers;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using System.ComponentModel;
using TwinCAT.BACnet.ExtensionHelper;
using Microsoft.Win32;
using System.Drawing;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// This class displays the COV/Events of the BACnet NotificationSink in the System Explorer.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true),
    System.Runtime.InteropServices.ProgId("BACnetNotificationSinkExtension.OnlinePP"),
    System.Runtime.InteropServices.Guid("BDBFB3F2-BA7B-4ac7-A9F1-08710F2F11EA")]
    public class NotificationSinkOnlineView : BACnetDataGridBase, ITcSmExtensionPP3
    {
        // Definitions from BACnetNotificationSink head file 
        const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_CNT = 1;
        /// <summary>
        /// ADS index groups passed to adsClient.Read and adsClient.Write; the COUNT groups return a
        /// UInt32, and the READ, INFO and DELETE groups take the notification's list index as
        /// offset.
        /// </summary>
        const uint ADSIGRP_BACNET_NTFSINK_COVNTF_CNT = 2;
        const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_READ = 3;
        const uint ADSIGRP_BACNET_NTFSINK_COVNTF_READ = 4;
        const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE = 5;
        const uint ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE = 6;
        const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_INFO = 7;
        const uint ADSIGRP_BACNET_NTFSINK_COVNTF_INFO = 8;
        const uint ADSIGRP_WRITE_BACNET_NTFSINK_EVENTNTF_ACK = 9;

        /// <summary>
        /// By-sequence index groups: here only the event delete by sequence id (used when the
        /// revision is not 6) and the acknowledge by parameter are used.
        /// </summary>
        const uint ADSIGRP_BACNET_NTFSINK_W_EVENTNTF_ACK_BY_SEQUENCE = 10;
        const uint ADSIGRP_BACNET_NTFSINK_W_EVENTNTF_ACK_BY_PARAMETER = 11;
        const uint ADSIGRP_BACNET_NTFSINK_R_EVENTNTF_READ_BY_SEQUENCE = 12;
        const uint ADSIGRP_BACNET_NTFSINK_R_COVNTF_READ_BY_SEQUENCE = 13;
        const uint ADSIGRP_BACNET_NTFSINK_R_EVENTNTF_DELETE_BY_SEQUENCE = 14;
        const uint ADSIGRP_BACNET_NTFSINK_R_COVNTF_DELETE_BY_SEQUENCE = 15;

        /// <summary>
        /// Target of ConnectAds; set in Init2 from the parent item's net id, adjusted against the
        /// target net id.
        /// </summary>
        AmsNetId deviceNetId;
        ushort adsPort;

        /// <summary>
        /// One 200000-byte buffer shared by adsReader and adsWriter; every read or write first
        /// resets Position to 0, so each call overwrites the previous contents and nothing carries
        /// over between calls.
        /// </summary>
        AdsStream adsStream = new AdsStream(200000);
        /// <summary>
        /// Created only by ConnectAds when it opens a connection, so they stay null until the first
        /// ConnectAds on a disconnected client.
        /// </summary>
        AdsBinaryReader adsReader;
        AdsBinaryWriter adsWriter;

        /// <summary>
        /// Row-header icons indexed by the integer value of BACnetEventState; eventBitmaps is used
        /// for notify_event notifications, alarmBitmaps for alarm notifications.
        /// </summary>
        static Image[] eventBitmaps = new Image[6];
        static Image[] alarmBitmaps = new Image[6];
        static Image ackedBitmap;
        static Image ackBitmap;
        static Image covBitmap;
        /// <summary>
        /// Static, so every instance of this view shares it; each Init2 call re-initialises it with
        /// its own item's parent, and IsEventNotificationAcked uses it to find a device's
        /// client/server tree item.
        /// </summary>
        public static Extension.DeviceTreeItemHelper deviceTreeHelper = new Extension.DeviceTreeItemHelper();

        /// <summary>
        /// Scratch XML document reused by Init2, which loads the item's XML and then replaces it
        /// with the parent's XML.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        private System.Windows.Forms.DataGridViewTextBoxColumn Nr;
        private System.Windows.Forms.DataGridViewTextBoxColumn Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Source;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter;
        private System.Windows.Forms.GroupBox EventList;
        private System.Windows.Forms.ToolStripMenuItem deleteNotificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ackNotificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gotoObjectToolStripMenuItem;

        static NotificationSinkOnlineView()
        {
            // Runs once per process; loads the 16x16 icons embedded as manifest resources and
            // converts them once into the images that the CellPainting handler draws.
            System.Reflection.Assembly me = System.Reflection.Assembly.GetExecutingAssembly();
            Icon ToFaultEvent = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Event_ToFault.ico"), new Size(16, 16));
            Icon ToOffnormalEvent = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Event_ToOffnormal.ico"), new Size(16, 16));
            Icon ToNormalEvent = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Event_ToNormal.ico"), new Size(16, 16));

            Icon ToFaultAlarm = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Alarm_ToFault.ico"), new Size(16, 16));
            Icon ToOffnormalAlarm = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Alarm_ToOffnormal.ico"), new Size(16, 16));
            Icon ToNormalAlarm = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Alarm_ToNormal.ico"), new Size(16, 16));

            Icon Acked = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Acked.ico"), new Size(16, 16));
            Icon Ack = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.Ack.ico"), new Size(16, 16));
            Icon COV = new Icon(me.GetManifestResourceStream("TwinCAT.BACnet.Resources.CovNotification.ico"), new Size(16, 16));

            eventBitmaps[(int)BACnetEventState.state_normal] = GuiHelper.GetDrawImage(ToNormalEvent);
            eventBitmaps[(int)BACnetEventState.offnormal] = GuiHelper.GetDrawImage(ToOffnormalEvent);
            eventBitmaps[(int)BACnetEventState.fault] = GuiHelper.GetDrawImage(ToFaultEvent);

            // high_limit, low_limit and life_safety_alarm share the off-normal icon, so only three
            // distinct pictures exist per notify type.
            eventBitmaps[(int)BACnetEventState.high_limit] = GuiHelper.GetDrawImage(ToOffnormalEvent);
            eventBitmaps[(int)BACnetEventState.low_limit] = GuiHelper.GetDrawImage(ToOffnormalEvent);
            eventBitmaps[(int)BACnetEventState.life_safety_alarm] = GuiHelper.GetDrawImage(ToOffnormalEvent);

            alarmBitmaps[(int)BACnetEventState.state_normal] = GuiHelper.GetDrawImage(ToNormalAlarm);
            alarmBitmaps[(int)BACnetEventState.offnormal] = GuiHelper.GetDrawImage(ToOffnormalAlarm);
            alarmBitmaps[(int)BACnetEventState.fault] = GuiHelper.GetDrawImage(ToFaultAlarm);

            alarmBitmaps[(int)BACnetEventState.high_limit] = GuiHelper.GetDrawImage(ToOffnormalAlarm);
            alarmBitmaps[(int)BACnetEventState.low_limit] = GuiHelper.GetDrawImage(ToOffnormalAlarm);
            alarmBitmaps[(int)BACnetEventState.life_safety_alarm] = GuiHelper.GetDrawImage(ToOffnormalAlarm);

            // ackedBitmap marks rows whose event is not flagged as pending, ackBitmap is drawn for
            // event notifications that are neither alarm nor event, and covBitmap is drawn for COV
            // rows.
            ackedBitmap = GuiHelper.GetDrawImage(Acked);
            ackBitmap = GuiHelper.GetDrawImage(Ack);
            covBitmap = GuiHelper.GetDrawImage(COV);
        }

        /// <summary>
        /// Connections to initiating devices, keyed by device instance id, filled by
        /// IsEventNotificationAcked so that a device with several events is opened only once per
        /// pass, and emptied by DisposeConnectionCache after each pass or acknowledgement.
        /// </summary>
        Dictionary<uint, BACnetConnectionBase> m_connCache = new Dictionary<uint, BACnetConnectionBase>();
        /// <summary>
        /// Revision read in Init2; 6 makes single deletes use list indexes, and values above 6
        /// enable the acknowledge menu item and make event deletes use sequence ids.
        /// </summary>
        uint m_Rev = 6;
        /// <summary>
        /// Guards only the check-and-set of m_bInUpdateOnlineOfflineData so that two concurrent
        /// refreshes cannot both start.
        /// </summary>
        private readonly object m_updateLock = new object();

        public NotificationSinkOnlineView()
        {
            InitializeComponent();
            // Base-class flag, set after InitializeComponent so that the grid built for each
            // notification leaves out optional fields.
            m_bDontShowOptionalFields = true;
        }

        ~NotificationSinkOnlineView()
        {
        }

        private void DisposeConnectionCache()
        {
            // Each connection's Dispose exception is swallowed so that one failing connection does
            // not stop the others from being disposed; Clear runs afterwards in every case.
            foreach (BACnetConnectionBase conn in m_connCache.Values)
            {
                try
                {
                    conn.Dispose();
                }
                catch (System.Exception)
                { }
            }

            m_connCache.Clear();
        }

        #region ITcSmExtensionPP3 Members

        /// <summary>
        /// Customize the property page
        /// </summary>
        /// <value>Caption</value>
        /// <returns>string Caption</returns>
        public string Caption
        {
            // Page title, taken from the localized resource string "PROPERTIES".
            get { return LangHelper.ResMan.GetString("PROPERTIES"); }
        }

        /// <summary>
        /// Initialization of the older interface version. Nothing to do here, Init2 does the initialization.
        /// </summary>
        /// <param name="ipSysMan">TcSysManagerLib ITcSysManager2</param>
        /// <param name="ipItem">TcSysManagerLib ITcSmTreeItem</param>
        /// <param name="ipExtension">TcSysManagerLib ITcSmExtension</param>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {

        }

        /// <summary>
        /// Parameters:
        /// ipSysMan		ITcSysManager2
        /// ipItem			ITcSmTreeItem
        /// ipExtension		ITcSmExtension
        /// bConfigurationIdActual
        /// bSuperUser
        /// languageId
        /// Remarks:
        /// TwinCAT calls this function if it constructs the control. 
        /// Reads the revision, the ADS port and the AMS net id of the device from the tree item.
        /// </summary>
        /// <param name="ipSysMan">TcSysManagerLib ITcSysManager2</param>
        /// <param name="ipItem">TcSysManagerLib ITcSmTreeItem</param>
        /// <param name="ipExtension">TcSysManagerLib ITcSmExtension</param>
        /// <param name="bConfigIdActual"> </param>
        /// <param name="bSuperUser"> </param>
        /// <param name="languageId"> </param>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // Stored before anything else because the other members read the tree item and system
            // manager through these base fields.
            _ipTreeItem = ipItem;
            _ipSysMan = ipSysMan;

            // The item's own XML supplies the revision and the ADS port; the same doc is then
            // reloaded with the parent's XML, which supplies the AMS net id.
            string tmp = ipItem.ProduceXml(true);
            doc.LoadXml(tmp);
            m_Rev = BACnetDescription.GetRevision(doc);
            // Acknowledging is offered only from revision 7 on; InitializeComponent leaves the
            // menu item disabled otherwise.
            if (m_Rev > 6) ackNotificationToolStripMenuItem.Enabled = true;

            BACnetDescription.SetCurrentRevision(doc);
            adsPort = XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort");

            tmp = ipItem.Parent.ProduceXml(true);
            doc.LoadXml(tmp);
            ulong IpAddr = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
            // The raw 64-bit net id from the parent's XML is adjusted using the system manager's
            // target net id before ConnectAds uses it.
            deviceNetId = AdsHelper.GetAdjustedNetId(IpAddr, ipSysMan.GetTargetNetId());

            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;

            // Re-points the shared static helper at this device, so the cache-building in
            // IsEventNotificationAcked resolves devices below this item's parent.
            deviceTreeHelper.Init(ipItem.Parent);

            Init(ipSysMan, ipItem, ipExtension);

            // if autoupdated is enabled start the timer
            if (bAutoUpdateActive)
            {
                // Auto update: the timer fires every 1000 ms and keeps firing because AutoReset is
                // true; its handler updateTimer_Elapsed is supplied elsewhere in the class
                // hierarchy.
                autoUpdateToolStripMenuItem.Checked = true;
                updateTimer = new System.Timers.Timer();
                updateTimer.Elapsed += new ElapsedEventHandler(updateTimer_Elapsed);
                updateTimer.Interval = 1000;
                updateTimer.AutoReset = true;
                updateTimer.Start();
            }
        }
        #endregion

        /// <summary>
        /// Connect to the ADS port of the BACnet
        /// </summary>
        /// <param name="adsClient"></param>
        /// <returns></returns>
        public bool ConnectAds(TcAdsClient adsClient)
        {
            // Connects only when not already connected, and only then creates a new reader and
            // writer over adsStream; the returned value is the connection state after the attempt,
            // so a failed Connect returns false or throws.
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
        /// Returns true only when the event requires acknowledgement, the transition bit for its
        /// target state is still clear in the source object's AckedTransitions, and the stored time
        /// stamp for that transition equals the notification's time stamp to 100 ms. CellPainting
        /// treats true as pending and false as acknowledged. Any exception, including one raised
        /// while opening a connection, yields false.
        /// </summary>
        protected bool IsEventNotificationAcked(EventNotificationRequest req)
        {
            try
            {
                if (req.ackRequired)
                {
                    BACnetConnectionBase conn;
                    // The connection is looked up, or created and cached, by the initiating
                    // device's instance id, so later events from the same device reuse it within
                    // the same pass.
                    if (!m_connCache.ContainsKey(req.initiatingDeviceIdentifier.GetInstanceId()))
                    {
                        conn = new BACnetConnectionBase(deviceTreeHelper.GetClientServerTreeItem(req.initiatingDeviceIdentifier.GetInstanceId()), base._ipSysMan);
                        m_connCache.Add(req.initiatingDeviceIdentifier.GetInstanceId(), conn);
                    }
                    else
                    {
                        conn = m_connCache[req.initiatingDeviceIdentifier.GetInstanceId()];
                    }

                    try
                    {
                        // AckedTransitions is a bit field and EventTimeStamps an array of time
                        // stamps; both are indexed by idx, which is set just below.
                        byte[] ackedTrans = conn.ReadProperty<byte[]>(req.eventObjectIdentifier, BACnetPropertyIdentifier.AckedTransitions);
                        BACnetTimeStamp[] ts = conn.ReadProperty<BACnetTimeStamp[]>(req.eventObjectIdentifier, BACnetPropertyIdentifier.EventTimeStamps);
                        byte idx=0;
                        // Picks the transition slot: to-normal uses 2, fault uses 1, and every
                        // other state (offnormal, high_limit and others) keeps 0. For example, a
                        // notification with toState fault checks bit 1 and ts[1].
                        switch (req.toState)
                        {
                            case BACnetEventState.state_normal:
                                idx = 2;
                                break;
                            case BACnetEventState.fault:
                                idx = 1;
                                break;
                        }
                        if (!(BitFieldHelper.IsBitFieldBitSet(ackedTrans, idx)))
                        {
                            // A stored time stamp that is not a date-time never matches, so such
                            // transitions count as acknowledged.
                            if ((ts[idx].choice == BACnetTimeStampChoice.dateTime) && (ts[idx].dateTime.Get100msValue() == req.timeStamp.dateTime.Get100msValue()))
                            {
                                return true;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Read the property data via ADS.
        /// </summary>
        /// <param name="adsClient">The Ads connection</param>
        /// <param name="noDataRead">Don't read data from adsClient.</param>
        /// <returns>List of property grid entries</returns>
        protected IList<PropertyGridEntry> ReadAndSortPropertyData(TcAdsClient adsClient, bool noDataRead)
        {
            try
            {
                // When noDataRead is set no ADS traffic occurs and the previous result is returned
                // unchanged, which may be null before the first successful read.
                if (noDataRead)
                {
                    // To avoid Exceptions use the existing data as the result should not be used, anyway.
                    return m_properties;
                }
                ConnectAds(adsClient);

                // Sorted by a key derived from each entry's time in 100 ms units, so the grid
                // lists notifications oldest first; COV entries are added first and keep their
                // exact key when an event falls on the same time.
                SortedList<uint, PropertyGridEntry> tmpList = new SortedList<uint, PropertyGridEntry>();

                // --------------------------------------------------------------------
                // Read COV Notification
                // --------------------------------------------------------------------
                adsStream.Position = 0;
                int bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_CNT, 0, adsStream);
                // The count read first bounds the loop; each index i from 0 to Cnt-1 is then read
                // separately from the READ and INFO groups.
                uint Cnt = adsReader.ReadUInt32();
                for (int i = 0; i < Cnt; i++)
                {
                    adsStream.Position = 0;
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_READ, i, adsStream);
                    // Only bytesRead bytes are taken, since the stream may still hold longer data
                    // from an earlier read beyond that point.
                    byte[] data = adsReader.ReadBytes(bytesRead);
                    List<COVNotificationRequest> notify = ListDeserializer<COVNotificationRequest>.RawDeserializeList(data);

                    adsStream.Position = 0;
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_INFO, i, adsStream);
                    data = adsReader.ReadBytes(bytesRead);
                    NotificationStatus status = Deserializer<NotificationStatus>.RawDeserialize(data);


                    // COV rows are stamped with the sink's receive time, not with any time carried
                    // in the notification.
                    PropertyGridEntry PropertyGridEntry = new PropertyGridEntry(status.recvTime.ToString(), 170, "COVNotificationRequest", null);
                    PropertyGridEntry.bEventTime = true;
                    PropertyGridEntry.eDesc = new PropEntryDesc("COV Notification", "", BACnetDataTypes.DataTypeCOVNotificationRequest, BACnetPropertyIdentifier.All);
                    PropertyGridEntry.eventTime = status.recvTime;

                    // Only the first element of the deserialized list is shown; propType keeps the
                    // sink index i as text so that the delete handler can address this entry
                    // again.
                    PropertyGridEntry.propValue = notify[0];
                    PropertyGridEntry.propType = i.ToString();
                    AddGridSubItemData(PropertyGridEntry, 0, PropertyGridEntry.propValue);

                    uint key = PropertyGridEntry.eventTime.Get100msValue();
                    // Resolves time collisions by bumping the key: two entries both at 100 ms
                    // value 5000 are stored under 5000 and 5001, keeping insertion order among
                    // equals.
                    while (tmpList.ContainsKey(key))
                        key++;

                    tmpList.Add(key, PropertyGridEntry);
                }

                // --------------------------------------------------------------------
                // Read Event Notification
                // --------------------------------------------------------------------
                adsStream.Position = 0;
                bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_CNT, 0, adsStream);
                Cnt = adsReader.ReadUInt32();
                for (int i = 0; i < Cnt; i++)
                {
                    adsStream.Position = 0;
                    // Read from NotificationSink
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_READ, i, adsStream);
                    byte[] data = adsReader.ReadBytes(bytesRead);
                    List<EventNotificationRequest> notify = ListDeserializer<EventNotificationRequest>.RawDeserializeList(data);

                    adsStream.Position = 0;
                    // Read Sink Status
                    bytesRead = adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_INFO, i, adsStream);
                    data = adsReader.ReadBytes(bytesRead);
                    NotificationStatus status = Deserializer<NotificationStatus>.RawDeserialize(data);


                    // Prefer eventNotification timeStamp if validFields are set...
                    BACnetDateTime tmpTime;
                    // The notification's own date-time is the default; only when bit value 8 of
                    // validFields is set and the time stamp is not a date-time choice is the
                    // sink's receive time used instead.
                    tmpTime = notify[0].timeStamp.dateTime;
                    if ((notify[0].validFields & 8) > 0)
                    {
                        if (notify[0].timeStamp.choice == BACnetTimeStampChoice.dateTime)
                        {
                            tmpTime = notify[0].timeStamp.dateTime;
                        }
                        else
                        {
                            tmpTime = status.recvTime;
                        }
                    }
                    PropertyGridEntry PropertyGridEntry = new PropertyGridEntry(tmpTime.ToString(), 170, "EventNotificationRequest", null);
                    PropertyGridEntry.bEventTime = true;
                    PropertyGridEntry.eventTime = tmpTime;

                    PropertyGridEntry.eDesc = new PropEntryDesc("Event Notification", "", BACnetDataTypes.DataTypeEventNotificationRequest, BACnetPropertyIdentifier.All);
                    PropertyGridEntry.propValue = notify[0];
                    PropertyGridEntry.propType = i.ToString();
                    AddGridSubItemData(PropertyGridEntry, 0, PropertyGridEntry.propValue);

                    uint key = PropertyGridEntry.eventTime.Get100msValue();
                    while (tmpList.ContainsKey(key))
                        key++;

                    tmpList.Add(key, PropertyGridEntry);
                }

                // Check if notification is ACKED!
                foreach (PropertyGridEntry item in tmpList.Values)
                {
                    // Only event notifications get the pending flag; COV entries keep whatever
                    // isInEditMode the PropertyGridEntry constructor gives them.
                    if (item.propValue is EventNotificationRequest)
                    {
                        item.isInEditMode = IsEventNotificationAcked((EventNotificationRequest)(item.propValue));
                    }
                }

                // The cache filled during the pending checks is disposed before returning, so
                // connections are never held between refreshes.
                DisposeConnectionCache();
                m_properties = new List<PropertyGridEntry>(tmpList.Values);
                return m_properties;
            }
            catch (System.Exception)
            {
            }
            // Any exception during the pass discards the partial list and returns null, which
            // makes UpdateOnlineOfflineData skip drawing and leaves the grid unchanged.
            return null;
        }

        /// <summary>
        /// Finds a row from the previous draw that shows the same notification: COV entries must
        /// match time text, name and index text; event entries must additionally match sequenceId.
        /// Returns the first match, or null when none matches.
        /// </summary>
        PropertyGridEntry FindRowEntry(Dictionary<Int32, PropertyGridEntry> savedRowDesc, PropertyGridEntry gridEntry)
        {
            // Try to reuse old data to avoid invalidating combobox lists.
            foreach (PropertyGridEntry i in savedRowDesc.Values)
            {
                if (gridEntry.propValue is COVNotificationRequest && i.propValue is COVNotificationRequest)
                {
                    if ((i.eventTime.ToString() == gridEntry.eventTime.ToString()) && (i.propName == gridEntry.propName) && (i.propType == gridEntry.propType))
                    {
                        return i;
                    }
                }
                else if (gridEntry.propValue is EventNotificationRequest && i.propValue is EventNotificationRequest)
                {
                    EventNotificationRequest curValue = (EventNotificationRequest)(gridEntry.propValue);
                    EventNotificationRequest oldValue = (EventNotificationRequest)(i.propValue);
                    if ((i.eventTime.ToString() == gridEntry.eventTime.ToString()) && (i.propName == gridEntry.propName) && (i.propType == gridEntry.propType) && (curValue.sequenceId == oldValue.sequenceId))
                    {
                        return i;
                    }
                }
            }
            return null;
        }

        protected override string GenerateCacheKey(PropertyGridEntry gridEntry, Type enumType)
        {
            // Key is propId, propName and enum type name followed by each ancestor's propName and
            // propType; for a child of a top-level entry with propType "3" the key ends in that
            // parent's name and "3", so equal fields under different notifications get different
            // keys.
            string key = gridEntry.propId.ToString() + gridEntry.propName.ToString() + enumType.ToString();
            while (gridEntry.parent != null)
            {
                gridEntry = gridEntry.parent;
                key += gridEntry.propName;
                key += gridEntry.propType;
            }
            return key;
        }

        protected void DrawPropertyData(IList<PropertyGridEntry> propValues)
        {
            int nNum = 0;
            // The previous row map is copied before rowDesc is cleared, because FindRowEntry needs
            // the old entries while AddAndExpandRows refills rowDesc.
            Dictionary<Int32, PropertyGridEntry> savedRowDesc = new Dictionary<int, PropertyGridEntry>(this.rowDesc);
            this.rowDesc.Clear();

            dataGridView1.SuspendLayout();
            // save current view
            int topIndex = dataGridView1.FirstDisplayedScrollingRowIndex;
            int LeftIndex = dataGridView1.HorizontalScrollingOffset;
            int currentRow = 0;
            int currentColumn = 0;
            if (dataGridView1.CurrentCell != null)
            {
                currentRow = dataGridView1.CurrentCell.RowIndex;
                currentColumn = dataGridView1.CurrentCell.ColumnIndex;
            }

            if (topIndex == -1)
            {
                topIndex = 0;
            }

            // workaround required for correct display of cells with dropdowns. Clicking on row trashes deleteRow
            for (int n = 0; n < dataGridView1.Rows.Count; n++)
            {
                // Columns 2 and 3 may hold combo box cells; each is replaced by a fresh empty
                // combo box cell before the rows are rewritten.
                if (dataGridView1[2, n] is DataGridViewComboBoxCell)
                    dataGridView1[2, n] = new DataGridViewComboBoxCell();
                if (dataGridView1[3, n] is DataGridViewComboBoxCell)
                    dataGridView1[3, n] = new DataGridViewComboBoxCell();
            }

            foreach (PropertyGridEntry propValue in propValues)
            {
                // Reusing the old entry keeps its expanded sub-rows and cached lists; only the
                // pending flag is copied over from the freshly read entry.
                PropertyGridEntry oldEntry = FindRowEntry(savedRowDesc, propValue);
                if (oldEntry != null)
                {
                    oldEntry.isInEditMode = propValue.isInEditMode;
                    AddAndExpandRows(oldEntry, ref nNum, 0);
                }
                else
                {
                    AddAndExpandRows(propValue, ref nNum, 0);
                }   
            }
            // remove remaining rows
            for (int n = this.dataGridView1.Rows.Count; n > nNum; n--)
            {
                // nNum is the number of rows written; surplus rows are removed at that index
                // repeatedly. For example, 10 old rows and nNum 7 removes index 7 three times.
                this.dataGridView1.Rows.RemoveAt(nNum);
            }

            // restore highlight position
            if (currentRow+1 > dataGridView1.Rows.Count)
                currentRow = dataGridView1.Rows.Count - 1;

            dataGridView1.AutoResizeRows();
            dataGridView1.HorizontalScrollingOffset = LeftIndex;
            if (dataGridView1.CurrentCell != null)
            {
                dataGridView1.CurrentCell = dataGridView1[currentColumn, currentRow];
            }
            dataGridView1.ResumeLayout();

            // restore view
            // Sometime exceptions are thrown if the scroll bar is not visible.
            if (dataGridView1.Rows.Count <= topIndex)
                topIndex = dataGridView1.Rows.Count - 1;
            // The scroll index is clamped to the last row and set only when rows exist.
            if (dataGridView1.Rows.Count > 0)
                dataGridView1.FirstDisplayedScrollingRowIndex = topIndex;
        }

        public override void UpdateOnlineOfflineData(bool noDataRead, TwinCAT.Ads.TcAdsClient tcAdsClient)
        {
            lock (m_updateLock)
            {
                // If a refresh is already running the call returns at once, so timer ticks that
                // overlap a slow ADS pass are dropped rather than queued.
                if (m_bInUpdateOnlineOfflineData)
                    return;

                m_bInUpdateOnlineOfflineData = true;
            }
            int tickstart = Environment.TickCount;

            try
            {
                // ADS reads run on the calling thread; only the drawing is queued with BeginInvoke
                // onto the control's UI thread, and the flag is cleared in finally even though
                // drawing may not have happened yet.
                IList<PropertyGridEntry> propValues = ReadAndSortPropertyData(tcAdsClient, noDataRead);
                if (propValues != null)
                {
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate()
                    {
                        DrawPropertyData(propValues);
                    }));
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                m_bInUpdateOnlineOfflineData = false;
            }
        }

        public override void UpdateData(bool bSaveAndValidate)
        {
            // Saving with a live connection replaces the client with a new unconnected one, so the
            // next ConnectAds reconnects and recreates the reader and writer.
            if (bSaveAndValidate && adsClient.IsConnected)
            {
                adsClient.Dispose();
                adsClient = new TcAdsClient();
            }
            base.UpdateData(bSaveAndValidate);
        }

        private void ExtensionPP_Load(object sender, EventArgs e)
        {

        }

        #region Windows Registry Functions
        /// <summary>														
        /// registration function for controls.
        /// </summary>
        /// <param name="key">contains the HKEY_CLASSES_ROOT</param>
        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // The registration key arrives with a HKEY_CLASSES_ROOT\ prefix; it is stripped
            // because Registry.ClassesRoot.OpenSubKey expects a path relative to that root.
            StringBuilder k = new StringBuilder(key);
            k.Replace(@"HKEY_CLASSES_ROOT\", "");

            // open the CLSID\\{guid} key for write access
            RegistryKey regkey = Registry.ClassesRoot.OpenSubKey(k.ToString(), true);

            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 
            RegistryKey ctrl = regkey.CreateSubKey("Control");
            ctrl.Close();

            // next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = regkey.OpenSubKey("InprocServer32", true);
            // CodeBase records the assembly's location under InprocServer32 so COM can load it
            // from there.
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // finally close the main key
            regkey.Close();
        }

        /// <summary>
        /// unregistration function for controls.
        /// </summary>
        /// <param name="key">contains the HKEY_CLASSES_ROOT</param>
        [System.Runtime.InteropServices.ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Mirrors RegisterClass: strips the root prefix and removes the 'Control' subkey,
            // passing false so a missing key does not throw.
            StringBuilder k = new StringBuilder(key);
            k.Replace(@"HKEY_CLASSES_ROOT\", "");

            // open HKCR\CLSID\{guid} for write access
            RegistryKey regkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(k.ToString(), true);

            // delete the 'Control' key, but don't throw an exception if it does not exist
            regkey.DeleteSubKey("Control", false);

            regkey.OpenSubKey("InprocServer32", true);
            regkey.DeleteSubKey("CodeBase", false);

            // finally close the main key
            regkey.Close();
        }
        #endregion

        #region GUI and Task Functions

        private void ackNotificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Reached only when the menu item is enabled, which Init2 does for revisions above
                // 6; any exception, including no current cell, ends the handler silently.
                ConnectAds(adsClient);
                PropertyGridEntry pge = rowDesc[dataGridView1.CurrentCell.RowIndex];
                if (pge.GetTopLvlProperty().propValue is EventNotificationRequest)
                {
                    // Make a copy of the original request...
                    EventNotificationRequest orgRequest = ((EventNotificationRequest)(pge.GetTopLvlProperty().propValue));
                    // The request is copied through its stream data so that setting messageText
                    // does not change the entry still shown in the grid.
                    EventNotificationRequest req = new EventNotificationRequest();
                    req.SetStreamData(orgRequest.GetStreamData());
                    //...ask the user for some additional information...
                    Controls.EventNotificationAckMsgDialog dialog = new Controls.EventNotificationAckMsgDialog();
                    dialog.ackSourceTextBox.Text = "TwinCAT BACnet/IP " + XmlHelper.TrimObjectName(_ipTreeItem.Name);
                    // Cancelling the dialog returns before anything is written; on OK the edited
                    // source text becomes the request's message text.
                    dialog.ShowDialog();
                    if (dialog.DialogResult == DialogResult.OK)
                    {
                        req.messageText = dialog.ackSourceTextBox.Text;
                    }
                    else
                    {
                        return;
                    }

                    // ...and serialize/write the updated request. 
                    byte[] data = req.GetStreamData();
                    adsStream.Position = 0;
                    adsWriter.Write(data);
                    // The serialized request is written at offset 0 of the shared stream and sent
                    // with its exact length to the acknowledge-by-parameter group.
                    adsClient.Write(ADSIGRP_BACNET_NTFSINK_W_EVENTNTF_ACK_BY_PARAMETER, 0, adsStream, 0, data.Length);

                    // Re-evaluates the pending flag at once from the device, then disposes the
                    // connections that check opened and schedules a refresh.
                    pge.isInEditMode = IsEventNotificationAcked((EventNotificationRequest)(pge.propValue));
                    DisposeConnectionCache();
                    UpdateOnlineOfflineDataDeferred(true);
                }
            }
            catch (System.Exception)
            {
            }

        }

        private void deleteNotificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
            {
                return;
            }

            // The current grid row maps through rowDesc to its entry; GetTopLvlProperty climbs to
            // the notification entry, so a click on an expanded sub-row deletes the whole
            // notification.
            PropertyGridEntry pge = rowDesc[dataGridView1.CurrentCell.RowIndex];
            
            ConnectAds(adsClient);
            try
            {
                if (pge.GetTopLvlProperty().propValue is EventNotificationRequest)
                {
                    // Revision 6 deletes events by the sink index saved in propType during the
                    // last read; later revisions delete by sequenceId. COV entries are always
                    // deleted by index.
                    if (m_Rev == 6)
                    {
                        uint idx = uint.Parse(pge.GetTopLvlProperty().propType);
                        adsStream.Position = 0;
                        adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE, (int)idx, adsStream);
                    }
                    else
                    {
                        EventNotificationRequest req = (EventNotificationRequest)(pge.GetTopLvlProperty().propValue);
                        adsStream.Position = 0;
                        adsClient.Read(ADSIGRP_BACNET_NTFSINK_R_EVENTNTF_DELETE_BY_SEQUENCE, (int)req.sequenceId, adsStream);
                    }
                }
                else if (pge.GetTopLvlProperty().propValue is COVNotificationRequest)
                {
                    uint idx = uint.Parse(pge.GetTopLvlProperty().propType);
                    adsStream.Position = 0;
                    adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE, (int)idx, adsStream);
                }
            }
            catch (System.Exception)
            {
            }
            // A refresh is scheduled whether or not the delete succeeded, since exceptions are
            // swallowed above.
            UpdateOnlineOfflineDataDeferred(false);
        }

        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConnectAds(adsClient);
            // Uses the list from the last read; nothing is deleted if no read has completed yet.
            if (m_properties == null)
                return;
            foreach (PropertyGridEntry pge in m_properties)
            {
                try
                {
                    if (pge.GetTopLvlProperty().propValue is EventNotificationRequest)
                    {
                        uint idx = 0;
                        adsStream.Position = 0;
                        // For each event entry in m_properties one delete is sent for index 0, and
                        // likewise for each COV entry, so the number of deletes per kind equals
                        // the number of entries of that kind last read.
                        adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE, (int)idx, adsStream);
                    }
                    else if (pge.GetTopLvlProperty().propValue is COVNotificationRequest)
                    {
                        uint idx = 0;
                        adsStream.Position = 0;
                        adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE, (int)idx, adsStream);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            UpdateOnlineOfflineDataDeferred(false);
        }

        private void dataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click anywhere in the grid opens the context menu at the cursor,
                // converted to grid client coordinates.
                propViewCtx.Show(dataGridView1, dataGridView1.PointToClient(Cursor.Position));
            }
        }

        private void gotoObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ITcSmTreeItem object_item = null;

            try
            {
                PropertyGridEntry pge = rowDesc[dataGridView1.CurrentCell.RowIndex];
                if (pge.GetTopLvlProperty().propValue is EventNotificationRequest)
                {
                    EventNotificationRequest req = (EventNotificationRequest)(pge.GetTopLvlProperty().propValue);
                    // A fresh helper is initialised from this item's parent on every click instead
                    // of using the shared static one; the object is looked up by initiating device
                    // instance id and the event or monitored object identifier.
                    Extension.DeviceTreeItemHelper dev = new Extension.DeviceTreeItemHelper();
                    dev.Init(_ipTreeItem.Parent);
                    object_item = dev.GetObjectTreeItem(req.initiatingDeviceIdentifier.GetInstanceId(), req.eventObjectIdentifier);
                }
                else if (pge.GetTopLvlProperty().propValue is COVNotificationRequest)
                {
                    COVNotificationRequest req = (COVNotificationRequest)(pge.GetTopLvlProperty().propValue);
                    Extension.DeviceTreeItemHelper dev = new Extension.DeviceTreeItemHelper();
                    dev.Init(_ipTreeItem.Parent);
                    object_item = dev.GetObjectTreeItem(req.initiatingDeviceIdentifier.GetInstanceId(), req.monitoredObjectIdentifier);
                }
                if (object_item != null)
                {
                    // Builds the XML <SelectItem SelectPage="1">true</SelectItem> and hands it to
                    // the found object's tree item; nothing happens when no item is found.
                    XmlDocument doc = new XmlDocument();
                    XmlNode selectItem = doc.CreateElement("SelectItem");
                    selectItem.Attributes.Append(doc.CreateAttribute("SelectPage"));
                    selectItem.Attributes["SelectPage"].InnerText = "1";

                    selectItem.InnerXml = "true";
                    doc.AppendChild(selectItem);

                    object_item.ConsumeXml(doc.OuterXml);
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Column index -1 is the row header; only header cells of rows that have an entry in
            // rowDesc are custom painted.
            if ((e.ColumnIndex == -1) && (rowDesc.Count > e.RowIndex) && (e.RowIndex != -1))
            {
                if (rowDesc[e.RowIndex].Value is EventNotificationRequest)
                {
                    EventNotificationRequest notification = (EventNotificationRequest)(rowDesc[e.RowIndex].Value);
                    e.PaintBackground(e.ClipBounds, true);
                    // The type icon is drawn at x+20, chosen by notify type and indexed by
                    // toState; an event whose pending flag is false also gets the acknowledged
                    // icon at x+2.
                    if (notification.notifyType == BACnetNotifyType.alarm)
                        e.Graphics.DrawImage(alarmBitmaps[(int)notification.toState], e.CellBounds.X + 20, e.CellBounds.Y + 3);
                    else if (notification.notifyType == BACnetNotifyType.notify_event)
                        e.Graphics.DrawImage(eventBitmaps[(int)notification.toState], e.CellBounds.X + 20, e.CellBounds.Y + 3);
                    else
                        e.Graphics.DrawImage(ackBitmap, e.CellBounds.X + 20, e.CellBounds.Y + 3);
                    if (!rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode)
                    {
                        e.Graphics.DrawImage(ackedBitmap, e.CellBounds.X + 2, e.CellBounds.Y + 3);
                    }

                    // Marking the event as handled stops the grid's default header painting from
                    // drawing over the icons.
                    e.Handled = true;
                }
                if (rowDesc[e.RowIndex].Value is COVNotificationRequest)
                {
                    e.PaintBackground(e.ClipBounds, true);
                    e.Graphics.DrawImage(covBitmap, e.CellBounds.X + 20, e.CellBounds.Y + 3);
                    e.Handled = true;
                }
            }

        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Hides the base InitializeComponent with new and calls it first, then builds the grid
        /// with four columns of which columns 1 and 3 are hidden, the context menu with its items
        /// including the base class's auto-update item, and the surrounding group box; the
        /// acknowledge item starts disabled and only Init2 enables it.
        /// </summary>
        protected new void InitializeComponent()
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
            this.deleteNotificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ackNotificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.EventList.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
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
            this.dataGridView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseClick);
            this.dataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dataGridView1.Columns[1].Visible = false;
            this.dataGridView1.Columns[3].Visible = false;
            // 
            // Nr
            // 
            this.Nr.HeaderText = "Time";
            this.Nr.Name = "Nr";
            this.Nr.ReadOnly = true;
            this.Nr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Nr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Nr.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Nr.FillWeight = 200F;
            this.Nr.Width = 155;
            this.Nr.MinimumWidth = 155;
            // 
            // Time
            // 
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Time.FillWeight = 1F;
            // 
            // Source
            // 
            this.Source.HeaderText = "Notification";
            this.Source.Name = "Notification";
            this.Source.ReadOnly = true;
            this.Source.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Source.FillWeight = 700F;
            // 
            // Parameter
            // 
            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.ReadOnly = true;
            this.Parameter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Parameter.FillWeight = 1F;
            // 
            // propViewCtx
            // 
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(61, 4);
            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteNotificationToolStripMenuItem,
            this.ackNotificationToolStripMenuItem,
            this.gotoObjectToolStripMenuItem,
            this.deleteAllToolStripMenuItem,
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
            this.ackNotificationToolStripMenuItem.Enabled = false;
            // 
            // gotoObjectToolStripMenuItem
            // 
            this.gotoObjectToolStripMenuItem.Name = "gotoObjectToolStripMenuItem";
            this.gotoObjectToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.gotoObjectToolStripMenuItem.Text = "Goto Object";
            this.gotoObjectToolStripMenuItem.Click += new System.EventHandler(this.gotoObjectToolStripMenuItem_Click);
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
            this.EventList.Controls.Add(this.dataGridView1);
            this.EventList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EventList.Location = new System.Drawing.Point(10, 10);
            this.EventList.Name = "EventList";
            this.EventList.Padding = new System.Windows.Forms.Padding(8);
            this.EventList.Size = new System.Drawing.Size(760, 424);
            this.EventList.TabIndex = 1;
            this.EventList.TabStop = false;
            this.EventList.Text = "Notifications";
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
            // NotificationSinkOnlineView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EventList);
            this.Name = "NotificationSinkOnlineView";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(780, 444);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.EventList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
