using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Progress of the removal of a PLC automapping (BACnetServerSettings.RemovePlcMapping), which
    /// runs on a worker thread and updates label and progressBar1 through Invoke. Cancel sets
    /// DialogResult to Abort, which the worker polls; the worker then closes the dialog. It is the
    /// automapping's progress dialog with its own texts.
    /// </summary>
    public class UnMapProgressDialog : AutomappingProgressDialog
    {
        public UnMapProgressDialog()
        {
            label.Text = "Preparing ...";
            Text = "Remove Automapping";
        }
    }
}
