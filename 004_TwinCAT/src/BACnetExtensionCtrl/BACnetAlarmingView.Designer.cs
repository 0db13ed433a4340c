namespace BACnetExtensionCtrl
{
    partial class BACnetAlarmingView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.updateButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.serviceComboBox = new System.Windows.Forms.ComboBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.filterGroupBox = new System.Windows.Forms.GroupBox();
            this.ntfcClsFilterEnableBox = new System.Windows.Forms.CheckBox();
            this.ntfcClsFilterBox = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.prioMaxFilterBox = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.prioMinFilterBox = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.eventTypeFilterBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.eventStateFilterBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ackFilterBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.filterGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ntfcClsFilterBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioMaxFilterBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioMinFilterBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.statusLabel);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.updateButton);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.serviceComboBox);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(250, 100);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // updateButton
            // 
            this.updateButton.Location = new System.Drawing.Point(163, 71);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(75, 23);
            this.updateButton.TabIndex = 2;
            this.updateButton.Text = "Update";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Service";
            // 
            // serviceComboBox
            // 
            this.serviceComboBox.FormattingEnabled = true;
            this.serviceComboBox.Items.AddRange(new object[] {
            "GetAlarmSummary",
            "GetEventInformation",
            "GetEnrollmentSummary"});
            this.serviceComboBox.Location = new System.Drawing.Point(55, 16);
            this.serviceComboBox.Name = "serviceComboBox";
            this.serviceComboBox.Size = new System.Drawing.Size(182, 21);
            this.serviceComboBox.TabIndex = 0;
            this.serviceComboBox.SelectedIndexChanged += new System.EventHandler(this.serviceComboBox_SelectedIndexChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(3, 109);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(662, 324);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.Sorted += new System.EventHandler(this.dataGridView1_Sorted);
            // 
            // filterGroupBox
            // 
            this.filterGroupBox.Controls.Add(this.ntfcClsFilterEnableBox);
            this.filterGroupBox.Controls.Add(this.ntfcClsFilterBox);
            this.filterGroupBox.Controls.Add(this.label7);
            this.filterGroupBox.Controls.Add(this.prioMaxFilterBox);
            this.filterGroupBox.Controls.Add(this.label6);
            this.filterGroupBox.Controls.Add(this.prioMinFilterBox);
            this.filterGroupBox.Controls.Add(this.label5);
            this.filterGroupBox.Controls.Add(this.eventTypeFilterBox);
            this.filterGroupBox.Controls.Add(this.label4);
            this.filterGroupBox.Controls.Add(this.eventStateFilterBox);
            this.filterGroupBox.Controls.Add(this.label3);
            this.filterGroupBox.Controls.Add(this.ackFilterBox);
            this.filterGroupBox.Controls.Add(this.label2);
            this.filterGroupBox.Enabled = false;
            this.filterGroupBox.Location = new System.Drawing.Point(259, 3);
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.Size = new System.Drawing.Size(403, 100);
            this.filterGroupBox.TabIndex = 3;
            this.filterGroupBox.TabStop = false;
            this.filterGroupBox.Text = "Filter";
            // 
            // ntfcClsFilterEnableBox
            // 
            this.ntfcClsFilterEnableBox.AutoSize = true;
            this.ntfcClsFilterEnableBox.Location = new System.Drawing.Point(282, 48);
            this.ntfcClsFilterEnableBox.Name = "ntfcClsFilterEnableBox";
            this.ntfcClsFilterEnableBox.Size = new System.Drawing.Size(15, 14);
            this.ntfcClsFilterEnableBox.TabIndex = 13;
            this.ntfcClsFilterEnableBox.UseVisualStyleBackColor = true;
            this.ntfcClsFilterEnableBox.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // ntfcClsFilterBox
            // 
            this.ntfcClsFilterBox.Enabled = false;
            this.ntfcClsFilterBox.Location = new System.Drawing.Point(303, 45);
            this.ntfcClsFilterBox.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.ntfcClsFilterBox.Name = "ntfcClsFilterBox";
            this.ntfcClsFilterBox.Size = new System.Drawing.Size(90, 20);
            this.ntfcClsFilterBox.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(235, 47);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "NtfcCls";
            // 
            // prioMaxFilterBox
            // 
            this.prioMaxFilterBox.Location = new System.Drawing.Point(350, 17);
            this.prioMaxFilterBox.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.prioMaxFilterBox.Name = "prioMaxFilterBox";
            this.prioMaxFilterBox.Size = new System.Drawing.Size(43, 20);
            this.prioMaxFilterBox.TabIndex = 10;
            this.prioMaxFilterBox.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(326, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(24, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "<x<";
            // 
            // prioMinFilterBox
            // 
            this.prioMinFilterBox.Location = new System.Drawing.Point(282, 17);
            this.prioMinFilterBox.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.prioMinFilterBox.Name = "prioMinFilterBox";
            this.prioMinFilterBox.Size = new System.Drawing.Size(43, 20);
            this.prioMinFilterBox.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(235, 19);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Priority";
            // 
            // eventTypeFilterBox
            // 
            this.eventTypeFilterBox.FormattingEnabled = true;
            this.eventTypeFilterBox.Location = new System.Drawing.Point(108, 71);
            this.eventTypeFilterBox.Name = "eventTypeFilterBox";
            this.eventTypeFilterBox.Size = new System.Drawing.Size(121, 21);
            this.eventTypeFilterBox.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 74);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Event type";
            // 
            // eventStateFilterBox
            // 
            this.eventStateFilterBox.FormattingEnabled = true;
            this.eventStateFilterBox.Location = new System.Drawing.Point(108, 44);
            this.eventStateFilterBox.Name = "eventStateFilterBox";
            this.eventStateFilterBox.Size = new System.Drawing.Size(121, 21);
            this.eventStateFilterBox.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Event state";
            // 
            // ackFilterBox
            // 
            this.ackFilterBox.FormattingEnabled = true;
            this.ackFilterBox.Location = new System.Drawing.Point(108, 14);
            this.ackFilterBox.Name = "ackFilterBox";
            this.ackFilterBox.Size = new System.Drawing.Size(121, 21);
            this.ackFilterBox.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Acknowledgement";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(40, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "Status:";
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(53, 48);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(100, 13);
            this.statusLabel.TabIndex = 4;
            this.statusLabel.Text = "Ready for operation";
            // 
            // BACnetAlarmingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filterGroupBox);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.groupBox1);
            this.Name = "BACnetAlarmingView";
            this.Size = new System.Drawing.Size(668, 436);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.filterGroupBox.ResumeLayout(false);
            this.filterGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ntfcClsFilterBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioMaxFilterBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioMinFilterBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox serviceComboBox;
        private System.Windows.Forms.Button updateButton;
        private System.Windows.Forms.GroupBox filterGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox eventStateFilterBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox ackFilterBox;
        private System.Windows.Forms.ComboBox eventTypeFilterBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown prioMaxFilterBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown prioMinFilterBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown ntfcClsFilterBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox ntfcClsFilterEnableBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label statusLabel;
    }
}
