using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionControls;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;
using static Tests.BACnet.DialogsTests;
using static Tests.Helpers;

namespace Tests.BACnet
{
    // The jobs that work on the target's files through the system service: each test has a
    // target of its own, whose files are those of a new folder.
    public class TargetFilesTests
    {
        // The target's folder; the boot path is its subfolder Boot.
        static string Target(BACnetTree tree, string netId)
        {
            string root = Path.Combine(Path.GetTempPath(), "target-" + netId);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            tree.SysMan.SetTargetNetId(netId);
            AmsRouter.SetFileRoot(netId, root);
            return root;
        }

        // Answers the next message box with Yes and hands on its caption.
        static void AnswerYes(Action<string> caption)
        {
            Answer<Form>(f => { caption(f.Text); f.DialogResult = DialogResult.Yes; }, "MessageBoxForm");
        }

        static string OnlineFile(ITcSmTreeItem server)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(server.ProduceXml());
            return "BACnetOnline_" + uint.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerText).ToString("X");
        }

        // Turning persistence on finds the server's online data files left on the target and
        // deletes them when the user agrees.
        [Fact]
        public void PersistenceOnDeletesTheStaleOnlineDataFiles()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(20), 20);
            string boot = Path.Combine(Target(tree, "127.0.0.1.120.1"), "Boot");
            string[] files = { OnlineFile(server) + ExtensionCtrl.wbpExtStr, OnlineFile(server) + ExtensionCtrl.wbpExtStrT, "BACnetOnline_1" + ExtensionCtrl.wbpExtStr,
                               "BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr };
            foreach (string file in files)
                File.WriteAllBytes(Path.Combine(boot, file), new byte[] { 1, 2 });
            BACnetServerSettings page = new BACnetServerSettings();
            string message = null;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, server, null, true, false, 0x409);
                AnswerYes(caption => message = caption);
                Find<CheckBox>(page, "persistCheckBox").Checked = true;
            });

            Assert.Equal("Warning - Persistent Data", message);
            Assert.Equal(new[] { files[2] }, Directory.GetFiles(boot).Select(Path.GetFileName));
        }

        // The online data dialog tells whether the server's files are on the target and deletes
        // them.
        [Fact]
        public void OnlineDataDialogDeletesTheServersFiles()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(21), 21);
            string boot = Path.Combine(Target(tree, "127.0.0.1.121.1"), "Boot");
            File.WriteAllBytes(Path.Combine(boot, OnlineFile(server) + ExtensionCtrl.wbpExtStrT), new byte[] { 1, 2 });
            string before, after;
            using (PersistentDataManagementDialog dialog = new PersistentDataManagementDialog(tree.SysMan, server))
            {
                dialog.Show();
                before = Find<Label>(dialog, "fileStateLabel").Text;
                AnswerYes(caption => { });
                Find<Button>(dialog, "deleteButton").PerformClick();
                after = Find<Label>(dialog, "fileStateLabel").Text;
            }

            Assert.Equal("Online data files exist on the target.", before);
            Assert.Equal("No online data files on the target.", after);
            Assert.Empty(Directory.GetFiles(boot));
        }

        // A server's online data file written to the target opens from its File object (a
        // double-click on its name in the object's settings) in the viewer, as the reader prints it.
        [Fact]
        public void FileObjectShowsTheOnlineDataFileOfTheTarget()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(22), 22);
            Target(tree, "127.0.0.1.122.1");
            byte[] wbp = ArrayHelper.MergeArray(new[] { 0, 3, 1, 4321, 7, 6 }.Select(BitConverter.GetBytes).ToArray());
            Assert.True(AdsFileHelper.WriteFile(new AmsNetId("127.0.0.1.122.1"), wbp, OnlineFile(server) + ExtensionCtrl.wbpExtStr));
            ITcSmTreeItem file = Enumerable.Range(1, server.ChildCount).Select(i => server.get_Child(i)).Single(c => c.Name.StartsWith(OnlineFile(server)));
            BACnetOfflineObjectProperties page = new BACnetOfflineObjectProperties();
            string[] lines = null;
            OnPage(page, () =>
            {
                page.Init2(tree.SysMan, file, null, true, false, 0x409);
                page.UpdateOnlineOfflineData(false);
                Application.DoEvents();
                int row = Field<Dictionary<int, PropertyGridEntry>>(page, "rowDesc").First(r => r.Value.eDesc.propType == BACnetPropertyIdentifier.ObjectName).Key;
                Answer<WbpViewDialog>(d => { lines = Find<TextBox>(d, "textBox").Lines; d.Close(); });
                Call(page, "dataGridView1_CellMouseDoubleClick", null, new DataGridViewCellMouseEventArgs(2, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
            });

            Assert.Contains("Instance Id   : 4321", lines);
            Assert.Contains("Data version  : 3", lines);
        }

        // A file longer than a read's chunk comes back whole; a missing one is not found, and
        // renaming it fails with the service's error.
        [Fact]
        public void TargetFilesReadBackWholeAndMissingOnesAreNotFound()
        {
            AmsNetId target = new AmsNetId("127.0.0.1.124.1");
            Target(new BACnetTree(), target.ToString());
            byte[] data = Enumerable.Range(0, 40000).Select(i => (byte)(i * 7)).ToArray();

            Assert.True(AdsFileHelper.WriteFile(target, data, "long.bin"));
            Assert.Equal(data, AdsFileHelper.ReadFileToBuffer(target, "long.bin"));
            Assert.False(AdsFileHelper.FileExits(target, "missing.bin"));
            Assert.Equal(AdsErrorCode.DeviceNotFound, Assert.Throws<AdsErrorException>(() => AdsFileHelper.MoveFile(target, "missing.bin", "other.bin")).ErrorCode);
        }

        // On a CX8091 the check before activation offers to disable the OPC UA server and, when
        // the user agrees, renames its program on the target; later calls use the boot path again.
        [Fact]
        public void CheckConfigDisablesTheOpcUaServer()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem device = tree.AddDevice(23);
            BACnetDeviceExtension extension = (BACnetDeviceExtension)tree.Host.Extension(device);
            string system = Path.Combine(Target(tree, "127.0.0.1.123.1"), "Hard Disk", "System");
            Directory.CreateDirectory(system);
            File.WriteAllBytes(Path.Combine(system, "TcOpcUaSrv.exe"), new byte[] { 1, 2 });
            BACnetTree.Seed("127.0.0.1.123.1 10000 700 1 " + BitConverter.ToString(Encoding.UTF8.GetBytes(
                "<TcTargetDesc><Hardware><Model>CX8091</Model></Hardware></TcTargetDesc>")).Replace("-", ""));
            string message = null;
            AnswerYes(caption => message = caption);

            Assert.False(extension.CheckConfig());
            Assert.Equal("Warning", message);
            Assert.Equal(new[] { "_TcOpcUaSrv.exe" }, Directory.GetFiles(system).Select(Path.GetFileName));
            Assert.Equal(AdsFileHelper.SYSTEMSERVICE_OPENBOOTPATH, AdsFileHelper.pathMode);
        }
    }
}
