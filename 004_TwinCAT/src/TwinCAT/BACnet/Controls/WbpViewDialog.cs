using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Shows the text of a persistent online data file (.wbp) as WbpReader prints it.
    /// </summary>
    public partial class WbpViewDialog : Form
    {
        public WbpViewDialog()
        {
            InitializeComponent();
        }

        public void SetText(string[] lines)
        {
            textBox.Lines = lines;
        }
    }
}
