namespace BACnetExtensionCtrl.Controls {
	partial class ProcessDataWizardDialog {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.applyButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.objPropTabControl = new System.Windows.Forms.TabControl();
			this.objectPage = new System.Windows.Forms.TabPage();
			this.objSelectionView = new System.Windows.Forms.TreeView();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.propPage = new System.Windows.Forms.TabPage();
			this.propSelectionList = new System.Windows.Forms.CheckedListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.enablePropertyWriteProt = new System.Windows.Forms.CheckBox();
			this.deactivateProcessDataCombo = new System.Windows.Forms.ComboBox();
			this.activateProcessDataCombo = new System.Windows.Forms.ComboBox();
			this.priorityBox = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.pnOutCycleTimeTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.pdWriteMode = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.changePdOutCheckBox = new System.Windows.Forms.CheckBox();
			this.covIncrementTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.fixTickModuloTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.resubscriptionTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.pnInCycleTimeTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pdReadMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.resetTickModuloCheckBox = new System.Windows.Forms.CheckBox();
			this.optimizeTickModuloCheckBox = new System.Windows.Forms.CheckBox();
			this.changePdInCfgCheckBox = new System.Windows.Forms.CheckBox();
			this.deactivateProcessDataCheckBox = new System.Windows.Forms.CheckBox();
			this.activateProcessDataCheckBox = new System.Windows.Forms.CheckBox();
			this.objPropTabControl.SuspendLayout();
			this.objectPage.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.propPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// applyButton
			// 
			this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.applyButton.Location = new System.Drawing.Point(508, 406);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(75, 23);
			this.applyButton.TabIndex = 3;
			this.applyButton.Text = "Apply";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(411, 406);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// objPropTabControl
			// 
			this.objPropTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.objPropTabControl.Controls.Add(this.objectPage);
			this.objPropTabControl.Controls.Add(this.propPage);
			this.objPropTabControl.Location = new System.Drawing.Point(5, 3);
			this.objPropTabControl.Name = "objPropTabControl";
			this.objPropTabControl.SelectedIndex = 0;
			this.objPropTabControl.Size = new System.Drawing.Size(250, 396);
			this.objPropTabControl.TabIndex = 0;
			this.objPropTabControl.Click += new System.EventHandler(this.tabControl1_Click);
			// 
			// objectPage
			// 
			this.objectPage.Controls.Add(this.objSelectionView);
			this.objectPage.Location = new System.Drawing.Point(4, 22);
			this.objectPage.Name = "objectPage";
			this.objectPage.Padding = new System.Windows.Forms.Padding(3);
			this.objectPage.Size = new System.Drawing.Size(242, 370);
			this.objectPage.TabIndex = 1;
			this.objectPage.Text = "Select Objects";
			this.objectPage.UseVisualStyleBackColor = true;
			this.objectPage.Click += new System.EventHandler(this.objectPage_Click);
			// 
			// objSelectionView
			// 
			this.objSelectionView.CheckBoxes = true;
			this.objSelectionView.ContextMenuStrip = this.contextMenuStrip1;
			this.objSelectionView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.objSelectionView.Location = new System.Drawing.Point(3, 3);
			this.objSelectionView.Name = "objSelectionView";
			this.objSelectionView.Size = new System.Drawing.Size(236, 364);
			this.objSelectionView.TabIndex = 0;
			this.objSelectionView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.objSelectionView_AfterCheck);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItem1,
			this.toolStripMenuItem2});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(141, 48);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(140, 22);
			this.toolStripMenuItem1.Text = "Select All";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(140, 22);
			this.toolStripMenuItem2.Text = "Deselect All";
			this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
			// 
			// propPage
			// 
			this.propPage.Controls.Add(this.propSelectionList);
			this.propPage.Location = new System.Drawing.Point(4, 22);
			this.propPage.Name = "propPage";
			this.propPage.Padding = new System.Windows.Forms.Padding(3);
			this.propPage.Size = new System.Drawing.Size(242, 370);
			this.propPage.TabIndex = 0;
			this.propPage.Text = "Select Properties";
			this.propPage.UseVisualStyleBackColor = true;
			// 
			// propSelectionList
			// 
			this.propSelectionList.CheckOnClick = true;
			this.propSelectionList.ContextMenuStrip = this.contextMenuStrip1;
			this.propSelectionList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propSelectionList.FormattingEnabled = true;
			this.propSelectionList.Location = new System.Drawing.Point(3, 3);
			this.propSelectionList.Name = "propSelectionList";
			this.propSelectionList.Size = new System.Drawing.Size(236, 364);
			this.propSelectionList.TabIndex = 0;
			this.propSelectionList.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.enablePropertyWriteProt);
			this.groupBox1.Controls.Add(this.deactivateProcessDataCombo);
			this.groupBox1.Controls.Add(this.activateProcessDataCombo);
			this.groupBox1.Controls.Add(this.priorityBox);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.pnOutCycleTimeTextBox);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.pdWriteMode);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.changePdOutCheckBox);
			this.groupBox1.Controls.Add(this.covIncrementTextBox);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.fixTickModuloTextBox);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.resubscriptionTextBox);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.pnInCycleTimeTextBox);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.pdReadMode);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.resetTickModuloCheckBox);
			this.groupBox1.Controls.Add(this.optimizeTickModuloCheckBox);
			this.groupBox1.Controls.Add(this.changePdInCfgCheckBox);
			this.groupBox1.Controls.Add(this.deactivateProcessDataCheckBox);
			this.groupBox1.Controls.Add(this.activateProcessDataCheckBox);
			this.groupBox1.Location = new System.Drawing.Point(263, 18);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 381);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select Operations";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// enablePropertyWriteProt
			// 
			this.enablePropertyWriteProt.AutoSize = true;
			this.enablePropertyWriteProt.Location = new System.Drawing.Point(6, 110);
			this.enablePropertyWriteProt.Name = "enablePropertyWriteProt";
			this.enablePropertyWriteProt.Size = new System.Drawing.Size(175, 17);
			this.enablePropertyWriteProt.TabIndex = 24;
			this.enablePropertyWriteProt.Text = "Enable property write protection";
			this.enablePropertyWriteProt.UseVisualStyleBackColor = true;
			this.enablePropertyWriteProt.Visible = false;
			// 
			// deactivateProcessDataCombo
			// 
			this.deactivateProcessDataCombo.Enabled = false;
			this.deactivateProcessDataCombo.FormattingEnabled = true;
			this.deactivateProcessDataCombo.Items.AddRange(new object[] {
			"ReadWrite",
			"Read",
			"Write"});
			this.deactivateProcessDataCombo.Location = new System.Drawing.Point(184, 42);
			this.deactivateProcessDataCombo.Name = "deactivateProcessDataCombo";
			this.deactivateProcessDataCombo.Size = new System.Drawing.Size(121, 21);
			this.deactivateProcessDataCombo.TabIndex = 23;
			// 
			// activateProcessDataCombo
			// 
			this.activateProcessDataCombo.Enabled = false;
			this.activateProcessDataCombo.FormattingEnabled = true;
			this.activateProcessDataCombo.Items.AddRange(new object[] {
			"ReadWrite",
			"Read",
			"Write"});
			this.activateProcessDataCombo.Location = new System.Drawing.Point(184, 15);
			this.activateProcessDataCombo.Name = "activateProcessDataCombo";
			this.activateProcessDataCombo.Size = new System.Drawing.Size(121, 21);
			this.activateProcessDataCombo.TabIndex = 22;
			// 
			// priorityBox
			// 
			this.priorityBox.Enabled = false;
			this.priorityBox.FormattingEnabled = true;
			this.priorityBox.Items.AddRange(new object[] {
			"Priority_1",
			"Priority_2",
			"Priority_3",
			"Priority_4",
			"Priority_5",
			"Priority_6",
			"Priority_7",
			"Priority_8",
			"Priority_9",
			"Priority_10",
			"Priority_11",
			"Priority_12",
			"Priority_13",
			"Priority_14",
			"Priority_15",
			"Priority_16"});
			this.priorityBox.Location = new System.Drawing.Point(184, 338);
			this.priorityBox.Name = "priorityBox";
			this.priorityBox.Size = new System.Drawing.Size(121, 21);
			this.priorityBox.TabIndex = 21;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(23, 341);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(38, 13);
			this.label8.TabIndex = 20;
			this.label8.Text = "Priority";
			// 
			// pnOutCycleTimeTextBox
			// 
			this.pnOutCycleTimeTextBox.Enabled = false;
			this.pnOutCycleTimeTextBox.Location = new System.Drawing.Point(184, 312);
			this.pnOutCycleTimeTextBox.Name = "pnOutCycleTimeTextBox";
			this.pnOutCycleTimeTextBox.Size = new System.Drawing.Size(121, 20);
			this.pnOutCycleTimeTextBox.TabIndex = 19;
			this.pnOutCycleTimeTextBox.Text = "1000";
			this.pnOutCycleTimeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.pnOutCycleTimeTextBox.TextChanged += new System.EventHandler(this.pnOutCycleTimeTextBox_TextChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(23, 313);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(81, 13);
			this.label6.TabIndex = 18;
			this.label6.Text = "Cycle Time (ms)";
			// 
			// pdWriteMode
			// 
			this.pdWriteMode.Enabled = false;
			this.pdWriteMode.FormattingEnabled = true;
			this.pdWriteMode.Items.AddRange(new object[] {
			"OnChange",
			"Periodic"});
			this.pdWriteMode.Location = new System.Drawing.Point(184, 284);
			this.pdWriteMode.Name = "pdWriteMode";
			this.pdWriteMode.Size = new System.Drawing.Size(121, 21);
			this.pdWriteMode.TabIndex = 17;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(23, 287);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(129, 13);
			this.label7.TabIndex = 16;
			this.label7.Text = "Process Data Write Mode";
			// 
			// changePdOutCheckBox
			// 
			this.changePdOutCheckBox.AutoSize = true;
			this.changePdOutCheckBox.Location = new System.Drawing.Point(6, 261);
			this.changePdOutCheckBox.Name = "changePdOutCheckBox";
			this.changePdOutCheckBox.Size = new System.Drawing.Size(249, 17);
			this.changePdOutCheckBox.TabIndex = 15;
			this.changePdOutCheckBox.Text = "Change Process Data Out Configuration (Write)";
			this.changePdOutCheckBox.UseVisualStyleBackColor = true;
			this.changePdOutCheckBox.Click += new System.EventHandler(this.changePdOutCheckBox_Click);
			// 
			// covIncrementTextBox
			// 
			this.covIncrementTextBox.Enabled = false;
			this.covIncrementTextBox.Location = new System.Drawing.Point(184, 235);
			this.covIncrementTextBox.Name = "covIncrementTextBox";
			this.covIncrementTextBox.Size = new System.Drawing.Size(121, 20);
			this.covIncrementTextBox.TabIndex = 14;
			this.covIncrementTextBox.Text = "0";
			this.covIncrementTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.covIncrementTextBox.TextChanged += new System.EventHandler(this.covIncrementTextBox_TextChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(23, 236);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(79, 13);
			this.label5.TabIndex = 13;
			this.label5.Text = "COV Increment";
			// 
			// fixTickModuloTextBox
			// 
			this.fixTickModuloTextBox.Enabled = false;
			this.fixTickModuloTextBox.Location = new System.Drawing.Point(184, 111);
			this.fixTickModuloTextBox.Name = "fixTickModuloTextBox";
			this.fixTickModuloTextBox.Size = new System.Drawing.Size(121, 20);
			this.fixTickModuloTextBox.TabIndex = 12;
			this.fixTickModuloTextBox.Text = "0";
			this.fixTickModuloTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.fixTickModuloTextBox.TextChanged += new System.EventHandler(this.fixTickModuloTextBox_TextChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 112);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 13);
			this.label4.TabIndex = 11;
			this.label4.Text = "Tick Modulo";
			// 
			// resubscriptionTextBox
			// 
			this.resubscriptionTextBox.Enabled = false;
			this.resubscriptionTextBox.Location = new System.Drawing.Point(184, 209);
			this.resubscriptionTextBox.Name = "resubscriptionTextBox";
			this.resubscriptionTextBox.Size = new System.Drawing.Size(121, 20);
			this.resubscriptionTextBox.TabIndex = 10;
			this.resubscriptionTextBox.Text = "240";
			this.resubscriptionTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.resubscriptionTextBox.TextChanged += new System.EventHandler(this.resubscriptionTextBox_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(23, 210);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(129, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "Resubscription Interval (s)";
			// 
			// pnInCycleTimeTextBox
			// 
			this.pnInCycleTimeTextBox.Enabled = false;
			this.pnInCycleTimeTextBox.Location = new System.Drawing.Point(184, 183);
			this.pnInCycleTimeTextBox.Name = "pnInCycleTimeTextBox";
			this.pnInCycleTimeTextBox.Size = new System.Drawing.Size(121, 20);
			this.pnInCycleTimeTextBox.TabIndex = 8;
			this.pnInCycleTimeTextBox.Text = "1000";
			this.pnInCycleTimeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.pnInCycleTimeTextBox.TextChanged += new System.EventHandler(this.pnInCycleTimeTextBox_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(23, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Cycle Time (ms)";
			// 
			// pdReadMode
			// 
			this.pdReadMode.Enabled = false;
			this.pdReadMode.FormattingEnabled = true;
			this.pdReadMode.Items.AddRange(new object[] {
			"COV",
			"COV and Polling",
			"Polling"});
			this.pdReadMode.Location = new System.Drawing.Point(184, 155);
			this.pdReadMode.Name = "pdReadMode";
			this.pdReadMode.Size = new System.Drawing.Size(121, 21);
			this.pdReadMode.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(23, 158);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(130, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Process Data Read Mode";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// resetTickModuloCheckBox
			// 
			this.resetTickModuloCheckBox.AutoSize = true;
			this.resetTickModuloCheckBox.Location = new System.Drawing.Point(6, 88);
			this.resetTickModuloCheckBox.Name = "resetTickModuloCheckBox";
			this.resetTickModuloCheckBox.Size = new System.Drawing.Size(254, 17);
			this.resetTickModuloCheckBox.TabIndex = 4;
			this.resetTickModuloCheckBox.Text = "Set fix Process Data Access Time (Tick Modulo)";
			this.resetTickModuloCheckBox.UseVisualStyleBackColor = true;
			this.resetTickModuloCheckBox.Click += new System.EventHandler(this.resetTickModuloCheckBox_Click);
			// 
			// optimizeTickModuloCheckBox
			// 
			this.optimizeTickModuloCheckBox.AutoSize = true;
			this.optimizeTickModuloCheckBox.Location = new System.Drawing.Point(6, 65);
			this.optimizeTickModuloCheckBox.Name = "optimizeTickModuloCheckBox";
			this.optimizeTickModuloCheckBox.Size = new System.Drawing.Size(239, 17);
			this.optimizeTickModuloCheckBox.TabIndex = 3;
			this.optimizeTickModuloCheckBox.Text = "Optimize Process Data Access (Tick Modulo)";
			this.optimizeTickModuloCheckBox.UseVisualStyleBackColor = true;
			this.optimizeTickModuloCheckBox.Click += new System.EventHandler(this.optimizeTickModuloCheckBox_Click);
			// 
			// changePdInCfgCheckBox
			// 
			this.changePdInCfgCheckBox.AutoSize = true;
			this.changePdInCfgCheckBox.Location = new System.Drawing.Point(6, 133);
			this.changePdInCfgCheckBox.Name = "changePdInCfgCheckBox";
			this.changePdInCfgCheckBox.Size = new System.Drawing.Size(242, 17);
			this.changePdInCfgCheckBox.TabIndex = 2;
			this.changePdInCfgCheckBox.Text = "Change Process Data In Configuration (Read)";
			this.changePdInCfgCheckBox.UseVisualStyleBackColor = true;
			this.changePdInCfgCheckBox.Click += new System.EventHandler(this.changePdInCfgCheckBox_Click);
			// 
			// deactivateProcessDataCheckBox
			// 
			this.deactivateProcessDataCheckBox.AutoSize = true;
			this.deactivateProcessDataCheckBox.Location = new System.Drawing.Point(6, 42);
			this.deactivateProcessDataCheckBox.Name = "deactivateProcessDataCheckBox";
			this.deactivateProcessDataCheckBox.Size = new System.Drawing.Size(145, 17);
			this.deactivateProcessDataCheckBox.TabIndex = 1;
			this.deactivateProcessDataCheckBox.Text = "Deactivate Process Data";
			this.deactivateProcessDataCheckBox.UseVisualStyleBackColor = true;
			this.deactivateProcessDataCheckBox.Click += new System.EventHandler(this.deactivateProcessDataCheckBox_Click);
			// 
			// activateProcessDataCheckBox
			// 
			this.activateProcessDataCheckBox.AutoSize = true;
			this.activateProcessDataCheckBox.Location = new System.Drawing.Point(6, 19);
			this.activateProcessDataCheckBox.Name = "activateProcessDataCheckBox";
			this.activateProcessDataCheckBox.Size = new System.Drawing.Size(132, 17);
			this.activateProcessDataCheckBox.TabIndex = 0;
			this.activateProcessDataCheckBox.Text = "Activate Process Data";
			this.activateProcessDataCheckBox.UseVisualStyleBackColor = true;
			this.activateProcessDataCheckBox.Click += new System.EventHandler(this.activateProcessDataCheckBox_Click);
			// 
			// ProcessDataWizardDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(594, 434);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.objPropTabControl);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.applyButton);
			this.Name = "ProcessDataWizardDialog";
			this.Text = "BACnet/IP Property Wizard";
			this.objPropTabControl.ResumeLayout(false);
			this.objectPage.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.propPage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TabControl objPropTabControl;
		private System.Windows.Forms.TabPage objectPage;
		private System.Windows.Forms.TabPage propPage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox activateProcessDataCheckBox;
		private System.Windows.Forms.CheckBox resetTickModuloCheckBox;
		private System.Windows.Forms.CheckBox optimizeTickModuloCheckBox;
		private System.Windows.Forms.CheckBox changePdInCfgCheckBox;
		private System.Windows.Forms.CheckBox deactivateProcessDataCheckBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox resubscriptionTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox pnInCycleTimeTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox pdReadMode;
		private System.Windows.Forms.TextBox fixTickModuloTextBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox priorityBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox pnOutCycleTimeTextBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox pdWriteMode;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox changePdOutCheckBox;
		private System.Windows.Forms.TextBox covIncrementTextBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TreeView objSelectionView;
		private System.Windows.Forms.CheckedListBox propSelectionList;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.ComboBox deactivateProcessDataCombo;
		private System.Windows.Forms.ComboBox activateProcessDataCombo;
		private System.Windows.Forms.CheckBox enablePropertyWriteProt;
	}
}
