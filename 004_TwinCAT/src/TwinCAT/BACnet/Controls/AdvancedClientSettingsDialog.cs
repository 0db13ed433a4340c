using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// The ReadPropertyMultiple limits of a client (TcIoRpmSettings in its TcIoBACnetRpmCfg
    /// parameter, which BACnetClientCyclicData reads and writes): properties per request and the
    /// number of requests.
    /// </summary>
    public partial class AdvancedClientSettingsDialog : Form
    {
        public AdvancedClientSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
