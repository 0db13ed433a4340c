/*
 * Hosts a FileProgressControl in a fixed dialog titled with the file name, and relabels its button
 * "Ok" once the operation reports it is done.
 */
using System;
using System.Windows.Forms;

using TwinCAT.BACnet.Ads;

namespace TwinCAT.BACnet.Controls
{
    public partial class FileTransferProgressDialog : Form
    {
        private AsyncFileOperation m_fileOp;

        public FileTransferProgressDialog()
        {
            InitializeComponent();
        }

        public void SetAsyncOperation(AsyncFileOperation fileOp)
        {
            m_fileOp = fileOp;
            this.Text = "Transferring file " + m_fileOp.GetFileName();

            m_fileOp.StatusChanged += new StatusUpdate(m_fileOp_StatusChanged);

            fileProgress.SetAsyncOperation(fileOp);
        }

        /// <summary>
        /// Any exception from BeginInvoke is swallowed so the status event is not disrupted.
        /// </summary>
        void m_fileOp_StatusChanged(AsynchronousOperation asyncOp)
        {
            if (asyncOp.IsDone())
            {
                try
                {
                    MethodInvoker enableOk = new MethodInvoker(
                        () =>
                        {
                            button1.Text = "Ok";
                        });
                    this.BeginInvoke(enableOk);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Whatever its label, the button returns DialogResult.Cancel and calls Stop;
        /// SetAsyncOperation must have run first, because this handler uses m_fileOp.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_fileOp.Stop();
            this.Close();
        }
    }
}
