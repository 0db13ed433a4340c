/*
 * Property page for a TwinCAT tree item that edits BACnet BBMD settings and shows the broadcast
 * and foreign device tables. ProduceXml reads the item's XML and splits the hex parameter
 * TcIoBACnetBBMDSettings into a BBMDSettings header and the BDT entries that follow it, then fills
 * the controls. ConsumeXml rebuilds that parameter from the controls and writes it back to the
 * item. The tab control picks the table source. Tab 0 is the initial BDT stored in the XML, tab 1
 * is the BDT read from the device over ADS index group 0x8000000E, and tab 2 is the FDT read from
 * 0x8000000D and is read-only. The updating flag is shared by ProduceXml and ConsumeXml, so
 * control values set while loading do not get written straight back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BACnetDefinitions;
using BACnetExtensionCtrl.ExtentionHelper;
using Microsoft.Win32;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// COM identity under which the page is registered, so it can be created as an ActiveX control
    /// through RegisterClass.
    /// </summary>
    [ComVisible(true), Guid("F46A70C7-2086-455b-AEF6-A4D4B1CF1F81"),
     ProgId("BACnetDeviceSettings.BBMDSettingsPP")]
    public class BACnetDeviceBBMD : BACnetDataGridBase, ITcSmExtensionPP3
    {
        /// <summary>
        /// Working copy of the tree item's XML; it is reloaded from the item before every read or
        /// write, so it never holds edits made elsewhere for long.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Own AMS net id as a 64-bit number, read in Init2 and turned into a net id string each
        /// time an ADS connection is opened.
        /// </summary>
        private ulong netId;
        /// <summary>
        /// Port passed to every ADS Connect call in this class.
        /// </summary>
        private ushort adsPort = 65535;
        /// <summary>
        /// One buffer shared by online reads and writes; each user sets Position to 0 before
        /// filling or reading it.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200);
        private AdsBinaryReader adsReader;
        private AdsBinaryWriter adsWriter;
        private TcAdsClient adsClient = new TcAdsClient();
        private AmsNetId deviceNetId;

        /// <summary>
        /// Model behind tabs 0 and 1; an entry's index here must equal its grid propId, because
        /// UpdateGridData writes back by that id.
        /// </summary>
        private List<BDTEntry> bdtEntries = new List<BDTEntry>();
        /// <summary>
        /// Filled only from the device by ReadOnlineFdtEntries and never written back anywhere.
        /// </summary>
        private List<FDTEntry> fdtEntries = new List<FDTEntry>();

        /// <summary>
        /// Re-entry guard: while ProduceXml sets control values, their change handlers call
        /// ConsumeXml, which returns at once instead of saving half-loaded values.
        /// </summary>
        private bool updating = false;

        public BACnetDeviceBBMD()
        {
            InitializeComponent();
        }

        #region ITcSmExtensionPP3 Members

        public string Caption
        {
            get { return "BBMD"; }
        }

        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension,
                          bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // Host interfaces are stored in base-class fields; ConsumeXml, ProduceXml and the tab
            // handler all work through _ipTreeItem.
            _ipTreeItem = ipItem;
            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;

            var xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml(xmlStr);

            // Reads the net id before any ADS access, because the online read and write methods
            // connect with it.
            netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

            Init(ipSysMan, ipItem, ipExtension);
            // Handlers are hooked only now, so the designer's initial values (for example ttl
            // 1200) never trigger ConsumeXml before a tree item exists.
            InitChangeHandler();
        }

        private void RemoveGroupBoxes()
        {
            if (Controls.Contains(groupBox1))
                this.Controls.Remove(groupBox1);
            if (Controls.Contains(groupBox2))
                this.Controls.Remove(groupBox2);
        }

        private void AddGroupBoxes()
        {
            if (!Controls.Contains(groupBox1))
                Controls.Add(groupBox1);
            if (!Controls.Contains(groupBox2))
                Controls.Add(groupBox2);
        }

        /// <summary>
        /// Saving hides the group boxes. Loading shows them again and refreshes every control and
        /// the active table from the XML.
        /// </summary>
        public void UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate)
                this.RemoveGroupBoxes();
            else
                this.AddGroupBoxes();
            if (!bSaveAndValidate)
                ProduceXml();
        }

        /// <summary>
        /// Deactivation hides the settings boxes. Activation restores them and reloads the page
        /// from the item's XML.
        /// </summary>
        public void SetActivate(bool newActivateState)
        {
            if (!newActivateState)
            {
                this.RemoveGroupBoxes();
            }
            else
            {
                this.AddGroupBoxes();
            }
            if (newActivateState)
                ProduceXml();
        }

        #endregion

        //Read current BDT entries from bbmd
        private void ReadOnlineBdtEntries()
        {
            try
            {
                // Connects lazily on first use and keeps the connection afterwards. The reader is
                // created together with the connection and stays bound to the shared adsStream.
                if (!adsClient.IsConnected)
                {
                    var netIdStr = ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId);
                    deviceNetId = new AmsNetId(netIdStr);
                    adsClient.Connect(deviceNetId, adsPort);
                    adsClient.Timeout = Const.AdsTimeOut;
                    adsReader = new AdsBinaryReader(adsStream);
                }
                if (adsClient.IsConnected)
                {
                    try
                    {
                        adsStream.Position = 0;
                        // Read returns the number of bytes delivered; exactly that many are taken
                        // and deserialized into BDT records.
                        var len = adsClient.Read(0x8000000E, 0, adsStream);
                        var BdtBytes = adsReader.ReadBytes(len);

                        bdtEntries.Clear();
                        bdtEntries.AddRange(Deserializer<BDTEntry>.RawDeserializeArray(BdtBytes));
                    }
                    catch (Exception)
                    {
                        // A failed read or deserialize leaves an empty table instead of stale
                        // entries. A failed connect falls to the outer catch and keeps the
                        // previous list.
                        bdtEntries.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //Read current FDT entries from bbmd
        private void ReadOnlineFdtEntries()
        {
            try
            {
                // Same lazy connect as ReadOnlineBdtEntries; both share the client, so whichever
                // runs first opens the connection.
                if (!adsClient.IsConnected)
                {
                    var netIdStr = ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId);
                    deviceNetId = new AmsNetId(netIdStr);
                    adsClient.Connect(deviceNetId, adsPort);
                    adsClient.Timeout = Const.AdsTimeOut;
                    adsReader = new AdsBinaryReader(adsStream);
                }
                if (adsClient.IsConnected)
                {
                    try
                    {
                        adsStream.Position = 0;
                        // Same pattern as the BDT read, but against the FDT index group; any
                        // failure inside clears the FDT list.
                        var len = adsClient.Read(0x8000000D, 0, adsStream);
                        var FdtBytes = adsReader.ReadBytes(len);

                        fdtEntries.Clear();
                        fdtEntries.AddRange(Deserializer<FDTEntry>.RawDeserializeArray(FdtBytes));
                    }
                    catch (Exception)
                    {
                        fdtEntries.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void InitTableEntries()
        {
            // Rebuilds the grid model from scratch for the selected tab; ids count up from 0, so
            // three entries get ids 0, 1 and 2.
            m_properties.Clear();
            uint entryCnt = 0;
            if (BbmdTabControl.SelectedIndex == 0 || BbmdTabControl.SelectedIndex == 1)
            {
                // add Bdt entries
                foreach (var item in bdtEntries)
                {
                    var entry = new PropertyGridEntry(entryCnt.ToString(), entryCnt, "BDTEntry");
                    entry.eDesc = new PropEntryDesc("BdtEntry", "",
                                                    BACnetDataTypes.DataTypeBDTEntry);
                    entry.propValue = item;
                    AddGridSubItemData(entry, 0, entry.propValue);
                    m_properties.Add(entry);
                    entryCnt++;
                }
            }
            else
            {
                // add Fdt entries
                foreach (var item in fdtEntries)
                {
                    var entry = new PropertyGridEntry(entryCnt.ToString(), entryCnt, "FDTEntry");
                    entry.eDesc = new PropEntryDesc("FDTEntry", "",
                                                    BACnetDataTypes.DataTypeFDTEntry);
                    entry.propValue = item;
                    AddGridSubItemData(entry, 0, entry.propValue);
                    m_properties.Add(entry);
                    entryCnt++;
                }
            }
            // On the FDT tab every entry is flagged write-protected after creation, so the grid
            // cannot edit it.
            if (BbmdTabControl.SelectedIndex == 2)
            {
                // Everything fdt is read only
                foreach (var item in m_properties)
                {
                    item.eDesc.isWriteProt = true;
                }
            }
        }

        public override void UpdateOnlineOfflineData(bool noDataRead)
        {
            int rowNr = 0;

            // Clears rows and rowDesc together, so that a grid row index and its rowDesc slot keep
            // describing the same entry after the redraw.
            dataGridView1.SuspendLayout();
            dataGridView1.Rows.Clear();
            rowDesc.Clear();

            foreach (var item in m_properties)
            {
                AddAndExpandRows(item, ref rowNr, 0);
            }

            dataGridView1.AutoResizeRows();
            dataGridView1.ResumeLayout();
        }

        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
            // Edits arrive on a sub-row; the top-level entry carries the whole record. Its propId
            // is used as the index into bdtEntries before the change is committed.
            var topLvlProp = gridEntry.GetTopLvlProperty();
            bdtEntries[(int) topLvlProp.propId] = (BDTEntry) topLvlProp.propValue;
            AddGridSubItemData(topLvlProp, 0, topLvlProp.propValue);
            CommitData();
        }

        /// <summary>
        /// Tab 0 persists into the project XML. The online tabs push the table to the device, then
        /// reload the controls and re-read the device table so the grid shows what the device now
        /// holds.
        /// </summary>
        private void CommitData()
        {
            if (BbmdTabControl.SelectedIndex == 0)
            {
                ConsumeXml();
                UpdateOnlineOfflineData(true);
            }
            else
            {
                WriteOnlineBdt();
                ProduceXml();
                UpdateOnlineOfflineData(false);
            }
        }

        //Write current BDT entries to bbmd
        protected void WriteOnlineBdt()
        {
            try
            {
                if (!adsClient.IsConnected)
                {
                    var netIdStr = ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId);
                    deviceNetId = new AmsNetId(netIdStr);
                    adsClient.Connect(deviceNetId, adsPort);
                    adsClient.Timeout = Const.AdsTimeOut;
                }
                if (adsClient.IsConnected)
                {
                    try
                    {
                        // The writer is recreated for each write over the shared stream, which is
                        // rewound before serializing.
                        adsWriter = new AdsBinaryWriter(adsStream);

                        adsStream.Position = 0;

                        // Entries are copied into the unaligned record layout before being sent,
                        // and udpPort is cast to ushort. The device receives the whole table in
                        // one write to the same index group the read uses.
                        BDTEntryNoAlign[] list = new BDTEntryNoAlign[bdtEntries.Count];
                        for (int i = 0; i < bdtEntries.Count; i++)
                        {
                            list[i] = new BDTEntryNoAlign();
                            list[i].ipAddr = bdtEntries[i].ipAddr;
                            list[i].mask = bdtEntries[i].mask;
                            list[i].udpPort = (ushort) bdtEntries[i].udpPort;
                        }
                        var bytearray = Deserializer<BDTEntryNoAlign>.RawSerializeArray(list);
                        adsWriter.Write(bytearray);

                        adsClient.Write(0x8000000E, 0, adsStream, 0, bytearray.Length);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void UpdateOfflineBDT(XmlDocument doc)
        {
            // The hex parameter is a BBMDSettings header followed by BDT records. Cropping at
            // Marshal.SizeOf of the header leaves just the records, matching the merge in
            // ConsumeXml.
            var bbmdArray = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings");
            var bdtArray = ArrayHelper.CropArray(bbmdArray, Marshal.SizeOf(typeof(BBMDSettings)));
            bdtEntries = new List<BDTEntry>(Deserializer<BDTEntry>.RawDeserializeArray(bdtArray));
        }

        //Merge configuration done via property pages into xml document and initialize reload
        private void ConsumeXml()
        {
            // Skips saving while ProduceXml is pushing values into the controls.
            if (updating)
                return;

            if (_ipTreeItem != null)
            {
                updating = true;
                // The XML is re-read before writing, so other parameters of the item come from its
                // current state.
                var xmlStr = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlStr);

                // Builds the header from the controls. ttl and udpPort must parse as 0..65535;
                // on empty or out-of-range text nothing is saved.
                var bbmdSettings = new BBMDSettings();
                bbmdSettings.useBBMD = useBBMDBox.Checked;
                bbmdSettings.registerRemote = remoteRegisterBox.Checked;
                bbmdSettings.allowForeignDevices = allowForDeviceBox.Checked;
                bbmdSettings.bdTableSize = (uint) bdTableSizeBox.Value;
                bbmdSettings.fdTableSize = (uint) fdtSizeBox.Value;
                bbmdSettings.remoteBBMDIp = (uint) ipBox.GetIpValue();
                ushort ttl, udpPort;
                if (!ushort.TryParse(ttlBox.Text, out ttl) || !ushort.TryParse(udpPortBox.Text, out udpPort))
                {
                    // The guard must be reset before the early return, or every later save and
                    // load would be skipped.
                    updating = false;
                    return;
                }
                bbmdSettings.ttl = ttl;
                bbmdSettings.udpPort = udpPort;
                var settingsBytes = Deserializer<BBMDSettings>.RawSerialize(bbmdSettings);

                // Only tab 0 saves the edited list. On the online tabs the records already stored
                // after the header are kept, so viewing or editing the device table never
                // overwrites the initial BDT.
                var bdtBytes = BbmdTabControl.SelectedIndex == 0
                    ? Deserializer<BDTEntry>.RawSerializeArray(bdtEntries.ToArray())
                    : ArrayHelper.CropArray(XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings"),
                                            Marshal.SizeOf(typeof(BBMDSettings)));

                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetBBMDSettings",
                                                ArrayHelper.MergeArray(settingsBytes, bdtBytes));

                // Pushes the modified document back into the tree item; this is the point where
                // the change takes effect in the project.
                XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);

                updating = false;
            }
        }

        private void ProduceXml()
        {
            if (updating)
                return;

            if (_ipTreeItem != null)
            {
                updating = true;
                var xmlStr = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlStr);

                var bbmdSettingsStr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings");

                // The header size from Marshal.SizeOf is the split point: the head holds the
                // settings, and the rest is the BDT that UpdateOfflineBDT later reads again.
                var bdtHeadSize = ArrayHelper.GetArrayHead(bbmdSettingsStr, Marshal.SizeOf(typeof(BBMDSettings)));
                var bdtArrSize = ArrayHelper.CropArray(bbmdSettingsStr, Marshal.SizeOf(typeof(BBMDSettings)));

                var bbmdSettings = Deserializer<BBMDSettings>.RawDeserialize(bdtHeadSize);

                // Each assignment may raise a change handler, and updating keeps those from
                // saving. ttl and udpPort are ushort, so their text always parses back in
                // ConsumeXml.
                useBBMDBox.Checked = bbmdSettings.useBBMD;
                remoteRegisterBox.Checked = bbmdSettings.registerRemote;
                allowForDeviceBox.Checked = bbmdSettings.allowForeignDevices;
                bdTableSizeBox.Value = bbmdSettings.bdTableSize;
                fdtSizeBox.Value = bbmdSettings.fdTableSize;
                ipBox.SetIpValue((int) bbmdSettings.remoteBBMDIp);
                ttlBox.Text = bbmdSettings.ttl.ToString();
                udpPortBox.Text = bbmdSettings.udpPort.ToString();

                // Refreshes the table of the current tab as part of every load, which also means a
                // device read on the online tabs.
                UpdateActiveBBMDTable(doc);

                updating = false;
            }
        }

        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }

        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            // The registry path comes with its hive prefix; it is stripped because the key is
            // opened relative to ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // The Control subkey marks the class as a control. CodeBase under InprocServer32
            // records where the assembly is loaded from.
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            k.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Undoes RegisterClass by removing the Control subkey; the false argument means a
            // missing key throws no exception.
            StringBuilder sb = new StringBuilder(key);

            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            k.DeleteSubKey("Control", false);
            k.OpenSubKey("InprocServer32", true);
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }

        private void useBBMDBox_CheckedChanged(object sender, EventArgs e)
        {
            // Enabling BBMD enables the table size and foreign device options. The FD table size
            // opens only if foreign devices are also allowed; disabling locks all three.
            if (useBBMDBox.Checked)
            {
                bdTableSizeBox.Enabled = true;
                allowForDeviceBox.Enabled = true;
                if (allowForDeviceBox.Checked)
                    fdtSizeBox.Enabled = true;
            }
            else
            {
                bdTableSizeBox.Enabled = false;
                allowForDeviceBox.Enabled = false;
                fdtSizeBox.Enabled = false;
            }
            // Every checkbox, text and number handler ends by saving, so each edit is written to
            // the XML at once unless updating is set.
            ConsumeXml();
        }

        private void allowForDeviceBox_CheckedChanged(object sender, EventArgs e)
        {
            if (allowForDeviceBox.Checked)
                fdtSizeBox.Enabled = true;
            else
                fdtSizeBox.Enabled = false;
            ConsumeXml();
        }

        private void remoteRegisterBox_CheckedChanged(object sender, EventArgs e)
        {
            // The remote BBMD address, port and ttl are editable only while remote registration is
            // enabled.
            if (remoteRegisterBox.Checked)
            {
                ipBox.Enabled = true;
                udpPortBox.Enabled = true;
                ttlBox.Enabled = true;
            }
            else
            {
                ipBox.Enabled = false;
                udpPortBox.Enabled = false;
                ttlBox.Enabled = false;
            }
            ConsumeXml();
        }

        private void udpPortBox_TextChanged(object sender, EventArgs e)
        {
            // Fires on every keystroke. Partial or out-of-range text fails the ushort parse in
            // ConsumeXml, so nothing is saved until the text is valid.
            ConsumeXml();
        }

        private void ttlBox_TextChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }

        private void ipBox_TextChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }

        private void twoHopBox_CheckedChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }

        private void fdtSizeBox_ValueChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }

        private void bdTableSizeBox_ValueChanged(object sender, EventArgs e)
        {
            ConsumeXml();
        }

        private void BACnetDeviceBBMD_Resize(object sender, EventArgs e)
        {
            // Keeps the table area tracking the page size. At the designer size 603x466 the group
            // box becomes 578x316 and the tab control 568x294, 10 px narrower and 22 px shorter
            // than the box.
            broadDistTable.Size = new Size(this.Size.Width - 25, this.Size.Height - 150);
            broadDistTable.Update();
            BbmdTabControl.Size = new Size(this.Size.Width - 35, this.Size.Height - 172);
            BbmdTabControl.Update();
        }

        private void UpdateEntryIds()
        {
            // Renumbers entries 0..n-1 in list order. If entry 1 of 0, 1, 2 is removed, the former
            // entry 2 becomes id 1, keeping propId equal to its index in bdtEntries.
            uint cntEntry = 0;
            foreach (var item in m_properties)
            {
                item.propId = cntEntry;
                item.propName = "Entry_" + cntEntry;
                cntEntry++;
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
                return;
            // rowDesc maps a grid row back to its entry; the top-level entry's value identifies
            // the record to drop.
            var gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
            // List.Remove drops the first record that compares equal to the selected value.
            bdtEntries.Remove((BDTEntry) gridEntry.GetTopLvlProperty().propValue);
            foreach (var item in m_properties)
            {
                if (gridEntry.GetTopLvlProperty().propId == item.propId)
                {
                    m_properties.Remove(item);
                    break;
                }
            }
            UpdateEntryIds();
            // Commits the shortened table to the XML or the device, depending on the tab, before
            // redrawing.
            CommitData();
            UpdateOnlineOfflineData(true);
        }

        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The new entry has address 0, an all-ones mask and port 0xbac0, which is 47808, the
            // same value the UDP port box starts with.
            var bdtEntry = new BDTEntry();
            bdtEntry.ipAddr.Ip = 0;
            bdtEntry.mask.Ip = 0xffffffff;
            bdtEntry.udpPort = 0xbac0;

            bdtEntries.Add(bdtEntry);

            uint cnt = 0;

            // Id 0 is only temporary; UpdateEntryIds renumbers it to the last index, which is
            // where bdtEntries.Add put the record.
            var entry = new PropertyGridEntry(cnt.ToString(), cnt, "BDTEntry");
            entry.eDesc = new PropEntryDesc("BdtEntry", "",
                                            BACnetDataTypes.DataTypeBDTEntry);
            entry.propValue = bdtEntry;
            AddGridSubItemData(entry, 0, entry.propValue);
            m_properties.Add(entry);

            UpdateEntryIds();
            // Stores the entry at its index and commits it, so an added entry is saved or sent at
            // once.
            UpdateGridData(entry);
            UpdateOnlineOfflineData(true);
        }

        protected virtual void dataGridView1_CellMouseClickBBMD(object sender, DataGridViewCellMouseEventArgs e)
        {
            // On the online tabs, right clicks are not passed to the base cell handler; left
            // clicks always are.
            if (e.Button != MouseButtons.Right || BbmdTabControl.SelectedIndex == 0)
                dataGridView1_CellMouseClick(sender, e);
        }

        private void dataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The add/remove menu opens only on the two BDT tabs, so the FDT tab offers no
                // edit actions.
                if (BbmdTabControl.SelectedIndex == 0 || BbmdTabControl.SelectedIndex == 1)
                {
                    propViewCtx.Show(broadDistTable, broadDistTable.PointToClient(Cursor.Position));
                }
            }
        }

        private void BbmdTabControl_TabIndexChanged(object sender, EventArgs e)
        {
            // Before Init2 has run, _ipTreeItem is null and the resulting exception is swallowed
            // here, as are XML load errors.
            try
            {
                var xmlStr = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlStr);
                UpdateActiveBBMDTable(doc);
            }
            catch (Exception)
            {
            }
        }

        private void UpdateActiveBBMDTable(XmlDocument doc)
        {
            // The single grid is moved into the selected tab page; adding it to a new Controls
            // collection takes it out of its old parent.
            switch (BbmdTabControl.SelectedIndex)
            {
                case 0:// Initial BDT
                    initialBDTTab.Controls.Add(dataGridView1);
                    UpdateOfflineBDT(doc);
                    break;
                case 1:// Online BDT
                    onlineBDT.Controls.Add(dataGridView1);
                    ReadOnlineBdtEntries();
                    break;
                case 2:// Online FDT
                    onlineFDT.Controls.Add(dataGridView1);
                    ReadOnlineFdtEntries();
                    break;
            }
            // Whatever the source, the grid model is then rebuilt, renumbered and redrawn.
            InitTableEntries();
            UpdateEntryIds();
            UpdateOnlineOfflineData(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitChangeHandler()
        {
            // Subscribes every settings control to its save handler. Init2 calls this after the
            // first XML load.
            this.fdtSizeBox.ValueChanged += fdtSizeBox_ValueChanged;
            this.bdTableSizeBox.ValueChanged += bdTableSizeBox_ValueChanged;
            this.allowForDeviceBox.CheckedChanged += allowForDeviceBox_CheckedChanged;
            this.remoteRegisterBox.CheckedChanged += remoteRegisterBox_CheckedChanged;
            this.ipBox.TextChanged += ipBox_TextChanged;
            this.useBBMDBox.CheckedChanged += useBBMDBox_CheckedChanged;
            this.ttlBox.TextChanged += ttlBox_TextChanged;
            this.udpPortBox.TextChanged += udpPortBox_TextChanged;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            base.InitializeComponent();

            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.bdTableSizeBox = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.fdtSizeBox = new System.Windows.Forms.NumericUpDown();
            this.allowForDeviceBox = new System.Windows.Forms.CheckBox();
            this.useBBMDBox = new System.Windows.Forms.CheckBox();
            this.broadDistTable = new System.Windows.Forms.GroupBox();
            this.BbmdTabControl = new System.Windows.Forms.TabControl();
            this.initialBDTTab = new System.Windows.Forms.TabPage();
            this.onlineBDT = new System.Windows.Forms.TabPage();
            this.onlineFDT = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.remoteRegisterBox = new System.Windows.Forms.CheckBox();
            this.ttlBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.udpPortBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ipBox = new BACnetExtensionCtrl.IpTextBox();

            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.propViewCtx = new System.Windows.Forms.ContextMenuStrip(this.components);


            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.bdTableSizeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.fdtSizeBox)).BeginInit();
            this.Resize += BACnetDeviceBBMD_Resize;
            ((System.ComponentModel.ISupportInitialize) (this.dataGridView1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();

            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.broadDistTable.Location = new System.Drawing.Point(13, 147);
            this.broadDistTable.Name = "broadDistTable";
            this.broadDistTable.Size = new System.Drawing.Size(574, 303);
            this.broadDistTable.TabIndex = 1;
            this.broadDistTable.TabStop = false;
            this.broadDistTable.Text = "BBMD Table Configuration";

            // 
            // groupBox1
            //  
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.bdTableSizeBox);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.fdtSizeBox);
            this.groupBox1.Controls.Add(this.allowForDeviceBox);
            this.groupBox1.Controls.Add(this.useBBMDBox);
            this.groupBox1.Location = new System.Drawing.Point(13, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(271, 126);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "BACnet Broadcast Management Device Settings";

            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "BD Table Size";

            // 
            // bdTableSizeBox
            // 
            this.bdTableSizeBox.Enabled = false;
            this.bdTableSizeBox.Location = new System.Drawing.Point(145, 46);
            this.bdTableSizeBox.Name = "bdTableSizeBox";
            this.bdTableSizeBox.Size = new System.Drawing.Size(66, 20);
            this.bdTableSizeBox.TabIndex = 8;
            this.bdTableSizeBox.Value = new decimal(new int[]
                                                        {
                                                            16,
                                                            0,
                                                            0,
                                                            0
                                                        });
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 75);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Foreign device registration";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Enable BBMD";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "FD Table Size";
            // 
            // fdtSizeBox
            // 
            this.fdtSizeBox.Enabled = false;
            this.fdtSizeBox.Location = new System.Drawing.Point(145, 97);
            this.fdtSizeBox.Name = "fdtSizeBox";
            this.fdtSizeBox.Size = new System.Drawing.Size(66, 20);
            this.fdtSizeBox.TabIndex = 2;
            this.fdtSizeBox.Value = new decimal(new int[]
                                                    {
                                                        16,
                                                        0,
                                                        0,
                                                        0
                                                    });
            // 
            // allowForDeviceBox
            // 
            this.allowForDeviceBox.AutoSize = true;
            this.allowForDeviceBox.Checked = true;
            this.allowForDeviceBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.allowForDeviceBox.Enabled = false;
            this.allowForDeviceBox.Location = new System.Drawing.Point(145, 74);
            this.allowForDeviceBox.Name = "allowForDeviceBox";
            this.allowForDeviceBox.Size = new System.Drawing.Size(51, 17);
            this.allowForDeviceBox.TabIndex = 1;
            this.allowForDeviceBox.Text = "Allow";
            this.allowForDeviceBox.UseVisualStyleBackColor = true;
            // 
            // useBBMDBox
            // 
            this.useBBMDBox.AutoSize = true;
            this.useBBMDBox.Location = new System.Drawing.Point(145, 22);
            this.useBBMDBox.Name = "useBBMDBox";
            this.useBBMDBox.Size = new System.Drawing.Size(59, 17);
            this.useBBMDBox.TabIndex = 0;
            this.useBBMDBox.Text = "Enable";
            this.useBBMDBox.UseVisualStyleBackColor = true;

            // 
            // BbmdTabControl
            // 
            this.BbmdTabControl.Controls.Add(this.initialBDTTab);
            this.BbmdTabControl.Controls.Add(this.onlineBDT);
            this.BbmdTabControl.Controls.Add(this.onlineFDT);
            this.BbmdTabControl.Location = new System.Drawing.Point(5, 17);
            this.BbmdTabControl.Name = "BbmdTabControl";
            this.BbmdTabControl.SelectedIndex = 0;
            this.BbmdTabControl.Size = new System.Drawing.Size(574, 303);
            this.BbmdTabControl.TabIndex = 10;
            this.BbmdTabControl.SelectedIndexChanged += BbmdTabControl_TabIndexChanged;
            // 
            // initialBDTTab
            // 
            this.initialBDTTab.Location = new System.Drawing.Point(4, 22);
            this.initialBDTTab.Name = "initialBDTTab";
            this.initialBDTTab.Padding = new System.Windows.Forms.Padding(3);
            this.initialBDTTab.Size = new System.Drawing.Size(192, 74);
            this.initialBDTTab.TabIndex = 0;
            this.initialBDTTab.Text = "Initial BDT";
            this.initialBDTTab.UseVisualStyleBackColor = true;
            // 
            // onlineBDT
            // 
            this.onlineBDT.Location = new System.Drawing.Point(4, 22);
            this.onlineBDT.Name = "onlineBDT";
            this.onlineBDT.Padding = new System.Windows.Forms.Padding(3);
            this.onlineBDT.Size = new System.Drawing.Size(192, 74);
            this.onlineBDT.TabIndex = 1;
            this.onlineBDT.Text = "Online BDT";
            this.onlineBDT.UseVisualStyleBackColor = true;
            // 
            // onlineFDT
            // 
            this.onlineFDT.Location = new System.Drawing.Point(4, 22);
            this.onlineFDT.Name = "onlineFDT";
            this.onlineFDT.Padding = new System.Windows.Forms.Padding(3);
            this.onlineFDT.Size = new System.Drawing.Size(192, 74);
            this.onlineFDT.TabIndex = 2;
            this.onlineFDT.Text = "Online FDT";
            this.onlineFDT.UseVisualStyleBackColor = true;

            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.remoteRegisterBox);
            this.groupBox2.Controls.Add(this.ttlBox);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.udpPortBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.ipBox);
            this.groupBox2.Location = new System.Drawing.Point(299, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(297, 125);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Registration as Foreign Device";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(103, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Remote Registration";
            // 
            // remoteRegisterBox
            // 
            this.remoteRegisterBox.AutoSize = true;
            this.remoteRegisterBox.Location = new System.Drawing.Point(116, 20);
            this.remoteRegisterBox.Name = "remoteRegisterBox";
            this.remoteRegisterBox.Size = new System.Drawing.Size(59, 17);
            this.remoteRegisterBox.TabIndex = 8;
            this.remoteRegisterBox.Text = "Enable";
            this.remoteRegisterBox.UseVisualStyleBackColor = true;
            // 
            // ttlBox
            // 
            this.ttlBox.Enabled = false;
            this.ttlBox.Location = new System.Drawing.Point(116, 95);
            this.ttlBox.Name = "ttlBox";
            this.ttlBox.Size = new System.Drawing.Size(56, 20);
            this.ttlBox.TabIndex = 6;
            this.ttlBox.Text = "1200";
            this.ttlBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 99);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Time to Live (sec)";
            // 
            // udpPortBox
            // 
            this.udpPortBox.Enabled = false;
            this.udpPortBox.Location = new System.Drawing.Point(116, 70);
            this.udpPortBox.Name = "udpPortBox";
            this.udpPortBox.Size = new System.Drawing.Size(56, 20);
            this.udpPortBox.TabIndex = 4;
            this.udpPortBox.Text = "47808";
            this.udpPortBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "UDP Port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Remote BBMD IP";
            // 
            // ipBox
            // 
            this.ipBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ipBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipBox.Enabled = false;
            this.ipBox.Location = new System.Drawing.Point(116, 42);
            this.ipBox.Name = "ipBox";
            this.ipBox.Size = new System.Drawing.Size(167, 23);
            this.ipBox.TabIndex = 1;

            this.Nr.HeaderText = "Entry Nr";
            this.Nr.Name = "Entry Nr";
            this.Nr.ReadOnly = true;
            this.Nr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Nr.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Source.FillWeight = 300F;
            this.Nr.Width = 100;

            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.FillWeight = 1F;

            this.Source.HeaderText = "Distribution Entry";
            this.Source.Name = "Distribution Entry";
            this.Source.ReadOnly = true;
            this.Source.FillWeight = 700F;
            this.Nr.MinimumWidth = 100;

            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.ReadOnly = true;
            this.Parameter.FillWeight = 1F;

            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.addToolStripMenuItem,
                this.removeToolStripMenuItem
            });
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(171, 48);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.addToolStripMenuItem.Text = "Add Entry";
            this.addToolStripMenuItem.Click += addToolStripMenuItem_Click;
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += removeToolStripMenuItem_Click;

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
            {
                this.Nr,
                this.Time,
                this.Source,
                this.Parameter
            });
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(8, 21);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(744, 395);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick +=
                new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClickBBMD);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CurrentCellDirtyStateChanged +=
                new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
            this.dataGridView1.MouseClick += dataGridView1_MouseClick;
            this.dataGridView1.Columns[1].Visible = false;
            this.dataGridView1.Columns[3].Visible = false;
            this.dataGridView1.RowHeadersVisible = false;
            // 
            // This
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;

            this.initialBDTTab.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.groupBox2);
            this.broadDistTable.Controls.Add(this.BbmdTabControl);
            this.Controls.Add(this.broadDistTable);
            this.Controls.Add(this.groupBox1);
            this.Name = "BACnetDeviceBBMD";
            this.Size = new System.Drawing.Size(603, 466);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.bdTableSizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.fdtSizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.dataGridView1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private DataGridViewTextBoxColumn Nr;
        private DataGridViewTextBoxColumn Time;
        private DataGridViewTextBoxColumn Source;
        private DataGridViewTextBoxColumn Parameter;
        private GroupBox groupBox1;
        private CheckBox allowForDeviceBox;
        private CheckBox useBBMDBox;
        private Label label1;
        private NumericUpDown fdtSizeBox;
        private GroupBox groupBox2;
        private Label label2;
        private IpTextBox ipBox;
        private CheckBox remoteRegisterBox;
        private TextBox ttlBox;
        private Label label4;
        private TextBox udpPortBox;
        private Label label3;
        private Label label5;
        private Label label8;
        private Label label6;
        private Label label7;
        private NumericUpDown bdTableSizeBox;
        /// <summary>
        /// Its SelectedIndex decides the table source, the save path in CommitData and which grid
        /// actions are allowed.
        /// </summary>
        private TabControl BbmdTabControl;
        private TabPage initialBDTTab;
        private TabPage onlineBDT;
        private TabPage onlineFDT;
        private GroupBox broadDistTable;
    }
}
