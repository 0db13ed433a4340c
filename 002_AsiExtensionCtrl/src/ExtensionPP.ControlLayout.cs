/*
 * Builds the page's control tree, sets sizes and texts, wires event handlers, and docks it over a
 * status strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using TCatSysManagerLib;

using System.Xml;



using TwinCAT.Ads;

#pragma warning disable CS0114

namespace AsiExtensionCtrl
{
    public partial class ExtensionPP : UserControl, ITcSmExtensionPP3
    {

        /// <summary>
        /// Layout stays suspended until every child is configured, so containers lay out once at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtensionPP));
            this.splitContainer0 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpASILists = new System.Windows.Forms.TableLayoutPanel();
            this.lvwASILists = new System.Windows.Forms.ListView();
            this.columnHeader3 = (new System.Windows.Forms.ColumnHeader());
            this.columnHeader4 = (new System.Windows.Forms.ColumnHeader());
            this.cboASILists = new System.Windows.Forms.ComboBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.cmdASISysOverview = new System.Windows.Forms.Button();
            this.cmdASIOptions = new System.Windows.Forms.Button();
            this.cmdASITerminalView = new System.Windows.Forms.Button();
            this.panel_AsiSysOverview = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label_NEX = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label_DNP = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label_DPA = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.slaveProcessDataControl24 = new AsiExtensionCtrl.SlaveProcessDataControl2();
            this.label8 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.slaveProcessDataControl23 = new AsiExtensionCtrl.SlaveProcessDataControl2();
            this.label5 = new System.Windows.Forms.Label();
            this.panLegendStartup = new System.Windows.Forms.Panel();
            this.slaveProcessDataControl21 = new AsiExtensionCtrl.SlaveProcessDataControl2();
            this.label24 = new System.Windows.Forms.Label();
            this.panLegendSettingsModified = new System.Windows.Forms.Panel();
            this.slaveProcessDataControl22 = new AsiExtensionCtrl.SlaveProcessDataControl2();
            this.label32 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.panSysOverview = new System.Windows.Forms.Panel();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cmsViewOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showOnlyDetectedSlavesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.showProcessDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAllSlaveIDCodesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSlaveProcessDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.showSlaveValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.chkHexView = new System.Windows.Forms.ToolStripMenuItem();
            this.hideLegendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanel_A = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel_B = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.slaveProcessDataControl_Slave0 = new AsiExtensionCtrl.SlaveProcessDataControl2();
            this.panel15 = new System.Windows.Forms.Panel();
            this.lblSlaveOverview = new System.Windows.Forms.Label();
            this.panel16 = new System.Windows.Forms.Panel();
            this.optExpertMode = new System.Windows.Forms.RadioButton();
            this.optEasyMode = new System.Windows.Forms.RadioButton();
            this.cmdViewOptions = new System.Windows.Forms.Button();
            this.panel_TerminalData = new System.Windows.Forms.Panel();
            this.pictureBox_ASiPower24 = new System.Windows.Forms.PictureBox();
            this.textBox_ExtensionDllVersion = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.textBox_FirmwareVersion = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.groupBox_Control = new System.Windows.Forms.GroupBox();
            this.button_M4SlaveSupport = new System.Windows.Forms.Button();
            this.button_togglePower24 = new System.Windows.Forms.Button();
            this.button_GoConfigMode = new System.Windows.Forms.Button();
            this.button_GoProtectedMode = new System.Windows.Forms.Button();
            this.checkBox_DataExchActive = new System.Windows.Forms.CheckBox();
            this.checkBox_GoOfflineMode = new System.Windows.Forms.CheckBox();
            this.checkBox_AutoProgEna = new System.Windows.Forms.CheckBox();
            this.groupBox_Status = new System.Windows.Forms.GroupBox();
            this.checkBox_M4SupportActive = new System.Windows.Forms.CheckBox();
            this.checkBox_Power24Fail = new System.Windows.Forms.CheckBox();
            this.checkBox_Power24ModeEnabled = new System.Windows.Forms.CheckBox();
            this.textBox_ASI_Phase = new System.Windows.Forms.TextBox();
            this.label_ASI_Phase = new System.Windows.Forms.Label();
            this.checkBox_SyncError = new System.Windows.Forms.CheckBox();
            this.checkBox_NormalOp = new System.Windows.Forms.CheckBox();
            this.checkBox_OfflineReady = new System.Windows.Forms.CheckBox();
            this.checkBox_SlaveWithAddr0 = new System.Windows.Forms.CheckBox();
            this.checkBox_ProMoActive = new System.Windows.Forms.CheckBox();
            this.checkBox_AutoAddrAva = new System.Windows.Forms.CheckBox();
            this.checkBox_AutoAddrEna = new System.Windows.Forms.CheckBox();
            this.checkBox_PowerFail = new System.Windows.Forms.CheckBox();
            this.checkBox_ConfigOK = new System.Windows.Forms.CheckBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label_NotSupported = new System.Windows.Forms.Label();
            this.statusStrip_Status = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_TargetStatus = new System.Windows.Forms.ToolStripDropDownButton();
            this.oPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sAFEOPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pREOPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.toggleOnlineOfflineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel_AsiPowerStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_AsiMode = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripStatusLabel_DataExchange = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripStatusLabel_ConfigOK = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_PeripheralFault = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusMessages = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.bgwUpdateProcessData = new System.ComponentModel.BackgroundWorker();
            this.cmsOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.scanAnalogPDOAssignmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuProjectDetectedSlaves = new System.Windows.Forms.ToolStripMenuItem();
            this.loadSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.clearStartupEntryListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRestoreFactoryDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.autoBootInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.protectedModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsSlaveContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.slaveInProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeAnalogRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer0.Panel1.SuspendLayout();
            this.splitContainer0.Panel2.SuspendLayout();
            this.splitContainer0.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tlpASILists.SuspendLayout();
            this.panel7.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel_AsiSysOverview.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panLegendStartup.SuspendLayout();
            this.panLegendSettingsModified.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panSysOverview.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.cmsViewOptions.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel_TerminalData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ASiPower24)).BeginInit();
            this.groupBox_Control.SuspendLayout();
            this.groupBox_Status.SuspendLayout();
            this.statusStrip_Status.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.cmsOptions.SuspendLayout();
            this.cmsSlaveContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer0
            // 
            this.splitContainer0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer0.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer0.Location = new System.Drawing.Point(3, 3);
            this.splitContainer0.Name = "splitContainer0";
            // 
            // splitContainer0.Panel1
            // 
            this.splitContainer0.Panel1.Controls.Add(this.tableLayoutPanel2);
            this.splitContainer0.Panel1MinSize = 70;
            // 
            // splitContainer0.Panel2
            // 
            this.splitContainer0.Panel2.Controls.Add(this.panel_AsiSysOverview);
            this.splitContainer0.Panel2.Controls.Add(this.panel_TerminalData);
            this.splitContainer0.Size = new System.Drawing.Size(1183, 637);
            this.splitContainer0.SplitterDistance = 236;
            this.splitContainer0.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tlpASILists, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel7, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 122F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(236, 637);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // tlpASILists
            // 
            this.tlpASILists.ColumnCount = 1;
            this.tlpASILists.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpASILists.Controls.Add(this.lvwASILists, 0, 1);
            this.tlpASILists.Controls.Add(this.cboASILists, 0, 0);
            this.tlpASILists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpASILists.Location = new System.Drawing.Point(3, 125);
            this.tlpASILists.Name = "tlpASILists";
            this.tlpASILists.RowCount = 2;
            this.tlpASILists.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpASILists.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpASILists.Size = new System.Drawing.Size(230, 509);
            this.tlpASILists.TabIndex = 2;
            // 
            // lvwASILists
            // 
            this.lvwASILists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvwASILists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwASILists.FullRowSelect = true;
            this.lvwASILists.GridLines = true;
            this.lvwASILists.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwASILists.Location = new System.Drawing.Point(3, 33);
            this.lvwASILists.MultiSelect = false;
            this.lvwASILists.Name = "lvwASILists";
            this.lvwASILists.ShowGroups = false;
            this.lvwASILists.Size = new System.Drawing.Size(224, 473);
            this.lvwASILists.TabIndex = 4;
            this.lvwASILists.TabStop = false;
            this.lvwASILists.UseCompatibleStateImageBehavior = false;
            this.lvwASILists.View = System.Windows.Forms.View.Details;
            this.lvwASILists.Click += new System.EventHandler(this.lvwASILists_Click);
            this.lvwASILists.DoubleClick += new System.EventHandler(this.lvwASILists_DoubleClick);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Addr.";
            this.columnHeader3.Width = 37;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Status";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader4.Width = 114;
            // 
            // cboASILists
            // 
            this.cboASILists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboASILists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboASILists.FormattingEnabled = true;
            this.cboASILists.Items.AddRange(new object[] {
            "Detected Slaves (LDS)",
            "Activated Slaves (LAS)",
            "Projected Slaves (LPS)",
            "Peripheral Faults (LPF)",
            "Analog Slaves",
            "Safety Slaves"});
            this.cboASILists.Location = new System.Drawing.Point(3, 3);
            this.cboASILists.Name = "cboASILists";
            this.cboASILists.Size = new System.Drawing.Size(224, 21);
            this.cboASILists.TabIndex = 0;
            this.cboASILists.SelectionChangeCommitted += new System.EventHandler(this.cboASILists_SelectionChangeCommitted);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.tableLayoutPanel3);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(3, 3);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(230, 116);
            this.panel7.TabIndex = 3;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.cmdASISysOverview, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cmdASIOptions, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.cmdASITerminalView, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(230, 116);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // cmdASISysOverview
            // 
            this.cmdASISysOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdASISysOverview.FlatAppearance.BorderSize = 2;
            this.cmdASISysOverview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdASISysOverview.Location = new System.Drawing.Point(3, 3);
            this.cmdASISysOverview.Name = "cmdASISysOverview";
            this.cmdASISysOverview.Size = new System.Drawing.Size(224, 32);
            this.cmdASISysOverview.TabIndex = 0;
            this.cmdASISysOverview.Text = "ASI System Overview";
            this.cmdASISysOverview.UseVisualStyleBackColor = true;
            this.cmdASISysOverview.Click += new System.EventHandler(this.cmdASISysOverview_Click);
            // 
            // cmdASIOptions
            // 
            this.cmdASIOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdASIOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdASIOptions.Location = new System.Drawing.Point(3, 80);
            this.cmdASIOptions.Name = "cmdASIOptions";
            this.cmdASIOptions.Size = new System.Drawing.Size(224, 33);
            this.cmdASIOptions.TabIndex = 3;
            this.cmdASIOptions.Text = "Options";
            this.cmdASIOptions.UseVisualStyleBackColor = true;
            this.cmdASIOptions.Click += new System.EventHandler(this.cmdASIOptions_Click);
            // 
            // cmdASITerminalView
            // 
            this.cmdASITerminalView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdASITerminalView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdASITerminalView.Location = new System.Drawing.Point(3, 41);
            this.cmdASITerminalView.Name = "cmdASITerminalView";
            this.cmdASITerminalView.Size = new System.Drawing.Size(224, 33);
            this.cmdASITerminalView.TabIndex = 1;
            this.cmdASITerminalView.Text = "ASI Master EL6201";
            this.cmdASITerminalView.UseVisualStyleBackColor = true;
            this.cmdASITerminalView.Click += new System.EventHandler(this.cmdASITerminalView_Click);
            // 
            // panel_AsiSysOverview
            // 
            this.panel_AsiSysOverview.Controls.Add(this.tableLayoutPanel4);
            this.panel_AsiSysOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AsiSysOverview.Location = new System.Drawing.Point(0, 0);
            this.panel_AsiSysOverview.Name = "panel_AsiSysOverview";
            this.panel_AsiSysOverview.Size = new System.Drawing.Size(943, 637);
            this.panel_AsiSysOverview.TabIndex = 3;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.panSysOverview, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(943, 637);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel2.Controls.Add(this.panel4);
            this.flowLayoutPanel2.Controls.Add(this.panel2);
            this.flowLayoutPanel2.Controls.Add(this.panel11);
            this.flowLayoutPanel2.Controls.Add(this.panel1);
            this.flowLayoutPanel2.Controls.Add(this.panel3);
            this.flowLayoutPanel2.Controls.Add(this.panel8);
            this.flowLayoutPanel2.Controls.Add(this.panLegendStartup);
            this.flowLayoutPanel2.Controls.Add(this.panLegendSettingsModified);
            this.flowLayoutPanel2.Controls.Add(this.panel9);
            this.flowLayoutPanel2.Controls.Add(this.panel10);
            this.flowLayoutPanel2.Controls.Add(this.panel12);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 579);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(937, 55);
            this.flowLayoutPanel2.TabIndex = 123;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pictureBox4);
            this.panel4.Controls.Add(this.label_NEX);
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(80, 16);
            this.panel4.TabIndex = 3;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox4.InitialImage")));
            this.pictureBox4.Location = new System.Drawing.Point(1, 1);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(15, 15);
            this.pictureBox4.TabIndex = 9;
            this.pictureBox4.TabStop = false;
            // 
            // label_NEX
            // 
            this.label_NEX.AutoSize = true;
            this.label_NEX.Location = new System.Drawing.Point(17, 0);
            this.label_NEX.Name = "label_NEX";
            this.label_NEX.Size = new System.Drawing.Size(62, 13);
            this.label_NEX.TabIndex = 8;
            this.label_NEX.Text = "Not existing";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.pictureBox2);
            this.panel2.Controls.Add(this.label_DNP);
            this.panel2.Location = new System.Drawing.Point(89, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(70, 16);
            this.panel2.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(478, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(138, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Detected, but not Projected";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(1, 1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(15, 15);
            this.pictureBox2.TabIndex = 5;
            this.pictureBox2.TabStop = false;
            // 
            // label_DNP
            // 
            this.label_DNP.AutoSize = true;
            this.label_DNP.Location = new System.Drawing.Point(17, 0);
            this.label_DNP.Name = "label_DNP";
            this.label_DNP.Size = new System.Drawing.Size(51, 13);
            this.label_DNP.TabIndex = 4;
            this.label_DNP.Text = "Detected";
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.pictureBox5);
            this.panel11.Controls.Add(this.label7);
            this.panel11.Location = new System.Drawing.Point(165, 3);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(154, 16);
            this.panel11.TabIndex = 15;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox5.InitialImage")));
            this.pictureBox5.Location = new System.Drawing.Point(1, 1);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(15, 15);
            this.pictureBox5.TabIndex = 7;
            this.pictureBox5.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(22, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(119, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Detected and activated";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label_DPA);
            this.panel1.Location = new System.Drawing.Point(325, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(140, 16);
            this.panel1.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(1, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(15, 15);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label_DPA
            // 
            this.label_DPA.AutoSize = true;
            this.label_DPA.Location = new System.Drawing.Point(17, 0);
            this.label_DPA.Name = "label_DPA";
            this.label_DPA.Size = new System.Drawing.Size(120, 13);
            this.label_DPA.TabIndex = 2;
            this.label_DPA.Text = "Projected and activated";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.slaveProcessDataControl24);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Location = new System.Drawing.Point(471, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(196, 19);
            this.panel3.TabIndex = 16;
            // 
            // slaveProcessDataControl24
            // 
            this.slaveProcessDataControl24.EasyMode = true;
            this.slaveProcessDataControl24.HexView = true;
            this.slaveProcessDataControl24.IoType = AsiExtensionCtrl.SlaveProcessDataControl2.IO_Type.NOTYPE;
            this.slaveProcessDataControl24.IsAnalogSlave = false;
            this.slaveProcessDataControl24.isCTT2Slave = false;
            this.slaveProcessDataControl24.isPlacebo = true;
            this.slaveProcessDataControl24.IsProjected = false;
            this.slaveProcessDataControl24.IsProjectedAsStartup = false;
            this.slaveProcessDataControl24.Location = new System.Drawing.Point(1, 0);
            this.slaveProcessDataControl24.M4Support = 0;
            this.slaveProcessDataControl24.Margin = new System.Windows.Forms.Padding(4);
            this.slaveProcessDataControl24.MaxAnalogValue = ((ushort)(65535));
            this.slaveProcessDataControl24.MinAnalogValue = ((ushort)(0));
            this.slaveProcessDataControl24.Name = "slaveProcessDataControl24";
            this.slaveProcessDataControl24.PeripheralFault = false;
            this.slaveProcessDataControl24.SettingsModified = false;
            this.slaveProcessDataControl24.Size = new System.Drawing.Size(48, 18);
            this.slaveProcessDataControl24.SlaveAddrText = "";
            this.slaveProcessDataControl24.SlaveState = AsiExtensionCtrl.SlaveProcessDataControl2.StateColors.GRAY;
            this.slaveProcessDataControl24.SlaveTag = 0;
            this.slaveProcessDataControl24.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(51, 1);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(136, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "Projected, but not detected";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.slaveProcessDataControl23);
            this.panel8.Controls.Add(this.label5);
            this.panel8.Location = new System.Drawing.Point(673, 3);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(201, 19);
            this.panel8.TabIndex = 12;
            // 
            // slaveProcessDataControl23
            // 
            this.slaveProcessDataControl23.EasyMode = true;
            this.slaveProcessDataControl23.HexView = true;
            this.slaveProcessDataControl23.IoType = AsiExtensionCtrl.SlaveProcessDataControl2.IO_Type.NOTYPE;
            this.slaveProcessDataControl23.IsAnalogSlave = false;
            this.slaveProcessDataControl23.isCTT2Slave = false;
            this.slaveProcessDataControl23.isPlacebo = true;
            this.slaveProcessDataControl23.IsProjected = false;
            this.slaveProcessDataControl23.IsProjectedAsStartup = false;
            this.slaveProcessDataControl23.Location = new System.Drawing.Point(1, 0);
            this.slaveProcessDataControl23.M4Support = 0;
            this.slaveProcessDataControl23.Margin = new System.Windows.Forms.Padding(4);
            this.slaveProcessDataControl23.MaxAnalogValue = ((ushort)(65535));
            this.slaveProcessDataControl23.MinAnalogValue = ((ushort)(0));
            this.slaveProcessDataControl23.Name = "slaveProcessDataControl23";
            this.slaveProcessDataControl23.PeripheralFault = false;
            this.slaveProcessDataControl23.SettingsModified = false;
            this.slaveProcessDataControl23.Size = new System.Drawing.Size(48, 18);
            this.slaveProcessDataControl23.SlaveAddrText = "";
            this.slaveProcessDataControl23.SlaveState = AsiExtensionCtrl.SlaveProcessDataControl2.StateColors.GRAY;
            this.slaveProcessDataControl23.SlaveTag = 0;
            this.slaveProcessDataControl23.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(55, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(138, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Projected, but not activated";
            // 
            // panLegendStartup
            // 
            this.panLegendStartup.Controls.Add(this.slaveProcessDataControl21);
            this.panLegendStartup.Controls.Add(this.label24);
            this.panLegendStartup.Location = new System.Drawing.Point(3, 28);
            this.panLegendStartup.Name = "panLegendStartup";
            this.panLegendStartup.Size = new System.Drawing.Size(156, 18);
            this.panLegendStartup.TabIndex = 4;
            this.panLegendStartup.Visible = false;
            // 
            // slaveProcessDataControl21
            // 
            this.slaveProcessDataControl21.EasyMode = true;
            this.slaveProcessDataControl21.HexView = true;
            this.slaveProcessDataControl21.IoType = AsiExtensionCtrl.SlaveProcessDataControl2.IO_Type.NOTYPE;
            this.slaveProcessDataControl21.IsAnalogSlave = false;
            this.slaveProcessDataControl21.isCTT2Slave = false;
            this.slaveProcessDataControl21.isPlacebo = true;
            this.slaveProcessDataControl21.IsProjected = false;
            this.slaveProcessDataControl21.IsProjectedAsStartup = false;
            this.slaveProcessDataControl21.Location = new System.Drawing.Point(3, 0);
            this.slaveProcessDataControl21.M4Support = 0;
            this.slaveProcessDataControl21.Margin = new System.Windows.Forms.Padding(4);
            this.slaveProcessDataControl21.MaxAnalogValue = ((ushort)(65535));
            this.slaveProcessDataControl21.MinAnalogValue = ((ushort)(0));
            this.slaveProcessDataControl21.Name = "slaveProcessDataControl21";
            this.slaveProcessDataControl21.PeripheralFault = false;
            this.slaveProcessDataControl21.SettingsModified = false;
            this.slaveProcessDataControl21.Size = new System.Drawing.Size(43, 18);
            this.slaveProcessDataControl21.SlaveAddrText = "";
            this.slaveProcessDataControl21.SlaveState = AsiExtensionCtrl.SlaveProcessDataControl2.StateColors.GRAY;
            this.slaveProcessDataControl21.SlaveTag = 0;
            this.slaveProcessDataControl21.TabIndex = 7;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(52, 1);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(99, 13);
            this.label24.TabIndex = 6;
            this.label24.Text = "Projected at startup";
            // 
            // panLegendSettingsModified
            // 
            this.panLegendSettingsModified.Controls.Add(this.slaveProcessDataControl22);
            this.panLegendSettingsModified.Controls.Add(this.label32);
            this.panLegendSettingsModified.Location = new System.Drawing.Point(165, 28);
            this.panLegendSettingsModified.Name = "panLegendSettingsModified";
            this.panLegendSettingsModified.Size = new System.Drawing.Size(142, 18);
            this.panLegendSettingsModified.TabIndex = 5;
            this.panLegendSettingsModified.Visible = false;
            // 
            // slaveProcessDataControl22
            // 
            this.slaveProcessDataControl22.EasyMode = true;
            this.slaveProcessDataControl22.HexView = true;
            this.slaveProcessDataControl22.IoType = AsiExtensionCtrl.SlaveProcessDataControl2.IO_Type.NOTYPE;
            this.slaveProcessDataControl22.IsAnalogSlave = false;
            this.slaveProcessDataControl22.isCTT2Slave = false;
            this.slaveProcessDataControl22.isPlacebo = true;
            this.slaveProcessDataControl22.IsProjected = false;
            this.slaveProcessDataControl22.IsProjectedAsStartup = false;
            this.slaveProcessDataControl22.Location = new System.Drawing.Point(1, 0);
            this.slaveProcessDataControl22.M4Support = 0;
            this.slaveProcessDataControl22.Margin = new System.Windows.Forms.Padding(4);
            this.slaveProcessDataControl22.MaxAnalogValue = ((ushort)(65535));
            this.slaveProcessDataControl22.MinAnalogValue = ((ushort)(0));
            this.slaveProcessDataControl22.Name = "slaveProcessDataControl22";
            this.slaveProcessDataControl22.PeripheralFault = false;
            this.slaveProcessDataControl22.SettingsModified = false;
            this.slaveProcessDataControl22.Size = new System.Drawing.Size(48, 18);
            this.slaveProcessDataControl22.SlaveAddrText = "";
            this.slaveProcessDataControl22.SlaveState = AsiExtensionCtrl.SlaveProcessDataControl2.StateColors.GRAY;
            this.slaveProcessDataControl22.SlaveTag = 0;
            this.slaveProcessDataControl22.TabIndex = 7;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(52, 1);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(87, 13);
            this.label32.TabIndex = 6;
            this.label32.Text = "Settings modified";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.label1);
            this.panel9.Controls.Add(this.label2);
            this.panel9.Location = new System.Drawing.Point(313, 28);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(159, 19);
            this.panel9.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 15);
            this.label1.TabIndex = 9;
            this.label1.Text = "##A/B";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(53, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "No peripheral fault";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.label3);
            this.panel10.Controls.Add(this.label4);
            this.panel10.Location = new System.Drawing.Point(478, 28);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(177, 22);
            this.panel10.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(3, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 15);
            this.label3.TabIndex = 9;
            this.label3.Text = "##A/B";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(52, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(122, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Peripheral fault detected";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.label9);
            this.panel12.Controls.Add(this.label10);
            this.panel12.Location = new System.Drawing.Point(661, 28);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(159, 19);
            this.panel12.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(3, 3);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(44, 15);
            this.label9.TabIndex = 9;
            this.label9.Text = "##A/B";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(53, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(82, 13);
            this.label10.TabIndex = 10;
            this.label10.Text = "Projected Slave";
            // 
            // panSysOverview
            // 
            this.panSysOverview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panSysOverview.Controls.Add(this.tableLayoutPanel5);
            this.panSysOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panSysOverview.Location = new System.Drawing.Point(3, 3);
            this.panSysOverview.Name = "panSysOverview";
            this.panSysOverview.Size = new System.Drawing.Size(937, 570);
            this.panSysOverview.TabIndex = 1;
            this.panSysOverview.Text = "ASI System Overview";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel6, 0, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(935, 568);
            this.tableLayoutPanel5.TabIndex = 127;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.LightGray;
            this.splitContainer1.ContextMenuStrip = this.cmsViewOptions;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 47);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.flowLayoutPanel_A);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel_B);
            this.splitContainer1.Size = new System.Drawing.Size(929, 518);
            this.splitContainer1.SplitterDistance = 464;
            this.splitContainer1.TabIndex = 125;
            // 
            // cmsViewOptions
            // 
            this.cmsViewOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsViewOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showOnlyDetectedSlavesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.showProcessDataToolStripMenuItem,
            this.showAllSlaveIDCodesToolStripMenuItem,
            this.showSlaveProcessDataToolStripMenuItem,
            this.toolStripMenuItem3,
            this.showSlaveValuesToolStripMenuItem,
            this.toolStripMenuItem2,
            this.refreshToolStripMenuItem,
            this.toolStripMenuItem10,
            this.chkHexView,
            this.hideLegendToolStripMenuItem});
            this.cmsViewOptions.Name = "cmsViewOptions";
            this.cmsViewOptions.Size = new System.Drawing.Size(324, 204);
            // 
            // showOnlyDetectedSlavesToolStripMenuItem
            // 
            this.showOnlyDetectedSlavesToolStripMenuItem.CheckOnClick = true;
            this.showOnlyDetectedSlavesToolStripMenuItem.Name = "showOnlyDetectedSlavesToolStripMenuItem";
            this.showOnlyDetectedSlavesToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.showOnlyDetectedSlavesToolStripMenuItem.Text = "Hide not existing Slaves in Overview";
            this.showOnlyDetectedSlavesToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.showOnlyDetectedSlavesToolStripMenuItem_CheckedChanged);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(320, 6);
            // 
            // showProcessDataToolStripMenuItem
            // 
            this.showProcessDataToolStripMenuItem.CheckOnClick = true;
            this.showProcessDataToolStripMenuItem.Name = "showProcessDataToolStripMenuItem";
            this.showProcessDataToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.showProcessDataToolStripMenuItem.Text = "Show Slave Details";
            this.showProcessDataToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showProcessDataToolStripMenuItem_CheckedChanged_1);
            // 
            // showAllSlaveIDCodesToolStripMenuItem
            // 
            this.showAllSlaveIDCodesToolStripMenuItem.CheckOnClick = true;
            this.showAllSlaveIDCodesToolStripMenuItem.Enabled = false;
            this.showAllSlaveIDCodesToolStripMenuItem.Name = "showAllSlaveIDCodesToolStripMenuItem";
            this.showAllSlaveIDCodesToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.showAllSlaveIDCodesToolStripMenuItem.Text = "Show Slave Info Data";
            this.showAllSlaveIDCodesToolStripMenuItem.Click += new System.EventHandler(this.showAllSlaveIDCodesToolStripMenuItem_Click);
            // 
            // showSlaveProcessDataToolStripMenuItem
            // 
            this.showSlaveProcessDataToolStripMenuItem.Checked = true;
            this.showSlaveProcessDataToolStripMenuItem.CheckOnClick = true;
            this.showSlaveProcessDataToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showSlaveProcessDataToolStripMenuItem.Enabled = false;
            this.showSlaveProcessDataToolStripMenuItem.Name = "showSlaveProcessDataToolStripMenuItem";
            this.showSlaveProcessDataToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.showSlaveProcessDataToolStripMenuItem.Text = "Show Slave Process Data";
            this.showSlaveProcessDataToolStripMenuItem.Click += new System.EventHandler(this.showSlaveProcessDataToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(320, 6);
            // 
            // showSlaveValuesToolStripMenuItem
            // 
            this.showSlaveValuesToolStripMenuItem.Checked = true;
            this.showSlaveValuesToolStripMenuItem.CheckOnClick = true;
            this.showSlaveValuesToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showSlaveValuesToolStripMenuItem.Name = "showSlaveValuesToolStripMenuItem";
            this.showSlaveValuesToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.showSlaveValuesToolStripMenuItem.Text = "Refresh Slave Values when DataExchange active";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(320, 6);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(320, 6);
            // 
            // chkHexView
            // 
            this.chkHexView.Checked = true;
            this.chkHexView.CheckOnClick = true;
            this.chkHexView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHexView.Name = "chkHexView";
            this.chkHexView.Size = new System.Drawing.Size(323, 22);
            this.chkHexView.Text = "Hex View";
            this.chkHexView.CheckStateChanged += new System.EventHandler(this.chkHexView_CheckStateChanged);
            // 
            // hideLegendToolStripMenuItem
            // 
            this.hideLegendToolStripMenuItem.CheckOnClick = true;
            this.hideLegendToolStripMenuItem.Name = "hideLegendToolStripMenuItem";
            this.hideLegendToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.hideLegendToolStripMenuItem.Text = "Hide Legend";
            this.hideLegendToolStripMenuItem.CheckedChanged += new System.EventHandler(this.hideLegendToolStripMenuItem_CheckedChanged);
            // 
            // flowLayoutPanel_A
            // 
            this.flowLayoutPanel_A.AutoScroll = true;
            this.flowLayoutPanel_A.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel_A.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel_A.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel_A.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel_A.Name = "flowLayoutPanel_A";
            this.flowLayoutPanel_A.Size = new System.Drawing.Size(464, 518);
            this.flowLayoutPanel_A.TabIndex = 0;
            this.flowLayoutPanel_A.Paint += new System.Windows.Forms.PaintEventHandler(this.flowLayoutPanel_A_Paint);
            this.flowLayoutPanel_A.MouseEnter += new System.EventHandler(this.flowLayoutPanel_A_MouseEnter);
            // 
            // flowLayoutPanel_B
            // 
            this.flowLayoutPanel_B.AutoScroll = true;
            this.flowLayoutPanel_B.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel_B.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel_B.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel_B.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel_B.Name = "flowLayoutPanel_B";
            this.flowLayoutPanel_B.Size = new System.Drawing.Size(461, 518);
            this.flowLayoutPanel_B.TabIndex = 1;
            this.flowLayoutPanel_B.Paint += new System.Windows.Forms.PaintEventHandler(this.flowLayoutPanel_B_Paint);
            this.flowLayoutPanel_B.MouseEnter += new System.EventHandler(this.flowLayoutPanel_B_MouseEnter);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 319F));
            this.tableLayoutPanel6.Controls.Add(this.panel14, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.panel15, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.panel16, 2, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(929, 38);
            this.tableLayoutPanel6.TabIndex = 126;
            this.tableLayoutPanel6.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel6_Paint);
            // 
            // panel14
            // 
            this.panel14.AutoSize = true;
            this.panel14.Controls.Add(this.slaveProcessDataControl_Slave0);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel14.Location = new System.Drawing.Point(3, 3);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(56, 32);
            this.panel14.TabIndex = 0;
            // 
            // slaveProcessDataControl_Slave0
            // 
            this.slaveProcessDataControl_Slave0.EasyMode = true;
            this.slaveProcessDataControl_Slave0.HexView = true;
            this.slaveProcessDataControl_Slave0.IoType = AsiExtensionCtrl.SlaveProcessDataControl2.IO_Type.NOTYPE;
            this.slaveProcessDataControl_Slave0.IsAnalogSlave = false;
            this.slaveProcessDataControl_Slave0.isCTT2Slave = false;
            this.slaveProcessDataControl_Slave0.isPlacebo = true;
            this.slaveProcessDataControl_Slave0.IsProjected = false;
            this.slaveProcessDataControl_Slave0.IsProjectedAsStartup = false;
            this.slaveProcessDataControl_Slave0.Location = new System.Drawing.Point(2, 4);
            this.slaveProcessDataControl_Slave0.M4Support = 0;
            this.slaveProcessDataControl_Slave0.Margin = new System.Windows.Forms.Padding(4);
            this.slaveProcessDataControl_Slave0.MaxAnalogValue = ((ushort)(65535));
            this.slaveProcessDataControl_Slave0.MinAnalogValue = ((ushort)(0));
            this.slaveProcessDataControl_Slave0.Name = "slaveProcessDataControl_Slave0";
            this.slaveProcessDataControl_Slave0.PeripheralFault = false;
            this.slaveProcessDataControl_Slave0.SettingsModified = false;
            this.slaveProcessDataControl_Slave0.Size = new System.Drawing.Size(48, 17);
            this.slaveProcessDataControl_Slave0.SlaveAddrText = "0";
            this.slaveProcessDataControl_Slave0.SlaveState = AsiExtensionCtrl.SlaveProcessDataControl2.StateColors.GRAY;
            this.slaveProcessDataControl_Slave0.SlaveTag = 0;
            this.slaveProcessDataControl_Slave0.TabIndex = 122;
            this.slaveProcessDataControl_Slave0.Tag = "0";
            this.slaveProcessDataControl_Slave0.Load += new System.EventHandler(this.slaveProcessDataControl_Slave0_Load);
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.lblSlaveOverview);
            this.panel15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel15.Location = new System.Drawing.Point(65, 3);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(542, 32);
            this.panel15.TabIndex = 1;
            // 
            // lblSlaveOverview
            // 
            this.lblSlaveOverview.AutoSize = true;
            this.lblSlaveOverview.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSlaveOverview.Location = new System.Drawing.Point(3, 5);
            this.lblSlaveOverview.Name = "lblSlaveOverview";
            this.lblSlaveOverview.Size = new System.Drawing.Size(145, 16);
            this.lblSlaveOverview.TabIndex = 129;
            this.lblSlaveOverview.Text = "ASi-Slave Overview";
            // 
            // panel16
            // 
            this.panel16.Controls.Add(this.optExpertMode);
            this.panel16.Controls.Add(this.optEasyMode);
            this.panel16.Controls.Add(this.cmdViewOptions);
            this.panel16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel16.Location = new System.Drawing.Point(613, 3);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(313, 32);
            this.panel16.TabIndex = 2;
            // 
            // optExpertMode
            // 
            this.optExpertMode.AutoSize = true;
            this.optExpertMode.Location = new System.Drawing.Point(115, 5);
            this.optExpertMode.Name = "optExpertMode";
            this.optExpertMode.Size = new System.Drawing.Size(104, 17);
            this.optExpertMode.TabIndex = 128;
            this.optExpertMode.Text = "Advanced Mode";
            this.optExpertMode.UseVisualStyleBackColor = true;
            this.optExpertMode.CheckedChanged += new System.EventHandler(this.optExpertMode_CheckedChanged);
            // 
            // optEasyMode
            // 
            this.optEasyMode.AutoSize = true;
            this.optEasyMode.Checked = true;
            this.optEasyMode.Location = new System.Drawing.Point(8, 5);
            this.optEasyMode.Name = "optEasyMode";
            this.optEasyMode.Size = new System.Drawing.Size(98, 17);
            this.optEasyMode.TabIndex = 127;
            this.optEasyMode.TabStop = true;
            this.optEasyMode.Text = "Standard Mode";
            this.optEasyMode.UseVisualStyleBackColor = true;
            this.optEasyMode.CheckedChanged += new System.EventHandler(this.optEasyMode_CheckedChanged);
            // 
            // cmdViewOptions
            // 
            this.cmdViewOptions.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdViewOptions.Location = new System.Drawing.Point(238, 1);
            this.cmdViewOptions.Name = "cmdViewOptions";
            this.cmdViewOptions.Size = new System.Drawing.Size(75, 28);
            this.cmdViewOptions.TabIndex = 126;
            this.cmdViewOptions.Text = "View";
            this.cmdViewOptions.UseVisualStyleBackColor = true;
            this.cmdViewOptions.Click += new System.EventHandler(this.cmdViewOptions_Click);
            // 
            // panel_TerminalData
            // 
            this.panel_TerminalData.Controls.Add(this.pictureBox_ASiPower24);
            this.panel_TerminalData.Controls.Add(this.textBox_ExtensionDllVersion);
            this.panel_TerminalData.Controls.Add(this.label33);
            this.panel_TerminalData.Controls.Add(this.textBox_FirmwareVersion);
            this.panel_TerminalData.Controls.Add(this.label28);
            this.panel_TerminalData.Controls.Add(this.groupBox_Control);
            this.panel_TerminalData.Controls.Add(this.groupBox_Status);
            this.panel_TerminalData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_TerminalData.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel_TerminalData.Location = new System.Drawing.Point(0, 0);
            this.panel_TerminalData.Name = "panel_TerminalData";
            this.panel_TerminalData.Size = new System.Drawing.Size(943, 637);
            this.panel_TerminalData.TabIndex = 4;
            // 
            // pictureBox_ASiPower24
            // 
            this.pictureBox_ASiPower24.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_ASiPower24.Image")));
            this.pictureBox_ASiPower24.Location = new System.Drawing.Point(265, -1);
            this.pictureBox_ASiPower24.Name = "pictureBox_ASiPower24";
            this.pictureBox_ASiPower24.Size = new System.Drawing.Size(92, 77);
            this.pictureBox_ASiPower24.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_ASiPower24.TabIndex = 9;
            this.pictureBox_ASiPower24.TabStop = false;
            // 
            // textBox_ExtensionDllVersion
            // 
            this.textBox_ExtensionDllVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ExtensionDllVersion.Location = new System.Drawing.Point(121, 42);
            this.textBox_ExtensionDllVersion.Name = "textBox_ExtensionDllVersion";
            this.textBox_ExtensionDllVersion.ReadOnly = true;
            this.textBox_ExtensionDllVersion.Size = new System.Drawing.Size(129, 20);
            this.textBox_ExtensionDllVersion.TabIndex = 8;
            this.textBox_ExtensionDllVersion.TabStop = false;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(22, 45);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(94, 13);
            this.label33.TabIndex = 7;
            this.label33.Text = "Extension-Version:";
            // 
            // textBox_FirmwareVersion
            // 
            this.textBox_FirmwareVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_FirmwareVersion.Location = new System.Drawing.Point(121, 11);
            this.textBox_FirmwareVersion.Name = "textBox_FirmwareVersion";
            this.textBox_FirmwareVersion.ReadOnly = true;
            this.textBox_FirmwareVersion.Size = new System.Drawing.Size(129, 20);
            this.textBox_FirmwareVersion.TabIndex = 6;
            this.textBox_FirmwareVersion.TabStop = false;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(22, 14);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(90, 13);
            this.label28.TabIndex = 5;
            this.label28.Text = "Firmware-Version:";
            // 
            // groupBox_Control
            // 
            this.groupBox_Control.Controls.Add(this.button_M4SlaveSupport);
            this.groupBox_Control.Controls.Add(this.button_togglePower24);
            this.groupBox_Control.Controls.Add(this.button_GoConfigMode);
            this.groupBox_Control.Controls.Add(this.button_GoProtectedMode);
            this.groupBox_Control.Controls.Add(this.checkBox_DataExchActive);
            this.groupBox_Control.Controls.Add(this.checkBox_GoOfflineMode);
            this.groupBox_Control.Controls.Add(this.checkBox_AutoProgEna);
            this.groupBox_Control.Location = new System.Drawing.Point(228, 87);
            this.groupBox_Control.Name = "groupBox_Control";
            this.groupBox_Control.Size = new System.Drawing.Size(170, 234);
            this.groupBox_Control.TabIndex = 4;
            this.groupBox_Control.TabStop = false;
            this.groupBox_Control.Text = "Control PDO";
            this.toolTip1.SetToolTip(this.groupBox_Control, "Settings works only with unmapped variables!\r\n* variable mapped");
            // 
            // button_M4SlaveSupport
            // 
            this.button_M4SlaveSupport.Location = new System.Drawing.Point(11, 202);
            this.button_M4SlaveSupport.Name = "button_M4SlaveSupport";
            this.button_M4SlaveSupport.Size = new System.Drawing.Size(144, 24);
            this.button_M4SlaveSupport.TabIndex = 12;
            this.button_M4SlaveSupport.Text = "M4-Slave Support";
            this.toolTip1.SetToolTip(this.button_M4SlaveSupport, "Toggle M4-Slave Support");
            this.button_M4SlaveSupport.UseVisualStyleBackColor = true;
            this.button_M4SlaveSupport.Click += new System.EventHandler(this.button_M4SlaveSupport_Click);
            // 
            // button_togglePower24
            // 
            this.button_togglePower24.Location = new System.Drawing.Point(10, 171);
            this.button_togglePower24.Name = "button_togglePower24";
            this.button_togglePower24.Size = new System.Drawing.Size(144, 24);
            this.button_togglePower24.TabIndex = 11;
            this.button_togglePower24.Text = "Power24 Mode";
            this.toolTip1.SetToolTip(this.button_togglePower24, "Toggle Power24 Mode");
            this.button_togglePower24.UseVisualStyleBackColor = true;
            this.button_togglePower24.Click += new System.EventHandler(this.button_togglePower24_Click);
            // 
            // button_GoConfigMode
            // 
            this.button_GoConfigMode.Location = new System.Drawing.Point(10, 141);
            this.button_GoConfigMode.Name = "button_GoConfigMode";
            this.button_GoConfigMode.Size = new System.Drawing.Size(144, 24);
            this.button_GoConfigMode.TabIndex = 10;
            this.button_GoConfigMode.Text = "Go Configuration Mode";
            this.toolTip1.SetToolTip(this.button_GoConfigMode, "Click to switch to ASI Configuration Mode");
            this.button_GoConfigMode.UseVisualStyleBackColor = true;
            this.button_GoConfigMode.Click += new System.EventHandler(this.button_GoConfigMode_Click);
            // 
            // button_GoProtectedMode
            // 
            this.button_GoProtectedMode.Location = new System.Drawing.Point(10, 108);
            this.button_GoProtectedMode.Name = "button_GoProtectedMode";
            this.button_GoProtectedMode.Size = new System.Drawing.Size(144, 24);
            this.button_GoProtectedMode.TabIndex = 9;
            this.button_GoProtectedMode.Text = "Go Protected Mode";
            this.toolTip1.SetToolTip(this.button_GoProtectedMode, "Click to switch to ASI Protected Mode");
            this.button_GoProtectedMode.UseVisualStyleBackColor = true;
            this.button_GoProtectedMode.Click += new System.EventHandler(this.button_GoProtectedMode_Click);
            // 
            // checkBox_DataExchActive
            // 
            this.checkBox_DataExchActive.AutoSize = true;
            this.checkBox_DataExchActive.Location = new System.Drawing.Point(10, 60);
            this.checkBox_DataExchActive.Name = "checkBox_DataExchActive";
            this.checkBox_DataExchActive.Size = new System.Drawing.Size(133, 17);
            this.checkBox_DataExchActive.TabIndex = 6;
            this.checkBox_DataExchActive.Tag = "2";
            this.checkBox_DataExchActive.Text = "Data Exchange Active";
            this.toolTip1.SetToolTip(this.checkBox_DataExchActive, "Settings works only with unmapped variables!\r\n* variable mapped");
            this.checkBox_DataExchActive.UseVisualStyleBackColor = true;
            this.checkBox_DataExchActive.CheckedChanged += new System.EventHandler(this.checkBox_Control_CheckedChanged);
            // 
            // checkBox_GoOfflineMode
            // 
            this.checkBox_GoOfflineMode.AutoSize = true;
            this.checkBox_GoOfflineMode.Location = new System.Drawing.Point(10, 40);
            this.checkBox_GoOfflineMode.Name = "checkBox_GoOfflineMode";
            this.checkBox_GoOfflineMode.Size = new System.Drawing.Size(86, 17);
            this.checkBox_GoOfflineMode.TabIndex = 5;
            this.checkBox_GoOfflineMode.Tag = "1";
            this.checkBox_GoOfflineMode.Text = "Offline Mode";
            this.toolTip1.SetToolTip(this.checkBox_GoOfflineMode, "Settings works only with unmapped variables!\r\n* variable mapped");
            this.checkBox_GoOfflineMode.UseVisualStyleBackColor = true;
            this.checkBox_GoOfflineMode.CheckedChanged += new System.EventHandler(this.checkBox_Control_CheckedChanged);
            // 
            // checkBox_AutoProgEna
            // 
            this.checkBox_AutoProgEna.AutoSize = true;
            this.checkBox_AutoProgEna.Location = new System.Drawing.Point(10, 20);
            this.checkBox_AutoProgEna.Name = "checkBox_AutoProgEna";
            this.checkBox_AutoProgEna.Size = new System.Drawing.Size(148, 17);
            this.checkBox_AutoProgEna.TabIndex = 4;
            this.checkBox_AutoProgEna.Tag = "0";
            this.checkBox_AutoProgEna.Text = "Auto Programming Enable";
            this.toolTip1.SetToolTip(this.checkBox_AutoProgEna, "Settings works only with unmapped variables!\r\n* variable mapped");
            this.checkBox_AutoProgEna.UseVisualStyleBackColor = true;
            this.checkBox_AutoProgEna.CheckedChanged += new System.EventHandler(this.checkBox_Control_CheckedChanged);
            // 
            // groupBox_Status
            // 
            this.groupBox_Status.Controls.Add(this.checkBox_M4SupportActive);
            this.groupBox_Status.Controls.Add(this.checkBox_Power24Fail);
            this.groupBox_Status.Controls.Add(this.checkBox_Power24ModeEnabled);
            this.groupBox_Status.Controls.Add(this.textBox_ASI_Phase);
            this.groupBox_Status.Controls.Add(this.label_ASI_Phase);
            this.groupBox_Status.Controls.Add(this.checkBox_SyncError);
            this.groupBox_Status.Controls.Add(this.checkBox_NormalOp);
            this.groupBox_Status.Controls.Add(this.checkBox_OfflineReady);
            this.groupBox_Status.Controls.Add(this.checkBox_SlaveWithAddr0);
            this.groupBox_Status.Controls.Add(this.checkBox_ProMoActive);
            this.groupBox_Status.Controls.Add(this.checkBox_AutoAddrAva);
            this.groupBox_Status.Controls.Add(this.checkBox_AutoAddrEna);
            this.groupBox_Status.Controls.Add(this.checkBox_PowerFail);
            this.groupBox_Status.Controls.Add(this.checkBox_ConfigOK);
            this.groupBox_Status.Location = new System.Drawing.Point(14, 87);
            this.groupBox_Status.Name = "groupBox_Status";
            this.groupBox_Status.Size = new System.Drawing.Size(196, 300);
            this.groupBox_Status.TabIndex = 3;
            this.groupBox_Status.TabStop = false;
            this.groupBox_Status.Text = "Status PDO (read only)";
            // 
            // checkBox_M4SupportActive
            // 
            this.checkBox_M4SupportActive.AutoCheck = false;
            this.checkBox_M4SupportActive.AutoSize = true;
            this.checkBox_M4SupportActive.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_M4SupportActive.Location = new System.Drawing.Point(9, 226);
            this.checkBox_M4SupportActive.Name = "checkBox_M4SupportActive";
            this.checkBox_M4SupportActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_M4SupportActive.Size = new System.Drawing.Size(159, 17);
            this.checkBox_M4SupportActive.TabIndex = 17;
            this.checkBox_M4SupportActive.TabStop = false;
            this.checkBox_M4SupportActive.Text = "M4 Profile Support Activated";
            this.checkBox_M4SupportActive.UseVisualStyleBackColor = true;
            // 
            // checkBox_Power24Fail
            // 
            this.checkBox_Power24Fail.AutoCheck = false;
            this.checkBox_Power24Fail.AutoSize = true;
            this.checkBox_Power24Fail.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_Power24Fail.Location = new System.Drawing.Point(10, 203);
            this.checkBox_Power24Fail.Name = "checkBox_Power24Fail";
            this.checkBox_Power24Fail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_Power24Fail.Size = new System.Drawing.Size(85, 17);
            this.checkBox_Power24Fail.TabIndex = 16;
            this.checkBox_Power24Fail.TabStop = false;
            this.checkBox_Power24Fail.Text = "Power24 Fail";
            this.checkBox_Power24Fail.UseVisualStyleBackColor = true;
            // 
            // checkBox_Power24ModeEnabled
            // 
            this.checkBox_Power24ModeEnabled.AutoCheck = false;
            this.checkBox_Power24ModeEnabled.AutoSize = true;
            this.checkBox_Power24ModeEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_Power24ModeEnabled.Location = new System.Drawing.Point(10, 180);
            this.checkBox_Power24ModeEnabled.Name = "checkBox_Power24ModeEnabled";
            this.checkBox_Power24ModeEnabled.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_Power24ModeEnabled.Size = new System.Drawing.Size(138, 17);
            this.checkBox_Power24ModeEnabled.TabIndex = 15;
            this.checkBox_Power24ModeEnabled.TabStop = false;
            this.checkBox_Power24ModeEnabled.Text = "Power24 Mode Enabled";
            this.checkBox_Power24ModeEnabled.UseVisualStyleBackColor = true;
            // 
            // textBox_ASI_Phase
            // 
            this.textBox_ASI_Phase.AcceptsReturn = true;
            this.textBox_ASI_Phase.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ASI_Phase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ASI_Phase.Location = new System.Drawing.Point(4, 269);
            this.textBox_ASI_Phase.Name = "textBox_ASI_Phase";
            this.textBox_ASI_Phase.ReadOnly = true;
            this.textBox_ASI_Phase.Size = new System.Drawing.Size(24, 20);
            this.textBox_ASI_Phase.TabIndex = 13;
            this.textBox_ASI_Phase.TabStop = false;
            this.textBox_ASI_Phase.Text = "0";
            this.textBox_ASI_Phase.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label_ASI_Phase
            // 
            this.label_ASI_Phase.AutoSize = true;
            this.label_ASI_Phase.Location = new System.Drawing.Point(30, 272);
            this.label_ASI_Phase.Name = "label_ASI_Phase";
            this.label_ASI_Phase.Size = new System.Drawing.Size(57, 13);
            this.label_ASI_Phase.TabIndex = 14;
            this.label_ASI_Phase.Text = "ASI Phase";
            // 
            // checkBox_SyncError
            // 
            this.checkBox_SyncError.AutoCheck = false;
            this.checkBox_SyncError.AutoSize = true;
            this.checkBox_SyncError.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_SyncError.Location = new System.Drawing.Point(9, 248);
            this.checkBox_SyncError.Name = "checkBox_SyncError";
            this.checkBox_SyncError.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_SyncError.Size = new System.Drawing.Size(73, 17);
            this.checkBox_SyncError.TabIndex = 12;
            this.checkBox_SyncError.TabStop = false;
            this.checkBox_SyncError.Text = "Sync Error";
            this.checkBox_SyncError.UseVisualStyleBackColor = true;
            // 
            // checkBox_NormalOp
            // 
            this.checkBox_NormalOp.AutoCheck = false;
            this.checkBox_NormalOp.AutoSize = true;
            this.checkBox_NormalOp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_NormalOp.Location = new System.Drawing.Point(10, 157);
            this.checkBox_NormalOp.Name = "checkBox_NormalOp";
            this.checkBox_NormalOp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_NormalOp.Size = new System.Drawing.Size(106, 17);
            this.checkBox_NormalOp.TabIndex = 11;
            this.checkBox_NormalOp.TabStop = false;
            this.checkBox_NormalOp.Text = "Normal Operation";
            this.checkBox_NormalOp.UseVisualStyleBackColor = true;
            // 
            // checkBox_OfflineReady
            // 
            this.checkBox_OfflineReady.AutoCheck = false;
            this.checkBox_OfflineReady.AutoSize = true;
            this.checkBox_OfflineReady.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_OfflineReady.Location = new System.Drawing.Point(10, 138);
            this.checkBox_OfflineReady.Name = "checkBox_OfflineReady";
            this.checkBox_OfflineReady.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_OfflineReady.Size = new System.Drawing.Size(88, 17);
            this.checkBox_OfflineReady.TabIndex = 10;
            this.checkBox_OfflineReady.TabStop = false;
            this.checkBox_OfflineReady.Text = "Offline Ready";
            this.checkBox_OfflineReady.UseVisualStyleBackColor = true;
            // 
            // checkBox_SlaveWithAddr0
            // 
            this.checkBox_SlaveWithAddr0.AutoCheck = false;
            this.checkBox_SlaveWithAddr0.AutoSize = true;
            this.checkBox_SlaveWithAddr0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_SlaveWithAddr0.Location = new System.Drawing.Point(10, 118);
            this.checkBox_SlaveWithAddr0.Name = "checkBox_SlaveWithAddr0";
            this.checkBox_SlaveWithAddr0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_SlaveWithAddr0.Size = new System.Drawing.Size(143, 17);
            this.checkBox_SlaveWithAddr0.TabIndex = 9;
            this.checkBox_SlaveWithAddr0.TabStop = false;
            this.checkBox_SlaveWithAddr0.Text = "Slave With Addr 0 Found";
            this.checkBox_SlaveWithAddr0.UseVisualStyleBackColor = true;
            // 
            // checkBox_ProMoActive
            // 
            this.checkBox_ProMoActive.AutoCheck = false;
            this.checkBox_ProMoActive.AutoSize = true;
            this.checkBox_ProMoActive.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_ProMoActive.Location = new System.Drawing.Point(10, 98);
            this.checkBox_ProMoActive.Name = "checkBox_ProMoActive";
            this.checkBox_ProMoActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_ProMoActive.Size = new System.Drawing.Size(133, 17);
            this.checkBox_ProMoActive.TabIndex = 8;
            this.checkBox_ProMoActive.TabStop = false;
            this.checkBox_ProMoActive.Text = "Protected Mode Active";
            this.checkBox_ProMoActive.UseVisualStyleBackColor = true;
            // 
            // checkBox_AutoAddrAva
            // 
            this.checkBox_AutoAddrAva.AutoCheck = false;
            this.checkBox_AutoAddrAva.AutoSize = true;
            this.checkBox_AutoAddrAva.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_AutoAddrAva.Location = new System.Drawing.Point(10, 79);
            this.checkBox_AutoAddrAva.Name = "checkBox_AutoAddrAva";
            this.checkBox_AutoAddrAva.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_AutoAddrAva.Size = new System.Drawing.Size(171, 17);
            this.checkBox_AutoAddrAva.TabIndex = 7;
            this.checkBox_AutoAddrAva.TabStop = false;
            this.checkBox_AutoAddrAva.Text = "Auto Adressing Mode Available";
            this.checkBox_AutoAddrAva.UseVisualStyleBackColor = true;
            // 
            // checkBox_AutoAddrEna
            // 
            this.checkBox_AutoAddrEna.AutoCheck = false;
            this.checkBox_AutoAddrEna.AutoSize = true;
            this.checkBox_AutoAddrEna.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_AutoAddrEna.Location = new System.Drawing.Point(10, 60);
            this.checkBox_AutoAddrEna.Name = "checkBox_AutoAddrEna";
            this.checkBox_AutoAddrEna.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_AutoAddrEna.Size = new System.Drawing.Size(167, 17);
            this.checkBox_AutoAddrEna.TabIndex = 6;
            this.checkBox_AutoAddrEna.TabStop = false;
            this.checkBox_AutoAddrEna.Text = "Auto Adressing Mode Enabled";
            this.checkBox_AutoAddrEna.UseVisualStyleBackColor = true;
            // 
            // checkBox_PowerFail
            // 
            this.checkBox_PowerFail.AutoCheck = false;
            this.checkBox_PowerFail.AutoSize = true;
            this.checkBox_PowerFail.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_PowerFail.Location = new System.Drawing.Point(10, 40);
            this.checkBox_PowerFail.Name = "checkBox_PowerFail";
            this.checkBox_PowerFail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_PowerFail.Size = new System.Drawing.Size(73, 17);
            this.checkBox_PowerFail.TabIndex = 5;
            this.checkBox_PowerFail.TabStop = false;
            this.checkBox_PowerFail.Text = "Power Fail";
            this.checkBox_PowerFail.UseVisualStyleBackColor = true;
            // 
            // checkBox_ConfigOK
            // 
            this.checkBox_ConfigOK.AutoCheck = false;
            this.checkBox_ConfigOK.AutoSize = true;
            this.checkBox_ConfigOK.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.checkBox_ConfigOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkBox_ConfigOK.Location = new System.Drawing.Point(10, 20);
            this.checkBox_ConfigOK.Name = "checkBox_ConfigOK";
            this.checkBox_ConfigOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_ConfigOK.Size = new System.Drawing.Size(104, 17);
            this.checkBox_ConfigOK.TabIndex = 4;
            this.checkBox_ConfigOK.TabStop = false;
            this.checkBox_ConfigOK.Text = "Configuration OK";
            this.checkBox_ConfigOK.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 0;
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 0;
            this.toolTip1.ReshowDelay = 0;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // label_NotSupported
            // 
            this.label_NotSupported.AutoSize = true;
            this.label_NotSupported.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_NotSupported.Location = new System.Drawing.Point(23, 28);
            this.label_NotSupported.Name = "label_NotSupported";
            this.label_NotSupported.Size = new System.Drawing.Size(201, 20);
            this.label_NotSupported.TabIndex = 4;
            this.label_NotSupported.Text = "Function not supported!";
            // 
            // statusStrip_Status
            // 
            this.statusStrip_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusStrip_Status.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip_Status.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip_Status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_TargetStatus,
            this.toolStripStatusLabel_AsiPowerStatus,
            this.toolStripStatusLabel_AsiMode,
            this.toolStripStatusLabel_DataExchange,
            this.toolStripStatusLabel_ConfigOK,
            this.toolStripStatusLabel_PeripheralFault,
            this.lblStatusMessages});
            this.statusStrip_Status.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip_Status.Location = new System.Drawing.Point(0, 643);
            this.statusStrip_Status.Name = "statusStrip_Status";
            this.statusStrip_Status.ShowItemToolTips = true;
            this.statusStrip_Status.Size = new System.Drawing.Size(1189, 25);
            this.statusStrip_Status.SizingGrip = false;
            this.statusStrip_Status.TabIndex = 5;
            // 
            // toolStripStatusLabel_TargetStatus
            // 
            this.toolStripStatusLabel_TargetStatus.AutoSize = false;
            this.toolStripStatusLabel_TargetStatus.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripStatusLabel_TargetStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel_TargetStatus.DoubleClickEnabled = true;
            this.toolStripStatusLabel_TargetStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oPToolStripMenuItem,
            this.sAFEOPToolStripMenuItem,
            this.pREOPToolStripMenuItem,
            this.toolStripMenuItem9,
            this.toggleOnlineOfflineToolStripMenuItem});
            this.toolStripStatusLabel_TargetStatus.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_TargetStatus.Name = "toolStripStatusLabel_TargetStatus";
            this.toolStripStatusLabel_TargetStatus.Size = new System.Drawing.Size(150, 23);
            this.toolStripStatusLabel_TargetStatus.ToolTipText = "Target Connect Status\r\nONLINE/OFFLINE\r\nDouble click to toggle!";
            // 
            // oPToolStripMenuItem
            // 
            this.oPToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oPToolStripMenuItem.Name = "oPToolStripMenuItem";
            this.oPToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.oPToolStripMenuItem.Text = "OP";
            this.oPToolStripMenuItem.Click += new System.EventHandler(this.oPToolStripMenuItem_Click);
            // 
            // sAFEOPToolStripMenuItem
            // 
            this.sAFEOPToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sAFEOPToolStripMenuItem.Name = "sAFEOPToolStripMenuItem";
            this.sAFEOPToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.sAFEOPToolStripMenuItem.Text = "SAFEOP";
            this.sAFEOPToolStripMenuItem.Click += new System.EventHandler(this.sAFEOPToolStripMenuItem_Click);
            // 
            // pREOPToolStripMenuItem
            // 
            this.pREOPToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pREOPToolStripMenuItem.Name = "pREOPToolStripMenuItem";
            this.pREOPToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.pREOPToolStripMenuItem.Text = "PREOP";
            this.pREOPToolStripMenuItem.Click += new System.EventHandler(this.pREOPToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(187, 6);
            this.toolStripMenuItem9.Visible = false;
            // 
            // toggleOnlineOfflineToolStripMenuItem
            // 
            this.toggleOnlineOfflineToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toggleOnlineOfflineToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toggleOnlineOfflineToolStripMenuItem.Name = "toggleOnlineOfflineToolStripMenuItem";
            this.toggleOnlineOfflineToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.toggleOnlineOfflineToolStripMenuItem.Text = "Toggle Online/Offline";
            this.toggleOnlineOfflineToolStripMenuItem.Visible = false;
            this.toggleOnlineOfflineToolStripMenuItem.Click += new System.EventHandler(this.toggleOnlineOfflineToolStripMenuItem_Click);
            // 
            // toolStripStatusLabel_AsiPowerStatus
            // 
            this.toolStripStatusLabel_AsiPowerStatus.AutoSize = false;
            this.toolStripStatusLabel_AsiPowerStatus.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripStatusLabel_AsiPowerStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel_AsiPowerStatus.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_AsiPowerStatus.Name = "toolStripStatusLabel_AsiPowerStatus";
            this.toolStripStatusLabel_AsiPowerStatus.Size = new System.Drawing.Size(150, 19);
            this.toolStripStatusLabel_AsiPowerStatus.ToolTipText = "ASI Power Status\r\nOK/Failed";
            // 
            // toolStripStatusLabel_AsiMode
            // 
            this.toolStripStatusLabel_AsiMode.AutoSize = false;
            this.toolStripStatusLabel_AsiMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel_AsiMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_AsiMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStatusLabel_AsiMode.Name = "toolStripStatusLabel_AsiMode";
            this.toolStripStatusLabel_AsiMode.ShowDropDownArrow = false;
            this.toolStripStatusLabel_AsiMode.Size = new System.Drawing.Size(150, 23);
            this.toolStripStatusLabel_AsiMode.ToolTipText = "ASI Active Mode\r\nOffline/Configuration/Protected\r\nDouble click to toggle ASI Pro" +
    "tectedMode/ConfigMode\r\nWorks only, if \"mode\" control variables are unmapped!\r\n";
            this.toolStripStatusLabel_AsiMode.Click += new System.EventHandler(this.toolStripStatusLabel_AsiMode_Click);
            // 
            // toolStripStatusLabel_DataExchange
            // 
            this.toolStripStatusLabel_DataExchange.AutoSize = false;
            this.toolStripStatusLabel_DataExchange.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripStatusLabel_DataExchange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel_DataExchange.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_DataExchange.Name = "toolStripStatusLabel_DataExchange";
            this.toolStripStatusLabel_DataExchange.ShowDropDownArrow = false;
            this.toolStripStatusLabel_DataExchange.Size = new System.Drawing.Size(150, 23);
            this.toolStripStatusLabel_DataExchange.Click += new System.EventHandler(this.toolStripStatusLabel_DataExchange_Click);
            // 
            // toolStripStatusLabel_ConfigOK
            // 
            this.toolStripStatusLabel_ConfigOK.AutoSize = false;
            this.toolStripStatusLabel_ConfigOK.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabel_ConfigOK.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_ConfigOK.Name = "toolStripStatusLabel_ConfigOK";
            this.toolStripStatusLabel_ConfigOK.Size = new System.Drawing.Size(150, 19);
            this.toolStripStatusLabel_ConfigOK.ToolTipText = "ASI Config OK";
            this.toolStripStatusLabel_ConfigOK.Visible = false;
            // 
            // toolStripStatusLabel_PeripheralFault
            // 
            this.toolStripStatusLabel_PeripheralFault.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel_PeripheralFault.Name = "toolStripStatusLabel_PeripheralFault";
            this.toolStripStatusLabel_PeripheralFault.Size = new System.Drawing.Size(0, 20);
            this.toolStripStatusLabel_PeripheralFault.ToolTipText = "(No) Peripheral Fault\r\n\r\nIndicates if at least one slave has peripheral faults. S" +
    "laves with a peripheral fault are presented with a red slave-number.";
            // 
            // lblStatusMessages
            // 
            this.lblStatusMessages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusMessages.Name = "lblStatusMessages";
            this.lblStatusMessages.Size = new System.Drawing.Size(0, 20);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DereferenceLinks = false;
            this.saveFileDialog1.FileName = "*.xml";
            this.saveFileDialog1.Filter = "Xml files|*.xml";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "*.xml";
            this.openFileDialog1.Filter = "Xml files|*.xml";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainer0, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.statusStrip_Status, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1189, 668);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // bgwUpdateProcessData
            // 
            this.bgwUpdateProcessData.WorkerReportsProgress = true;
            this.bgwUpdateProcessData.WorkerSupportsCancellation = true;
            this.bgwUpdateProcessData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwUpdateProcessData_DoWork);
            this.bgwUpdateProcessData.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwUpdateProcessData_ProgressChanged);
            // 
            // cmsOptions
            // 
            this.cmsOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanAnalogPDOAssignmentsToolStripMenuItem,
            this.toolStripSeparator2,
            this.mnuProjectDetectedSlaves,
            this.loadSettingsToolStripMenuItem,
            this.saveSettingsToolStripMenuItem,
            this.toolStripMenuItem8,
            this.clearStartupEntryListToolStripMenuItem,
            this.tsmiRestoreFactoryDefault,
            this.toolStripMenuItem6,
            this.autoBootInToolStripMenuItem});
            this.cmsOptions.Name = "cmsOptions";
            this.cmsOptions.Size = new System.Drawing.Size(269, 176);
            // 
            // scanAnalogPDOAssignmentsToolStripMenuItem
            // 
            this.scanAnalogPDOAssignmentsToolStripMenuItem.Name = "scanAnalogPDOAssignmentsToolStripMenuItem";
            this.scanAnalogPDOAssignmentsToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.scanAnalogPDOAssignmentsToolStripMenuItem.Text = "Scan Analog PDO-Assignments";
            this.scanAnalogPDOAssignmentsToolStripMenuItem.Click += new System.EventHandler(this.button_ScanPDO_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(265, 6);
            // 
            // mnuProjectDetectedSlaves
            // 
            this.mnuProjectDetectedSlaves.Name = "mnuProjectDetectedSlaves";
            this.mnuProjectDetectedSlaves.Size = new System.Drawing.Size(268, 22);
            this.mnuProjectDetectedSlaves.Text = "Project all detected Slaves";
            this.mnuProjectDetectedSlaves.Click += new System.EventHandler(this.mnuProjectDetectedSlaves_Click);
            // 
            // loadSettingsToolStripMenuItem
            // 
            this.loadSettingsToolStripMenuItem.Name = "loadSettingsToolStripMenuItem";
            this.loadSettingsToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.loadSettingsToolStripMenuItem.Text = "Load Settings";
            this.loadSettingsToolStripMenuItem.Visible = false;
            this.loadSettingsToolStripMenuItem.Click += new System.EventHandler(this.button_LoadSettings_Click);
            // 
            // saveSettingsToolStripMenuItem
            // 
            this.saveSettingsToolStripMenuItem.Name = "saveSettingsToolStripMenuItem";
            this.saveSettingsToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.saveSettingsToolStripMenuItem.Text = "Save Settings";
            this.saveSettingsToolStripMenuItem.Visible = false;
            this.saveSettingsToolStripMenuItem.Click += new System.EventHandler(this.button_SaveSettings_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(265, 6);
            // 
            // clearStartupEntryListToolStripMenuItem
            // 
            this.clearStartupEntryListToolStripMenuItem.Name = "clearStartupEntryListToolStripMenuItem";
            this.clearStartupEntryListToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.clearStartupEntryListToolStripMenuItem.Text = "Clear Startup-Entry List";
            this.clearStartupEntryListToolStripMenuItem.Click += new System.EventHandler(this.button_DelFromStartUp_Click);
            // 
            // tsmiRestoreFactoryDefault
            // 
            this.tsmiRestoreFactoryDefault.Name = "tsmiRestoreFactoryDefault";
            this.tsmiRestoreFactoryDefault.Size = new System.Drawing.Size(268, 22);
            this.tsmiRestoreFactoryDefault.Text = "Restore defaullt values (factory reset)";
            this.tsmiRestoreFactoryDefault.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(265, 6);
            // 
            // autoBootInToolStripMenuItem
            // 
            this.autoBootInToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.protectedModeToolStripMenuItem,
            this.configModeToolStripMenuItem});
            this.autoBootInToolStripMenuItem.Name = "autoBootInToolStripMenuItem";
            this.autoBootInToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.autoBootInToolStripMenuItem.Text = "Auto Boot in...";
            // 
            // protectedModeToolStripMenuItem
            // 
            this.protectedModeToolStripMenuItem.CheckOnClick = true;
            this.protectedModeToolStripMenuItem.Name = "protectedModeToolStripMenuItem";
            this.protectedModeToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.protectedModeToolStripMenuItem.Text = "Protected Mode";
            this.protectedModeToolStripMenuItem.Click += new System.EventHandler(this.protectedModeToolStripMenuItem_Click);
            // 
            // configModeToolStripMenuItem
            // 
            this.configModeToolStripMenuItem.CheckOnClick = true;
            this.configModeToolStripMenuItem.Name = "configModeToolStripMenuItem";
            this.configModeToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.configModeToolStripMenuItem.Text = "Config Mode";
            this.configModeToolStripMenuItem.Click += new System.EventHandler(this.configModeToolStripMenuItem_Click);
            // 
            // cmsSlaveContextMenu
            // 
            this.cmsSlaveContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsSlaveContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slaveInProjectToolStripMenuItem,
            this.changeAddressToolStripMenuItem,
            this.changeAnalogRangeToolStripMenuItem});
            this.cmsSlaveContextMenu.Name = "cmsSlaveContextMenu";
            this.cmsSlaveContextMenu.Size = new System.Drawing.Size(188, 70);
            this.cmsSlaveContextMenu.Opened += new System.EventHandler(this.cmsSlaveContextMenu_Opened);
            // 
            // slaveInProjectToolStripMenuItem
            // 
            this.slaveInProjectToolStripMenuItem.CheckOnClick = true;
            this.slaveInProjectToolStripMenuItem.Name = "slaveInProjectToolStripMenuItem";
            this.slaveInProjectToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.slaveInProjectToolStripMenuItem.Tag = "10";
            this.slaveInProjectToolStripMenuItem.Text = "Slave in Project";
            this.slaveInProjectToolStripMenuItem.Click += new System.EventHandler(this.slaveInProjectToolStripMenuItem_Click);
            // 
            // changeAddressToolStripMenuItem
            // 
            this.changeAddressToolStripMenuItem.Name = "changeAddressToolStripMenuItem";
            this.changeAddressToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.changeAddressToolStripMenuItem.Text = "Change address";
            // 
            // changeAnalogRangeToolStripMenuItem
            // 
            this.changeAnalogRangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem11,
            this.toolStripMenuItem12,
            this.toolStripMenuItem13,
            this.toolStripMenuItem14});
            this.changeAnalogRangeToolStripMenuItem.Name = "changeAnalogRangeToolStripMenuItem";
            this.changeAnalogRangeToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.changeAnalogRangeToolStripMenuItem.Text = "Change analog range";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem11.Tag = "0";
            this.toolStripMenuItem11.Text = "0 - 10.000";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem12.Tag = "1";
            this.toolStripMenuItem12.Text = "0 - 20.000";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem13.Tag = "2";
            this.toolStripMenuItem13.Text = "0 - 32767";
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem14.Tag = "3";
            this.toolStripMenuItem14.Text = "0 - 65.536";
            // 
            // ExtensionPP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(770, 400);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label_NotSupported);
            this.Name = "ExtensionPP";
            this.Size = new System.Drawing.Size(1189, 668);
            this.Load += new System.EventHandler(this.ExtensionPP_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ExtensionPP_Paint);
            this.Resize += new System.EventHandler(this.ExtensionPP_Resize);
            this.splitContainer0.Panel1.ResumeLayout(false);
            this.splitContainer0.Panel2.ResumeLayout(false);
            this.splitContainer0.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tlpASILists.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel_AsiSysOverview.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panLegendStartup.ResumeLayout(false);
            this.panLegendStartup.PerformLayout();
            this.panLegendSettingsModified.ResumeLayout(false);
            this.panLegendSettingsModified.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panSysOverview.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.cmsViewOptions.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.panel15.PerformLayout();
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.panel_TerminalData.ResumeLayout(false);
            this.panel_TerminalData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ASiPower24)).EndInit();
            this.groupBox_Control.ResumeLayout(false);
            this.groupBox_Control.PerformLayout();
            this.groupBox_Status.ResumeLayout(false);
            this.groupBox_Status.PerformLayout();
            this.statusStrip_Status.ResumeLayout(false);
            this.statusStrip_Status.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.cmsOptions.ResumeLayout(false);
            this.cmsSlaveContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
