/*
 * Property page for a BACnet client item in the TwinCAT System Manager. It reads the item's XML
 * parameters into edit boxes, writes user edits back through XmlHelper, and talks to the device
 * over ADS to list, create and delete remote objects and to run BACnet device services. Init2 is
 * the entry point: it loads the client item's XML, then the parent device's XML, fills the boxes,
 * and only then hooks the change handlers, so the initial fills write nothing back.
 * UpdateDeviceStatus starts a worker thread that reads the remote object list over adsClient2 and
 * posts label and button changes back to the UI thread with BeginInvoke. The shared XmlDocument
 * doc is reloaded from a tree item before each read or write, while the click handlers use a
 * second client, adsClient, connected on demand to the same net ID and port.
 */
namespace TwinCAT.BACnet.ExtensionControls
{

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;
    using System.Windows.Forms;
    using TCatSysManagerLib;

    using TwinCAT.Ads;
    using TwinCAT.BACnet.Extension;

    using TwinCAT.BACnet.BACnetDefinitions;
    using TwinCAT.BACnet.Ads;

    using TwinCAT.BACnet.Library;

    using TwinCAT.BACnet.Controls;
    using TwinCAT.BACnet.ExtensionHelper;


    /// <summary>
    /// Summary description for BACnetClientSettings.
    /// </summary>
    [ComVisible(true), Guid("89BB4535-5A89-43a0-89C5-19A4697E5C5E"), ProgId("BACnetClientSettings.ExtensionPP")]
    public class BACnetClientSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3, ITcSmExtensionPP2, ITcSmExtensionPP
    {
        #region "IExfPp"

        /// <summary>
        /// Title shown for the page, taken from the "SETTINGS" resource string through
        /// LangHelper.ResMan.
        /// </summary>
        public string Caption
        {
            get
            {
                return LangHelper.ResMan.GetString("SETTINGS");
            }
        }

        /// <summary>
        /// Client tree item stored by Init2. It stays null until then, which
        /// UpdateDeviceStatusThread checks before doing anything, and the finalizer releases it
        /// when it is a COM object.
        /// </summary>
        private ITcSmTreeItem _ipItem;
        /// <summary>
        /// Used to get the target net ID on every ADS connect, and passed on to
        /// BacnetClientConnection and the device scan.
        /// </summary>
        private ITcSysManager2 _ipSysMan;
        private ITcSmExtension _ipExtension;

        /// <summary>
        /// Empty. Init2 calls it after its own setup is done, so all initialisation lives in Init2.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        /// <summary>
        /// Order matters here: the revision must be known before controls are removed, the client
        /// item's values are read before doc is reloaded with the parent device's XML, and change
        /// handlers are attached only at the end.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipItem = ipItem;
            _ipExtension = ipExtension;
            _ipSysMan = ipSysMan;

            // The client item's XML goes into the shared doc; every read until the parent's XML is
            // loaded comes from this client item.
            string xml = ipItem.ProduceXml(true);

            doc.LoadXml(xml);

            // m_Rev keeps its default of 6 until this line; AdjustGuiforRevision and the UDP port
            // branch below both depend on it.
            m_Rev = BACnetDescription.GetRevision(doc);
            AdjustGuiforRevision();

            // The whole configured address is kept as an Int32. For MS/TP devices only its low
            // byte is used below.
            int ipAddr = XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.ipAddr");
            // Checked now because doc is replaced with the device XML further down, and this
            // parameter lives on the client item.
            bool hasManualAddress = XmlHelper.EnumParameterExists(doc, "ManualSlaveBindingAddr");

            this.ipBox.SetIpValue(ipAddr);
            // The port is truncated to ushort. A stored value of 0 means none was configured, and
            // a port is generated from the tree item instead.
            adsPort = (ushort)XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.adsPort");

            if (adsPort == 0)
            {
                adsPort = AdsHelper.GenerateAdsClientServerPort(ipItem);
            }

            this.adsPortBox.Text = adsPort.ToString();

            this.bacNetIdBox.Text = XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.bacNetId").ToString();

            // From revision 7 on, the client may carry its own TcIoBACnetUdpPort. If it does, that
            // port is editable and the check box is cleared. Otherwise the device's port is shown
            // read-only, or 47808 when the device has none. The check box's CheckedChanged handler
            // is not attached yet, so setting Checked here writes nothing.
            if (m_Rev > 6)
            {
                if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetUdpPort"))
                {
                    this.udpPortBox.Text = XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetUdpPort").ToString();
                    this.udpPortBox.ReadOnly = false;
                    this.useDeviceUdpPortCheckbox.Checked = false;
                }
                else
                {
                    this.useDeviceUdpPortCheckbox.Checked = true;
                    this.udpPortBox.ReadOnly = true;
                    // Reads the parent device's XML separately, leaving doc holding the client
                    // item.
                    XmlDocument deviceDoc = BACnetExtension.GetXml(ipItem.Parent);
                    if (XmlHelper.ValueParameterExists(deviceDoc, "TcIoBACnetUdpPort"))
                    {
                        this.udpPortBox.Text = XmlHelper.ReadParameterValueUInt16(deviceDoc, "TcIoBACnetUdpPort").ToString();
                    }
                    else
                    {
                        this.udpPortBox.Text = "47808";
                    }
                }
            }
            else
            {
                // Below revision 7 the port cannot be chosen: the check box is disabled and the
                // box shows a fixed read-only 47808.
                this.useDeviceUdpPortCheckbox.Enabled = false;
                this.udpPortBox.Text = "47808";
                this.udpPortBox.ReadOnly = true;
            }

            // doc now switches to the parent device. The net ID and the MS/TP test below read
            // device parameters, not client ones.
            xml = ipItem.Parent.ProduceXml(true);

            doc.LoadXml(xml);

            // The device's own AMS net ID. Every connect passes it, with the target net ID,
            // through AdsHelper.GetAdjustedNetId.
            netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

            this.Init(ipSysMan, ipItem, ipExtension);


            // For MS/TP devices the IP box is removed and the address label shows only the low
            // byte. For ipAddr 0x0A000005 the label reads "MS/TP Address: 5". The port check box
            // is relabelled "Manual Binding".
            m_bIsMsTpDevice = BACnetDeviceConfiguration.IsMsTpDevice(doc);

            if (m_bIsMsTpDevice == true)
            {
                if (this.netAddrGroupBox.Controls.Contains(this.ipBox))
                {
                    this.netAddrGroupBox.Controls.Remove(this.ipBox);
                }

                this.remoteAddrLabel.Text = "MS/TP Address: " + (ipAddr & 0xFF);
                useDeviceUdpPortCheckbox.Text = "Manual Binding";
                label7.Text = "Address: ";

                // manualAddrBox has a Maximum of 254 from the designer, and NumericUpDown throws
                // when Value exceeds Maximum. A low byte of 255 is therefore skipped, and the box
                // keeps its designer default of 128.
                if ((ipAddr & 0xFF) < 0xFF)
                    manualAddrBox.Value = (ipAddr & 0xFF);

                // The ManualSlaveBindingAddr parameter on the client item marks a manual binding.
                // Its presence enables the address box and ticks the check box; no handler is
                // attached yet, so nothing is written.
                if (hasManualAddress)
                {
                    manualAddrBox.Enabled = true;
                    useDeviceUdpPortCheckbox.Checked = true;
                }
            }
            else
            {
                // manualAddrBox and udpPortBox sit at the same position in groupBox2. Removing the
                // address box for non-MS/TP devices leaves only the port box visible.
                this.groupBox2.Controls.Remove(this.manualAddrBox);
            }
            // Attached last so that the Text, Checked and Value assignments above do not fire the
            // handlers that write to the XML.
            InitBoxChangeHandler();

        }
        #endregion

        #region "ITcExtension"

        /// <summary>
        /// Starts a background status refresh, then calls UpdateData(true), which drops a connected
        /// adsClient so that the next click handler reconnects.
        /// </summary>
        public void SetActivate(bool newActivateState)
        {
            UpdateDeviceStatus();
            System.Diagnostics.Trace.WriteLine("SetActive to " + newActivateState);
            this.UpdateData(true);
        }

