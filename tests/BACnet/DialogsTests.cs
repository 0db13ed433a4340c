using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionControls;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;

namespace Tests.BACnet
{
    // The dialogs of the device, server and client pages, driven as a user does: the page's own
    // code opens them, the test answers them from another thread, and the page's code takes the
    // values entered on to the XML or the ADS call.
    public class DialogsTests
    {
        // The stand-in ADS device of the BACnet device (port 65535) and of a client (28673).
        const int ClientPort = 28673;

        static DialogsTests()
        {
            string seed = Path.GetTempFileName();
            File.WriteAllText(seed, "127.0.0.1.1.1 65535\n127.0.0.1.1.1 " + ClientPort + "\n");
            AmsRouter.LoadSeedFile(seed);
        }

        static string V(string name, object value)
        {
            return "<Value><Name>" + name + "</Name><Value>" + value + "</Value></Value>";
        }

        // What the System Manager gives an item from its module description: parameter values.
        static ITcSmTreeItem Item(ITcSmTreeItem parent, string name, uint classId, string values)
        {
            ITcSmTreeItem item = parent.CreateChild(name, 48, "", classId);
            item.ConsumeXml("<TreeItem><TcModuleInstance><Module><Parameters/><ParameterValues>" + values +
                            "</ParameterValues></Module></TcModuleInstance></TreeItem>");
            return item;
        }

        // A BACnet/IP device on this machine's stand-in device.
        static ITcSmTreeItem Device(TcSysManager sysMan)
        {
            ITcSmTreeItem device = sysMan.LookupTreeItem("TIID").CreateChild("Device 1", 147, "", 0x030A0001);
            device.ConsumeXml("<TreeItem><TcModuleInstance><Module><CTCID>#x030A0001</CTCID><Parameters/><ParameterValues>" +
                              "<Value><Name>TcIoOwnAmsNetId.netId</Name><Data>7F0000010101</Data></Value>" +
                              "</ParameterValues></Module></TcModuleInstance></TreeItem>");
            return device;
        }

        static ITcSmTreeItem Client(ITcSmTreeItem device)
        {
            return Item(device, "Client", 0x030A0120, V("BACnetClientConfiguration.ipAddr", 0) +
                        V("BACnetClientConfiguration.bacNetId", 1001) + V("BACnetClientConfiguration.adsPort", ClientPort));
        }

