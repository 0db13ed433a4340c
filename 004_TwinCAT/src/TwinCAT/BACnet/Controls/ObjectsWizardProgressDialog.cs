/*
 * Shows a small tool window that tracks a ProcessDataWizardOperation. SetAsyncOperation stores the
 * operation and subscribes to its StatusChanged event. Each notification is passed to the UI
 * thread with BeginInvoke, which updates the group box caption and the progress bar, or closes the
 * dialog once the operation reports done. OnLoad repeats the done check, so an operation that
 * finished before the window existed still closes it. Cancel stops the operation and closes with
 * DialogResult.Cancel.
 */
namespace TwinCAT.BACnet.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TwinCAT.BACnet.Ads;
    using TwinCAT.BACnet.Extension;

    public class ObjectsWizardProgressDialog : Form
    {
        private ProcessDataWizardOperation m_pdWizOp;
        private IContainer components;
        private GroupBox progressGroupBox;
        private ProgressBar progressBar1;
        private Button cancelButton;

        public ObjectsWizardProgressDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be called before the form loads, because OnLoad and the Cancel handler read
        /// m_pdWizOp without a null check.
        /// </summary>
        public void SetAsyncOperation(ProcessDataWizardOperation pdWizOp)
        {
            this.m_pdWizOp = pdWizOp;
            this.m_pdWizOp.StatusChanged += new StatusUpdate(this.m_pdWizOp_StatusChanged);
        }

        /// <summary>
        /// Raised by the operation, possibly off the UI thread, so controls are only touched inside
        /// BeginInvoke; any exception thrown here, such as from a missing handle, is swallowed.
        /// </summary>
        private void m_pdWizOp_StatusChanged(AsynchronousOperation asyncOp)
        {
            try
            {
                if (asyncOp.IsDone() == true)
                {
                    try
                    {
                        // BeginInvoke throws when the window handle does not exist yet; OnLoad then
                        // closes the dialog.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.Close();
                        }));
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.SetProgressText(this.m_pdWizOp.GetStatusText());
                    }));
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        // The bar keeps its default range of 0 to 100, and the cast drops any
                        // fraction, so a progress of 42.7 shows as 42.
                        this.progressBar1.Value = (int)this.m_pdWizOp.GetProgress();
                    }));
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.m_pdWizOp.IsDone() == true)
            {
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.m_pdWizOp.Stop();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public void SetProgressText(string txt)
        {
            this.progressGroupBox.Text = txt;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressGroupBox = new GroupBox();
            this.progressBar1 = new ProgressBar();
            this.cancelButton = new Button();
            this.progressGroupBox.SuspendLayout();
            this.SuspendLayout();
            this.progressGroupBox.Controls.Add(this.progressBar1);
            this.progressGroupBox.Location = new System.Drawing.Point(7, 1);
            this.progressGroupBox.Name = "progressGroupBox";
            this.progressGroupBox.Size = new System.Drawing.Size(0x174, 0x29);
            this.progressGroupBox.TabIndex = 0;
            this.progressGroupBox.TabStop = false;
            this.progressGroupBox.Text = "Initializing ...";
            this.progressBar1.Location = new System.Drawing.Point(6, 14);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(360, 0x13);
            this.progressBar1.TabIndex = 0;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(390, 12);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(0x4b, 0x17);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            base.ClientSize = new System.Drawing.Size(0x1dd, 0x2f);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.progressGroupBox);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "ObjectsWizardProgressDialog";
            this.Text = "Wizard - Progress";
            this.progressGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
