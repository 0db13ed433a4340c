using System;
using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Lists the objects of a device (the caller adds BACnetObjectIdentifier items to objListBox);
    /// on OK the caller takes the selected object into its create/delete fields.
    /// </summary>
    public partial class ViewClientObjectsDialog : Form
    {
        public ViewClientObjectsDialog()
        {
            InitializeComponent();
        }

        private void objListBox_DoubleClick(object sender, EventArgs e)
        {
            if (objListBox.SelectedItem != null)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}
