namespace TwinCAT.BACnet.Controls
{
    partial class SysManSettingsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.genstrucviewInfoCheckbox = new System.Windows.Forms.CheckBox();
            this.optimizeClientsCheckbox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.switchToR9Box = new System.Windows.Forms.Button();
            this.fixedClientsCheckbox = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.automappingObjIdStartCheckbox = new System.Windows.Forms.CheckBox();
            this.automappingStartId = new System.Windows.Forms.TextBox();
            this.optimizeClientMode = new System.Windows.Forms.CheckBox();
            this.expertModeCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.shortmode = new System.Windows.Forms.RadioButton();
            this.puremode = new System.Windows.Forms.RadioButton();
            this.shortidmode = new System.Windows.Forms.RadioButton();
            this.fulltypeMode = new System.Windows.Forms.RadioButton();
            this.switchToMsTpButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // genstrucviewInfoCheckbox
            // 
            this.genstrucviewInfoCheckbox.AutoSize = true;
            this.genstrucviewInfoCheckbox.Location = new System.Drawing.Point(12, 12);
            this.genstrucviewInfoCheckbox.Name = "genstrucviewInfoCheckbox";
            this.genstrucviewInfoCheckbox.Size = new System.Drawing.Size(310, 17);
            this.genstrucviewInfoCheckbox.TabIndex = 0;
            this.genstrucviewInfoCheckbox.Text = "Generate StructuredView information on activation (Rev. 12)";
            this.genstrucviewInfoCheckbox.UseVisualStyleBackColor = true;
            // 
            // optimizeClientsCheckbox
            // 
            this.optimizeClientsCheckbox.AutoSize = true;
            this.optimizeClientsCheckbox.Location = new System.Drawing.Point(12, 58);
            this.optimizeClientsCheckbox.Name = "optimizeClientsCheckbox";
            this.optimizeClientsCheckbox.Size = new System.Drawing.Size(281, 17);
            this.optimizeClientsCheckbox.TabIndex = 1;
            this.optimizeClientsCheckbox.Text = "Optimize client interaction on activation (cycle modulo)";
            this.optimizeClientsCheckbox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(327, 285);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Save";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(243, 285);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // switchToR9Box
            // 
            this.switchToR9Box.AutoSize = true;
            this.switchToR9Box.Location = new System.Drawing.Point(8, 285);
            this.switchToR9Box.Name = "switchToR9Box";
            this.switchToR9Box.Size = new System.Drawing.Size(111, 23);
            this.switchToR9Box.TabIndex = 4;
            this.switchToR9Box.Text = "Switch to Rev. 12";
            this.switchToR9Box.UseVisualStyleBackColor = true;
            this.switchToR9Box.MouseClick += new System.Windows.Forms.MouseEventHandler(this.switchToR9Box_MouseClick);
            // 
            // fixedClientsCheckbox
            // 
            this.fixedClientsCheckbox.AutoSize = true;
            this.fixedClientsCheckbox.Location = new System.Drawing.Point(12, 105);
            this.fixedClientsCheckbox.Name = "fixedClientsCheckbox";
            this.fixedClientsCheckbox.Size = new System.Drawing.Size(385, 17);
            this.fixedClientsCheckbox.TabIndex = 5;
            this.fixedClientsCheckbox.Text = "Fixed client structure (no delete, add, structure adjustment of remote objects)";
            this.fixedClientsCheckbox.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            // 
            // automappingObjIdStartCheckbox
            // 
            this.automappingObjIdStartCheckbox.AutoSize = true;
            this.automappingObjIdStartCheckbox.Location = new System.Drawing.Point(12, 129);
            this.automappingObjIdStartCheckbox.Name = "automappingObjIdStartCheckbox";
            this.automappingObjIdStartCheckbox.Size = new System.Drawing.Size(261, 17);
            this.automappingObjIdStartCheckbox.TabIndex = 6;
            this.automappingObjIdStartCheckbox.Text = "Plc Automapping remap new object identifier start:";
            this.automappingObjIdStartCheckbox.UseVisualStyleBackColor = true;
            // 
            // automappingStartId
            // 
            this.automappingStartId.Location = new System.Drawing.Point(272, 129);
            this.automappingStartId.Name = "automappingStartId";
            this.automappingStartId.Size = new System.Drawing.Size(75, 20);
            this.automappingStartId.TabIndex = 7;
            this.automappingStartId.Text = "0";
            // 
            // optimizeClientMode
            // 
            this.optimizeClientMode.AutoSize = true;
            this.optimizeClientMode.Location = new System.Drawing.Point(12, 81);
            this.optimizeClientMode.Name = "optimizeClientMode";
            this.optimizeClientMode.Size = new System.Drawing.Size(322, 17);
            this.optimizeClientMode.TabIndex = 8;
            this.optimizeClientMode.Text = "Optimize client interaction transfer mode (COV, COV-P, RPM-C)";
            this.optimizeClientMode.UseVisualStyleBackColor = true;
            // 
            // expertModeCheckBox
            // 
            this.expertModeCheckBox.AutoSize = true;
            this.expertModeCheckBox.Location = new System.Drawing.Point(12, 35);
            this.expertModeCheckBox.Name = "expertModeCheckBox";
            this.expertModeCheckBox.Size = new System.Drawing.Size(305, 17);
            this.expertModeCheckBox.TabIndex = 9;
            this.expertModeCheckBox.Text = "Automatic task mode and advanced parameter optimization";
            this.expertModeCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.shortmode);
            this.groupBox1.Controls.Add(this.puremode);
            this.groupBox1.Controls.Add(this.shortidmode);
            this.groupBox1.Controls.Add(this.fulltypeMode);
            this.groupBox1.Location = new System.Drawing.Point(7, 155);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(394, 116);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "TreeItem Naming Mode";
            // 
            // shortmode
            // 
            this.shortmode.AutoSize = true;
            this.shortmode.Location = new System.Drawing.Point(7, 43);
            this.shortmode.Name = "shortmode";
            this.shortmode.Size = new System.Drawing.Size(160, 17);
            this.shortmode.TabIndex = 3;
            this.shortmode.TabStop = true;
            this.shortmode.Text = "Short type name - BV_1 (BV)";
            this.shortmode.UseVisualStyleBackColor = true;
            this.shortmode.Click += new System.EventHandler(this.shortmode_Click);
            // 
            // puremode
            // 
            this.puremode.AutoSize = true;
            this.puremode.Location = new System.Drawing.Point(7, 89);
            this.puremode.Name = "puremode";
            this.puremode.Size = new System.Drawing.Size(149, 17);
            this.puremode.TabIndex = 2;
            this.puremode.TabStop = true;
            this.puremode.Text = "Without type name - BV_1";
            this.puremode.UseVisualStyleBackColor = true;
            this.puremode.Click += new System.EventHandler(this.puremode_Click);
            // 
            // shortidmode
            // 
            this.shortidmode.AutoSize = true;
            this.shortidmode.Location = new System.Drawing.Point(7, 66);
            this.shortidmode.Name = "shortidmode";
            this.shortidmode.Size = new System.Drawing.Size(204, 17);
            this.shortidmode.TabIndex = 1;
            this.shortidmode.TabStop = true;
            this.shortidmode.Text = "Short type name and ID - BV_1 (BV:1)";
            this.shortidmode.UseVisualStyleBackColor = true;
            this.shortidmode.Click += new System.EventHandler(this.shortidmode_Click);
            // 
            // fulltypeMode
            // 
            this.fulltypeMode.AutoSize = true;
            this.fulltypeMode.Location = new System.Drawing.Point(7, 20);
            this.fulltypeMode.Name = "fulltypeMode";
            this.fulltypeMode.Size = new System.Drawing.Size(235, 17);
            this.fulltypeMode.TabIndex = 0;
            this.fulltypeMode.TabStop = true;
            this.fulltypeMode.Text = "Full type name - BV_1 (BACnet Binary Value)";
            this.fulltypeMode.UseVisualStyleBackColor = true;
            this.fulltypeMode.Click += new System.EventHandler(this.fulltypeMode_Click);
            // 
            // switchToMsTpButton
            // 
            this.switchToMsTpButton.Location = new System.Drawing.Point(130, 285);
            this.switchToMsTpButton.Name = "switchToMsTpButton";
            this.switchToMsTpButton.Size = new System.Drawing.Size(104, 23);
            this.switchToMsTpButton.TabIndex = 11;
            this.switchToMsTpButton.Text = "Switch To MS/TP";
            this.switchToMsTpButton.UseVisualStyleBackColor = true;
            this.switchToMsTpButton.Click += new System.EventHandler(this.switchToMsTpButton_Click);
            // 
            // SysManSettingsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(413, 320);
            this.Controls.Add(this.switchToMsTpButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.expertModeCheckBox);
            this.Controls.Add(this.optimizeClientMode);
            this.Controls.Add(this.automappingStartId);
            this.Controls.Add(this.automappingObjIdStartCheckbox);
            this.Controls.Add(this.fixedClientsCheckbox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.optimizeClientsCheckbox);
            this.Controls.Add(this.genstrucviewInfoCheckbox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SysManSettingsDialog";
            this.Text = "BACnet System Manager Settings";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox genstrucviewInfoCheckbox;
        private System.Windows.Forms.CheckBox optimizeClientsCheckbox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button switchToR9Box;
        private System.Windows.Forms.CheckBox fixedClientsCheckbox;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox automappingObjIdStartCheckbox;
        private System.Windows.Forms.TextBox automappingStartId;
        private System.Windows.Forms.CheckBox optimizeClientMode;
        private System.Windows.Forms.CheckBox expertModeCheckBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton shortidmode;
        private System.Windows.Forms.RadioButton fulltypeMode;
        private System.Windows.Forms.RadioButton puremode;
        private System.Windows.Forms.RadioButton shortmode;
        private System.Windows.Forms.Button switchToMsTpButton;
    }
}
