using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Progress of the EtherCAT/K-Bus and PLC automapping of BACnetServerSettings, which runs on a
    /// worker thread and updates label and progressBar1 through Invoke. Cancel sets DialogResult
    /// to Abort, which the worker polls; the worker then closes the dialog.
    /// </summary>
    public partial class AutomappingProgressDialog : Form
    {
        public AutomappingProgressDialog()
        {
            InitializeComponent();
        }
    }
}
