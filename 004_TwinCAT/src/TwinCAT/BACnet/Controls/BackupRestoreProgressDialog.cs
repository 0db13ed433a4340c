using System;
using System.Windows.Forms;

using TwinCAT.BACnet.Ads;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Progress of the backup or restore of a client's device (AsyncBackupRestoreOperation, shown
    /// modeless by BACnetClientSettings). Cancel stops the operation; once it has ended the button
    /// only closes the dialog.
    /// </summary>
    public partial class BackupRestoreProgressDialog : Form
    {
        private AsyncBackupRestoreOperation m_backupRestoreOp;

        public BackupRestoreProgressDialog()
        {
            InitializeComponent();
        }

        public void SetAsyncOperation(AsyncBackupRestoreOperation backupRestoreOp)
        {
            m_backupRestoreOp = backupRestoreOp;
            m_backupRestoreOp.StatusChanged += new StatusUpdate(m_backupRestoreOp_StatusChanged);
        }

        /// <summary>
        /// Raised on the operation's threads, for the operation and for each of its files.
        /// </summary>
        void m_backupRestoreOp_StatusChanged(AsynchronousOperation asyncOp)
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(UpdateProgress));
            }
            catch (Exception)
            {
                // no window yet (Load shows the state then) or closed already
            }
        }

        private void UpdateProgress()
        {
            try
            {
                progressBar1.Value = m_backupRestoreOp.GetProgress();
                if (m_backupRestoreOp.IsDone())
                {
                    if (m_backupRestoreOp.Status == AsynchronousOperation.AsyncStatus.CompleteCancel)
                        progressGroupBox.Text = "Cancelled";
                    else if (m_backupRestoreOp.IsError())
                        progressGroupBox.Text = "Error during backup/restore";
                    else
                        progressGroupBox.Text = "Success";
                    cancelButton.Text = "Ok";
                }
                else if (m_backupRestoreOp.IsStarted())
                {
                    // In sequential mode the file being transferred, otherwise all files at once.
                    AsyncFileOperation fileOp = m_backupRestoreOp.GetBackupFileStatusParallelMode();
                    if (fileOp != null)
                        progressGroupBox.Text = "Transferring file " + fileOp.GetFileName();
                    else
                        progressGroupBox.Text = "Transferring " + m_backupRestoreOp.GetBackupFileStatus().Count.ToString() + " files";
                }
            }
            catch (Exception)
            {
                // the operation has no file list yet
            }
        }

        private void BackupRestoreProgressDialog_Load(object sender, EventArgs e)
        {
            if (m_backupRestoreOp != null)
            {
                UpdateProgress();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (m_backupRestoreOp != null && !m_backupRestoreOp.IsDone())
            {
                m_backupRestoreOp.Stop();
            }
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
