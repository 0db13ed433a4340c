using System.Linq;
using System.Text;
using System.Windows.Forms;
using AsiExtensionCtrl;
using TwinCAT.Ads;
using Xunit;

namespace Tests.Asi
{
    [Collection("Asi")]
    public class CommandTests
    {
        // "Change address" sends the addressing call (0x2000 cmd 7) and shows the terminal's answer:
        // success, or the text of its error code.
        [Fact]
        public void ChangeAddressSendsTheAddressingCall()
        {
            using (AsiPage asi = new AsiPage())
            {
                byte seq = (byte)(AsiPage.ReadSdo(0x2000, 1, 4)[0] + 1);
                AsiPage.WriteSdo(0x2000, 3, seq, 7, 6, 0);
                AsiPage.Call(asi.Page, "ChangeAddress", 5, 6);
                Assert.Equal(new byte[] { seq, 7, 5, 6 }, AsiPage.ReadSdo(0x2000, 1, 4));
                Assert.Equal("5A -> 6A: Address modification was successful.", asi.Get<ToolStripStatusLabel>("lblStatusMessages").Text);

                AsiPage.WriteSdo(0x2000, 3, (byte)(seq + 1), 0x87, 6, 0x36);
                AsiPage.Call(asi.Page, "ChangeAddress", 5, 6);
                Assert.Equal(new[] { "Change address" }, asi.Answered);
            }
        }

        // The slave info writes the parameter (0x2000 cmd 4) and reads a string through 0x2010.
        [Fact]
        public void SlaveInfoWritesParameterAndReadsStrings()
        {
            using (AsiPage asi = new AsiPage())
            using (SlaveInfoForm info = new SlaveInfoForm(asi.Get<ASiDataExchange>("m_cAsiDataExchange"), 2, asi.Get<SlaveData[]>("m_SlaveData")[2]))
            {
                byte seq = (byte)(AsiPage.ReadSdo(0x2000, 1, 4)[0] + 1);
                AsiPage.WriteSdo(0x2000, 3, seq, 4, 2, 0x0F);
                AsiPage.Call(info, "WriteParameter_Click", null, null);
                Assert.Equal(new byte[] { seq, 4, 2, 0x0F }, AsiPage.ReadSdo(0x2000, 1, 4));
                Assert.Equal("Parameter 0xF written", AsiPage.Get<Label>(info, "label_Result").Text);

                // the terminal's answer: request, status, response (result 0, the string from byte 8)
                seq = (byte)(AsiPage.ReadSdo(0x2010, 1, 256)[0] + 1);
                byte[] all = new byte[514];
                all[0] = seq; all[1] = 7; all[2] = 2;
                all[257] = seq; all[258] = 7; all[259] = 2;
                Encoding.ASCII.GetBytes("S-7.A.E").CopyTo(all, 265);
                AsiPage.Write(AsiPage.Master, AsiPage.Terminal, 0xF302, AsiPage.Sdo(0x2010, 1, true), all);
                AsiPage.Call(info, "ReadString_Click", null, null);
                Assert.Equal(new byte[] { seq, 7, 2 }, AsiPage.ReadSdo(0x2010, 1, 256).Take(3));
                Assert.Equal("S-7.A.E", AsiPage.Get<TextBox>(info, "textBox_String").Text);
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
