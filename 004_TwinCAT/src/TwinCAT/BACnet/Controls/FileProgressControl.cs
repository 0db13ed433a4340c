/*
 * Shows the progress of an asynchronous file operation in a progress bar and a group box caption.
 * SetAsyncOperation attaches a status handler and records the start time; on each status change
 * the handler reads the bytes transferred and posts UI updates through BeginInvoke. When the
 * operation is done the caption becomes a success or error message.
 */
using System;
using System.Windows.Forms;


using TwinCAT.BACnet.Ads;


namespace TwinCAT.BACnet.Controls
{
    public partial class FileProgressControl : UserControl
    {
        private AsyncFileOperation m_fileOp = null;
        /// <summary>
        /// Environment.TickCount in milliseconds at attach time; the basis for the transfer rate.
        /// </summary>
        private int m_startTick;

        public FileProgressControl()
        {
            InitializeComponent();
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Passing the operation that is already set does nothing, so the handler is not attached
        /// twice and the start time is not reset.
        /// </summary>
        public void SetAsyncOperation( AsyncFileOperation fileOp)
        {
            if (m_fileOp != fileOp)
            {
                m_fileOp = fileOp;
                m_startTick = Environment.TickCount;
                m_fileOp.StatusChanged += new StatusUpdate(m_fileOp_StatusChanged);
            }
        }

        /// <summary>
        /// Every UI change is queued with BeginInvoke. Any exception, such as BeginInvoke failing
        /// before the control's handle exists, is swallowed.
        /// </summary>
        void m_fileOp_StatusChanged(AsynchronousOperation asyncOp)
        {
            try
            {
                MethodInvoker updateProgressBar = new MethodInvoker(
                    () => {
                        progressBar1.Value = (int)m_fileOp.GetProgress();
                    });
                    
                this.BeginInvoke(updateProgressBar);

                // Forced to at least 1 so the rate division below cannot divide by zero.
                int elapsedTicks = Environment.TickCount - m_startTick;

                if (elapsedTicks == 0)
                    elapsedTicks = 1;

                // Bytes per millisecond equals thousands of bytes per second; for example 500000
                // bytes after 1000 ms gives 500.
                float kBytesPerSecond = m_fileOp.nBytesTransferred / elapsedTicks;

                string fileTransferProgressText = m_fileOp.nBytesTransferred / 1024 +
                        "/" + m_fileOp.nBytesToTransfer / 1024  + " kBytes ( " +
                        kBytesPerSecond + " kBytes/s)";

                if (asyncOp.IsDone())
                {
                    if (asyncOp.IsError())
                    {
                        // error
                        MethodInvoker setText = new MethodInvoker(
                            () =>
                            {
                                groupBox1.Text = "Error during file transfer";
                            });

                        this.BeginInvoke(setText);
                    }
                    else
                    {
                        // success
                        MethodInvoker setText = new MethodInvoker(
                            () =>
                            {
                                groupBox1.Text = "Success";
                            });

                        this.BeginInvoke(setText);
                    }
                }
                else
                {
                    // transfer running
                    this.BeginInvoke(new MethodInvoker(
                        () =>
                        {
                            groupBox1.Text = fileTransferProgressText;
                        }));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
