namespace TwinCAT.BACnet.Controls
{
    partial class AdvancedClientSettingsDialog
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
            this.propPerRpmBox = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.maxRequestsBox = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.propPerRpmBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRequestsBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Properties per RPM request:";
            // 
            // propPerRpmBox
            // 
            this.propPerRpmBox.Location = new System.Drawing.Point(180, 12);
            this.propPerRpmBox.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.propPerRpmBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.propPerRpmBox.Name = "propPerRpmBox";
            this.propPerRpmBox.Size = new System.Drawing.Size(90, 20);
            this.propPerRpmBox.TabIndex = 1;
            this.propPerRpmBox.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Max. number of requests:";
            // 
            // maxRequestsBox
            // 
            this.maxRequestsBox.Location = new System.Drawing.Point(180, 38);
            this.maxRequestsBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.maxRequestsBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxRequestsBox.Name = "maxRequestsBox";
            this.maxRequestsBox.Size = new System.Drawing.Size(90, 20);
            this.maxRequestsBox.TabIndex = 3;
            this.maxRequestsBox.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(114, 72);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(195, 72);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // AdvancedClientSettingsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(282, 105);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.maxRequestsBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.propPerRpmBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AdvancedClientSettingsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ReadPropertyMultiple Settings";
            ((System.ComponentModel.ISupportInitialize)(this.propPerRpmBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRequestsBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.NumericUpDown propPerRpmBox;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.NumericUpDown maxRequestsBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
