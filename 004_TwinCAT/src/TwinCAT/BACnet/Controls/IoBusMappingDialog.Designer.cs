namespace TwinCAT.BACnet.Controls
{
    partial class IoBusMappingDialog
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
            this.idGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkGroupBox = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.startIdBox = new System.Windows.Forms.NumericUpDown();
            this.modIncBox = new System.Windows.Forms.NumericUpDown();
            this.useNextIdSelectBox = new System.Windows.Forms.CheckBox();
            this.linkPresentValueBox = new System.Windows.Forms.CheckBox();
            this.linkStatusBox = new System.Windows.Forms.CheckBox();
            this.linkStatusOverrideSelectBox = new System.Windows.Forms.CheckBox();
            this.linkWcStateBox = new System.Windows.Forms.CheckBox();
            this.linkEcatStateBox = new System.Windows.Forms.CheckBox();
            this.linkCouplerStateBox = new System.Windows.Forms.CheckBox();
            this.createStructViewBox = new System.Windows.Forms.CheckBox();
            this.disableInstrinsicPropsCheckBox = new System.Windows.Forms.CheckBox();
            this.resolutionTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.idGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startIdBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modIncBox)).BeginInit();
            this.linkGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // idGroupBox
            // 
            this.idGroupBox.Controls.Add(this.label1);
            this.idGroupBox.Controls.Add(this.startIdBox);
            this.idGroupBox.Controls.Add(this.label2);
            this.idGroupBox.Controls.Add(this.modIncBox);
            this.idGroupBox.Controls.Add(this.useNextIdSelectBox);
            this.idGroupBox.Location = new System.Drawing.Point(8, 8);
            this.idGroupBox.Name = "idGroupBox";
            this.idGroupBox.Size = new System.Drawing.Size(376, 98);
            this.idGroupBox.TabIndex = 0;
            this.idGroupBox.TabStop = false;
            this.idGroupBox.Text = "Object identifiers";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "First instance:";
            // 
            // startIdBox
            // 
            this.startIdBox.Location = new System.Drawing.Point(150, 20);
            this.startIdBox.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.startIdBox.Name = "startIdBox";
            this.startIdBox.Size = new System.Drawing.Size(80, 20);
            this.startIdBox.TabIndex = 1;
            this.startIdBox.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Increment per module:";
            // 
            // modIncBox
            // 
            this.modIncBox.Location = new System.Drawing.Point(150, 46);
            this.modIncBox.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.modIncBox.Name = "modIncBox";
            this.modIncBox.Size = new System.Drawing.Size(80, 20);
            this.modIncBox.TabIndex = 3;
            this.modIncBox.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // useNextIdSelectBox
            // 
            this.useNextIdSelectBox.AutoSize = true;
            this.useNextIdSelectBox.Location = new System.Drawing.Point(12, 72);
            this.useNextIdSelectBox.Name = "useNextIdSelectBox";
            this.useNextIdSelectBox.Size = new System.Drawing.Size(300, 17);
            this.useNextIdSelectBox.TabIndex = 4;
            this.useNextIdSelectBox.Text = "Next free identifier per object type (continuous numbering)";
            this.useNextIdSelectBox.UseVisualStyleBackColor = true;
            this.useNextIdSelectBox.CheckedChanged += new System.EventHandler(this.useNextIdSelectBox_CheckedChanged);
            // 
            // linkGroupBox
            // 
            this.linkGroupBox.Controls.Add(this.linkPresentValueBox);
            this.linkGroupBox.Controls.Add(this.linkStatusBox);
            this.linkGroupBox.Controls.Add(this.linkStatusOverrideSelectBox);
            this.linkGroupBox.Controls.Add(this.linkWcStateBox);
            this.linkGroupBox.Controls.Add(this.linkEcatStateBox);
            this.linkGroupBox.Controls.Add(this.linkCouplerStateBox);
            this.linkGroupBox.Location = new System.Drawing.Point(8, 112);
            this.linkGroupBox.Name = "linkGroupBox";
            this.linkGroupBox.Size = new System.Drawing.Size(376, 160);
            this.linkGroupBox.TabIndex = 1;
            this.linkGroupBox.TabStop = false;
            this.linkGroupBox.Text = "Link";
            // 
            // linkPresentValueBox
            // 
            this.linkPresentValueBox.AutoSize = true;
            this.linkPresentValueBox.Checked = true;
            this.linkPresentValueBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkPresentValueBox.Location = new System.Drawing.Point(12, 20);
            this.linkPresentValueBox.Name = "linkPresentValueBox";
            this.linkPresentValueBox.Size = new System.Drawing.Size(300, 17);
            this.linkPresentValueBox.TabIndex = 0;
            this.linkPresentValueBox.Text = "Present value (channel data)";
            this.linkPresentValueBox.UseVisualStyleBackColor = true;
            // 
            // linkStatusBox
            // 
            this.linkStatusBox.AutoSize = true;
            this.linkStatusBox.Checked = true;
            this.linkStatusBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkStatusBox.Location = new System.Drawing.Point(12, 43);
            this.linkStatusBox.Name = "linkStatusBox";
            this.linkStatusBox.Size = new System.Drawing.Size(300, 17);
            this.linkStatusBox.TabIndex = 1;
            this.linkStatusBox.Text = "Channel status (range, error bits)";
            this.linkStatusBox.UseVisualStyleBackColor = true;
            // 
            // linkStatusOverrideSelectBox
            // 
            this.linkStatusOverrideSelectBox.AutoSize = true;
            this.linkStatusOverrideSelectBox.Checked = true;
            this.linkStatusOverrideSelectBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkStatusOverrideSelectBox.Location = new System.Drawing.Point(12, 66);
            this.linkStatusOverrideSelectBox.Name = "linkStatusOverrideSelectBox";
            this.linkStatusOverrideSelectBox.Size = new System.Drawing.Size(300, 17);
            this.linkStatusOverrideSelectBox.TabIndex = 2;
            this.linkStatusOverrideSelectBox.Text = "Channel override state of outputs";
            this.linkStatusOverrideSelectBox.UseVisualStyleBackColor = true;
            // 
            // linkWcStateBox
            // 
            this.linkWcStateBox.AutoSize = true;
            this.linkWcStateBox.Checked = true;
            this.linkWcStateBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkWcStateBox.Location = new System.Drawing.Point(12, 89);
            this.linkWcStateBox.Name = "linkWcStateBox";
            this.linkWcStateBox.Size = new System.Drawing.Size(300, 17);
            this.linkWcStateBox.TabIndex = 3;
            this.linkWcStateBox.Text = "Working counter state (WcState)";
            this.linkWcStateBox.UseVisualStyleBackColor = true;
            // 
            // linkEcatStateBox
            // 
            this.linkEcatStateBox.AutoSize = true;
            this.linkEcatStateBox.Checked = true;
            this.linkEcatStateBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkEcatStateBox.Location = new System.Drawing.Point(12, 112);
            this.linkEcatStateBox.Name = "linkEcatStateBox";
            this.linkEcatStateBox.Size = new System.Drawing.Size(300, 17);
            this.linkEcatStateBox.TabIndex = 4;
            this.linkEcatStateBox.Text = "EtherCAT state (State)";
            this.linkEcatStateBox.UseVisualStyleBackColor = true;
            // 
            // linkCouplerStateBox
            // 
            this.linkCouplerStateBox.AutoSize = true;
            this.linkCouplerStateBox.Checked = true;
            this.linkCouplerStateBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkCouplerStateBox.Location = new System.Drawing.Point(12, 135);
            this.linkCouplerStateBox.Name = "linkCouplerStateBox";
            this.linkCouplerStateBox.Size = new System.Drawing.Size(300, 17);
            this.linkCouplerStateBox.TabIndex = 5;
            this.linkCouplerStateBox.Text = "Coupler / box state";
            this.linkCouplerStateBox.UseVisualStyleBackColor = true;
            // 
            // createStructViewBox
            // 
            this.createStructViewBox.AutoSize = true;
            this.createStructViewBox.Checked = true;
            this.createStructViewBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.createStructViewBox.Location = new System.Drawing.Point(20, 282);
            this.createStructViewBox.Name = "createStructViewBox";
            this.createStructViewBox.Size = new System.Drawing.Size(300, 17);
            this.createStructViewBox.TabIndex = 2;
            this.createStructViewBox.Text = "Create a StructuredView object for the I/O bus";
            this.createStructViewBox.UseVisualStyleBackColor = true;
            // 
            // disableInstrinsicPropsCheckBox
            // 
            this.disableInstrinsicPropsCheckBox.AutoSize = true;
            this.disableInstrinsicPropsCheckBox.Location = new System.Drawing.Point(20, 305);
            this.disableInstrinsicPropsCheckBox.Name = "disableInstrinsicPropsCheckBox";
            this.disableInstrinsicPropsCheckBox.Size = new System.Drawing.Size(300, 17);
            this.disableInstrinsicPropsCheckBox.TabIndex = 3;
            this.disableInstrinsicPropsCheckBox.Text = "Disable intrinsic reporting (event enable) of the objects";
            this.disableInstrinsicPropsCheckBox.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 334);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Default resolution of analog objects:";
            // 
            // resolutionTextBox
            // 
            this.resolutionTextBox.Location = new System.Drawing.Point(220, 331);
            this.resolutionTextBox.Name = "resolutionTextBox";
            this.resolutionTextBox.Size = new System.Drawing.Size(80, 20);
            this.resolutionTextBox.TabIndex = 5;
            this.resolutionTextBox.Text = "1";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(228, 364);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(309, 364);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // IoBusMappingDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(392, 396);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.resolutionTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.disableInstrinsicPropsCheckBox);
            this.Controls.Add(this.createStructViewBox);
            this.Controls.Add(this.linkGroupBox);
            this.Controls.Add(this.idGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Mapping configuration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mapping configuration";
            this.Load += new System.EventHandler(this.IoBusMappingDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.startIdBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modIncBox)).EndInit();
            this.idGroupBox.ResumeLayout(false);
            this.idGroupBox.PerformLayout();
            this.linkGroupBox.ResumeLayout(false);
            this.linkGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox idGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox linkGroupBox;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.NumericUpDown startIdBox;
        public System.Windows.Forms.NumericUpDown modIncBox;
        public System.Windows.Forms.CheckBox useNextIdSelectBox;
        public System.Windows.Forms.CheckBox linkPresentValueBox;
        public System.Windows.Forms.CheckBox linkStatusBox;
        public System.Windows.Forms.CheckBox linkStatusOverrideSelectBox;
        public System.Windows.Forms.CheckBox linkWcStateBox;
        public System.Windows.Forms.CheckBox linkEcatStateBox;
        public System.Windows.Forms.CheckBox linkCouplerStateBox;
        public System.Windows.Forms.CheckBox createStructViewBox;
        public System.Windows.Forms.CheckBox disableInstrinsicPropsCheckBox;
        public System.Windows.Forms.TextBox resolutionTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
