namespace TwinCAT.BACnet.Controls
{
    partial class FilterFaultdeadbandSettingsDialog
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
            this.label1 = new System.Windows.Forms.Label();
            this.filterCyclesBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.faultdeadbandBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pt1DampFactorTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Average filter cycles:";
            // 
            // filterCyclesBox
            // 
            this.filterCyclesBox.Location = new System.Drawing.Point(150, 12);
            this.filterCyclesBox.Name = "filterCyclesBox";
            this.filterCyclesBox.Size = new System.Drawing.Size(90, 20);
            this.filterCyclesBox.TabIndex = 1;
            this.filterCyclesBox.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Fault deadband:";
            // 
            // faultdeadbandBox
            // 
            this.faultdeadbandBox.Location = new System.Drawing.Point(150, 38);
            this.faultdeadbandBox.Name = "faultdeadbandBox";
            this.faultdeadbandBox.Size = new System.Drawing.Size(90, 20);
            this.faultdeadbandBox.TabIndex = 3;
            this.faultdeadbandBox.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "PT1 damping factor:";
            // 
            // pt1DampFactorTextBox
            // 
            this.pt1DampFactorTextBox.Location = new System.Drawing.Point(150, 64);
            this.pt1DampFactorTextBox.Name = "pt1DampFactorTextBox";
            this.pt1DampFactorTextBox.Size = new System.Drawing.Size(90, 20);
            this.pt1DampFactorTextBox.TabIndex = 5;
            this.pt1DampFactorTextBox.Text = "0";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(84, 98);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(165, 98);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // FilterFaultdeadbandSettingsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(252, 131);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.pt1DampFactorTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.faultdeadbandBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.filterCyclesBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FilterFaultdeadbandSettingsDialog";
            this.Text = "Analog Input Filter / Fault Deadband";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox filterCyclesBox;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox faultdeadbandBox;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox pt1DampFactorTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
