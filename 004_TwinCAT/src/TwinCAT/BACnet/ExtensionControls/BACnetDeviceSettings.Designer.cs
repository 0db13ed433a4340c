namespace TwinCAT.BACnet.ExtensionControls
{
    partial class BACnetDeviceSettings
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
            this.adapterGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.adapterBox = new System.Windows.Forms.ComboBox();
            this.queueSettingsButton = new System.Windows.Forms.Button();
            this.ipGroupBox = new System.Windows.Forms.GroupBox();
            this.osIpSettingsBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ipAddrBox = new TwinCAT.BACnet.ExtensionControls.IpTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.subnetMaskBox = new TwinCAT.BACnet.ExtensionControls.IpTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gatewayBox = new TwinCAT.BACnet.ExtensionControls.IpTextBox();
            this.writeIpButton = new System.Windows.Forms.Button();
            this.timeGroupBox = new System.Windows.Forms.GroupBox();
            this.osTimeBox = new System.Windows.Forms.CheckBox();
            this.daylightSavingsBox = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.utcOffsetBox = new System.Windows.Forms.NumericUpDown();
            this.amsGroupBox = new System.Windows.Forms.GroupBox();
            this.amsNetIdBox = new System.Windows.Forms.TextBox();
            this.relativeAmsNetIdBox = new System.Windows.Forms.CheckBox();
            this.createGroupBox = new System.Windows.Forms.GroupBox();
            this.createServerButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.clientIdBox = new System.Windows.Forms.NumericUpDown();
            this.createClientButton = new System.Windows.Forms.Button();
            this.createSinkButton = new System.Windows.Forms.Button();
            this.routingBox = new System.Windows.Forms.CheckBox();
            this.settingsButton = new System.Windows.Forms.Button();
            this.adapterGroupBox.SuspendLayout();
            this.ipGroupBox.SuspendLayout();
            this.timeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utcOffsetBox)).BeginInit();
            this.amsGroupBox.SuspendLayout();
            this.createGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientIdBox)).BeginInit();
            this.SuspendLayout();
            // 
            // adapterGroupBox
            // 
            this.adapterGroupBox.Controls.Add(this.label1);
            this.adapterGroupBox.Controls.Add(this.adapterBox);
            this.adapterGroupBox.Controls.Add(this.queueSettingsButton);
            this.adapterGroupBox.Location = new System.Drawing.Point(12, 12);
            this.adapterGroupBox.Name = "adapterGroupBox";
            this.adapterGroupBox.Size = new System.Drawing.Size(520, 52);
            this.adapterGroupBox.TabIndex = 0;
            this.adapterGroupBox.TabStop = false;
            this.adapterGroupBox.Text = "Network Adapter";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Adapter";
            // 
            // adapterBox
            // 
            this.adapterBox.Location = new System.Drawing.Point(80, 19);
            this.adapterBox.Name = "adapterBox";
            this.adapterBox.Size = new System.Drawing.Size(300, 21);
            this.adapterBox.TabIndex = 1;
            // 
            // queueSettingsButton
            // 
            this.queueSettingsButton.Location = new System.Drawing.Point(395, 17);
            this.queueSettingsButton.Name = "queueSettingsButton";
            this.queueSettingsButton.Size = new System.Drawing.Size(115, 23);
            this.queueSettingsButton.TabIndex = 2;
            this.queueSettingsButton.Text = "Queue Settings...";
            this.queueSettingsButton.UseVisualStyleBackColor = true;
            this.queueSettingsButton.Click += new System.EventHandler(this.queueSettingsButton_Click);
            // 
            // ipGroupBox
            // 
            this.ipGroupBox.Controls.Add(this.osIpSettingsBox);
            this.ipGroupBox.Controls.Add(this.label2);
            this.ipGroupBox.Controls.Add(this.ipAddrBox);
            this.ipGroupBox.Controls.Add(this.label3);
            this.ipGroupBox.Controls.Add(this.subnetMaskBox);
            this.ipGroupBox.Controls.Add(this.label4);
            this.ipGroupBox.Controls.Add(this.gatewayBox);
            this.ipGroupBox.Controls.Add(this.writeIpButton);
            this.ipGroupBox.Location = new System.Drawing.Point(12, 72);
            this.ipGroupBox.Name = "ipGroupBox";
            this.ipGroupBox.Size = new System.Drawing.Size(300, 162);
            this.ipGroupBox.TabIndex = 1;
            this.ipGroupBox.TabStop = false;
            this.ipGroupBox.Text = "IP Settings";
            // 
            // osIpSettingsBox
            // 
            this.osIpSettingsBox.AutoSize = true;
            this.osIpSettingsBox.Location = new System.Drawing.Point(10, 20);
            this.osIpSettingsBox.Name = "osIpSettingsBox";
            this.osIpSettingsBox.Size = new System.Drawing.Size(180, 17);
            this.osIpSettingsBox.TabIndex = 0;
            this.osIpSettingsBox.Text = "Use IP settings of the OS";
            this.osIpSettingsBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "IP Address";
            // 
            // ipAddrBox
            // 
            this.ipAddrBox.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddrBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddrBox.Location = new System.Drawing.Point(95, 44);
            this.ipAddrBox.Name = "ipAddrBox";
            this.ipAddrBox.Size = new System.Drawing.Size(190, 23);
            this.ipAddrBox.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Subnet Mask";
            // 
            // subnetMaskBox
            // 
            this.subnetMaskBox.BackColor = System.Drawing.SystemColors.Window;
            this.subnetMaskBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.subnetMaskBox.Location = new System.Drawing.Point(95, 72);
            this.subnetMaskBox.Name = "subnetMaskBox";
            this.subnetMaskBox.Size = new System.Drawing.Size(190, 23);
            this.subnetMaskBox.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Gateway";
            // 
            // gatewayBox
            // 
            this.gatewayBox.BackColor = System.Drawing.SystemColors.Window;
            this.gatewayBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gatewayBox.Location = new System.Drawing.Point(95, 100);
            this.gatewayBox.Name = "gatewayBox";
            this.gatewayBox.Size = new System.Drawing.Size(190, 23);
            this.gatewayBox.TabIndex = 6;
            // 
            // writeIpButton
            // 
            this.writeIpButton.Location = new System.Drawing.Point(95, 131);
            this.writeIpButton.Name = "writeIpButton";
            this.writeIpButton.Size = new System.Drawing.Size(190, 23);
            this.writeIpButton.TabIndex = 7;
            this.writeIpButton.Text = "Write to Device";
            this.writeIpButton.UseVisualStyleBackColor = true;
            this.writeIpButton.Click += new System.EventHandler(this.writeIpButton_Click);
            // 
            // timeGroupBox
            // 
            this.timeGroupBox.Controls.Add(this.osTimeBox);
            this.timeGroupBox.Controls.Add(this.daylightSavingsBox);
            this.timeGroupBox.Controls.Add(this.label5);
            this.timeGroupBox.Controls.Add(this.utcOffsetBox);
            this.timeGroupBox.Location = new System.Drawing.Point(320, 72);
            this.timeGroupBox.Name = "timeGroupBox";
            this.timeGroupBox.Size = new System.Drawing.Size(212, 100);
            this.timeGroupBox.TabIndex = 2;
            this.timeGroupBox.TabStop = false;
            this.timeGroupBox.Text = "Time";
            // 
            // osTimeBox
            // 
            this.osTimeBox.AutoSize = true;
            this.osTimeBox.Location = new System.Drawing.Point(10, 20);
            this.osTimeBox.Name = "osTimeBox";
            this.osTimeBox.Size = new System.Drawing.Size(180, 17);
            this.osTimeBox.TabIndex = 0;
            this.osTimeBox.Text = "Use time settings of the OS";
            this.osTimeBox.UseVisualStyleBackColor = true;
            // 
            // daylightSavingsBox
            // 
            this.daylightSavingsBox.AutoSize = true;
            this.daylightSavingsBox.Location = new System.Drawing.Point(10, 46);
            this.daylightSavingsBox.Name = "daylightSavingsBox";
            this.daylightSavingsBox.Size = new System.Drawing.Size(105, 17);
            this.daylightSavingsBox.TabIndex = 1;
            this.daylightSavingsBox.Text = "Daylight Savings";
            this.daylightSavingsBox.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "UTC Offset [min]";
            // 
            // utcOffsetBox
            // 
            this.utcOffsetBox.Location = new System.Drawing.Point(120, 72);
            this.utcOffsetBox.Maximum = new decimal(new int[] {
            780,
            0,
            0,
            0});
            this.utcOffsetBox.Minimum = new decimal(new int[] {
            780,
            0,
            0,
            -2147483648});
            this.utcOffsetBox.Name = "utcOffsetBox";
            this.utcOffsetBox.Size = new System.Drawing.Size(70, 20);
            this.utcOffsetBox.TabIndex = 3;
            // 
            // amsGroupBox
            // 
            this.amsGroupBox.Controls.Add(this.amsNetIdBox);
            this.amsGroupBox.Controls.Add(this.relativeAmsNetIdBox);
            this.amsGroupBox.Location = new System.Drawing.Point(320, 180);
            this.amsGroupBox.Name = "amsGroupBox";
            this.amsGroupBox.Size = new System.Drawing.Size(212, 54);
            this.amsGroupBox.TabIndex = 3;
            this.amsGroupBox.TabStop = false;
            this.amsGroupBox.Text = "AMS Net Id";
            // 
            // amsNetIdBox
            // 
            this.amsNetIdBox.Location = new System.Drawing.Point(10, 21);
            this.amsNetIdBox.Name = "amsNetIdBox";
            this.amsNetIdBox.ReadOnly = true;
            this.amsNetIdBox.Size = new System.Drawing.Size(90, 20);
            this.amsNetIdBox.TabIndex = 0;
            // 
            // relativeAmsNetIdBox
            // 
            this.relativeAmsNetIdBox.AutoSize = true;
            this.relativeAmsNetIdBox.Location = new System.Drawing.Point(105, 23);
            this.relativeAmsNetIdBox.Name = "relativeAmsNetIdBox";
            this.relativeAmsNetIdBox.Size = new System.Drawing.Size(104, 17);
            this.relativeAmsNetIdBox.TabIndex = 1;
            this.relativeAmsNetIdBox.Text = "Relative";
            this.relativeAmsNetIdBox.UseVisualStyleBackColor = true;
            // 
            // createGroupBox
            // 
            this.createGroupBox.Controls.Add(this.createServerButton);
            this.createGroupBox.Controls.Add(this.label6);
            this.createGroupBox.Controls.Add(this.clientIdBox);
            this.createGroupBox.Controls.Add(this.createClientButton);
            this.createGroupBox.Controls.Add(this.createSinkButton);
            this.createGroupBox.Location = new System.Drawing.Point(12, 240);
            this.createGroupBox.Name = "createGroupBox";
            this.createGroupBox.Size = new System.Drawing.Size(520, 52);
            this.createGroupBox.TabIndex = 4;
            this.createGroupBox.TabStop = false;
            this.createGroupBox.Text = "Create";
            // 
            // createServerButton
            // 
            this.createServerButton.Location = new System.Drawing.Point(10, 18);
            this.createServerButton.Name = "createServerButton";
            this.createServerButton.Size = new System.Drawing.Size(90, 23);
            this.createServerButton.TabIndex = 0;
            this.createServerButton.Text = "Server";
            this.createServerButton.UseVisualStyleBackColor = true;
            this.createServerButton.Click += new System.EventHandler(this.createServerButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(115, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Device Id";
            // 
            // clientIdBox
            // 
            this.clientIdBox.Location = new System.Drawing.Point(175, 20);
            this.clientIdBox.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.clientIdBox.Name = "clientIdBox";
            this.clientIdBox.Size = new System.Drawing.Size(80, 20);
            this.clientIdBox.TabIndex = 2;
            // 
            // createClientButton
            // 
            this.createClientButton.Location = new System.Drawing.Point(260, 18);
            this.createClientButton.Name = "createClientButton";
            this.createClientButton.Size = new System.Drawing.Size(90, 23);
            this.createClientButton.TabIndex = 3;
            this.createClientButton.Text = "Client";
            this.createClientButton.UseVisualStyleBackColor = true;
            this.createClientButton.Click += new System.EventHandler(this.createClientButton_Click);
            // 
            // createSinkButton
            // 
            this.createSinkButton.Location = new System.Drawing.Point(365, 18);
            this.createSinkButton.Name = "createSinkButton";
            this.createSinkButton.Size = new System.Drawing.Size(145, 23);
            this.createSinkButton.TabIndex = 4;
            this.createSinkButton.Text = "Notification Sink";
            this.createSinkButton.UseVisualStyleBackColor = true;
            this.createSinkButton.Click += new System.EventHandler(this.createSinkButton_Click);
            // 
            // routingBox
            // 
            this.routingBox.AutoSize = true;
            this.routingBox.Location = new System.Drawing.Point(22, 304);
            this.routingBox.Name = "routingBox";
            this.routingBox.Size = new System.Drawing.Size(100, 17);
            this.routingBox.TabIndex = 5;
            this.routingBox.Text = "Enable Routing";
            this.routingBox.UseVisualStyleBackColor = true;
            // 
            // settingsButton
            // 
            this.settingsButton.Location = new System.Drawing.Point(412, 300);
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.Size = new System.Drawing.Size(120, 23);
            this.settingsButton.TabIndex = 6;
            this.settingsButton.Text = "Settings...";
            this.settingsButton.UseVisualStyleBackColor = true;
            this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
            // 
            // BACnetDeviceSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.adapterGroupBox);
            this.Controls.Add(this.ipGroupBox);
            this.Controls.Add(this.timeGroupBox);
            this.Controls.Add(this.amsGroupBox);
            this.Controls.Add(this.createGroupBox);
            this.Controls.Add(this.routingBox);
            this.Controls.Add(this.settingsButton);
            this.Name = "BACnetDeviceSettings";
            this.Size = new System.Drawing.Size(550, 340);
            this.adapterGroupBox.ResumeLayout(false);
            this.adapterGroupBox.PerformLayout();
            this.ipGroupBox.ResumeLayout(false);
            this.ipGroupBox.PerformLayout();
            this.timeGroupBox.ResumeLayout(false);
            this.timeGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utcOffsetBox)).EndInit();
            this.amsGroupBox.ResumeLayout(false);
            this.amsGroupBox.PerformLayout();
            this.createGroupBox.ResumeLayout(false);
            this.createGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientIdBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox adapterGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox adapterBox;
        private System.Windows.Forms.Button queueSettingsButton;
        private System.Windows.Forms.GroupBox ipGroupBox;
        private System.Windows.Forms.CheckBox osIpSettingsBox;
        private System.Windows.Forms.Label label2;
        private IpTextBox ipAddrBox;
        private System.Windows.Forms.Label label3;
        private IpTextBox subnetMaskBox;
        private System.Windows.Forms.Label label4;
        private IpTextBox gatewayBox;
        private System.Windows.Forms.Button writeIpButton;
        private System.Windows.Forms.GroupBox timeGroupBox;
        private System.Windows.Forms.CheckBox osTimeBox;
        private System.Windows.Forms.CheckBox daylightSavingsBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown utcOffsetBox;
        private System.Windows.Forms.GroupBox amsGroupBox;
        private System.Windows.Forms.TextBox amsNetIdBox;
        private System.Windows.Forms.CheckBox relativeAmsNetIdBox;
        private System.Windows.Forms.GroupBox createGroupBox;
        private System.Windows.Forms.Button createServerButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown clientIdBox;
        private System.Windows.Forms.Button createClientButton;
        private System.Windows.Forms.Button createSinkButton;
        private System.Windows.Forms.CheckBox routingBox;
        private System.Windows.Forms.Button settingsButton;
    }
}
