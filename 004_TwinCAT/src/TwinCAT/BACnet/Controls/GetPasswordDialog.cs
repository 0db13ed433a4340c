using System.Windows.Forms;

using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Asks for the password that a client's device requests for a restart, a communication
    /// control or a backup/restore (BACnetClientSettings).
    /// </summary>
    public partial class GetPasswordDialog : Form
    {
        public GetPasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The password entered, in the default character set.
        /// </summary>
        public BACnetCharacterString GetPassword()
        {
            return new BACnetCharacterString(passwordTextbox.Text);
        }
    }
}
