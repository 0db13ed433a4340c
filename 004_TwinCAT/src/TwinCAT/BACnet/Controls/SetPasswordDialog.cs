using System;
using System.Windows.Forms;

using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// The password of a server's device (BACnetServerSettings), entered twice, and its character
    /// set. The caller fills the boxes with the stored password and stores them on OK.
    /// </summary>
    public partial class SetPasswordDialog : Form
    {
        public SetPasswordDialog()
        {
            InitializeComponent();

            foreach (StringEncodingTypes encoding in Enum.GetValues(typeof(StringEncodingTypes)))
            {
                encodingComboBox.Items.Add(encoding);
            }
            encodingComboBox.SelectedItem = StringEncodingTypes.ASCII_UTF8;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (passwordTextbox.Text != passwordConfirmTextbox.Text)
            {
                MessageBox.Show("The passwords do not match.", "Set Password");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
