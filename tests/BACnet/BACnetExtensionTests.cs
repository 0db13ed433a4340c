using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;

namespace Tests.BACnet
{
    public class BACnetExtensionTests
    {
        // Both automation calls add a BACnet device to the I/O devices, each of its revision.
        [Fact]
        public void CreateDeviceMakesTheDeviceItem()
        {
            BACnetTree tree = new BACnetTree();

            ITcSmTreeItem first = BACnetExtension.CreateBACnetDevice(tree.SysMan);
            ITcSmTreeItem rev12 = BACnetExtension.CreateBACnetDeviceRev12(tree.SysMan);

            Assert.Same(first, tree.SysMan.LookupTreeItem("TIID").get_Child(1));
            Assert.Equal(new[] { 131, 147 }, new[] { first.ItemSubType, rev12.ItemSubType });
        }

        // The device page's server takes its id from the adapter's MAC (bytes 2..5, a 22-bit
        // instance) as the server extension does, so that the device object's id is a Device's.
        [Fact]
        public void ServerOfTheDevicePageIsNamedAfterTheAdapter()
        {
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(new BACnetTree().AddDevice(30, "00 01 05 12 34 56"));

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(server.get_Child(1).ProduceXml());
            Assert.Equal("Privalix_1193046 (BACnet Server)", server.Name);
            Assert.Equal(0x02000000 + 0x123456, XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier"));
        }

        // A device whose Oid names the port of an Ethernet adapter of the configuration takes the
        // MAC stored on that port.
        [Fact]
        public void ServerIsNamedAfterTheConfiguredAdapter()
        {
            ITcSmTreeItem device = new BACnetTree().AddDevice(35, "00 01 05 12 34 56");
            TcSmTreeItem adapter = (TcSmTreeItem)device.Parent.CreateChild("Device 2 (RT-Ethernet Adapter)", (int)TCTREEITEMTYPES.TREEITEMTYPE_ETHADAPTERCOM);
            adapter.ItemType = (int)TCTREEITEMCLASSES.TREEITEMCLASS_PACKAGE;
            TcSmTreeItem port = (TcSmTreeItem)adapter.CreateChild("Adapter");
            port.ConsumeXml("<TreeItem><EthernetAdapter><MacAddress>00 01 05 00 00 2B</MacAddress></EthernetAdapter></TreeItem>");
            device.ConsumeXml("<TreeItem><DeviceDef><AddressInfo><TCom><Oid>" + (0x03010000 + port.ItemId * 16 + 1) + "</Oid></TCom></AddressInfo></DeviceDef></TreeItem>");

            Assert.Equal("Privalix_43 (BACnet Server)", BACnetDeviceConfiguration.CreateBACnetServer(device).Name);
        }

        // The server's scan adds each object of the running server's list that has no item yet as
        // a dynamic object, named as the server names it, with the two pages of a dynamic object.
        [Fact]
        public void ScanAddsTheServersDynamicObjectsByTheirNames()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(31), 31);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(server.ProduceXml());
            string ads = "127.0.0.1.31.1 " + XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");
            BACnetTree.Seed(ads + " 0x83400000 0 01008000", ads + " 0x8000004D 0x00800001 526F6F6D20736574706F696E74");

            ((ITcSmTreeItemExtension)tree.Host.Extension(server)).ScanDevices(false, false, out bool reload);

            ITcSmTreeItem dynamic = server.LookupChild("Room setpoint (Dynamic Object)");
            Assert.Equal(new[] { "BACnetObjectOfflineProperties.ExtensionPP", "BACnetObjectProperties.ExtensionPP" }, tree.Host.PageProgIds(dynamic));
        }

