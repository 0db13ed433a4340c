using System.Linq;
using System.Windows.Forms;
using AsiExtensionCtrl;
using Xunit;
using static AsiExtensionCtrl.SlaveProcessDataControl2;
using static Tests.Helpers;

namespace Tests.Asi
{
    public class OverviewTests
    {
        // The tiles show the terminal's lists: 1A projected and activated, 5A detected only with a
        // peripheral fault, 7A projected but missing, 4A not there; the lists the slaves in each.
        [Fact]
        public void TilesAndListsShowTheTerminalsSlaves()
        {
            using (AsiPage asi = new AsiPage())
            {
                Assert.Equal(StateColors.GREEN, asi.Tile(1).SlaveState);
                Assert.Equal(StateColors.YELLOW, asi.Tile(5).SlaveState);
                Assert.True(asi.Tile(5).PeripheralFault);
                Assert.Equal(StateColors.RED, asi.Tile(7).SlaveState);
                Assert.Equal(StateColors.GREEN, asi.Tile(34).SlaveState);
                Assert.Equal(StateColors.GRAY, asi.Tile(4).SlaveState);
                Assert.Equal(new SlaveData.SlaveIDCode { sIOConfig = 7, sIdCode = 0xA, sExtIdCode1 = 7, sExtIdCode2 = 0xE }, asi.Tile(34).SlaveInfoData);

                ComboBox lists = asi.Get<ComboBox>("cboASILists");
                ListView list = asi.Get<ListView>("lvwASILists");
                string[][] expected = { new[] { "1A", "2A", "3A", "5A", "2B" }, new[] { "1A", "2A", "3A", "2B" }, new[] { "1A", "2A", "3A", "7A", "2B" }, new[] { "5A" } };
                for (int i = 0; i < expected.Length; i++)
                {
                    lists.SelectedIndex = i;
                    asi.Click("cboASILists_SelectionChangeCommitted");
                    Assert.Equal(expected[i], list.Items.Cast<ListViewItem>().Select(item => item.Text));
                }
            }
        }

        // The pins of a tile are the slave's 4 flags in the digital images (1A: inputs 0 and 2,
        // outputs 0 and 1; 2B: input 0); after the analog scan 3A shows its analog inputs.
        [Fact]
        public void TilesShowDigitalAndAnalogProcessData()
        {
            using (AsiPage asi = new AsiPage())
            {
                Assert.Equal(new[] { true, false, true, false }, Field<bool[]>(asi.Tile(1), "_InputPins").Take(4));
                Assert.Equal(new[] { true, true, false, false }, Field<bool[]>(asi.Tile(1), "_OutputPins").Take(4));
                Assert.Equal(new[] { true, false, false, false }, Field<bool[]>(asi.Tile(34), "_InputPins").Take(4));

                asi.Get<ToolStripMenuItem>("showProcessDataToolStripMenuItem").Checked = true;
                asi.Click("button_ScanPDO_Click");
                asi.Click("refreshToolStripMenuItem_Click");
                Assert.Equal(IO_Type.ANALOG_IN, asi.Tile(3).IoType);
                Assert.True(asi.Tile(3).IsAnalogSlave);
                Assert.Equal("0x1234", Field<Label>(asi.Tile(3), "label_Analog1").Text);
                Assert.Equal("0x800", Field<Label>(asi.Tile(3), "label_Analog2").Text);
                Assert.Equal(0x1234, Field<NewProgressBar>(asi.Tile(3), "progressBar_Analog1").Value);
            }
        }

        // The terminal view shows the status object, the ASI phase and the firmware version.
        [Fact]
        public void TerminalViewShowsStatusAndVersions()
        {
            using (AsiPage asi = new AsiPage())
            {
                asi.Click("cmdASITerminalView_Click");
                Assert.True(asi.Get<Panel>("panel_TerminalData").Visible);
                Assert.False(asi.Get<Panel>("panel_AsiSysOverview").Visible);
                Assert.False(asi.Get<CheckBox>("checkBox_ConfigOK").Checked);
                Assert.True(asi.Get<CheckBox>("checkBox_NormalOp").Checked);
                Assert.True(asi.Get<CheckBox>("checkBox_M4SupportActive").Checked);
                Assert.Equal("4", asi.Get<TextBox>("textBox_ASI_Phase").Text);
                Assert.Equal("08", asi.Get<TextBox>("textBox_FirmwareVersion").Text);
                Assert.True(asi.Get<CheckBox>("checkBox_DataExchActive").Checked);
                Assert.Equal("ASI Config NOT OK", asi.Get<ToolStripStatusLabel>("toolStripStatusLabel_ConfigOK").Text);

                asi.Click("cmdASISysOverview_Click");
                Assert.True(asi.Get<Panel>("panel_AsiSysOverview").Visible);
            }
        }

        // View options: hide not existing slaves, slave details, hex view; the forced offline view
        // shows the settings only; advanced mode shows load/save and the startup colours.
        [Fact]
        public void ViewOptionsAndModes()
        {
            using (AsiPage asi = new AsiPage())
            {
                Assert.True(asi.Tile(4).Visible);
                asi.Get<ToolStripMenuItem>("showOnlyDetectedSlavesToolStripMenuItem").Checked = true;
                Assert.False(asi.Tile(4).Visible);
                Assert.True(asi.Tile(7).Visible);

                Assert.Equal(IO_Type.HIDE, asi.Tile(1).IoType);
                asi.Get<ToolStripMenuItem>("showProcessDataToolStripMenuItem").Checked = true;
                asi.Click("refreshToolStripMenuItem_Click");
                Assert.Equal(IO_Type.DIGITAL, asi.Tile(1).IoType);

                asi.Get<ToolStripMenuItem>("chkHexView").Checked = false;
                Assert.False(asi.Tile(1).HexView);

                asi.Click("toggleOnlineOfflineToolStripMenuItem_Click");
                Assert.Equal("OFFLINE", asi.Get<ToolStripDropDownButton>("toolStripStatusLabel_TargetStatus").Text);
                Assert.Equal(StateColors.GRAY, asi.Tile(1).SlaveState);

                asi.Get<RadioButton>("optExpertMode").Checked = true;
                Assert.True(asi.Get<ToolStripMenuItem>("saveSettingsToolStripMenuItem").Available);
                Assert.True(asi.Get<Panel>("panLegendStartup").Visible);
            }
        }

        // A tile that the overview hides while the terminal view is shown stays hidden when the
        // overview comes back.
        [Fact]
        public void TilesHiddenBehindTheTerminalViewStayHidden()
        {
            using (AsiPage asi = new AsiPage())
            {
                asi.Click("cmdASITerminalView_Click");
                asi.Get<ToolStripMenuItem>("showOnlyDetectedSlavesToolStripMenuItem").Checked = true;
                asi.Click("cmdASISysOverview_Click");
                Assert.False(asi.Tile(4).Visible);
            }
        }
    }
}
