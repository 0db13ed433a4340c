using System.Linq;
using System.Windows.Forms;
using AsiExtensionCtrl;
using TwinCAT.Ads;
using Xunit;
using static Tests.Helpers;

namespace Tests.Asi
{
    public class CommandTests
    {
        // "Change address" moves the slave through the terminal's addressing call (0x2000 cmd 7)
        // and shows the terminal's answer: success and the slave at its new address, or the text of
        // its error code.
        [Fact]
        public void ChangeAddressMovesTheSlave()
        {
            using (AsiPage asi = new AsiPage())
            {
                SlaveData[] slaves = asi.Get<SlaveData[]>("m_SlaveData");
                Call(asi.Page, "ChangeAddress", 5, 6);
                Assert.Equal(7, AsiPage.ReadSdo(0x2000, 1, 4)[1]);
                Assert.Equal("5A -> 6A: Address modification was successful.", asi.Get<ToolStripStatusLabel>("lblStatusMessages").Text);
                Assert.True(slaves[6].Detected && slaves[6].PeripheralFault && !slaves[5].Detected);
                Assert.Equal(0xFu, slaves[6].IDCode.sExtIdCode2);

                Call(asi.Page, "ChangeAddress", 6, 1);
                Assert.Equal(new[] { "Change address" }, asi.Answered);
                Call(asi.Page, "ChangeAddress", 6, 5);
                Assert.True(slaves[5].Detected && !slaves[6].Detected);
            }
        }

        // The slave info writes the parameter (0x2000 cmd 4) and writes and reads a string through
        // 0x2010.
        [Fact]
        public void SlaveInfoWritesParameterAndStrings()
        {
            using (AsiPage asi = new AsiPage())
            using (SlaveInfoForm info = new SlaveInfoForm(asi.Get<ASiDataExchange>("m_cAsiDataExchange"), 2, asi.Get<SlaveData[]>("m_SlaveData")[2]))
            {
                Call(info, "WriteParameter_Click", null, null);
                Assert.Equal(new byte[] { 4, 2, 0x0F }, AsiPage.ReadSdo(0x2000, 1, 4).Skip(1));
                Assert.Equal("Parameter 0xF written", Field<Label>(info, "label_Result").Text);

                TextBox text = Field<TextBox>(info, "textBox_String");
                text.Text = "P-1.2";
                Call(info, "WriteString_Click", new Button { Text = "Write String Parameter" }, null);
                text.Text = "";
                Field<ComboBox>(info, "cboStringCmd").SelectedItem = ExtensionPP.ASI_StringCmd.ReadParameterString;
                Call(info, "ReadString_Click", null, null);
                Assert.Equal("P-1.2", text.Text);
                Assert.Equal("Done", Field<Label>(info, "label_Result").Text);
            }
        }

        // The control bits are written into the control PDO (one byte a bit); the mode buttons set
        // protected or config mode; a mapped variable is not written.
        [Fact]
        public void ControlBitsAndModes()
        {
            using (AsiPage asi = new AsiPage())
            {
                asi.Get<CheckBox>("checkBox_AutoProgEna").Checked = true;
                Assert.True(AsiPage.ControlBit(0));
                asi.Get<CheckBox>("checkBox_AutoProgEna").Checked = false;
                Assert.False(AsiPage.ControlBit(0));
                asi.Click("button_GoConfigMode_Click");
                Assert.True(AsiPage.ControlBit(4) && !AsiPage.ControlBit(3));
                asi.Click("button_GoProtectedMode_Click");
                Assert.True(AsiPage.ControlBit(3) && !AsiPage.ControlBit(4));
                bool power24 = AsiPage.ControlBit(5);
                asi.Click("button_togglePower24_Click");
                Assert.Equal(!power24, AsiPage.ControlBit(5));
                asi.Click("toolStripStatusLabel_DataExchange_Click");
                Assert.False(AsiPage.ControlBit(2));
            }
            using (AsiPage asi = new AsiPage(linkedProtectedMode: true))
            {
                Assert.False(asi.Get<Button>("button_GoProtectedMode").Enabled);
                Assert.EndsWith("*", asi.Get<Button>("button_GoProtectedMode").Text);
                AsiPage.Write(AsiPage.Image, AsiPage.ImagePort, AsiPage.ImageGroup, 3, 0);
                asi.Click("button_GoProtectedMode_Click");
                Assert.False(AsiPage.ControlBit(3));
            }
        }

        // OP, SAFEOP and PREOP request the terminal's EtherCAT state from the master.
        [Fact]
        public void EtherCATStateOfTheTerminal()
        {
            using (AsiPage asi = new AsiPage())
            {
                asi.Click("pREOPToolStripMenuItem_Click");
                Assert.Equal((AdsState)2, AsiPage.TerminalState());
                asi.Click("sAFEOPToolStripMenuItem_Click");
                Assert.Equal((AdsState)4, AsiPage.TerminalState());
                asi.Click("oPToolStripMenuItem_Click");
                Assert.Equal((AdsState)8, AsiPage.TerminalState());
            }
        }
    }
}
