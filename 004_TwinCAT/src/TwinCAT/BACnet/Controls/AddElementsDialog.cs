using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Asks how many elements to append to a list or array property.
    /// </summary>
    public partial class AddElementsDialog : Form
    {
        public AddElementsDialog()
        {
            InitializeComponent();
        }

        public int GetSeletectNrOfElements()
        {
            return (int)nrOfElementsBox.Value;
        }
    }
}
