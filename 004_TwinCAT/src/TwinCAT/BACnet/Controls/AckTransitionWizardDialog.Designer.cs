namespace TwinCAT.BACnet.Controls
{
    partial class AckTransitionWizardDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toOffNormalBox = new System.Windows.Forms.CheckBox();
            this.toFaultBox = new System.Windows.Forms.CheckBox();
            this.toNormalBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ackSourceTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // toOffNormalBox
            // 
            this.toOffNormalBox.Enabled = false;
            this.toOffNormalBox.Location = new System.Drawing.Point(15, 12);
            this.toOffNormalBox.Name = "toOffNormalBox";
            this.toOffNormalBox.Size = new System.Drawing.Size(300, 20);
            this.toOffNormalBox.TabIndex = 0;
            this.toOffNormalBox.Text = "To OffNormal";
            this.toOffNormalBox.UseVisualStyleBackColor = true;
            // 
            // toFaultBox
            // 
            this.toFaultBox.Enabled = false;
            this.toFaultBox.Location = new System.Drawing.Point(15, 36);
            this.toFaultBox.Name = "toFaultBox";
            this.toFaultBox.Size = new System.Drawing.Size(300, 20);
            this.toFaultBox.TabIndex = 1;
            this.toFaultBox.Text = "To Fault";
            this.toFaultBox.UseVisualStyleBackColor = true;
            // 
            // toNormalBox
            // 
            this.toNormalBox.Enabled = false;
            this.toNormalBox.Location = new System.Drawing.Point(15, 60);
            this.toNormalBox.Name = "toNormalBox";
            this.toNormalBox.Size = new System.Drawing.Size(300, 20);
            this.toNormalBox.TabIndex = 2;
            this.toNormalBox.Text = "To Normal";
            this.toNormalBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Acknowledgment source";
            // 
            // ackSourceTextBox
            // 
            this.ackSourceTextBox.Location = new System.Drawing.Point(15, 110);
            this.ackSourceTextBox.MaxLength = 255;
            this.ackSourceTextBox.Name = "ackSourceTextBox";
            this.ackSourceTextBox.Size = new System.Drawing.Size(300, 20);
            this.ackSourceTextBox.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(15, 142);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "Acknowledge";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(240, 142);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // AckTransitionWizardDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(330, 177);
            this.Controls.Add(this.toOffNormalBox);
            this.Controls.Add(this.toFaultBox);
            this.Controls.Add(this.toNormalBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ackSourceTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AckTransitionWizardDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Acknowledge Transitions";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox toOffNormalBox;
        private System.Windows.Forms.CheckBox toFaultBox;
        private System.Windows.Forms.CheckBox toNormalBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ackSourceTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
