using System;
using System.Collections.Generic;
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
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;
using static Tests.Helpers;

namespace Tests.BACnet
{
    // The dialogs of the device, server and client pages, driven as a user does: the page's own
    // code opens them, the test answers them from another thread, and the page's code takes the
    // values entered on to the XML or the ADS call.
    public class DialogsTests
    {
        // The stand-in device of an item: the device's (port 65535) or a server's or client's
        // ADS port, on the net id the pages adjust to the target (127.0.0.1.n.1).
        static TcAdsClient Ads(ITcSmTreeItem device, ITcSmTreeItem item = null)
        {
            int port = item == null ? 65535 : XmlHelper.ReadParameterValueInt32(Xml(item), (BACnetExtension.IsClient(Xml(item)) ? "BACnetClientConfiguration" : "BACnetServerConfiguration") + ".adsPort");
            AmsNetId netId = AdsHelper.GetAdjustedNetId(XmlHelper.ReadParameterValueUInt64(Xml(device), "TcIoOwnAmsNetId.netId"), "127.0.0.1.1.1");
            BACnetTree.Seed(netId + " " + port);
            TcAdsClient ads = new TcAdsClient();
            ads.Connect(netId, port);
            return ads;
        }

        static byte[] Read(TcAdsClient ads, uint indexGroup)
        {
            AdsStream stream = new AdsStream(1000);
            int length = ads.Read(indexGroup, 0, stream);
            return stream.ToArray().Take(length).ToArray();
        }

        // Waits on another thread for the first visible form of type T (named name, if given) and
        // answers it on its own thread.
        internal static void Answer<T>(Action<T> answer, string name = null) where T : Form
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
        internal static void AnswerMessage(Action<string> caption)
        {
            Answer<Form>(f => { caption(f.Text); f.Close(); }, "MessageBoxForm");
        }

