namespace TwinCAT.BACnet.Controls
{
    partial class PersistentDataManagementDialog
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
            this.filesGroupBox = new System.Windows.Forms.GroupBox();
            this.fileStateLabel = new System.Windows.Forms.Label();
            this.deleteButton = new System.Windows.Forms.Button();
            this.transferGroupBox = new System.Windows.Forms.GroupBox();
            this.pvAsRelinqCheckBox = new System.Windows.Forms.CheckBox();
            this.allPropsCheckBox = new System.Windows.Forms.CheckBox();
            this.changedOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this.transferButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.filesGroupBox.SuspendLayout();
            this.transferGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // filesGroupBox
            // 
            this.filesGroupBox.Controls.Add(this.fileStateLabel);
            this.filesGroupBox.Controls.Add(this.deleteButton);
            this.filesGroupBox.Location = new System.Drawing.Point(8, 4);
            this.filesGroupBox.Name = "filesGroupBox";
            this.filesGroupBox.Size = new System.Drawing.Size(376, 74);
            this.filesGroupBox.TabIndex = 0;
            this.filesGroupBox.TabStop = false;
            this.filesGroupBox.Text = "Online data files";
            // 
            // fileStateLabel
            // 
            this.fileStateLabel.Location = new System.Drawing.Point(8, 18);
            this.fileStateLabel.Name = "fileStateLabel";
            this.fileStateLabel.Size = new System.Drawing.Size(360, 20);
            this.fileStateLabel.TabIndex = 0;
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(268, 42);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(100, 23);
            this.deleteButton.TabIndex = 1;
            this.deleteButton.Text = "Delete Files";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // transferGroupBox
            // 
            this.transferGroupBox.Controls.Add(this.pvAsRelinqCheckBox);
            this.transferGroupBox.Controls.Add(this.allPropsCheckBox);
            this.transferGroupBox.Controls.Add(this.changedOnlyCheckBox);
            this.transferGroupBox.Controls.Add(this.transferButton);
            this.transferGroupBox.Location = new System.Drawing.Point(8, 84);
            this.transferGroupBox.Name = "transferGroupBox";
            this.transferGroupBox.Size = new System.Drawing.Size(376, 120);
            this.transferGroupBox.TabIndex = 1;
            this.transferGroupBox.TabStop = false;
            this.transferGroupBox.Text = "Online data to configuration";
            // 
            // pvAsRelinqCheckBox
            // 
            this.pvAsRelinqCheckBox.AutoSize = true;
            this.pvAsRelinqCheckBox.Location = new System.Drawing.Point(8, 20);
            this.pvAsRelinqCheckBox.Name = "pvAsRelinqCheckBox";
            this.pvAsRelinqCheckBox.Size = new System.Drawing.Size(260, 17);
            this.pvAsRelinqCheckBox.TabIndex = 0;
            this.pvAsRelinqCheckBox.Text = "Store the present value as relinquish default";
            this.pvAsRelinqCheckBox.UseVisualStyleBackColor = true;
            // 
            // allPropsCheckBox
            // 
            this.allPropsCheckBox.AutoSize = true;
            this.allPropsCheckBox.Location = new System.Drawing.Point(8, 43);
            this.allPropsCheckBox.Name = "allPropsCheckBox";
            this.allPropsCheckBox.Size = new System.Drawing.Size(300, 17);
            this.allPropsCheckBox.TabIndex = 1;
            this.allPropsCheckBox.Text = "Also properties that are not in the configuration yet";
            this.allPropsCheckBox.UseVisualStyleBackColor = true;
            // 
            // changedOnlyCheckBox
            // 
            this.changedOnlyCheckBox.AutoSize = true;
            this.changedOnlyCheckBox.Checked = true;
            this.changedOnlyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.changedOnlyCheckBox.Location = new System.Drawing.Point(8, 66);
            this.changedOnlyCheckBox.Name = "changedOnlyCheckBox";
            this.changedOnlyCheckBox.Size = new System.Drawing.Size(200, 17);
            this.changedOnlyCheckBox.TabIndex = 2;
            this.changedOnlyCheckBox.Text = "Changed properties only";
            this.changedOnlyCheckBox.UseVisualStyleBackColor = true;
            // 
            // transferButton
            // 
            this.transferButton.Location = new System.Drawing.Point(268, 89);
            this.transferButton.Name = "transferButton";
            this.transferButton.Size = new System.Drawing.Size(100, 23);
            this.transferButton.TabIndex = 3;
            this.transferButton.Text = "Transfer";
            this.transferButton.UseVisualStyleBackColor = true;
            this.transferButton.Click += new System.EventHandler(this.transferButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(309, 212);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // PersistentDataManagementDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(392, 243);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.transferGroupBox);
            this.Controls.Add(this.filesGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PersistentDataManagementDialog";
            this.Text = "Online Data";
            this.Load += new System.EventHandler(this.PersistentDataManagementDialog_Load);
            this.filesGroupBox.ResumeLayout(false);
            this.transferGroupBox.ResumeLayout(false);
            this.transferGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox filesGroupBox;
        private System.Windows.Forms.Label fileStateLabel;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.GroupBox transferGroupBox;
        private System.Windows.Forms.CheckBox pvAsRelinqCheckBox;
        private System.Windows.Forms.CheckBox allPropsCheckBox;
        private System.Windows.Forms.CheckBox changedOnlyCheckBox;
        private System.Windows.Forms.Button transferButton;
        private System.Windows.Forms.Button closeButton;
    }
}
