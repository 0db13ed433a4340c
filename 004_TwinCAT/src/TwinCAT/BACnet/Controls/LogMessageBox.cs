using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// A message box for long texts, such as the summary of a PLC automapping: the text scrolls
    /// and can be copied.
    /// </summary>
    public partial class LogMessageBox : Form
    {
        public LogMessageBox(string text, string caption)
        {
            InitializeComponent();

            this.Text = caption;
            // The log ends its lines with "\n" alone; a text box breaks lines at "\r\n".
            logTextBox.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            logTextBox.Select(0, 0);
        }
    }
}