        // Shows the page as the host does and runs the user's action on it.
        internal static void OnPage(Control page, Action action)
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
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(10);
            BACnetDeviceConfiguration.CreateBACnetClient(device, 1003);
            // The scan talks to the device by its net id on the target.
            BACnetTree.Seed("127.0.0.1.10.1 65535");
            TcAdsClient ads = new TcAdsClient();
            ads.Connect(new AmsNetId("127.0.0.1.10.1"), 65535);
            BACnetScanResult[] found = new uint[] { 1001, 1002, 1003 }.Select(id => new BACnetScanResult
            {
                deviceObjIdentifier = new BACnetObjectIdentifier(BACnetObjectType.Device, id),
                ipAddress = unchecked((int)(0xC0A80A00 + id - 990)),
                udpPort = (ushort)(47808 + id - 1001)
            }).ToArray();
            ads.Write(0x80000007, 0xFFFFFFFF, new AdsStream(Deserializer<BACnetScanResult>.RawSerializeArray(found)));
            BACnetDeviceExtension extension = (BACnetDeviceExtension)tree.Host.Extension(device);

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
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.Device, 1001), BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(device.get_Child(2).get_Child(1), BACnetPropertyIdentifier.ObjectIdentifier));
        }

        // Before activation a client's COV rate sets the device's advanced parameter of parallel
        // COV subscriptions (persec / 10 + 1), added to the device with its id.
        [Fact]
        public void CheckConfigSetsTheAdvancedParameters()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(11);
            BACnetDeviceExtension extension = (BACnetDeviceExtension)tree.Host.Extension(device);
            XmlDocument settings = XmlHelper.ProduceExtensionXml(extension, (ITcSmExtensionOwner)device);
            XmlHelper.WriteExtensionPara(settings, "EXPERTMODE", true);
            XmlHelper.WriteExtensionPara(settings, "CLIENTCUSTOMMODE", true);
            XmlHelper.ConsumeExtensionXml(extension, (ITcSmExtensionOwner)device, settings);
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(device, 1001);
            settings = XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)client);
            XmlHelper.WriteExtensionPara(settings, "PERSEC", 45u);
            XmlHelper.ConsumeExtensionXml(null, (ITcSmExtensionOwner)client, settings);

            extension.CheckConfig();

            Assert.Equal(5u, XmlHelper.ReadParameterValueUInt32(Xml(device), "MAX_PARALLEL_COV_SUBS"));
            Assert.Equal(5ul, new AdvancedSettingsDialog(device).ReadAdvancedParameter("MAX_PARALLEL_COV_SUBS"));
        }

        // Check configuration sets a device that shares another device's adapter (its Oid names
        // that device) to multi-protocol mode, also where a third device that shares it comes
        // first.
        [Fact]
        public void CheckConfigSetsMultiProtocolModeOnASharedAdapter()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(49);
            ITcSmTreeItem other = device.Parent.CreateChild("Device 2", 0);
            TcSmTreeItem shared = (TcSmTreeItem)device.Parent.CreateChild("Device 3", 0);
            foreach (ITcSmTreeItem item in new[] { device, other })
                item.ConsumeXml("<TreeItem><DeviceDef><AddressInfo><TCom><Oid>" + (0x03010000 + shared.ItemId * 16) + "</Oid></TCom></AddressInfo></DeviceDef></TreeItem>");
            // a target of its own, with a description
            tree.SysMan.SetTargetNetId("127.0.0.1.149.1");
            BACnetTree.Seed("127.0.0.1.149.1 10000 700 1 " + BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes("<TcTargetDesc></TcTargetDesc>")).Replace("-", ""));
            BACnetDeviceExtension extension = (BACnetDeviceExtension)tree.Host.Extension(device);

            extension.CheckConfig();

            Assert.Equal(BACnetDeviceConfiguration.NetworkAdapterMode.MultiProtocol, BACnetDeviceConfiguration.GetNetworkAdapterMode(tree.SysMan, Xml(device)));
        }

        // The filter values entered from the system manager settings go to every analog input of
        // the device's servers, and the settings dialog closes.
        [Fact]
        public void FilterSettingsReachTheAnalogInputs()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(12);
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(device, 12);
            ITcSmTreeItem input = BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput, 1u);
            ITcSmTreeItem output = BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogOutput, 1u);
            BACnetDeviceExtension extension = (BACnetDeviceExtension)tree.Host.Extension(device);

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
            Click(dialog, "filterEnableCheckbox_CheckedChanged");

            XmlDocument doc = Xml(input);
            Assert.Equal(10u, XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropAvgFilterCycles"));
            Assert.Equal(0.5f, XmlHelper.ReadParameterValueSingle(doc, "TcIoBACnetPropCfg_PropFaultDeadband"));
            Assert.Equal(0.25f, XmlHelper.ReadParameterValueSingle(doc, "TcIoBACnetPropCfg_PropPt1DampFactor"));
            Assert.False(XmlHelper.ValueParameterExists(Xml(output), "TcIoBACnetPropCfg_PropAvgFilterCycles"));
            Assert.True(dialog.IsDisposed);
        }

        // A fault deadband that is no number is refused with a message; the analog inputs keep
        // the filter values they have.
        [Fact]
        public void FilterSettingsThatAreNoNumberLeaveTheAnalogInputs()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(26);
            ITcSmTreeItem input = BACnetServerConfiguration.CreateObject(BACnetDeviceConfiguration.CreateBACnetServer(device, 26), BACnetObjectType.AnalogInput, 1u);
            XmlDocument doc = Xml(input);
            XmlHelper.AddParameterReal(doc, "TcIoBACnetPropCfg_PropFaultDeadband", 50988077ul);
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropFaultDeadband", 0.5f);
            XmlHelper.ConsumeAll(input, doc);
            BACnetDeviceExtension extension = (BACnetDeviceExtension)tree.Host.Extension(device);

            SysManSettingsDialog dialog = new SysManSettingsDialog(extension, (ITcSmExtensionOwner)device, device);
            dialog.Show();
            Answer<FilterFaultdeadbandSettingsDialog>(d =>
            {
                d.faultdeadbandBox.Text = "half";
                AnswerMessage(caption => { });
                ((Button)d.AcceptButton).PerformClick();
            });
            Click(dialog, "filterEnableCheckbox_CheckedChanged");

            Assert.Equal(0.5f, XmlHelper.ReadParameterValueSingle(Xml(input), "TcIoBACnetPropCfg_PropFaultDeadband"));
            Assert.True(dialog.IsDisposed);
        }

        // The server's password is stored only when both entries match; a mismatch is refused
        // with a message.
        [Fact]
        public void SetPasswordStoresTheServersPassword()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(13), 13);
            BACnetServerSettings page = new BACnetServerSettings();
            string message = null;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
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
        // instance and the increment per module; links left out as chosen.
        [Fact]
        public void IoBusMappingOptionsShapeTheObjects()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(14), 14);
            int objects = server.ChildCount;
            for (int t = 0; t < 2; t++)
            {
                TcSmTreeItem terminal = tree.AddTerminal(0x03EA3052);
                BACnetTree.Var(terminal, 0, "Input 1", "BIT");
                BACnetTree.Var(terminal, 0, "Input 2", "BIT");
            }
            TcSmTreeItem coupler = (TcSmTreeItem)tree.SysMan.LookupTreeItem("TIID^Device 2 (EtherCAT)^Term 1 (EK1100)");
            coupler.ProductCode = 0x04602C22;
            foreach (string name in new[] { "State", "WcState", "InfoData", "EcatState" })
                BACnetTree.Var(coupler, 0, name, "UINT");

            BACnetServerSettings page = new BACnetServerSettings();
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
                Find<ComboBox>(page, "ioBusMapDropBox").SelectedItem = "Term 1 (EK1100)";
                Answer<IoBusMappingDialog>(d =>
                {
                    d.startIdBox.Value = 100;
                    d.modIncBox.Value = 10;
                    d.createStructViewBox.Checked = false;
                    d.linkPresentValueBox.Checked = false;
                    d.linkCouplerStateBox.Checked = false;
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "ecatMapButton").PerformClick();
                for (int i = 0; i < 200 && (server.ChildCount < objects + 4 || Application.OpenForms.OfType<AutomappingProgressDialog>().Any()); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });

            uint[] instances = Enumerable.Range(objects + 1, server.ChildCount - objects)
                .Select(i => BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(server.get_Child(i), BACnetPropertyIdentifier.ObjectIdentifier))
                .Select(id => id.GetObjType() == BACnetObjectType.BinaryInput ? id.GetInstanceId() : 0).ToArray();
            Assert.Equal(new uint[] { 100, 101, 110, 111 }, instances);
        }

        // The I/O bus automapping of a coupler with digital and analog terminals, as the host adds
        // them, links each channel with the raw value of an object made for it, and the coupler's
        // state with the server's state of the bus; every channel of the analog output is mapped.
        [Fact]
        public void IoBusMappingLinksTheChannelsAndTheCouplerState()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(24), 24);
            ITcSmTreeItem coupler = tree.Host.AddEtherCATIo();

            BACnetServerSettings page = new BACnetServerSettings();
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
                Find<ComboBox>(page, "ioBusMapDropBox").SelectedItem = coupler.Name;
                ManualResetEvent answered = new ManualResetEvent(false);
                Answer<IoBusMappingDialog>(d => { ((Button)d.AcceptButton).PerformClick(); answered.Set(); });
                Find<Button>(page, "ecatMapButton").PerformClick();
                // The mapping's thread shows its dialog; Mono's X11 driver crashes now and then when
                // this thread pumps its messages meanwhile.
                answered.WaitOne(20000);
                Thread.Sleep(500);
                for (int i = 0; i < 200 && (XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)server).SelectSingleNode("/Xml/IoBusMapping") == null || Application.OpenForms.OfType<AutomappingProgressDialog>().Any()); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });

            ITcSmTreeItem view = server.LookupChild("IoBus_0_" + coupler.Name);
            Assert.Equal(new[] { "Term 1 (EL1002)_Chn1", "Term 1 (EL1002)_Chn2", "Term 2 (EL2002)_Chn1", "Term 2 (EL2002)_Chn2",
                "Term 3 (EL3102)_Chn1", "Term 3 (EL3102)_Chn2", "Term 4 (EL4102)_Chn1", "Term 4 (EL4102)_Chn2" },
                Enumerable.Range(1, view.ChildCount).Select(i => view.get_Child(i).Name.Substring(0, view.get_Child(i).Name.IndexOf(" (BACnet"))));
            Assert.Contains("<LinkedWith>" + coupler.PathName + "^Term 4 (EL4102)^Outputs^Value 2</LinkedWith>", view.get_Child(8).get_Var(0, 1).ProduceXml());
            Assert.Contains("<LinkedWith>" + coupler.PathName + "^Inputs^State</LinkedWith>",
                tree.SysMan.LookupTreeItem(server.PathName + "^Outputs^IoBusState^IoBusState[0]^couplerState").ProduceXml());
        }

        // A PLC automapping runs behind its progress dialog and ends with its summary in the log
        // box (a project without symbols: nothing is created).
        [Fact]
        public void PlcMappingEndsWithItsSummary()
        {
            string tpy = Path.GetTempFileName();
            File.WriteAllText(tpy, "<PlcProjectInfo><DataTypes/><Symbols/></PlcProjectInfo>");
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(15), 15);
            tree.SysMan.LookupTreeItem("TIPC").CreateChild("Plc1").ConsumeXml("<TreeItem><PlcDef><ProjectPath>" + tpy + "</ProjectPath></PlcDef></TreeItem>");
            BACnetServerSettings page = new BACnetServerSettings();
            string summary = null;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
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

        // A PLC automapping makes the objects of each element of an array of BACnet FBs that is a
        // member of a BACnet FB: the FB's structured view holds one object per element.
        [Fact]
        public void PlcMappingMakesTheObjectsOfAnFbArrayMember()
        {
            string tpy = Path.GetTempFileName();
            File.WriteAllText(tpy, "<PlcProjectInfo><DataTypes>" +
                "<DataType><Name>FB_BACnet_AI</Name><BitSize>32</BitSize><SubItem><Name>fPV</Name><Type>REAL</Type><BitSize>32</BitSize><BitOffs>0</BitOffs>" +
                "<Properties><Property><Name>BACnet_ObjectType</Name><Value>AI</Value></Property><Property><Name>BACnet_PresentValue</Name><Value></Value></Property></Properties></SubItem></DataType>" +
                "<DataType><Name>ARRAY [1..2] OF FB_BACnet_AI</Name><Type>FB_BACnet_AI</Type><BitSize>64</BitSize><ArrayInfo><LBound>1</LBound><Elements>2</Elements></ArrayInfo></DataType>" +
                "<DataType><Name>FB_BACnet_Room</Name><BitSize>64</BitSize><SubItem><Name>aAI</Name><Type>ARRAY [1..2] OF FB_BACnet_AI</Type><BitSize>64</BitSize><BitOffs>0</BitOffs></SubItem></DataType>" +
                "</DataTypes><Symbols><Symbol><Name>.fbRoom</Name><Type>FB_BACnet_Room</Type><IGroup>61488</IGroup><IOffset>0</IOffset><BitSize>64</BitSize></Symbol></Symbols></PlcProjectInfo>");
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(26), 26);
            tree.SysMan.LookupTreeItem("TIPC").CreateChild("Plc1", (int)TREEITEMTYPES.TREEITEMTYPE_IECLZS).ConsumeXml("<TreeItem><PlcDef><ProjectPath>" + tpy + "</ProjectPath></PlcDef></TreeItem>");
            BACnetServerSettings page = new BACnetServerSettings();
            string summary = null;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
                Find<ComboBox>(page, "plcMapDropBox").SelectedItem = "Plc1";
                Answer<LogMessageBox>(d =>
                {
                    summary = Find<TextBox>(d, "logTextBox").Text;
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "plcMapButton").PerformClick();
                for (int i = 0; i < 200 && summary == null; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            });

            Assert.Contains("Plc mapping created objects:\t\t3\r\n", summary);
            ITcSmTreeItem view = server.LookupChild("fbRoom (BACnet Structured View Object)");
            Assert.Equal(new[] { "fbRoom.aAI[1] (BACnet Analog Input Object)", "fbRoom.aAI[2] (BACnet Analog Input Object)" },
                Enumerable.Range(1, view.ChildCount).Select(i => view.get_Child(i).Name));
        }

        // Removing a PLC project's mapping, shown in its progress dialog, deletes the objects the
        // mapping created and its record, and keeps the other objects.
        [Fact]
        public void PlcUnmappingRemovesTheMappedObjects()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(16), 16);
            ITcSmTreeItem mapped = BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogValue, "Mapped");
            ITcSmTreeItem other = BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogValue, "Other");
            XmlDocument settings = XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)server);
            settings.DocumentElement.InnerXml += "<PlcMapping><ProjectName>Plc1</ProjectName><BACnetMappingObj>" + ((TcSmTreeItem)mapped).ItemId + "</BACnetMappingObj></PlcMapping>";
            XmlHelper.ConsumeExtensionXml(null, (ITcSmExtensionOwner)server, settings);
            tree.SysMan.LookupTreeItem("TIPC").CreateChild("Plc1");

            BACnetServerSettings page = new BACnetServerSettings();
            bool shown = false;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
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
            ITcSmTreeItem[] objects = Enumerable.Range(1, server.ChildCount).Select(i => server.get_Child(i)).ToArray();
            Assert.DoesNotContain(mapped, objects);
            Assert.Contains(other, objects);
            Assert.Null(XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)server).SelectSingleNode("/Xml/PlcMapping"));
        }

        // A backup of the server's device lists the configuration files the device names, also
        // after a Create, which between two backups takes the object's name from the server.
        [Fact]
        public void BackupListsTheConfigurationFiles()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(17);
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(device, 17);
            TcAdsClient ads = Ads(device);
            uint[] files = { (10u << 22) + 1, (10u << 22) + 2 };
            ads.Write(0x8000009A, 0x02000000u + 17, new AdsStream(files.SelectMany(BitConverter.GetBytes).ToArray()));
            for (int i = 0; i < files.Length; i++)
                ads.Write(0x8000004D, files[i], new AdsStream(System.Text.Encoding.UTF8.GetBytes("cfg" + (i + 1) + ".bin")));
            Ads(device, server).Write(0x8000004D, (2u << 22) + 2, new AdsStream(System.Text.Encoding.UTF8.GetBytes("Room temperature")));
            BACnetServerSettings page = new BACnetServerSettings();
            List<string[]> listed = new List<string[]>();
            Action<BackupRestoreDialog> list = d =>
            {
                listed.Add(Find<ListBox>(d, "cfgFileListBox").Items.Cast<string>().ToArray());
                ((Button)d.AcceptButton).PerformClick();
            };
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
                Answer(list);
                Click(page, "backupButton_Click");
                Find<ComboBox>(page, "objTypeBox").SelectedItem = BACnetObjectType.AnalogValue;
                Find<TextBox>(page, "objIdBox").Text = "2";
                Click(page, "createObjButton_Click");
                Answer(list);
                Click(page, "backupButton_Click");
            });

            Assert.Equal(new[] { "cfg1.bin", "cfg2.bin" }, listed[0]);
            Assert.Equal(listed[0], listed[1]);
            Assert.StartsWith("Room temperature (", server.get_Child(server.ChildCount).Name);
        }

        // The object chosen among the server device's dynamic objects fills the page's fields.
        [Fact]
        public void ViewObjectsFillsTheObjectFields()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(18);
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(device, 18);
            // The device's advanced parameters size the object list (ap_HASHTABLE_MAX_OBJECTS).
            Ads(device).Write(0x8000001F, 0, new AdsStream(Deserializer<AdvancedParameters>.RawSerialize(new AdvancedParameters { ap_HASHTABLE_MAX_OBJECTS = 100 })));
            BACnetObjectIdentifier[] objects = { new BACnetObjectIdentifier(BACnetObjectType.Device, 18), new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 7) };
            Ads(device, server).Write(0x83400000, 0, new AdsStream(Deserializer<BACnetObjectIdentifier>.RawSerializeArray(objects)));
            BACnetServerSettings page = new BACnetServerSettings();
            int listed = 0;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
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

        // A series of objects is created on the client's device, each with its tree item, named
        // with its module as the single Create names it (the file services cut the module off).
        [Fact]
        public void CreateMultipleObjectsMakesTheSeries()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(19);
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(device, 1001);
            TcAdsClient ads = Ads(device, client);
            BACnetClientSettings page = new BACnetClientSettings();
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, client, null, true, false, 0x409);
                Answer<CreateMultipleRemteObjectsDialog>(d =>
                {
                    d.objTypeBox.SelectedItem = BACnetObjectType.AnalogValue;
                    d.instIdBox.Value = 10;
                    d.nrOfObjectsBox.Value = 3;
                    ((Button)d.AcceptButton).PerformClick();
                });
                // Shift + Create: the page's handler of a series.
                Click(page, "BACnetClientSettings_CreateRemoteObjects");
            });

            Assert.Equal(new uint[] { 10, 11, 12 }, Enumerable.Range(2, client.ChildCount - 1)
                .Select(i => BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(client.get_Child(i), BACnetPropertyIdentifier.ObjectIdentifier))
                .Where(id => id.GetObjType() == BACnetObjectType.AnalogValue).Select(id => id.GetInstanceId()));
            Assert.Equal(12u, Deserializer<CreateObjectCfg>.RawDeserialize(Read(ads, 0x80800000)).objId.GetInstanceId());
            Assert.Equal(new[] { "AnalogValue_10 (RemoteAnalogValue)", "AnalogValue_11 (RemoteAnalogValue)", "AnalogValue_12 (RemoteAnalogValue)" },
                Enumerable.Range(2, 3).Select(i => client.get_Child(i).Name));
        }

        // The progress dialog follows a backup of the client's device to its end.
        [Fact]
        public void BackupProgressShowsTheEnd()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(20);
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(device, 1001);
            // The device (the connection asks its instance) has one configuration file, cfg.bin,
            // still empty.
            TcAdsClient ads = Ads(device, client);
            ads.Write(0x81000000, 0, new AdsStream(BitConverter.GetBytes(1001)));
            BACnetObjectIdentifier file = new BACnetObjectIdentifier(BACnetObjectType.File, 1);
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.ConfigurationFiles, new BACnetObjectIdentifier(BACnetObjectType.Device, 1001).objId, new AdsStream(BitConverter.GetBytes(file.objId)));
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.ObjectName, file.objId, new AdsStream(new BACnetCharacterString("cfg.bin").GetStreamData()));
            string folder = Path.Combine(Path.GetTempPath(), "backup");

            BackupRestoreProgressDialog dialog = new BackupRestoreProgressDialog();
            dialog.SetAsyncOperation(new BacnetClientConnection(client, tree.SysMan).StartBackup(new BACnetCharacterString("pw"), folder));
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

        // A backup that fails once the device is in backup mode (here the device refuses to
        // read a configuration file's size) ends the device's backup mode.
        [Fact]
        public void FailedBackupEndsTheBackupMode()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(47);
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(device, 1001);
            TcAdsClient ads = Ads(device, client);
            ads.Write(0x81000000, 0, new AdsStream(BitConverter.GetBytes(1001)));
            BACnetObjectIdentifier file = new BACnetObjectIdentifier(BACnetObjectType.File, 1);
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.ConfigurationFiles, new BACnetObjectIdentifier(BACnetObjectType.Device, 1001).objId, new AdsStream(BitConverter.GetBytes(file.objId)));
            AmsRouter.SetReadHandler(ads.ServerNetID.ToString(), ads.ServerPort, (group, offset, stored) =>
                group == 0x80000000 + (uint)BACnetPropertyIdentifier.FileSize ? throw new AdsErrorException(AdsErrorCode.DeviceInvalidAccess) : stored);

            AsyncBackupRestoreOperation backup = new BacnetClientConnection(client, tree.SysMan).StartBackup(new BACnetCharacterString("pw"), Path.GetTempPath());
            backup.m_thread.Join();

            Assert.Equal(AsynchronousOperation.AsyncStatus.CompleteError, backup.Status);
            Assert.Equal((uint)BACnetReinitializedStateOfDevice.endbackup, BitConverter.ToUInt32(Read(ads, 0x81800000), 0));
        }

        // A wizard operation that has ended before its progress dialog is shown closes the dialog
        // all the same (the test's timer would close it otherwise).
        [Fact]
        public void WizardProgressClosesAfterAnOperationEndedBefore()
        {
            ProcessDataWizardOperation operation = new ProcessDataWizardOperation { objList = new Dictionary<BACnetObjectIdentifier, ProcessDataWizardOperation.ObjInfo>() };
            ObjectsWizardProgressDialog dialog = new ObjectsWizardProgressDialog();
            dialog.SetAsyncOperation(operation);
            operation.StartProcessDataActions();
            operation.m_thread.Join();
            bool closedByTimer = false;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 3000 })
            {
                timer.Tick += (s, e) => { closedByTimer = true; dialog.Close(); };
                timer.Start();
                dialog.ShowDialog();
            }

            Assert.False(closedByTimer);
        }

        // Online too, the wizard's deactivation of an input of a remote object moves the
        // configuration of the remaining inputs to the offsets of their symbols.
        [Fact]
        public void WizardDeactivationOnlineMovesTheRemainingInputs()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(tree.AddDevice(27), 1001);
            ITcSmTreeItem remote = client.CreateChild("Remote", 48, "", XmlHelper.GetRevCLSID(client, 0x03060300u + (uint)BACnetObjectType.AnalogInput));
            XmlDocument doc = Xml(remote);
            BACnetObjectConfiguration.AddInputSymbol(doc, (ushort)BACnetPropertyIdentifier.PresentValue, (ushort)BACnetObjectType.AnalogInput, true, new BACnetObjectConfiguration.RemotePdCfg());
            BACnetObjectConfiguration.AddInputSymbol(doc, (ushort)BACnetPropertyIdentifier.StatusFlags, (ushort)BACnetObjectType.AnalogInput, true, new BACnetObjectConfiguration.RemotePdCfg());
            XmlHelper.ConsumeAll(remote, doc);
            BACnetObjectIdentifier id = new BACnetObjectIdentifier(BACnetObjectType.AnalogInput, 0);
            ProcessDataWizardOperation operation = new ProcessDataWizardOperation
            {
                bOfflineMode = false, bClientMode = true, bDeactivateProcessData = true, deActivateProcessDataMode = "Read",
                selectedProps = new List<BACnetPropertyIdentifier> { BACnetPropertyIdentifier.PresentValue },
                objList = new Dictionary<BACnetObjectIdentifier, ProcessDataWizardOperation.ObjInfo> { { id, new ProcessDataWizardOperation.ObjInfo
                    { objId = id, objType = BACnetObjectType.AnalogInput, bIsSelected = true, objItem = remote, doc = Xml(remote) } } }
            };

            operation.StartProcessDataActions();
            operation.m_thread.Join();

            doc = Xml(remote);
            ClientPDInCfg statusFlags = Deserializer<ClientPDInCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg")).Single();
            Assert.Equal((ushort)BACnetPropertyIdentifier.StatusFlags, statusFlags.propId);
            Assert.Equal(XmlHelper.GetSymbolBitOffs(doc, "Inputs", PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.StatusFlags).propName), (uint)statusFlags.bitOffs);
        }

        // The password entered reaches the device's restart request.
        [Fact]
        public void ThePasswordReachesTheWarmStart()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(21);
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(device, 1001);
            TcAdsClient ads = Ads(device, client);
            BACnetClientSettings page = new BACnetClientSettings();
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, client, null, true, false, 0x409);
                Answer<GetPasswordDialog>(d =>
                {
                    Find<TextBox>(d, "passwordTextbox").Text = "secret";
                    ((Button)d.AcceptButton).PerformClick();
                });
                Find<Button>(page, "warmStartButton").PerformClick();
            });

            Assert.EndsWith("secret", System.Text.Encoding.UTF8.GetString(Read(ads, 0x81800000)));
        }

        // The RPM limits entered are stored in the client's TcIoBACnetRpmCfg.
        [Fact]
        public void RpmSettingsReachTheClient()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem client = BACnetDeviceConfiguration.CreateBACnetClient(tree.AddDevice(22), 1001);
            BACnetClientCyclicData page = new BACnetClientCyclicData();
            decimal shown = 0;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, client, null, true, false, 0x409);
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
            Assert.Equal(new uint[] { 20, 100 }, new[] { settings.propsPerReq, settings.maxRequests });
        }

        // The remote BBMD's address typed in the IP entry reaches the device's BBMD settings; an
        // octet above 255 is refused with a message.
        [Fact]
        public void TheIpEntryReachesTheBbmdSettings()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(23);
            XmlDocument doc = Xml(device);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetBBMDSettings", Deserializer<BBMDSettings>.RawSerialize(new BBMDSettings { registerRemote = true }));
            XmlHelper.ConsumeParameters(device, doc);
            BACnetDeviceBBMD page = new BACnetDeviceBBMD();
            string message = null, clamped = null;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, device, null, true, false, 0x409);
                page.SetActivate(true);
                IpTextBox ipBox = Find<IpTextBox>(page, "ipBox");
                string[] octets = { "192", "168", "0", "1" };
                for (int i = 0; i < 4; i++)
                    Find<TextBox>(ipBox, "octet" + (i + 1)).Text = octets[i];
                AnswerMessage(caption => message = caption);
                Find<TextBox>(ipBox, "octet2").Text = "300";
                clamped = ipBox.Text;
                Find<TextBox>(ipBox, "octet2").Text = "168";
            });

            Assert.Equal("IP Address", message);
            Assert.Equal("192.255.0.1", clamped);
            byte[] data = XmlHelper.ReadParameterHexData(Xml(device), "TcIoBACnetBBMDSettings");
            Assert.Equal(0xC0A80001u, Deserializer<BBMDSettings>.RawDeserialize(data).remoteBBMDIp);
        }

        // The property picked in the selection dialog (a double-click on a trend log's
        // LogDeviceObjectProperty) is what the page stores once the dialog has ended.
        [Fact]
        public void PropertySelectionGivesThePickedPropertyAfterTheDialog()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(25), 25);
            tree.Host.AddBACnetObject(server, BACnetObjectType.AnalogOutput);
            // A type without an online description gets every property, each once.
            tree.Host.AddBACnetObject(server, BACnetObjectType.Channel);
            ITcSmTreeItem trendLog = tree.Host.AddBACnetObject(server, BACnetObjectType.TrendLog);
            BACnetOfflineObjectProperties page = new BACnetOfflineObjectProperties();
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, trendLog, null, true, false, 0x409);
                page.UpdateOnlineOfflineData(false);
                Application.DoEvents();
                int row = Field<Dictionary<int, PropertyGridEntry>>(page, "rowDesc").First(r => r.Value.eDesc.propType == BACnetPropertyIdentifier.LogDeviceObjectProperty).Key;
                Answer<PropertySelectionDialog>(d =>
                {
                    d.treeView1.SelectedNode = d.treeView1.Nodes.Find("HighLimit", true).Single(n => ((BACnetObjectIdentifier)n.Parent.Tag).GetObjType() == BACnetObjectType.AnalogOutput);
                    Find<Button>(d, "selectButton").PerformClick();
                });
                Call(page, "dataGridView1_CellMouseDoubleClick", null, new DataGridViewCellMouseEventArgs(2, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
            });

            BACnetDeviceObjectPropertyReference picked = BACnetObjectConfiguration.ReadProperty<BACnetDeviceObjectPropertyReference>(trendLog, BACnetPropertyIdentifier.LogDeviceObjectProperty);
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.AnalogOutput, 0), picked.objectIdentifier);
            Assert.Equal(BACnetPropertyIdentifier.HighLimit, picked.propertyIdentifier);
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.Device, 25), picked.deviceIdentifier);
        }
    }
}