        // A new object gets the first identifier that its own server leaves free, also right
        // after an object was added to another device's server.
        [Fact]
        public void NewObjectAfterOneOfAnotherDeviceGetsAFreeIdentifier()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(33), 33);
            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput);
            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput);
            BACnetServerConfiguration.CreateObject(BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(34), 34), BACnetObjectType.AnalogInput);

            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput);

            Assert.Equal(new uint[] { 0, 1, 2 }, Enumerable.Range(1, server.ChildCount).Select(i => BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(server.get_Child(i), BACnetPropertyIdentifier.ObjectIdentifier))
                .Where(id => id.GetObjType() == BACnetObjectType.AnalogInput).Select(id => id.GetInstanceId()));
        }

        // Recalc of a new device sets the task that the System Manager gave it to 40 ms.
        [Fact]
        public void RecalcSetsTheDevicesTaskTo40ms()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(32);

            ((ITcSmTreeItemExtension)tree.Host.Extension(device)).Recalc(out bool update);

            Assert.Equal(400000u, BACnetDeviceConfiguration.GetBACnetTaskCycleTime100ns(tree.SysMan, device));
        }

        // A PLC project's TPY (Symbols with BACnet attributes; IGroup 0xF020 the PLC's inputs,
        // 0xF030 its outputs): a local object becomes an object of the server, a remote one
        // (BACnet_DeviceId) an object of a client device made for it, and each BACnet_<property>
        // links the PLC variable with the object's process data of that property. A TwinCAT 2
        // project (IECLZS) links by item id ("TIVA(n)", "TITO(n)"), any other by tree path.
        [Theory]
        [InlineData(600)]
        [InlineData((int)TREEITEMTYPES.TREEITEMTYPE_IECLZS)]
        public void PlcAutomappingCreatesObjectsAndLinks(int projectType)
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(), 12);
            string project = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".plcproj");
            string tpy = Path.ChangeExtension(project, ".tpy");
            File.WriteAllText(tpy, "<PlcProjectInfo><Symbols>" +
                "<Symbol><Name>.fTemp</Name><Type>REAL</Type><IGroup>61488</IGroup><IOffset>0</IOffset><BitSize>32</BitSize><Properties>" +
                "<Property><Name>BACnet_ObjectType</Name><Value>AV</Value></Property>" +
                "<Property><Name>BACnet_ObjectIdentifier</Name><Value>7</Value></Property>" +
                "<Property><Name>BACnet_PresentValue</Name><Value></Value></Property></Properties></Symbol>" +
                "<Symbol><Name>.fOutside</Name><Type>REAL</Type><IGroup>61472</IGroup><IOffset>0</IOffset><BitSize>32</BitSize><Properties>" +
                "<Property><Name>BACnet_DeviceId</Name><Value>20</Value></Property>" +
                "<Property><Name>BACnet_ObjectType</Name><Value>AI</Value></Property>" +
                "<Property><Name>BACnet_ObjectIdentifier</Name><Value>1</Value></Property>" +
                "<Property><Name>BACnet_PresentValue</Name><Value></Value></Property></Properties></Symbol>" +
                "</Symbols></PlcProjectInfo>");
            // The PLC project (its TPY beside the project file), with the variables of the TPY.
            TcSmTreeItem plc = (TcSmTreeItem)tree.SysMan.LookupTreeItem("TIPC").CreateChild("Plc1", projectType);
            plc.ConsumeXml("<TreeItem><PlcProjectDef><ProjectPath>" + project + "</ProjectPath></PlcProjectDef></TreeItem>");
            plc.AddVar(1, ".fTemp").ConsumeXml("<TreeItem><VarDef><VarBitSize>32</VarBitSize></VarDef></TreeItem>");
            plc.AddVar(0, ".fOutside").ConsumeXml("<TreeItem><VarDef><VarBitSize>32</VarBitSize></VarDef></TreeItem>");

            string log = BACnetExtension.ExecuteAutomapping(tree.SysMan, server, plc);

            Assert.Equal("", log);
            ITcSmTreeItem av = server.LookupChild("fTemp (BACnet Analog Value Object)");
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 7), BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(av, BACnetPropertyIdentifier.ObjectIdentifier));
            Assert.Contains("<LinkedWith>TIPC^Plc1^Outputs^.fTemp</LinkedWith>", av.get_Var(1, 1).ProduceXml());
            ITcSmTreeItem ai = server.Parent.LookupChild("Device_20 (BACnet Client 20)").LookupChild("AI_1 (Remote BACnet Analog Input Object)");
            Assert.Contains("<LinkedWith>TIPC^Plc1^Inputs^.fOutside</LinkedWith>", ai.get_Var(0, 1).ProduceXml());
            File.Delete(tpy);
        }

        // Events of an .ics file fill a calendar's date list: one date for a one-day event (an all-day DTEND
        // is exclusive), a range for longer ones; importing again adds no duplicates.
        [Fact]
        public void ICalImportFillsTheDateList()
        {
            ITcSmTreeItem calendar = BACnetServerConfiguration.CreateObject(BACnetDeviceConfiguration.CreateBACnetServer(new BACnetTree().AddDevice(), 12), BACnetObjectType.Calendar, 1u);
            string ics = Path.GetTempFileName();
            File.WriteAllText(ics, "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nDTSTART;VALUE=DATE:20240101\r\nDTEND;VALUE=DATE:20240102\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nDTEND;VALUE=DATE:20241227\r\nDTSTART;VALUE=DATE:20241224\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nDTSTART:20250505T080000\r\nDTEND:20250505T120000\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");

            BACnetExtension.ImportICS(ics, calendar);
            BACnetExtension.ImportICS(ics, calendar);

            BACnetCalendarEntry[] dates = BACnetObjectConfiguration.ReadProperty<BACnetCalendarEntry[]>(calendar, BACnetPropertyIdentifier.Datelist);
            Assert.Equal(new[] { "01.01.2024", "24.12.2024-26.12.2024", "05.05.2025" }, System.Array.ConvertAll(dates, d => d.ToString()));
            File.Delete(ics);
        }

        // An event of an .ics file dropped on an exception schedule becomes an exception of its
        // day, on at its start and off at its end; an event over several days is none.
        [Fact]
        public void ICalImportFillsTheExceptionSchedule()
        {
            string ics = "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nDTSTART:20260112T080000\r\nDTEND:20260112T120000\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nDTSTART;VALUE=DATE:20260105\r\nDTEND;VALUE=DATE:20260108\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";

            BACnetSpecialEventList events = BACnetExtension.GetImportedICSData(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(ics))), new BACnetSpecialEventList());

            BACnetSpecialEvent day = Assert.Single(events.entries);
            Assert.Equal("12.01.2026", day.calendarEntry.ToString());
            Assert.Equal(new[] { "08:00:00.00=true", "12:00:00.00=false" }, day.listOfTimeValues.entries.Select(t => t.time + "=" + t.value));
        }
    }
}
