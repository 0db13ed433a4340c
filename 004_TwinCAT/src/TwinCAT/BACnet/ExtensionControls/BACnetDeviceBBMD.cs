/*
 * Property page that edits a BACnet device's BBMD settings and broadcast distribution table. It
 * stores them in the tree item's XML parameter TcIoBACnetBBMDSettings as one hex blob: a
 * BBMDSettings struct followed by raw BDTEntry records. ProduceXml splits that blob into the
 * settings controls and, through UpdateActiveBBMDTable, fills bdtEntries or fdtEntries for the
 * selected tab, while ConsumeXml rebuilds the blob from the controls and writes it back. The first
 * tab edits the stored table; the second reads and writes the device's BDT through ADS index group
 * 0x8000000E, and the third reads its FDT from 0x8000000D. Lists become grid entries in
 * InitTableEntries, are renumbered by UpdateEntryIds so propId equals the list index, and are
 * redrawn by a posted DrawBBMDData.
 */
#pragma warning disable 1591

namespace TwinCAT.BACnet.ExtensionControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.Win32;
    using TCatSysManagerLib;
    using TwinCAT.Ads;
    using TwinCAT.BACnet.BACnetDefinitions;

    /// <summary>
    /// Property page for the BBMD settings of a BACnet device
    /// </summary>
    [ComVisible(true)]
    [Guid("F46A70C7-2086-455b-AEF6-A4D4B1CF1F81")]
    [ProgId("BACnetDeviceSettings.BBMDSettingsPP")]
    public class BACnetDeviceBBMD : BACnetDataGridBase, ITcSmExtensionPP3
    {
        /// <summary>
        /// Raw AMS net ID read from the item's XML in Init2; GetAdjustedNetId combines it with the
        /// target's net ID whenever a connection has to be opened.
        /// </summary>
        private ulong netId;
        /// <summary>
        /// ADS port used for every connection this page opens.
        /// </summary>
        private ushort adsPort = 65535;
        /// <summary>
        /// One buffer shared by the online reads and the BDT write; each of them rewinds Position
        /// to 0 before using it.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200000);
        private AdsBinaryReader adsReader;
        private AdsBinaryWriter adsWriter;
        private AmsNetId deviceNetId;

        /// <summary>
        /// Shared document: Init2, ConsumeXml, ProduceXml and the tab-change handler each reload it
        /// from the tree item before reading, so it carries no state between calls.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Set while ConsumeXml or ProduceXml runs. ProduceXml's control assignments fire the
        /// change handlers, and this flag makes their ConsumeXml calls return at once instead of
        /// writing half-loaded values back.
        /// </summary>
        private bool updating = false;

        /// <summary>
        /// Rows of the BDT shown on tabs 0 and 1; index i must match the grid entry whose propId is
        /// i, which UpdateEntryIds maintains and UpdateGridData relies on.
        /// </summary>
        private List<BDTEntry> bdtEntries = new List<BDTEntry>();
        /// <summary>
        /// FDT rows read from the device for tab 2; nothing here writes them back.
        /// </summary>
        private List<FDTEntry> fdtEntries = new List<FDTEntry>();

        public BACnetDeviceBBMD()
            : base()
        {
            // This call is required by the Windows Form Designer.
            this.InitializeComponent();
        }

        #region ITcSmExtensionPP3 Members

        /// <summary>
        /// Caption
        /// </summary>
        public string Caption
        {
            get { return "BBMD"; }
        }

        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        /// <summary>
        /// Stores the system manager objects in the base fields, loads the item's XML once to read
        /// the net ID, and attaches the change handlers only at the end.
        /// </summary>
        public new void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipTreeItem = ipItem;
            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;
            string xmlInitData = ipItem.ProduceXml(true);
            doc.LoadXml(xmlInitData);
            netId = ExtensionHelper.XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
            Init(ipSysMan, ipItem, ipExtension);
            InitChangeHandler();
        }

        private void RemoveGroupBoxes()
        {
        }
        private void AddGroupBoxes()
        {
        }

        /// <summary>
        /// Updates the data in the control
        /// </summary>
        /// <param name="bSaveAndValidate">true if saved and validated</param>
        public void UpdateData(bool bSaveAndValidate)
        {
            if(bSaveAndValidate)
              RemoveGroupBoxes();
            else 
              AddGroupBoxes();

            if (!bSaveAndValidate)   //Do ProduceXml to read entries from the XML
                ProduceXml();

            
            base.UpdateData(bSaveAndValidate);
        }

        /// <summary>
        /// Sets the activate state
        /// </summary>
        /// <param name="newActivateState">new state</param>
        public void SetActivate(bool newActivateState)
        {
            if(!newActivateState)
                RemoveGroupBoxes();
            else 
                AddGroupBoxes();

            if (newActivateState)   //Do ProduceXml to read entries from the XML
                ProduceXml();

            
            base.SetActivate(newActivateState);
        }
        #endregion


        #region Online Data

        /// <summary>
        /// Read and update all online BDT Entries
        /// </summary>
        void ReadOnlineBdtEntries()
        {
            // Connection errors land in the outer catch and leave bdtEntries as it was; read or
            // decode errors land in the inner catch and empty the list.
            try
            {
                if (adsClient.IsConnected == false)
                {
                    // Connects lazily: the adjusted net ID, timeout and reader are set up only
                    // when no connection exists yet.
                    deviceNetId = ExtensionHelper.AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                    adsClient.Connect(deviceNetId, adsPort);
                    adsClient.Timeout = BACnetDefinitions.Const.AdsTimeOut;
                    adsReader = new AdsBinaryReader(adsStream);
                }
                if (adsClient.IsConnected)
                {
                    try
                    {
                        adsStream.Position = 0;
                        // Reads the whole BDT from index group 0x8000000E, offset 0; bytesRead is
                        // the byte count, and RawDeserializeArray cuts those bytes into BDTEntry
                        // records.
                        int bytesRead = adsClient.Read(0x8000000E, 0x00000000, adsStream);
                        byte[] readData = this.adsReader.ReadBytes(bytesRead);
                        bdtEntries.Clear();
                        bdtEntries.AddRange(ExtensionHelper.Deserializer<BDTEntry>.RawDeserializeArray(readData));
                    }
                    catch (Exception)
                    {
                        bdtEntries.Clear();
                    }
                }    
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same flow as ReadOnlineBdtEntries, but for the FDT at index group 0x8000000D, filling
        /// fdtEntries.
        /// </summary>
        void ReadOnlineFdtEntries()
        {
            try
            {
                if (adsClient.IsConnected == false)
                {
                    deviceNetId = ExtensionHelper.AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                    adsClient.Connect(deviceNetId, adsPort);
                    adsClient.Timeout = BACnetDefinitions.Const.AdsTimeOut;
                    adsReader = new AdsBinaryReader(adsStream);
                }
                if (adsClient.IsConnected)
                {
                    try
                    {
                        adsStream.Position = 0;
                        int bytesRead = adsClient.Read(0x8000000D, 0x00000000, adsStream);
                        byte[] readData = this.adsReader.ReadBytes(bytesRead);
                        fdtEntries.Clear();
                        fdtEntries.AddRange(ExtensionHelper.Deserializer<FDTEntry>.RawDeserializeArray(readData));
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

        /// <summary>
        /// Rebuilds m_properties from the list that belongs to the selected tab, numbering entries
        /// in list order so propId equals the list index; three BDT entries get ids 0, 1 and 2.
        /// </summary>
        void InitTableEntries()
        {
            m_properties.Clear();
            uint entryId = 0;
            
            if (BbmdTabControl.SelectedIndex == 0 || BbmdTabControl.SelectedIndex == 1) //Initial Table or Online BDT
            {
                foreach(BDTEntry b in bdtEntries)
                {
                    PropertyGridEntry newEntry = new PropertyGridEntry(entryId.ToString(), entryId, "BDTEntry", null);
                    newEntry.eDesc = new PropEntryDesc("BdtEntry", "", BACnetDataTypes.DataTypeBDTEntry, BACnetPropertyIdentifier.All);
                    newEntry.propValue = b;
                    AddGridSubItemData(newEntry, 0, newEntry.propValue);
                    m_properties.Add(newEntry);
                    entryId++; 
                }
            }
            else    //Online FDT
            {
                foreach(FDTEntry f in fdtEntries)
                {
                    PropertyGridEntry newEntry = new PropertyGridEntry(entryId.ToString(), entryId, "FDTEntry", null);
                    newEntry.eDesc = new PropEntryDesc("FDTEntry", "", BACnetDataTypes.DataTypeFDTEntry, BACnetPropertyIdentifier.All);
                    newEntry.propValue = f;
                    AddGridSubItemData(newEntry, 0, newEntry.propValue);
                    m_properties.Add(newEntry);
                    entryId++; 
                }
            }
            
            // The online FDT is view-only, so every entry on tab 2 is marked write-protected.
            if(BbmdTabControl.SelectedIndex == 2)
                foreach (PropertyGridEntry p in m_properties)
                  p.eDesc.isWriteProt = true;            

        }

        /// <summary>
        /// Clears the grid and rowDesc, then re-adds rows for each entry in m_properties, passing
        /// one row counter by reference through all AddAndExpandRows calls.
        /// </summary>
        void DrawBBMDData()
        {
            try
            {
                // Skips the redraw while the base flag says one is already running.
                if (m_bInUpdateOnlineOfflineData)
                    return;
                m_bInUpdateOnlineOfflineData = true;
                int row = 0;

                dataGridView1.SuspendLayout();

                dataGridView1.Rows.Clear();
                rowDesc.Clear();

                foreach (PropertyGridEntry desc in m_properties)
                {
                    AddAndExpandRows(desc, ref row, 0);
                }
                dataGridView1.AutoResizeRows();
                dataGridView1.ResumeLayout();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_bInUpdateOnlineOfflineData = false;
            }
        }

        /// <summary>
        /// Update online or offline. Should be called after every write action
        /// </summary>
        public override void UpdateOnlineOfflineData(bool noDataRead, TcAdsClient tcAdsClient)
        {
            // Both parameters are ignored. The redraw is posted with BeginInvoke, so it runs on
            // the control's thread after the current handler returns, once the caller has finished
            // rebuilding m_properties.
            this.BeginInvoke(new MethodInvoker(delegate
            {
                    DrawBBMDData();
            }));
        }

        /// <summary>
        /// Called after a grid edit. It copies the edited top-level value back into bdtEntries at
        /// propId, which must equal the list index, refreshes that entry's sub-rows and commits;
        /// the cast expects a BDT entry.
        /// </summary>
        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
            //Get the upper parent structure of this substructure
            PropertyGridEntry topParent = gridEntry.GetTopLvlProperty();
            bdtEntries[(int)topParent.propId] = (BDTEntry)topParent.propValue;
            AddGridSubItemData(topParent, 0, topParent.propValue);
            CommitData();
        }

        /// <summary>
        /// Tab 0 writes the table into the item's XML. The online tabs instead write the BDT to the
        /// device and then reload the page; on tab 1 that re-reads the table from the device, so
        /// the grid shows what was stored there.
        /// </summary>
        private void CommitData()
        {
            if (BbmdTabControl.SelectedIndex == 0)
            {
                ConsumeXml();
                UpdateOnlineOfflineDataDeferred(true);
                return;
            }
            else 
            {
                WriteOnlineBdt();
                ProduceXml();
                UpdateOnlineOfflineDataDeferred(false);
            }
        }

        /// <summary>
        /// Converts each BDTEntry to BDTEntryNoAlign, serializes the array and writes b.Length
        /// bytes from the start of adsStream to index group 0x8000000E, so an empty list writes
        /// zero bytes. Errors are swallowed.
        /// </summary>
        protected void WriteOnlineBdt()
        {
            try
            {
                if (adsClient.IsConnected == false)
                {
                    deviceNetId = ExtensionHelper.AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                    adsClient.Connect(deviceNetId, adsPort);
                    adsClient.Timeout = BACnetDefinitions.Const.AdsTimeOut;
                }
                if (adsClient.IsConnected)
                {
                    try
                    {
                        adsWriter = new AdsBinaryWriter(adsStream);
                        adsStream.Position = 0;
                        BDTEntryNoAlign[] bdt = new BDTEntryNoAlign[bdtEntries.Count];
                        for(int i = 0; i < bdtEntries.Count; i++)
                        {
                            bdt[i] = new BDTEntryNoAlign();
                            bdt[i].ipAddr = bdtEntries[i].ipAddr;
                            bdt[i].mask = bdtEntries[i].mask;
                            // The unchecked cast keeps only the low 16 bits of the port, so for
                            // example 70000 becomes 4464.
                            bdt[i].udpPort = (ushort)bdtEntries[i].udpPort;
                        }
                        byte[] b = ExtensionHelper.Deserializer<BDTEntryNoAlign>.RawSerializeArray(bdt);
                        this.adsWriter.Write(b);
                        adsClient.Write(0x8000000E, 0x00000000, adsStream, 0, b.Length);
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

        /// <summary>
        /// Reads the stored table. The hex blob's first Marshal.SizeOf(BBMDSettings) bytes are the
        /// settings; the bytes after them are decoded as BDTEntry records into a new list.
        /// </summary>
        private void UpdateOfflineBDT(XmlDocument doc)
        {
            byte[] data = ExtensionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings");
            byte[] b = ExtensionHelper.ArrayHelper.CropArray(data, Marshal.SizeOf(typeof(BBMDSettings)));
            bdtEntries = new List<BDTEntry>(ExtensionHelper.Deserializer<BDTEntry>.RawDeserializeArray(b));
        }
        #endregion

        #region XML Handling

        /// <summary>
        /// Writes the page back into the item. It reloads the current XML, builds a BBMDSettings
        /// from the controls, and stores the settings bytes followed by the table bytes in
        /// TcIoBACnetBBMDSettings.
        /// </summary>
        private void ConsumeXml()
        {
            // Returns at once while another XML transfer is running, for example when ProduceXml's
            // control updates fire the change handlers.
            if (updating)
                return;
            if (_ipTreeItem != null)
            {
                updating = true;
                string xmlData = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlData);
                BBMDSettings settings;
                settings = new BBMDSettings();
                settings.useBBMD = useBBMDBox.Checked;
                settings.registerRemote = remoteRegisterBox.Checked;
                settings.allowForeignDevices = allowForDeviceBox.Checked;
                settings.bdTableSize = (uint)bdTableSizeBox.Value;
                settings.fdTableSize = (uint)fdtSizeBox.Value;

                settings.remoteBBMDIp = (uint)ipBox.GetIpValue();
                try{
                  // TTL text that does not parse as UInt16, such as empty text, letters or 70000,
                  // falls back to 1200.
                  settings.ttl = UInt16.Parse(ttlBox.Text);
                }catch(Exception){settings.ttl = 1200;}
                try{
                  // Same rule for the port, falling back to 47808.
                  settings.udpPort = UInt16.Parse(udpPortBox.Text);
                }catch(Exception){settings.udpPort = 47808;}

                byte[] settingsData = ExtensionHelper.Deserializer<BBMDSettings>.RawSerialize(settings);
                // Only tab 0 replaces the stored table with bdtEntries. On the online tabs that
                // list holds device data, so the stored table bytes are copied back unchanged.
                byte[] tableData = BbmdTabControl.SelectedIndex == 0
                    ? ExtensionHelper.Deserializer<BDTEntry>.RawSerializeArray(bdtEntries.ToArray())
                    : ExtensionHelper.ArrayHelper.CropArray(ExtensionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings"),
                                                            Marshal.SizeOf(typeof(BBMDSettings)));

                ExtensionHelper.XmlHelper.WriteParameterHexData(doc, "TcIoBACnetBBMDSettings", 
                    ExtensionHelper.ArrayHelper.MergeArray(new byte[][] { settingsData, tableData}));
                ExtensionHelper.XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
                updating = false;
            }
        }

        /// <summary>
        /// Loads the item's XML into the page. The head of the hex blob becomes BBMDSettings and
        /// fills the controls, then UpdateActiveBBMDTable refreshes the grid for the selected tab.
        /// </summary>
        private void ProduceXml()
        {
            if (updating)
                return;
            if (_ipTreeItem != null)
            {
                // Set before filling the controls, because each assignment below can fire a change
                // handler that calls ConsumeXml.
                updating = true;
                string xmlData = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmlData);

                byte[] data = ExtensionHelper.XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings");
                byte[] a = ExtensionHelper.ArrayHelper.GetArrayHead(data, Marshal.SizeOf(typeof(BBMDSettings)));
                byte[] b = ExtensionHelper.ArrayHelper.CropArray(data, Marshal.SizeOf(typeof(BBMDSettings)));
                BBMDSettings settings = ExtensionHelper.Deserializer<BBMDSettings>.RawDeserialize(a);

                useBBMDBox.Checked = settings.useBBMD;
                remoteRegisterBox.Checked = settings.registerRemote;
                allowForDeviceBox.Checked = settings.allowForeignDevices;
                bdTableSizeBox.Value = settings.bdTableSize;
                fdtSizeBox.Value = settings.fdTableSize;

                // The int cast here and the uint cast in ConsumeXml keep the same 32 bits, so
                // 0xFFFFFFFF becomes -1 here and 0xFFFFFFFF again when saved.
                ipBox.SetIpValue((int)settings.remoteBBMDIp);
                ttlBox.Text = settings.ttl.ToString();
                udpPortBox.Text = settings.udpPort.ToString();

                UpdateActiveBBMDTable(doc);

                updating = false;
            }
        }
        #endregion

        
        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }

        #region Registry Handling
        /// <summary>
        /// Registry function. Gets called if registered via Registry Tool. Adds the Control subkey and the CodeBase value.
        /// </summary>
        /// <param name="key">key to TwinCAT tree item in the registry</param>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip HKCR from key 
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the key (subkey of HKCR) as writeable 
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Add required subkeys 
            RegistryKey extkey = rk.CreateSubKey("Control");
            extkey.Close();

            // OpenSubKey returns null for an absent key, so this relies on the class key and its
            // InprocServer32 subkey existing when the function runs.
            RegistryKey pack = rk.OpenSubKey("InprocServer32", true);
            pack.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            pack.Close();
            rk.Close();
        }

        /// <summary>
        /// Registry function. Gets called if registered via Registry Tool. Removes the two registry subkeys.
        /// </summary>
        /// <param name="key">key to TwinCAT tree item in the registry</param>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            //
            // Built the sub key of the extension 
            // by stripping of the HKEY_CLASSEES_ROOT 
            // 
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the key (subkey of HKCR) as writeable 
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            //
            // delete required subkeys 
            //
            rk.DeleteSubKey("Control", false);

            RegistryKey pack = rk.OpenSubKey("InprocServer32", true);
            rk.DeleteSubKey("CodeBase", false);
            rk.Close();
        }
        #endregion


        /// <summary>
        /// The BD size box and the Allow box are editable only with BBMD on. The FD size also needs
        /// Allow checked, so it stays disabled when BBMD is on but Allow is off. The change is
        /// saved at once.
        /// </summary>
        private void useBBMDBox_CheckedChanged(object sender, EventArgs e)
        {
          if(useBBMDBox.Checked)
          {
            bdTableSizeBox.Enabled = true;
            allowForDeviceBox.Enabled = true;
            if(allowForDeviceBox.Checked)
                fdtSizeBox.Enabled = true;
          }
          else
          {
            bdTableSizeBox.Enabled = false;
            allowForDeviceBox.Enabled = false;
            fdtSizeBox.Enabled = false;      
          }
          ConsumeXml();
        }

        private void allowForDeviceBox_CheckedChanged(object sender, EventArgs e)
        {
          if(allowForDeviceBox.Checked)
            fdtSizeBox.Enabled = true;
          else
            fdtSizeBox.Enabled = false;      
          ConsumeXml();
        }

        /// <summary>
        /// The remote BBMD address, port and TTL are editable only while remote registration is on.
        /// ConsumeXml still saves their values when it is off.
        /// </summary>
        private void remoteRegisterBox_CheckedChanged(object sender, EventArgs e)
        {
          if(remoteRegisterBox.Checked)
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

        /// <summary>
        /// These text and value handlers just save the page through ConsumeXml.
        /// </summary>
        private void udpPortBox_TextChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Sizes follow the control. At the default 603 x 466 the group box becomes 578 x 316 and
        /// the tab control 568 x 294, 10 px narrower and 22 px shorter than its group box.
        /// </summary>
        private void BACnetDeviceBBMD_Resize(object sender, EventArgs e)
        {
            broadDistTable.Size = new Size(this.Size.Width - 25, this.Size.Height - 150);
            broadDistTable.Update();
            BbmdTabControl.Size = new Size(this.Size.Width - 35, this.Size.Height - 172);
            BbmdTabControl.Update();
        }

        /// <summary>
        /// Renumbers entries 0..n-1 in list order as Entry_0, Entry_1 and so on. After removing the
        /// middle one of three entries, ids 0 and 2 become 0 and 1, keeping propId equal to the
        /// bdtEntries index.
        /// </summary>
        void UpdateEntryIds()
        {
            uint entryId = 0;
            foreach (PropertyGridEntry p in m_properties)
            {
                p.propId = entryId;
                p.propName = "Entry_" + entryId.ToString();
                entryId++;
            }
        }

        /// <summary>
        /// Removes the entry under the current cell from both bdtEntries and m_properties, then
        /// renumbers, commits and redraws.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(dataGridView1.CurrentCell == null)
                return;

            PropertyGridEntry rowParent = rowDesc[dataGridView1.CurrentCell.RowIndex];
            // List.Remove drops the first element equal to this value; with duplicate entries the
            // resulting list content is the same either way.
            bdtEntries.Remove((BDTEntry)rowParent.GetTopLvlProperty().propValue);
            
            foreach(PropertyGridEntry p in m_properties)
                if(rowParent.GetTopLvlProperty().propId == p.propId)
                {
                    // Stops before the next iteration, since continuing a foreach after removing
                    // from its list throws.
                    m_properties.Remove(p);
                    break;
                }

            UpdateEntryIds();
            CommitData();
            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Appends a BDT entry with address 0, mask 0xFFFFFFFF and port 47808, grows the BD table
        /// size if needed, then commits through UpdateGridData.
        /// </summary>
        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BDTEntry newBDTEntry;
            newBDTEntry = new BDTEntry();
            newBDTEntry.ipAddr.Ip = 0x0;
            newBDTEntry.mask.Ip = 0xFFFFFFFF;
            newBDTEntry.udpPort = 47808;
            bdtEntries.Add(newBDTEntry);

            uint entryId = 0;
            // Id 0 is temporary: UpdateEntryIds gives the new entry the last index, which
            // UpdateGridData then uses to address bdtEntries.
            PropertyGridEntry newEntry = new PropertyGridEntry(entryId.ToString(), entryId, "BDTEntry", null);
            newEntry.eDesc = new PropEntryDesc("BdtEntry", "", BACnetDataTypes.DataTypeBDTEntry, BACnetPropertyIdentifier.All);
            newEntry.propValue = newBDTEntry;
            AddGridSubItemData(newEntry, 0, newEntry.propValue);
            m_properties.Add(newEntry);

            // With a size of 16, adding a 17th entry raises the box to 17; that change fires
            // bdTableSizeBox_ValueChanged and so ConsumeXml.
            if (m_properties.Count > bdTableSizeBox.Value) 
              bdTableSizeBox.Value = (decimal)m_properties.Count;

            UpdateEntryIds();
            UpdateGridData(newEntry);
            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Right-clicks reach the base cell handler only on tab 0; other buttons are always passed
        /// on.
        /// </summary>
        protected virtual void dataGridView1_CellMouseClickBBMD(object sender, DataGridViewCellMouseEventArgs e)
        {
            if(e.Button != MouseButtons.Right || BbmdTabControl.SelectedIndex == 0)
                dataGridView1_CellMouseClick(sender, e);
        }

        /// <summary>
        /// Opens the context menu only on the two BDT tabs, at the cursor position converted to
        /// broadDistTable coordinates.
        /// </summary>
        private void dataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Right)
              if(BbmdTabControl.SelectedIndex == 0 || BbmdTabControl.SelectedIndex == 1)
                propViewCtx.Show(broadDistTable, broadDistTable.PointToClient(Cursor.Position));
        }

        /// <summary>
        /// Bound to SelectedIndexChanged. It reloads the XML and refreshes the grid for the new
        /// tab, and any exception is swallowed.
        /// </summary>
        private void BbmdTabControl_TabIndexChanged(object sender, EventArgs e)
        {
            try
            {
              string xmlData = _ipTreeItem.ProduceXml(true);
              doc.LoadXml(xmlData);
              UpdateActiveBBMDTable(doc);
            }
            catch(Exception){}
        }

        /// <summary>
        /// Moves the single dataGridView1 into the selected tab page; adding a control to a new
        /// parent removes it from the old one. It then loads that tab's list from the XML or the
        /// device, and rebuilds, renumbers and redraws.
        /// </summary>
        private void UpdateActiveBBMDTable(XmlDocument doc)
        {
          switch (BbmdTabControl.SelectedIndex)
          {
            case 0:
              initialBDTTab.Controls.Add(dataGridView1);
              UpdateOfflineBDT(doc);
              break;
            case 1:
              onlineBDT.Controls.Add(dataGridView1);
              ReadOnlineBdtEntries();
              break;
            case 2:
              onlineFDT.Controls.Add(dataGridView1);
              ReadOnlineFdtEntries();
              break;
          }
          InitTableEntries();
          UpdateEntryIds();
          UpdateOnlineOfflineData(false);
        }

        /// <summary>
        /// Duplicates are judged by the text BACnetTypeToString produces, so two entries that
        /// render identically count as equal.
        /// </summary>
        bool EntryIsAlreadyInList(PropertyGridEntry newEntry)
        {
            foreach (PropertyGridEntry p in m_properties)
                if (p.eDesc.BACnetTypeToString(p.propValue, 0, null) == newEntry.eDesc.BACnetTypeToString(newEntry.propValue, 0, null))
                    return true;
            return false;
        }

        /// <summary>
        /// Imports one BDT entry per non-blank line, skipping lines whose text matches an existing
        /// entry; each new entry is committed as soon as it is added.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "BDT Textfile (*.txt)|*.txt";
            if(ofd.ShowDialog() != DialogResult.OK)
                return;
            uint importFailure = 0;
            string failureString = "";
            try
            {
                StreamReader reader = new StreamReader(ofd.FileName);
                while (!reader.EndOfStream)
                {
                    // importFailure counts every line read, blank ones included, so the error
                    // message names the 1-based number of the failing line and failureString holds
                    // its text.
                    importFailure++;
                    failureString = reader.ReadLine();
                    if (failureString.Trim().Length > 0)
                    {
                      BDTEntry newBDTEntry = (BDTEntry)ExtensionHelper.StructParser.StringToStruct(typeof(BDTEntry), failureString, new BDTEntry());
                      uint entryId = 0;
                      PropertyGridEntry newEntry = new PropertyGridEntry(entryId.ToString(), entryId, "BDTEntry", null);
                      newEntry.eDesc = new PropEntryDesc("BdtEntry", "", BACnetDataTypes.DataTypeBDTEntry, BACnetPropertyIdentifier.All);
                      newEntry.propValue = newBDTEntry;
                      if (!EntryIsAlreadyInList(newEntry))
                      {
                          bdtEntries.Add(newBDTEntry);
                          AddGridSubItemData(newEntry, 0, newEntry.propValue);
                          m_properties.Add(newEntry);
                          UpdateEntryIds();
                          UpdateGridData(newEntry);

                      }
                      // For example, importing 20 new entries into a size of 16 leaves the size
                      // box at 20.
                      if (m_properties.Count > bdTableSizeBox.Value)
                        bdTableSizeBox.Value = (decimal)m_properties.Count;
                    }
                }
                reader.Close();
            }
            catch (Exception)
            {
                // Entries imported before the failing line stay in the table and are already
                // committed.
                MessageBox.Show("Error importing at line " + importFailure.ToString() + ": '" + failureString + "'", "Error importing BDTable");
            }
            UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Writes each grid entry's BACnetTypeToString text on its own line, the same text
        /// EntryIsAlreadyInList compares during import.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.Filter = "BDT Textfile (*.txt)|*.txt";
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                StreamWriter writer = new StreamWriter(ofd.FileName);
                foreach (PropertyGridEntry p in m_properties)
                {
                    writer.WriteLine(p.eDesc.BACnetTypeToString(p.propValue, 0, null));
                }
                writer.Close();
            }
            catch (Exception){}
        }

        #region Designer6 Stuff

        // Overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from Init2 after the XML has been read, so the defaults assigned in
        /// InitializeComponent never trigger ConsumeXml.
        /// </summary>
        private void InitChangeHandler()
        {
            this.fdtSizeBox.ValueChanged += new System.EventHandler(this.fdtSizeBox_ValueChanged);
            this.bdTableSizeBox.ValueChanged += new System.EventHandler(this.bdTableSizeBox_ValueChanged);
            this.allowForDeviceBox.CheckedChanged += new System.EventHandler(this.allowForDeviceBox_CheckedChanged);
            this.remoteRegisterBox.CheckedChanged += new System.EventHandler(this.remoteRegisterBox_CheckedChanged);
            this.ipBox.TextChanged += new System.EventHandler(this.ipBox_TextChanged);
            this.useBBMDBox.CheckedChanged += new System.EventHandler(this.useBBMDBox_CheckedChanged);
            this.ttlBox.TextChanged += new System.EventHandler(this.ttlBox_TextChanged);
            this.udpPortBox.TextChanged += new System.EventHandler(this.udpPortBox_TextChanged);
            
        }

        #region Component Designer generated code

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
            this.ipBox = new TwinCAT.BACnet.ExtensionControls.IpTextBox();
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
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bdTableSizeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fdtSizeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();

            // Add resize Eventhandler
            this.Resize += new System.EventHandler(this.BACnetDeviceBBMD_Resize);

            // broadDistTable
            this.broadDistTable.Location = new System.Drawing.Point(13, 147);
            this.broadDistTable.Name = "broadDistTable";
            this.broadDistTable.Size = new System.Drawing.Size(574, 303);
            this.broadDistTable.TabIndex = 1;
            this.broadDistTable.TabStop = false;
            this.broadDistTable.Text = "BBMD Table Configuration";
            
            // groupBox1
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

            //label7
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "BD Table Size";
            // bdTableSizeBox
            this.bdTableSizeBox.Enabled = false;
            this.bdTableSizeBox.Location = new System.Drawing.Point(145, 46);
            this.bdTableSizeBox.Name = "bdTableSizeBox";
            this.bdTableSizeBox.Size = new System.Drawing.Size(66, 20);
            this.bdTableSizeBox.TabIndex = 8;
            this.bdTableSizeBox.Value = new decimal(new int[] {16,0,0,0});
            // label8
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 75);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Foreign device registration";
            // label6
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Enable BBMD";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "FD Table Size";
            // fdtSizeBox
            this.fdtSizeBox.Enabled = false;
            this.fdtSizeBox.Location = new System.Drawing.Point(145, 97);
            this.fdtSizeBox.Name = "fdtSizeBox";
            this.fdtSizeBox.Size = new System.Drawing.Size(66, 20);
            this.fdtSizeBox.TabIndex = 2;
            this.fdtSizeBox.Value = new decimal(new int[] { 16, 0, 0, 0 });
            // allowForDeviceBox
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
            // useBBMDBox
            this.useBBMDBox.AutoSize = true;
            this.useBBMDBox.Location = new System.Drawing.Point(145, 22);
            this.useBBMDBox.Name = "useBBMDBox";
            this.useBBMDBox.Size = new System.Drawing.Size(59, 17);
            this.useBBMDBox.TabIndex = 0;
            this.useBBMDBox.Text = "Enable";
            this.useBBMDBox.UseVisualStyleBackColor = true;

            //BbmdTabControl
            this.BbmdTabControl.Controls.Add(this.initialBDTTab);
            this.BbmdTabControl.Controls.Add(this.onlineBDT);
            this.BbmdTabControl.Controls.Add(this.onlineFDT);
            this.BbmdTabControl.Location = new System.Drawing.Point(5, 17);
            this.BbmdTabControl.Name = "BbmdTabControl";
            this.BbmdTabControl.SelectedIndex = 0;
            this.BbmdTabControl.Size = new System.Drawing.Size(574, 303);
            this.BbmdTabControl.TabIndex = 10;
            this.BbmdTabControl.SelectedIndexChanged += new System.EventHandler(this.BbmdTabControl_TabIndexChanged);
            // initialBDTTab
            this.initialBDTTab.Location = new System.Drawing.Point(4, 22);
            this.initialBDTTab.Name = "initialBDTTab";
            this.initialBDTTab.Padding = new System.Windows.Forms.Padding(3);
            this.initialBDTTab.Size = new System.Drawing.Size(192, 74);
            this.initialBDTTab.TabIndex = 0;
            this.initialBDTTab.Text = "Initial BDT";
            this.initialBDTTab.UseVisualStyleBackColor = true;
            // onlineBDT
            this.onlineBDT.Location = new System.Drawing.Point(4, 22);
            this.onlineBDT.Name = "onlineBDT";
            this.onlineBDT.Padding = new System.Windows.Forms.Padding(3);
            this.onlineBDT.Size = new System.Drawing.Size(192, 74);
            this.onlineBDT.TabIndex = 1;
            this.onlineBDT.Text = "Online BDT";
            this.onlineBDT.UseVisualStyleBackColor = true;
            // onlineFDT
            this.onlineFDT.Location = new System.Drawing.Point(4, 22);
            this.onlineFDT.Name = "onlineFDT";
            this.onlineFDT.Padding = new System.Windows.Forms.Padding(3);
            this.onlineFDT.Size = new System.Drawing.Size(192, 74);
            this.onlineFDT.TabIndex = 2;
            this.onlineFDT.Text = "Online FDT";
            this.onlineFDT.UseVisualStyleBackColor = true;
            
            // dataGridView1
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill; 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Nr,
            this.Time,
            this.Source,
            this.Parameter});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(8, 21);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(744, 395);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClickBBMD);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
            this.dataGridView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseClick);

            this.dataGridView1.Columns[1].Visible = false;
            this.dataGridView1.Columns[3].Visible = false;
            this.dataGridView1.RowHeadersVisible = false;

            this.Source.FillWeight = 300F;
            this.Nr.Width = 100;

            // Nr
            this.Nr.HeaderText = "Entry Nr";
            this.Nr.Name = "Entry Nr";
            this.Nr.ReadOnly = true;
            this.Nr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Nr.Resizable = DataGridViewTriState.False;

            // Time
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.FillWeight = 1F;

            // Source
            this.Source.HeaderText = "Distribution Entry";
            this.Source.Name = "Distribution Entry";
            this.Source.ReadOnly = true;
            this.Source.FillWeight = 700F;

            this.Nr.MinimumWidth = 100;

            // Parameter
            this.Parameter.HeaderText = "Parameter";
            this.Parameter.Name = "Parameter";
            this.Parameter.ReadOnly = true;
            this.Parameter.FillWeight = 1F;

            // propViewCtx
            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.importToolStripMenuItem});
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(171, 48);
                // addToolStripMenuItem
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.addToolStripMenuItem.Text = "Add Entry";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
                // removeToolStripMenuItem
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
                // exportToolStripMenuItem
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.exportToolStripMenuItem.Text = "Export Table";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
                // importToolStripMenuItem
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.importToolStripMenuItem.Text = "Import Table";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);

            
            // groupBox2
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
            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(103, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Remote Registration";
            // remoteRegisterBox
            this.remoteRegisterBox.AutoSize = true;
            this.remoteRegisterBox.Location = new System.Drawing.Point(116, 20);
            this.remoteRegisterBox.Name = "remoteRegisterBox";
            this.remoteRegisterBox.Size = new System.Drawing.Size(59, 17);
            this.remoteRegisterBox.TabIndex = 8;
            this.remoteRegisterBox.Text = "Enable";
            this.remoteRegisterBox.UseVisualStyleBackColor = true;
            // ttlBox
            this.ttlBox.Enabled = false;
            this.ttlBox.Location = new System.Drawing.Point(116, 95);
            this.ttlBox.Name = "ttlBox";
            this.ttlBox.Size = new System.Drawing.Size(56, 20);
            this.ttlBox.TabIndex = 6;
            this.ttlBox.Text = "1200";
            this.ttlBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 99);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Time to Live (sec)";
            // udpPortBox
            this.udpPortBox.Enabled = false;
            this.udpPortBox.Location = new System.Drawing.Point(116, 70);
            this.udpPortBox.Name = "udpPortBox";
            this.udpPortBox.Size = new System.Drawing.Size(56, 20);
            this.udpPortBox.TabIndex = 4;
            this.udpPortBox.Text = "47808";
            this.udpPortBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "UDP Port";
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Remote BBMD IP";
            // ipBox
            this.ipBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ipBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipBox.Enabled = false;
            this.ipBox.Location = new System.Drawing.Point(116, 42);
            this.ipBox.Name = "ipBox";
            this.ipBox.Size = new System.Drawing.Size(167, 23);
            this.ipBox.TabIndex = 1;
         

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
            ((System.ComponentModel.ISupportInitialize)(this.bdTableSizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fdtSizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Label label7;
        /// <summary>
        /// Raised by add and import when the table grows beyond it; each change is saved through
        /// ConsumeXml.
        /// </summary>
        private NumericUpDown bdTableSizeBox;
        private Label label8;
        private Label label6;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        /// <summary>
        /// Index 0 is the stored table, 1 the device's BDT and 2 the device's FDT; most of the
        /// logic above branches on SelectedIndex.
        /// </summary>
        private TabControl BbmdTabControl;
        private TabPage initialBDTTab;
        private TabPage onlineBDT;
        private TabPage onlineFDT;

        #endregion

        private GroupBox broadDistTable;

        #region GroupBox1
        private GroupBox groupBox1;
        private CheckBox allowForDeviceBox;
        private CheckBox useBBMDBox;
        private Label label1;
        private NumericUpDown fdtSizeBox;
        private DataGridViewTextBoxColumn Nr;
        private DataGridViewTextBoxColumn Time;
        private DataGridViewTextBoxColumn Source;
        private DataGridViewTextBoxColumn Parameter;
        #endregion
        #region GroupBox2
        private GroupBox groupBox2;
        private Label label2;
        private IpTextBox ipBox;
        private CheckBox remoteRegisterBox;
        private TextBox ttlBox;
        private Label label4;
        private TextBox udpPortBox;
        private Label label3;
        private Label label5;
        #endregion

    }
}

#pragma warning restore 1591
