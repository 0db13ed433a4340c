using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Asks for the acknowledgment source sent with the acknowledgement of an event notification.
    /// </summary>
    public partial class EventNotificationAckMsgDialog : Form
    {
        public EventNotificationAckMsgDialog()
        {
            InitializeComponent();
        }
    }
}