        static XmlDocument Xml(ITcSmTreeItem item)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml(true));
            return doc;
        }

        static byte[] ReadAds(int port, uint indexGroup)
        {
            TcAdsClient client = new TcAdsClient();
            client.Connect(AmsNetId.Local, port);
            AdsStream stream = new AdsStream(1000);
            int length = client.Read(indexGroup, 0, stream);
            return stream.ToArray().Take(length).ToArray();
        }

        // Waits on another thread for the first visible form of type T (named name, if given) and
        // answers it on its own thread.
        static void Answer<T>(Action<T> answer, string name = null) where T : Form
        {
            new Thread(() =>
            {
                for (int i = 0; i < 300; i++)
                {
                    T form = null;
                    try
                    {
                        form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (name == null || f.GetType().Name == name));
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    if (form != null)
                    {
                        Thread.Sleep(200);
                        // A failed answer closes the form, and the test's checks then fail.
                        form.Invoke((MethodInvoker)(() =>
                        {
                            try
                            {
                                answer(form);
                            }
                            catch (Exception)
                            {
                                form.Close();
                            }
                        }));
                        return;
                    }
                    Thread.Sleep(50);
                }
            }).Start();
        }

        // Closes the next message box (on Mono a form of its own) and hands on its caption.
        static void AnswerMessage(Action<string> caption)
        {
            Answer<Form>(f => { caption(f.Text); f.Close(); }, "MessageBoxForm");
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        // Runs an event handler whose control neither the page's designer part nor the older
        // version's holds, or one that runs on a modifier key (Shift + click).
        static void Handler(object page, string name)
        {
            page.GetType().GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(page, new object[] { null, EventArgs.Empty });
        }

        // Shows the page as the host does and runs the user's action on it.
        static void OnPage(Control page, Action action)
        {
            using (Form host = new Form { Size = new System.Drawing.Size(1000, 800) })
            {
                page.Dock = DockStyle.Fill;
                host.Controls.Add(page);
                host.Show();
                Application.DoEvents();
                action();
            }
        }

        // The scan lists the devices that answered; the checked ones become clients of the device
        // with the address, id and UDP port of the scan, a device already a client is not added.
        [Fact]
        public void ScanAddsTheCheckedDevicesAsClients()
        {
            BACnetScanResult[] found =
            {
                new BACnetScanResult { deviceObjIdentifier = new BACnetObjectIdentifier(BACnetObjectType.Device, 1001), ipAddress = unchecked((int)0xC0A80A0B), udpPort = 47808 },
                new BACnetScanResult { deviceObjIdentifier = new BACnetObjectIdentifier(BACnetObjectType.Device, 1002), ipAddress = unchecked((int)0xC0A80A0C), udpPort = 47809 },
                new BACnetScanResult { deviceObjIdentifier = new BACnetObjectIdentifier(BACnetObjectType.Device, 1003), ipAddress = unchecked((int)0xC0A80A0D), udpPort = 47810 },
            };
            TcAdsClient ads = new TcAdsClient();
            ads.Connect(AmsNetId.Local, 65535);
            ads.Write(0x80000007, 0xFFFFFFFF, new AdsStream(Deserializer<BACnetScanResult>.RawSerializeArray(found)));

            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem device = Device(sysMan);
            ITcSmTreeItem existing = Item(device, "Existing", 0x030A0120, V("BACnetClientConfiguration.bacNetId", 1003));
            // A new client's module holds its configuration and the remote Device object.
            sysMan.TreeItemCreated += item =>
            {
                if (item.Name != "BACnet Client")
                    return;
                item.ConsumeXml("<TreeItem><TcModuleInstance><Module><Parameters/><ParameterValues>" + V("BACnetClientConfiguration.ipAddr", 0) +
                                V("BACnetClientConfiguration.bacNetId", 0) + "</ParameterValues></Module></TcModuleInstance></TreeItem>");
                Item(item, "Device", 0x030A0308, V("TcIoBACnetPropCfg_PropObjectIdentifier", 0));
            };
            BACnetDeviceExtension extension = new BACnetDeviceExtension();
            extension.Init3(device, sysMan);

            ClientScanDialog dialog = null;
            int rows = 0, columns = 0, selected = 0;
            Answer<ClientScanDialog>(d =>
            {
                dialog = d;
                rows = d.clientScanDataGrid.Rows.Count;
                columns = d.clientScanDataGrid.ColumnCount;
                d.clientScanDataGrid[0, 1].Value = false;
                selected = d.GetNrOfSelectedClients();
                d.addClientsButton.PerformClick();
            });
            extension.ScanDevices(false, false, out bool reload);
            for (int i = 0; i < 400 && (dialog == null || !dialog.IsDisposed); i++)
                Thread.Sleep(50);

            // Without the extended scan (stack 2.2 and older) the property columns go.
            Assert.Equal(new[] { 3, 4, 1 }, new[] { rows, columns, selected });
            Assert.True(dialog.IsDisposed);
            Assert.Equal(2, device.ChildCount);
            XmlDocument client = Xml(device.get_Child(2));
            Assert.Equal(unchecked((int)0xC0A80A0B), XmlHelper.ReadParameterValueInt32(client, "BACnetClientConfiguration.ipAddr"));
            Assert.Equal(1001, XmlHelper.ReadParameterValueInt32(client, "BACnetClientConfiguration.bacNetId"));
            Assert.Equal(47808, XmlHelper.ReadParameterValueUInt16(client, "TcIoBACnetUdpPort"));
            Assert.Equal(0x2000000u + 1001, XmlHelper.ReadParameterValueUInt32(Xml(device.get_Child(2).get_Child(1)), "TcIoBACnetPropCfg_PropObjectIdentifier"));
        }

        // Before activation a client's COV rate sets the device's advanced parameter of parallel
        // COV subscriptions (persec / 10 + 1), added to the device with its id.
        [Fact]
        public void CheckConfigSetsTheAdvancedParameters()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem device = Device(sysMan);
            BACnetDeviceExtension extension = new BACnetDeviceExtension();
            extension.Init3(device, sysMan);
            XmlDocument settings = XmlHelper.ProduceExtensionXml(extension, (ITcSmExtensionOwner)device);
            XmlHelper.WriteExtensionPara(settings, "EXPERTMODE", true);
            XmlHelper.WriteExtensionPara(settings, "CLIENTCUSTOMMODE", true);
            XmlHelper.ConsumeExtensionXml(extension, (ITcSmExtensionOwner)device, settings);
            ITcSmTreeItem client = Client(device);
            settings = XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)client);
            XmlHelper.WriteExtensionPara(settings, "PERSEC", 45u);
            XmlHelper.ConsumeExtensionXml(null, (ITcSmExtensionOwner)client, settings);

            extension.CheckConfig();

            XmlDocument doc = Xml(device);
            Assert.Equal(5u, XmlHelper.ReadParameterValueUInt32(doc, "MAX_PARALLEL_COV_SUBS"));
            Assert.Equal(5ul, new AdvancedSettingsDialog(device).ReadAdvancedParameter("MAX_PARALLEL_COV_SUBS"));
        }

        // The filter values entered from the system manager settings go to every analog input of
        // the device's servers, and the settings dialog closes.
        [Fact]
        public void FilterSettingsReachTheAnalogInputs()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem device = Device(sysMan);
            ITcSmTreeItem server = Item(device, "Server", 0x030A0110, "");
            ITcSmTreeItem input = Item(server, "AI_1", 0x030A0300, V("TcIoBACnetPropCfg_PropObjectIdentifier", 1));
            ITcSmTreeItem output = Item(server, "AO_1", 0x030A0301, V("TcIoBACnetPropCfg_PropObjectIdentifier", (1 << 22) + 1));
            BACnetDeviceExtension extension = new BACnetDeviceExtension();
            extension.Init3(device, sysMan);

            SysManSettingsDialog dialog = new SysManSettingsDialog(extension, (ITcSmExtensionOwner)device, device);
            dialog.Show();
            Answer<FilterFaultdeadbandSettingsDialog>(d =>
            {
                d.filterCyclesBox.Text = "10";
                d.faultdeadbandBox.Text = "0.5";
                d.pt1DampFactorTextBox.Text = "0.25";
                AnswerMessage(caption => { });
                ((Button)d.AcceptButton).PerformClick();
            });
            Handler(dialog, "filterEnableCheckbox_CheckedChanged");

            XmlDocument doc = Xml(input);
            Assert.Equal(10u, XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropAvgFilterCycles"));
            Assert.Equal(0.5f, XmlHelper.ReadParameterValueSingle(doc, "TcIoBACnetPropCfg_PropFaultDeadband"));
            Assert.Equal(0.25f, XmlHelper.ReadParameterValueSingle(doc, "TcIoBACnetPropCfg_PropPt1DampFactor"));
            Assert.False(XmlHelper.ValueParameterExists(Xml(output), "TcIoBACnetPropCfg_PropAvgFilterCycles"));
            Assert.True(dialog.IsDisposed);
        }

        // The server's password is stored only when both entries match; a mismatch is refused
        // with a message.
        [Fact]
        public void SetPasswordStoresTheServersPassword()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem device = Device(sysMan);
            ITcSmTreeItem server = Item(device, "Server", 0x030A0110, V("BACnetServerConfiguration.bacNetId", 1) + V("BACnetServerConfiguration.adsPort", ClientPort));
            XmlDocument doc = Xml(server);
            XmlHelper.AddParameterHexBin(doc, "TcIoBACnetPassword", 0x030A0046);
            server.ConsumeXml(doc.OuterXml);
            BACnetServerSettings page = new BACnetServerSettings();
            string message = null;
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, false, 0x409);
                Answer<SetPasswordDialog>(d =>
                {
                    d.passwordTextbox.Text = "open sesame";
                    d.passwordConfirmTextbox.Text = "open sesam";
                    d.encodingComboBox.SelectedItem = StringEncodingTypes.USC2;
                    AnswerMessage(caption =>
                    {
                        message = caption;
                        d.BeginInvoke((MethodInvoker)(() =>
                        {
                            d.passwordConfirmTextbox.Text = "open sesame";
                            ((Button)d.AcceptButton).PerformClick();
                        }));
                    });
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "setPasswordButton").PerformClick();
            });

            Assert.Equal("Set Password", message);
            BACnetCharacterString password = new BACnetCharacterString();
            password.SetStreamData(XmlHelper.ReadParameterHexData(Xml(server), "TcIoBACnetPassword"));
            Assert.Equal("open sesame", password.stringData);
            Assert.Equal(StringEncodingTypes.USC2, password.encoding);
        }

        // The options of the I/O bus automapping shape the objects it creates: the first
        // instance and the increment per module, and the coupler state left unlinked.
        [Fact]
        public void IoBusMappingOptionsShapeTheObjects()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem server = Item(Device(sysMan), "Server", 0x030A0110, V("BACnetServerConfiguration.bacNetId", 1) + V("BACnetServerConfiguration.adsPort", ClientPort));
            // A new binary input's module: its configuration and its present value output.
            sysMan.TreeItemCreated += item =>
            {
                if (item.Parent != server)
                    return;
                item.ConsumeXml("<TreeItem><TcModuleInstance><Module><Parameters/><ParameterValues>" +
                                string.Concat(new[] { "ObjectIdentifier", "IoBusNr", "IoModuleNr", "IoModuleChn" }.Select(p => V("TcIoBACnetPropCfg_Prop" + p, 0))) +
                                "<Value><Name>TcIoBACnetPropCfg_PropObjectName</Name><String/></Value><Value><Name>TcIoBACnetPropCfg_PropDeviceType</Name><String/></Value>" +
                                "</ParameterValues></Module></TcModuleInstance></TreeItem>");
                ((TcSmTreeItem)item).AddVar(1, "PresentValue");
            };
            ITcSmTreeItem ethercat = sysMan.LookupTreeItem("TIID").CreateChild("Device 2 (EtherCAT)", 111);
            TcSmTreeItem coupler = (TcSmTreeItem)ethercat.CreateChild("Term 1 (EK1100)", 9099);
            coupler.ProductCode = 0x04602C22;
            foreach (string name in new[] { "State", "WcState", "InfoData", "EcatState" })
                coupler.AddVar(0, name);
            for (int t = 2; t <= 3; t++)
            {
                TcSmTreeItem terminal = (TcSmTreeItem)coupler.CreateChild("Term " + t + " (EL1002)", 9099);
                terminal.ProductCode = 0x03EA3052;
                for (int c = 1; c <= 2; c++)
                    terminal.AddVar(0, "Input " + c).ConsumeXml("<TreeItem><VarDef><VarType>BIT</VarType></VarDef></TreeItem>");
            }

            BACnetServerSettings page = new BACnetServerSettings();
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, false, 0x409);
                Find<ComboBox>(page, "ioBusMapDropBox").SelectedIndex = 1;
                Answer<IoBusMappingDialog>(d =>
                {
                    d.startIdBox.Value = 100;
                    d.modIncBox.Value = 10;
                    d.createStructViewBox.Checked = false;
                    d.linkCouplerStateBox.Checked = false;
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "ecatMapButton").PerformClick();
                for (int i = 0; i < 200 && server.ChildCount < 4; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });

            uint[] instances = Enumerable.Range(1, server.ChildCount)
                .Select(i => new BACnetObjectIdentifier(XmlHelper.ReadParameterValueUInt32(Xml(server.get_Child(i)), "TcIoBACnetPropCfg_PropObjectIdentifier")))
                .Select(id => id.GetObjType() == BACnetObjectType.BinaryInput ? id.GetInstanceId() : 0).ToArray();
            Assert.Equal(new uint[] { 100, 101, 110, 111 }, instances);
            Assert.EndsWith("Term 2 (EL1002)^Inputs^Input 1", Xml(server.get_Child(1).get_Var(1, 1)).SelectSingleNode("//LinkedWith").InnerText);
        }

        // A PLC automapping runs behind its progress dialog and ends with its summary in the log
        // box (a project without symbols: nothing is created).
        [Fact]
        public void PlcMappingEndsWithItsSummary()
        {
            string tpy = Path.GetTempFileName();
            File.WriteAllText(tpy, "<PlcProjectInfo><DataTypes/><Symbols/></PlcProjectInfo>");
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem server = Item(Device(sysMan), "Server", 0x030A0110, V("BACnetServerConfiguration.bacNetId", 1) + V("BACnetServerConfiguration.adsPort", ClientPort));
            sysMan.LookupTreeItem("TIPC").CreateChild("Plc1").ConsumeXml("<TreeItem><PlcDef><ProjectPath>" + tpy + "</ProjectPath></PlcDef></TreeItem>");
            BACnetServerSettings page = new BACnetServerSettings();
            string summary = null;
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, false, 0x409);
                Find<ComboBox>(page, "plcMapDropBox").SelectedItem = "Plc1";
                Answer<LogMessageBox>(d =>
                {
                    summary = d.Text + ": " + Find<TextBox>(d, "logTextBox").Text;
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "plcMapButton").PerformClick();
                for (int i = 0; i < 200 && summary == null; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });

            Assert.StartsWith("Plc Mapping Summary: ", summary);
            Assert.Contains("Plc mapping created objects:\t\t0\r\n", summary);
            Assert.NotNull(XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)server).SelectSingleNode("/Xml/PlcMapping[ProjectName='Plc1']"));
        }

        // Removing a PLC project's mapping, shown in its progress dialog, deletes the objects the
        // mapping created and its record, and keeps the other objects.
        [Fact]
        public void PlcUnmappingRemovesTheMappedObjects()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem server = Item(Device(sysMan), "Server", 0x030A0110, V("BACnetServerConfiguration.bacNetId", 1) + V("BACnetServerConfiguration.adsPort", ClientPort));
            ITcSmTreeItem mapped = Item(server, "AV_1", 0x030A0202, V("TcIoBACnetPropCfg_PropObjectIdentifier", (2 << 22) + 1));
            Item(server, "AV_2", 0x030A0202, V("TcIoBACnetPropCfg_PropObjectIdentifier", (2 << 22) + 2));
            server.ConsumeXml("<TreeItem><Xml><TcSmExtensions><TcSmExtension Guid=\"{3B366494-B268-44A5-9CE4-903DF126E973}\"><PlcMapping><ProjectName>Plc1</ProjectName>" +
                              "<BACnetMappingObj>" + ((TcSmTreeItem)mapped).ItemId + "</BACnetMappingObj></PlcMapping></TcSmExtension></TcSmExtensions></Xml></TreeItem>");
            sysMan.LookupTreeItem("TIPC").CreateChild("Plc1");

            BACnetServerSettings page = new BACnetServerSettings();
            bool shown = false;
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, false, 0x409);
                Find<ComboBox>(page, "plcMapDropBox").SelectedItem = "Plc1 [mapped]";
                Find<Button>(page, "plcUnmapButton").PerformClick();
                for (int i = 0; i < 100 && Application.OpenForms.OfType<UnMapProgressDialog>().Any(); i++)
                {
                    shown = true;
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });

            Assert.True(shown);
            Assert.Equal(new[] { "AV_2" }, Enumerable.Range(1, server.ChildCount).Select(i => server.get_Child(i).Name));
            Assert.Null(XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)server).SelectSingleNode("/Xml/PlcMapping"));
        }

        // A backup of the server's device lists the configuration files the device names.
        [Fact]
        public void BackupListsTheConfigurationFiles()
        {
            TcAdsClient ads = new TcAdsClient();
            ads.Connect(AmsNetId.Local, 65535);
            uint[] files = { (10u << 22) + 1, (10u << 22) + 2 };
            ads.Write(0x8000009A, 0x02000000u + 5, new AdsStream(files.SelectMany(BitConverter.GetBytes).ToArray()));
            for (int i = 0; i < files.Length; i++)
                ads.Write(0x8000004D, files[i], new AdsStream(System.Text.Encoding.UTF8.GetBytes("cfg" + (i + 1) + ".bin")));
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem server = Item(Device(sysMan), "Server", 0x030A0110, V("BACnetServerConfiguration.bacNetId", 5) + V("BACnetServerConfiguration.adsPort", ClientPort));
            BACnetServerSettings page = new BACnetServerSettings();
            string[] listed = null;
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, false, 0x409);
                Answer<BackupRestoreDialog>(d =>
                {
                    listed = Find<ListBox>(d, "cfgFileListBox").Items.Cast<string>().ToArray();
                    ((Button)d.AcceptButton).PerformClick();
                });
                Handler(page, "backupButton_Click");
            });

            Assert.Equal(new[] { "cfg1.bin", "cfg2.bin" }, listed);
        }

        // The object chosen among the server device's dynamic objects fills the page's fields.
        [Fact]
        public void ViewObjectsFillsTheObjectFields()
        {
            // The device's advanced parameters size the object list (ap_HASHTABLE_MAX_OBJECTS).
            TcAdsClient ads = new TcAdsClient();
            ads.Connect(AmsNetId.Local, 65535);
            ads.Write(0x8000001F, 0, new AdsStream(Deserializer<AdvancedParameters>.RawSerialize(new AdvancedParameters { ap_HASHTABLE_MAX_OBJECTS = 100 })));
            ads = new TcAdsClient();
            ads.Connect(AmsNetId.Local, ClientPort);
            BACnetObjectIdentifier[] objects = { new BACnetObjectIdentifier(BACnetObjectType.Device, 1), new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 7) };
            ads.Write(0x83400000, 0, new AdsStream(Deserializer<BACnetObjectIdentifier>.RawSerializeArray(objects)));
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem server = Item(Device(sysMan), "Server", 0x030A0110, V("BACnetServerConfiguration.bacNetId", 1) + V("BACnetServerConfiguration.adsPort", ClientPort));
            BACnetServerSettings page = new BACnetServerSettings();
            int listed = 0;
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, false, 0x409);
                page.UpdateDeviceStatus();
                Thread.Sleep(1000);
                Answer<ViewClientObjectsDialog>(d =>
                {
                    listed = d.objListBox.Items.Count;
                    d.objListBox.SelectedIndex = 1;
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "viewObjectsButton").PerformClick();
                Assert.Equal("7", Find<TextBox>(page, "objIdBox").Text);
                Assert.Equal(BACnetObjectType.AnalogValue, Find<ComboBox>(page, "objTypeBox").SelectedItem);
            });
            Assert.Equal(2, listed);
        }

        // A series of objects is created on the client's device, each with its tree item.
        [Fact]
        public void CreateMultipleObjectsMakesTheSeries()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem client = Client(Device(sysMan));
            sysMan.TreeItemCreated += item =>
            {
                if (item.Name.StartsWith("AnalogValue"))
                    item.ConsumeXml("<TreeItem><TcModuleInstance><Module><Parameters/><ParameterValues>" +
                                    V("TcIoBACnetPropCfg_PropObjectIdentifier", 0) + "</ParameterValues></Module></TcModuleInstance></TreeItem>");
            };
            BACnetClientSettings page = new BACnetClientSettings();
            OnPage(page, () =>
            {
                page.Init2(sysMan, client, null, true, false, 0x409);
                Answer<CreateMultipleRemteObjectsDialog>(d =>
                {
                    d.objTypeBox.SelectedItem = BACnetObjectType.AnalogValue;
                    d.instIdBox.Value = 10;
                    d.nrOfObjectsBox.Value = 3;
                    ((Button)d.AcceptButton).PerformClick();
                });
                // Shift + Create: the page's handler of a series.
                Handler(page, "BACnetClientSettings_CreateRemoteObjects");
            });

            Assert.Equal(new[] { "AnalogValue_10", "AnalogValue_11", "AnalogValue_12" },
                         Enumerable.Range(1, client.ChildCount).Select(i => client.get_Child(i).Name));
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 12).objId,
                         XmlHelper.ReadParameterValueUInt32(Xml(client.get_Child(3)), "TcIoBACnetPropCfg_PropObjectIdentifier"));
            CreateObjectCfg last = Deserializer<CreateObjectCfg>.RawDeserialize(ReadAds(ClientPort, 0x80800000));
            Assert.Equal(12u, last.objId.GetInstanceId());
        }

        // The progress dialog follows a backup of the client's device to its end.
        [Fact]
        public void BackupProgressShowsTheEnd()
        {
            // The device (instance 0 here) has one configuration file, cfg.bin, still empty.
            TcAdsClient ads = new TcAdsClient();
            ads.Connect(AmsNetId.Local, ClientPort);
            BACnetObjectIdentifier file = new BACnetObjectIdentifier(BACnetObjectType.File, 1);
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.ConfigurationFiles, new BACnetObjectIdentifier(BACnetObjectType.Device, 0).objId, new AdsStream(BitConverter.GetBytes(file.objId)));
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.ObjectName, file.objId, new AdsStream(new BACnetCharacterString("cfg.bin").GetStreamData()));
            string folder = Path.Combine(Path.GetTempPath(), "backup");
            BackupRestoreProgressDialog dialog = new BackupRestoreProgressDialog();
            AsyncBackupRestoreOperation backup = new BacnetClientConnection(AmsNetId.Local, ClientPort).StartBackup(new BACnetCharacterString("pw"), folder);
            dialog.SetAsyncOperation(backup);
            dialog.Show();
            for (int i = 0; i < 100 && Find<Button>(dialog, "cancelButton").Text != "Ok"; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            Assert.Equal("Success", Find<GroupBox>(dialog, "progressGroupBox").Text);
            Assert.True(File.Exists(Path.Combine(folder, "cfg.bin")));
            Find<Button>(dialog, "cancelButton").PerformClick();
            Assert.True(dialog.IsDisposed);
        }

        // The password entered reaches the device's restart request.
        [Fact]
        public void ThePasswordReachesTheWarmStart()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem client = Client(Device(sysMan));
            BACnetClientSettings page = new BACnetClientSettings();
            OnPage(page, () =>
            {
                page.Init2(sysMan, client, null, true, false, 0x409);
                Answer<GetPasswordDialog>(d =>
                {
                    Find<TextBox>(d, "passwordTextbox").Text = "secret";
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "warmStartButton").PerformClick();
            });

            byte[] request = ReadAds(ClientPort, 0x81800000);
            Assert.EndsWith("secret", System.Text.Encoding.UTF8.GetString(request));
        }

        // The RPM limits entered are stored in the client's TcIoBACnetRpmCfg.
        [Fact]
        public void RpmSettingsReachTheClient()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem client = Client(Device(sysMan));
            BACnetClientCyclicData page = new BACnetClientCyclicData();
            decimal shown = 0;
            OnPage(page, () =>
            {
                page.Init2(sysMan, client, null, true, false, 0x409);
                Answer<AdvancedClientSettingsDialog>(d =>
                {
                    shown = d.propPerRpmBox.Value;
                    d.propPerRpmBox.Value = 20;
                    d.maxRequestsBox.Value = 100;
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "advancedRpmSettings").PerformClick();
            });

            TcIoRpmSettings settings = Deserializer<TcIoRpmSettings>.RawDeserialize(XmlHelper.ReadParameterHexData(Xml(client), "TcIoBACnetRpmCfg"));
            Assert.Equal(80, shown);
            Assert.Equal(20u, settings.propsPerReq);
            Assert.Equal(100u, settings.maxRequests);
        }

        // The remote BBMD's address typed in the IP entry reaches the device's BBMD settings; an
        // octet above 255 is refused with a message.
        [Fact]
        public void TheIpEntryReachesTheBbmdSettings()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem device = Device(sysMan);
            XmlDocument doc = Xml(device);
            XmlHelper.AddParameterHexBin(doc, "TcIoBACnetBBMDSettings", 0x030A0040);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetBBMDSettings", Deserializer<BBMDSettings>.RawSerialize(new BBMDSettings { registerRemote = true }));
            device.ConsumeXml(doc.OuterXml);
            BACnetDeviceBBMD page = new BACnetDeviceBBMD();
            string message = null, clamped = null;
            OnPage(page, () =>
            {
                page.Init2(sysMan, device, null, true, false, 0x409);
                page.SetActivate(true);
                IpTextBox ipBox = Find<IpTextBox>(page, "ipBox");
                string[] octets = { "192", "168", "0", "1" };
                for (int i = 0; i < 4; i++)
                    Find<TextBox>(ipBox, "octet" + (i + 1)).Text = octets[i];
                AnswerMessage(text => message = text);
                Find<TextBox>(ipBox, "octet2").Text = "300";
                clamped = ipBox.Text;
                Find<TextBox>(ipBox, "octet2").Text = "168";
            });

            Assert.Equal("IP Address", message);
            Assert.Equal("192.255.0.1", clamped);
            byte[] data = XmlHelper.ReadParameterHexData(Xml(device), "TcIoBACnetBBMDSettings");
            Assert.Equal(0xC0A80001u, Deserializer<BBMDSettings>.RawDeserialize(data).remoteBBMDIp);
        }
    }
}
