using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Initial property values of an object that is created on a client's device: the caller puts
    /// objProp in offline mode on the tree item of the new object, so the values entered are
    /// stored in that item.
    /// </summary>
    public partial class CreateObjInitDlg : Form
    {
        public CreateObjInitDlg()
        {
            InitializeComponent();
        }
    }
}
