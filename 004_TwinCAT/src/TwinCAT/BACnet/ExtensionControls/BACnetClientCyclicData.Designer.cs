namespace TwinCAT.BACnet.ExtensionControls
{
    partial class BACnetClientCyclicData
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.label13 = new System.Windows.Forms.Label();
            this.suppRpmBox = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.suppCovBox = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.suppCovPBox = new System.Windows.Forms.CheckBox();
            this.updateSuppServicesButton = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.advancedRpmSettings = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.suppRpBox = new System.Windows.Forms.CheckBox();
            this.readCycleTimeBox = new System.Windows.Forms.NumericUpDown();
            this.writeCycle = new System.Windows.Forms.NumericUpDown();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.statValBox = new System.Windows.Forms.TextBox();
            this.statTxtBox = new System.Windows.Forms.TextBox();
            this.wizardButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.useReqPerSeq = new System.Windows.Forms.CheckBox();
            this.reqPerSecBox = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.useReadSettings = new System.Windows.Forms.CheckBox();
            this.autoMode = new System.Windows.Forms.CheckBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Object = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Property = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RW = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cycletime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tick = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Priority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CInc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ResubI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.copyButton = new System.Windows.Forms.Button();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.readCycleTimeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.writeCycle)).BeginInit();
            this.groupBox9.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reqPerSecBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(575, 80);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(0, 13);
            this.label9.TabIndex = 3;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(575, 181);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0, 13);
            this.label11.TabIndex = 8;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(32, 36);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(108, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "ReadPropertyMultiple";
            // 
            // suppRpmBox
            // 
            this.suppRpmBox.AutoSize = true;
            this.suppRpmBox.Location = new System.Drawing.Point(15, 37);
            this.suppRpmBox.Name = "suppRpmBox";
            this.suppRpmBox.Size = new System.Drawing.Size(15, 14);
            this.suppRpmBox.TabIndex = 11;
            this.suppRpmBox.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(32, 53);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "COV";
            // 
            // suppCovBox
            // 
            this.suppCovBox.AutoSize = true;
            this.suppCovBox.Location = new System.Drawing.Point(15, 54);
            this.suppCovBox.Name = "suppCovBox";
            this.suppCovBox.Size = new System.Drawing.Size(15, 14);
            this.suppCovBox.TabIndex = 13;
            this.suppCovBox.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(32, 70);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(39, 13);
            this.label14.TabIndex = 14;
            this.label14.Text = "COV-P";
            // 
            // suppCovPBox
            // 
            this.suppCovPBox.AutoSize = true;
            this.suppCovPBox.Location = new System.Drawing.Point(15, 71);
            this.suppCovPBox.Name = "suppCovPBox";
            this.suppCovPBox.Size = new System.Drawing.Size(15, 14);
            this.suppCovPBox.TabIndex = 15;
            this.suppCovPBox.UseVisualStyleBackColor = true;
            // 
            // updateSuppServicesButton
            // 
            this.updateSuppServicesButton.Location = new System.Drawing.Point(102, 64);
            this.updateSuppServicesButton.Name = "updateSuppServicesButton";
            this.updateSuppServicesButton.Size = new System.Drawing.Size(75, 23);
            this.updateSuppServicesButton.TabIndex = 18;
            this.updateSuppServicesButton.Text = "Read";
            this.updateSuppServicesButton.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.advancedRpmSettings);
            this.groupBox8.Controls.Add(this.label12);
            this.groupBox8.Controls.Add(this.label13);
            this.groupBox8.Controls.Add(this.label14);
            this.groupBox8.Controls.Add(this.suppRpBox);
            this.groupBox8.Controls.Add(this.suppCovBox);
            this.groupBox8.Controls.Add(this.updateSuppServicesButton);
            this.groupBox8.Controls.Add(this.suppCovPBox);
            this.groupBox8.Controls.Add(this.label10);
            this.groupBox8.Controls.Add(this.suppRpmBox);
            this.groupBox8.Location = new System.Drawing.Point(9, 45);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(188, 96);
            this.groupBox8.TabIndex = 18;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Supported Services";
            // 
            // advancedRpmSettings
            // 
            this.advancedRpmSettings.Location = new System.Drawing.Point(151, 32);
            this.advancedRpmSettings.Name = "advancedRpmSettings";
            this.advancedRpmSettings.Size = new System.Drawing.Size(26, 23);
            this.advancedRpmSettings.TabIndex = 21;
            this.advancedRpmSettings.Text = "...";
            this.advancedRpmSettings.UseVisualStyleBackColor = true;
            this.advancedRpmSettings.Click += new System.EventHandler(this.advancedRpmSettings_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(32, 19);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(72, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "ReadProperty";
            // 
            // suppRpBox
            // 
            this.suppRpBox.AutoSize = true;
            this.suppRpBox.Location = new System.Drawing.Point(15, 20);
            this.suppRpBox.Name = "suppRpBox";
            this.suppRpBox.Size = new System.Drawing.Size(15, 14);
            this.suppRpBox.TabIndex = 20;
            this.suppRpBox.UseVisualStyleBackColor = true;
            // 
            // readCycleTimeBox
            // 
            this.readCycleTimeBox.Location = new System.Drawing.Point(122, 41);
            this.readCycleTimeBox.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.readCycleTimeBox.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.readCycleTimeBox.Name = "readCycleTimeBox";
            this.readCycleTimeBox.Size = new System.Drawing.Size(80, 20);
            this.readCycleTimeBox.TabIndex = 22;
            this.readCycleTimeBox.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.readCycleTimeBox.ValueChanged += new System.EventHandler(this.readCycleTimeBox_ValueChanged);
            // 
            // writeCycle
            // 
            this.writeCycle.Location = new System.Drawing.Point(122, 67);
            this.writeCycle.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.writeCycle.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.writeCycle.Name = "writeCycle";
            this.writeCycle.Size = new System.Drawing.Size(80, 20);
            this.writeCycle.TabIndex = 23;
            this.writeCycle.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.writeCycle.ValueChanged += new System.EventHandler(this.writeCycle_ValueChanged);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.copyButton);
            this.groupBox9.Controls.Add(this.groupBox2);
            this.groupBox9.Controls.Add(this.wizardButton);
            this.groupBox9.Controls.Add(this.applyButton);
            this.groupBox9.Controls.Add(this.groupBox1);
            this.groupBox9.Controls.Add(this.groupBox8);
            this.groupBox9.Controls.Add(this.autoMode);
            this.groupBox9.Location = new System.Drawing.Point(3, 3);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(630, 151);
            this.groupBox9.TabIndex = 19;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Automatic Mode Configuration";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.statValBox);
            this.groupBox2.Controls.Add(this.statTxtBox);
            this.groupBox2.Location = new System.Drawing.Point(421, 11);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 130);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Information";
            // 
            // statValBox
            // 
            this.statValBox.BackColor = System.Drawing.SystemColors.Control;
            this.statValBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.statValBox.Location = new System.Drawing.Point(136, 16);
            this.statValBox.Multiline = true;
            this.statValBox.Name = "statValBox";
            this.statValBox.ReadOnly = true;
            this.statValBox.Size = new System.Drawing.Size(58, 106);
            this.statValBox.TabIndex = 1;
            // 
            // statTxtBox
            // 
            this.statTxtBox.BackColor = System.Drawing.SystemColors.Control;
            this.statTxtBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.statTxtBox.Location = new System.Drawing.Point(11, 16);
            this.statTxtBox.Multiline = true;
            this.statTxtBox.Name = "statTxtBox";
            this.statTxtBox.ReadOnly = true;
            this.statTxtBox.Size = new System.Drawing.Size(134, 106);
            this.statTxtBox.TabIndex = 0;
            // 
            // wizardButton
            // 
            this.wizardButton.Location = new System.Drawing.Point(250, 16);
            this.wizardButton.Name = "wizardButton";
            this.wizardButton.Size = new System.Drawing.Size(80, 23);
            this.wizardButton.TabIndex = 24;
            this.wizardButton.Text = "Wizard";
            this.wizardButton.UseVisualStyleBackColor = true;
            this.wizardButton.Click += new System.EventHandler(this.wizardButton_Click);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(336, 16);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(79, 23);
            this.applyButton.TabIndex = 23;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.useReqPerSeq);
            this.groupBox1.Controls.Add(this.reqPerSecBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.useReadSettings);
            this.groupBox1.Controls.Add(this.readCycleTimeBox);
            this.groupBox1.Controls.Add(this.writeCycle);
            this.groupBox1.Location = new System.Drawing.Point(204, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(211, 96);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // useReqPerSeq
            // 
            this.useReqPerSeq.AutoSize = true;
            this.useReqPerSeq.Location = new System.Drawing.Point(7, 19);
            this.useReqPerSeq.Name = "useReqPerSeq";
            this.useReqPerSeq.Size = new System.Drawing.Size(15, 14);
            this.useReqPerSeq.TabIndex = 34;
            this.useReqPerSeq.UseVisualStyleBackColor = true;
            this.useReqPerSeq.MouseClick += new System.Windows.Forms.MouseEventHandler(this.useReqPerSeq_MouseClick);
            // 
            // reqPerSecBox
            // 
            this.reqPerSecBox.Location = new System.Drawing.Point(122, 15);
            this.reqPerSecBox.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.reqPerSecBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.reqPerSecBox.Name = "reqPerSecBox";
            this.reqPerSecBox.Size = new System.Drawing.Size(80, 20);
            this.reqPerSecBox.TabIndex = 33;
            this.reqPerSecBox.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.reqPerSecBox.ValueChanged += new System.EventHandler(this.reqPerSecBox_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 32;
            this.label1.Text = "Max.Req./Sec";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(24, 45);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(84, 13);
            this.label15.TabIndex = 27;
            this.label15.Text = "Read Cycle (ms)";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(24, 72);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(83, 13);
            this.label16.TabIndex = 28;
            this.label16.Text = "Write Cycle (ms)";
            // 
            // useReadSettings
            // 
            this.useReadSettings.AutoSize = true;
            this.useReadSettings.Location = new System.Drawing.Point(7, 58);
            this.useReadSettings.Name = "useReadSettings";
            this.useReadSettings.Size = new System.Drawing.Size(15, 14);
            this.useReadSettings.TabIndex = 24;
            this.useReadSettings.UseVisualStyleBackColor = true;
            this.useReadSettings.MouseClick += new System.Windows.Forms.MouseEventHandler(this.useReadSettings_MouseClick);
            // 
            // autoMode
            // 
            this.autoMode.AutoSize = true;
            this.autoMode.Location = new System.Drawing.Point(24, 20);
            this.autoMode.Name = "autoMode";
            this.autoMode.Size = new System.Drawing.Size(139, 17);
            this.autoMode.TabIndex = 21;
            this.autoMode.Text = "Enable Automatic Mode";
            this.autoMode.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Object,
            this.Property,
            this.RW,
            this.Mode,
            this.Cycletime,
            this.Tick,
            this.Priority,
            this.CInc,
            this.ResubI});
            this.dataGridView1.Location = new System.Drawing.Point(3, 160);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(749, 251);
            this.dataGridView1.TabIndex = 20;
            this.dataGridView1.Sorted += new System.EventHandler(this.dataGridView1_Sorted);
            // 
            // Object
            // 
            this.Object.HeaderText = "Object";
            this.Object.Name = "Object";
            this.Object.ReadOnly = true;
            // 
            // Property
            // 
            this.Property.HeaderText = "Property";
            this.Property.Name = "Property";
            this.Property.ReadOnly = true;
            // 
            // RW
            // 
            this.RW.FillWeight = 30F;
            this.RW.HeaderText = "R/W";
            this.RW.Name = "RW";
            this.RW.ReadOnly = true;
            // 
            // Mode
            // 
            this.Mode.FillWeight = 80F;
            this.Mode.HeaderText = "Mode";
            this.Mode.Name = "Mode";
            this.Mode.ReadOnly = true;
            // 
            // Cycletime
            // 
            this.Cycletime.FillWeight = 50F;
            this.Cycletime.HeaderText = "Cycletime";
            this.Cycletime.Name = "Cycletime";
            this.Cycletime.ReadOnly = true;
            // 
            // Tick
            // 
            this.Tick.FillWeight = 30F;
            this.Tick.HeaderText = "Tick";
            this.Tick.Name = "Tick";
            this.Tick.ReadOnly = true;
            // 
            // Priority
            // 
            this.Priority.FillWeight = 30F;
            this.Priority.HeaderText = "Prio";
            this.Priority.Name = "Priority";
            this.Priority.ReadOnly = true;
            // 
            // CInc
            // 
            this.CInc.FillWeight = 30F;
            this.CInc.HeaderText = "CovInc";
            this.CInc.Name = "CInc";
            this.CInc.ReadOnly = true;
            // 
            // ResubI
            // 
            this.ResubI.FillWeight = 30F;
            this.ResubI.HeaderText = "Resub";
            this.ResubI.Name = "ResubI";
            this.ResubI.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(639, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 13);
            this.label2.TabIndex = 21;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Object";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 83;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Property";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 83;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.FillWeight = 30F;
            this.dataGridViewTextBoxColumn3.HeaderText = "R/W";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 83;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.FillWeight = 80F;
            this.dataGridViewTextBoxColumn4.HeaderText = "Mode";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 83;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.FillWeight = 50F;
            this.dataGridViewTextBoxColumn5.HeaderText = "Cycletime";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 82;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.FillWeight = 20F;
            this.dataGridViewTextBoxColumn6.HeaderText = "Tick";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Width = 83;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.FillWeight = 20F;
            this.dataGridViewTextBoxColumn7.HeaderText = "Priority";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.Width = 83;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.FillWeight = 20F;
            this.dataGridViewTextBoxColumn8.HeaderText = "Cov Inc.";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.Width = 83;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.FillWeight = 20F;
            this.dataGridViewTextBoxColumn9.HeaderText = "Resubs.";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            this.dataGridViewTextBoxColumn9.Width = 83;
            // 
            // copyButton
            // 
            this.copyButton.Location = new System.Drawing.Point(165, 16);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(79, 23);
            this.copyButton.TabIndex = 26;
            this.copyButton.Text = "Copy";
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // BACnetClientCyclicData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.groupBox9);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label9);
            this.Name = "BACnetClientCyclicData";
            this.Size = new System.Drawing.Size(755, 414);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.readCycleTimeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.writeCycle)).EndInit();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reqPerSecBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox suppRpmBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox suppCovBox;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox suppCovPBox;
        private System.Windows.Forms.Button updateSuppServicesButton;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.CheckBox suppRpBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown writeCycle;
        private System.Windows.Forms.NumericUpDown readCycleTimeBox;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox useReadSettings;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button wizardButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox autoMode;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.TextBox statTxtBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox statValBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn Object;
        private System.Windows.Forms.DataGridViewTextBoxColumn Property;
        private System.Windows.Forms.DataGridViewTextBoxColumn RW;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mode;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cycletime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tick;
        private System.Windows.Forms.DataGridViewTextBoxColumn Priority;
        private System.Windows.Forms.DataGridViewTextBoxColumn CInc;
        private System.Windows.Forms.DataGridViewTextBoxColumn ResubI;
        private System.Windows.Forms.CheckBox useReqPerSeq;
        private System.Windows.Forms.NumericUpDown reqPerSecBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button advancedRpmSettings;
        private System.Windows.Forms.Button copyButton;
    }
}