        /// <summary>
        /// Only the save-and-validate call does anything. A connected adsClient is disposed and
        /// replaced by a fresh, unconnected one; the handlers reconnect it when they find
        /// IsConnected false.
        /// </summary>
        public void UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate)
            {
                if (this.adsClient.IsConnected)
                {
                    this.adsClient.Dispose();
                    this.adsClient = new TcAdsClient();
                }
            }
        }
        #endregion

        #region "ctor"
        /// <summary>
        /// Constructor.
        /// </summary>
        public BACnetClientSettings()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            // The combo box lists every BACnetObjectType except Device, ordered by enum name
            // because the SortedDictionary is keyed by the name string.
            SortedDictionary<string, BACnetObjectType> sortObjTypes = new SortedDictionary<string,BACnetObjectType>();
            foreach (Enum value in Enum.GetValues(typeof(BACnetObjectType)))
            {
                if ((BACnetObjectType)value != BACnetObjectType.Device)
                    sortObjTypes.Add(value.ToString(), (BACnetObjectType)value);
            }

            foreach (BACnetObjectType value in sortObjTypes.Values)
            {
                this.objTypeBox.Items.Add(value);
            }

            // Selects the second type in alphabetical order. objTypeBox_SelectedValueChanged is
            // already hooked by InitializeComponent, so this starts a status thread, which returns
            // at once because _ipItem is still null. Index 0 of disableMode is "All".
            this.objTypeBox.SelectedIndex = 1;
            this.disableMode.SelectedIndex = 0;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        ~BACnetClientSettings()
        {
            // Runs on the finalizer thread. It releases the runtime callable wrappers of the tree
            // item and system manager when they are COM objects.
            if (_ipItem != null && System.Runtime.InteropServices.Marshal.IsComObject(_ipItem))
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_ipItem);
            }

            if (_ipSysMan != null && System.Runtime.InteropServices.Marshal.IsComObject(_ipSysMan))
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_ipSysMan);
            }
        }

        /// <summary>
        /// Below revision 9 the backup/restore, communication control, file services and restart
        /// group boxes are removed entirely, so their buttons cannot be reached.
        /// </summary>
        private void AdjustGuiforRevision()
        {
            if (m_Rev < 9)
            {
                this.Controls.Remove(this.groupBox4);
                this.Controls.Remove(this.groupBox5);
                this.Controls.Remove(this.groupBox7);
                this.Controls.Remove(this.groupBox6);
            }
        }

        #endregion

        #region "device offline"

        /// <summary>
        /// Reader over adsStream. It is created when a click handler connects adsClient and is used
        /// to read an object's description after creation.
        /// </summary>
        private AdsBinaryReader adsReader;
        /// <summary>
        /// Recomputed on every connect. The status thread also uses it to open a
        /// BACnetDeviceConnection for the client scan results.
        /// </summary>
        private AmsNetId deviceNetId;
        /// <summary>
        /// Remote object list from the last successful refresh. It is null before the first one;
        /// viewObjectsButton_Click substitutes an empty array in that case.
        /// </summary>
        private BACnetObjectIdentifier[] objList;
        /// <summary>
        /// Revision of the client item's XML. It stays 6 until Init2 reads the real value.
        /// </summary>
        private uint m_Rev = 6;

        public bool updating = false;
        /// <summary>
        /// Worker thread of the last refresh. Its ThreadState decides whether UpdateDeviceStatus
        /// may start another.
        /// </summary>
        private System.Threading.Thread updateThread = null;

        /// <summary>
        /// Client used only by the status thread. The thread's finally block disposes it and
        /// creates a new one, so each refresh connects again.
        /// </summary>
        private TcAdsClient adsClient2 = new TcAdsClient();
        /// <summary>
        /// Selected object ID and type, copied on the UI thread by UpdateDeviceStatus and read by
        /// the worker when it decides the button states.
        /// </summary>
        private BACnetObjectIdentifier selObjId;
        private BACnetObjectType selObjType;

        /// <summary>
        /// 200000-byte buffer shared by the create, delete and description calls. Each writer
        /// resets Position to 0 before use.
        /// </summary>
        private AdsStream adsStream = new AdsStream(200000);

        /// <summary>
        /// Client for the create and delete clicks, connected lazily and replaced by
        /// UpdateData(true).
        /// </summary>
        private TcAdsClient adsClient = new TcAdsClient();

        /// <summary>
        /// One XmlDocument reused for every tree item. Each use starts with LoadXml, so earlier
        /// contents never carry over.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Copies the current selection into fields, then starts a worker unless the previous one
        /// is still running. It returns at once; the worker's results reach the controls later
        /// through BeginInvoke.
        /// </summary>
        public void UpdateDeviceStatus()
        {
            if (this.objTypeBox.SelectedItem != null)
            {
                this.selObjType = (BACnetObjectType)this.objTypeBox.SelectedItem;
            }
            this.selObjId = this.GetSelectedObjectId();
            if (updateThread == null)
            {
                updateThread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateDeviceStatusThread));
            }

            // A refresh starts only when the previous worker is not in the Running state. Calls
            // made while one runs start none; selObjType and selObjId above are still updated,
            // and the running worker reads them from these fields when it enables the buttons.
            if (updateThread.ThreadState != System.Threading.ThreadState.Running)
            {
                updateThread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateDeviceStatusThread));
                updateThread.Start();
            }
        }

        /// <summary>
        /// Reads the remote object list through adsClient2. It first tries one read of the whole
        /// list into a 200000-byte stream and deserialises the bytes as an array. If that throws,
        /// it falls back to reading one entry at a time.
        /// </summary>
        public BACnetObjectIdentifier[] GetObjectList(TcAdsClient adsClient, uint bacNetId)
        {
            try
            {
                AdsStream listStream = new AdsStream(200000);
                AdsBinaryReader listReader = new AdsBinaryReader(listStream);
                // The index offset is 0x02000000 plus the BACnet ID, the same value SaveBACnetId
                // writes into the comm object's identifier.
                int nBytes = this.adsClient2.Read(0x8000004C, 0x02000000u + bacNetId, listStream);

                return Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(listReader.ReadBytes(nBytes));
            }
            catch
            {
                AdsStream readStream = new AdsStream(4);
                AdsBinaryReader readReader = new AdsBinaryReader(readStream);

                AdsStream writeStream = new AdsStream(20);

                AdsBinaryWriter writeWriter = new AdsBinaryWriter(writeStream);

                uint instIndex = 0x00000000;
                writeWriter.Write(instIndex);
                readStream.Position = 0;

                this.adsClient2.ReadWrite(
                    0x8000004C,
                    0x02000000u + bacNetId,
                    readStream,
                    0,
                    4,
                    writeStream,
                    0,
                    4
                    );


                // First entry holds the number of objects
                uint nrOfObjects = readReader.ReadUInt32();

                // Sized from the count returned for index 0. A count of 0 yields an empty array
                // and the loop below does not run.
                BACnetObjectIdentifier[] objList = new BACnetObjectIdentifier[nrOfObjects];

                try
                {
                    // For lists of more than five objects the label is updated before the
                    // per-object reads begin. The closure reads objList.Length, which already
                    // equals the count. BeginInvoke throws when the control's handle is missing or
                    // gone, and that is swallowed here.
                    if (nrOfObjects > 5)
                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            devStatusLabel.Text = "Online ( " + objList.Length + " Objects )";
                            devStatusLabel.ForeColor = Color.Green;
                        }));
                }
                catch (Exception)
                {
                    // this is thrown some times...
                }

                // Index n returns the nth identifier. Each pass writes n at offset 0 and rewinds
                // readStream so the reader starts at the new value. For a count of 3, indices 1, 2
                // and 3 fill slots 0, 1 and 2.
                for (uint instId = 1; instId <= nrOfObjects; instId++)
                {
                    writeStream.Position = 0;
                    writeWriter.Write(instId);

                    readStream.Position = 0;

                    this.adsClient2.ReadWrite(
                        0x8000004C,
                        0x02000000u + bacNetId,
                        readStream,
                        0,
                        4,
                        writeStream,
                        0,
                        4
                        );

                    objList[instId - 1] = new BACnetObjectIdentifier(readReader.ReadUInt32());
                }

                return objList;
            }
        }

        /// <summary>
        /// Builds a fresh balloon tooltip with an info icon that stays up for 20 seconds. The
        /// caller may switch the icon to a warning.
        /// </summary>
        private ToolTip GetClientInfoToolTip()
        {
            ToolTip devComToolTip = new System.Windows.Forms.ToolTip();
            devComToolTip.ToolTipTitle = "Client Communication Parameter";
            devComToolTip.IsBalloon = true;
            devComToolTip.UseFading = true;
            devComToolTip.AutoPopDelay = 20000;
            devComToolTip.ToolTipIcon = ToolTipIcon.Info;

            return devComToolTip;
        }

        /// <summary>
        /// Returns the details of the first scan result whose device instance equals bacNetId, one
        /// field per line, or an empty string when none matches.
        /// </summary>
        private string GetClientInfoText(BACnetScanResult[] scanResult, uint bacNetId)
        {
            string statusText = "";

            foreach (BACnetScanResult result in scanResult)
            {

                if (result.deviceObjIdentifier.GetInstanceId() == bacNetId)
                {

                    statusText = "";
                    statusText += "Device:\t\t" + result.deviceObjIdentifier.GetInstanceId() + "\n";
                    // BitConverter.GetBytes returns machine-order bytes, and taking them in the
                    // order 3, 2, 1, 0 puts the high byte first. On a little-endian host,
                    // 0xC0A80001 prints as 192.168.0.1.
                    System.Net.IPAddress ipAddr = new System.Net.IPAddress( new byte[]{BitConverter.GetBytes(result.ipAddress)[3], BitConverter.GetBytes(result.ipAddress)[2], BitConverter.GetBytes(result.ipAddress)[1], BitConverter.GetBytes(result.ipAddress)[0]});
                    statusText += "IP Address:\t" + ipAddr.ToString() + "\n";
                    statusText += "UDP Port:\t" + result.udpPort + "\n";
                    statusText += "MAC Address:\t" + result.ethernetMacAddr + "\n";
                    // A network number of 0 means no routed address, so the line is left out.
                    if (result.netAddress.network_number > 0)
                    {
                        statusText += "Net Address:\t" + StructParser.StructToString(typeof(BACnetAddress), result.netAddress) + "\n";
                    }
                    statusText += "Vendor-ID:\t" + result.vendorId;

                    break;

                }
            }
            return statusText;
        }

        /// <summary>
        /// Returns the first scan result whose device instance matches, or a default-constructed
        /// BACnetScanResult when none does.
        /// </summary>
        private BACnetScanResult GetClientScanResult(BACnetScanResult[] scanResult, uint bacNetId)
        {
            foreach (BACnetScanResult result in scanResult)
            {
                if (result.deviceObjIdentifier.GetInstanceId() == bacNetId)
                {
                    return result;
                }
            }
            return new BACnetScanResult();
        }

        /// <summary>
        /// Runs on its own thread. It connects, reads the object list, compares it with the
        /// configured objects, sets the tooltip, address, status text and colour, and enables
        /// buttons. Every control change is posted through BeginInvoke, and any exception in the
        /// main block ends in the Offline state.
        /// </summary>
        public void UpdateDeviceStatusThread()
        {
            // check, if item was already deleted
            if (this._ipItem == null)
            {
                // The constructor's combo box event starts a refresh before Init2 has stored the
                // item, and that refresh ends here.
                return;
            }

            try
            {
                // Connects only when not already connected. Because the finally block below
                // replaces adsClient2 each time, this branch runs on every refresh.
                if (!adsClient2.IsConnected)
                {
                    deviceNetId = AdsHelper.GetAdjustedNetId(netId, this._ipSysMan.GetTargetNetId());
                    adsClient2.Connect(deviceNetId, adsPort);
                    adsClient2.Timeout = (int)Const.AdsBACnetTimeOut;
                }

                if (adsClient2.IsConnected)
                {
                    // The BACnet ID is parsed from the text box. Non-numeric text throws and ends
                    // in the Offline branch, as does any failure in GetObjectList.
                    uint bacNetId = uint.Parse(bacNetIdBox.Text);
                    this.objList = this.GetObjectList(adsClient2, bacNetId);

                    // check that all configured objects exist on the remote device
                    string objsNotFoundStr = "";
                    uint nrOfObjError = 0;
                    try
                    {
                        // Compares every object configured under the tree item with the remote
                        // list. Up to 15 missing names are listed, and the rest are counted: 18
                        // missing gives 15 names and "(3 more objects!)", while exactly 15 gives
                        // no suffix.
                        TreeItemHelper objTree = new TreeItemHelper();
                        objTree.InitObjTree(this._ipItem);


                        List<BACnetObjectIdentifier> bacList = new List<BACnetObjectIdentifier>(this.objList);
                        foreach (BACnetObjectInfo objInfo in objTree.m_objList)
                        {
                            // find plc object in list from remote device
                            if (bacList.Contains(objInfo.objId) == false)
                            {
                                if (objsNotFoundStr == "")
                                {
                                    // set header
                                    objsNotFoundStr = "Remote object(s) not found:\n";
                                }
                                if (nrOfObjError < 15)
                                {
                                    objsNotFoundStr += "    " + objInfo.objName + "\n";
                                }

                                nrOfObjError++;
                            }
                        }

                        if (nrOfObjError > 15)
                        {
                            objsNotFoundStr += "    ... \n(" + (nrOfObjError - 15) + " more objects!)";
                        }
                    }
                    catch (Exception)
                    {
                        // ignore - tooltip doesn't have to be set correctly
                    }

                    // get client infos
                    try
                    {
                        // Opened only to fetch the client scan results, which feed both the
                        // tooltip and the address display.
                        BACnetDeviceConnection devConn = new BACnetDeviceConnection(deviceNetId);
                        BACnetScanResult[] scanResult = devConn.GetClientInfos();
                        devConn.Dispose();
                        // define tooltip
                        ToolTip devComToolTip = GetClientInfoToolTip();
                        // get tooltip text that contains client infos

                        string toolTipText = GetClientInfoText(scanResult, bacNetId);

                        // set warning if there is an inconsistence between plc object list and remote object list
                        if (objsNotFoundStr != "")
                        {
                            devComToolTip.ToolTipIcon = ToolTipIcon.Warning;
                            toolTipText += "\n\n" + objsNotFoundStr;
                        }

                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            devComToolTip.SetToolTip(this.devStatusLabel, toolTipText);
                        }));

                        // set address for remote node
                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            // With no network number and a non-MS/TP device, the scanned IP is
                            // shown in ipBox. Otherwise ipBox is removed and the label shows
                            // either the MS/TP low byte or IP:port. A non-empty net address
                            // replaces that text, and a positive network number is appended, e.g.
                            // " [NetNr=5]".
                            BACnetScanResult bacnetScanResult = GetClientScanResult(scanResult, bacNetId);
                            if (bacnetScanResult.netAddress.network_number == 0 && m_bIsMsTpDevice == false)
                            {
                                this.ipBox.SetIpValue(bacnetScanResult.ipAddress);
                            }
                            else
                            {
                                // hide ip box
                                if (this.netAddrGroupBox.Controls.Contains(this.ipBox))
                                {
                                    this.netAddrGroupBox.Controls.Remove(this.ipBox);
                                }

                                string addr = m_bIsMsTpDevice ? "MS/TP Address: " + (bacnetScanResult.ipAddress & 0xFF) : "BACnet/IP Address: " + bacnetScanResult.GetIpAddress().ToString() + ":" + bacnetScanResult.udpPort;
                                // show bacnet/ip address instead
                                this.remoteAddrLabel.Text = bacnetScanResult.netAddress.IsEmpty() ? addr : "Remote Address: " + bacnetScanResult.netAddress.PrintAddress();

                                if (bacnetScanResult.netAddress.network_number > 0)
                                {
                                    this.remoteAddrLabel.Text += " [NetNr=" + bacnetScanResult.netAddress.network_number + "]";
                                }
                            }
                        }));
                    }
                    catch (Exception)
                    {
                        // ignore - tooltip doesn't have to be set correctly
                    }

                    // The object count is shown even when the client info step failed. The colour
                    // is green only when every configured object was found, orange otherwise.
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        devStatusLabel.Text = "Online ( " + objList.Length + " Objects )";
                    }));
                    // color green only when inconsistence between plc and remote objects was not detected
                    if (objsNotFoundStr == "")
                    {
                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            devStatusLabel.ForeColor = Color.Green;
                        }));
                    }
                    else
                    {
                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            devStatusLabel.ForeColor = Color.Orange;
                        }));
                    }

                    // uint.MaxValue is the marker GetSelectedObjectId returns when no instance is
                    // entered, so the search is skipped and the selection counts as absent.
                    bool foundSelObj = false;
                    if (this.selObjId.objId != uint.MaxValue)
                    {
                        for (int i = 0; i < this.objList.Length; i++)
                        {
                            if (this.objList[i].objId == this.selObjId.objId)
                            {
                                foundSelObj = true;
                            }
                        }
                    }

                    // Whether the selected type can be created or deleted at run time comes from
                    // ObjectTypeInfo and drives the two buttons below.
                    bool objDynCreateable = ObjectTypeInfo.isDynCreateable(this.selObjType);
                    bool objDynDeleteable = ObjectTypeInfo.isDynDeleteable(this.selObjType);

                    // If the selected ID already exists, Delete follows the type's delete flag,
                    // and Create follows its create flag only while the ID check box is ticked. If
                    // the ID is absent, Create follows the create flag and Delete is disabled.
                    if (foundSelObj)
                    {
                        // selected ObjId exists on the remote device
                        if (this.autoIdCheckBox.Checked == false)
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                this.createObjButton.Enabled = false;
                            }));
                        }
                        else
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                this.createObjButton.Enabled = objDynCreateable;
                            }));
                        }

                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.delObjButton.Enabled = objDynDeleteable;
                        }));
                    }
                    else
                    {
                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.createObjButton.Enabled = objDynCreateable;
                        }));

                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.delObjButton.Enabled = false;
                        }));

                    }

                    // Enabled only after a list was read, since the dialog shows objList.
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.viewObjectsButton.Enabled = true;
                    }));
                }
                else
                {
                    // Reached when Connect returned without a connection. The buttons are
                    // disabled, but the status label keeps its last text.
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.createObjButton.Enabled = false;
                    }));

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.delObjButton.Enabled = false;
                    }));

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.viewObjectsButton.Enabled = false;
                    }));
                }
            }
            catch (Exception)
            {
                // Any failure in the main block marks the device Offline in red and disables the
                // three buttons. The inner catch absorbs BeginInvoke failures when the control has
                // no handle.
                try
                {

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        devStatusLabel.Text = "Offline";
                    }));

                
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        devStatusLabel.ForeColor = Color.Red;
                    }));

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.createObjButton.Enabled = false;
                    }));

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.delObjButton.Enabled = false;
                    }));

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        this.viewObjectsButton.Enabled = false;
                    }));
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                try
                {
                    // The client is disposed and replaced after every run, successful or not, so
                    // the next refresh starts from a new connection.
                    this.adsClient2.Dispose();
                    this.adsClient2 = new TcAdsClient();
                }
                catch (Exception) { }
            }
        }
        #endregion

        private void ExtensionPP_Load(object sender, System.EventArgs e)
        {
        }

        // COM Registration - used when registering assembly in the GAC
        [ComRegisterFunction()]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as 
            // you don't need those strings for the registry class.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access
            Microsoft.Win32.RegistryKey k =
              Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key -
            // this allows it to show up in 
            // the ActiveX control container 
            Microsoft.Win32.RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            Microsoft.Win32.RegistryKey inprocServer32 =
            k.OpenSubKey("InprocServer32", true);
            // Assembly.CodeBase gives the assembly's location as a file URI. It is stored under
            // InprocServer32 of this class's CLSID key.
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }

        /// <summary>
        /// Counterpart of RegisterClass, run when the assembly is unregistered for COM. It takes
        /// the same CLSID key path.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as 
            // you don't need those strings for the registry class.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing 
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            k.Close();
        }

        private void label1_Click(object sender, System.EventArgs e)
        {

        }

        #region "Navigation functionalities"

        /// <summary>
        /// Writes the BACnet ID to the client item, then keeps child 1, the comm object, in step.
        /// Its identifier becomes 0x02000000 plus the ID and is written only when it differs. For
        /// ID 100 that is 0x02000064. An unparsable box throws to the caller.
        /// </summary>
        private void SaveBACnetId()
        {
            string xml = this._ipItem.ProduceXml(false);

            doc.LoadXml(xml);
            XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", uint.Parse(this.bacNetIdBox.Text));
            XmlHelper.ConsumeParameterValues(this._ipItem, doc);

            // also assign new device id to client / server comm object
            ITcSmTreeItem commObj = this._ipItem.get_Child(1);
            doc.LoadXml(commObj.ProduceXml(false));
            uint instanceId = 0x02000000u + uint.Parse(this.bacNetIdBox.Text);
            if (XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier") != instanceId)
            {
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", instanceId);
                XmlHelper.ConsumeParameterValues(commObj, doc);
            }
        }

        /// <summary>
        /// Values above 4194302 are clamped with an error tooltip. Setting Text raises this handler
        /// again, so the clamped value is saved by the nested call and once more by the outer one.
        /// Empty, negative or non-numeric text resets the box to "0", which is saved the same way.
        /// </summary>
        private void bacNetIdBox_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                uint setId = uint.Parse(this.bacNetIdBox.Text);
                if (setId > 4194302u)
                {
                    setId = 4194302u;
                    this.bacNetIdBox.Text = setId.ToString();
                    GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("BACNETIDERROR"), this.bacNetIdBox);
                }

                SaveBACnetId();
            }
            catch (Exception)
            {
                GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("BACNETIDERROR"), this.bacNetIdBox);
                this.bacNetIdBox.Text = "0";
                SaveBACnetId();
            }

        }

        /// <summary>
        /// With the ID check box cleared, the box reads "Auto-ID" and objId becomes uint.MaxValue.
        /// With it ticked, the typed instance is stored and SetObjType applies the selected type.
        /// Text that does not parse also gives uint.MaxValue.
        /// </summary>
        private BACnetObjectIdentifier GetSelectedObjectId()
        {
            BACnetObjectIdentifier selectedObjId;
            if (this.autoIdCheckBox.Checked == false)
            {
                selectedObjId.objId = uint.MaxValue;
            }
            else
            {
                try
                {
                    selectedObjId.objId = uint.Parse(this.objIdBox.Text);
                    selectedObjId.SetObjType((BACnetObjectType)objTypeBox.SelectedItem);
                }
                catch (Exception)
                {
                    selectedObjId.objId = uint.MaxValue;
                }
            }

            return selectedObjId;
        }

        private void GetCreateObjInitCmds(CreateObjectCfg objCfg)
        {
            uint clsId = XmlHelper.GetRevCLSID(_ipItem, 0x03060200u + (uint)objCfg.objType);

            ITcSmTreeItem initCmds = this._ipItem.CreateChild("", 48, "", clsId);
            string xml = initCmds.ProduceXml(false);
            this.doc.LoadXml(xml);
            XmlHelper.WriteParameterValue(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier", objCfg.objId.objId.ToString());
            XmlHelper.ConsumeParameterValues(initCmds, this.doc);
            CreateObjInitDlg createObjInitDlg = new CreateObjInitDlg();
            createObjInitDlg.objProp.offlineViewMode = true;
            createObjInitDlg.objProp.Init2(this._ipSysMan, initCmds, null, true, false, 0x00);
            createObjInitDlg.objProp.SetActivate(true);
            createObjInitDlg.ShowDialog();
        }

        private BACnetObjectIdentifier GetAutoId(BACnetObjectType objType)
        {
            BACnetObjectIdentifier objId = new BACnetObjectIdentifier();
            objId.SetObjType(objType);
            objId.SetInstanceId(0);

            bool found;
            do
            {
                found = false;
                for (int i = 0; i < this.objList.Length; i++)
                {
                    if (this.objList[i].objId == objId.objId)
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    objId.objId++;
                }

            } while (found);

            return objId;
        }

        /// <summary>
        /// Shift-click opens the bulk creation dialog instead. The button is disabled at once and
        /// left for the status refresh to re-enable. A CreateObjectCfg is serialised and written to
        /// the device. On success, either one tree item is added for the chosen ID, or, with no ID
        /// entered, the whole device is scanned and its objects are added.
        /// </summary>
        private void createObjButton_Click(object sender, System.EventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                this.BACnetClientSettings_CreateRemoteObjects(sender, e);
                return;
            }

            if (this.objTypeBox.SelectedItem == null)
            {
                return;
            }

            this.createObjButton.Enabled = false;
            // The client is connected on the first click or after UpdateData replaced it; the
            // reader over adsStream is created together with it.
            if (!this.adsClient.IsConnected)
            {
                this.deviceNetId = AdsHelper.GetAdjustedNetId(netId, this._ipSysMan.GetTargetNetId());
                this.adsClient.Connect(this.deviceNetId, adsPort);
                this.adsClient.Timeout = (int)Const.AdsBACnetTimeOut;
                this.adsReader = new AdsBinaryReader(this.adsStream);
            }

            if (this.adsClient.IsConnected)
            {
                CreateObjectCfg newObjCfg = new CreateObjectCfg();
                newObjCfg.objType = (BACnetObjectType)objTypeBox.SelectedItem;
                if (this.autoIdCheckBox.Checked)
                {
                    // select objId from pane
                    newObjCfg.objId = this.GetSelectedObjectId();
                }
                else
                {
                    // let PLC decide about objId
                    newObjCfg.objId.SetObjType(newObjCfg.objType);
                    // This is the instance value the request carries when the user entered none.
                    newObjCfg.objId.SetInstanceId(4194303u);
                }

                newObjCfg.isRemoteObj = true;
                // Raw bytes of the struct are copied into the shared stream from offset 0, and
                // only data.Length bytes are written.
                byte[] data = Deserializer<CreateObjectCfg>.RawSerialize(newObjCfg);
                AdsBinaryWriter adsWriter = new AdsBinaryWriter(this.adsStream);

                this.adsStream.Position = 0;
                adsWriter.Write(data);

                try
                {
                    this.adsClient.Write(
                        0x80800000,
                        0,
                        adsStream,
                        0,
                        (int)data.Length
                        );

                    if (this.autoIdCheckBox.Checked)
                    {
                        // The class ID is the revision-specific one derived from a base value plus
                        // the numeric object type. The new child is named after the enum name and
                        // instance, e.g. "<type>_3" for instance 3.
                        uint clsId = XmlHelper.GetRevCLSID(_ipItem, 0x03060300u + (uint)newObjCfg.objType);

                        string name = newObjCfg.objType.ToString() + "_" + newObjCfg.objId.GetInstanceId();
                        ITcSmTreeItem descItem = this._ipItem.CreateChild(name, 48, "", clsId);
                        string xml = descItem.ProduceXml(true);
                        this.doc.LoadXml(xml);
                        XmlHelper.WriteParameterValue(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier", newObjCfg.objId.objId.ToString());
                        XmlHelper.ConsumeParameterValues(descItem, this.doc);


                        // doc holds the new child's XML at this point, so this is that item's
                        // module name, wrapped in parentheses for the display name.
                        string moduleName = "(" + this.doc.SelectSingleNode("//Module/Name").InnerText + ")";
                        this.adsStream.Position = 0;

                        int nrOfBytesRead = 0;
                        try
                        {
                            // The object's identifier is passed as the index offset. A failed read
                            // leaves the byte count at 0 and falls through to the generated name.
                            nrOfBytesRead = this.adsClient.Read(0x8000004D, newObjCfg.objId.objId, this.adsStream);
                        }
                        catch (Exception) { }

                        // A returned description becomes the item name, followed by the module
                        // name.
                        if (nrOfBytesRead > 0)
                        {
                            byte[] desc = adsReader.ReadBytes(nrOfBytesRead);
                            descItem.Name = XmlHelper.DecodeCharacterString(desc) + " " + moduleName;
                        }
                        else
                        {
                            // Without a description the name is the entry of
                            // BACnetObjectTypeShort's names at the object's numeric type, then "_"
                            // and the instance.
                            string objName = Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((uint)newObjCfg.objId.GetObjType()) + "_" + newObjCfg.objId.GetInstanceId();

                            descItem.Name = objName + " " + moduleName;

                        }

                        this.UpdateDeviceStatus();
                    }
                    else
                    {
                        // scan instead
                        BACnetDeviceExtension devExt = new BACnetDeviceExtension();
                        devExt.Init3(this._ipItem.Parent, this._ipSysMan);
                        devExt.ScanAndAddObjects(this._ipItem, this._ipSysMan, false, false, false);
                        this.UpdateDeviceStatus();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Object creation not succesful (" + ex.Message + ")");
                }
                this.UpdateDeviceStatus();
            }
        }

        /// <summary>
        /// Sends a delete request for the selected type and ID, then removes the matching tree
        /// child. The match is found by comparing each child's
        /// TcIoBACnetPropCfg_PropObjectIdentifier with the requested ID; children are visited by
        /// 1-based index, and when several match, the last one is deleted.
        /// </summary>
        private void delObjButton_Click(object sender, System.EventArgs e)
        {
            if (!this.adsClient.IsConnected)
            {
                this.deviceNetId = AdsHelper.GetAdjustedNetId(netId, this._ipSysMan.GetTargetNetId());
                this.adsClient.Connect(this.deviceNetId, adsPort);
                this.adsClient.Timeout = (int)Const.AdsBACnetTimeOut;
                this.adsReader = new AdsBinaryReader(this.adsStream);
            }

            if (this.adsClient.IsConnected)
            {
                CreateObjectCfg delObjCfg = new CreateObjectCfg();
                delObjCfg.objType = (BACnetObjectType)objTypeBox.SelectedItem;

                delObjCfg.objId = this.GetSelectedObjectId();
                delObjCfg.isRemoteObj = true;
                byte[] data = Deserializer<CreateObjectCfg>.RawSerialize(delObjCfg);
                AdsBinaryWriter adsWriter = new AdsBinaryWriter(this.adsStream);

                this.adsStream.Position = 0;
                adsWriter.Write(data);

                try
                {
                    this.adsClient.Write(
                        0x81000000,
                        0,
                        adsStream,
                        0,
                        (int)data.Length
                        );


                    ITcSmTreeItem objItemToRemove = null;
                    for (int i = 0; i < this._ipItem.ChildCount; i++)
                    {
                        ITcSmTreeItem zw_objItem = this._ipItem.get_Child(i + 1);
                        string xml = zw_objItem.ProduceXml(true);
                        this.doc.LoadXml(xml);

                        uint objIdToCheck = XmlHelper.ReadParameterValueUInt32(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

                        if (objIdToCheck == delObjCfg.objId.objId)
                        {
                            objItemToRemove = zw_objItem;
                        }
                    }

                    if (objItemToRemove != null)
                    {
                        this._ipItem.DeleteChild(objItemToRemove.Name);
                        UpdateDeviceStatus();
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show("Object deletion not succesful (" + x.Message + ")");
                }

                this.UpdateDeviceStatus();

            }
        }

        /// <summary>
        /// The refresh started first runs in the background, so the dialog is filled from objList
        /// as it stands, usually the result of an earlier refresh. A null list shows an empty
        /// dialog.
        /// </summary>
        private void viewObjectsButton_Click(object sender, System.EventArgs e)
        {
            this.UpdateDeviceStatus();



            ViewClientObjectsDialog objDialog = new ViewClientObjectsDialog();

            foreach (BACnetObjectIdentifier objId in this.objList ?? new BACnetObjectIdentifier[0])
            {
                objDialog.objListBox.Items.Add(objId);
            }

            objDialog.ShowDialog();


            // view property regarding object dialog

            if (objDialog.DialogResult == DialogResult.OK)
            {
                // Choosing an entry ticks the ID check box and copies its instance and type into
                // the boxes. Device entries are skipped because objTypeBox does not list that
                // type.
                if (objDialog.objListBox.SelectedItem != null)
                {
                    BACnetObjectIdentifier objId = (BACnetObjectIdentifier)objDialog.objListBox.SelectedItem;
                    this.autoIdCheckBox.Checked = true;

                    if (objId.GetObjType() != BACnetObjectType.Device)
                    {
                        this.objIdBox.Text = objId.GetInstanceId().ToString();
                        this.objTypeBox.SelectedItem = objId.GetObjType();
                        this.UpdateDeviceStatus();
                    }
                }
            }
        }

        /// <summary>
        /// Only while the check box is ticked is the text checked. Non-numeric text becomes "0",
        /// and 4194303 or more becomes "4194302"; setting Text re-enters this handler with the
        /// corrected value. Every change, including "Auto-ID", triggers a status refresh.
        /// </summary>
        private void objIdBox_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.autoIdCheckBox.Checked)
                {
                    uint.Parse(this.objIdBox.Text);

                    if (uint.Parse(this.objIdBox.Text) >= 4194303u)
                    {
                        this.objIdBox.Text = (4194302).ToString();
                    }
                }
            }
            catch (Exception)
            {
                this.objIdBox.Text = "0";
            }
            this.UpdateDeviceStatus();
        }

        private void objTypeBox_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.UpdateDeviceStatus();
        }

        private void ipBox_TextChanged(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region "BACnet ExtensionPP.cs"

        /// <summary>
        /// ADS port of the client, read or generated in Init2 and used for every connect.
        /// </summary>
        private ushort adsPort;
        /// <summary>
        /// Device AMS net ID read from the parent's XML in Init2.
        /// </summary>
        private ulong netId;
        /// <summary>
        /// Set from the parent device's XML in Init2. It changes the meaning of the port check box
        /// and of the address display.
        /// </summary>
        private bool m_bIsMsTpDevice;

        #endregion

        /// <summary>
        /// The text is written as the client's own TcIoBACnetUdpPort only while the check box is
        /// cleared. When the box shows the device's port, the code sets its text with the box
        /// ticked, so nothing is written.
        /// </summary>
        private void udpPortBox_TextChanged(object sender, EventArgs e)
        {
            if (this.useDeviceUdpPortCheckbox.Checked == false)
            {
                string xml = this._ipItem.ProduceXml(false);

                doc.LoadXml(xml);
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetUdpPort", this.udpPortBox.Text);
                XmlHelper.ConsumeParameterValues(this._ipItem, doc);
            }
        }

        /// <summary>
        /// Shift-click path of Create. The dialog gives a start instance, type, count and whether
        /// to add tree items. Instances are taken consecutively: start 10 with count 3 sends 10, 11
        /// and 12.
        /// </summary>
        private void BACnetClientSettings_CreateRemoteObjects(object sender, System.EventArgs e)
        {

            if (!this.adsClient.IsConnected)
            {
                this.deviceNetId = AdsHelper.GetAdjustedNetId(netId, this._ipSysMan.GetTargetNetId());
                this.adsClient.Connect(this.deviceNetId, adsPort);
                this.adsClient.Timeout = (int)Const.AdsBACnetTimeOut;
                this.adsReader = new AdsBinaryReader(this.adsStream);
            }

            if (this.adsClient.IsConnected)
            {
                CreateMultipleRemteObjectsDialog createMultipleObjects = new CreateMultipleRemteObjectsDialog();
                createMultipleObjects.ShowDialog();

                if (createMultipleObjects.DialogResult == DialogResult.OK)
                {
                    BACnetObjectIdentifier objId;
                    objId.objId = (uint)createMultipleObjects.instIdBox.Value;
                    objId.SetObjType((BACnetObjectType)createMultipleObjects.objTypeBox.SelectedItem);
                    bool createTreeItems = createMultipleObjects.createTreeItemsCheckBox.Checked;

                    for (uint i = 0; i < (uint)createMultipleObjects.nrOfObjectsBox.Value; i++)
                    {
                        this.CreateRemoteDynObject(objId, createTreeItems);
                        objId.SetInstanceId(objId.GetInstanceId() + 1);
                    }

                    // Each created tree item already starts a refresh in CreateRemoteDynObject, so
                    // only the path without tree items refreshes here, once.
                    if (createTreeItems == false)
                    {
                        this.UpdateDeviceStatus();
                    }
                }
            }
			
        }

        /// <summary>
        /// Sends one create request built from objId and, if asked, adds and names a matching tree
        /// item. Errors are swallowed so that a bulk loop continues with the next instance; objId
        /// is returned unchanged.
        /// </summary>
        private BACnetObjectIdentifier CreateRemoteDynObject(BACnetObjectIdentifier objId, bool createTreeItems)
        {
            CreateObjectCfg newObjCfg = new CreateObjectCfg();
            newObjCfg.objType = objId.GetObjType();

            newObjCfg.objId = objId;
            newObjCfg.isRemoteObj = true;
            



            byte[] data = Deserializer<CreateObjectCfg>.RawSerialize(newObjCfg);
            AdsBinaryWriter adsWriter = new AdsBinaryWriter(this.adsStream);

            this.adsStream.Position = 0;
            adsWriter.Write(data);

            try
            {
                this.adsClient.Write(
                    0x80800000,
                    0,
                    adsStream,
                    0,
                    (int)data.Length
                    );

                // create tree item aswell (according to user settings)
                if (createTreeItems)
                {
                    uint clsId = XmlHelper.GetRevCLSID(_ipItem, 0x03060300u + (uint)newObjCfg.objType);


                    string name = newObjCfg.objType.ToString() + "_" + newObjCfg.objId.GetInstanceId();
                    ITcSmTreeItem descItem = this._ipItem.CreateChild(name, 48, "", clsId);
                    string xml = descItem.ProduceXml(true);

                    this.doc.LoadXml(xml);
                    XmlHelper.WriteParameterValue(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier", newObjCfg.objId.objId.ToString());
                    XmlHelper.ConsumeParameterValues(descItem, this.doc);
                    // " (<module>)" follows the name as in createObjButton_Click; the file
                    // services cut it off.
                    descItem.Name = name + " (" + this.doc.SelectSingleNode("//Module/Name").InnerText + ")";
                    this.UpdateDeviceStatus();
                }
            }
            catch (Exception) { }
            return objId;
        }

        /// <summary>
        /// Scans the parent device and adds the objects found under this client item.
        /// </summary>
        private void scanButton_Click(object sender, EventArgs e)
        {
            BACnetDeviceExtension devExt = new BACnetDeviceExtension();
            devExt.Init3(this._ipItem.Parent, this._ipSysMan);
            devExt.ScanAndAddObjects(this._ipItem, this._ipSysMan, false, false, false);
        }

        /// <summary>
        /// Cleared means no instance is entered: the box is disabled, centred and reads "Auto-ID".
        /// Ticked enables it with "0". Either text change fires objIdBox_TextChanged, which
        /// refreshes the status.
        /// </summary>
        private void autoIdCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            
            if (this.autoIdCheckBox.Checked == false)
            {
                this.objIdBox.Enabled = false;
                this.objIdBox.TextAlign = HorizontalAlignment.Center;
                this.objIdBox.Text = "Auto-ID";
            }
            else
            {
                this.objIdBox.Enabled = true;
                this.objIdBox.TextAlign = HorizontalAlignment.Left;
                this.objIdBox.Text = "0";
            }
        }

        private void folderBrowserDialog1_HelpRequest(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The password goes with the warm start request. A new connection is made per request and
        /// disposed afterwards; a failure only shows a message.
        /// </summary>
        private void warmStartButton_Click(object sender, EventArgs e)
        {
            GetPasswordDialog passwordDialog = new GetPasswordDialog();
            if (passwordDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
                    bacnetClient.WarmStart(passwordDialog.GetPassword());
                    bacnetClient.Dispose();
                }
                catch (Exception)
                {
                    MessageBox.Show("Error requesting warm start.");
                }
            }
        }

        /// <summary>
        /// Cold start counterpart of the warm start handler, with the same password prompt and
        /// connection handling.
        /// </summary>
        private void coldStartButton_Click(object sender, EventArgs e)
        {
            GetPasswordDialog passwordDialog = new GetPasswordDialog();
            if (passwordDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
                    bacnetClient.ColdStart(passwordDialog.GetPassword());
                    bacnetClient.Dispose();
                }
                catch (Exception)
                {
                    MessageBox.Show("Error requesting cold start.");
                }
            }
        }

        /// <summary>
        /// Sends a communication control enable request with the entered password.
        /// </summary>
        private void devCommEnableButton_Click(object sender, EventArgs e)
        {
            GetPasswordDialog passwordDialog = new GetPasswordDialog();
            if (passwordDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
                    bacnetClient.EnableCommuniation(passwordDialog.GetPassword());
                    bacnetClient.Dispose();
                }
                catch (Exception)
                {
                    MessageBox.Show("Error requesting communiation control enable.");
                }
            }
        }

        /// <summary>
        /// "Initiation" requests a disable of initiation only. Any other selection, "All" included,
        /// disables communication. The duration comes from duractionBox, 0 to 65535, labelled in
        /// minutes.
        /// </summary>
        private void devCommDisableButton_Click(object sender, EventArgs e)
        {
            GetPasswordDialog passwordDialog = new GetPasswordDialog();
            if (passwordDialog.ShowDialog() == DialogResult.OK)
            {
                if ((string)disableMode.SelectedItem == "Initiation")
                {
                    try
                    {
                        BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
                        bacnetClient.DisableInitiation(passwordDialog.GetPassword(), (uint)duractionBox.Value);
                        bacnetClient.Dispose();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error requesting communiation control disable intiation.");
                    }
                }
                else
                {
                    try
                    {
                        BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
                        bacnetClient.DisableCommunication(passwordDialog.GetPassword(), (uint)duractionBox.Value);
                        bacnetClient.Dispose();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error requesting communiation control disable.");
                    }
                }
            }
        }

        /// <summary>
        /// Reads the FileSize property of the selected file object and shows it in whole kilobytes
        /// by integer division: 3000 bytes shows "2 kBytes", 1000 shows "0". Any failure clears the
        /// label.
        /// </summary>
        private void UpdateFileSizeLabel()
        {
            
            try
            {
                if (fileComboBox.Items.Count > 0)
                {
                    BACnetObjectIdentifier objId = BACnetExtension.GetObjIdbyTreeItemName(_ipItem, (string)fileComboBox.SelectedItem);
                    BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
                    uint size = bacnetClient.ReadProperty<uint>(objId, BACnetPropertyIdentifier.FileSize);

                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        fileSizeLabel.Text = "Size: " + size / 1024 + " kBytes";
                    }));
                }
            }
            catch (Exception)
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    fileSizeLabel.Text = "";
                }));
            }
        }

        /// <summary>
        /// Deferred with BeginInvoke so that the size read runs after the selection change has
        /// finished.
        /// </summary>
        private void fileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(delegate()
            {
                UpdateFileSizeLabel();
            }));

        }

        /// <summary>
        /// The list of file objects is filled on the first click while it is empty. Later clicks do
        /// not reload it.
        /// </summary>
        private void fileComboBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (fileComboBox.Items.Count == 0)
            {
                foreach (string fileObjName in BACnetExtension.GetFileObjItemNames(_ipItem))
                {
                    fileComboBox.Items.Add(fileObjName);
                }
            }
        }

        private void readButton_Click(object sender, EventArgs e)
        {
            if (fileComboBox.SelectedItem == null)
                return;

            BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
            BACnetObjectIdentifier objId = BACnetExtension.GetObjIdbyTreeItemName(_ipItem, (string)this.fileComboBox.SelectedItem);

            // with shift key we open downloaded file
            if ((Control.ModifierKeys & Keys.Shift) == 0)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = (string)this.fileComboBox.SelectedItem;
                // Tree item names end in " (<module>)", as set in createObjButton_Click. The part
                // before the last "(" becomes the suggested name, so "Log (M1)" gives "Log ". The
                // Shift path cuts at " (" and gives "Log". A name without one is taken whole.
                int nameEnd = saveFileDialog.FileName.LastIndexOf("(");
                if (nameEnd >= 0)
                    saveFileDialog.FileName = saveFileDialog.FileName.Substring(0, nameEnd);
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The progress dialog is non-modal, so the handler returns while the transfer
                    // continues.
                    AsyncFileOperation openOperation = bacnetClient.StartFileRead(objId, saveFileDialog.FileName);
                    FileTransferProgressDialog progressDlg = new FileTransferProgressDialog();
                    progressDlg.SetAsyncOperation(openOperation);
                    progressDlg.Show();
                }
            }
            else
            {

                // The Shift path saves into the temp folder under the name before " (", waits for
                // the transfer, then opens the file. Every exception on this path is swallowed.
                try
                {
                    string fileName = (string)this.fileComboBox.SelectedItem;
                    int nameEnd = fileName.LastIndexOf(" (");
                    fileName = System.IO.Path.GetTempPath() + (nameEnd >= 0 ? fileName.Substring(0, nameEnd) : fileName);

                    AsyncFileOperation openOperation = bacnetClient.StartFileRead(objId, fileName);
                    FileTransferProgressDialog progressDlg = new FileTransferProgressDialog();
                    progressDlg.SetAsyncOperation(openOperation);
                    progressDlg.Show();
                    // Polls every 100 ms and repaints the dialog, blocking the UI thread until the
                    // read is done.
                    while (!openOperation.IsDone())
                    {
                        progressDlg.Update();

                        System.Threading.Thread.Sleep(100);
                    }
                    progressDlg.Close();

                    // Files with this extension are parsed with WbpReader and shown line by line
                    // in a dialog instead of being opened externally.
                    if (fileName.EndsWith(ExtensionCtrl.wbpExtStr))
                    {   
                        // special handling for .wbp files
                        System.IO.FileStream fStream = System.IO.File.OpenRead(fileName);
                        System.IO.BinaryReader bReader = new System.IO.BinaryReader(fStream);
                        byte[] fileData = bReader.ReadBytes((int)fStream.Length);

                        WbpReader wbpReader = new WbpReader();
                        WbpServerData wbpData = wbpReader.Read(fileData);

                        WbpViewDialog wbpViewDialog = new WbpViewDialog();
                        wbpViewDialog.SetText(wbpReader.PrintWbpData(wbpData, null).Split(new char[] { '\n' }));
                        wbpViewDialog.ShowDialog();

                        fStream.Close();
                    }
                    else
                    {
                        // open downloaded file
                        Process p = new Process();
                        // Starts the file by name, which opens it with the associated program.
                        // ErrorDialog shows an error window, owned by this process, when that
                        // fails.
                        p.StartInfo.FileName = fileName;
                        p.StartInfo.ErrorDialog = true;
                        p.StartInfo.ErrorDialogParentHandle = System.Diagnostics.Process.GetCurrentProcess().Handle;
                        p.Start();
                    }
                }
                catch (Exception)
                {
                }
            }
            bacnetClient.Dispose();
        }

        /// <summary>
        /// Sends a chosen local file to the selected file object. The progress dialog is non-modal.
        /// </summary>
        private void writeButton_Click(object sender, EventArgs e)
        {
            if (fileComboBox.SelectedItem == null)
                return;

            BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
            BACnetObjectIdentifier objId = BACnetExtension.GetObjIdbyTreeItemName(_ipItem, (string)this.fileComboBox.SelectedItem);

            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                AsyncFileOperation saveOperation = bacnetClient.StartFileWrite(objId, openFileDialog.FileName);
                FileTransferProgressDialog progressDlg = new FileTransferProgressDialog();
                progressDlg.SetAsyncOperation(saveOperation);
                progressDlg.Show();
            }
            bacnetClient.Dispose();
        }

        /// <summary>
        /// Holding Ctrl selects the parallel backup. A folder and then a password are required, and
        /// cancelling either does nothing.
        /// </summary>
        private void backupButton_Click(object sender, EventArgs e)
        {
            // with control key: do parallel backup
            bool doParallel = false;
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                doParallel = true;
            }
            
            BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
            FolderBrowserDialog backupFolder = new FolderBrowserDialog();

            if (backupFolder.ShowDialog() == DialogResult.OK)
            {
                GetPasswordDialog passwordDialog = new GetPasswordDialog();
                if (passwordDialog.ShowDialog() == DialogResult.OK)
                {

                    AsyncBackupRestoreOperation backupOperation;
                    if (doParallel == false)
                    {
                        backupOperation = bacnetClient.StartBackup(passwordDialog.GetPassword(), backupFolder.SelectedPath);
                    }
                    else
                    {
                        backupOperation = bacnetClient.StartBackupParallel(passwordDialog.GetPassword(), backupFolder.SelectedPath);
                    }

                    BackupRestoreProgressDialog progressDlg = new BackupRestoreProgressDialog();
                    progressDlg.SetAsyncOperation(backupOperation);
                    progressDlg.Show();
                }
            }

            bacnetClient.Dispose();
        }

        /// <summary>
        /// Restore counterpart of backupButton_Click, including Ctrl for the parallel variant. It
        /// also subscribes restoreOp_StatusChanged to the operation's StatusChanged event.
        /// </summary>
        private void restoreButton_Click(object sender, EventArgs e)
        {
            // with control key: do parallel restore
            bool doParallel = false;
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                doParallel = true;
            }

            BacnetClientConnection bacnetClient = new BacnetClientConnection(this._ipItem, this._ipSysMan);
            FolderBrowserDialog restoreFolder = new FolderBrowserDialog();

            if (restoreFolder.ShowDialog() == DialogResult.OK)
            {
                GetPasswordDialog passwordDialog = new GetPasswordDialog();
                if (passwordDialog.ShowDialog() == DialogResult.OK)
                {

                    AsyncBackupRestoreOperation restoreOperation;
                    if (doParallel == false)
                    {
                        restoreOperation = bacnetClient.StartRestore(passwordDialog.GetPassword(), restoreFolder.SelectedPath);
                    }
                    else
                    {
                        restoreOperation = bacnetClient.StartRestoreParallel(passwordDialog.GetPassword(), restoreFolder.SelectedPath);
                    }



                    restoreOperation.StatusChanged += (new StatusUpdate(restoreOp_StatusChanged));

                    BackupRestoreProgressDialog progressDlg = new BackupRestoreProgressDialog();
                    progressDlg.SetAsyncOperation(restoreOperation);
                    progressDlg.Show();
                }
            }

            bacnetClient.Dispose();
        }

        private void restoreOp_StatusChanged(AsynchronousOperation asyncOp)
        {
            object status = asyncOp.Status;
        }

        /// <summary>
        /// For MS/TP devices the box means manual binding: ticking adds ManualSlaveBindingAddr if
        /// missing and writes it, clearing removes it. For IP devices it means using the device
        /// port: ticking removes the client's own port and shows the device's port or 47808
        /// read-only, clearing adds the parameter if missing and writes the box text.
        /// </summary>
        private void useDeviceUdpPortCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            string xml = this._ipItem.ProduceXml(false);
            doc.LoadXml(xml);

            if (m_bIsMsTpDevice)
            {
                if (this.useDeviceUdpPortCheckbox.Checked)
                {
                    // add parameter
                    if (!XmlHelper.EnumParameterExists(doc, "ManualSlaveBindingAddr"))
                    {
                        XmlHelper.AddParameterBool(doc, "ManualSlaveBindingAddr", XmlHelper.GetRevCLSID(doc, 0x0306807Fu));
                    }

                    // Writes the check box state as text; this branch runs only when it is ticked.
                    XmlHelper.WriteParameterEnumValue(doc, "ManualSlaveBindingAddr", useDeviceUdpPortCheckbox.Checked.ToString());

                    this.remoteAddrLabel.Text = "MS/TP Address: " + this.manualAddrBox.Value;

                    this.manualAddrBox.Enabled = true;
                }
                else
                {
                    // remove previously added parameter
                    XmlHelper.RemoveParameter(doc, "ManualSlaveBindingAddr");
                    this.manualAddrBox.Enabled = false;
                }
            }
            else
            {



                if (this.useDeviceUdpPortCheckbox.Checked)
                {
                    // delete own port binding specified in client config
                    if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetUdpPort"))
                    {
                        XmlHelper.RemoveParameter(doc, "TcIoBACnetUdpPort");
                    }

                    XmlDocument deviceXml = BACnetExtension.GetXml(this._ipItem.Parent);
                    if (XmlHelper.ValueParameterExists(deviceXml, "TcIoBACnetUdpPort"))
                    {
                        this.udpPortBox.Text = XmlHelper.ReadParameterValueUInt16(deviceXml, "TcIoBACnetUdpPort").ToString();
                    }
                    else
                    {
                        this.udpPortBox.Text = "47808";
                    }

                    this.udpPortBox.ReadOnly = true;
                }
                else
                {
                    // restore previously defined / default port binding

                    if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetUdpPort"))
                    {
                        // add port binding property
                        XmlHelper.AddParameterWord(doc, "TcIoBACnetUdpPort", XmlHelper.GetRevCLSID(doc, 0x03060022u));

                    }
                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetUdpPort", this.udpPortBox.Text);

                    this.udpPortBox.ReadOnly = false;
                }
            }

            // The whole doc, including any parameter added or removed above, is handed back with
            // ConsumeParameters rather than ConsumeParameterValues.
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        /// <summary>
        /// The box value, 0 to 254, is stored as the whole ipAddr. Init2 later reads back only its
        /// low byte: a value of 37 stores 37 and shows "MS/TP Address: 37".
        /// </summary>
        private void manualAddrBox_ValueChanged(object sender, EventArgs e)
        {
            string xml = this._ipItem.ProduceXml(false);
            doc.LoadXml(xml);

            int ipAddr = (int)manualAddrBox.Value;

            XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.ipAddr", ipAddr);

            this.remoteAddrLabel.Text = "MS/TP Address: " + (ipAddr & 0xFF);

            XmlHelper.ConsumeParameters(_ipItem, doc);
        }
    

        #region "Component Designer generated code"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's components container before the base class cleans up
            // the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }



        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        private GroupBox netAddrGroupBox;

        private Label remoteAddrLabel;
        /// <summary>
        /// Removed at run time for MS/TP devices and for remote addresses with a network number.
        /// </summary>
        private IpTextBox ipBox;
        private GroupBox groupBox2;
        private Label label3;
        private Label label2;
        private TextBox adsPortBox;
        private TextBox bacNetIdBox;
        private GroupBox DeviceDiagnosis;
        private Label devStatusLabel;
        private Label label4;
        private GroupBox groupBox3;
        /// <summary>
        /// Enabled and disabled by the status thread after each refresh.
        /// </summary>
        private Button createObjButton;
        private Label label6;
        private TextBox objIdBox;
        private Label label5;
        /// <summary>
        /// Filled in the constructor with every object type except Device.
        /// </summary>
        private ComboBox objTypeBox;
        private Button delObjButton;
        private Button viewObjectsButton;
        /// <summary>
        /// Shares its position with manualAddrBox. Only one of the two stays in groupBox2 after
        /// Init2.
        /// </summary>
        private TextBox udpPortBox;
        private Label label7;
        private Button scanButton;
        private CheckBox autoIdCheckBox;
        private GroupBox groupBox4;
        private Label label9;
        private Button restoreButton;
        private Button backupButton;
        private Button devCommEnableButton;
        private Button devCommDisableButton;
        private Button writeButton;
        private Button readButton;
        private Label label11;
        private GroupBox groupBox5;
        private Button warmStartButton;
        private GroupBox groupBox6;
        private FolderBrowserDialog folderBrowserDialog1;
        private ComboBox fileComboBox;
        private Button coldStartButton;
        private GroupBox groupBox7;
        private Label label8;
        /// <summary>
        /// Holds "All" and "Initiation"; devCommDisableButton_Click compares the selected string.
        /// </summary>
        private ComboBox disableMode;
        private NumericUpDown duractionBox;
        private Label fileSizeLabel;
        /// <summary>
        /// Labelled for the device port on IP devices and relabelled "Manual Binding" on MS/TP
        /// devices.
        /// </summary>
        private CheckBox useDeviceUdpPortCheckbox;
        /// <summary>
        /// Maximum 254, default 128. Removed from groupBox2 for non-MS/TP devices.
        /// </summary>
        private NumericUpDown manualAddrBox;


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.netAddrGroupBox = new System.Windows.Forms.GroupBox();
            this.remoteAddrLabel = new System.Windows.Forms.Label();
            this.ipBox = new TwinCAT.BACnet.ExtensionControls.IpTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.manualAddrBox = new System.Windows.Forms.NumericUpDown();
            this.useDeviceUdpPortCheckbox = new System.Windows.Forms.CheckBox();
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
            this.autoIdCheckBox = new System.Windows.Forms.CheckBox();
            this.scanButton = new System.Windows.Forms.Button();
            this.viewObjectsButton = new System.Windows.Forms.Button();
            this.delObjButton = new System.Windows.Forms.Button();
            this.createObjButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.objIdBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.objTypeBox = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.restoreButton = new System.Windows.Forms.Button();
            this.backupButton = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.devCommDisableButton = new System.Windows.Forms.Button();
            this.devCommEnableButton = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.writeButton = new System.Windows.Forms.Button();
            this.readButton = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.duractionBox = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.disableMode = new System.Windows.Forms.ComboBox();
            this.warmStartButton = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.fileSizeLabel = new System.Windows.Forms.Label();
            this.fileComboBox = new System.Windows.Forms.ComboBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.coldStartButton = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.netAddrGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manualAddrBox)).BeginInit();
            this.DeviceDiagnosis.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.duractionBox)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // netAddrGroupBox
            // 
            this.netAddrGroupBox.Controls.Add(this.remoteAddrLabel);
            this.netAddrGroupBox.Controls.Add(this.ipBox);
            this.netAddrGroupBox.Location = new System.Drawing.Point(13, 14);
            this.netAddrGroupBox.Name = "netAddrGroupBox";
            this.netAddrGroupBox.Size = new System.Drawing.Size(303, 60);
            this.netAddrGroupBox.TabIndex = 0;
            this.netAddrGroupBox.TabStop = false;
            this.netAddrGroupBox.Text = "Network Address";
            // 
            // remoteAddrLabel
            // 
            this.remoteAddrLabel.AutoSize = true;
            this.remoteAddrLabel.Location = new System.Drawing.Point(9, 26);
            this.remoteAddrLabel.Name = "remoteAddrLabel";
            this.remoteAddrLabel.Size = new System.Drawing.Size(99, 13);
            this.remoteAddrLabel.TabIndex = 1;
            this.remoteAddrLabel.Text = "BACnet/IP Address";
            this.remoteAddrLabel.Click += new System.EventHandler(this.label1_Click);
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
            this.groupBox2.Controls.Add(this.manualAddrBox);
            this.groupBox2.Controls.Add(this.useDeviceUdpPortCheckbox);
            this.groupBox2.Controls.Add(this.udpPortBox);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.adsPortBox);
            this.groupBox2.Controls.Add(this.bacNetIdBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(13, 80);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(303, 117);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Identification";
            // 
            // manualAddrBox
            // 
            this.manualAddrBox.Enabled = false;
            this.manualAddrBox.Location = new System.Drawing.Point(123, 54);
            this.manualAddrBox.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.manualAddrBox.Name = "manualAddrBox";
            this.manualAddrBox.Size = new System.Drawing.Size(58, 20);
            this.manualAddrBox.TabIndex = 7;
            this.manualAddrBox.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            // 
            // useDeviceUdpPortCheckbox
            // 
            this.useDeviceUdpPortCheckbox.AutoSize = true;
            this.useDeviceUdpPortCheckbox.Location = new System.Drawing.Point(194, 56);
            this.useDeviceUdpPortCheckbox.Name = "useDeviceUdpPortCheckbox";
            this.useDeviceUdpPortCheckbox.Size = new System.Drawing.Size(104, 17);
            this.useDeviceUdpPortCheckbox.TabIndex = 6;
            this.useDeviceUdpPortCheckbox.Text = "Use Device Port";
            this.useDeviceUdpPortCheckbox.UseVisualStyleBackColor = true;
            // 
            // udpPortBox
            // 
            this.udpPortBox.Location = new System.Drawing.Point(123, 54);
            this.udpPortBox.Name = "udpPortBox";
            this.udpPortBox.Size = new System.Drawing.Size(58, 20);
            this.udpPortBox.TabIndex = 5;
            this.udpPortBox.Text = "47808";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 57);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Udp Port";
            // 
            // adsPortBox
            // 
            this.adsPortBox.Location = new System.Drawing.Point(123, 86);
            this.adsPortBox.Name = "adsPortBox";
            this.adsPortBox.ReadOnly = true;
            this.adsPortBox.Size = new System.Drawing.Size(58, 20);
            this.adsPortBox.TabIndex = 3;
            // 
            // bacNetIdBox
            // 
            this.bacNetIdBox.Location = new System.Drawing.Point(123, 23);
            this.bacNetIdBox.Name = "bacNetIdBox";
            this.bacNetIdBox.Size = new System.Drawing.Size(58, 20);
            this.bacNetIdBox.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Ads Port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "BACnet ID";
            // 
            // DeviceDiagnosis
            // 
            this.DeviceDiagnosis.Controls.Add(this.devStatusLabel);
            this.DeviceDiagnosis.Controls.Add(this.label4);
            this.DeviceDiagnosis.Location = new System.Drawing.Point(13, 203);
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
            this.label4.Location = new System.Drawing.Point(9, 26);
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
            this.groupBox3.Location = new System.Drawing.Point(13, 265);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(303, 105);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Dynamic Object Management";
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
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.restoreButton);
            this.groupBox4.Controls.Add(this.backupButton);
            this.groupBox4.Location = new System.Drawing.Point(322, 14);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(188, 60);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Services - Backup and Restore";
            // 
            // restoreButton
            // 
            this.restoreButton.Location = new System.Drawing.Point(98, 22);
            this.restoreButton.Name = "restoreButton";
            this.restoreButton.Size = new System.Drawing.Size(75, 23);
            this.restoreButton.TabIndex = 2;
            this.restoreButton.Text = "Restore";
            this.restoreButton.UseVisualStyleBackColor = true;
            this.restoreButton.Click += new System.EventHandler(this.restoreButton_Click);
            // 
            // backupButton
            // 
            this.backupButton.Location = new System.Drawing.Point(12, 22);
            this.backupButton.Name = "backupButton";
            this.backupButton.Size = new System.Drawing.Size(75, 23);
            this.backupButton.TabIndex = 1;
            this.backupButton.Text = "Backup";
            this.backupButton.UseVisualStyleBackColor = true;
            this.backupButton.Click += new System.EventHandler(this.backupButton_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(575, 80);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(0, 13);
            this.label9.TabIndex = 3;
            // 
            // devCommDisableButton
            // 
            this.devCommDisableButton.Location = new System.Drawing.Point(12, 55);
            this.devCommDisableButton.Name = "devCommDisableButton";
            this.devCommDisableButton.Size = new System.Drawing.Size(75, 23);
            this.devCommDisableButton.TabIndex = 4;
            this.devCommDisableButton.Text = "Disable";
            this.devCommDisableButton.UseVisualStyleBackColor = true;
            this.devCommDisableButton.Click += new System.EventHandler(this.devCommDisableButton_Click);
            // 
            // devCommEnableButton
            // 
            this.devCommEnableButton.Location = new System.Drawing.Point(12, 23);
            this.devCommEnableButton.Name = "devCommEnableButton";
            this.devCommEnableButton.Size = new System.Drawing.Size(75, 23);
            this.devCommEnableButton.TabIndex = 5;
            this.devCommEnableButton.Text = "Enable";
            this.devCommEnableButton.UseVisualStyleBackColor = true;
            this.devCommEnableButton.Click += new System.EventHandler(this.devCommEnableButton_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(575, 181);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0, 13);
            this.label11.TabIndex = 8;
            // 
            // writeButton
            // 
            this.writeButton.Location = new System.Drawing.Point(98, 74);
            this.writeButton.Name = "writeButton";
            this.writeButton.Size = new System.Drawing.Size(75, 23);
            this.writeButton.TabIndex = 10;
            this.writeButton.Text = "Write";
            this.writeButton.UseVisualStyleBackColor = true;
            this.writeButton.Click += new System.EventHandler(this.writeButton_Click);
            // 
            // readButton
            // 
            this.readButton.Location = new System.Drawing.Point(12, 74);
            this.readButton.Name = "readButton";
            this.readButton.Size = new System.Drawing.Size(75, 23);
            this.readButton.TabIndex = 9;
            this.readButton.Text = "Read";
            this.readButton.UseVisualStyleBackColor = true;
            this.readButton.Click += new System.EventHandler(this.readButton_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.duractionBox);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.disableMode);
            this.groupBox5.Controls.Add(this.devCommEnableButton);
            this.groupBox5.Controls.Add(this.devCommDisableButton);
            this.groupBox5.Location = new System.Drawing.Point(322, 80);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(188, 117);
            this.groupBox5.TabIndex = 14;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Device Communication Control";
            // 
            // duractionBox
            // 
            this.duractionBox.Location = new System.Drawing.Point(98, 87);
            this.duractionBox.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.duractionBox.Name = "duractionBox";
            this.duractionBox.Size = new System.Drawing.Size(75, 20);
            this.duractionBox.TabIndex = 18;
            this.duractionBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 89);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Duration (min.)";
            // 
            // disableMode
            // 
            this.disableMode.FormattingEnabled = true;
            this.disableMode.Items.AddRange(new object[] {
            "All",
            "Initiation"});
            this.disableMode.Location = new System.Drawing.Point(98, 57);
            this.disableMode.Name = "disableMode";
            this.disableMode.Size = new System.Drawing.Size(75, 21);
            this.disableMode.TabIndex = 17;
            // 
            // warmStartButton
            // 
            this.warmStartButton.Location = new System.Drawing.Point(12, 21);
            this.warmStartButton.Name = "warmStartButton";
            this.warmStartButton.Size = new System.Drawing.Size(75, 23);
            this.warmStartButton.TabIndex = 13;
            this.warmStartButton.Text = "Warm Start";
            this.warmStartButton.UseVisualStyleBackColor = true;
            this.warmStartButton.Click += new System.EventHandler(this.warmStartButton_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.fileSizeLabel);
            this.groupBox6.Controls.Add(this.fileComboBox);
            this.groupBox6.Controls.Add(this.readButton);
            this.groupBox6.Controls.Add(this.writeButton);
            this.groupBox6.Location = new System.Drawing.Point(322, 265);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(188, 105);
            this.groupBox6.TabIndex = 15;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "File Services";
            // 
            // fileSizeLabel
            // 
            this.fileSizeLabel.AutoSize = true;
            this.fileSizeLabel.Location = new System.Drawing.Point(15, 50);
            this.fileSizeLabel.Name = "fileSizeLabel";
            this.fileSizeLabel.Size = new System.Drawing.Size(112, 13);
            this.fileSizeLabel.TabIndex = 12;
            this.fileSizeLabel.Text = "                                   ";
            // 
            // fileComboBox
            // 
            this.fileComboBox.FormattingEnabled = true;
            this.fileComboBox.Location = new System.Drawing.Point(12, 19);
            this.fileComboBox.Name = "fileComboBox";
            this.fileComboBox.Size = new System.Drawing.Size(161, 21);
            this.fileComboBox.TabIndex = 11;
            this.fileComboBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fileComboBox_MouseClick);
            this.fileComboBox.SelectedIndexChanged += new System.EventHandler(this.fileComboBox_SelectedIndexChanged);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.HelpRequest += new System.EventHandler(this.folderBrowserDialog1_HelpRequest);
            // 
            // coldStartButton
            // 
            this.coldStartButton.Location = new System.Drawing.Point(98, 21);
            this.coldStartButton.Name = "coldStartButton";
            this.coldStartButton.Size = new System.Drawing.Size(75, 23);
            this.coldStartButton.TabIndex = 14;
            this.coldStartButton.Text = "Cold Start";
            this.coldStartButton.UseVisualStyleBackColor = true;
            this.coldStartButton.Click += new System.EventHandler(this.coldStartButton_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.warmStartButton);
            this.groupBox7.Controls.Add(this.coldStartButton);
            this.groupBox7.Location = new System.Drawing.Point(322, 203);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(188, 56);
            this.groupBox7.TabIndex = 16;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Restart";
            // 
            // BACnetClientSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.DeviceDiagnosis);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.netAddrGroupBox);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label9);
            this.Name = "BACnetClientSettings";
            this.Size = new System.Drawing.Size(522, 384);
            this.netAddrGroupBox.ResumeLayout(false);
            this.netAddrGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manualAddrBox)).EndInit();
            this.DeviceDiagnosis.ResumeLayout(false);
            this.DeviceDiagnosis.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.duractionBox)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        /// <summary>
        /// Each call adds one more subscription to each of the five events. Init2 calls it once,
        /// after the boxes have been filled, so those fills do not reach the XML-writing handlers.
        /// </summary>
        public void InitBoxChangeHandler()
        {
            this.ipBox.TextChanged += new EventHandler(ipBox_TextChanged);
            this.bacNetIdBox.TextChanged += new EventHandler(bacNetIdBox_TextChanged);
            this.useDeviceUdpPortCheckbox.CheckedChanged += new EventHandler(useDeviceUdpPortCheckbox_CheckedChanged);
            this.udpPortBox.TextChanged += new EventHandler(udpPortBox_TextChanged);
            this.manualAddrBox.ValueChanged += new EventHandler(manualAddrBox_ValueChanged);
        }
    }
}
