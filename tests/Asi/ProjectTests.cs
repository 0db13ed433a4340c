using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TwinCAT.Ads;
using Xunit;
using static Tests.Helpers;

namespace Tests.Asi
{
    public class ProjectTests
    {
        // "Project all detected Slaves": the detected slaves' settings (address, projected bit, codes)
        // become startup entries with auto boot in protected mode, and are written into 0x8pp0 and
        // stored in PREOP; then the terminal is back in OP and config mode is requested.
        [Fact]
        public void ProjectAllDetectedSlaves()
        {
            using (AsiPage asi = new AsiPage())
            {
                AsiPage.WriteSdo(0x8050, 1, 0, 0);
                asi.Click("mnuProjectDetectedSlaves_Click");

                Assert.Contains("8010:01=0110", asi.StartUpEntries());
                Assert.Contains("8020:01=0230", asi.StartUpEntries());
                Assert.Contains("8020:28=0e", asi.StartUpEntries());
                Assert.Contains("8050:01=0510", asi.StartUpEntries());
                Assert.DoesNotContain(asi.StartUpEntries(), e => e.StartsWith("8070"));
                Assert.Contains("F200:04=01", asi.StartUpEntries());
                Assert.True(asi.Get<ToolStripMenuItem>("protectedModeToolStripMenuItem").Checked);

                Assert.Equal(new byte[] { 0x05, 0x10 }, AsiPage.ReadSdo(0x8050, 1, 2));
                Assert.Equal(new byte[] { 0x0A }, AsiPage.ReadSdo(0x8020, 0x26, 1));
                Assert.Equal("save", Encoding.ASCII.GetString(AsiPage.ReadSdo(0x1010, 1, 4)));
                Assert.Equal((AdsState)8, AsiPage.TerminalState());
                Assert.True(AsiPage.ControlBit(4));
                Assert.True(asi.Tile(5).IsProjected);
                // "ASI Config NOT OK" after projecting: the user is asked to restart the terminal.
                Assert.Equal(2, asi.Answered.Count);
            }
        }

        // "Slave in Project" toggles the slave's projection in the startup entries; "Clear
        // Startup-Entry List" removes them; the auto boot mode is a control entry.
        [Fact]
        public void StartUpEntriesFollowTheSettings()
        {
            using (AsiPage asi = new AsiPage())
            {
                typeof(AsiExtensionCtrl.ExtensionPP).GetField("m_ContextTile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(asi.Page, asi.Tile(34));
                asi.Get<ToolStripMenuItem>("slaveInProjectToolStripMenuItem").Checked = true;
                asi.Click("slaveInProjectToolStripMenuItem_Click");
                Assert.Equal(new[] { "8020:01=0220", "8020:25=07", "8020:26=0a", "8020:27=07", "8020:28=0e" }, asi.StartUpEntries());
                Assert.True(asi.Tile(34).IsProjected && asi.Tile(34).SettingsModified);

                asi.Get<ToolStripMenuItem>("configModeToolStripMenuItem").Checked = true;
                asi.Click("configModeToolStripMenuItem_Click");
                Assert.Contains("F200:05=01", asi.StartUpEntries());
                Assert.Contains("F200:04=00", asi.StartUpEntries());

                asi.Click("button_DelFromStartUp_Click");
                Assert.Empty(asi.StartUpEntries());
                Assert.False(asi.Tile(34).IsProjectedAsStartup);
            }
        }

        // A settings file holds the settings as startup entries; loading it makes them the item's.
        [Fact]
        public void SettingsSaveToAndLoadFromXml()
        {
            string file = Path.GetTempFileName();
            using (AsiPage asi = new AsiPage())
            {
                typeof(AsiExtensionCtrl.ExtensionPP).GetField("m_ContextTile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(asi.Page, asi.Tile(1));
                asi.Get<ToolStripMenuItem>("slaveInProjectToolStripMenuItem").Checked = true;
                asi.Click("slaveInProjectToolStripMenuItem_Click");
                Call(asi.Page, "SaveSettingsToFile", file);
                asi.Click("button_DelFromStartUp_Click");
            }
            using (AsiPage asi = new AsiPage())
            {
                Assert.False(asi.Tile(1).IsProjected);
                Call(asi.Page, "LoadSettingsFromFile", file);
                Assert.Equal(new[] { "8010:01=0110", "8010:20=07", "8010:21=00", "8010:22=0f", "8010:23=0e" }, asi.StartUpEntries());
                Assert.True(asi.Tile(1).IsProjected && asi.Tile(1).IsProjectedAsStartup);
            }
            File.Delete(file);
        }

        // The factory reset restores the terminal's defaults (0x1011:01 "load") and drops the
        // startup entries.
        [Fact]
        public void FactoryResetRestoresDefaults()
        {
            using (AsiPage asi = new AsiPage())
            {
                asi.Click("mnuProjectDetectedSlaves_Click");
                AsiPage.WriteSdo(0x1011, 1, 0, 0, 0, 0);
                asi.Click("toolStripMenuItem9_Click");
                Assert.Equal("load", Encoding.ASCII.GetString(AsiPage.ReadSdo(0x1011, 1, 4)));
                Assert.Empty(asi.StartUpEntries());
                Assert.False(asi.Tile(1).IsProjected);
            }
        }
    }
}
