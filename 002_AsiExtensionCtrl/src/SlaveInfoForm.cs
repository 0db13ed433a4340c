/*
 * Shows one slave and sends it commands. The constructor builds a read-only text from the
 * SlaveData passed in, so the text is not refreshed while the form is open. Each button starts a
 * command through ASiDataExchange and then polls the matching Check...Response method up to 100
 * times, 10 ms apart, on the UI thread. The poll stops when the status turns 0 or an ADS error
 * comes back. ShowResult then prints the ADS error, or the result code, or the success text. Both
 * string-write buttons share one handler, which tells them apart by the caption.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ExtensionPP;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// Info of one slave, opened by a double-click on its tile or its list entry: its codes, lists and
    /// diagnostic counters, and the slave commands of the terminal: write the parameter (0x2000) and
    /// read or write strings (0x2010).
    /// </summary>
    public class SlaveInfoForm : Form
    {
        /// <summary>
        /// Entry i of the diagnostic array takes name i, so the array read in the constructor must
        /// not be longer than these nine names.
        /// </summary>
        private static readonly string[] s_DiagNames = { "CommState", "StatusReg", "PhysicalFault", "Timeout", "Response", "LeaveDataExch", "DataExchFailed", "TimeoutStat", "DataExchRepeat" };

        private readonly ASiDataExchange m_cAsiDataExchange;
        private readonly int m_nSlaveTag;
        private TextBox textBox_Info = new TextBox();
        private TextBox textBox_Parameter = new TextBox();
        private ComboBox cboStringCmd = new ComboBox();
        private TextBox textBox_String = new TextBox();
        private Label label_Result = new Label();

        public SlaveInfoForm(ASiDataExchange cAsiDataExchange, int nSlaveTag, SlaveData slave)
        {
            m_cAsiDataExchange = cAsiDataExchange;
            m_nSlaveTag = nSlaveTag;
            Text = "Slave " + ExtensionPP.SlaveAddrText(nSlaveTag);
            ClientSize = new Size(420, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;

            StringBuilder info = new StringBuilder();
            SlaveData.SlaveIDCode code = slave.IDCode;
            // The codes are printed as IOConfig.IdCode.ExtIdCode2, with ID1 last in brackets; the
            // values 7, F, E, F print as "Profile S-7.F.E (ID1 F)".
            info.AppendFormat("Profile S-{0:X}.{1:X}.{2:X} (ID1 {3:X})\r\n", code.sIOConfig, code.sIdCode, code.sExtIdCode2, code.sExtIdCode1);
            info.AppendFormat("Detected {0}, Activated {1}, Projected {2}, Peripheral Fault {3}\r\n", slave.Detected, slave.Active, slave.Projected, slave.PeripheralFault);
            // Tags below ASI_SLAVE_RANGE_A read Data_A and all other tags read Data_B. When
            // DiagData is null, diag stays null and the counter loop below adds nothing.
            ushort[] diag = slave.DiagData == null ? null : (nSlaveTag < ASiDataExchange.ASI_SLAVE_RANGE_A ? slave.DiagData.Data_A : slave.DiagData.Data_B);
            for (int i = 0; diag != null && i < diag.Length; ++i)
                info.AppendFormat("{0}: {1}\r\n", s_DiagNames[i], diag[i]);
            textBox_Info.Multiline = true;
            textBox_Info.ReadOnly = true;
            textBox_Info.ScrollBars = ScrollBars.Vertical;
            textBox_Info.Text = info.ToString();
            textBox_Info.SetBounds(8, 8, 404, 150);

            textBox_Parameter.SetBounds(8, 168, 60, 20);
            // The default "F" is parsed as hex in WriteParameter_Click, so it sends 0x0F.
            textBox_Parameter.Text = "F";
            AddButton("Write Parameter (hex)", 76, 166, WriteParameter_Click);

            cboStringCmd.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are ASI_StringCmd values, and ReadString_Click casts SelectedItem straight
            // back to that enum. The write commands are left out because they have their own
            // buttons.
            cboStringCmd.Items.AddRange(new object[] { ASI_StringCmd.ReadIdString, ASI_StringCmd.ReadDiagnosisString, ASI_StringCmd.ReadParameterString, ASI_StringCmd.ReadCTT2String });
            cboStringCmd.SelectedIndex = 0;
            cboStringCmd.SetBounds(8, 200, 180, 21);
            AddButton("Read String", 196, 198, ReadString_Click);

            textBox_String.SetBounds(8, 232, 180, 20);
            AddButton("Write String Parameter", 196, 230, WriteString_Click);
            // This button shares WriteString_Click with the one above, and the handler picks the
            // CTT2 command by comparing the caption text, so changing this caption changes which
            // command is sent.
            AddButton("Write CTT2 String", 196, 262, WriteString_Click);

            label_Result.SetBounds(8, 296, 404, 30);
            Controls.AddRange(new Control[] { textBox_Info, textBox_Parameter, cboStringCmd, textBox_String, label_Result });
        }

        private void AddButton(string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 160, 24);
            button.Click += click;
            Controls.Add(button);
        }

        private void WriteParameter_Click(object sender, EventArgs e)
        {
            // HexNumber parses "1F" as 31. Text that is not hex, or that is above FF, throws here
            // before anything is sent.
            byte para = byte.Parse(textBox_Parameter.Text, NumberStyles.HexNumber);
            int nError = m_cAsiDataExchange.DoWriteParameter(m_nSlaveTag, para);
            int nStatus = 0, nResult = 0;
            byte[] response = null;
            // The terminal answers when its status is back to 0.
            for (int i = 0; nError == 0 && i < 100; ++i)
            {
                // At most 100 polls with 10 ms of sleep each, so the form blocks for about a
                // second plus the ADS time. If the status is still not 0 after the last poll, the
                // last nResult is shown.
                nError = m_cAsiDataExchange.CheckWriteParaResponse(out nStatus, out nResult, ref response);
                if (nStatus == 0)
                    break;
                Thread.Sleep(10);
            }
            ShowResult(nError, nResult, "Parameter 0x" + para.ToString("X") + " written");
        }

        private void ReadString_Click(object sender, EventArgs e)
        {
            int nStatus;
            // The command byte comes from the combo box, and the slave is chosen by its tag.
            int nError = m_cAsiDataExchange.DoReadStringCommand((ASI_StringCmd)cboStringCmd.SelectedItem, m_nSlaveTag, out nStatus);
            byte[] data = new byte[248];
            // A status other than 0 right after the start is passed on as error -1, which skips
            // the polling and shows "ADS error -1".
            int nResult = CheckStringResponse(nStatus != 0 ? -1 : nError, ref data);
            if (nResult == 0)
                textBox_String.Text = Encoding.ASCII.GetString(data).TrimEnd('\0');
        }

        private void WriteString_Click(object sender, EventArgs e)
        {
            int nStatus;
            // Characters outside ASCII are sent as '?' (0x3F).
            byte[] para = Encoding.ASCII.GetBytes(textBox_String.Text);
            byte[] response = new byte[256];
            int nError = ((Button)sender).Text == "Write CTT2 String"
                ? m_cAsiDataExchange.DoWriteCTT2String(m_nSlaveTag, para, out nStatus, ref response)
                : m_cAsiDataExchange.DoWriteStringParameter(m_nSlaveTag, para, out nStatus);
            byte[] data = new byte[248];
            CheckStringResponse(nStatus != 0 ? -1 : nError, ref data);
        }

        /// <summary>
        /// Returns the ADS error if there is one, otherwise the result code. For example, ADS error
        /// 1861 returns 1861, a result of 0x12 returns 0x12, and success returns 0.
        /// </summary>
        private int CheckStringResponse(int nError, ref byte[] data)
        {
            int nStatus = 0, nResult = 0;
            for (int i = 0; nError == 0 && i < 100; ++i)
            {
                nError = m_cAsiDataExchange.CheckStringCommandResponse(out nStatus, out nResult, ref data);
                if (nStatus == 0)
                    break;
                Thread.Sleep(10);
            }
            ShowResult(nError, nResult, "Done");
            return nError != 0 ? nError : nResult;
        }

        /// <summary>
        /// An ADS error takes priority over a result code, so a nonzero nResult is shown only when
        /// nError is 0.
        /// </summary>
        private void ShowResult(int nError, int nResult, string text)
        {
            if (nError != 0)
                label_Result.Text = "ADS error " + nError + " (busy or not reachable)";
            else if (nResult != 0)
                label_Result.Text = "Error 0x" + nResult.ToString("X");
            else
                label_Result.Text = text;
        }
    }
}
