/*
 * Manages the persisted online data of one server on the target. On load, and again after each
 * delete, it asks whether the files exist and enables Delete only when they do. Transfer writes
 * the online property values into the configuration, using three checkbox options, and reports how
 * many properties were written. Each call to the target is wrapped so that a failure shows its
 * message instead of escaping the event handler. All calls use the system manager and server item
 * given to the constructor.
 */
using System;
using System.Windows.Forms;

using TCatSysManagerLib;
using TwinCAT.BACnet.Extension;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// The persisted online data of a server (the BACnetOnline_ files on the target): shows whether
    /// they exist, deletes them, and copies the online property values into the configuration
    /// (BACnetServerConfiguration.OnlineDataTransfer).
    /// </summary>
    public partial class PersistentDataManagementDialog : Form
    {
        private ITcSysManager2 m_ipSysMan;
        private ITcSmTreeItem m_ipServer;

        public PersistentDataManagementDialog(ITcSysManager2 ipSysMan, ITcSmTreeItem ipServer)
        {
            InitializeComponent();

            m_ipSysMan = ipSysMan;
            m_ipServer = ipServer;
            this.Text = "Online Data - " + ipServer.Name;
        }

        /// <summary>
        /// Both Load and the delete path use this. On any exception, such as an unreachable target,
        /// Delete is disabled, so it can't be pressed without a known file state.
        /// </summary>
        private void UpdateFileState()
        {
            try
            {
                bool exists = BACnetServerConfiguration.ExistsWbpFiles(m_ipSysMan, m_ipServer);
                fileStateLabel.Text = exists ? "Online data files exist on the target." : "No online data files on the target.";
                deleteButton.Enabled = exists;
            }
            catch (Exception ex)
            {
                fileStateLabel.Text = "Target not reachable: " + ex.Message;
                deleteButton.Enabled = false;
            }
        }

        private void PersistentDataManagementDialog_Load(object sender, EventArgs e)
        {
            UpdateFileState();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Delete the online data files of this server on the target?", "Online Data", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    BACnetServerConfiguration.DeleteWbpFiles(m_ipSysMan, m_ipServer);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Deleting the online data files failed: " + ex.Message);
                }
                // This runs even after a failed delete, so the label shows what is actually on the
                // target.
                UpdateFileState();
            }
        }

        private void transferButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The three checkbox states are passed by position, so their order must follow the
                // method's parameters.
                uint updated = BACnetServerConfiguration.OnlineDataTransfer(m_ipSysMan, m_ipServer, pvAsRelinqCheckBox.Checked, allPropsCheckBox.Checked, changedOnlyCheckBox.Checked);
                Cursor = Cursors.Default;
                MessageBox.Show(updated.ToString() + " properties written to the configuration.", "Online Data");
            }
            catch (Exception ex)
            {
                // The cursor is reset here as well, because the exception skips the reset after
                // the transfer.
                Cursor = Cursors.Default;
                MessageBox.Show("Transfer of the online data failed: " + ex.Message);
            }
        }

        /// <summary>
        /// The dialog is shown modeless, where a DialogResult does not close it.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
