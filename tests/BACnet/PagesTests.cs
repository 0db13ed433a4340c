/*
 * Drives the BACnet property pages directly on items created under an ExtensionHost. Each test
 * builds a device with Device, adds server, client, sink or object items through Item, and seeds
 * device answers with BACnetTree.Seed. It then initializes a page with Init2, calling SetActivate
 * where the page loads on activation. It fires event handlers through Click or sets controls
 * reached by Field and Find, and checks the item's XML parameters or the page's grid. Pages that
 * start update threads run inside OnPage: Join waits for the thread and DoEvents lets its queued
 * UI work run before the controls are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using SysManHost;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionControls;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;
using static Tests.BACnet.DialogsTests;
using static Tests.Helpers;

namespace Tests.BACnet
{
    /// <summary>
    /// The BACnet property pages on items of the stand-in tree, each with the module
    /// parameters the System Manager gives it from its description (the host example's, without
    /// the extensions: the pages are tried alone).
    /// </summary>
    public class PagesTests
    {
        /// <summary>
        /// Class ids passed to CreateChild choose the kind of item created; the client id
        /// 0x030A0120 is written inline in the tests instead.
        /// </summary>
        const uint ServerClass = 0x030A0110, SinkClass = 0x030A0130, AnalogInputClass = 0x030A0200, RemoteAnalogInputClass = 0x030A0300;

        /// <summary>
        /// xUnit creates a new PagesTests instance for each test, so every test starts with its own
        /// host and System Manager.
        /// </summary>
        readonly ExtensionHost host = new ExtensionHost();

        TcSysManager sysMan => host.SysMan;

        /// <summary>
        /// The values alternate parameter name and value and are applied by BACnetTree.Set to the
        /// new child, so a test can create an item already configured.
        /// </summary>
        static ITcSmTreeItem Item(ITcSmTreeItem parent, string name, uint classId, params string[] values)
        {
            return BACnetTree.Set(parent.CreateChild(name, 48, "", classId), values);
        }

        // The device 127.0.0.1.2.1 of the target 127.0.0.1.1.1, reachable on the given ports.
        ITcSmTreeItem Device(params int[] ports)
        {
            // Each port becomes one "netId port" seed entry with no data. Device() with no ports
            // seeds nothing, which the unreachable-server test relies on.
            BACnetTree.Seed(ports.Select(p => "127.0.0.1.2.1 " + p).ToArray());
            return BACnetTree.Set(host.AddBACnetDevice(false), "TcIoIpSettings.IpAddress", "-1062731775", "TcIoIpSettings.SubnetMask", "-256");
        }

        /// <summary>
        /// The identifier and name pairs come first, so the object's BACnet name equals the item
        /// name; any extra pairs follow and are applied after them.
        /// </summary>
        static ITcSmTreeItem AnalogInput(ITcSmTreeItem parent, string name, uint instance, params string[] values)
        {
            return Item(parent, name, AnalogInputClass, new[] { "TcIoBACnetPropCfg_PropObjectIdentifier", instance.ToString(),
                        "TcIoBACnetPropCfg_PropObjectName", name }.Concat(values).ToArray());
        }

        /// <summary>
        /// Property ids are stored as a hex-data parameter and reinterpreted here as 16-bit values,
        /// one per property.
        /// </summary>
        static ushort[] PropertyIds(ITcSmTreeItem item, string parameter)
        {
            return Deserializer<ushort>.RawDeserializeArray(XmlHelper.ReadParameterHexData(Xml(item), parameter));
        }

        [Fact]
        public void DeviceSettingsStoreTheIpSettingsAndWriteThemToTheDevice()
        {
            ITcSmTreeItem device = Device(65535);
            BACnetDeviceSettings page = new BACnetDeviceSettings();
            // Init2 loads the IP settings stored on the device item into the page's controls.
            page.Init2(sysMan, device, null, true, true, 0x409);
            IpTextBox ipAddrBox = Field<IpTextBox>(page, "ipAddrBox");
            Assert.Equal("192.168.0.1", ipAddrBox.Text);
            Assert.True(Field<CheckBox>(page, "osIpSettingsBox").Checked);
            Assert.False(ipAddrBox.Enabled);

            // Unchecking the OS settings box and typing an address store both at once: the XML
            // read right after shows ManualSettings TRUE and the typed address as an integer, with
            // no apply step in between.
            Field<CheckBox>(page, "osIpSettingsBox").Checked = false;
            ipAddrBox.Text = "192.168.0.20";
            XmlDocument doc = Xml(device);
            Assert.Equal("TRUE", XmlHelper.ReadParameterValueEnum(doc, "TcIoIpSettings.ManualSettings"));
            Assert.Equal(unchecked((int)0xC0A80014), XmlHelper.ReadParameterValueInt32(doc, "TcIoIpSettings.IpAddress"));

            // The write button sends the stored settings to the device by ADS. They are read back
            // from index group 0x8000000D, offset 0, on port 65535 of the device's net id, through
            // a separate client.
            Click(page, "writeIpButton_Click");
            TcAdsClient client = new TcAdsClient();
            client.Connect("127.0.0.1.2.1", 65535);
            AdsStream stream = new AdsStream(16);
            client.Read(0x8000000D, 0, stream);
            // The 16 bytes read map onto TcIoIpSettings. The mask stays as the item stored it, and
            // manualSettings is 1 because the OS box was unchecked.
            TcIoIpSettings written = Deserializer<TcIoIpSettings>.RawDeserialize(stream.ToArray());
            Assert.Equal(unchecked((int)0xC0A80014), written.ipAddr);
            Assert.Equal(-256, written.subMask);
            Assert.Equal(1, written.manualSettings);
        }

        // The adapter box offers every Ethernet adapter of the target: the target's table holds
        // its entries 640 bytes apart, and an entry's pNext is an address in the target's memory.
        [Fact]
        public void DeviceSettingsOfferEachAdapterOfTheTarget()
        {
            ITcSmTreeItem device = Device(65535);
            // The adapter table is read from the target's net id, so the target is switched to the
            // one the seed entry below answers for.
            sysMan.SetTargetNetId("127.0.0.1.150.1");
            byte[] table = new byte[2 * 640];
            // Only the first entry's leading four bytes are set; the second entry's stay zero.
            BitConverter.GetBytes(0x0235A8C0u).CopyTo(table, 0);
            // Each entry's adapter name starts 268 bytes into its 640-byte slot; these texts are
            // what the box must list.
            System.Text.Encoding.ASCII.GetBytes("Intel(R) Ethernet").CopyTo(table, 268);
            System.Text.Encoding.ASCII.GetBytes("Realtek Ethernet").CopyTo(table, 640 + 268);
            BACnetTree.Seed("127.0.0.1.150.1 10000 701 1 " + BitConverter.ToString(table).Replace("-", ""));
            BACnetDeviceSettings page = new BACnetDeviceSettings();
            page.Init2(sysMan, device, null, true, true, 0x409);

            // The box is filled when it drops down, not by Init2, so the handler is fired before
            // the items are read.
            Click(page, "adapterBox_DropDown");

            // The names must appear in table order and each only once.
            Assert.Equal(new[] { "Intel(R) Ethernet", "Realtek Ethernet" }, Field<ComboBox>(page, "adapterBox").Items.Cast<string>());
        }

        // The diagnosis page shows each statistic once, also when a second read (the update
        // timer's) comes before the first one is drawn on the page's thread.
        [Fact]
        public void DeviceStatisticsShowEachStatisticOnce()
        {
            ITcSmTreeItem device = Device(65535);
            BACnetTree.Seed("127.0.0.1.2.1 65535 0x8000002F 0 00000000 C0A8000A C0BA 0000 01000000 04000000 00000000 08000000 03000000 01000000 78000000 00000000 00000000 60090000 00000000 0F000000 00000000");
            BACnetDeviceStatistics page = new BACnetDeviceStatistics();
            // CreateControl gives the page a handle before Init2, so updates marshalled to the
            // page's thread can be queued.
            page.CreateControl();
            page.Init2(sysMan, device, null, true, true, 0x409);

            // Two reads in a row queue two updates before DoEvents draws either. The Distinct
            // check catches rows added twice when both updates append.
            page.UpdateOnlineOfflineData(false, new TcAdsClient());
            page.UpdateOnlineOfflineData(false, new TcAdsClient());
            Application.DoEvents();

            string[] names = Field<DataGridView>(page, "dataGridView1").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToArray();
            // Checking for one known row first keeps the Distinct assertion from passing on an
            // empty grid.
            Assert.Contains("ConfirmedServices", names);
            Assert.Equal(names.Distinct(), names);
        }

        // With Show changes on, the diagnosis page of a client whose device has only the plain
        // client statistics (no Privalix group) shows the client's fields without the per-second
        // rates of the diagnosis fields: the pairing by position skips the ClientInfo entry.
        [Fact]
        public void ClientStatisticsShowNoRatesOfOtherRows()
        {
            ITcSmTreeItem client = Item(Device(47811), "Client", 0x030A0120, "BACnetClientConfiguration.adsPort", "47811");
            BACnetTree.Seed("127.0.0.1.2.1 47811 0x84800000 0 00000000 C0A8000A C0BA 0000 01000000 04000000 00000000 08000000 03000000 01000000 78000000 00000000 00000000 60090000 00000000 0F000000 00000000");
            // Reads of group 0x84400000 fail with DeviceInvalidAccess, as for a device without
            // that statistics group. Reads of every other group return the seeded data unchanged.
            AmsRouter.SetReadHandler("127.0.0.1.2.1", 47811, (group, offset, stored) =>
                group == 0x84400000 ? throw new AdsErrorException(AdsErrorCode.DeviceInvalidAccess) : stored);
            BACnetDeviceStatistics page = new BACnetDeviceClientStatistics();
            page.CreateControl();
            page.Init2(sysMan, client, null, true, true, 0x409);

            // Show changes is switched on before the reads, so the page would pair values with
            // rates from earlier reads.
            Click(page, "showChangesToolStripMenuItem_Click");
            try
            {
                page.UpdateOnlineOfflineData(false, new TcAdsClient());
                page.UpdateOnlineOfflineData(false, new TcAdsClient());
                Application.DoEvents();
            }
            finally
            {
                // The finally block clicks both menu items again whether or not the reads throw,
                // toggling Show changes back and toggling auto-update.
                Click(page, "showChangesToolStripMenuItem_Click");
                Click(page, "autoUpdateToolStripMenuItem_Click");
            }

            DataGridViewRow[] rows = Field<DataGridView>(page, "dataGridView1").Rows.Cast<DataGridViewRow>().ToArray();
            // Column 2 holds the value text; the udpPort row must show what the seeded client data
            // holds.
            Assert.Equal("47808", rows.Single(r => r.Cells[0].Value.ToString() == "udpPort").Cells[2].Value.ToString());
            // Rates are shown with a "/s)" suffix in the value text, so no cell may contain it
            // when the pairing skips the ClientInfo entry.
            Assert.DoesNotContain(rows, r => r.Cells[2].Value.ToString().Contains("/s)"));
        }

        [Fact]
        public void ObjectOverviewShowsTheSettingsOfflineAndTheDeviceValuesOnline()
        {
            ITcSmTreeItem device = Device(47808);
            // The server's adsPort matches the device's seeded port, so the online page's reads
            // reach the seeded data.
            ITcSmTreeItem server = Item(device, "Server", ServerClass, "BACnetServerConfiguration.adsPort", "47808");
            AnalogInput(server, "Room", 1, "TcIoBACnetPropCfg_PropPresentValue", "20.5");
            AnalogInput(server, "Floor", 2, "TcIoBACnetPropCfg_PropPresentValue", "18");
            // The device's values of the overview's properties (group 0x80000000 + property, offset
            // the object identifier): four zero bytes, but 21.5 as the present value of AI 2.
            List<string> values = new List<string>();
            // The {0:X2} format puts the property id in hex into the group, so property 85 reads
            // from group 0x80000055 and 117 from 0x80000075.
            foreach (int prop in new[] { 28, 35, 36, 52, 75, 77, 81, 85, 111, 117 })
                for (int obj = 1; obj <= 2; obj++)
                    values.Add(string.Format("127.0.0.1.2.1 47808 0x800000{0:X2} {1} 00000000", prop, obj));
            // This entry follows the loop's zero entry for the same group and offset; the online
            // assertion expects this value.
            values.Add("127.0.0.1.2.1 47808 0x80000055 2 " + BitConverter.ToString(BitConverter.GetBytes(21.5f)).Replace("-", ""));
            BACnetTree.Seed(values.ToArray());

            BACnetObjectOverview offline = new BACnetOfflineObjectsOverview();
            BACnetObjectOverview online = new BACnetObjectOverview();
            foreach (BACnetObjectOverview page in new[] { offline, online })
            {
                page.Init2(sysMan, server, null, true, true, 0x409);
                // Both pages fill their grids on activation, so SetActivate follows Init2.
                page.SetActivate(true);
            }
            DataGridView offlineGrid = Field<DataGridView>(offline, "dataGridView1");
            DataGridView onlineGrid = Field<DataGridView>(online, "dataGridView1");
            // The present value column is found by its Tag, the property id, since its position
            // depends on the page's column set.
            int presentValue = onlineGrid.Columns.Cast<DataGridViewColumn>().First(c => (BACnetPropertyIdentifier)c.Tag == BACnetPropertyIdentifier.PresentValue).Index;

            // Rows follow the order the objects were created: Room first, Floor second.
            Assert.Equal(2, offlineGrid.Rows.Count);
            Assert.Equal("Room", offlineGrid[0, 0].Value.ToString());
            // Offline, the grid shows the present value stored on the item, not the device's.
            Assert.Equal("18", offlineGrid[presentValue, 1].Value.ToString());
            Assert.Equal("21.5", onlineGrid[presentValue, 1].Value.ToString());
            // The online cell holds an OverviewGridItemDesc that carries the object identifier of
            // its row's object besides the shown value.
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.AnalogInput, 2), ((OverviewGridItemDesc)onlineGrid[presentValue, 1].Value).objId);
        }

        [Fact]
        public void ProcessDataPagesMakeRemotePropertiesInputsAndOutputs()
        {
            ITcSmTreeItem client = Item(Device(), "Client", 0x030A0120);
            ITcSmTreeItem remote = Item(client, "Remote", RemoteAnalogInputClass, "TcIoBACnetPropCfg_PropObjectIdentifier", "3");
            // propName is the display text of Present Value, which the rows show and the output
            // symbol is named after.
            string presentValue = PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.PresentValue).propName;

            ProcessInDataSettings inPage = new ProcessInDataSettings();
            inPage.Init2(sysMan, remote, null, true, true, 0x409);
            ProcessDataRead read = Field<List<UserControl>>(inPage, "m_rows").OfType<ProcessDataRead>().Single(r => r.propName.Text == presentValue);
            // Setting Checked and then firing the handler by name stores the property as process
            // data.
            read.checkEnable.Checked = true;
            Click(read, "checkEnable_CheckStateChanged");

            ProcessOutDataSettings outPage = new ProcessOutDataSettings();
            outPage.Init2(sysMan, remote, null, true, true, 0x409);
            ProcessDataWrite write = Field<List<UserControl>>(outPage, "m_rows").OfType<ProcessDataWrite>().Single(r => r.propName.Text == presentValue);
            write.checkEnable.Checked = true;
            Click(write, "checkEnable_CheckStateChanged");

            XmlDocument doc = Xml(remote);
            // The input symbol is named PresentValue while the output symbol takes the display
            // name. Both sit at bit offset 0, as each is the only variable of its direction.
            Assert.Equal(0u, XmlHelper.GetSymbolBitOffs(doc, "Inputs", "PresentValue"));
            Assert.Equal(0u, XmlHelper.GetSymbolBitOffs(doc, "Outputs", presentValue));
            // 85 is the BACnet property identifier of Present Value, stored once in each
            // direction's configuration.
            Assert.Equal(85, Deserializer<ClientPDInCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg")).Single().propId);
            Assert.Equal(85, Deserializer<ClientPDOutCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg")).Single().propId);

            // The pages show the settings anew when they are shown again.
            inPage.SetActivate(true);
            // SetActivate rebuilds the rows from the stored configuration, so the row is looked up
            // again in the new list.
            Assert.True(Field<List<UserControl>>(inPage, "m_rows").OfType<ProcessDataRead>().Single(r => r.propName.Text == presentValue).checkEnable.Checked);
        }

        // A change of a read setting's text keeps the tick modulo and the read mode stored for
        // the property (tick modulo 10, confirmed COV, as the wizard stores them); a choice of
        // COV or polling replaces the mode.
        [Fact]
        public void ReadSettingsKeepTheStoredTickModuloAndReadMode()
        {
            ITcSmTreeItem client = Item(Device(), "Client", 0x030A0120);
            ITcSmTreeItem remote = Item(client, "Remote", RemoteAnalogInputClass, "TcIoBACnetPropCfg_PropObjectIdentifier", "3");
            string presentValue = PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.PresentValue).propName;
            ProcessInDataSettings page = new ProcessInDataSettings();
            page.Init2(sysMan, remote, null, true, true, 0x409);
            ProcessDataRead read = Field<List<UserControl>>(page, "m_rows").OfType<ProcessDataRead>().Single(r => r.propName.Text == presentValue);
            read.checkEnable.Checked = true;
            Click(read, "checkEnable_CheckStateChanged");
            XmlDocument doc = Xml(remote);
            ClientPDInCfg cfg = Deserializer<ClientPDInCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg")).Single();
            // The flags are written into the stored parameter and consumed back into the item, so
            // the page meets them as configured elsewhere rather than as it set them.
            cfg.flags = 0x0A05;
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdInCfg", Deserializer<ClientPDInCfg>.RawSerialize(cfg));
            XmlHelper.ConsumeParameters(remote, doc);

            page.SetActivate(true);
            // The rows are rebuilt by SetActivate; the old row object no longer belongs to the
            // page.
            read = Field<List<UserControl>>(page, "m_rows").OfType<ProcessDataRead>().Single(r => r.propName.Text == presentValue);
            // Changing the text stores the cycle time at once, as the XML read right after shows.
            Field<TextBox>(read, "cycleTimeBox").Text = "2000";
            cfg = Deserializer<ClientPDInCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(Xml(remote), "TcIoBACnetClientPdInCfg")).Single();
            Assert.Equal(2000u, cfg.timeDataPoll);
            Assert.Equal(0x0A05, cfg.flags);

            // Ticking polling and firing its handler replaces only the read mode; the tick modulo
            // stays 10.
            Field<CheckBox>(read, "checkUsePolling").Checked = true;
            Click(read, "checkUsePolling_Click");
            cfg = Deserializer<ClientPDInCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(Xml(remote), "TcIoBACnetClientPdInCfg")).Single();
            Assert.Equal(PdReadMode.CovAndPolling, cfg.GetReadMode());
            Assert.Equal(10, cfg.GetTickModulo());
        }

        // The client's Cyclic Data page keeps the cycles stored for the client when it opens, and
        // for a client without them stores the defaults it shows (the process data wizard reads
        // the requests per second).
        [Fact]
        public void CyclicDataKeepsTheStoredCyclesAndStoresTheDefaults()
        {
            ITcSmTreeItem client = Item(Device(), "Client", 0x030A0120);
            // The second client sits under the same device and has no stored cycles.
            ITcSmTreeItem fresh = Item(client.Parent, "Fresh", 0x030A0120);
            // Extension settings are edited by producing the item's extension XML, writing
            // parameters into it and consuming it back.
            XmlDocument settings = XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)client);
            XmlHelper.WriteExtensionPara(settings, "READCYCLE", 2000u);
            XmlHelper.WriteExtensionPara(settings, "WRITECYCLE", 500u);
            XmlHelper.WriteExtensionPara(settings, "PERSEC", 20u);
            XmlHelper.ConsumeExtensionXml(null, (ITcSmExtensionOwner)client, settings);

            // Init2 alone stores the values; the page is never activated or edited.
            new BACnetClientCyclicData().Init2(sysMan, client, null, true, true, 0x409);
            new BACnetClientCyclicData().Init2(sysMan, fresh, null, true, true, 0x409);

            string[] cycles = { "READCYCLE", "WRITECYCLE", "PERSEC" };
            settings = XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)client);
            Assert.Equal(new uint[] { 2000, 500, 20 }, cycles.Select(p => XmlHelper.ReadExtensionParaUInt(settings, p)));
            settings = XmlHelper.ProduceExtensionXml(null, (ITcSmExtensionOwner)fresh);
            // These are the defaults the page shows and stores for a client without stored cycles.
            Assert.Equal(new uint[] { 1000, 1000, 200 }, cycles.Select(p => XmlHelper.ReadExtensionParaUInt(settings, p)));
        }

        // The statistics of the client's Cyclic Data page count the read requests of each tick,
        // also of a property read at tick modulo 255.
        [Fact]
        public void CyclicDataCountsTheRequestsPerCycle()
        {
            ITcSmTreeItem client = Item(Device(), "Client", 0x030A0120);
            ITcSmTreeItem remote = Item(client, "Remote", RemoteAnalogInputClass, "TcIoBACnetPropCfg_PropObjectIdentifier", "3");
            string presentValue = PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.PresentValue).propName;
            ProcessInDataSettings inPage = new ProcessInDataSettings();
            inPage.Init2(sysMan, remote, null, true, true, 0x409);
            ProcessDataRead read = Field<List<UserControl>>(inPage, "m_rows").OfType<ProcessDataRead>().Single(r => r.propName.Text == presentValue);
            read.checkEnable.Checked = true;
            Click(read, "checkEnable_CheckStateChanged");
            XmlDocument doc = Xml(remote);
            ClientPDInCfg cfg = Deserializer<ClientPDInCfg>.RawDeserializeArray(XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg")).Single();
            // The flags are written into the stored parameter and consumed back into the item, in
            // the same way as the read settings test.
            cfg.flags = 0xFF02;
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdInCfg", Deserializer<ClientPDInCfg>.RawSerialize(cfg));
            XmlHelper.ConsumeParameters(remote, doc);

            BACnetClientCyclicData page = new BACnetClientCyclicData();
            string[] statistics = null;
            // The statistics come from an update thread. Field returns null when no thread was
            // started, hence the null-conditional Join, and DoEvents runs before and after it so
            // the thread's results reach the text boxes.
            OnPage(page, () =>
            {
                page.Init2(sysMan, client, null, true, true, 0x409);
                page.SetActivate(true);
                Application.DoEvents();
                Field<Thread>(page, "updateThread")?.Join();
                Application.DoEvents();
                // Labels and values sit in two text boxes line by line; Zip joins them into lines
                // such as "Max. Read Req./Cycle: 1".
                statistics = Find<TextBox>(page, "statTxtBox").Lines.Zip(Find<TextBox>(page, "statValBox").Lines, (t, v) => t + " " + v).ToArray();
            });

            // One property is enabled, so at most one read request falls on any cycle.
            Assert.Contains("Max. Read Req./Cycle: 1", statistics);
        }

        // An optional property goes alone; one of a numbered option level takes its whole group.
        [Fact]
        public void PropertyCfgDisablesOptionalProperties()
        {
            ITcSmTreeItem server = Item(Device(), "Server", ServerClass);
            ITcSmTreeItem input = AnalogInput(server, "Room", 1);
            BACnetObjectPropertyCfg page = new BACnetObjectPropertyCfg();
            page.Init2(sysMan, input, null, true, true, 0x409);
            // The page's check boxes carry their property identifier in Tag. ObjectName is
            // required, so its box is disabled.
            List<CheckBox> boxes = Field<List<Control>>(page, "m_PropControls").OfType<CheckBox>().ToList();
            Assert.False(boxes.Single(b => (BACnetPropertyIdentifier)b.Tag == BACnetPropertyIdentifier.ObjectName).Enabled);

            foreach (BACnetPropertyIdentifier prop in new[] { BACnetPropertyIdentifier.Description, BACnetPropertyIdentifier.TimeDelay })
            {
                CheckBox box = boxes.Single(b => (BACnetPropertyIdentifier)b.Tag == prop);
                box.Checked = false;
                // The handler gets the box as its sender, so it knows which property changed.
                Click(page, "cBox_CheckedChanged", box);
            }
            ushort[] disabled = PropertyIds(input, "TcIoBACnetOptionalPropertyCfg");
            // The stored order is not asserted, so the ids are sorted. 28 is Description alone;
            // 113 is Time Delay, which brings its whole group along.
            Assert.Equal(new ushort[] { 0, 17, 25, 28, 35, 45, 52, 59, 72, 113, 130 }, disabled.OrderBy(p => p).ToArray());
            // HighLimit belongs to Time Delay's group, so its box is unchecked without being
            // clicked.
            Assert.False(boxes.Single(b => (BACnetPropertyIdentifier)b.Tag == BACnetPropertyIdentifier.HighLimit).Checked);
        }

        [Fact]
        public void NotificationSinkSettingsAddSubscriptionsOfTheSinksProcess()
        {
            // The sink's process id 7 must reappear as the subscriber process id of each
            // subscription it adds.
            ITcSmTreeItem sink = Item(Device(), "NotificationSink", SinkClass, "TcIoBACnetProcessId", "7", "TcIoBACnetAdsPort", "47900");
            NotificationSinkSettings page = new NotificationSinkSettings();
            page.Init2(sysMan, sink, null, true, true, 0x409);
            page.SetActivate(true);
            // The handler is fired once per subscription, under its name as the page declares it.
            Click(page, "addSubsscriptionToolStripMenuItem_Click");
            Click(page, "addSubsscriptionToolStripMenuItem_Click");

            SubscribeCOVPropertyRequest[] subscriptions = Deserializer<SubscribeCOVPropertyRequest>.RawDeserializeArray(XmlHelper.ReadParameterHexData(Xml(sink), "CovSubsscriptions"));
            Assert.Equal(2, subscriptions.Length);
            Assert.All(subscriptions, s => Assert.Equal(7u, s.subscriberProcessIdentifier));
            // Each subscription also gets one entry in the page's property grid.
            Assert.Equal(2, Field<List<PropertyGridEntry>>(page, "m_properties").Count);
        }

        // A name that another object of the server has is refused offline, as its identifier
        // is; a new one is taken.
        [Fact]
        public void ObjectNameOfAnotherObjectIsRefused()
        {
            ITcSmTreeItem server = Item(Device(), "Server", ServerClass);
            AnalogInput(server, "Room", 1);
            ITcSmTreeItem floor = AnalogInput(server, "Floor", 2);
            // The names that the objects of other tests' trees left in the extension's list.
            BACnetObjectExtension.ClearObjIdList();
            BACnetOfflineObjectProperties page = new BACnetOfflineObjectProperties();
            OnPage(page, () =>
            {
                // UpdateOnlineOfflineData(false) loads the object's offline properties into
                // m_properties; DoEvents lets the page finish drawing them.
                page.Init2(sysMan, floor, null, true, true, 0x409);
                page.UpdateOnlineOfflineData(false);
                Application.DoEvents();
            });
            PropertyGridEntry name = Field<List<PropertyGridEntry>>(page, "m_properties").Single(p => p.eDesc.propType == BACnetPropertyIdentifier.ObjectName);

            // A duplicate name makes WriteGridData throw a plain Exception, and the entry keeps
            // its old value.
            Assert.Equal("The object name is already used by another object", Assert.Throws<Exception>(() => page.WriteGridData(name, "Room")).Message);
            // An unused name is accepted and stored in the entry's propValue.
            page.WriteGridData(name, "Hall");
            Assert.Equal("Hall", name.propValue.ToString());
        }

        // Get Event Information shows the time stamps of the transitions as times.
        [Fact]
        public void EventInformationShowsTheTimeStamps()
        {
            // 0x7B01 is 31489, the port the seed entry below answers on.
            ITcSmTreeItem server = Item(Device(0x7B01), "Server", ServerClass, "BACnetServerConfiguration.adsPort", 0x7B01.ToString());
            // AnalogValue:1 in high limit: to off normal at 4.3.2024 10:15, to fault and to normal
            // at 1.3.2024 8:00 and 9:00.
            BACnetTree.Seed("127.0.0.1.2.1 31489 0x83000000 0 01008000 03000000 05600000 020000007C0304010A0F0000 020000007C03010508000000 " +
                "020000007C03010509000000 00000000 05E00000 64000000 32000000 C8000000 00000000");
            BACnetAlarmingView page = new BACnetAlarmingView();
            DataGridView grid = Find<DataGridView>(page, "dataGridView1");
            string[] stamps = null;
            OnPage(page, () =>
            {
                // Init2 starts a read of the default service. It is joined before the service is
                // switched, so the two threads do not overlap.
                page.Init2(sysMan, server, null, true, true, 0x409);
                Field<Thread>(page, "updateThread")?.Join();
                Application.DoEvents();
                // Selecting the service starts another read thread, which is joined before the
                // grid is read.
                Find<ComboBox>(page, "serviceComboBox").SelectedItem = "GetEventInformation";
                Field<Thread>(page, "updateThread")?.Join();
                Application.DoEvents();
                // Columns are found by header text, and FormattedValue is read so the grid's time
                // formatting is what gets checked.
                stamps = new[] { "TsToOffNormal", "TsToNormal" }.Select(h => grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == h).Index, 0].FormattedValue.ToString()).ToArray();
            });

            Assert.Equal(new[] { "04.03.2024 10:15:00.00", "01.03.2024 09:00:00.00" }, stamps);
        }

        // Get Alarm Summary of a server whose device does not answer ends with the error in the
        // status line.
        [Fact]
        public void AlarmSummaryOfAnUnreachableServerShowsTheError()
        {
            // Device() seeds no port and 0x7B02 is seeded nowhere, so every read of the server
            // fails.
            ITcSmTreeItem server = Item(Device(), "Server", ServerClass, "BACnetServerConfiguration.adsPort", 0x7B02.ToString());
            BACnetAlarmingView page = new BACnetAlarmingView();
            string status = null;
            OnPage(page, () =>
            {
                page.Init2(sysMan, server, null, true, true, 0x409);
                Field<Thread>(page, "updateThread")?.Join();
                Application.DoEvents();
                // The status label holds the last outcome of the thread started by Init2.
                status = Find<Label>(page, "statusLabel").Text;
            });

            Assert.Equal("Error getting AlarmSummary", status);
        }
    }
}
