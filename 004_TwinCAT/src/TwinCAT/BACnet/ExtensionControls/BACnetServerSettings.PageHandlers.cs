/*
 * Binds this BACnet server settings page to its TwinCAT tree item and handles the page's buttons
 * and fields. Init2 reads the item's XML and its parent device's XML into the controls and stores
 * the system manager, item and extension references that the later handlers use. Field edits are
 * written back to the tree item as parameter XML, and the BACnet id is also copied into the first
 * child. Object create, delete, scan, backup and restore share one ADS client, stream and reader,
 * and each handler first reconnects that client to the port it needs. The IO bus and PLC mapping
 * handlers start background threads and use the thread references and in-progress flags to refuse
 * a new mapping while one is running.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using Microsoft.Win32;
using TwinCAT.Ads;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionHelper;
#endregion

namespace TwinCAT.BACnet.ExtensionControls
{
    public partial class BACnetServerSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3
    {
        #region Extension Overrides

        #region Load (Init + Activate)
        /// <summary>
        /// Overrided Init2 Method to synchronize the user control with system manager 
        /// </summary>
        /// <param name="ipSysMan">Pointer to SystemMananger</param>
        /// <param name="ipItem">Pointer to tree item</param>
        /// <param name="ipExtension">Pointer to extension</param>
        /// <param name="bConfigIdActual">Flag to indicate if the ConfigId from the XML data is still actual</param>
        /// <param name="bSuperUser">Flag to indicate that the current user has Admin-rights</param>
        /// <param name="languageId">Language ID modified by LCID</param>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // One XmlDocument is reused for two documents: first the item's own XML, and from the
            // reload below onward the parent device's XML.
            XmlDocument xmlDoc = new XmlDocument();
            _ipItem = ipItem;
            string ItemXML = ipItem.ProduceXml(true);
            xmlDoc.LoadXml(ItemXML);
            // Keeps the CLSID found in the item's XML in a field.
            m_clsidBase = XmlHelper.GetCLSID(xmlDoc);

            // The ADS port read here is stored in adsPort, which the object, scan and config-file
            // handlers use to connect the shared client.
            adsPort = XmlHelper.ReadParameterValueUInt16(xmlDoc, "BACnetServerConfiguration.adsPort");
            adsPortBox.Text = adsPort.ToString();
            // The UDP port comes from the parent device's XML. 47808 is shown when that parameter
            // is missing.
            XmlDocument BACnetDeviceXmlDoc = Extension.BACnetExtension.GetXml(ipItem.Parent);
            if(XmlHelper.ValueParameterExists(BACnetDeviceXmlDoc, "TcIoBACnetUdpPort"))
                this.udpPortBox.Text = XmlHelper.ReadParameterValueUInt16(BACnetDeviceXmlDoc, "TcIoBACnetUdpPort").ToString();
            else
                this.udpPortBox.Text = "47808";
            // bacNetId is also used by ReadCfgFileNames, which adds 0x02000000 to it as the object
            // index of its ADS read.
            bacNetId = XmlHelper.ReadParameterValueUInt32(xmlDoc, "BACnetServerConfiguration.bacNetId");
            bacNetIdBox.Text = bacNetId.ToString();

            if (XmlHelper.ReadParameterValueBoolean(xmlDoc, "TcIoBACnetPersistSrvData"))
                this.persistCheckBox.Checked = true;
            else
                this.persistCheckBox.Checked = false;

            // Passes this item's XML to BACnetDescription.SetCurrentRevision before the mapping
            // drop lists are filled.
            BACnetDescription.SetCurrentRevision(xmlDoc);

            if (XmlHelper.ReadParameterValueBoolean(xmlDoc, "TcIoBACnetUseUSV"))
                this.usvCheckBox.Checked = true;
            else
                this.usvCheckBox.Checked = false;

            // Uses integer division by 60, so a stored value of 150 is shown as 2 and 59 is shown
            // as 0.
            persistIntervalBox.Value = XmlHelper.ReadParameterValueUInt32(xmlDoc, "TcIoBACnetPersistInterval")/60;

            // Runs after both check boxes are set, because the enable states it computes depend on
            // them.
            UpdatePersistEnable();

            // The system manager, extension and owner references are stored here, before the
            // drop-list updates and Init run.
            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;
            UpdateEcatMapDropList();
            UpdatePlcMapDropList();

            // Reloads the shared document with the parent device's XML so that the AMS net id can
            // be read from it.
            ItemXML = ipItem.Parent.ProduceXml(true);
            xmlDoc.LoadXml(ItemXML);
            // netId is later combined with the target net id by AdsHelper.GetAdjustedNetId
            // whenever the ADS client reconnects.
            netId = XmlHelper.ReadParameterValueUInt64(xmlDoc, "TcIoOwnAmsNetId.netId");
            // If the parent XML has the port parameter, the box is overwritten a second time, this
            // time from an Int32 read of the same parameter name.
            if (XmlHelper.ValueParameterExists(xmlDoc, "TcIoBACnetUdpPort"))
                this.udpPortBox.Text = XmlHelper.ReadParameterValueInt32(xmlDoc, "TcIoBACnetUdpPort").ToString();

            Init(ipSysMan, ipItem, ipExtension);
            InitChangeHandler();
        }

        /// <summary>
        /// Derives enable states from the two check boxes. With persist off, the UPS box and
        /// interval are disabled. With persist and UPS both on, only the UPS box stays enabled.
        /// With persist on and UPS off, the interval and the save-online-data button are enabled.
        /// The save button starts out disabled, so only that last case enables it.
        /// </summary>
        private void UpdatePersistEnable()
        {
            saveOnlineDataButton.Enabled = false;
            if (this.persistCheckBox.Checked)
            {
                this.usvCheckBox.Enabled = true;
                if (this.usvCheckBox.Checked)
                {
                    this.persistIntervalBox.Enabled = false;
                }
                else
                {
                    saveOnlineDataButton.Enabled = true;
                    this.persistIntervalBox.Enabled = true;
                }
            }
            else
            {
                this.usvCheckBox.Enabled = false;
                this.persistIntervalBox.Enabled = false;
            }
        }

        /// <summary>
        /// Overrided SetActivate method for preparing the user control
        /// </summary>
        /// <param name="newActivateState">New activate state</param>
        public void SetActivate(bool newActivateState)
        {
            // The device status is refreshed before UpdateData(true) can dispose the ADS client.
            UpdateDeviceStatus();
            
            System.Diagnostics.Trace.WriteLine(String.Concat("SetActive to ", newActivateState));
            UpdateData(true);
        }

        /// <summary>
        /// Method is Called after ActivateArguments
        /// </summary>
        /// <param name="bSaveAndValidate"></param>
        public void UpdateData(bool bSaveAndValidate)
        {
            // Only the save-and-validate path acts, and it acts only when the client is connected.
            // It replaces the client with a new, unconnected one, so the next ADS handler's
            // connection check reconnects it with the current port and net id.
            if (bSaveAndValidate)
            {
                if (adsClient.IsConnected)
                {
                    adsClient.Dispose();
                    adsClient = new TcAdsClient();
                }
            }
        }

        private void ExtensionPP_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Register this class in the windows registry
        /// </summary>
        /// <param name="key">key</param>
        [ComRegisterFunctionAttribute]
        static public void RegisterClass(string key)
        {
            // COM registration passes the full key path, but Registry.ClassesRoot.OpenSubKey needs
            // a path relative to that root, so the prefix is stripped. For example,
            // "HKEY_CLASSES_ROOT\CLSID\{...}" becomes "CLSID\{...}".
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey mkey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // Creates the "Control" subkey under the class key and closes it at once.
            RegistryKey controlKey = mkey.CreateSubKey("Control");
            controlKey.Close();
            RegistryKey inprocServerKey = mkey.OpenSubKey("InprocServer32", true);

            // Writes the assembly's CodeBase as a value under the InprocServer32 key, which must
            // already exist, because OpenSubKey returns null otherwise.
            inprocServerKey.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServerKey.Close();

            mkey.Close();
        }

        /// <summary>
        /// Unregister the class in windows registry
        /// </summary>
        /// <param name="key">Key</param>
        [ComUnregisterFunctionAttribute]
        static public void UnregisterClass(string key)
        {
            // Strips the same prefix as RegisterClass so that the path is relative to ClassesRoot.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey mkey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // Passing false means no exception is thrown if the "Control" subkey is already gone.
            mkey.DeleteSubKey("Control", false);

            RegistryKey inprocServerKey = mkey.OpenSubKey("InprocServer32", true);
            mkey.DeleteSubKey("CodeBase", false);

            mkey.Close();
        }
        #endregion


        #endregion

        #region Eventhandler

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Uses the shared doc field. The id from the text box is parsed and written into the
        /// item's parameter XML, then the stored value is read back and 0x02000000 is added before
        /// it is written to the first child. For example, id 5 gives 0x02000005. uint.Parse throws
        /// on non-numeric text, and the TextChanged handler catches that.
        /// </summary>
        private void SaveBACnetId()
        {
            string itemXml = _ipItem.ProduceXml(true);
            doc.LoadXml(itemXml);
            XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", uint.Parse(bacNetIdBox.Text));

            XmlHelper.ConsumeParameterValues(_ipItem, doc);

            //update device container
            doc.LoadXml(_ipItem.ProduceXml(false));
            uint devId = XmlHelper.ReadParameterValueUInt32(doc, "BACnetServerConfiguration.bacNetId");
            devId += 0x02000000;
            // get_Child is 1-based, as the loops below use i + 1, so this targets the first child
            // item.
            ITcSmTreeItem item = _ipItem.get_Child(1);
            doc.LoadXml(item.ProduceXml(false));
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", devId);
            XmlHelper.ConsumeParameterValues(item, doc);
        }

        /// <summary>
        /// Every text change is saved at once. Setting Text to a different value raises TextChanged
        /// again, so a clamp or reset saves a second time with the corrected text.
        /// </summary>
        private void bacNetIdBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                uint newBacNetId = uint.Parse(bacNetIdBox.Text);
                // Values of 4194303 or more are clamped. For example, 5000000 becomes 4194302, and
                // an error tooltip is shown.
                if (newBacNetId >= 4194303)
                {
                    newBacNetId = 4194302;
                    bacNetIdBox.Text = newBacNetId.ToString();
                    GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("BACNETIDERROR"), bacNetIdBox);
                }
                SaveBACnetId();
            }
            catch (Exception)
            {
                // Empty, non-numeric or out-of-range text for uint makes Parse throw. The box is
                // then reset to "0" and saved.
                GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("BACNETIDERROR"), bacNetIdBox);
                bacNetIdBox.Text = "0";
                SaveBACnetId();
            }
        }

        private void ecatMapButton_Click(object sender, EventArgs e)
        {
            // Refuses to start while no IO bus is selected or while any of the three mapping
            // threads is alive, so only one mapping operation can run at a time.
            if (ioBusMapDropBox.SelectedItem == null ||
                (ioBusMappingThread != null && ioBusMappingThread.IsAlive) ||
                (plcMappingThread != null && plcMappingThread.IsAlive) ||
                (plcUnMappingThread != null && plcUnMappingThread.IsAlive))
                return;

            // A value type whose fields are both set before it is passed as the thread's start
            // argument, which CreateAutoMapping receives as an object.
            CreateAutoMappingParameter threadPara;
            threadPara.SelectedIndex = ioBusMapDropBox.SelectedIndex;
            threadPara.ioBusName = ioBusMapDropBox.SelectedItem.ToString();
            ioBusMappingThread = new Thread(CreateAutoMapping);
            // The progress dialog is created and labelled here, but this handler does not show it.
            progressDialog = new AutomappingProgressDialog();
            progressDialog.label.Text = "Preparing Io Bus Automapping.";
            ioBusMappingThread.Start(threadPara);
        }



        /// <summary>
        /// Both button sets are refreshed because the IO bus selection affects the PLC mapping
        /// buttons as well.
        /// </summary>
        private void ioBusMapDropBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            IoBusUpdateButtons();
            PlcMapUpdateButtons();
        }

        private void IoBusUpdateButtons()
        {
            // While any mapping thread is in the Running state, both IO bus buttons are disabled.
            // Otherwise map and unmap are made mutually exclusive below, based on IsMapped.
            if ((ioBusMappingThread != null && ioBusMappingThread.ThreadState == System.Threading.ThreadState.Running) ||
                (plcMappingThread != null && plcMappingThread.ThreadState == ThreadState.Running) ||
                (plcUnMappingThread != null && plcUnMappingThread.ThreadState == ThreadState.Running))
            {
                //do not allow anything while a thread operates
                
                ecatMapButton.Enabled = false;
                ecatUnmapButton.Enabled = false;
                return;
            }

            if (ioBusMapDropBox.SelectedIndex == -1)
            {
                ecatMapButton.Enabled = false;
                ecatUnmapButton.Enabled = false;
            }
            else
            {
                string ioname = ioBusMapDropBox.SelectedItem.ToString();
                if (IsMapped(ioname))
                {
                    ecatMapButton.Enabled = false;
                    ecatUnmapButton.Enabled = true;
                }
                else
                {
                    ecatMapButton.Enabled = true;
                    ecatUnmapButton.Enabled = false;
                }
            }
        }

        private void ecatUnmapButton_Click(object sender, EventArgs e)
        {
            // Same guard as the map button. The unmap itself runs synchronously on the UI thread.
            if (ioBusMapDropBox.SelectedItem == null ||
                (ioBusMappingThread != null && ioBusMappingThread.IsAlive) ||
                (plcMappingThread != null && plcMappingThread.IsAlive) ||
                (plcUnMappingThread != null && plcUnMappingThread.IsAlive))
                return;

            RemoveIoBusMapping(ioBusMapDropBox.SelectedItem.ToString());
            // Both drop lists are rebuilt afterwards so their mapped markers reflect the removal.
            UpdateEcatMapDropList();
            UpdatePlcMapDropList();
        }

        private void plcMapButton_Click(object sender, EventArgs e)
        {
            // Uses the boolean in-progress flags rather than the PLC thread references, plus the
            // IO bus thread state, to reject overlapping operations.
            if (bPlcMappingInProgress || bPlcUnMapInProgress || (ioBusMappingThread != null && ioBusMappingThread.IsAlive))
                return;

            // The flag is set before any work starts and cleared below only when nothing is
            // selected. Otherwise it stays set for the lifetime of the mapping thread.
            bPlcMappingInProgress = true;

            tpyName = GetPlcMappingTpyFileName();

            m_ipPlcProj = GetSelectedPlcItem();

            if (plcMapDropBox.SelectedItem != null)
            {
                progressDialog = new AutomappingProgressDialog();
                // In remap mode, the progress dialog's cancel button is disabled.
                if (this.plcMapButton.Text == "Remap")
                    progressDialog.cancelButton.Enabled = false;
                progressDialog.Show(this);

                plcMapDropBoxSelectItem = plcMapDropBox.SelectedItem.ToString();
                // Removes the " [mapped]" display suffix so that the thread gets the bare project
                // name. For example, "Plc1 [mapped]" becomes "Plc1".
                plcMapDropBoxSelectItem = plcMapDropBoxSelectItem.Replace(" [mapped]", "");

                plcMappingThread = new Thread(CreatePlcMapping);
                plcMappingThread.Start();
            }
            else
            {
                bPlcMappingInProgress = false;
            }

        }

        private void plcUnmapButton_Click(object sender, EventArgs e)
        {
            // Requires a selection and rejects the call while a PLC map or unmap, or the IO bus
            // thread, is active.
            if (bPlcMappingInProgress ||
                bPlcUnMapInProgress ||
                plcMapDropBox.SelectedItem == null || 
                (ioBusMappingThread != null && ioBusMappingThread.IsAlive))
                return;

            bPlcUnMapInProgress = true;
            plcMappingSelectedProject = plcMapDropBox.SelectedItem.ToString();

            // Cuts from the last '[' and trims. For example, "Plc1 [mapped]" becomes "Plc1". Names
            // without a bracket are kept whole.
            if (plcMappingSelectedProject.Contains("["))
                plcMappingSelectedProject = plcMappingSelectedProject.Substring(0, plcMappingSelectedProject.LastIndexOf('[')).Trim();

            // The selection is cleared before the unmap thread starts. The thread reads the name
            // from plcMappingSelectedProject instead.
            plcMapDropBox.SelectedIndex     = -1;

            unMapProgressDialog = new UnMapProgressDialog();
            unMapProgressDialog.Show(this);
            
            plcUnMappingThread = new Thread(RemovePlcMapping);
            plcUnMappingThread.Start();
        }

        private void viewObjectsButton_Click(object sender, EventArgs e)
        {
            UpdateDeviceStatus();

            ViewClientObjectsDialog viewDlg = new ViewClientObjectsDialog();

            // A null dynObjList is treated as an empty list, so the dialog opens with no entries.
            foreach (BACnetObjectIdentifier objId in dynObjList ?? new BACnetObjectIdentifier[0])
            {
                viewDlg.objListBox.Items.Add(objId);
            }

            viewDlg.ShowDialog();

            if (viewDlg.DialogResult == DialogResult.OK)
            {
                if (viewDlg.objListBox.SelectedItem != null)
                {
                    BACnetObjectIdentifier objId = (BACnetObjectIdentifier)viewDlg.objListBox.SelectedItem;
                    // Device objects are not copied into the id and type fields. Only other object
                    // types are.
                    if (objId.GetObjType() != BACnetObjectType.Device)
                    {
                        objIdBox.Text = objId.GetInstanceId().ToString();
                        objTypeBox.SelectedItem = objId.GetObjType();
                        UpdateDeviceStatus();
                    }
                }
            }
        }

        private void delObjButton_Click(object sender, EventArgs e)
        {
            // Reconnects when the client is disconnected or is bound to another port, for example
            // after backup or restore left it on port 65535.
            if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
            {
                adsClient.Dispose();
                adsClient = new TcAdsClient();
                deviceNetId = AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                adsClient.Connect(deviceNetId, (int)adsPort);
                adsClient.Timeout = Const.AdsTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
            }

            if (adsClient.IsConnected)
            {
                CreateObjectCfg config = new CreateObjectCfg();
                config.objType = (BACnetObjectType)objTypeBox.SelectedItem;
                // GetSelectedObjectId parses objIdBox and casts objTypeBox.SelectedItem. A null
                // type selection makes the unboxing cast throw before the write.
                config.objId = GetSelectedObjectId();
                config.isRemoteObj = true;

                // The config is serialized to raw bytes and written from stream position 0, so
                // only the first rawData.Length bytes are sent.
                byte[] rawData = Deserializer<CreateObjectCfg>.RawSerialize(config);

                AdsBinaryWriter writer = new AdsBinaryWriter(adsStream);
                this.adsStream.Position = 0;
                writer.Write(rawData);

                try
                {
                    adsClient.Write(0x81000000, 0, this.adsStream, 0, rawData.Length);

                    ITcSmTreeItem treeItemToDelete = null;
                    // Children are 1-based. If several children share the object identifier, the
                    // last match is deleted.
                    for (int i = 0; i < _ipItem.ChildCount; i++)
                    {
                        ITcSmTreeItem child = _ipItem.get_Child(i + 1);

                        string itemXml = child.ProduceXml(true);
                        doc.LoadXml(itemXml);

                        uint objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

                        if (objId == config.objId.objId)
                        {
                            treeItemToDelete = child;
                        }
                    }

                    if (treeItemToDelete != null)
                    {
                        _ipItem.DeleteChild(treeItemToDelete.Name);
                        UpdateDeviceStatus();
                    }

                }
                catch (Exception ex)
                {
                    // A failed ADS write or tree operation is reported in a message box. The
                    // status is still refreshed afterwards.
                    MessageBox.Show("Object deletion not succesful" + " (" + ex.Message +")");
                }

                UpdateDeviceStatus();
            }
        }

        /// <summary>
        /// The instance number comes from objIdBox and the type from objTypeBox. SetObjType is
        /// applied after objId is assigned.
        /// </summary>
        private BACnetObjectIdentifier GetSelectedObjectId()
        {
            BACnetObjectIdentifier res = new BACnetObjectIdentifier();
            res.objId = uint.Parse(objIdBox.Text);
            res.SetObjType((BACnetObjectType)objTypeBox.SelectedItem);
            return res;
        }

        private void createObjButton_Click(object sender, EventArgs e)
        {
            // Same reconnect rule as delete: wrong port or no connection creates a fresh client on
            // adsPort.
            if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
            {
                adsClient.Dispose();
                adsClient = new TcAdsClient();
                deviceNetId = AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                adsClient.Connect(deviceNetId, (int)adsPort);
                adsClient.Timeout = Const.AdsTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
            }

            if (adsClient.IsConnected)
            {
                CreateObjectCfg config = new CreateObjectCfg();
                config.objType = (BACnetObjectType)objTypeBox.SelectedItem;
                config.objId = GetSelectedObjectId();
                // Unlike delete, this marks the object as local.
                config.isRemoteObj = false;

                byte[] rawData = Deserializer<CreateObjectCfg>.RawSerialize(config);

                AdsBinaryWriter writer = new AdsBinaryWriter(adsStream);
                this.adsStream.Position = 0;
                writer.Write(rawData);

                try
                {
                    adsClient.Write(0x80800000, 0, adsStream, 0, rawData.Length);

                    // The new child is created with subtype 48 and the revision CLSID from
                    // GetRevCLSID. Its identifier and type are then written into its parameter XML
                    // and passed back with ConsumeXml.
                    uint revCLSID = XmlHelper.GetRevCLSID(_ipItem, 50725630u);

                    string objName = config.objType.ToString() + "_" + config.objId.GetInstanceId().ToString();
                    ITcSmTreeItem newItem = _ipItem.CreateChild(objName, 48, "", revCLSID);
                    string itemXml = newItem.ProduceXml(true);
                    doc.LoadXml(itemXml);
                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", config.objId.objId.ToString());
                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", ((uint)config.objId.GetObjType()).ToString());
                    newItem.ConsumeXml(doc.OuterXml);

                    // The module name from the new item's XML is appended to the display name in
                    // parentheses.
                    string ending = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                    this.adsStream.Position = 0;
                    int cnt = 0;
                    try
                    {
                        // A failed name read is ignored and leaves cnt at 0, which selects the
                        // default name below.
                        cnt = adsClient.Read(0x8000004D, config.objId.objId, this.adsStream);
                    }
                    catch (System.Exception){}

                    if (cnt > 0)
                    {
                        byte[] nameData = adsReader.ReadBytes(cnt);
                        newItem.Name = XmlHelper.DecodeCharacterString(nameData) + " " + ending;
                    }
                    else
                    {
                        // The default name indexes the names of BACnetObjectTypeShort by the
                        // numeric object type. For example, type value 2 with instance 7 gives the
                        // third name followed by "_7".
                        string defaultName = Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((uint)config.objId.GetObjType()).ToString() + "_" + config.objId.GetInstanceId().ToString();
                        newItem.Name = defaultName + " " + ending;
                    }
                    UpdateDeviceStatus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Object creation not succesful" + " (" + ex.Message + ")");
                }

                UpdateDeviceStatus();
            }
        }

        private void objTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDeviceStatus();
        }

        private void objIdBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Non-numeric or overflowing text is replaced by "0". That assignment raises
                // TextChanged again, so the status is refreshed twice.
                uint.Parse(objIdBox.Text);
            }
            catch (System.Exception)
            {
                objIdBox.Text = "0";
            }
            UpdateDeviceStatus();
        }

        /// <summary>
        /// Connects with the existing client only if it is disconnected, without checking the port,
        /// so when backup calls this it reuses the port 65535 connection. Returns null when not
        /// connected or when the read returns no bytes.
        /// </summary>
        private List<string> ReadCfgFileNames()
        {
            if (!adsClient.IsConnected)
            {
                deviceNetId = AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                adsClient.Connect(deviceNetId, (int)adsPort);
                adsClient.Timeout = Const.AdsTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
            }

            if (adsClient.IsConnected)
            {
                this.adsStream.Position = 0;
                // The read result is treated as a packed array of 4-byte ids.
                int cnt = adsClient.Read(0x8000009A, 0x02000000u + bacNetId, this.adsStream);
                if (cnt > 0)
                {
                    // Integer division drops trailing bytes. For example, 10 bytes give 2 ids.
                    UInt32 numFiles = (UInt32)cnt / 4;
                    UInt32[] rtainfoIds = new UInt32[numFiles];

                    for (UInt32 i = 0; i < numFiles; i++)
                    {
                        byte[] idbytes = new byte[4];
                        idbytes = adsReader.ReadBytes(4);
                        rtainfoIds[i] = BitConverter.ToUInt32(idbytes, 0);
                    }

                    List<string> fileNames = new List<string>();
                    for (UInt32 i = 0; i < numFiles; i++)
                    {
                        this.adsStream.Position = 0;
                        // Each id gets its own read, starting from stream position 0, and the
                        // returned bytes are decoded with XmlHelper.DefaultEncoder.
                        cnt = adsClient.Read(0x8000004D, rtainfoIds[i], this.adsStream);
                        string strFileName = XmlHelper.DefaultEncoder.GetString(adsReader.ReadBytes(cnt));

                        fileNames.Add(strFileName);
                    }

                    return fileNames;
                }
            }
            return null;
        }

        private void backupButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Backup and restore need the port 65535 connection, so a client on any other port
                // is replaced.
                if (!adsClient.IsConnected || adsClient.ServerPort != 65535)
                {
                    adsClient.Dispose();
                    adsClient = new TcAdsClient();
                    deviceNetId = AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                    // Backup and restore connect to port 65535, not the server ADS port; the
                    // other buttons replace this connection with one to their port.
                    adsClient.Connect(deviceNetId, 65535);
                    adsClient.Timeout = Const.AdsTimeOut;
                    adsReader = new AdsBinaryReader(adsStream);
                }
                if (adsClient.IsConnected)
                {
                    this.adsStream.Position = 0;
                    // This read runs before the polling below. The read after the dialog runs only
                    // if this whole block completes without throwing.
                    adsClient.Read(0x8000000A, 0, this.adsStream);
                    List<string> cfgFiles = null;

                    // Polls at most 30 times with 200 ms sleeps, so the UI thread can block for
                    // about 6 seconds before the error message appears.
                    int retries = 30;
                    while (cfgFiles == null && retries-- > 0)
                    {
                        System.Threading.Thread.Sleep(200);
                        cfgFiles = ReadCfgFileNames();
                    }
                    if (cfgFiles != null)
                    {
                        BackupRestoreDialog backupRestoreDialog = new BackupRestoreDialog();
                        backupRestoreDialog.SetCfgFiles(cfgFiles);
                        backupRestoreDialog.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("Error Reading Property: Configuration Files");
                    }

                    this.adsStream.Position = 0;
                    adsClient.Read(0x8000001A, 0, this.adsStream);
                }
            }
            catch (System.Exception)
            {
                // Any exception, from connecting, reading or the dialog, ends in this message.
                MessageBox.Show("Backup is only possible in Run-Mode");
            }
        }

        private void restoreButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!adsClient.IsConnected || adsClient.ServerPort != 65535)
                {
                    adsClient.Dispose();
                    adsClient = new TcAdsClient();
                    deviceNetId = AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                    adsClient.Connect(deviceNetId, 65535);
                    adsClient.Timeout = Const.AdsTimeOut;
                    adsReader = new AdsBinaryReader(adsStream);
                }
                if (adsClient.IsConnected)
                {
                    BackupRestoreDialog backupRestoreDialog = new BackupRestoreDialog();
                    // Passing null gives the dialog no configuration file list in restore mode.
                    backupRestoreDialog.SetCfgFiles(null);
                    backupRestoreDialog.ShowDialog();

                    if (backupRestoreDialog.DialogResult == DialogResult.OK)
                    {
                        // The two reads run only after the user confirms, in this order, each
                        // starting from stream position 0.
                        this.adsStream.Position = 0;
                        adsClient.Read(0x8000002A, 0, this.adsStream);
                        this.adsStream.Position = 0;
                        adsClient.Read(0x8000003A, 0, this.adsStream);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void scanButton_Click(object sender, EventArgs e)
        {
            if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
            {
                adsClient.Dispose();
                adsClient = new TcAdsClient();
                deviceNetId = AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());
                adsClient.Connect(deviceNetId, (int)adsPort);
                adsClient.Timeout = Const.AdsTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
            }

            if (adsClient.IsConnected)
            {
                this.adsStream.Position = 0;
                // The returned bytes are deserialized as an array of object identifiers.
                int cnt = adsClient.Read(0x83400000, 0, this.adsStream);


                BACnetObjectIdentifier[] objArray = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(adsReader.ReadBytes(cnt));

                List<uint> objList = new List<uint>();


                // Collects the identifiers of the existing children, 1-based, so that only objects
                // missing from the tree are created.
                for (int i = 0; i < _ipItem.ChildCount; i++)
                {
                    ITcSmTreeItem child = _ipItem.get_Child(i + 1);

                    string itemXml = child.ProduceXml(true);
                    doc.LoadXml(itemXml);

                    uint objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                    objList.Add(objId);

                }

                foreach (BACnetObjectIdentifier id in objArray)
                {
                    if (!objList.Contains(id.objId))
                    {
                        // New children are created and named the same way as in
                        // createObjButton_Click: a server-provided name if one is read, or the
                        // short type name with the instance, plus the module name in parentheses.
                        uint revCLSID = XmlHelper.GetRevCLSID(_ipItem, 50725630u);

                        string objName = id.GetObjType().ToString() + "_" + id.GetInstanceId().ToString();
                        ITcSmTreeItem newItem = _ipItem.CreateChild(objName, 48, "", revCLSID);
                        string itemXml = newItem.ProduceXml(true);
                        doc.LoadXml(itemXml);

                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", id.objId.ToString());
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", ((uint)id.GetObjType()).ToString());
                        newItem.ConsumeXml(doc.OuterXml);

                        string ending = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                        this.adsStream.Position = 0;
                        cnt = 0;
                        try
                        {
                            cnt = adsClient.Read(0x8000004D, id.objId, this.adsStream);
                        }
                        catch (System.Exception){}

                        if (cnt > 0)
                        {
                            byte[] nameData = adsReader.ReadBytes(cnt);
                            newItem.Name = XmlHelper.DecodeCharacterString(nameData) + " " + ending;
                        }
                        else
                        {
                            string defaultName = Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((uint)id.GetObjType()).ToString() + "_" + id.GetInstanceId().ToString();
                            newItem.Name = defaultName + " " + ending;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Finds the "TIRR" tree item and reads the target AMS net id from its route project XML,
        /// then checks that target for three files. The item id is formatted in hex, so id 255
        /// gives "BACnetOnline_FF".
        /// </summary>
        private void CheckWbpFiles(UInt32 itemId)
        {
            ITcSmTreeItem pRelatedDevice = this._ipSysMan.LookupTreeItem("TIRR");
            string devXmlContent = pRelatedDevice.ProduceXml(true);
            XmlDocument docAux = new XmlDocument();
            docAux.LoadXml(devXmlContent);
            XmlNode node = docAux.SelectSingleNode("/TreeItem/RoutePrj/Target");
            AmsNetId amsNetId = new AmsNetId(node.InnerText);
            bool file = AdsFileHelper.FileExits(amsNetId, "BACnetOnline_" + itemId.ToString("X") + ExtensionCtrl.wbpExtStr);
            bool fileT = AdsFileHelper.FileExits(amsNetId, "BACnetOnline_" + itemId.ToString("X") + ExtensionCtrl.wbpExtStrT);
            bool fileR = AdsFileHelper.FileExits(amsNetId, "BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr);
            // The prompt lists only the files that exist, and a Yes answer deletes only those.
            // Answering No leaves all of them in place.
            if (file || fileT || fileR)
            {
                string _strMsg = "BACnet online data files (" + ExtensionCtrl.wbpExtStr + ") have been found: \n\n";
                if (file)
                    _strMsg += "\t- BACnetOnline_" + itemId.ToString("X") + ExtensionCtrl.wbpExtStr + "\n";
                if (fileT)
                    _strMsg += "\t- BACnetOnline_" + itemId.ToString("X") + ExtensionCtrl.wbpExtStrT + "\n";
                if (fileR)
                    _strMsg += "\t- BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr + "\n";
                _strMsg += "\nThese files will be incompatible to a new configuration. \n";
                _strMsg += "Would you like to delete them ?";
                DialogResult dr = System.Windows.Forms.MessageBox.Show(_strMsg, "Warning - Persistent Data", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    if (file)
                        AdsFileHelper.DeleteFile(amsNetId, "BACnetOnline_" + itemId.ToString("X") + ExtensionCtrl.wbpExtStr);
                    if (fileT)
                        AdsFileHelper.DeleteFile(amsNetId, "BACnetOnline_" + itemId.ToString("X") + ExtensionCtrl.wbpExtStrT);
                    if (fileR)
                        AdsFileHelper.DeleteFile(amsNetId, "BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr);
                }
            }
        }
        #endregion
    }
}
