namespace TwinCAT.BACnet.ExtensionControls
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.Win32;
    using TCatSysManagerLib;
    using TwinCAT.BACnet.Ads;
    using TwinCAT.BACnet.BACnetDefinitions;
    using TwinCAT.BACnet.Controls;
    using TwinCAT.BACnet.Extension;
    using TwinCAT.BACnet.ExtensionHelper;

    /// <summary>
    /// Main settings of a BACnet device (IP and MS/TP): network adapter, IP settings (stored, and
    /// written to the running device), time mode, AMS net id mode and routing; creates the
    /// server, clients and the notification sink below the device and opens the adapter queue
    /// and extension settings dialogs. Every change is written to the tree item at once.
    /// </summary>
    [Guid("3106BEAE-66B2-40CD-A035-74021CE3C162"), ComVisible(true), ProgId("BACnetDeviceSettings.ExtensionPP")]
    public partial class BACnetDeviceSettings : UserControl, ITcSmExtensionPP3
    {
        private ITcSmTreeItem _ipItem;
        private ITcSysManager2 _ipSysMan;
        private ITcSmExtension _ipExtension;
        private ITcSmExtensionOwner _extOwner;

        /// <summary>
        /// Set while the controls are filled from the XML, so their change handlers don't write
        /// the loaded values back.
        /// </summary>
        public bool updating;

        public BACnetDeviceSettings()
        {
            this.InitializeComponent();
        }

        ~BACnetDeviceSettings()
        {
            if (_ipItem != null && Marshal.IsComObject(_ipItem))
                Marshal.ReleaseComObject(_ipItem);
            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
                Marshal.ReleaseComObject(_ipSysMan);
        }

        #region ITcSmExtensionPP3 Members

        public string Caption
        {
            get { return LangHelper.ResMan.GetString("SETTINGS"); }
        }

        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension,
                          bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipSysMan = ipSysMan;
            _ipItem = ipItem;
            _ipExtension = ipExtension;
            _extOwner = ipItem as ITcSmExtensionOwner;
            this.Init(ipSysMan, ipItem, ipExtension);

            LoadSettings();
            this.InitChangeHandler();
        }

        public void SetActivate(bool newActivateState)
        {
            if (newActivateState)
                LoadSettings();
        }

        public void UpdateData(bool bSaveAndValidate)
        {
            // Every change has been written already; only a reload is left to do.
            if (!bSaveAndValidate)
                LoadSettings();
        }

        #endregion

        private void InitChangeHandler()
        {
            adapterBox.DropDown += new EventHandler(adapterBox_DropDown);
            adapterBox.SelectedIndexChanged += new EventHandler(adapterBox_Changed);
            adapterBox.Leave += new EventHandler(adapterBox_Changed);
            osIpSettingsBox.CheckedChanged += new EventHandler(osIpSettingsBox_CheckedChanged);
            ipAddrBox.TextChanged += new EventHandler(ipBox_TextChanged);
            subnetMaskBox.TextChanged += new EventHandler(ipBox_TextChanged);
            gatewayBox.TextChanged += new EventHandler(ipBox_TextChanged);
            osTimeBox.CheckedChanged += new EventHandler(timeBox_Changed);
            daylightSavingsBox.CheckedChanged += new EventHandler(timeBox_Changed);
            utcOffsetBox.ValueChanged += new EventHandler(timeBox_Changed);
            relativeAmsNetIdBox.CheckedChanged += new EventHandler(relativeAmsNetIdBox_CheckedChanged);
            routingBox.CheckedChanged += new EventHandler(routingBox_CheckedChanged);
        }

        /// <summary>
        /// Fills the controls from the device's XML. An MS/TP device has no Ethernet adapter and
        /// no IP settings.
        /// </summary>
        private void LoadSettings()
        {
            updating = true;
            try
            {
                XmlDocument doc = BACnetExtension.GetXml(_ipItem);
                bool isIpDevice = !BACnetDeviceConfiguration.IsMsTpDevice(doc);
                adapterBox.Enabled = isIpDevice;
                ipGroupBox.Enabled = isIpDevice;

                XmlNode adapterNode = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Pnp/DeviceDesc");
                adapterBox.Text = (adapterNode != null) ? adapterNode.InnerText : "";

                osIpSettingsBox.Checked = BACnetDeviceConfiguration.GetUseOsIpSettingsMode(doc);
                ipAddrBox.SetIpValue(BACnetDeviceConfiguration.GetIpAddr(doc));
                subnetMaskBox.SetIpValue(BACnetDeviceConfiguration.GetSubnetMask(doc));
                gatewayBox.SetIpValue(BACnetDeviceConfiguration.GetGateway(doc));
                EnableIpBoxes();

                osTimeBox.Checked = XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetUseOsTimeCfg");
                daylightSavingsBox.Checked = XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetDaySavingsState");
                int utcOffset = XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetUtcOffset");
                utcOffsetBox.Value = Math.Max(utcOffsetBox.Minimum, Math.Min(utcOffsetBox.Maximum, utcOffset));
                daylightSavingsBox.Enabled = !osTimeBox.Checked;
                utcOffsetBox.Enabled = !osTimeBox.Checked;

                // A relative net id has its first four bytes zero (EnableRelativeAmsNetIdMode).
                XmlNode netIdNode = doc.SelectSingleNode("/TreeItem/DeviceDef/AmsNetId");
                amsNetIdBox.Text = (netIdNode != null) ? netIdNode.InnerText : "";
                relativeAmsNetIdBox.Checked = amsNetIdBox.Text.StartsWith("0.0.0.0.");

                routingBox.Checked = BACnetDeviceConfiguration.IsRoutingEnabled(doc);
            }
            finally
            {
                updating = false;
            }
        }

        private void EnableIpBoxes()
        {
            ipAddrBox.Enabled = !osIpSettingsBox.Checked;
            subnetMaskBox.Enabled = !osIpSettingsBox.Checked;
            gatewayBox.Enabled = !osIpSettingsBox.Checked;
        }

        #region Event delegates

        /// <summary>
        /// Offers the adapters of the target system.
        /// </summary>
        private void adapterBox_DropDown(object sender, EventArgs e)
        {
            adapterBox.Items.Clear();
            Network.ST_IP_ADAPTER_INFO[] adapters = new Network().GetAdaptersInfo(_ipSysMan.GetTargetNetId());
            if (adapters != null)
            {
                foreach (Network.ST_IP_ADAPTER_INFO adapter in adapters)
                    adapterBox.Items.Add(adapter.sDescription);
            }
        }

        private void adapterBox_Changed(object sender, EventArgs e)
        {
            if (updating)
                return;
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);
            XmlNode adapterNode = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Pnp/DeviceDesc");
            if (adapterNode != null && adapterNode.InnerText == adapterBox.Text)
                return;
            try
            {
                BACnetDeviceConfiguration.SetNetworkAdapterVirtualName(doc, adapterBox.Text);
                XmlHelper.ConsumeAll(_ipItem, doc);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Setting the network adapter not successful (" + ex.Message + ")");
            }
        }

        private void osIpSettingsBox_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
                return;
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);
            BACnetDeviceConfiguration.SetUseOsIpSettingsMode(doc, osIpSettingsBox.Checked);
            XmlHelper.ConsumeParameters(_ipItem, doc);
            EnableIpBoxes();
        }

        private void ipBox_TextChanged(object sender, EventArgs e)
        {
            if (updating)
                return;
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);
            BACnetDeviceConfiguration.SetIpAddr(doc, ipAddrBox.GetIpValue());
            BACnetDeviceConfiguration.SetSubnetMask(doc, subnetMaskBox.GetIpValue());
            BACnetDeviceConfiguration.SetGateway(doc, gatewayBox.GetIpValue());
            XmlHelper.ConsumeParameters(_ipItem, doc);
        }

        /// <summary>
        /// Sends the IP settings shown to the running device.
        /// </summary>
        private void writeIpButton_Click(object sender, EventArgs e)
        {
            TcIoIpSettings ipSettings = new TcIoIpSettings();
            ipSettings.ipAddr = ipAddrBox.GetIpValue();
            ipSettings.subMask = subnetMaskBox.GetIpValue();
            ipSettings.gateway = gatewayBox.GetIpValue();
            ipSettings.manualSettings = (byte)(osIpSettingsBox.Checked ? 0 : 1);
            try
            {
                BACnetDeviceConnection devCon = new BACnetDeviceConnection(_ipItem, _ipSysMan);
                devCon.WriteIpSettings(ipSettings);
                devCon.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Writing IP settings not successful (" + ex.Message + ")");
            }
        }

        private void timeBox_Changed(object sender, EventArgs e)
        {
            if (updating)
                return;
            XmlDocument doc = BACnetExtension.GetXml(_ipItem);
            if (osTimeBox.Checked)
                BACnetDeviceConfiguration.ActivateOsTimeMode(doc);
            else
                BACnetDeviceConfiguration.ActivateManualTimeMode(doc, daylightSavingsBox.Checked, (int)utcOffsetBox.Value);
            XmlHelper.ConsumeParameters(_ipItem, doc);
            daylightSavingsBox.Enabled = !osTimeBox.Checked;
            utcOffsetBox.Enabled = !osTimeBox.Checked;
        }

        private void relativeAmsNetIdBox_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
                return;
            try
            {
                XmlDocument doc = BACnetExtension.GetXml(_ipItem);
                if (relativeAmsNetIdBox.Checked)
                    BACnetDeviceConfiguration.EnableRelativeAmsNetIdMode(doc);
                else
                    BACnetDeviceConfiguration.EnableAbsoluteAmsNetIdMode(doc, _ipSysMan);
                XmlHelper.ConsumeAll(_ipItem, doc);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Changing the AMS net id not successful (" + ex.Message + ")");
            }
            LoadSettings();
        }

        /// <summary>
        /// Routing is switched on the device, then the routing tables of all routing devices are
        /// written anew; the extension keeps the state for its scan.
        /// </summary>
        private void routingBox_CheckedChanged(object sender, EventArgs e)
        {
            if (updating)
                return;
            if (routingBox.Checked)
                BACnetDeviceConfiguration.EnableRouting(_ipItem);
            else
                BACnetDeviceConfiguration.DisableRouting(_ipItem);
            BACnetDeviceConfiguration.UpdateRoutingInformation(_ipSysMan);

            BACnetDeviceExtension ext = _ipExtension as BACnetDeviceExtension;
            if (ext != null)
                ext.m_bIsRoutingEnabled = routingBox.Checked;
        }

        private void createServerButton_Click(object sender, EventArgs e)
        {
            try
            {
                BACnetDeviceConfiguration.CreateBACnetServer(_ipItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Server creation not successful (" + ex.Message + ")");
            }
        }

        private void createClientButton_Click(object sender, EventArgs e)
        {
            try
            {
                BACnetDeviceConfiguration.CreateBACnetClient(_ipItem, (int)clientIdBox.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Client creation not successful (" + ex.Message + ")");
            }
        }

        private void createSinkButton_Click(object sender, EventArgs e)
        {
            try
            {
                BACnetDeviceConfiguration.CreateNotificationSink(_ipItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Notification sink creation not successful (" + ex.Message + ")");
            }
        }

        private void queueSettingsButton_Click(object sender, EventArgs e)
        {
            NetworkAdapterQueueSettings queueDlg = new NetworkAdapterQueueSettings(_ipItem, _ipSysMan);
            queueDlg.ShowDialog();
        }

        /// <summary>
        /// The extension settings, among them the switch between MS/TP and IP, after which the
        /// page shows the device anew.
        /// </summary>
        private void settingsButton_Click(object sender, EventArgs e)
        {
            SysManSettingsDialog settingsDlg = new SysManSettingsDialog(_ipExtension, _extOwner, _ipItem);
            settingsDlg.ShowDialog();
            LoadSettings();
        }

        #endregion

        #region Register / Unregister the DotNet Configurator

        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access.
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key.
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access.
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist.
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32.
            k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing.
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key.
            k.Close();
        }

        #endregion
    }
}
