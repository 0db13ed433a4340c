using System;
using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Options of the EtherCAT/K-Bus automapping (BACnetServerSettings.CreateAutoMapping): object
    /// identifiers, the variables linked per channel, the structured view, intrinsic reporting and
    /// the default resolution of analog objects. The caller names the dialog after the I/O bus
    /// (Name), which the caption shows.
    /// </summary>
    public partial class IoBusMappingDialog : Form
    {
        public IoBusMappingDialog()
        {
            InitializeComponent();
        }

        private void IoBusMappingDialog_Load(object sender, EventArgs e)
        {
            this.Text = this.Name;
        }

        /// <summary>
        /// With continuous numbering the start id and the module increment are not used.
        /// </summary>
        private void useNextIdSelectBox_CheckedChanged(object sender, EventArgs e)
        {
            startIdBox.Enabled = !useNextIdSelectBox.Checked;
            modIncBox.Enabled = !useNextIdSelectBox.Checked;
        }
    }
}
