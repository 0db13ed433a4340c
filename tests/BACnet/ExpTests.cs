/*
 * Checks the PLC EXP exports and the declaration and call lines they write. ExpExport covers one
 * device, ExpExportEx covers all devices under the I/O root, and IoBusExport covers the I/O buses.
 * AddServer builds the shared setup: a server with an analog input and a structured view holding a
 * binary output. EXP files are read back as code page 1252 and matched by exact fragments, tabs
 * and spacing included, so any formatting change in the writers breaks these assertions.
 * IoBusExport fills a dictionary of sections keyed by bus instead of writing a file.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.Library;
using Xunit;

namespace Tests.BACnet
{
    public class ExpTests
    {
        /// <summary>
        /// n is the number given to AddDevice and id is the server's device id. The caller reaches
        /// the device through the returned server's Parent.
        /// </summary>
        private static ITcSmTreeItem AddServer(BACnetTree tree, byte n, int id)
        {
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(n), id);
            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput, 5u);
            // The view is created by name rather than instance number. Creating the binary output
            // under the view instead of the server is what puts it in the view's own global
            // variable list.
            ITcSmTreeItem hall = BACnetServerConfiguration.CreateObject(server, BACnetObjectType.StructuredView, "Hall");
            BACnetServerConfiguration.CreateObject(hall, BACnetObjectType.BinaryOutput, 2u);
            return server;
        }

        // The EXP file of a device declares an FB per object of its server (a structured view in
        // its own list) and of its client, and calls each with its device.
        [Fact]
        public void ExpFileHoldsTheObjectsOfServerAndClient()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = AddServer(tree, 2, 42).Parent;
            // Client 7 with remote AV 3 named Setpoint. Its FB name joins the client number and
            // the object name, giving Client7_Setpoint.
            BACnetClientConfiguration.CreateRemoteObject(BACnetDeviceConfiguration.CreateBACnetClient(device, 7), BACnetObjectType.AnalogValue, 3, "Setpoint");
            string file = Path.Combine(Path.GetTempPath(), "ExpExport.exp");

            // ST mode makes the export write structured text for the device given as ipItem.
            new ExpExport { ipItem = device, ipSysMan = tree.SysMan, ExpMode = ExportMode.ST }.ExportPlcExpFile(file);
            string exp = File.ReadAllText(file, Encoding.GetEncoding(1252));
            Assert.Contains("\tDevice: FB_BACnet_Device;", exp);
            Assert.Contains("\tAI_5: FB_BACnet_AnalogInput; (* ~ (BACnet_ObjectName:AI_5:NOLINK)(BACnet_ObjectIdentifier:5:OBJREF)*)", exp);
            Assert.Contains("(* @GLOBAL_VARIABLE_LIST := 'Hall' *)", exp);
            Assert.Contains("\tBO_2: FB_BACnet_BinaryOutput; (* ~ (BACnet_ObjectName:BO_2:NOLINK)(BACnet_ObjectIdentifier:2:OBJREF)*)", exp);
            Assert.Contains("\tRemoteDev_7: FB_BACnet_RemoteDevice;", exp);
            Assert.Contains("\tClient7_Setpoint: FB_BACnet_RemoteAnalogValue; (* ~ (BACnet_DeviceId : 7 : )(BACnet_ObjectIdentifier:3:OBJREF)*)", exp);
            // Server objects are called with the Device instance, while client objects get their
            // own remote device instance, RemoteDev_7.
            Assert.Contains("AI_5(Device := Device);", exp);
            Assert.Contains("BO_2(Device := Device);", exp);
            Assert.Contains("Client7_Setpoint(RemoteDevice := RemoteDev_7);", exp);
        }

        // The EXP file of all BACnet devices declares an adapter per device, each with the
        // objects of its server, and each adapter's program calls its own objects only, also
        // where one adapter's name starts another's.
        [Fact]
        public void ExpFileOfAllDevicesHoldsEachAdapter()
        {
            BACnetTree tree = new BACnetTree();
            AddServer(tree, 2, 42);
            // Renaming the second device to Device 10 gives it an adapter name, Device_10, that
            // starts with the first adapter's name, Device_1.
            AddServer(tree, 4, 44).Parent.Name = "Device 10 (BACnet Revision 12)";
            string file = Path.Combine(Path.GetTempPath(), "ExpExportEx.exp");

            new ExpExportEx { ipRoot = tree.SysMan.LookupTreeItem("TIID"), ipSysMan = tree.SysMan, ExpMode = ExportMode.ST }.ExportPlcExpFile(file);
            string exp = File.ReadAllText(file, Encoding.GetEncoding(1252));
            // Cutting at the header including NewLine keeps "PROGRAM Device_10" from matching. Up
            // to END_PROGRAM, Device_1's program must not call Device_10's objects.
            string program = exp.Substring(exp.IndexOf("PROGRAM Device_1" + System.Environment.NewLine));
            Assert.DoesNotContain("Device_10", program.Substring(0, program.IndexOf("END_PROGRAM")));
            foreach (string adapter in new[] { "Device_1", "Device_10" })
            {
                // Adapter names put an underscore in place of the tree name's space. The
                // annotation holds the tree path under TIID, rebuilt here from the adapter name
                // plus the shared name suffix.
                Assert.Contains("\t" + adapter + "_Adapter : FB_BACnet_Adapter; (* ~{BACnet_AdapterName : TIID^" + adapter.Replace('_', ' ') + " (BACnet Revision 12) : }*)", exp);
                Assert.Contains(adapter + "_AI_5: FB_BACnet_AnalogInput; (* ~ (BACnet_ObjectName:AI_5:NOLINK)(BACnet_ObjectIdentifier:5:OBJREF)*)", exp);
                Assert.Contains("(* @GLOBAL_VARIABLE_LIST := '" + adapter + "_Hall' *)", exp);
                Assert.Contains("\t" + adapter + "_Device: FB_BACnet_Device;", exp);
                Assert.Contains(adapter + "(); (* call global object instances *)", exp);
            }
        }

        // The IO buses (an EtherCAT master, a K-Bus coupler) become a program each, with an FB per
        // channel of their terminals linked to the channel's variables and states.
        [Fact]
        public void IoBusesBecomeProgramsOfChannelObjects()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(), 42);
            // First terminal: Input 1 and State appear in the asserted channel annotation. WcState
            // is added alongside but is not part of it.
            TcSmTreeItem el1002 = tree.AddTerminal(0x03EA3052);
            string input = BACnetTree.Var(el1002, 0, "Input 1", "BIT").PathName;
            BACnetTree.Var(el1002, 0, "WcState", "BIT");
            string state = BACnetTree.Var(el1002, 0, "State", "UINT").PathName;
            // Second terminal: Value goes with Underrange and Overrange, which become two
            // RawIoStatus links at bit positions 0 and 1.
            TcSmTreeItem el3102 = tree.AddTerminal(0x0C1E3052);
            string under = BACnetTree.Var(el3102, 0, "Underrange", "BIT").PathName, over = BACnetTree.Var(el3102, 0, "Overrange", "BIT").PathName;
            string value = BACnetTree.Var(el3102, 0, "Value", "INT16").PathName;
            // A K-Bus device with a BK9000 box forms the second bus, bus index 1.
            TcSmTreeItem bk9000 = (TcSmTreeItem)tree.SysMan.LookupTreeItem("TIID").CreateChild("Device 3 (K-Bus)", 20).CreateChild("Box 1 (BK9000)", 9001);
            string coupler = BACnetTree.Var(bk9000, 0, "CouplerState", "UINT").PathName;
            BACnetTree.Var(bk9000, 0, "BoxState", "UINT");
            // The KL4002 gets a single Output variable, so its first channel is the one asserted.
            string output = BACnetTree.Var((TcSmTreeItem)bk9000.CreateChild("Term 2 (KL4002)", 4002), 1, "Output", "INT16").PathName;

            Dictionary<string, StringBuilder> sections = new Dictionary<string, StringBuilder>();
            // sections is filled through the ref parameter with one entry per bus.
            new IoBusExport(server, tree.SysMan, "Device").ExpExportIoBus(ref sections, ExportMode.ST);
            // The keys are compared in order, so the EtherCAT bus must be added first as IoBus_0,
            // and the K-Bus box second as IoBus_1.
            Assert.Equal(new[] { "IoBus_0_Device_2_EtherCAT", "IoBus_1_Box_1_BK9000" }, sections.Keys);
            string ecat = sections["IoBus_0_Device_2_EtherCAT"].ToString(), kbus = sections["IoBus_1_Box_1_BK9000"].ToString();
            // Modules are numbered from 0 within a bus and channels from 1. The first terminal is
            // module 0, and State is linked with a 16-bit LINKPATH range.
            Assert.Contains("\tTerm_2_Chn1 : FB_BACnet_BinaryInput; (* ~ {BACnet_IoBusNr : 0 : NOLINK}{BACnet_IoModuleNr : 0 : NOLINK}{BACnet_IoModuleChn : 1 : NOLINK}" +
                "{BACnet_RawIoBinaryBoolValue : " + input + ":LINKPATH}{BACnet_RawIoECATState : " + state + " : LINKPATH<0;0;16>} *)", ecat);
            Assert.Contains("\tTerm_3_Chn1 : FB_BACnet_AnalogInput; (* ~ {BACnet_IoBusNr : 0 : NOLINK}{BACnet_IoModuleNr : 1 : NOLINK}{BACnet_IoModuleChn : 1 : NOLINK}" +
                "{BACnet_RawIoAnalogSignedValue : " + value + ":LINKPATH}{BACnet_RawIoStatus : " + under + " : LINKPATH<0;0;1>}{BACnet_RawIoStatus : " + over + " : LINKPATH<1;0;1>}", ecat);
            // Each terminal contributes one asserted channel, and no second channel may appear on
            // the EtherCAT bus.
            Assert.DoesNotContain("Chn2", ecat);
            Assert.Contains("\tTerm_2_KL4002_Chn1 : FB_BACnet_AnalogOutput; (* ~ {BACnet_IoBusNr : 1 : NOLINK}{BACnet_IoModuleNr : 0 : NOLINK}{BACnet_IoModuleChn : 1 : NOLINK}" +
                "{BACnet_RawIoAnalogSignedValue : " + output + ":LINKPATH} *)", kbus);
            // CouplerState becomes an external link to the server's IoBusState output entry for
            // bus 1.
            Assert.Contains("{ExtLink2: " + coupler + " : " + server.PathName + "^Outputs^IoBusState^IoBusState[1]^couplerState }", kbus);
        }
    }
}
