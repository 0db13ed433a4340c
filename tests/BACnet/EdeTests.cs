/*
 * Checks the EDE CSV round trip of a BACnet device. An EDE file and its state-text file are
 * written and imported with EdeProcessing, and the resulting tree is checked. An export driven by
 * EdeExportDialog's options must then give back the same rows. Import and export both run on a
 * worker thread started by StartImport or StartExport, so each test joins m_thread before it reads
 * Status or the written files. Two more tests cover an export that reads values from a seeded
 * device and an export into a missing folder, which must end with an error status.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Library;
using Xunit;

namespace Tests.BACnet
{
    public class EdeTests
    {
        /// <summary>
        /// The export is compared only from the line after its own "#keyname" header, so any lines
        /// the export writes above that header don't take part in the comparison.
        /// </summary>
        private const string Header = "#keyname,device obj.-instance,object-name,object-type,object-instance,description,present-value-default," +
            "min-present-value,max-present-value,settable,supports COV,hi-limit,low-limit,state-text-reference,unit-code,vendor-specific-address";

        // An EDE file imported into a device with server 42 creates its objects (a structured
        // keyname a view, another device id a client, each object named as its row names it);
        // the export with the options of the export dialog writes the same rows, state texts and
        // links (those to the PLC left out).
        [Fact]
        public void ImportedObjectsExportTheSameRows()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(device, 42);
            // These terminal variables are the link targets of the Temp and Fan rows. Their path
            // names go into the vendor-specific-address column, so the export can write the same
            // LINKIN and LINKOUT entries back.
            string value = BACnetTree.Var(tree.AddTerminal(0x0C1E3052), 0, "Value", "INT16").PathName;
            string output = BACnetTree.Var(tree.AddTerminal(0x07D23052), 1, "Output", "BIT").PathName;
            // The trailing slash lets file names be appended directly. The folder is reused across
            // runs, and WriteAllLines overwrites files left by an earlier run.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EdeTests")).FullName + "/";
            // These are the rows of device 42, the server itself. The export must write exactly
            // these rows in this order. The caret in Hall^Temp makes the import create view Hall,
            // and only the struct-keyname export option writes it back in that form.
            string[] rows =
            {
                "Plant,42,Plant,8,42,,,,,N,Y,,,,,",
                "CurrentConfig.xml,42,CurrentConfig.xml,10,0,,,,,N,Y,,,,,",
                "Hall^Temp,42,Temp,0,1,Room temperature,,0,50,N,Y,30,10,,62,LINKIN:PresentValue:" + value,
                "Fan,42,Fan,4,1,Supply fan,active,,,Y,Y,,,1,,LINKOUT:PresentValue_Priority16:" + output,
                "Mode,42,Mode,19,1,,2,,,Y,Y,,,2,,",
            };
            // The two device-7 rows are appended after the expected rows so the import builds a
            // client for them. The rows array stays the list that the server's export is compared
            // with.
            File.WriteAllLines(dir + "plant_EDE.csv", new[] { Header }.Concat(rows).Concat(new[] { "Setpoint,7,Setpoint,2,3,,,,,Y,Y,,,,,", "Pump_Obj,7,Pump_Obj,2,4,,,,,Y,Y,,,,," }));
            // References 1 and 2 are the values used in the state-text-reference column of the Fan
            // and Mode rows.
            File.WriteAllLines(dir + "plant_StateTexts.csv", new[] { "#Reference Number,Text 1,Text 2,Text 3", "1,Off,On", "2,Auto,Manual,Off" });

            // Only joining m_thread guarantees that Status holds the final result of the
            // asynchronous import.
            EdeProcessing import = new EdeProcessing(device, server, tree.SysMan, dir + "plant_EDE.csv", true, false, true, true, false);
            import.StartImport();
            import.m_thread.Join();
            Assert.Equal(AsynchronousOperation.AsyncStatus.Complete, import.Status);
            // The device's children are the server created above, followed by the client that the
            // device-7 rows produced.
            Assert.Equal(new[] { "Privalix_42 (BACnet Server)", "Device_7 (BACnet Client 7)" }, Names(device));
            // Server children follow row order, with Hall standing for Hall^Temp. A
            // BACnetOnline_7.bootdata item sits after CurrentConfig.xml, and the export comparison
            // below drops rows starting with BACnetOnline_.
            Assert.Equal(new[] { "Plant", "CurrentConfig.xml", "BACnetOnline_7.bootdata", "Hall", "Fan", "Mode" }, Names(server).Select(ValidVarName.TrimObjectName));
            // Child 2 is the client. Skip(1) passes over its first child, which leaves the two
            // remote objects in row order.
            Assert.Equal(new[] { "Setpoint", "Pump_Obj" }, Names(device.get_Child(2)).Skip(1).Select(ValidVarName.TrimObjectName));

            // a link to the PLC, which the export leaves out
            TcSmTreeItem plcVar = BACnetTree.Var((TcSmTreeItem)tree.SysMan.LookupTreeItem("TIPC").CreateChild("Plc"), 1, "roomTemp", "INT16");
            // Server child 4 is Hall and its child 1 is Temp. This links the PLC variable to
            // Temp's present value input, a link that the excludePlcLinks option must keep out of
            // the export.
            tree.SysMan.LinkVariables(plcVar.PathName, server.get_Child(4).get_Child(1).PathName + "^Inputs^PresentValue");

            // The dialog is shown so that its controls and accept button work as they do in use.
            // Link info, PLC-link exclusion and structured keynames are the options the expected
            // rows need.
            EdeExportDialog dialog = new EdeExportDialog();
            dialog.SetDevice(device);
            dialog.Show();
            dialog.targetDirTextBox.Text = dir + "export.csv";
            dialog.linkInfoCheckBox.Checked = true;
            dialog.excludePlcLinks.Checked = true;
            dialog.structKeynamesCheckbox.Checked = true;
            dialog.AcceptButton.PerformClick();
            // OK means the dialog accepted the chosen target and options.
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            // The export is built from the dialog's values in the constructor's argument order.
            // bCreateStructKeys is set separately from the constructor arguments.
            EdeProcessing export = new EdeProcessing(device, dialog.GetSelectectClientServer(device), tree.SysMan, dialog.targetDirTextBox.Text,
                dialog.useOptionalColsCheckBox.Checked, dialog.useOnlineDataCheckBox.Checked, dialog.writeLimitsCheckbox.Checked,
                dialog.linkInfoCheckBox.Checked, dialog.includeAllCheckbox.Checked, dialog.excludePlcLinks.Checked, dialog.inclStructViewCheckbox.Checked)
            { bCreateStructKeys = dialog.structKeynamesCheckbox.Checked };
            export.StartExport();
            export.m_thread.Join();

            // The export inserts _EDE into the chosen file name, so export.csv becomes
            // export_EDE.csv.
            string[] exported = File.ReadAllLines(dir + "export_EDE.csv");
            Assert.Equal(rows, exported.SkipWhile(r => !r.StartsWith("#keyname")).Skip(1).Where(r => !r.StartsWith("BACnetOnline_")));
            // State texts go to a second file. TrimEnd drops trailing commas, so a row with fewer
            // texts than columns still compares equal to its input line.
            Assert.Equal(new[] { "1,Off,On", "2,Auto,Manual,Off" }, File.ReadAllLines(dir + "export_StateTexts.csv").Where(r => !r.StartsWith("#")).Select(r => r.TrimEnd(',')));
        }

        // With the dialog's online option, names, descriptions and units come from the device.
        [Fact]
        public void OnlineExportReadsTheDevice()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(3), 43);
            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput, 5u);
            // Seeds answers from the device at net id 127.0.0.1.3.1 for object 5. The online
            // export reads these in place of configured values, which is why the asserted row
            // holds a name and description that the configuration never set.
            BACnetTree.Seed("127.0.0.1.3.1 1000 0x8000004D 5 4F757473696465", "127.0.0.1.3.1 1000 0x8000001C 5 66726F6D20646576696365",
                            "127.0.0.1.3.1 1000 0x80000075 5 3E000000");
            string file = Path.Combine(Path.GetTempPath(), "EdeOnline.csv");

            // In the same argument order as the dialog call above, the first two flags turn on the
            // optional columns and online data, and all others are off.
            EdeProcessing export = new EdeProcessing(server.Parent, server, tree.SysMan, file, true, true, false, false, false, false, false) { bCreateStructKeys = true };
            export.StartExport();
            export.m_thread.Join();
            Assert.Contains("AI_5,43,Outside,0,5,from device,,,,N,Y,,,,62,", File.ReadAllLines(file.Replace(".csv", "_EDE.csv")));
        }

        // An export whose files cannot be written (their folder is missing) ends in an error.
        [Fact]
        public void ExportThatCannotWriteEndsInAnError()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(46), 46);
            // GetRandomFileName yields a folder name that nothing creates, so writing into it must
            // fail.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "export.csv");

            EdeProcessing export = new EdeProcessing(server.Parent, server, tree.SysMan, file, true, false, false, false, false, false, false);
            export.StartExport();
            export.m_thread.Join();
            // The failure must show only in Status after the thread ends. StartExport itself must
            // not throw, or the test would fail earlier.
            Assert.Equal(AsynchronousOperation.AsyncStatus.CompleteError, export.Status);
        }

        private static string[] Names(ITcSmTreeItem item)
        {
            // Tree child indexes start at 1, so the range runs from 1 to ChildCount inclusive.
            return Enumerable.Range(1, item.ChildCount).Select(i => item.get_Child(i).Name).ToArray();
        }
    }
}
