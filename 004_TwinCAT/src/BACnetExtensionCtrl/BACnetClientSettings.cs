/*
 * Provides the settings page for a BACnet client node in a TwinCAT system-manager tree. It reads
 * the node's IP address, UDP port, ADS port and BACnet ID from the tree item's XML and writes
 * edits back to it. It also talks over ADS to the runtime to list, create and delete objects on
 * the remote server. Init2 must run first: it stores ipItem, loads the values, attaches the ipBox
 * and bacNetIdBox handlers, and reads the parent device's net ID. Most controls then call
 * UpdateDeviceStatus, which polls on a worker thread through adsClient2 and posts label and button
 * updates back with BeginInvoke. The button handlers use the separate adsClient, and every method
 * reloads the shared doc before using it.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;

using Microsoft.Win32;
using TwinCAT.Ads;
using TCatSysManagerLib;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// Settings page registered as a COM control and hosted through ITcSmExtensionPP3; it holds two
    /// independent ADS connections, one for the status poll thread and one for the button actions.
    /// </summary>
    [Guid("89BB4535-5A89-43a0-89C5-19A4697E5C5E")]
    [ComVisible(true), ProgId("BACnetClientSettings.ExtensionPP")]
    public class BACnetClientSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3
    {
        /// <summary>
        /// Tree item this page edits; it is null until Init2, and the poll thread returns at once
        /// while it is null.
        /// </summary>
        private ITcSmTreeItem ipItem = null;
        /// <summary>
        /// System manager passed on to the child dialog and to the scan helper.
        /// </summary>
        private ITcSysManager2 _ipSysMan = null;
        /// <summary>
        /// Connection for button handlers on the UI thread; it is opened lazily on first use and
        /// dropped by UpdateData(true).
        /// </summary>
        private TcAdsClient adsClient = new TcAdsClient();
        /// <summary>
        /// Connection used only by the poll thread; the thread's finally block disposes and
        /// replaces it, so each poll connects anew.
        /// </summary>
        private TcAdsClient adsClient2 = new TcAdsClient();
        /// <summary>
        /// ADS port read from the node's XML, or generated when the stored value is 0.
        /// </summary>
        private ushort adsPort = 0;
        /// <summary>
        /// Parent device's AMS net ID as a 64-bit value, converted to its string form on every
        /// connect.
        /// </summary>
        private ulong netId = 0;
        /// <summary>
        /// Shared buffer of 0xFA0 * 50 = 200000 bytes; create and delete requests are written at
        /// position 0, and object names are read back through adsReader.
        /// </summary>
        AdsStream adsStream = new AdsStream(0xFA0 * 50);
        public bool updating = false;
        private System.Threading.Thread updateThread = null;
        /// <summary>
        /// Snapshot taken on the UI thread before each poll starts; objId UInt32.MaxValue marks "no
        /// explicit ID".
        /// </summary>
        BACnetDefinitions.BACnetObjectIdentifier selObjId;
        /// <summary>
        /// Object type snapshot taken together with selObjId for the poll thread.
        /// </summary>
        BACnetDefinitions.BACnetObjectType selObjType;
        /// <summary>
        /// Reader over adsStream, created when adsClient connects.
        /// </summary>
        AdsBinaryReader adsReader;
        AmsNetId deviceNetId;
        /// <summary>
        /// Last object list fetched by the poll thread; it stays null until the first successful
        /// poll and is read by the view dialog and by GetAutoId.
        /// </summary>
        BACnetDefinitions.BACnetObjectIdentifier[] objList;
        /// <summary>
        /// Scratch XML document; each use reloads it from a tree item first, so no content carries
        /// over between calls.
        /// </summary>
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        #region Constructors

        /// <summary>
        /// Constructor: Erzeugt eine neue Instanz des ExtensionPage Objektes.
        /// </summary>
        public BACnetClientSettings()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            // Localized texts replace the designer's fixed captions.
            groupBox1.Text = BACnetExtensionCtrl.ExtentionHelper.LangHelper.ResMan.GetString("REMOTEIPSETTINGS");
            label1.Text = BACnetExtensionCtrl.ExtentionHelper.LangHelper.ResMan.GetString("SERVERIPADDRESS");
            groupBox2.Text = BACnetExtensionCtrl.ExtentionHelper.LangHelper.ResMan.GetString("IDENTIFICATION");

            // Lists every object type except Device, because Device objects are not offered for
            // create or delete.
            foreach(object objType in Enum.GetValues(typeof( BACnetDefinitions.BACnetObjectType)))
            {
                if ((BACnetDefinitions.BACnetObjectType)objType != BACnetDefinitions.BACnetObjectType.Device)
                    objTypeBox.Items.Add(objType);
            }
            // Requires at least two non-Device types. Setting the index raises
            // SelectedValueChanged, which starts a poll that returns at once because ipItem is
            // still null.
            objTypeBox.SelectedIndex = 1;
        }
        #endregion


        #region Finalisierung

        /// <summary>
        /// Finalisierung: Gibt die COM-Objekte frei.
        /// </summary>
        ~BACnetClientSettings()
        {
            // COM references taken in Init2 are released here, because the garbage collector does
            // not release them.
            if (ipItem != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ipItem);
            if (_ipSysMan != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(_ipSysMan);
        }
        #endregion
        #region ITcSmExtensionPP Member

        /// <summary>
        /// Tab caption is taken from the localized resources.
        /// </summary>
        public string Caption
        {
            get { return BACnetExtensionCtrl.ExtentionHelper.LangHelper.ResMan.GetString("SETTINGS"); }
        }
        /// <summary>
        /// Left empty; Init2 does the setup and calls this method at its end.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {

        }


        #endregion

        #region ITcSmExtensionPP2 Member

        // This function is called on page creation.
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // Must be assigned before any control text changes, because udpPortBox's
            // designer-wired handler writes through ipItem.
            this.ipItem = ipItem;
            this._ipSysMan = ipSysMan;
            
            // The tree item's XML holds all the node parameters read below.
            string strXml = ipItem.ProduceXml(true);
            doc.LoadXml(strXml);

            //ip addr      
            ipBox.SetIpValue(BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.ipAddr"));
            // Setting Text fires udpPortBox_TextChanged, which writes the value straight back to
            // ipItem.
            udpPortBox.Text = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetUdpPort").ToString();

            //Ads Port
            adsPort = (ushort)BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.adsPort");
            // A stored port of 0 means none has been assigned yet, so a port is generated for this
            // item.
            if (adsPort == 0)
                adsPort = BACnetExtensionCtrl.ExtentionHelper.AdsHelper.GenerateAdsClientServerPort(this.ipItem);
            adsPortBox.Text = adsPort.ToString();

            //BacNetId
            bacNetIdBox.Text = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.bacNetId").ToString();
            // The handlers are attached only after the initial values are set, so loading them
            // does not trigger SaveBACnetId or an IP write-back.
            InitBoxChangeHandler();

            // The net ID lives on the parent device item, so doc is reloaded with the parent's
            // XML.
            ITcSmTreeItem devItem = ipItem.Parent;
            strXml = devItem.ProduceXml(true);
            doc.LoadXml(strXml);
            netId = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
            // Also calls the empty ITcSmExtensionPP Init.
            Init(ipSysMan, ipItem, ipExtension);
        }
        #endregion
        // This function ist called when page is activated/deactivated.
        public void SetActivate(bool newActivateState)
        {
            // Runs on both activation and deactivation: it refreshes the status, then drops the
            // button connection.
            UpdateDeviceStatus();
            System.Diagnostics.Trace.WriteLine("SetActive to " + newActivateState);
            UpdateData(true);
          
        }
        /// <summary>
        /// Only true does anything, and it saves nothing; it closes adsClient so the next button
        /// action reconnects.
        /// </summary>
        public void UpdateData(bool bSaveAndValidate)
        {
            // true: save data
            
            if (bSaveAndValidate == true)
            {
                if (adsClient.IsConnected)
                {
                    // The client is disposed and a new one created, because the handlers check
                    // IsConnected and connect again when it is false.
                    adsClient.Dispose();
                    adsClient = new TcAdsClient();
                }
            }
        }

        /// <summary>
        /// Entry point for every status refresh; the poll itself runs on updateThread.
        /// </summary>
        public void UpdateDeviceStatus()
        {
            // The type is read here on the UI thread because the poll thread uses only the
            // snapshot.
            if (objTypeBox.SelectedItem != null)
                selObjType = (BACnetDefinitions.BACnetObjectType)objTypeBox.SelectedItem;
            // On the first call this creates a thread object that is never started, so IsAlive is
            // false and a poll begins below.
            if (updateThread == null)
                updateThread = new System.Threading.Thread(UpdateDeviceStatusThread);
            // At most one poll runs at a time. A call made while a poll is still alive is dropped, not
            // queued, so the label can lag behind the latest input.
            if (!updateThread.IsAlive)
            {
                // The ID is captured before the thread starts, so the thread sees a fixed value.
                selObjId = GetSelectedObjectId();
                updateThread = new System.Threading.Thread(UpdateDeviceStatusThread);
                updateThread.Start();
            }
        }
        /// <summary>
        /// Reads through the adsClient2 field; the only caller passes that same client. A single
        /// bulk read is tried first. If anything throws, the list is fetched item by item: index 0
        /// returns the count, and indices 1 to count each return one 32-bit identifier.
        /// </summary>
        public BACnetDefinitions.BACnetObjectIdentifier[] GetObjectList(TcAdsClient adsClient, UInt32 bacNetId)
        {
            try
            {
                // Local buffer sized like the field, so the poll does not share adsStream with the
                // UI thread.
                AdsStream adsStream = new AdsStream(0xFA0 * 50);
                AdsBinaryReader adsReader = new AdsBinaryReader(adsStream);
                // The offset is 0x02000000 plus the BACnet ID, for example ID 5 gives 0x02000005;
                // this is the same value SaveBACnetId writes.
                int len = adsClient2.Read(0x8000004C, 0x02000000u + bacNetId, adsStream);
                // Read returns the byte count, and exactly that many bytes are turned into
                // identifiers.
                return BACnetExtensionCtrl.ExtentionHelper.Deserializer<BACnetDefinitions.BACnetObjectIdentifier>
                                                                                                             .RawDeserializeArray(adsReader.ReadBytes(len));
            }
            catch
            {
                //try in a slower way
                AdsStream adsStreamRead = new AdsStream(4);
                // Receives one 32-bit answer per request.
                AdsBinaryReader adsReaderRead = new AdsBinaryReader(adsStreamRead);

                // A 20-byte stream of which only the first 4 bytes, the index, are sent.
                AdsStream adsReadWrite = new AdsStream(20);
                AdsBinaryWriter adsWriterReadWrite = new AdsBinaryWriter(adsReadWrite);

                UInt32 idx = 0;

                // Index 0 asks for the number of objects.
                adsWriterReadWrite.Write(idx);
                // The read stream is rewound before each call so the reader starts at the answer.
                adsStreamRead.Position = 0;

                adsClient2.ReadWrite(0x8000004C, 0x02000000u + bacNetId,
                                  adsStreamRead, 0, 4, adsReadWrite, 0, 4);
                // A count of 0 yields an empty array and the loop does not run.
                UInt32 objCnt = adsReaderRead.ReadUInt32();
                BACnetDefinitions.BACnetObjectIdentifier[] retList = new BACnetDefinitions.BACnetObjectIdentifier[objCnt];
                for (idx = 1; idx <= objCnt; idx++)
                {
                    // Rewinding lets each request overwrite the same 4 index bytes.
                    adsReadWrite.Position = 0;
                    adsWriterReadWrite.Write(idx);
                    adsStreamRead.Position = 0;

                    adsClient2.ReadWrite(0x8000004C, 0x02000000u + bacNetId,
                                      adsStreamRead, 0, 4, adsReadWrite, 0, 4);
                    // Indices are 1-based on the wire, so for count 3 the requests 1, 2 and 3 fill
                    // slots 0, 1 and 2.
                    retList[idx - 1] = new BACnetDefinitions.BACnetObjectIdentifier(adsReaderRead.ReadUInt32());
                }
                return retList;
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches controls only through BeginInvoke. Any exception,
        /// whether from connect, parse or read, lands in the Offline branch.
        /// </summary>
        public void UpdateDeviceStatusThread()
        {
            if (ipItem == null)
                return;
            try
            {
                // Normally false, because the finally block below always installs a fresh client.
                if (!adsClient2.IsConnected)
                {
                    deviceNetId = new AmsNetId(BACnetExtensionCtrl.ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId));
                    adsClient2.Connect(deviceNetId, adsPort);
                    adsClient2.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
                }
                if (adsClient2.IsConnected)
                {
                    MethodInvoker d1 = null;
                    MethodInvoker d2 = null;
                    {
                        // A non-numeric BACnet ID throws here and shows the device as Offline.
                        UInt32 bacNetId = UInt32.Parse(bacNetIdBox.Text);
                        objList = GetObjectList(adsClient2, bacNetId);
                        
                        // The lambda reads objList when it runs on the UI thread, not when it is
                        // posted.
                        d1 = () => {devStatusLabel.Text = "Online ( " + objList.Length.ToString() + " Objects )";};
                        this.BeginInvoke(d1);
                        d2 = () => { devStatusLabel.ForeColor = System.Drawing.Color.Green; };
                        this.BeginInvoke(d2);

                        bool selObjIdExistsOnServer = false;
                        // The sentinel means there is no explicit ID, so the ID is never reported
                        // as present on the server.
                        if (selObjId.objId != UInt32.MaxValue)
                        {
                            for(int i = 0; i < objList.Length; i++)
                            {
                                if (objList[i].objId == selObjId.objId) selObjIdExistsOnServer = true;
                            }

                        }
                        // Whether the selected type may be created or deleted dynamically decides
                        // the button states below.
                        bool objDynCreateable = BACnetDefinitions.ObjectTypeInfo.isDynCreateable(selObjType);
                        bool objDynDeleteable = BACnetDefinitions.ObjectTypeInfo.isDynDeleteable(selObjType);

                        // The branch below reads the checkbox live, which may differ from its
                        // state when selObjId was captured.
                        if (selObjIdExistsOnServer) //Obj already Exists on Server -> Create button disabled
                        {
                            if (!autoIdCheckBox.Checked)
                            {
                                MethodInvoker d4 = () => { createObjButton.Enabled = false; };
                                this.BeginInvoke(d4);
                            }
                            else
                            {
                                MethodInvoker d3 = () => { createObjButton.Enabled = objDynCreateable; };
                                this.BeginInvoke(d3);
                            }
                            MethodInvoker d6 = () => { delObjButton.Enabled = objDynDeleteable; };
                            this.BeginInvoke(d6);
                        }
                        else
                        {
                            // An ID not present on the server cannot be deleted, so Delete is
                            // disabled and Create follows the type's rule.
                            MethodInvoker d3 = () => { createObjButton.Enabled = objDynCreateable; };
                            this.BeginInvoke(d3);

                            MethodInvoker d4 = () => { delObjButton.Enabled = false; };
                            this.BeginInvoke(d4);
                        }
                    }
                    
                    // A completed list read is what enables View Objects.
                    MethodInvoker d7 = () => { viewObjectsButton.Enabled = true; };
                    this.BeginInvoke(d7);

                 }
                else
                {            
                    // Without a connection nothing can be listed, created or deleted.
                    MethodInvoker d9 = () => { createObjButton.Enabled = false; };
                    this.BeginInvoke(d9);

                    MethodInvoker d10 = () => { delObjButton.Enabled = false; };
                    this.BeginInvoke(d10);

                    MethodInvoker d11 = () => { viewObjectsButton.Enabled = false; };
                    this.BeginInvoke(d11);
                }
            }
            
            catch (Exception) //ERROR OFFLINE
            {
                // BeginInvoke throws once the control's handle is gone, so these posts are wrapped
                // again.
                try
                {   MethodInvoker d1= () => { devStatusLabel.Text = "Offline"; };
                    this.BeginInvoke(d1);
                    MethodInvoker d2 = () => { devStatusLabel.ForeColor = System.Drawing.Color.Red; };
                    this.BeginInvoke(d2);

                    MethodInvoker d3 = () => { createObjButton.Enabled = false; };
                    this.BeginInvoke(d3);

                    MethodInvoker d4 = () => { delObjButton.Enabled = false; };
                    this.BeginInvoke(d4);

                    MethodInvoker d5 = () => { viewObjectsButton.Enabled = false; };
                    this.BeginInvoke(d5);
                }
                catch (Exception)
                {  } //dialog already closed
            }
            finally
            {
                try
                {
                    // Errors from Dispose are ignored, and a new client is installed in any case
                    // so the next poll reconnects.
                    adsClient2.Dispose();
                }
                catch (Exception) { }
                adsClient2 = new TcAdsClient();
            } 
                
        }
        private void ExtensionPP_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Called during COM registration with the full registry path of the class key. It adds a
        /// Control subkey and records the assembly location as CodeBase under InprocServer32.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterClass(string key)
        {
            // strip off HKEY_CLASS_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            // Registry.ClassesRoot expects a path relative to the hive, so the hive prefix is
            // removed.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // and create the Control SubKey
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // next open up InprocServer32
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);

            // and store the location of the managing DLL
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);

            // finally close the InprocServer32 key
            inprocServer32.Close();

            // close of the CLSID\{guid} key
            k.Close();
        }

        /// <summary>
        /// Called during COM unregistration; passing false to DeleteSubKey means a missing key
        /// raises no error.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            // strip off HKEY_CLASS_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // open HKCR\CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // delete the Control Subkey
            k.DeleteSubKey("Control", false);

            // open the InProcServer32 subkey
            RegistryKey ipsKey = k.OpenSubKey("InprocServer32", true);

            // delete the CodeBase key
            k.DeleteSubKey("CodeBase", false);

            // close the key
            k.Close();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Writes the BACnet ID to the node's XML and keeps its first child's object identifier at
        /// 0x02000000 plus the ID; for example, ID 12 gives 0x0200000C. Throws if the box text is
        /// not a UInt32.
        /// </summary>
        private void SaveBACnetId()
        {
            string strXml = ipItem.ProduceXml(false);
            doc.LoadXml(strXml);
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", UInt32.Parse(bacNetIdBox.Text));
            // Consuming the edited XML pushes the values into the tree item.
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(ipItem, doc);

            //Refresh CFG Structs:
            ITcSmTreeItem propFile = ipItem.get_Child(1);
            strXml = propFile.ProduceXml(false);
            doc.LoadXml(strXml);
            UInt32 objId = 0x02000000u + UInt32.Parse(bacNetIdBox.Text);
            // The child is written only when its stored identifier differs, which skips an XML
            // round trip on repeated saves.
            if (BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier") != objId)
            {
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", objId);
                BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(propFile, doc);
            }
        }

        /// <summary>
        /// Keeps the ID between 0 and 4194302. For example, 5000000 is clamped to 4194302, and
        /// setting Text re-enters this handler, which saves the clamped value before the outer call
        /// saves it again.
        /// </summary>
        private void bacNetIdBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UInt32 val = UInt32.Parse(bacNetIdBox.Text);
                if (val > 4194302u)
                {
                    val = 4194302u;
                    bacNetIdBox.Text = val.ToString();
                    BACnetExtensionCtrl.ExtentionHelper.GuiHelper.ShowErrorToolTip(BACnetExtensionCtrl.ExtentionHelper.LangHelper.ResMan.GetString("BACNETIDERROR"), bacNetIdBox);
                }               
                SaveBACnetId();
            }
            catch (Exception)
            {
                // Empty, negative, non-numeric or out-of-range UInt32 text lands here; resetting
                // the text to "0" re-enters the handler and saves 0.
                BACnetExtensionCtrl.ExtentionHelper.GuiHelper.ShowErrorToolTip(BACnetExtensionCtrl.ExtentionHelper.LangHelper.ResMan.GetString("BACNETIDERROR"), bacNetIdBox);
                bacNetIdBox.Text = "0";
                SaveBACnetId();
            }
            
        }

        /// <summary>
        /// The checkbox's checked state means an explicit instance ID is typed in. When it is
        /// unchecked, or when parsing or the type cast fails, the method returns the
        /// UInt32.MaxValue sentinel.
        /// </summary>
        private BACnetDefinitions.BACnetObjectIdentifier GetSelectedObjectId()
        {
            BACnetDefinitions.BACnetObjectIdentifier retObjId;
            if (!autoIdCheckBox.Checked)
            {
                retObjId.objId = UInt32.MaxValue;
                return retObjId;
            }
            
            try
            {
                // The typed number is stored first, then SetObjType applies the type chosen in the
                // combobox.
                retObjId.objId = UInt32.Parse(objIdBox.Text);
                retObjId.SetObjType((BACnetDefinitions.BACnetObjectType)objTypeBox.SelectedItem);
            }
            catch (Exception)
            {
                // A null SelectedItem also throws in the cast above and ends here.
                retObjId.objId = UInt32.MaxValue; //invalid
            }
            return retObjId;
        }
        /// <summary>
        /// Creates an unnamed child whose attribute is 0x3060000 plus the type value (type 2 gives
        /// 0x3060002), stores the object ID in its XML, and opens the init dialog on that child in
        /// offline view mode.
        /// </summary>
        private void GetCreateObjInitCmds(BACnetDefinitions.CreateObjectCfg objCfg)
        {
            UInt32 attrs = 0x3060000u + (UInt32)objCfg.objType;
            ITcSmTreeItem cItem = ipItem.CreateChild("", 48, "", attrs);
            string strXml = cItem.ProduceXml(false);
            doc.LoadXml(strXml);
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc, 
                                                                              "TcIoBACnetPropCfg_PropObjectIdentifier", 
                                                                              objCfg.objId.objId.ToString());
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(cItem, doc);

            BACnetExtensionCtrl.Controls.CreateObjInitDlg objInitDlg = new BACnetExtensionCtrl.Controls.CreateObjInitDlg();
            objInitDlg.objProp.offlineViewMode = true; 
            // Init2 is called directly because the dialog's page is used outside the
            // system-manager host.
            objInitDlg.objProp.Init2(this._ipSysMan, cItem, null, true, false, 0);
            objInitDlg.objProp.SetActivate(true);
            objInitDlg.ShowDialog();
        }

        /// <summary>
        /// Starts at instance 0 of the given type and adds 1 to the raw objId while any entry of
        /// objList matches it. If instances 0 and 1 exist, it returns instance 2. Requires objList
        /// to be non-null.
        /// </summary>
        private BACnetDefinitions.BACnetObjectIdentifier GetAutoId(BACnetDefinitions.BACnetObjectType objType)
        {
            BACnetDefinitions.BACnetObjectIdentifier objId = new BACnetDefinitions.BACnetObjectIdentifier();
            objId.SetObjType(objType);
            objId.SetInstanceId(0u);
            bool objIdFound = false;
            do
            {
                objIdFound = false;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].objId == objId.objId)
                        objIdFound = true;
                }
                if (objIdFound)
                    objId.objId++;
            } while (objIdFound);
            return objId;
        }
        #region Buttons
        /// <summary>
        /// Holding Shift opens the bulk-create dialog instead of creating one object.
        /// </summary>
        private void createObjButton_Click(object sender, EventArgs e)
        {
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                BACnetClientSettings_CreateRemoteObjects(sender, e);
                return;
            }

            if (objTypeBox.SelectedItem == null) return;
            // The button stays disabled until a later status poll enables it again.
            createObjButton.Enabled = false;

            // Connects on first use; adsReader is bound to the shared adsStream at the same time.
            if (!adsClient.IsConnected)
            {
                deviceNetId = new AmsNetId(BACnetExtensionCtrl.ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId));
                adsClient.Connect(deviceNetId, adsPort);
                adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
            }
            if (adsClient.IsConnected)
            {
                BACnetDefinitions.CreateObjectCfg objCfg = new BACnetDefinitions.CreateObjectCfg();
                objCfg.objType = (BACnetDefinitions.BACnetObjectType)objTypeBox.SelectedItem;
                
                if(autoIdCheckBox.Checked)
                {
                    // In explicit mode an unparsable ID yields the UInt32.MaxValue sentinel, which
                    // is sent as is.
                    objCfg.objId = GetSelectedObjectId();
                }
                else
                {
                    objCfg.objId.SetObjType(objCfg.objType);
                    // Instance 4194303 is one above the largest value the ID boxes accept.
                    objCfg.objId.SetInstanceId(4194303u);
                }

                objCfg.isRemoteObj = true;
                // The struct's raw bytes go to the start of adsStream, and only buffer.Length
                // bytes are sent.
                byte[] buffer = BACnetExtensionCtrl.ExtentionHelper.Deserializer<BACnetDefinitions.CreateObjectCfg>.RawSerialize(objCfg);
                AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsStream);
                adsStream.Position = 0;
                adsWriter.Write(buffer);
                try {

                    adsClient.Write(0x80800000, 0, adsStream, 0, buffer.Length);

                    // With an explicit ID the single new tree child can be added directly;
                    // otherwise the tree is rebuilt by a scan.
                    if (autoIdCheckBox.Checked)
                    {
                        // The attribute is 0x3060100 plus the type value, and the first name has
                        // the form Type_Instance; it is replaced below.
                        UInt32 attrs = 0x3060100u + (UInt32)objCfg.objType;
                        string name = objCfg.objType.ToString() + "_" + objCfg.objId.GetInstanceId().ToString();
                        ITcSmTreeItem cItem = ipItem.CreateChild(name, 48, "", attrs);
                        string strXml = cItem.ProduceXml(true);
                        doc.LoadXml(strXml);
                        BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc,
                                                                                          "TcIoBACnetPropCfg_PropObjectIdentifier",
                                                                                          objCfg.objId.objId.ToString());
                        BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(cItem, doc);

                        // The module name is taken from the child's XML and added in parentheses
                        // to the final name.
                        string devName = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                        // Reads the server's name for the object; a failed read leaves buflen at
                        // 0.
                        adsStream.Position = 0;
                        int buflen = 0;
                        try
                        {
                            buflen = adsClient.Read(0x8000004D, objCfg.objId.objId, adsStream);
                        }
                        catch (Exception) { }

                        // Uses the server's name when one came back, otherwise a short type name
                        // plus the instance, for example instance 7 gives "<short name>_7
                        // (<module>)".
                        if (buflen > 0)
                        {
                            //DeviceName:
                            char[] objName = adsReader.ReadChars(buflen);
                            cItem.Name = new string(objName) + " " + devName;
                        }
                        else
                        {
                            // Relies on BACnetObjectTypeShort listing its names in the same order
                            // as the numeric type values.
                            string strObjType = Enum.GetNames(typeof(BACnetDefinitions.BACnetObjectTypeShort))
                                .GetValue((int)objCfg.objId.GetObjType()).ToString();

                            string objName = strObjType + "_" + objCfg.objId.GetInstanceId().ToString();
                            cItem.Name = objName + " " + devName;
                        }

                        UpdateDeviceStatus();
                    }
                    else
                    {
                        // The server chose the instance, so a full scan picks up the new object.
                        BACnetDeviceExtension scanAndAddFunct = new BACnetDeviceExtension();
                        scanAndAddFunct.ScanAndAddObjects(ipItem, _ipSysMan, false);
                        UpdateDeviceStatus();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Object creation not succesful (" + ex.Message + ")");
                }

                // Any overlapping refresh is dropped while a poll thread is still alive.
                UpdateDeviceStatus();
            }
        }
        /// <summary>
        /// Sends a delete for the selected ID, then removes the tree child whose stored object
        /// identifier matches. If several children match, the last one found is removed.
        /// </summary>
        private void delObjButton_Click(object sender, EventArgs e)
        {
            // Same lazy connect as the create path.
            if (!adsClient.IsConnected)
            {
                deviceNetId = new AmsNetId(BACnetExtensionCtrl.ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId));       
                adsClient.Connect(deviceNetId, adsPort);
                adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
                adsReader = new AdsBinaryReader(adsStream); 
            } 
            if (adsClient.IsConnected)
            {
                BACnetDefinitions.CreateObjectCfg objCfg = new BACnetDefinitions.CreateObjectCfg();
                objCfg.objType = (BACnetDefinitions.BACnetObjectType)objTypeBox.SelectedItem;
                objCfg.objId = GetSelectedObjectId();
                objCfg.isRemoteObj = true;
                byte[] buffer = BACnetExtensionCtrl.ExtentionHelper.Deserializer<BACnetDefinitions.CreateObjectCfg>.RawSerialize(objCfg);
                AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsStream);
                adsStream.Position = 0;
                adsWriter.Write(buffer);
                try
                {

                    // The delete request uses the same serialized layout as create, at a different
                    // index group.
                    adsClient.Write(0x81000000, 0, adsStream, 0, buffer.Length);

                    ITcSmTreeItem delObj = null;
                    for (int i = 0; i < ipItem.ChildCount; i++)
                    {
                        // Children are 1-based, hence i + 1.
                        ITcSmTreeItem myChild = ipItem.get_Child(i + 1);
                        string strXml = myChild.ProduceXml(true);
                        doc.LoadXml(strXml);

                        UInt32 myObjId = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueUInt32(doc,
                                                                                           "TcIoBACnetPropCfg_PropObjectIdentifier");
                        if (myObjId == objCfg.objId.objId)
                            delObj = myChild;
                    }
                    if(delObj != null)
                    {
                        // Children are removed by name, so the match is deleted through its Name.
                        ipItem.DeleteChild(delObj.Name);
                        UpdateDeviceStatus();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Object deletion not succesful (" + ex.Message + ")");
                }                
                UpdateDeviceStatus();
            }
        }
        /// <summary>
        /// UpdateDeviceStatus only starts an asynchronous poll, so the list shown is the one from
        /// the previous completed poll. Picking a non-Device entry switches to explicit-ID mode
        /// with that type and instance.
        /// </summary>
        private void viewObjectsButton_Click(object sender, EventArgs e)
        {
            UpdateDeviceStatus();
            if (objList == null)
                return;
            BACnetExtensionCtrl.Controls.ViewClientObjectsDialog viewObjectsDlg = new BACnetExtensionCtrl.Controls.ViewClientObjectsDialog();
            foreach (BACnetDefinitions.BACnetObjectIdentifier o in objList)
            {
                viewObjectsDlg.objListBox.Items.Add(o);
            }
            viewObjectsDlg.ShowDialog();
            if ((DialogResult.OK == viewObjectsDlg.DialogResult) && (viewObjectsDlg.objListBox.SelectedItem != null))
            {

                BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)viewObjectsDlg.objListBox.SelectedItem;
                // Checking the box resets objIdBox to "0" through its handler; the instance set
                // below then overwrites it.
                autoIdCheckBox.Checked = true;
                if (objId.GetObjType() != BACnetDefinitions.BACnetObjectType.Device)
                {
                    objIdBox.Text = objId.GetInstanceId().ToString();
                    objTypeBox.SelectedItem = objId.GetObjType();
                    UpdateDeviceStatus();
                }
            }
        }
        #endregion
        #region CBoxes


        /// <summary>
        /// In explicit mode, values of 4194303 or more become 4194302 and non-numeric text becomes
        /// "0"; both assignments re-enter this handler. The "Auto-ID" text of the other mode is
        /// never parsed.
        /// </summary>
        private void objIdBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if(autoIdCheckBox.Checked)
                {
                    UInt32 val = UInt32.Parse(objIdBox.Text);
                    if (UInt32.Parse(objIdBox.Text) >= 4194303u)
                        objIdBox.Text = (4194302u).ToString();
                }
            }
            catch (Exception)
            {
                objIdBox.Text = "0";
            }
            UpdateDeviceStatus();
        }

        /// <summary>
        /// Type changes alter which buttons apply, so the status is refreshed.
        /// </summary>
        private void objTypeBox_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateDeviceStatus();
        }
        #endregion
        /// <summary>
        /// Stores the address from ipBox.GetIpValue in the node's XML; the handler is attached only
        /// by InitBoxChangeHandler.
        /// </summary>
        private void ipBox_TextChanged(object sender, EventArgs e)
        {
            string strXml = ipItem.ProduceXml(false);
            doc.LoadXml(strXml);
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.ipAddr", ipBox.GetIpValue());
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(ipItem, doc);
        }

        /// <summary>
        /// Wired in the designer, so this also runs while Init2 sets the loaded port; the text is
        /// written unparsed.
        /// </summary>
        private void udpPortBox_TextChanged(object sender, EventArgs e)
        {
            string strXml = ipItem.ProduceXml(false);
            doc.LoadXml(strXml);
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetUdpPort", udpPortBox.Text);
            BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(ipItem, doc);
        }

        /// <summary>
        /// Creates a run of objects of one type, starting at the dialog's instance and adding 1
        /// each time; start 10 with count 3 gives 10, 11 and 12.
        /// </summary>
        private void BACnetClientSettings_CreateRemoteObjects(object sender, EventArgs e)
        {
            if (!adsClient.IsConnected)
            {
                deviceNetId = new AmsNetId(BACnetExtensionCtrl.ExtentionHelper.AdsHelper.ConvertUint64ToNetIdString(netId));
                adsClient.Connect(deviceNetId, adsPort);
                adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
                adsReader = new AdsBinaryReader(adsStream);
            }
            if (adsClient.IsConnected)
            {
                BACnetExtensionCtrl.Controls.CreateMultipleRemteObjectsDialog  dlgCreateMultipleRemtoeObjs = new BACnetExtensionCtrl.Controls.CreateMultipleRemteObjectsDialog();
                dlgCreateMultipleRemtoeObjs.ShowDialog();
                if (dlgCreateMultipleRemtoeObjs.DialogResult == DialogResult.OK)
                {
                    BACnetDefinitions.BACnetObjectIdentifier objName;
                    // As in GetSelectedObjectId, the instance goes into objId first and SetObjType
                    // then applies the type.
                    objName.objId = (UInt32)dlgCreateMultipleRemtoeObjs.instIdBox.Value;
                    objName.SetObjType((BACnetDefinitions.BACnetObjectType)dlgCreateMultipleRemtoeObjs.objTypeBox.SelectedItem);
                    bool createTreeItems = dlgCreateMultipleRemtoeObjs.createTreeItemsCheckBox.Checked;

                    for (UInt32 i = 0; i < (UInt32)dlgCreateMultipleRemtoeObjs.nrOfObjectsBox.Value; i++)
                    {
                        CreateRemoteDynObject(objName, createTreeItems);
                        objName.SetInstanceId(objName.GetInstanceId() + 1);
                    }
                    // When tree items are created, each creation already refreshes the status, so
                    // only the other case refreshes here.
                    if (createTreeItems == false)
                    {
                        UpdateDeviceStatus();
                    }

                }

            }
        }
        /// <summary>
        /// Sends one create request and, on request, adds a matching tree child. Exceptions are
        /// swallowed, so a failed object in a bulk run is skipped without notice. It returns the ID
        /// it was given.
        /// </summary>
        private BACnetDefinitions.BACnetObjectIdentifier CreateRemoteDynObject(BACnetDefinitions.BACnetObjectIdentifier objId, bool createTreeItems)
        {
            BACnetDefinitions.CreateObjectCfg objCfg = new BACnetDefinitions.CreateObjectCfg();
            objCfg.objType = objId.GetObjType();
            objCfg.objId = objId;
            objCfg.isRemoteObj = true;
            byte[] buffer = BACnetExtensionCtrl.ExtentionHelper.Deserializer<BACnetDefinitions.CreateObjectCfg>.RawSerialize(objCfg);
            AdsBinaryWriter adsWriter = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            adsWriter.Write(buffer);
            try
            {
                adsClient.Write(0x80800000, 0, adsStream, 0, buffer.Length);
                if (createTreeItems)
                {
                    // Same attribute and name scheme as the single-create path, but the name is
                    // not replaced by the server's name.
                    UInt32 attrs = 0x3060100u + (UInt32)objCfg.objType;
                    string name = objCfg.objType.ToString() + "_" + objCfg.objId.GetInstanceId().ToString();

                    //childs are still sorted by number not by creation time -> correct order will not be preserved in scan case
                    ITcSmTreeItem cItem = ipItem.CreateChild(name, 48, "", attrs);
                    string strXml = cItem.ProduceXml(true);
                    doc.LoadXml(strXml);
                    BACnetExtensionCtrl.ExtentionHelper.XmlHelper.WriteParameterValue(doc,
                                                                                      "TcIoBACnetPropCfg_PropObjectIdentifier",
                                                                                      objCfg.objId.objId.ToString());
                    BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ConsumeParameterValues(cItem, doc);
                    UpdateDeviceStatus();
                }
            }
            catch (Exception)
            {
            }
            return objId;
        }
        /// <summary>
        /// Rebuilds the node's child items from the server through the shared scan helper.
        /// </summary>
        private void scanButton_Click(object sender, EventArgs e)
        {
            BACnetDeviceExtension scanAndAdd = new BACnetDeviceExtension();
            scanAndAdd.ScanAndAddObjects(ipItem, _ipSysMan, false);
        }

        /// <summary>
        /// Checked means a typed instance ID, starting at "0"; unchecked shows a disabled "Auto-ID"
        /// box. Each Text change triggers objIdBox_TextChanged and with it a status refresh.
        /// </summary>
        private void autoIdCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (autoIdCheckBox.Checked)
            {
                objIdBox.Enabled = true;
                objIdBox.TextAlign = HorizontalAlignment.Left;
                objIdBox.Text = "0";
            }
            else
            {
                objIdBox.Enabled = false;
                objIdBox.TextAlign = HorizontalAlignment.Center;
                objIdBox.Text = "Auto-ID";
            }
        }
        #region GUI Handling

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Created disabled in InitializeComponent, so its value is normally set only by Init2.
        /// </summary>
        private IpTextBox ipBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Read-only: the ADS port is shown but never edited here.
        /// </summary>
        private System.Windows.Forms.TextBox adsPortBox;
        private System.Windows.Forms.TextBox bacNetIdBox;
        private System.Windows.Forms.GroupBox DeviceDiagnosis;
        private System.Windows.Forms.Label devStatusLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button createObjButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox objIdBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox objTypeBox;
        private System.Windows.Forms.Button delObjButton;
        private System.Windows.Forms.Button viewObjectsButton;
        private System.Windows.Forms.TextBox udpPortBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button scanButton;
        private System.Windows.Forms.CheckBox autoIdCheckBox;

        /// <summary>
        /// Releases the designer component container before the base class disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Most handlers are wired here, but those for ipBox and bacNetIdBox are
        /// wired later by InitBoxChangeHandler. objIdBox starts disabled with "Auto-ID" to match
        /// the unchecked checkbox.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ipBox = new IpTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.udpPortBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.adsPortBox = new System.Windows.Forms.TextBox();
            this.bacNetIdBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.DeviceDiagnosis = new System.Windows.Forms.GroupBox();
            this.devStatusLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.viewObjectsButton = new System.Windows.Forms.Button();
            this.delObjButton = new System.Windows.Forms.Button();
            this.createObjButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.objIdBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.objTypeBox = new System.Windows.Forms.ComboBox();
            this.scanButton = new System.Windows.Forms.Button();
            this.autoIdCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.DeviceDiagnosis.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ipBox);
            this.groupBox1.Location = new System.Drawing.Point(13, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 60);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Remote IP Settings";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server IP Address";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // ipBox
            // 
            this.ipBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ipBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipBox.Enabled = false;
            this.ipBox.Location = new System.Drawing.Point(123, 22);
            this.ipBox.Name = "ipBox";
            this.ipBox.Size = new System.Drawing.Size(167, 23);
            this.ipBox.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.udpPortBox);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.adsPortBox);
            this.groupBox2.Controls.Add(this.bacNetIdBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(13, 80);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(303, 108);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Identification";
            // 
            // udpPortBox
            // 
            this.udpPortBox.Location = new System.Drawing.Point(123, 76);
            this.udpPortBox.Name = "udpPortBox";
            this.udpPortBox.ReadOnly = true;
            this.udpPortBox.Size = new System.Drawing.Size(58, 20);
            this.udpPortBox.TabIndex = 5;
            this.udpPortBox.Text = "47808";
            this.udpPortBox.TextChanged += new System.EventHandler(this.udpPortBox_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Udp Port";
            // 
            // adsPortBox
            // 
            this.adsPortBox.Location = new System.Drawing.Point(123, 47);
            this.adsPortBox.Name = "adsPortBox";
            this.adsPortBox.ReadOnly = true;
            this.adsPortBox.Size = new System.Drawing.Size(58, 20);
            this.adsPortBox.TabIndex = 3;
            // 
            // bacNetIdBox
            // 
            this.bacNetIdBox.Location = new System.Drawing.Point(123, 17);
            this.bacNetIdBox.Name = "bacNetIdBox";
            this.bacNetIdBox.Size = new System.Drawing.Size(58, 20);
            this.bacNetIdBox.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Ads Port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "BACnet ID";
            // 
            // DeviceDiagnosis
            // 
            this.DeviceDiagnosis.Controls.Add(this.devStatusLabel);
            this.DeviceDiagnosis.Controls.Add(this.label4);
            this.DeviceDiagnosis.Location = new System.Drawing.Point(13, 194);
            this.DeviceDiagnosis.Name = "DeviceDiagnosis";
            this.DeviceDiagnosis.Size = new System.Drawing.Size(303, 55);
            this.DeviceDiagnosis.TabIndex = 2;
            this.DeviceDiagnosis.TabStop = false;
            this.DeviceDiagnosis.Text = "Device Diagnosis";
            // 
            // devStatusLabel
            // 
            this.devStatusLabel.AutoSize = true;
            this.devStatusLabel.Location = new System.Drawing.Point(120, 27);
            this.devStatusLabel.Name = "devStatusLabel";
            this.devStatusLabel.Size = new System.Drawing.Size(0, 13);
            this.devStatusLabel.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Status";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.autoIdCheckBox);
            this.groupBox3.Controls.Add(this.scanButton);
            this.groupBox3.Controls.Add(this.viewObjectsButton);
            this.groupBox3.Controls.Add(this.delObjButton);
            this.groupBox3.Controls.Add(this.createObjButton);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.objIdBox);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.objTypeBox);
            this.groupBox3.Location = new System.Drawing.Point(13, 256);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(303, 105);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Dynamic Object Management";
            // 
            // viewObjectsButton
            // 
            this.viewObjectsButton.Location = new System.Drawing.Point(10, 74);
            this.viewObjectsButton.Name = "viewObjectsButton";
            this.viewObjectsButton.Size = new System.Drawing.Size(101, 23);
            this.viewObjectsButton.TabIndex = 8;
            this.viewObjectsButton.Text = "View Objects";
            this.viewObjectsButton.UseVisualStyleBackColor = true;
            this.viewObjectsButton.Click += new System.EventHandler(this.viewObjectsButton_Click);
            // 
            // delObjButton
            // 
            this.delObjButton.Location = new System.Drawing.Point(122, 74);
            this.delObjButton.Name = "delObjButton";
            this.delObjButton.Size = new System.Drawing.Size(80, 23);
            this.delObjButton.TabIndex = 7;
            this.delObjButton.Text = "Delete";
            this.delObjButton.UseVisualStyleBackColor = true;
            this.delObjButton.Click += new System.EventHandler(this.delObjButton_Click);
            // 
            // createObjButton
            // 
            this.createObjButton.Location = new System.Drawing.Point(211, 74);
            this.createObjButton.Name = "createObjButton";
            this.createObjButton.Size = new System.Drawing.Size(80, 23);
            this.createObjButton.TabIndex = 6;
            this.createObjButton.Text = "Create";
            this.createObjButton.UseVisualStyleBackColor = true;
            this.createObjButton.Click += new System.EventHandler(this.createObjButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Instance ID";
            // 
            // objIdBox
            // 
            this.objIdBox.Enabled = false;
            this.objIdBox.Location = new System.Drawing.Point(123, 46);
            this.objIdBox.Name = "objIdBox";
            this.objIdBox.Size = new System.Drawing.Size(79, 20);
            this.objIdBox.TabIndex = 4;
            this.objIdBox.Text = "Auto-ID";
            this.objIdBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.objIdBox.TextChanged += new System.EventHandler(this.objIdBox_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Object Type";
            // 
            // objTypeBox
            // 
            this.objTypeBox.FormattingEnabled = true;
            this.objTypeBox.Location = new System.Drawing.Point(123, 19);
            this.objTypeBox.Name = "objTypeBox";
            this.objTypeBox.Size = new System.Drawing.Size(167, 21);
            this.objTypeBox.TabIndex = 0;
            this.objTypeBox.SelectedValueChanged += new System.EventHandler(this.objTypeBox_SelectedValueChanged);
            // 
            // scanButton
            // 
            this.scanButton.Location = new System.Drawing.Point(211, 45);
            this.scanButton.Name = "scanButton";
            this.scanButton.Size = new System.Drawing.Size(80, 23);
            this.scanButton.TabIndex = 9;
            this.scanButton.Text = "Scan";
            this.scanButton.UseVisualStyleBackColor = true;
            this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
            // 
            // autoIdCheckBox
            // 
            this.autoIdCheckBox.AutoSize = true;
            this.autoIdCheckBox.Location = new System.Drawing.Point(96, 50);
            this.autoIdCheckBox.Name = "autoIdCheckBox";
            this.autoIdCheckBox.Size = new System.Drawing.Size(15, 14);
            this.autoIdCheckBox.TabIndex = 10;
            this.autoIdCheckBox.UseVisualStyleBackColor = true;
            this.autoIdCheckBox.CheckedChanged += new System.EventHandler(this.autoIdCheckBox_CheckedChanged);
            // 
            // BACnetClientSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.DeviceDiagnosis);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "BACnetClientSettings";
            this.Size = new System.Drawing.Size(340, 378);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.DeviceDiagnosis.ResumeLayout(false);
            this.DeviceDiagnosis.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Called once from Init2; a second call would subscribe each handler again, so every edit
        /// would be written twice.
        /// </summary>
        public void InitBoxChangeHandler()
        {
            this.ipBox.TextChanged += new EventHandler(this.ipBox_TextChanged);
            this.bacNetIdBox.TextChanged += new EventHandler(this.bacNetIdBox_TextChanged);
        }
    }
}
