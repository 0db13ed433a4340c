/*
 * Implements a COM-visible WinForms property page for a BACnet server item in the TwinCAT system
 * manager. Init2 reads the item's XML parameters into the controls, and change handlers write each
 * edit back through ProduceXml and ConsumeParameterValues. A background thread started by
 * UpdateDeviceStatus reads object lists over ADS and switches the object buttons through
 * BeginInvoke, while the create, delete, scan and save buttons talk to the running server through
 * one shared TcAdsClient and AdsStream. I/O bus and PLC automapping run on worker threads that
 * create BACnet object child items, link them to I/O or PLC variables and record every created
 * item and link in the extension XML (mdoc); the unmap methods read those records back to undo the
 * work. Many methods reuse the XmlDocument field doc as scratch space and share the usedIds and
 * objTable tables, so each reloads doc before use and InitUsedObjIDTable must run before new
 * identifiers are generated.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using TwinCAT.Ads;
using TCatSysManagerLib;
using BACnetExtensionCtrl.ExtentionHelper;
using BACnetDefinitions;
using BACnetExtensionCtrl.Controls;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// The ProgId and Guid attributes give the class its COM identity, and ComVisible exposes it so
    /// the host can create it as an extension page; RegisterClass and UnregisterClass below add and
    /// remove the registry entries that belong to that registration.
    /// </summary>
    [ProgId("BACnetServerSettings.ExtensionPP")]
    [ComVisible(true)]
    [Guid("89BB4535-5A89-43a0-89C5-19A4697E5C60")]

	public class BACnetServerSettings : System.Windows.Forms.UserControl, ITcSmExtensionPP3
	{
		/// <summary>
		/// ADS index group for the advanced server parameters; UpdateDeviceStatusThread sets bit 31
		/// on it (0x80000000 | 31) before reading through the port 0xFFFF client, and the result
		/// decides how large the object list buffer is.
		/// </summary>
		const uint ADSIGRP_BACNET_DEV_READ_ADVANCEDPARAMETERS = 31;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox adsPortBox;
		private System.Windows.Forms.TextBox bacNetIdBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button ecatUnmapButton;
		private System.Windows.Forms.Button ecatMapButton;
		private System.Windows.Forms.ComboBox ioBusMapDropBox;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button plcUnmapButton;
		private System.Windows.Forms.Button plcMapButton;
		private System.Windows.Forms.ComboBox plcMapDropBox;
		private System.Windows.Forms.GroupBox dynObjGroupBox;
		private System.Windows.Forms.Button viewObjectsButton;
		private System.Windows.Forms.Button delObjButton;
		private System.Windows.Forms.Button createObjButton;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox objIdBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox objTypeBox;
		private System.Windows.Forms.Button scanButton;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox persistCheckBox;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox udpPortBox;
		private System.Windows.Forms.Label label1;
		private CheckBox usvCheckBox;
		private Label label4;
		private Button setPasswordButton;
		private Label label7;
		private Label label8;
		private NumericUpDown persistIntervalBox;
		private Label label9;
		private Button saveOnlineDataButton;
		private GroupBox groupBox5;

		/// <summary>
		/// Raw 32-bit object identifiers already taken on this server. InitUsedObjIDTable fills it
		/// from the tree and the generators append to it; lookups are linear List.Contains scans,
		/// and the table must be rebuilt before each mapping run so new IDs skip existing objects.
		/// </summary>
		List<uint> usedIds = new List<uint>();

		/// <summary>
		/// Scratch document shared by most handlers and mapping helpers; each user calls LoadXml
		/// right before reading it, and CreatePlcMappingObject replaces it with a fresh instance,
		/// so its content is only meaningful directly after the load in the current method.
		/// </summary>
		private XmlDocument doc = new XmlDocument();

		ITcSmTreeItem _ipItem = null;
		ITcSysManager2 _ipSysMan = null;
		/// <summary>
		/// Reader over adsStream; every path that reconnects adsClient also recreates it, and
		/// requests on the shared client reset adsStream.Position to 0 before reading or writing.
		/// </summary>
		AdsBinaryReader adsReader;
		TcAdsClient adsClient = new TcAdsClient();
		/// <summary>
		/// Shared 200-byte buffer for requests on adsClient; the status thread creates its own
		/// streams and clients instead.
		/// </summary>
		AdsStream adsStream = new AdsStream(200);
		AmsNetId deviceNetId;
		BACnetObjectType selObjType;
		BACnetObjectIdentifier selObjId;
		/// <summary>
		/// Object identifiers from the latest status read: dynObjList from index group 0x83400000
		/// on the server port and objList from 0x8000004C for this device. viewObjectsButton_Click
		/// lists dynObjList, so it shows whatever the last completed read produced.
		/// </summary>
		BACnetObjectIdentifier[] dynObjList;
		BACnetObjectIdentifier[] objList;
		/// <summary>
		/// Parent for objects created by I/O bus automapping: the structure view item when the
		/// dialog asked for one, otherwise null, in which case CreateMappingObj puts objects
		/// straight under the server item.
		/// </summary>
		ITcSmTreeItem viewObj;
		AdvancedParameters advParameters;
		Thread updateDeviceStatusThread = null;

		/// <summary>
		/// AMS Net ID of the target as a 64-bit value read from the parent item in Init2; every
		/// connect converts it back to its string form with AdsHelper.
		/// </summary>
		ulong netId;
		ushort adsPort;
		uint bacNetId;
		/// <summary>
		/// Total shown in the I/O mapping progress label and used as the progress bar maximum; set
		/// by SetProgressBarCount or the EtherCAT branch of CreateAutoMapping.
		/// </summary>
		int maxIoModules;
		/// <summary>
		/// Resolution written to analog objects by I/O mapping; CreateAutoMapping parses it from
		/// the dialog and falls back to 1.0 when parsing throws.
		/// </summary>
		float defaultResolution = 1;
		/// <summary>
		/// Object names in upper case mapped to identifier, symbol path and tree item; PLC mapping
		/// checks it to keep created object names unique, so a second "Temp" becomes "Temp_1".
		/// </summary>
		Dictionary<string, stObjectInfo> objTable = new Dictionary<string, stObjectInfo>();
		/// <summary>
		/// Maps each index of ioBusMapDropBox to the tree item it shows. UpdateEcatMapDropList
		/// clears both together and AddMappingItemToMapBox adds to both in step, so the index
		/// captured in ecatMapButton_Click finds the right item in the worker.
		/// </summary>
		private Dictionary<int, ITcSmTreeItem> mapItemCache = new Dictionary<int, ITcSmTreeItem>();

		private ITcSmExtensionOwner _extOwner;
		private ITcSmExtension _ipExtension;

		/// <summary>
		/// Entry of objTable: symName holds the dotted tree or symbol path, objId the raw
		/// identifier and treeItem the COM tree item, which ReleaseTcSmTreeObjectTable releases at
		/// the end of a PLC mapping run.
		/// </summary>
		public struct stObjectInfo
		{
			public string symName;
			public uint objId;
			public ITcSmTreeItem treeItem;
		}

		public bool updating = false;
		/// <summary>
		/// Configuration dialog of the running I/O mapping; CreateAutoMapping assigns it before any
		/// mapping helper runs, and those helpers read its check boxes and numbers, so they cannot
		/// be called before it.
		/// </summary>
		private BACnetExtensionCtrl.Controls.IoBusMappingDialog mapDiag;
		/// <summary>
		/// Fixed-block numbering state for GenerateIoBusObjectID when useNextIdSelectBox is
		/// unchecked: curModuleIdOffset is the instance base of the current module and curModuleId
		/// counts objects inside it; MapIoModule and HandleSpecialModule advance the base by
		/// modIncBox and reset the counter.
		/// </summary>
		private uint curModuleId;
		private uint curModuleIdOffset;

		/// <summary>
		/// Tab caption taken from the localized resources.
		/// </summary>
		public string Caption
		{
			get
			{
				return LangHelper.ResMan.GetString("SETTINGS");
			}
		}

		/// <summary>
		/// Fills the object type box with every BACnetObjectType value except Device, in enum
		/// order.
		/// </summary>
		public BACnetServerSettings()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			foreach (BACnetDefinitions.BACnetObjectType o in Enum.GetValues(typeof(BACnetDefinitions.BACnetObjectType)))
			{
				if (o != BACnetDefinitions.BACnetObjectType.Device)
				{
					objTypeBox.Items.Add(o);
				}
			}
			// Selecting index 1 fires objTypeBox_SelectedIndexChanged and thus UpdateDeviceStatus;
			// because _ipItem is still null here, that call prepares a thread but does not start
			// it.
			objTypeBox.SelectedIndex = 1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout. The UDP and ADS port boxes are read-only, and only the UDP port box's
		/// TextChanged is wired here; the BACnet ID, interval and check box handlers are added
		/// later by InitChangeHandler.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.udpPortBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.adsPortBox = new System.Windows.Forms.TextBox();
			this.bacNetIdBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ecatUnmapButton = new System.Windows.Forms.Button();
			this.ecatMapButton = new System.Windows.Forms.Button();
			this.ioBusMapDropBox = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.plcUnmapButton = new System.Windows.Forms.Button();
			this.plcMapButton = new System.Windows.Forms.Button();
			this.plcMapDropBox = new System.Windows.Forms.ComboBox();
			this.dynObjGroupBox = new System.Windows.Forms.GroupBox();
			this.scanButton = new System.Windows.Forms.Button();
			this.viewObjectsButton = new System.Windows.Forms.Button();
			this.delObjButton = new System.Windows.Forms.Button();
			this.createObjButton = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.objIdBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.objTypeBox = new System.Windows.Forms.ComboBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.saveOnlineDataButton = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.persistIntervalBox = new System.Windows.Forms.NumericUpDown();
			this.usvCheckBox = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.persistCheckBox = new System.Windows.Forms.CheckBox();
			this.label16 = new System.Windows.Forms.Label();
			this.setPasswordButton = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.dynObjGroupBox.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.persistIntervalBox)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.udpPortBox);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.adsPortBox);
			this.groupBox1.Controls.Add(this.bacNetIdBox);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(8, 5);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(193, 106);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Identification";
			// 
			// udpPortBox
			// 
			this.udpPortBox.Location = new System.Drawing.Point(121, 76);
			this.udpPortBox.Name = "udpPortBox";
			this.udpPortBox.ReadOnly = true;
			this.udpPortBox.Size = new System.Drawing.Size(58, 20);
			this.udpPortBox.TabIndex = 9;
			this.udpPortBox.Text = "47808";
			this.udpPortBox.TextChanged += new System.EventHandler(this.udpPortBox_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 78);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(49, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Udp Port";
			// 
			// adsPortBox
			// 
			this.adsPortBox.Location = new System.Drawing.Point(121, 46);
			this.adsPortBox.Name = "adsPortBox";
			this.adsPortBox.ReadOnly = true;
			this.adsPortBox.Size = new System.Drawing.Size(58, 20);
			this.adsPortBox.TabIndex = 7;
			// 
			// bacNetIdBox
			// 
			this.bacNetIdBox.Location = new System.Drawing.Point(121, 16);
			this.bacNetIdBox.Name = "bacNetIdBox";
			this.bacNetIdBox.Size = new System.Drawing.Size(58, 20);
			this.bacNetIdBox.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(47, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Ads Port";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "BACnet ID";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.ecatUnmapButton);
			this.groupBox2.Controls.Add(this.ecatMapButton);
			this.groupBox2.Controls.Add(this.ioBusMapDropBox);
			this.groupBox2.Location = new System.Drawing.Point(207, 156);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(193, 78);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "EtherCAT/KBus AutoMapping";
			// 
			// ecatUnmapButton
			// 
			this.ecatUnmapButton.Location = new System.Drawing.Point(104, 45);
			this.ecatUnmapButton.Name = "ecatUnmapButton";
			this.ecatUnmapButton.Size = new System.Drawing.Size(75, 23);
			this.ecatUnmapButton.TabIndex = 2;
			this.ecatUnmapButton.Text = "Unmap";
			this.ecatUnmapButton.UseVisualStyleBackColor = true;
			this.ecatUnmapButton.Click += new System.EventHandler(this.ecatUnmapButton_Click);
			// 
			// ecatMapButton
			// 
			this.ecatMapButton.Location = new System.Drawing.Point(10, 45);
			this.ecatMapButton.Name = "ecatMapButton";
			this.ecatMapButton.Size = new System.Drawing.Size(75, 23);
			this.ecatMapButton.TabIndex = 1;
			this.ecatMapButton.Text = "Map";
			this.ecatMapButton.UseVisualStyleBackColor = true;
			this.ecatMapButton.Click += new System.EventHandler(this.ecatMapButton_Click);
			// 
			// ioBusMapDropBox
			// 
			this.ioBusMapDropBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ioBusMapDropBox.FormattingEnabled = true;
			this.ioBusMapDropBox.Location = new System.Drawing.Point(10, 16);
			this.ioBusMapDropBox.Name = "ioBusMapDropBox";
			this.ioBusMapDropBox.Size = new System.Drawing.Size(169, 21);
			this.ioBusMapDropBox.TabIndex = 0;
			this.ioBusMapDropBox.SelectedIndexChanged += new System.EventHandler(this.ioBusMapDropBox_SelectedIndexChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.plcUnmapButton);
			this.groupBox3.Controls.Add(this.plcMapButton);
			this.groupBox3.Controls.Add(this.plcMapDropBox);
			this.groupBox3.Location = new System.Drawing.Point(8, 156);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(193, 78);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "PLC AutoMapping";
			// 
			// plcUnmapButton
			// 
			this.plcUnmapButton.Location = new System.Drawing.Point(105, 45);
			this.plcUnmapButton.Name = "plcUnmapButton";
			this.plcUnmapButton.Size = new System.Drawing.Size(75, 23);
			this.plcUnmapButton.TabIndex = 2;
			this.plcUnmapButton.Text = "Unmap";
			this.plcUnmapButton.UseVisualStyleBackColor = true;
			this.plcUnmapButton.Click += new System.EventHandler(this.plcUnmapButton_Click);
			// 
			// plcMapButton
			// 
			this.plcMapButton.Location = new System.Drawing.Point(10, 45);
			this.plcMapButton.Name = "plcMapButton";
			this.plcMapButton.Size = new System.Drawing.Size(75, 23);
			this.plcMapButton.TabIndex = 1;
			this.plcMapButton.Text = "Map";
			this.plcMapButton.UseVisualStyleBackColor = true;
			this.plcMapButton.Click += new System.EventHandler(this.plcMapButton_Click);
			// 
			// plcMapDropBox
			// 
			this.plcMapDropBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.plcMapDropBox.FormattingEnabled = true;
			this.plcMapDropBox.Location = new System.Drawing.Point(10, 16);
			this.plcMapDropBox.Name = "plcMapDropBox";
			this.plcMapDropBox.Size = new System.Drawing.Size(170, 21);
			this.plcMapDropBox.TabIndex = 0;
			this.plcMapDropBox.SelectedIndexChanged += new System.EventHandler(this.plcMapDropBox_SelectedIndexChanged);
			// 
			// dynObjGroupBox
			// 
			this.dynObjGroupBox.Controls.Add(this.scanButton);
			this.dynObjGroupBox.Controls.Add(this.viewObjectsButton);
			this.dynObjGroupBox.Controls.Add(this.delObjButton);
			this.dynObjGroupBox.Controls.Add(this.createObjButton);
			this.dynObjGroupBox.Controls.Add(this.label6);
			this.dynObjGroupBox.Controls.Add(this.objIdBox);
			this.dynObjGroupBox.Controls.Add(this.label5);
			this.dynObjGroupBox.Controls.Add(this.objTypeBox);
			this.dynObjGroupBox.Location = new System.Drawing.Point(8, 238);
			this.dynObjGroupBox.Name = "dynObjGroupBox";
			this.dynObjGroupBox.Size = new System.Drawing.Size(303, 105);
			this.dynObjGroupBox.TabIndex = 4;
			this.dynObjGroupBox.TabStop = false;
			this.dynObjGroupBox.Text = "Dynamic Object Management";
			// 
			// scanButton
			// 
			this.scanButton.Location = new System.Drawing.Point(211, 45);
			this.scanButton.Name = "scanButton";
			this.scanButton.Size = new System.Drawing.Size(80, 23);
			this.scanButton.TabIndex = 9;
			this.scanButton.Text = "Scan";
			this.scanButton.UseVisualStyleBackColor = true;
			this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
			// 
			// viewObjectsButton
			// 
			this.viewObjectsButton.Location = new System.Drawing.Point(9, 74);
			this.viewObjectsButton.Name = "viewObjectsButton";
			this.viewObjectsButton.Size = new System.Drawing.Size(104, 23);
			this.viewObjectsButton.TabIndex = 8;
			this.viewObjectsButton.Text = "Dynamic Objects";
			this.viewObjectsButton.UseVisualStyleBackColor = true;
			this.viewObjectsButton.Click += new System.EventHandler(this.viewObjectsButton_Click);
			// 
			// delObjButton
			// 
			this.delObjButton.Location = new System.Drawing.Point(122, 74);
			this.delObjButton.Name = "delObjButton";
			this.delObjButton.Size = new System.Drawing.Size(80, 23);
			this.delObjButton.TabIndex = 7;
			this.delObjButton.Text = "Delete";
			this.delObjButton.UseVisualStyleBackColor = true;
			this.delObjButton.Click += new System.EventHandler(this.delObjButton_Click);
			// 
			// createObjButton
			// 
			this.createObjButton.Location = new System.Drawing.Point(211, 74);
			this.createObjButton.Name = "createObjButton";
			this.createObjButton.Size = new System.Drawing.Size(80, 23);
			this.createObjButton.TabIndex = 6;
			this.createObjButton.Text = "Create";
			this.createObjButton.UseVisualStyleBackColor = true;
			this.createObjButton.Click += new System.EventHandler(this.createObjButton_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(9, 49);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(62, 13);
			this.label6.TabIndex = 5;
			this.label6.Text = "Instance ID";
			// 
			// objIdBox
			// 
			this.objIdBox.Location = new System.Drawing.Point(123, 46);
			this.objIdBox.Name = "objIdBox";
			this.objIdBox.Size = new System.Drawing.Size(79, 20);
			this.objIdBox.TabIndex = 4;
			this.objIdBox.Text = "0";
			this.objIdBox.TextChanged += new System.EventHandler(this.objIdBox_TextChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(9, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(65, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Object Type";
			// 
			// objTypeBox
			// 
			this.objTypeBox.FormattingEnabled = true;
			this.objTypeBox.Location = new System.Drawing.Point(123, 19);
			this.objTypeBox.Name = "objTypeBox";
			this.objTypeBox.Size = new System.Drawing.Size(167, 21);
			this.objTypeBox.TabIndex = 0;
			this.objTypeBox.SelectedIndexChanged += new System.EventHandler(this.objTypeBox_SelectedIndexChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.saveOnlineDataButton);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.Controls.Add(this.persistIntervalBox);
			this.groupBox4.Controls.Add(this.usvCheckBox);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Controls.Add(this.persistCheckBox);
			this.groupBox4.Controls.Add(this.label16);
			this.groupBox4.Location = new System.Drawing.Point(207, 5);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(193, 148);
			this.groupBox4.TabIndex = 5;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Device Management";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(9, 124);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(91, 13);
			this.label9.TabIndex = 26;
			this.label9.Text = "Save Online Data";
			// 
			// saveOnlineDataButton
			// 
			this.saveOnlineDataButton.Location = new System.Drawing.Point(124, 120);
			this.saveOnlineDataButton.Name = "saveOnlineDataButton";
			this.saveOnlineDataButton.Size = new System.Drawing.Size(57, 23);
			this.saveOnlineDataButton.TabIndex = 25;
			this.saveOnlineDataButton.Text = "Save";
			this.saveOnlineDataButton.UseVisualStyleBackColor = true;
			this.saveOnlineDataButton.Click += new System.EventHandler(this.saveOnlineDataButton_Click);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(9, 78);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(107, 13);
			this.label8.TabIndex = 24;
			this.label8.Text = "Backup Interval (min)";
			// 
			// persistIntervalBox
			// 
			this.persistIntervalBox.Location = new System.Drawing.Point(124, 76);
			this.persistIntervalBox.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.persistIntervalBox.Name = "persistIntervalBox";
			this.persistIntervalBox.Size = new System.Drawing.Size(55, 20);
			this.persistIntervalBox.TabIndex = 23;
			// 
			// usvCheckBox
			// 
			this.usvCheckBox.AutoSize = true;
			this.usvCheckBox.Location = new System.Drawing.Point(166, 50);
			this.usvCheckBox.Name = "usvCheckBox";
			this.usvCheckBox.Size = new System.Drawing.Size(15, 14);
			this.usvCheckBox.TabIndex = 18;
			this.usvCheckBox.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(9, 49);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(51, 13);
			this.label4.TabIndex = 19;
			this.label4.Text = "Use USV";
			// 
			// persistCheckBox
			// 
			this.persistCheckBox.AutoSize = true;
			this.persistCheckBox.Location = new System.Drawing.Point(166, 21);
			this.persistCheckBox.Name = "persistCheckBox";
			this.persistCheckBox.Size = new System.Drawing.Size(15, 14);
			this.persistCheckBox.TabIndex = 12;
			this.persistCheckBox.UseVisualStyleBackColor = true;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(9, 20);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(131, 13);
			this.label16.TabIndex = 17;
			this.label16.Text = "Persist Server Online Data";
			// 
			// setPasswordButton
			// 
			this.setPasswordButton.Location = new System.Drawing.Point(121, 12);
			this.setPasswordButton.Name = "setPasswordButton";
			this.setPasswordButton.Size = new System.Drawing.Size(59, 23);
			this.setPasswordButton.TabIndex = 22;
			this.setPasswordButton.Text = "Set";
			this.setPasswordButton.UseVisualStyleBackColor = true;
			this.setPasswordButton.Click += new System.EventHandler(this.setPasswordButton_Click);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(53, 13);
			this.label7.TabIndex = 21;
			this.label7.Text = "Password";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.label7);
			this.groupBox5.Controls.Add(this.setPasswordButton);
			this.groupBox5.Location = new System.Drawing.Point(8, 113);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(193, 40);
			this.groupBox5.TabIndex = 6;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Authentification";
			// 
			// BACnetServerSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.dynObjGroupBox);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "BACnetServerSettings";
			this.Size = new System.Drawing.Size(521, 368);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.dynObjGroupBox.ResumeLayout(false);
			this.dynObjGroupBox.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.persistIntervalBox)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		#region Release of COM Objects

		/// <summary>
		/// Releases the host's tree item and system manager COM references when the finalizer runs.
		/// </summary>
		~BACnetServerSettings()
		{
			if( _ipItem != null )
			{
				Marshal.ReleaseComObject( _ipItem );
			}

			if( _ipSysMan != null )
			{
				Marshal.ReleaseComObject( _ipSysMan );
			}
		}
		#endregion

		#region PropertyDialog essential methods

		/// <summary>
		/// Called by Init2 after the fields are set; its body is empty.
		/// </summary>
		public void Init( ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension )
		{
		}

		/// <summary>
		/// Rebuilds usedIds and objTable from scratch by walking the whole subtree below the given
		/// server item.
		/// </summary>
		public void InitUsedObjIDTable(ITcSmTreeItem ipServer)
		{
			usedIds.Clear();
			objTable.Clear();
			InitUsedObjIDTable(ipServer, "");
		}

		/// <summary>
		/// Depth-first walk: each child's XML is loaded, its trimmed item name extends the dotted
		/// path ("Hall", then "Hall.AI_1"), its descendants are visited, and then its object
		/// identifier and name are recorded. Each recursion level has its own local XmlDocument, so
		/// reading doc after the recursive call still sees this child's XML.
		/// </summary>
		private void InitUsedObjIDTable(ITcSmTreeItem treeItem, string treePath)
		{
			XmlDocument doc = new XmlDocument();

			for (int nChild = 0; nChild < treeItem.ChildCount; nChild++)
			{
				ITcSmTreeItem child = treeItem.get_Child(nChild + 1);

				string sProduceXml = child.ProduceXml(false);
				doc.LoadXml(sProduceXml);

				string childName = XmlHelper.TrimItemName(doc.SelectSingleNode("//TreeItem/ItemName").InnerText);
				string path = treePath != "" ? treePath + "." + childName : childName;

				InitUsedObjIDTable(child, path);

				string symName = XmlHelper.ReadParameterValueString(doc, "TcIoBACnetPropCfg_PropObjectName");
				uint objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
				// Every child at every depth adds the identifier read from its XML, so the
				// generators skip all of them.
				usedIds.Add(objId);

				stObjectInfo objInfo = new stObjectInfo();

				objInfo.objId = objId;
				objInfo.symName = path;
				objInfo.treeItem = child;

				// Names compare case-insensitively through ToUpper; when two items share a name,
				// the first one visited keeps the entry.
				if (!objTable.ContainsKey(symName.ToUpper()))
				{
					objTable.Add(symName.ToUpper(), objInfo);
				}
			}
		}

		/// <summary>
		/// Only forgets the identifiers; objTable keeps its entries until InitUsedObjIDTable clears
		/// it.
		/// </summary>
		public void ClearUsedObjIDTable()
		{
			usedIds.Clear();
		}

		/// <summary>
		/// Two-stage search: first the child of deviceItem whose BACnetClientConfiguration.bacNetId
		/// equals deviceId (the last match wins, since the loop does not stop), then that child's
		/// direct children for the object identifier. Returns null when either stage finds nothing.
		/// </summary>
		public ITcSmTreeItem GetObjTreeItem(ITcSmTreeItem deviceItem, uint objId, uint deviceId)
		{
			XmlDocument doc = new XmlDocument();
			ITcSmTreeItem deviceusedit = null;

			for (int nChild = 0; nChild < deviceItem.ChildCount; nChild++)
			{
				ITcSmTreeItem child = deviceItem.get_Child(nChild + 1);

				string sProduceXml = child.ProduceXml(false);
				doc.LoadXml(sProduceXml);

				if (XmlHelper.ValueParameterExists(doc, "BACnetClientConfiguration.bacNetId"))
				{
					uint foundDevId = XmlHelper.ReadParameterValueUInt32(doc, "BACnetClientConfiguration.bacNetId");

					if (foundDevId == deviceId)
					{
						deviceusedit = child;
					}
				}
			}

			if (deviceusedit == null) return null;

			for (int nChild = 0; nChild < deviceusedit.ChildCount; nChild++)
			{
				ITcSmTreeItem child = deviceusedit.get_Child(nChild + 1);

				string sProduceXml = child.ProduceXml(false);
				doc.LoadXml(sProduceXml);

				uint foundObjId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

				if (foundObjId == objId)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first search for the item whose TcIoBACnetPropCfg_PropObjectIdentifier equals
		/// objId; each child's subtree is searched before the child itself is compared, so a match
		/// deep below an earlier child is returned before a later sibling. Returns null when
		/// nothing matches.
		/// </summary>
		public ITcSmTreeItem GetObjTreeItem(ITcSmTreeItem ipServer, uint objId)
		{
			XmlDocument doc = new XmlDocument();

			for (int nChild = 0; nChild < ipServer.ChildCount; nChild++)
			{
				ITcSmTreeItem child = ipServer.get_Child(nChild + 1);

				ITcSmTreeItem item = GetObjTreeItem(child, objId);

				if (item != null) return item;

				string sProduceXml = child.ProduceXml(false);
				doc.LoadXml(sProduceXml);

				uint foundObjId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

				if (foundObjId == objId)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the lowest free identifier of the given type and reserves it. The type sits
		/// above the 22-bit instance field, so type 3 starts at 3 &lt;&lt; 22 = 12582912 with
		/// instance 0; if 12582912 and 12582913 are taken, 12582914 (instance 2) is returned.
		/// </summary>
		public uint GenerateNewID(ushort objType)
		{

			uint id = ((uint)objType) << 22;
			while (usedIds.Contains(id))
				id++;

			usedIds.Add(id);
			return id;
		}

		/// <summary>
		/// Like GenerateNewID, but the search starts at the given instance: type 0 with offset 5
		/// tries 5, then 6 and so on, and reserves the first free value.
		/// </summary>
		public uint GenerateNewIDwithOffset(ushort objType, uint offset)
		{

			uint id = (((uint)objType) << 22) + offset;
			while (usedIds.Contains(id))
				id++;

			usedIds.Add(id);
			return id;
		}

		/// <summary>
		/// Reserves an identifier without a duplicate check.
		/// </summary>
		public void AddUsedID(uint id)
		{
			usedIds.Add(id);
		}

		public bool isIDUsed(uint id)
		{
			return usedIds.Contains(id);
		}
		#endregion

		#region Device status/information

		/// <summary>
		/// Starts the background status refresh unless one is running. A Thread object cannot be
		/// started twice, so a thread that has left the Unstarted state is replaced by a new one.
		/// The selected type and identifier are copied into fields on the UI thread so the worker
		/// reads plain values, and nothing starts before Init2 has set _ipItem.
		/// </summary>
		public void UpdateDeviceStatus()
		{
			if (updateDeviceStatusThread == null)
			{
				updateDeviceStatusThread = new Thread(UpdateDeviceStatusThread);
			}
			if (updateDeviceStatusThread.ThreadState != ThreadState.Running)
			{
				if (updateDeviceStatusThread.ThreadState != ThreadState.Unstarted)
				{
					updateDeviceStatusThread = new Thread(UpdateDeviceStatusThread);
				}

				if (objTypeBox.SelectedItem != null)
				{
					selObjType = (BACnetObjectType)objTypeBox.SelectedItem;
					// GetSelectedObjectId parses objIdBox, whose text objIdBox_TextChanged keeps
					// numeric.
					selObjId = GetSelectedObjectId();
				}
				if (_ipItem != null)
					updateDeviceStatusThread.Start();
			}
		}

		/// <summary>
		/// Worker body: connects one client to port 0xFFFF and one to the server's ADS port, reads
		/// the dynamic object list and the device's object list, and queues button state changes on
		/// the UI thread with BeginInvoke. Any exception disables the whole dynamic object group.
		/// </summary>
		public void UpdateDeviceStatusThread()
		{
			AdsStream dynObjTableIdStream = new AdsStream(200);
			TcAdsClient adsClient1 = new TcAdsClient();
			TcAdsClient adsClient2 = new TcAdsClient();


			try
			{
				AmsNetId remoteId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
				if (!adsClient2.IsConnected)
				{
					adsClient2.Connect(remoteId, 0xFFFF);
					adsClient2.Timeout = Const.AdsTimeOut;
				}
				if (!adsClient1.IsConnected)
				{
					adsClient1.Connect(remoteId, adsPort);
					adsClient1.Timeout = Const.AdsTimeOut;
				}
				if (adsClient1.IsConnected)
				{
					MethodInvoker objIdNotFoundMethod = null;
					MethodInvoker objIdFoundMethod = null;
					MethodInvoker activeMethod = null;
					MethodInvoker notActiveMethod = null;
					MethodInvoker aboutToFinishMethod = null;
					MethodInvoker aboutToFinish2Method = null;

					// Element count used when the advanced parameters cannot be read.
					int maxObjCount = 50000;
					uint tarDeviceId = uint.Parse(bacNetIdBox.Text);
					if (adsClient2.IsConnected)
					{
						try
						{
							dynObjTableIdStream = new AdsStream(100);
							AdsBinaryReader objTableIdReader = new AdsBinaryReader(dynObjTableIdStream);

							dynObjTableIdStream.Position = 0;
							// The reply is deserialized into AdvancedParameters, whose
							// ap_HASHTABLE_MAX_OBJECTS sets the list buffer size; any failure here
							// is ignored and the count of 50000 stays.
							int bytesRead = adsClient2.Read(0x80000000 | ADSIGRP_BACNET_DEV_READ_ADVANCEDPARAMETERS, 0, dynObjTableIdStream);

							advParameters = Deserializer<AdvancedParameters>.RawDeserialize(objTableIdReader.ReadBytes(bytesRead));

							maxObjCount = advParameters.ap_HASHTABLE_MAX_OBJECTS;
						}

						catch (Exception)
						{
						}
					}

					// Four bytes per identifier: with 50000 entries the buffer holds 200000 bytes.
					dynObjTableIdStream = new AdsStream(maxObjCount * 4);
					AdsBinaryReader dynObjListIdReader = new AdsBinaryReader(dynObjTableIdStream);

					dynObjTableIdStream.Position = 0;

					int byteCount = adsClient1.Read(0x83400000, 0, dynObjTableIdStream);
					dynObjList = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(dynObjListIdReader.ReadBytes(byteCount));

					dynObjTableIdStream.Position = 0;
					// The offset is 0x2000000 plus the configured BACnet ID; 0x2000000 equals 8 <<
					// 22, so this puts type value 8 above the ID as instance, the same layout
					// SaveBACnetId writes to the first child.
					byteCount = adsClient1.Read(0x8000004C, 0x2000000 + tarDeviceId, dynObjTableIdStream);
					objList = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(dynObjListIdReader.ReadBytes(byteCount));
					if (objIdNotFoundMethod == null)
					{
						objIdNotFoundMethod = delegate() { dynObjGroupBox.Enabled = true; };
					}
					// Queued calls run on the UI thread in the order they were posted, so the
					// later button updates below overwrite earlier ones.
					BeginInvoke(objIdNotFoundMethod);
					bool bObjIdFound = false;
					// Marks whether the selected object is among the dynamically created ones;
					// every entry is scanned.
					for (int i = 0; i < dynObjList.Length; i++)
					{
						if (dynObjList[i].objId == selObjId.objId)
						{
							bObjIdFound = true;
						}
					}
					bool objDynCreateable = ObjectTypeInfo.isDynCreateable(selObjType);
					bool objDynDeleteable = ObjectTypeInfo.isDynDeleteable(selObjType);
					// A dynamic object found: Create off, Delete allowed only for deletable types.
					// Otherwise Create is allowed for creatable types and Delete is off.
					if (bObjIdFound)
					{
						if (objIdFoundMethod == null)
						{
							objIdFoundMethod = delegate() { createObjButton.Enabled = false; };
						}
						BeginInvoke(objIdFoundMethod);
						if (activeMethod == null)
						{
							activeMethod = delegate() { delObjButton.Enabled = objDynDeleteable; };
						}
						BeginInvoke(activeMethod);
					}
					else
					{
						if (aboutToFinishMethod == null)
						{
							aboutToFinishMethod = delegate() { createObjButton.Enabled = objDynCreateable; };
						}
						BeginInvoke(aboutToFinishMethod);
						if (notActiveMethod == null)
						{
							notActiveMethod = delegate() { delObjButton.Enabled = false; };
						}
						BeginInvoke(notActiveMethod);
					}
					// An object already present in the device's list disables Create again; this
					// update is queued after the ones above, so it wins.
					for (int i = 0; i < objList.Length; i++)
					{
						if (objList[i].objId == selObjId.objId)
						{
							if (aboutToFinish2Method == null)
							{
								aboutToFinish2Method = delegate() { createObjButton.Enabled = false; };
							}
							BeginInvoke(aboutToFinish2Method);
						}
					}
					MethodInvoker aboutToFinish3Method = null;

					if (aboutToFinish3Method == null)
					{
						aboutToFinish3Method = delegate() { viewObjectsButton.Enabled = true; };
					}
					BeginInvoke(aboutToFinish3Method);
					adsClient1.Dispose();
					adsClient2.Dispose();
				}

			}
			catch (Exception e)
			{
				// BeginInvoke can itself throw, for example when the control has no window handle,
				// so the error path is wrapped as well.
				try
				{
					MethodInvoker outStateMethod = null;
					if (outStateMethod == null)
					{
						outStateMethod = delegate() { dynObjGroupBox.Enabled = false; };
					}
					BeginInvoke(outStateMethod);
				}
				catch (Exception e1)
				{
				}
			}
		}
		#endregion

		/// <summary>
		/// Attached only after Init2 has loaded the values, so filling the controls there does not
		/// write them straight back. The interval box writes on both TextChanged and ValueChanged.
		/// </summary>
		private void InitChangeHandler()
		{
			bacNetIdBox.TextChanged += new EventHandler(bacNetIdBox_TextChanged);
			persistIntervalBox.TextChanged += new EventHandler(persistIntervalBox_TextChanged);
			persistIntervalBox.ValueChanged += new EventHandler(persistIntervalBox_ValueChanged);
			persistCheckBox.CheckedChanged += new EventHandler(persistCheckBox_CheckedChanged);
			usvCheckBox.CheckedChanged += new EventHandler(usvCheckBox_CheckedChanged);
		}

		/// <summary>
		/// Host entry point. Reads ADS port, UDP port, BACnet ID, persistence flags and interval
		/// from the item's XML, stores the COM references, fills both mapping lists, reads the AMS
		/// Net ID from the parent item, and wires the change handlers last.
		/// </summary>
		public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension,
			bool bConfigIdActual, bool bSuperUser, int languageId)
		{
			XmlDocument doc = new XmlDocument();
			_ipItem = ipItem;
			string sProduceXml = ipItem.ProduceXml(true);
			doc.LoadXml(sProduceXml);

			adsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");
			adsPortBox.Text = adsPort.ToString();
			// _ipItem is already set and udpPortBox_TextChanged was attached in the designer code,
			// so when this value differs from the box's current text the port is written back to
			// the item at once.
			udpPortBox.Text = XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetUdpPort").ToString();

			bacNetId = XmlHelper.ReadParameterValueUInt32(doc, "BACnetServerConfiguration.bacNetId");
			bacNetIdBox.Text = bacNetId.ToString();


			if (XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetPersistSrvData"))
				persistCheckBox.Checked = true;
			else
				persistCheckBox.Checked = false;

			if (XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetUseUSV"))
				usvCheckBox.Checked = true;
			else
				usvCheckBox.Checked = false;

			// The parameter is stored in seconds and shown in minutes; 3600 shows as 60, and
			// integer division turns 90 into 1.
			persistIntervalBox.Value = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPersistInterval") / 60;
			UpdatePersistEnable();

			// These three must be set before UpdateEcatMapDropList and UpdatePlcMapDropList, which
			// use the system manager and the extension XML.
			_ipSysMan = ipSysMan;
			_ipExtension = ipExtension;
			_extOwner = ipItem as ITcSmExtensionOwner;
			UpdateEcatMapDropList();
			UpdatePlcMapDropList();

			sProduceXml = ipItem.Parent.ProduceXml(true);
			doc.LoadXml(sProduceXml);
			// AMS Net ID of the device that owns the server, used by every ADS connection in this
			// class.
			netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

			Init(ipSysMan, ipItem, ipExtension);

			InitChangeHandler();
		}


		/// <summary>
		/// With persistence off, USV and the interval are disabled; with persistence and USV on,
		/// only the interval is disabled; with persistence on and USV off, the interval and the
		/// Save button are enabled. The Save button is enabled only in that last case.
		/// </summary>
		private void UpdatePersistEnable()
		{
			saveOnlineDataButton.Enabled = false;
			if (persistCheckBox.Checked)
			{
				usvCheckBox.Enabled = true;
				if (usvCheckBox.Checked)
				{
					persistIntervalBox.Enabled = false;
				}
				else
				{
					saveOnlineDataButton.Enabled = true;
					persistIntervalBox.Enabled = true;
				}
			}
			else
			{
				usvCheckBox.Enabled = false;
				persistIntervalBox.Enabled = false;
			}
		}

		/// <summary>
		/// Each activation starts a status refresh and then drops the shared ADS connection through
		/// UpdateData(true).
		/// </summary>
		public void SetActivate(bool newActivateState)
		{
			UpdateDeviceStatus();
			System.Diagnostics.Trace.WriteLine("SetActive to " + newActivateState);
			UpdateData(true);
		}

		public void UpdateData(bool bSaveAndValidate)
		{
			// Disposes the shared client and replaces it with a fresh one, which the buttons
			// connect again on demand.
			if (bSaveAndValidate && adsClient.IsConnected)
			{
				adsClient.Dispose();
				adsClient = new TcAdsClient();
			}
		}

		private void ExtensionPP_Load(object sender, System.EventArgs e)
		{

		}
		/// <summary>
		/// COM registration hook run when the assembly is registered; key names the class's CLSID
		/// key below HKEY_CLASSES_ROOT.
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterClass(String key)
		{
			// Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			// Open the CLSID\{guid} key for write access
			RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

			//All Extension components with Control extensions must have this entry in the registry

			RegistryKey ctrlKey = k.CreateSubKey("Control");
			ctrlKey.Close();

			//Set the CodeBase value of the InprocServer32 entry
			RegistryKey inprocKey = k.OpenSubKey("InprocServer32", true);
			inprocKey.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
			inprocKey.Close();

			// Finally close the main key
			k.Close();
		}

		/// <summary>
		/// Reverses RegisterClass for the given class key.
		/// </summary>
		[ComUnregisterFunction]
		public static void UnregisterClass(String key)
		{
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			// Open HKCR\CLSID\{guid} for write access
			RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

			// Delete the 'Control' key, but don't throw an exception if it does not exist
			k.DeleteSubKey("Control", false);

			RegistryKey inprocKey = k.OpenSubKey("InprocServer32", true);
			k.DeleteSubKey("CodeBase", false);

			k.Close();
		}

		private void label1_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Writes the BACnet ID to the server item, reads it back from the item's XML, and writes
		/// that ID plus 0x2000000 as object identifier of the first child. For ID 1234 the child
		/// gets 1234 + 33554432 = 33555666.
		/// </summary>
		private void SaveBACnetId()
		{
			string sProduceXml = _ipItem.ProduceXml(true);
			doc.LoadXml(sProduceXml);

			XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", uint.Parse(bacNetIdBox.Text));
			XmlHelper.ConsumeParameterValues(_ipItem, doc);

			doc.LoadXml(_ipItem.ProduceXml(false));
			uint newBACnetId = XmlHelper.ReadParameterValueUInt32(doc, "BACnetServerConfiguration.bacNetId");
			newBACnetId += 0x2000000;
			// Child 1 of the server item is the one that receives the combined identifier.
			ITcSmTreeItem treeItemDeviceOnline = _ipItem.get_Child(1);
			doc.LoadXml(treeItemDeviceOnline.ProduceXml(false));
			XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", newBACnetId);
			XmlHelper.ConsumeParameterValues(treeItemDeviceOnline, doc);
		}

		/// <summary>
		/// Validates each edit. Values from 0x3FFFFF (4194303, the largest 22-bit number) upward
		/// are clamped to 4194302; text that does not parse as uint, an empty box included, becomes
		/// "0". Setting Text re-enters this handler, so the corrected value is saved by the nested
		/// call and again by this one.
		/// </summary>
		private void bacNetIdBox_TextChanged(object sender, EventArgs e)
		{
			try
			{
				uint id = uint.Parse(bacNetIdBox.Text);
				if (id >= 0x3FFFFF)
				{
					id = 0x3FFFFE;
					bacNetIdBox.Text = id.ToString();
					GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("BACNETIDERROR"), bacNetIdBox);
				}
				SaveBACnetId();
			}
			catch (Exception ex)
			{
				GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("BACNETIDERROR"), bacNetIdBox);
				bacNetIdBox.Text = "0";
				SaveBACnetId();
			}
		}

		/// <summary>
		/// Starts I/O bus automapping on a worker thread unless a mapping or unmapping thread is
		/// running. The selected index and bus name travel in one struct because Thread.Start takes
		/// a single object; the progress dialog is created here on the UI thread and shown later by
		/// the worker through BeginInvoke.
		/// </summary>
		private void ecatMapButton_Click(object sender, EventArgs e)
		{
			if (ioBusMapDropBox.SelectedItem == null) return;

			if (ioBusMappingThread != null && ioBusMappingThread.ThreadState == ThreadState.Running
				|| plcMappingThread != null && plcMappingThread.ThreadState == ThreadState.Running
				|| plcUnMappingThread != null && plcUnMappingThread.ThreadState == ThreadState.Running) { return; }
			CreateAutoMappingParameter p;
			p.SelectedIndex = ioBusMapDropBox.SelectedIndex;
			p.ioBusName = ioBusMapDropBox.SelectedItem.ToString();
			ioBusMappingThread = new Thread(CreateAutoMapping);
			progressDialog = new AutomappingProgressDialog();
			progressDialog.label.Text = "Preparing Io Bus Automapping.";
			ioBusMappingThread.Start(p);
		}
		/// <summary>
		/// Both button pairs depend on the shared running-thread state, so both are refreshed.
		/// </summary>
		private void ioBusMapDropBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			IoBusUpdateButtons();
			PlcMapUpdateButtons();
		}

		/// <summary>
		/// While any mapping thread runs, both buttons are off. Otherwise no selection disables
		/// both, a mapped bus enables only Unmap, and an unmapped bus enables only Map.
		/// </summary>
		private void IoBusUpdateButtons()
		{
			if (ioBusMappingThread != null && ioBusMappingThread.ThreadState == ThreadState.Running
				|| plcMappingThread != null && plcMappingThread.ThreadState == ThreadState.Running
				|| plcUnMappingThread != null && plcUnMappingThread.ThreadState == ThreadState.Running)
			{
				ecatMapButton.Enabled = false;
				ecatUnmapButton.Enabled = false;
			}
			else
			{
				if (ioBusMapDropBox.SelectedIndex == -1)
				{
					ecatMapButton.Enabled = false;
					ecatUnmapButton.Enabled = false;
				}
				else if (IsMapped(ioBusMapDropBox.SelectedItem.ToString()))
				{
					ecatMapButton.Enabled = false;
					ecatUnmapButton.Enabled = true;
				}
				else
				{
					ecatMapButton.Enabled = true;
					ecatUnmapButton.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Unmaps synchronously on the UI thread, then rebuilds both lists because their entries
		/// carry the mapping markers.
		/// </summary>
		private void ecatUnmapButton_Click(object sender, EventArgs e)
		{
			if (ioBusMapDropBox.SelectedItem == null) return;

			if (ioBusMappingThread != null && ioBusMappingThread.ThreadState == ThreadState.Running
				|| plcMappingThread != null && plcMappingThread.ThreadState == ThreadState.Running
				|| plcUnMappingThread != null && plcUnMappingThread.ThreadState == ThreadState.Running) { return; }
			RemoveIoBusMapping(ioBusMapDropBox.SelectedItem.ToString());
			UpdateEcatMapDropList();
			UpdatePlcMapDropList();
		}

		/// <summary>
		/// bPlcMappingInProgress blocks repeated starts until CloseProcessDialog clears it when the
		/// worker finishes. The TPY file name and the selected project name are taken here on the
		/// UI thread, and the worker uses these captured values.
		/// </summary>
		private void plcMapButton_Click(object sender, EventArgs e)
		{
			if (bPlcMappingInProgress || bPlcUnMapInProgress) { return; }
			if (ioBusMappingThread != null && ioBusMappingThread.ThreadState == System.Threading.ThreadState.Running) { return; }
			bPlcMappingInProgress = true;
			tpyName = GetPlcMappingTpyFileName();
			if (plcMapDropBox.SelectedItem != null)
			{
				progressDialog = new AutomappingProgressDialog();
				progressDialog.Show(this);
				plcMapDropBoxSelectItem = plcMapDropBox.SelectedItem.ToString();
				plcMappingThread = new Thread(CreatePlcMapping);
				plcMappingThread.Start();
			}
			else { bPlcMappingInProgress = false; }
		}

		/// <summary>
		/// The selected text drops its trailing "[...]" marker, so "Main [mapped]" becomes "Main",
		/// the ProjectName stored in the extension XML. Clearing the selection disables the
		/// buttons, and CloseUnMapProcessDialog clears bPlcUnMapInProgress when the worker ends.
		/// </summary>
		private void plcUnmapButton_Click(object sender, EventArgs e)
		{

			if (bPlcMappingInProgress || bPlcUnMapInProgress) { return; }
			if (plcMapDropBox.SelectedItem == null || ioBusMappingThread != null && ioBusMappingThread.ThreadState == System.Threading.ThreadState.Running) { return; }
			bPlcUnMapInProgress = true;
			plcMappingSelectedProject = plcMapDropBox.SelectedItem.ToString();
			if (plcMappingSelectedProject.Contains("["))
				plcMappingSelectedProject = plcMappingSelectedProject.Substring(0, plcMappingSelectedProject.LastIndexOf('[')).Trim();
			plcMapDropBox.SelectedIndex = -1;
			unMapProgressDialog = new UnMapProgressDialog();
			unMapProgressDialog.Show(this);
			plcUnMappingThread = new Thread(RemovePlcMapping);
			plcUnMappingThread.Start();
		}
		/// <summary>
		/// State shared between the UI thread and the mapping workers: the two flags guard the PLC
		/// buttons, the Thread fields are checked by the button update methods, and the strings
		/// carry values captured on the UI thread to the workers.
		/// </summary>
		bool bPlcMappingInProgress = false;
		bool bPlcUnMapInProgress = false;
		AutomappingProgressDialog progressDialog;
		UnMapProgressDialog unMapProgressDialog;
		Thread ioBusMappingThread;
		Thread plcMappingThread;
		Thread plcUnMappingThread;
		string plcMapDropBoxSelectItem;
		string tpyName;
		string plcMappingSelectedProject;

		/// <summary>
		/// Starts a status refresh in the background and immediately lists dynObjList, so the
		/// dialog shows the result of the latest finished read. A chosen entry that is not a Device
		/// copies its instance and type into the boxes, and each assignment fires a handler that
		/// refreshes the status again.
		/// </summary>
		private void viewObjectsButton_Click(object sender, EventArgs e)
		{

			UpdateDeviceStatus();
			ViewClientObjectsDialog viewObjectsDialog = new ViewClientObjectsDialog();
			if (dynObjList != null)
				foreach (BACnetObjectIdentifier id in dynObjList)
					viewObjectsDialog.objListBox.Items.Add(id);
			viewObjectsDialog.ShowDialog();
			if (viewObjectsDialog.DialogResult == DialogResult.OK)
			{
				if (viewObjectsDialog.objListBox.SelectedItem != null)
				{
					BACnetObjectIdentifier objId = (BACnetObjectIdentifier)viewObjectsDialog.objListBox.SelectedItem;
					if (objId.GetObjType() != BACnetObjectType.Device)
					{
						objIdBox.Text = objId.GetInstanceId().ToString();
						objTypeBox.SelectedItem = objId.GetObjType();
						UpdateDeviceStatus();
					}
				}
			}
		}

		/// <summary>
		/// Reconnects the shared client when it is disconnected or connected to another port. Sends
		/// a CreateObjectCfg marked isRemoteObj to index group 0x81000000, then deletes the server
		/// child whose identifier matches (the last match among the children). Failures are
		/// reported in a message box.
		/// </summary>
		private void delObjButton_Click(object sender, EventArgs e)
		{
			if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
			{
				adsClient.Dispose();
				adsClient = new TcAdsClient();
				deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
			}
			if (adsClient.IsConnected)
			{
				CreateObjectCfg objCfg = new CreateObjectCfg();
				objCfg.objType = (BACnetObjectType)objTypeBox.SelectedItem;
				objCfg.objId = GetSelectedObjectId();
				objCfg.isRemoteObj = true;
				byte[] bytes = Deserializer<CreateObjectCfg>.RawSerialize(objCfg);
				AdsBinaryWriter binWriter = new AdsBinaryWriter(adsStream);
				// The bytes are staged at the start of the shared stream and only bytes.Length of
				// them are sent.
				adsStream.Position = 0;
				binWriter.Write(bytes);
				try
				{
					adsClient.Write(0x81000000, 0, adsStream, 0, bytes.Length);
					ITcSmTreeItem deleteItem = null;

					for (int i = 0; i < _ipItem.ChildCount; i++)
					{
						ITcSmTreeItem child = _ipItem.get_Child(i + 1);

						string sProduceXml = child.ProduceXml(true);
						doc.LoadXml(sProduceXml);

						uint foundObjId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

						if (foundObjId == objCfg.objId.objId)
						{
							deleteItem = child;
						}
					}
					if (deleteItem != null)
					{
						_ipItem.DeleteChild(deleteItem.Name);
						UpdateDeviceStatus();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Object deletion not succesful (" + ex.Message + ")");
				}
				UpdateDeviceStatus();
			}
		}

		/// <summary>
		/// Assigns the parsed instance text as the raw value and then applies the selected type
		/// with SetObjType. Throws when the text is not a valid uint or when no type is selected.
		/// </summary>
		BACnetObjectIdentifier GetSelectedObjectId()
		{
			BACnetObjectIdentifier id;
			id.objId = uint.Parse(objIdBox.Text);
			id.SetObjType((BACnetObjectType)objTypeBox.SelectedItem);
			return id;
		}

		/// <summary>
		/// Sends a CreateObjectCfg with isRemoteObj false to index group 0x80800000, then adds a
		/// matching child item named "&lt;type&gt;_&lt;instance&gt;" and writes identifier and type
		/// into it. The item is then renamed to the object name read from the server, or to the
		/// short type name plus instance when that read fails, followed by the module name in
		/// parentheses.
		/// </summary>
		private void createObjButton_Click(object sender, EventArgs e)
		{
			if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
			{
				adsClient.Dispose();
				adsClient = new TcAdsClient();
				deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
			}
			if (adsClient.IsConnected)
			{
				CreateObjectCfg objCfg = new CreateObjectCfg();
				objCfg.objType = (BACnetObjectType)objTypeBox.SelectedItem;
				objCfg.objId = GetSelectedObjectId();
				objCfg.isRemoteObj = false;

				byte[] bytes = Deserializer<CreateObjectCfg>.RawSerialize(objCfg);
				AdsBinaryWriter binWriter = new AdsBinaryWriter(adsStream);
				adsStream.Position = 0;
				binWriter.Write(bytes);
				try
				{
					adsClient.Write(0x80800000, 0, adsStream, 0, bytes.Length);

					uint module = 0x30602FE;
					string objName = objCfg.objType.ToString() + "_" + objCfg.objId.GetInstanceId().ToString();
					// Subtype 48 with module type 0x30602FE, the same values scanButton_Click uses
					// for the objects it adds.
					ITcSmTreeItem myItem = _ipItem.CreateChild(objName, 48, "", module);
					string sProduceXml = myItem.ProduceXml(true);
					doc.LoadXml(sProduceXml);

					XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", objCfg.objId.objId.ToString());
					XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", ((uint)objCfg.objId.GetObjType()).ToString());
					myItem.ConsumeXml(doc.OuterXml);

					string desc = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

					adsStream.Position = 0;
					int rLen = 0;
					try
					{
						// Index group 0x8000004D with the raw identifier as offset returns the
						// object's name characters; a failed read leaves rLen at 0 and selects the
						// fallback name.
						rLen = adsClient.Read(0x8000004D, objCfg.objId.objId, adsStream);
					}
					catch (Exception e2)
					{
					}
					if (rLen > 0)
					{
						char[] rvalChars = adsReader.ReadChars(rLen);
						myItem.Name = new string(rvalChars) + " " + desc;
					}
					else
					{
						// The numeric object type indexes into the names of BACnetObjectTypeShort,
						// so type 2 with instance 7 takes the third name and gives "<name>_7".
						string objSubName = (string)Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((uint)objCfg.objId.GetObjType()) + "_" + objCfg.objId.GetInstanceId().ToString();
						myItem.Name = objSubName + " " + desc;
					}
					UpdateDeviceStatus();
				}
				catch (Exception ex)
				{
					MessageBox.Show("Object creation not succesful (" + ex.Message + ")");
				}
				UpdateDeviceStatus();
			}
		}

		/// <summary>
		/// Changing the type refreshes the Create and Delete state for the new selection.
		/// </summary>
		private void objTypeBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateDeviceStatus();
		}



		/// <summary>
		/// Non-numeric text is replaced by "0", which re-enters this handler, so the refresh runs
		/// for both passes.
		/// </summary>
		private void objIdBox_TextChanged(object sender, EventArgs e)
		{
			try { uint.Parse(objIdBox.Text); }
			catch (Exception ex) { objIdBox.Text = "0"; }
			UpdateDeviceStatus();
		}

		/// <summary>
		/// Reads the identifiers of the configuration file objects from index group 0x8000009A
		/// (offset 0x2000000 + bacNetId) as 4-byte values, so a 12-byte reply gives 3 identifiers,
		/// then reads each name from 0x8000004D and decodes it with XmlHelper.DefaultEncoder.
		/// Returns null when nothing was read or no connection exists.
		/// </summary>
		private List<string> ReadCfgFileNames()
		{
			if (!adsClient.IsConnected)
			{
				deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
			}
			if (adsClient.IsConnected)
			{
				adsStream.Position = 0;
				int count = adsClient.Read(0x8000009A, 0x2000000 + bacNetId, adsStream);
				if (count > 0)
				{
					uint numIds = ((uint)count) / 4;
					uint[] fileObjIds = new uint[numIds];
					for (uint j = 0; j < numIds; j++)
					{
						byte[] src = new byte[4];
						src = adsReader.ReadBytes(4);
						fileObjIds[j] = BitConverter.ToUInt32(src, 0);
					}
					List<string> cfgFileNames = new List<string>();
					for (uint i = 0; i < numIds; i++)
					{
						adsStream.Position = 0;
						count = adsClient.Read(0x8000004D, fileObjIds[i], adsStream);
						string filename = XmlHelper.DefaultEncoder.GetString(adsReader.ReadBytes(count));
						cfgFileNames.Add(filename);
					}
					return cfgFileNames;
				}
			}
			return null;
		}

		/// <summary>
		/// On port 0xFFFF it issues a read of index group 0x8000000A, polls ReadCfgFileNames up to
		/// 30 times 200 ms apart (about 6 seconds), shows the file list, and finishes with a read
		/// of 0x8000001A. Any exception produces the run-mode message.
		/// </summary>
		private void backupButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (!adsClient.IsConnected || adsClient.ServerPort != 0xFFFF)
				{
					adsClient.Dispose();
					adsClient = new TcAdsClient();
					deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
					adsClient.Connect(deviceNetId, 0xFFFF);
					adsClient.Timeout = Const.AdsTimeOut;
					adsReader = new AdsBinaryReader(adsStream);
				}
				if (adsClient.IsConnected)
				{
					adsStream.Position = 0;
					adsClient.Read(0x8000000A, 0, adsStream);
					List<string> cfgFileNames = null;
					int tries = 30;
					while (cfgFileNames == null && tries-- > 0)
					{
						Thread.Sleep(200);
						cfgFileNames = ReadCfgFileNames();
					}
					if (cfgFileNames != null)
					{
						BackupRestoreDialog backupRestoreDialog = new BackupRestoreDialog();
						backupRestoreDialog.SetCfgFiles(cfgFileNames);
						backupRestoreDialog.ShowDialog();
					}
					else { MessageBox.Show("Error Reading Property: Configuration Files"); }
					adsStream.Position = 0;
					adsClient.Read(0x8000001A, 0, adsStream);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Backup is only possible in Run-Mode");
			}
		}

		/// <summary>
		/// After the dialog returns OK it issues reads of 0x8000002A and then 0x8000003A on port
		/// 0xFFFF; exceptions are dropped without a message.
		/// </summary>
		private void restoreButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (!adsClient.IsConnected || adsClient.ServerPort != 0xFFFF)
				{
					adsClient.Dispose();
					adsClient = new TcAdsClient();
					deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
					adsClient.Connect(deviceNetId, 0xFFFF);
					adsClient.Timeout = Const.AdsTimeOut;
					adsReader = new AdsBinaryReader(adsStream);
				}
				if (adsClient.IsConnected)
				{
					BackupRestoreDialog backupRestoreDialog = new BackupRestoreDialog();
					backupRestoreDialog.SetCfgFiles(null);
					backupRestoreDialog.ShowDialog();
					if (backupRestoreDialog.DialogResult == DialogResult.OK)
					{
						adsStream.Position = 0;
						adsClient.Read(0x8000002A, 0, adsStream);
						adsStream.Position = 0;
						adsClient.Read(0x8000003A, 0, adsStream);
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Adds tree items for objects the server has but the tree lacks: reads the dynamic object
		/// list from 0x83400000, gathers the identifiers of the existing children, and creates a
		/// child for each missing identifier, named the way createObjButton_Click names its items.
		/// </summary>
		private void scanButton_Click(object sender, EventArgs e)
		{
			if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
			{
				adsClient.Dispose();
				adsClient = new TcAdsClient();
				deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
			}
			if (adsClient.IsConnected)
			{
				adsStream.Position = 0;
				int count = adsClient.Read(0x83400000, 0, adsStream);
				BACnetObjectIdentifier[] devObjs = Deserializer<BACnetObjectIdentifier>.RawDeserializeArray(adsReader.ReadBytes(count));

				List<uint> treeObjs = new List<uint>();

				string sProduceXml;

				for (int i = 0; i < _ipItem.ChildCount; i++)
				{
					ITcSmTreeItem child = _ipItem.get_Child(i + 1);

					sProduceXml = child.ProduceXml(true);
					doc.LoadXml(sProduceXml);

					uint foundObjId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

					treeObjs.Add(foundObjId);
				}

				foreach (BACnetObjectIdentifier objId in devObjs)
				{
					if (!treeObjs.Contains(objId.objId))
					{
						uint module = 0x30602FE;
						string objName = objId.GetObjType().ToString() + "_" + objId.GetInstanceId().ToString();

						ITcSmTreeItem myItem = _ipItem.CreateChild(objName, 48, "", module);

						doc.LoadXml(myItem.ProduceXml(true));

						XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", objId.objId.ToString());
						XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectType", ((uint)objId.GetObjType()).ToString());
						XmlHelper.ConsumeParameterValues(myItem, doc);
						string desc = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

						adsStream.Position = 0;
						int rLen = 0;
						try
						{
							rLen = adsClient.Read(0x8000004D, objId.objId, adsStream);
						}
						catch (Exception e2)
						{
						}
						if (rLen > 0)
						{
							char[] rvalChars = adsReader.ReadChars(rLen);
							myItem.Name = new string(rvalChars) + " " + desc;
						}
						else
						{
							string objSubName = (string)Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((uint)objId.GetObjType()) + "_" + objId.GetInstanceId().ToString();
							myItem.Name = objSubName + " " + desc;
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks the routed target, taken from the TIRR item's RoutePrj/Target, for a .wbp and a
		/// .wb~ file named after the server's item ID in hexadecimal (ID 255 gives
		/// "BACnetOnline_FF.wbp") plus a shared last-restore file, and deletes the ones found when
		/// the user answers Yes.
		/// </summary>
		void CheckWbpFiles(uint itemId)
		{
			ITcSmTreeItem tirrTreeItem = _ipSysMan.LookupTreeItem("TIRR");
			string xmlContent = tirrTreeItem.ProduceXml(true);
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(xmlContent);
			XmlNode remNode = xDoc.SelectSingleNode("/TreeItem/RoutePrj/Target");

			AmsNetId computerNetId = new AmsNetId(remNode.InnerText);

			bool wbpExists = AdsFileHelper.FileExits(computerNetId, "BACnetOnline_" + itemId.ToString("X") + ".wbp");
			bool wb_Exists = AdsFileHelper.FileExits(computerNetId, "BACnetOnline_" + itemId.ToString("X") + ".wb~");
			bool lrtExists = AdsFileHelper.FileExits(computerNetId, "BACnet_LastRestoreTime.wbp");

			if (wbpExists || wb_Exists || lrtExists)
			{
				string warningMessage = "BACnet online data files (.wbp) have been found: \n\n";
				if (wbpExists)
				{
					warningMessage += "\t- " + "BACnetOnline_" + itemId.ToString("X") + ".wbp\n";
				}
				if (wb_Exists)
				{
					warningMessage += "\t- " + "BACnetOnline_" + itemId.ToString("X") + ".wb~\n";
				}
				if (lrtExists)
				{
					warningMessage += "\t- " + "BACnet_LastRestoreTime.wbp\n";
				}
				warningMessage += "\nThese files will be incompatible to a new configuration. \n";
				warningMessage += "Would you like to delete them ?";
				DialogResult result = MessageBox.Show(warningMessage, "Warning - Persistent Data", MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes)
				{
					if (wbpExists)
						AdsFileHelper.DeleteFile(computerNetId, "BACnetOnline_" + itemId.ToString("X") + ".wbp");
					if (wb_Exists)
						AdsFileHelper.DeleteFile(computerNetId, "BACnetOnline_" + itemId.ToString("X") + ".wb~");
					if (lrtExists)
						AdsFileHelper.DeleteFile(computerNetId, "BACnet_LastRestoreTime.wbp");
				}
			}
		}

		/// <summary>
		/// Writes the check state as "True" or "False". When persistence is switched on, the
		/// persisted files are checked before the change is committed; the control states are
		/// updated in every case.
		/// </summary>
		private void persistCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_ipItem != null)
			{
				string sProduceXml = _ipItem.ProduceXml(true);
				doc.LoadXml(sProduceXml);
				XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetPersistSrvData", persistCheckBox.Checked.ToString());

				if (persistCheckBox.Checked)
				{
					// The item ID read here names the files CheckWbpFiles looks for.
					uint itemId = uint.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerText);
					CheckWbpFiles(itemId);
				}

				string sNew = doc.OuterXml;
				XmlHelper.ConsumeParameterValues(_ipItem, doc);
			}
			UpdatePersistEnable();
		}

		/// <summary>
		/// Writes the box text unchanged; the box is read-only, so only code such as Init2 changes
		/// it.
		/// </summary>
		private void udpPortBox_TextChanged(object sender, EventArgs e)
		{
			if (_ipItem != null)
			{
				string sProduceXml = _ipItem.ProduceXml(false);
				doc.LoadXml(sProduceXml);
				XmlHelper.WriteParameterValue(doc, "TcIoBACnetUdpPort", udpPortBox.Text);
				XmlHelper.ConsumeParameterValues(_ipItem, doc);
			}
		}

		private void usvCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_ipItem != null)
			{
				string sProduceXml = _ipItem.ProduceXml(true);
				doc.LoadXml(sProduceXml);
				XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetUseUSV", usvCheckBox.Checked.ToString());
				XmlHelper.ConsumeParameterValues(_ipItem, doc);
			}
			UpdatePersistEnable();
		}

		/// <summary>
		/// Decodes the stored password from its hex data into a BACnetCharacterString, pre-fills
		/// both password boxes and the encoding, and on OK encodes the new text with the chosen
		/// encoding and writes it back. Cancel leaves the item unchanged.
		/// </summary>
		private void setPasswordButton_Click(object sender, EventArgs e)
		{
			string sProduceXml = _ipItem.ProduceXml(true);
			doc.LoadXml(sProduceXml);

			byte[] hexData = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPassword");
			BACnetCharacterString bacStr = new BACnetCharacterString();
			bacStr.SetStreamData(hexData);

			SetPasswordDialog setPasswordDialog = new SetPasswordDialog();
			setPasswordDialog.passwordConfirmTextbox.Text = bacStr.stringData;
			setPasswordDialog.passwordTextbox.Text = bacStr.stringData;
			setPasswordDialog.encodingComboBox.SelectedItem = bacStr.encoding;

			setPasswordDialog.ShowDialog();
			if (setPasswordDialog.DialogResult == DialogResult.OK)
			{
				bacStr.stringData = setPasswordDialog.passwordTextbox.Text;
				bacStr.encoding = (StringEncodingTypes)setPasswordDialog.encodingComboBox.SelectedItem;
				hexData = bacStr.GetStreamData();
				XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPassword", hexData);
				XmlHelper.ConsumeParameterValues(_ipItem, doc);
			}
		}

		/// <summary>
		/// Stores minutes as seconds: 5 in the box is written as 300.
		/// </summary>
		private void persistIntervalBox_ValueChanged(object sender, EventArgs e)
		{
			if (_ipItem != null)
			{
				string sProduceXml = _ipItem.ProduceXml(true);
				doc.LoadXml(sProduceXml);
				XmlHelper.WriteParameterValue(doc, "TcIoBACnetPersistInterval", (uint)persistIntervalBox.Value * 60);
				XmlHelper.ConsumeParameterValues(_ipItem, doc);
			}
		}

		/// <summary>
		/// Same write as the ValueChanged handler, so typed text is stored as well.
		/// </summary>
		private void persistIntervalBox_TextChanged(object sender, EventArgs e)
		{
			if (_ipItem != null)
			{
				string sProduceXml = _ipItem.ProduceXml(true);
				doc.LoadXml(sProduceXml);
				XmlHelper.WriteParameterValue(doc, "TcIoBACnetPersistInterval", (uint)persistIntervalBox.Value * 60);
				XmlHelper.ConsumeParameterValues(_ipItem, doc);
			}
		}

		/// <summary>
		/// Writes the int 1 into the stream as four little-endian bytes (01 00 00 00) but sends
		/// only the first byte to index group 0x80C00000.
		/// </summary>
		private void saveOnlineDataButton_Click(object sender, EventArgs e)
		{
			if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
			{
				adsClient.Dispose();
				adsClient = new TcAdsClient();
				deviceNetId = new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(netId));
				adsClient.Connect(deviceNetId, adsPort);
				adsClient.Timeout = Const.AdsTimeOut;
				adsReader = new AdsBinaryReader(adsStream);
			}
			if (adsClient.IsConnected)
			{
				AdsBinaryWriter binWriter = new AdsBinaryWriter(adsStream);
				adsStream.Position = 0;
				binWriter.Write((int)1);
				try
				{
					adsClient.Write(0x80C00000, 0, adsStream, 0, 1);
				}
				catch (Exception ex)
				{
					MessageBox.Show("Save online data not successful.");
				}
			}
		}

		private void plcMapDropBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			PlcMapUpdateButtons();
			IoBusUpdateButtons();
		}

		/// <summary>
		/// Same rules as IoBusUpdateButtons, using the PLC mapping state from IsPlcMapped.
		/// </summary>
		private void PlcMapUpdateButtons()
		{
			if (ioBusMappingThread != null && ioBusMappingThread.ThreadState == ThreadState.Running
				|| plcMappingThread != null && plcMappingThread.ThreadState == ThreadState.Running
				|| plcUnMappingThread != null && plcUnMappingThread.ThreadState == ThreadState.Running)
			{
				plcMapButton.Enabled = false;
				plcUnmapButton.Enabled = false;
			}
			else
			{
				if (plcMapDropBox.SelectedIndex == -1)
				{
					plcMapButton.Enabled = false;
					plcUnmapButton.Enabled = false;
				}
				else if (IsPlcMapped(plcMapDropBox.SelectedItem.ToString()))
				{
					plcMapButton.Enabled = false;
					plcUnmapButton.Enabled = true;
				}
				else
				{
					plcMapButton.Enabled = true;
					plcUnmapButton.Enabled = false;
				}
			}
		}

		#region Mapping

		/// <summary>
		/// Runs on the I/O mapping worker. Creates one BACnet object of module type 0x3060200 +
		/// objType (objType 3 gives 0x3060203), optionally links its first variable in direction
		/// nInOut to the I/O variable with the given bit size, writes identifier, name, device
		/// type, bus, module and channel, and records it in mdoc under the bus. Needs mapDiag and
		/// mdoc from CreateAutoMapping.
		/// </summary>
		public ITcSmTreeItem CreateMappingObj(byte ioBusNr, int ioModuleNr, int ioModuleChn, string ioBusName, ITcSmTreeItem item, ITcSmTreeItem ecatVar, int nInOut, uint bacInstId, string objName, uint objType, int size, uint taskOid, float resolution)
		{
			uint module = 0x3060200 + objType;
			ITcSmTreeItem myItem = null;

			// The label is updated on the dialog's own thread; module numbers show 1-based against
			// the total maxIoModules.
			this.progressDialog.BeginInvoke((MethodInvoker)delegate() { progressDialog.label.Text = "Mapping " + item.Name + " : Module " + (ioModuleNr + 1).ToString() + "/" + maxIoModules + " - Channel " + ioModuleChn; });

			if (viewObj == null)
				myItem = _ipItem.CreateChild(objName, 48, "", module);
			else
				myItem = viewObj.CreateChild(objName, 48, "", module);

			myItem.Name = TComHelper.FixTreeItemName(myItem.Name);

			if (mapDiag.linkPresentValueBox.Checked)
			{
				var PresentValue = myItem.get_Var(nInOut, 1);
				_ipSysMan.LinkVariables(PresentValue.PathName, ecatVar.PathName, 0, 0, size);
			}

			string sProduceXml = myItem.ProduceXml(true);
			doc.LoadXml(sProduceXml);

			XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", bacInstId);
			XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", objName);
			XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropDeviceType", item.ItemSubTypeName);
			XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropIoBusNr", (ushort)ioBusNr);
			// Module numbers are stored 1-based: module index 0 is written as 1.
			XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropIoModuleNr", ((ushort)ioModuleNr) + 1);
			// The channel is cut to its low byte before it is widened to ushort.
			XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropIoModuleChn", (ushort)(byte)ioModuleChn);
			// A resolution of 0 leaves the item's default untouched; the digital channel callers
			// pass 0.
			if (resolution != 0)
				XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropResolution", resolution);

			if (mapDiag.disableInstrinsicPropsCheckBox.Checked)
			{
				PropertyDescriptions.DisableProperty(doc, myItem, (BACnetDefinitions.BACnetObjectType)objType, BACnetPropertyIdentifier.EventEnable);
			}

			// A task OID of 0 means no manual context configuration.
			if (taskOid != 0) AddContextCfg(doc, taskOid);

			XmlHelper.ConsumeParameterValues(myItem, doc);

			SaveCreatedItem(ioBusNr, ioBusName, myItem);

			return myItem;

		}

		/// <summary>
		/// Appends a BACnetMappingObj node holding the item's ItemId to the IoBusMapping node whose
		/// IoBusName matches; RemoveIoBusMapping later deletes server children whose ItemId is
		/// listed. The IoBusMapping node must already exist in mdoc, which CreateAutoMapping
		/// ensures before mapping.
		/// </summary>
		private string SaveCreatedItem(byte ioBusNr, string ioBusName, ITcSmTreeItem bacObj)
		{
			string sProduceXml = bacObj.ProduceXml(true);
			XmlDocument xDoc = new XmlDocument();

			xDoc.LoadXml(sProduceXml);
			string objIdStr = xDoc.SelectSingleNode("/TreeItem/ItemId").InnerText;

			XmlNode mappingNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingObj", "");
			mappingNode.InnerText = objIdStr;

			XmlNode relBusNode = mdoc.SelectSingleNode("/Xml/IoBusMapping[./IoBusName='" + ioBusName + "']");
			relBusNode.AppendChild(mappingNode);
			return sProduceXml;
		}

		/// <summary>
		/// Adds ManualConfig/OTCID to the item's first Context node with the task OID in hex after
		/// "#x"; 0x2010010 gives "#x2010010" with no leading zeros. The Context node must exist.
		/// </summary>
		private void AddContextCfg(XmlDocument doc, uint taskOid)
		{
			XmlNode TCIDNode = doc.CreateNode(XmlNodeType.Element, "OTCID", "");
			TCIDNode.InnerText = "#x" + taskOid.ToString("X");

			XmlNode mancfgNode = doc.CreateNode(XmlNodeType.Element, "ManualConfig", "");
			mancfgNode.AppendChild(TCIDNode);

			XmlNode ctxNode = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Contexts/Context");
			ctxNode.AppendChild(mancfgNode);
		}

		/// <summary>
		/// Applies the context setting to one item with a full ConsumeXml; the local mdoc is
		/// separate from the mapping document field.
		/// </summary>
		public void SetTaskCfg(ITcSmTreeItem item, uint taskOid)
		{
			XmlDocument mdoc = new XmlDocument();
			string sProduceXml = item.ProduceXml(false);
			mdoc.LoadXml(sProduceXml);
			AddContextCfg(mdoc, taskOid);
			item.ConsumeXml(mdoc.OuterXml);

		}

		/// <summary>
		/// Picks the lowest bus number not yet listed in mdoc: with 0, 1 and 3 used it returns 2.
		/// Past 7 it warns and returns 0xFF, which the coupler and box link helpers treat as "do
		/// not link".
		/// </summary>
		private byte GetFreeIoBusId()
		{
			List<byte> busNrIds = new List<byte>();
			foreach (XmlNode node in mdoc.SelectNodes("/Xml/IoBusMapping/IoBusNr"))
			{
				busNrIds.Add(byte.Parse(node.InnerText));
			}
			byte curId;
			for (curId = 0; busNrIds.Contains(curId); curId++) ;
			if (curId > 7)
			{
				MessageBox.Show("Currently only 8 Io Busses are supported. IoBusStates will not be linked.");
				return 0xFF;
			}
			else
				return curId;

		}

		/// <summary>
		/// Resizes the IoBusStateArr output array to maxId + 1 elements of 4 bytes: for maxId 2
		/// that is 3 elements, a symbol BitSize of 96 and an Outputs area of 2 + 12 = 14 bytes. A
		/// new GUID is given to both the type name and the symbol's base type so they keep
		/// referring to each other, and ConsumeAll commits the whole XML.
		/// </summary>
		private void ResizeIoBusStatusDataAreaSize(byte maxId)
		{
			XmlDocument tdoc = new XmlDocument();
			string sProduceXml = _ipItem.ProduceXml(true);
			tdoc.LoadXml(sProduceXml);

			Guid newGuid = Guid.NewGuid();

			XmlNode outSize = tdoc.SelectSingleNode("//DataArea/ByteSize[../Name='Outputs']");
			XmlNode dataT = tdoc.SelectSingleNode("//DataType[./Name='IoBusStateArr']");
			XmlNode symbol = tdoc.SelectSingleNode("//DataArea/Symbol[./Name='IoBusState']");
			XmlNode arrayInfo;

			if (dataT.SelectSingleNode("./ArrayInfo") != null)
			{
				dataT.RemoveChild(dataT.SelectSingleNode("./ArrayInfo"));
			}
			arrayInfo = tdoc.CreateElement("ArrayInfo");
			XmlNode elements = tdoc.CreateElement("Elements");
			XmlNode lbound = tdoc.CreateElement("LBound");
			lbound.InnerText = "0";
			arrayInfo.AppendChild(elements);
			arrayInfo.AppendChild(lbound);

			symbol.SelectSingleNode("./BitSize").InnerText = ((maxId + 1) * 4 * 8).ToString();
			dataT.AppendChild(arrayInfo);

			outSize.InnerText = (2 + (maxId + 1) * 4).ToString();
			elements.InnerText = (maxId + 1).ToString();
			dataT.SelectSingleNode("Name").Attributes["GUID"].InnerText = "{" + newGuid.ToString() + "}";
			symbol.SelectSingleNode("BaseType").Attributes["GUID"].InnerText = "{" + newGuid.ToString() + "}";
			XmlHelper.ConsumeAll(_ipItem, tdoc);
		}

		/// <summary>
		/// First input variable (direction 0) with the given name, or null.
		/// </summary>
		public ITcSmTreeItem GetNamedVar(ITcSmTreeItem moduleItem, string varName)
		{
			for (int index = 0; index < moduleItem.get_VarCount(0); index++)
			{
				ITcSmTreeItem varItem = moduleItem.get_Var(0, index + 1);
				if (varItem.Name == varName) return varItem;
			}
			return null;
		}

		/// <summary>
		/// The chn-th input variable with the given name, counting from 1: chn 2 returns the second
		/// match. A chn of 0 or less never reaches 0 on decrement and yields null.
		/// </summary>
		public ITcSmTreeItem GetNamedVar(ITcSmTreeItem moduleItem, string varName, int chn)
		{
			for (int index = 0; index < moduleItem.get_VarCount(0); index++)
			{
				ITcSmTreeItem varItem = moduleItem.get_Var(0, index + 1);
				if (varItem.Name == varName)
				{
					if (--chn == 0)
						return varItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Handles the module with ItemSubType 0x32000A5C on its own: for each of its two channels
		/// it creates a type 4 object linked to output chn + 1, links input 2·chn + 1 to its
		/// inverted override state, and creates a type 3 "ManualState" object for input 2·chn + 2
		/// (channel 1 uses inputs 3 and 4). Returns true so MapIoModule skips the generic mapping.
		/// </summary>
		public bool HandleSpecialModule(ITcSmTreeItem moduleItem, byte ioBusNr, int ioModuleNr, string ioBusName, uint taskOid)
		{
			if (moduleItem.ItemSubType == 0x32000A5C)
			{
				for (int chn = 0; chn < 2; chn++)
				{
					ITcSmTreeItem eCatVar = moduleItem.get_Var(1, chn + 1);
					ITcSmTreeItem bacObj = CreateMappingObj(ioBusNr, ioModuleNr, chn, ioBusName, moduleItem, eCatVar, 0, GenerateIoBusObjectID(4), moduleItem.Name + "_Chn" + chn.ToString(), 4, 1, taskOid, 0);
					ITcSmTreeItem emgVar = moduleItem.get_Var(0, (chn * 2) + 1);
					LinkIoStateVar(bacObj, emgVar, BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);
					eCatVar = moduleItem.get_Var(0, (chn * 2) + 2);
					CreateMappingObj(ioBusNr, ioModuleNr, chn, ioBusName, moduleItem, eCatVar, 1, this.GenerateIoBusObjectID(3), moduleItem.Name + "_ManualState_Chn" + chn.ToString(), 3, 1, taskOid, 0);
					// In fixed-block numbering each channel of this module gets its own block.
					if (!mapDiag.useNextIdSelectBox.Checked)
					{
						curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
						curModuleId = 0;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Link state variables for one module.
		/// </summary>
		public void MapIoModule(ITcSmTreeItem moduleItem, byte ioBusNr, int ioModuleNr, string ioBusName, uint taskOid, ITcSmTreeItem wcStateVar, ITcSmTreeItem eCatStateVar)
		{
			int varCount = moduleItem.get_VarCount(0);
			int inoutChannels = 0;
			bool hasSummedState = false;
			int mapChn = 1;
			ITcEtherCATSlave eCatSlave;

			if (moduleItem.ItemSubType == 9099)
			{
				eCatSlave = moduleItem as ITcEtherCATSlave;
				inoutChannels = (int)(eCatSlave.ProductCode >> 16) / 1000;
				hasSummedState = true;
			}
			else
				inoutChannels = (moduleItem.ItemSubType & 0xFFFF) / 1000;
			// EtherCAT slaves supply their own WcState and State variables, replacing the ones
			// passed in.
			if (hasSummedState)
			{
				wcStateVar = GetNamedVar(moduleItem, "WcState");
				eCatStateVar = GetNamedVar(moduleItem, "State");
			}

			// Unchecked dialog options drop the corresponding state links.
			if (!mapDiag.linkEcatStateBox.Checked) eCatStateVar = null;
			if (!mapDiag.linkWcStateBox.Checked) wcStateVar = null;

			if (HandleSpecialModule(moduleItem, ioBusNr, ioModuleNr, ioBusName, taskOid)) { return; }

			for (int varIndex = 0; varIndex < varCount; varIndex++)
			{
				ITcSmTreeItem eCatVar = moduleItem.get_Var(0, varIndex + 1);
				string sProduceXml = eCatVar.ProduceXml(false);
				doc.LoadXml(sProduceXml);
				XmlNode varTypeNode = doc.SelectSingleNode("/TreeItem/VarDef/VarType");
				string varType = varTypeNode.InnerText;

				// WcState and InputToggle are status bits, not channels, so they are skipped.
				if ((varType == "BIT") && (inoutChannels == 1)
						  && (eCatVar.Name != "WcState")
						  && (eCatVar.Name != "InputToggle"))
				{
					ITcSmTreeItem bacObj = CreateMappingObj(ioBusNr, ioModuleNr, mapChn, ioBusName, moduleItem, eCatVar, 1, GenerateIoBusObjectID(3), moduleItem.Name + "_Chn" + mapChn.ToString(), 3, 1, taskOid, 0f);
					mapChn++;

					LinkIoStateVariables(wcStateVar, eCatStateVar, bacObj, null, BACnetObjectType.BinaryInput);
				}
				else if ((varType == "INT16") && (inoutChannels == 3))
				{
					ITcSmTreeItem bacObj = CreateMappingObj(ioBusNr, ioModuleNr, mapChn, ioBusName, moduleItem, eCatVar, 1, GenerateIoBusObjectID(0), moduleItem.Name + "_Chn" + mapChn.ToString(), 0, 16, taskOid, defaultResolution);
					ITcSmTreeItem statusVar = null;
					if (!hasSummedState)
					{
						if (mapDiag.linkStatusBox.Checked)
						{
							// get_Var is 1-based, so position varIndex is the input variable just
							// before the current one, used as its status.
							statusVar = moduleItem.get_Var(0, varIndex);
						}
					}
					else
					{
						// For EtherCAT, Underrange and Overrange of the same channel number feed
						// the status property; Overrange goes to bit offset 1 of the status
						// variable, one bit wide.
						ITcSmTreeItem underrangeVar = GetNamedVar(moduleItem, "Underrange", mapChn);
						ITcSmTreeItem overrangeVar = GetNamedVar(moduleItem, "Overrange", mapChn);
						if (mapDiag.linkStatusBox.Checked && underrangeVar != null)
						{
							LinkIoStateVar(bacObj, underrangeVar, BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoStatus, 1);
							if (overrangeVar != null)
							{
								PropEntryDesc statusDesc = PropertyDescriptions.GetPropDesc(1033);
								ITcSmTreeItem statusBacVar = GetBacVar(bacObj, statusDesc);
								_ipSysMan.LinkVariables(statusBacVar.PathName, overrangeVar.PathName, 1, 0, 1);
							}
						}
					}
					LinkIoStateVariables(wcStateVar, eCatStateVar, bacObj, statusVar, BACnetObjectType.AnalogInput);
					mapChn++;
				}
			}


			// Outputs are numbered from channel 1 again.
			int outVarCount = moduleItem.get_VarCount(1);
			mapChn = 1;

			// Subtype 0x743 is treated as a digital output module.
			if (moduleItem.ItemSubType == 0x743) inoutChannels = 2;
			for (int index = 0; index < outVarCount; index++)
			{
				ITcSmTreeItem eCatVar = moduleItem.get_Var(1, index + 1);
				string sProduceXml = eCatVar.ProduceXml(false);
				doc.LoadXml(sProduceXml);
				XmlNode varTypeNode = doc.SelectSingleNode("/TreeItem/VarDef/VarType");
				string varType = varTypeNode.InnerText;

				if ((varType == "BIT") && (inoutChannels == 2))
				{
					ITcSmTreeItem bacObj = CreateMappingObj(ioBusNr, ioModuleNr, mapChn, ioBusName, moduleItem, eCatVar, 0, GenerateIoBusObjectID(4), moduleItem.Name + "_Chn" + mapChn.ToString(), 4, 1, taskOid, 0);
					mapChn++;

					LinkIoStateVariables(wcStateVar, eCatStateVar, bacObj, null, BACnetObjectType.BinaryOutput);
				}
				else if ((varType == "INT16") && (inoutChannels == 4))
				{
					ITcSmTreeItem bacObj = CreateMappingObj(ioBusNr, ioModuleNr, mapChn, ioBusName, moduleItem, eCatVar, 0, GenerateIoBusObjectID(1), moduleItem.Name + "_Chn" + mapChn.ToString(), 1, 16, taskOid, defaultResolution);
					mapChn++;
					LinkIoStateVariables(wcStateVar, eCatStateVar, bacObj, null, BACnetObjectType.AnalogOutput);

					if (moduleItem.ItemSubType == 0x320011FA)
					{
						// For subtype 0x320011FA the input variable at 1-based position index, one
						// before this output's own position, is linked to the inverted override
						// state when the dialog asks for it.
						ITcSmTreeItem varItemAV2 = moduleItem.get_Var(0, index);

						if (mapDiag.linkStatusOverrideSelectBox.Checked)
						{
							LinkIoStateVar(bacObj, varItemAV2, BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);
						}
					}
				}
			}
			// In fixed-block numbering the next module starts modIncBox above this one: with start
			// 100 and increment 10, module 0 uses instances 100, 101 and so on, and module 1
			// starts at 110.
			if (!mapDiag.useNextIdSelectBox.Checked)
			{
				curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
				curModuleId = 0;
			}
		}

		/// <summary>
		/// Links whichever state variables are present: the status with 8 bits, WcState with 1 bit
		/// and the EtherCAT state with 16 bits.
		/// </summary>
		private void LinkIoStateVariables(ITcSmTreeItem wcStateVar, ITcSmTreeItem eCatStateVar, ITcSmTreeItem bacObj, ITcSmTreeItem stateVar, BACnetObjectType objType)
		{
			if (stateVar != null)
				LinkIoStateVar(bacObj, stateVar, objType, BACnetPropertyIdentifier.RawIoStatus, 8);
			if (wcStateVar != null)
				LinkIoStateVar(bacObj, wcStateVar, objType, BACnetPropertyIdentifier.RawIoWcState, 1);
			if (eCatStateVar != null)
				LinkIoStateVar(bacObj, eCatStateVar, objType, BACnetPropertyIdentifier.RawIoECATState, 16);
		}

		/// <summary>
		/// Finds the BACnet object's output variable (direction 1) named after the property
		/// description.
		/// </summary>
		private ITcSmTreeItem GetBacVar(ITcSmTreeItem bacObj, PropEntryDesc eDesc)
		{
			for (int varIndex = 0; varIndex < bacObj.get_VarCount(1); varIndex++)
			{
				ITcSmTreeItem offVar = bacObj.get_Var(1, varIndex + 1);
				if (offVar.Name == eDesc.propName) return offVar;
			}
			return null;
		}

		/// <summary>
		/// Makes sure the property has a process data symbol on the BACnet object and commits it
		/// with ConsumeAll before GetBacVar looks for the variable, then links that variable to the
		/// state variable with the given bit width.
		/// </summary>
		private void LinkIoStateVar(ITcSmTreeItem bacObj, ITcSmTreeItem stateVar, BACnetObjectType objType, BACnetPropertyIdentifier prop, int bitSize)
		{
			string sProduceXml = bacObj.ProduceXml(true);
			doc.LoadXml(sProduceXml);

			PropEntryDesc outPropDesc = PropertyDescriptions.GetPropDesc((ushort)prop);

			if (!ProcessDataServerCfg.isPropProcessInputDataActive(doc, outPropDesc.propType.ToString(), false))
			{
				ProcessDataServerCfg.AddOutputSymbol(doc, (ushort)prop, (ushort)objType, false);
				XmlHelper.ConsumeAll(bacObj, doc);
			}

			ITcSmTreeItem outPropVar = GetBacVar(bacObj, outPropDesc);
			_ipSysMan.LinkVariables(outPropVar.PathName, stateVar.PathName, 0, 0, bitSize);
		}

		/// <summary>
		/// Runs on the worker: records the total and posts minimum, maximum and step to the
		/// progress bar's thread in that order.
		/// </summary>
		private void SetProgressBarCount(int count)
		{
			maxIoModules = count;
			progressDialog.progressBar1.BeginInvoke((MethodInvoker)delegate() { progressDialog.progressBar1.Minimum = 0; });
			progressDialog.progressBar1.BeginInvoke((MethodInvoker)delegate() { progressDialog.progressBar1.Maximum = maxIoModules; });
			progressDialog.progressBar1.BeginInvoke((MethodInvoker)delegate() { progressDialog.progressBar1.Step = 1; });
		}

		private void PerformProgessStep()
		{
			progressDialog.progressBar1.BeginInvoke((MethodInvoker)delegate() { progressDialog.progressBar1.PerformStep(); });
		}

		/// <summary>
		/// Records a link under the IoBusMapping node with the given bus number so
		/// RemoveIoBusMapping can unlink it; the callers return before this for bus 0xFF.
		/// </summary>
		private void SaveIoBusVariableLink(byte ioBusNr, string pathName1, string pathName2)
		{
			XmlNode relBus = mdoc.SelectSingleNode("/Xml/IoBusMapping[./IoBusNr='" + ioBusNr + "']");

			XmlNode linkingNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingVariableLink", "");
			XmlNode pathNode1 = mdoc.CreateNode(XmlNodeType.Element, "PathName1", "");
			pathNode1.InnerText = pathName1;
			linkingNode.AppendChild(pathNode1);
			XmlNode pathNode2 = mdoc.CreateNode(XmlNodeType.Element, "PathName2", "");
			pathNode2.InnerText = pathName2;
			linkingNode.AppendChild(pathNode2);

			relBus.AppendChild(linkingNode);
		}

		/// <summary>
		/// Strips a " [IoBus n]" marker ("Term 1 [IoBus 0]" becomes "Term 1") and checks freshly
		/// produced extension XML for an IoBusMapping with that name.
		/// </summary>
		public bool IsMapped(string ioBusName)
		{
			if (ioBusName.LastIndexOf(" [") != -1)
				ioBusName = ioBusName.Substring(0, ioBusName.LastIndexOf(" ["));

			string sExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);
			XmlDocument mdoc = new XmlDocument();
			mdoc.LoadXml(sExtProduceXml);
			XmlNode mapNode = mdoc.SelectSingleNode("/Xml/IoBusMapping[./IoBusName='" + ioBusName + "']");
			if (mapNode == null) return false;
			else return true;
		}

		/// <summary>
		/// Worker body of I/O automapping. After the configuration dialog returns OK it reloads the
		/// extension XML, rebuilds the used-ID tables, appends an IoBusMapping node with a free bus
		/// number, optionally creates a structure view, and maps the modules of the selected master
		/// or coupler, stepping the progress bar per module. The extension XML is committed at the
		/// end or on abort, and the drop lists are rebuilt on the UI thread.
		/// </summary>
		public void CreateAutoMapping(object para)
		{
			CreateAutoMappingParameter p = (CreateAutoMappingParameter)para;
			string ioBusName = p.ioBusName;

			mapDiag = new BACnetExtensionCtrl.Controls.IoBusMappingDialog();
			mapDiag.Name = "Mapping configuration (" + ioBusName + ")";
			mapDiag.ShowDialog();
			// Cancelling the configuration dialog ends the worker before the progress dialog is
			// shown.
			if (mapDiag.DialogResult != DialogResult.OK) return;
			this.BeginInvoke((MethodInvoker)delegate() { progressDialog.Text = "Io Automapping in Progress ..."; });
			this.BeginInvoke((MethodInvoker)delegate() { progressDialog.Show(); });

			try
			{
				defaultResolution = ParseHelper.ParseSingle(mapDiag.resolutionTextBox.Text);
			}
			catch
			{
				defaultResolution = 1.0f;
			}

			// Fixed-block numbering restarts at the dialog's start ID for each run.
			if (!mapDiag.useNextIdSelectBox.Checked)
			{
				curModuleId = 0;
				curModuleIdOffset = (uint)mapDiag.startIdBox.Value;
			}

			string mapExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);
			this.mdoc = new XmlDocument();
			mdoc.LoadXml(mapExtProduceXml);


			ITcSmTreeItem item = null;
			// The index was captured at click time, and mapItemCache uses the same indices as the
			// drop box.
			if (ioBusName != null)
				item = mapItemCache[p.SelectedIndex];

			if (item != null)
			{
				ClearUsedObjIDTable();
				InitUsedObjIDTable(_ipItem);

				// Empty extension XML gets a root element so the mapping nodes can be appended.
				if (mdoc.SelectSingleNode("/Xml") == null)
				{
					mdoc.LoadXml("<Xml></Xml>");
				}
				XmlNode newIoBus = mdoc.CreateNode(XmlNodeType.Element, "IoBusMapping", "");
				XmlNode newIoBusName = mdoc.CreateNode(XmlNodeType.Element, "IoBusName", "");
				newIoBusName.InnerText = ioBusName;
				newIoBus.AppendChild(newIoBusName);
				byte busId = GetFreeIoBusId();
				XmlNode newIoBusNr = mdoc.CreateNode(XmlNodeType.Element, "IoBusNr", "");
				newIoBusNr.InnerText = busId.ToString();
				newIoBus.AppendChild(newIoBusNr);
				// The bus node is appended before any object is created, because SaveCreatedItem
				// and SaveIoBusVariableLink look it up.
				mdoc.SelectSingleNode("/Xml").AppendChild(newIoBus);
				if (mapDiag.createStructViewBox.Checked)
				{
					// The view item name combines bus number and bus name, such as "IoBus_0_Term
					// 1", before FixTreeItemName adjusts it; it is recorded like the objects so
					// unmapping removes it.
					viewObj = _ipItem.CreateChild("IoBus_" + busId + "_" + ioBusName, 48, "", 0x306021D);
					viewObj.Name = TComHelper.FixTreeItemName(viewObj.Name);
					SaveCreatedItem(busId, ioBusName, viewObj);
				}
				else
					viewObj = null;

				uint taskOid = 0;
				ITcSmTreeItem wcStateVar = null;
				ITcSmTreeItem eCatStateVar = null;
				//EtherCAT Master?
				if (isEcatItem(item))
				{
					// For an EtherCAT master the progress total is the number of grandchildren,
					// the modules below each box.
					maxIoModules = 0;
					for (int nChild = 0; nChild < item.ChildCount; nChild++)
					{
						ITcSmTreeItem subItem = item.get_Child(nChild + 1);
						maxIoModules += subItem.ChildCount;
					}
					SetProgressBarCount(maxIoModules);

					int modNr = 0;
					for (int nChild = 0; nChild < item.ChildCount; nChild++)
					{
						ITcSmTreeItem subItem = item.get_Child(nChild + 1);
						// Coupler terminals accepted by isEcatMappingItem are not descended into
						// here.
						if (!isEcatMappingItem(subItem))
							for (int nModChild = 0; nModChild < subItem.ChildCount; nModChild++)
							{
								// A module that throws, for example on an identifier clash from
								// GenerateIoBusObjectID, is skipped and mapping goes on.
								try
								{
									ITcSmTreeItem moduleItem = subItem.get_Child(nModChild + 1);
									ITcEtherCATSlave eCatSlave = moduleItem as ITcEtherCATSlave;
									// Slaves with product code 0x04E22C22 are counted in modNr but
									// not mapped.
									if (eCatSlave == null || eCatSlave.ProductCode != 0x04E22C22)
									{
										MapIoModule(moduleItem, busId, modNr, ioBusName, taskOid, wcStateVar, eCatStateVar);
									}
									modNr++;
								}
								catch { }
								PerformProgessStep();
								// After each module the dialog's result is checked; on Abort the
								// partial mapping is committed first so the queued
								// RemoveIoBusMapping finds and undoes it, and the dialog is closed
								// on the UI thread.
								if (progressDialog.DialogResult == DialogResult.Abort)
								{
									_extOwner.ConsumeExtensionXml(_ipExtension, mdoc.OuterXml);
									MethodInvoker mappingAbortMethod = null;
						            if (mappingAbortMethod == null)
						            {
									mappingAbortMethod = delegate() { RemoveIoBusMapping(ioBusName); };
						            }
									this.BeginInvoke(mappingAbortMethod);
									MethodInvoker mappingAbortMethod2 = null;
						            if (mappingAbortMethod2 == null)
						            {
									mappingAbortMethod2 = delegate() { progressDialog.Close(); };
						            }
									this.BeginInvoke(mappingAbortMethod2);
									return;
								}
							}
					}
				}
				else
				{
					if (isEcatMappingItem(item))
					{
						// On a coupler item the second and fourth input variables are passed to
						// MapIoModule as WcState and EtherCAT state.
						wcStateVar = item.get_Var(0, 2);
						eCatStateVar = item.get_Var(0, 4);
						LinkCouplerState(item, busId);
					}
					//Bus coupler State
					if (item.ItemSubType == 9700)
					{
						// A 9700 bus coupler's BusState variable is linked to the coupler state of
						// this bus.
						ITcSmTreeItem busState = GetNamedVar(item, "BusState");
						if (busState != null)
						{
							LinkCouplerStateVar(busState, busId);
						}
					}

					if (item.ItemSubType == 9703)
					{
						LinkCouplerState(item, busId);
					}
					// Subtypes 9001, 9002 and 9005 get both coupler and box state links.
					if ((item.ItemSubType == 9001)
					|| (item.ItemSubType == 9002)
					|| (item.ItemSubType == 9005))
					{
						LinkCouplerState(item, busId);
						LinkBoxState(item, busId);
					}

					// Non-EtherCAT devices count one progress step per direct child module.
					SetProgressBarCount(item.ChildCount);
					for (int nSubChild = 0; nSubChild < item.ChildCount; nSubChild++)
					{
						try
						{
							ITcSmTreeItem subItem = item.get_Child(nSubChild + 1);
							MapIoModule(subItem, busId, nSubChild, ioBusName, taskOid, wcStateVar, eCatStateVar);
						}
						catch { }
						PerformProgessStep();
						if (progressDialog.DialogResult == DialogResult.Abort)
						{
							_extOwner.ConsumeExtensionXml(_ipExtension, mdoc.OuterXml);
							MethodInvoker mappingAbortMethod3 = null;
						    if (mappingAbortMethod3 == null)
						    {
							mappingAbortMethod3 = delegate() { RemoveIoBusMapping(ioBusName); };
						    }
							this.BeginInvoke(mappingAbortMethod3);
							MethodInvoker mappingAbortMethod4 = null;
						    if (mappingAbortMethod4 == null)
						    {
							mappingAbortMethod4 = delegate() { progressDialog.Close(); };
						    }
							this.BeginInvoke(mappingAbortMethod4);
							return;
						}
					}
				}
				// Commits everything recorded in mdoc during the run.
				_extOwner.ConsumeExtensionXml(_ipExtension, mdoc.OuterXml);

			}

			// Invoke waits until the dialog is closed before the list refreshes are queued.
			progressDialog.Invoke((MethodInvoker)CloseIoProcessDialog);
			try
			{
				MethodInvoker ioUpdateAfterCloseMethod = null;
				if (ioUpdateAfterCloseMethod == null)
				{
					ioUpdateAfterCloseMethod = delegate() { UpdatePlcMapDropList(); };
				}
				this.BeginInvoke(ioUpdateAfterCloseMethod);
				MethodInvoker ioUpdateAfterCloseMethod2 = null;
				if (ioUpdateAfterCloseMethod2 == null)
				{
					ioUpdateAfterCloseMethod2 = delegate() { UpdateEcatMapDropList(); };
				}
				this.BeginInvoke(ioUpdateAfterCloseMethod2);
			}
			catch (Exception e)
			{
			}
		}
		/// <summary>
		/// Single argument for Thread.Start in ecatMapButton_Click.
		/// </summary>
		private struct CreateAutoMappingParameter
		{
			public string ioBusName;
			public int SelectedIndex;
		};
		private void CloseIoProcessDialog()
		{
			progressDialog.Close();
		}

		/// <summary>
		/// Links input variable 1 of the coupler (16 bits) to the couplerState field of element
		/// ioBusNr in the server's IoBusState output array, such as
		/// "&lt;server&gt;^Outputs^IoBusState^IoBusState[0]^couplerState", and records the link.
		/// Nothing happens when the option is off or the bus number is 0xFF.
		/// </summary>
		private void LinkCouplerState(ITcSmTreeItem mapItem, byte ioBusNr)
		{
			if (!mapDiag.linkCouplerStateBox.Checked) return;
			if (ioBusNr == 0xFF) return;
			ITcSmTreeItem couplerState = mapItem.get_Var(0, 1);
			ITcSmTreeItem xmapState = this._ipItem.Parent;
			string ioStateVarName = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr.ToString() + "]^couplerState";
			_ipSysMan.LinkVariables(couplerState.PathName, ioStateVarName, 0, 0, 16);
			SaveIoBusVariableLink(ioBusNr, couplerState.PathName, ioStateVarName);

		}

		/// <summary>
		/// A variable named BusState is linked with 8 bits, any other with 16.
		/// </summary>
		private void LinkCouplerStateVar(ITcSmTreeItem couplerStateVar, byte ioBusNr)
		{
			if (!mapDiag.linkCouplerStateBox.Checked) return;
			if (ioBusNr == 0xFF) return;
			ITcSmTreeItem parent = this._ipItem.Parent;
			ITcSmTreeItem sumState = parent.get_Var(0, 2 + (ioBusNr * 2));
			
			string ioStateVarName = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr.ToString() + "]^couplerState";
			if (couplerStateVar.Name == "BusState")
				_ipSysMan.LinkVariables(couplerStateVar.PathName, ioStateVarName, 0, 0, 8);
			else
				_ipSysMan.LinkVariables(couplerStateVar.PathName, ioStateVarName, 0, 0, 16);
			SaveIoBusVariableLink(ioBusNr, couplerStateVar.PathName, ioStateVarName);

		}

		/// <summary>
		/// Same as LinkCouplerState but with input variable 2 and the boxState field.
		/// </summary>
		private void LinkBoxState(ITcSmTreeItem mapItem, byte ioBusNr)
		{
			if (!mapDiag.linkCouplerStateBox.Checked) return;
			if (ioBusNr == 0xFF) return;
			ITcSmTreeItem boxState = mapItem.get_Var(0, 2);
			ITcSmTreeItem parent = this._ipItem.Parent;
			ITcSmTreeItem sumState = parent.get_Var(0, 2 + (ioBusNr * 2));
			string ioStateVarName = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr.ToString() + "]^boxState";
			_ipSysMan.LinkVariables(boxState.PathName, ioStateVarName, 0, 0, 16);
			SaveIoBusVariableLink(ioBusNr, boxState.PathName, ioStateVarName);
		}

		/// <summary>
		/// Undoes one I/O bus mapping from its record in the extension XML: unlinks each recorded
		/// link (failures ignored), deletes the task named by the first MappingTask node if any,
		/// deletes the server children whose ItemId is listed, removes the IoBusMapping node and
		/// commits.
		/// </summary>
		public void RemoveIoBusMapping(string ioBusName)
		{
			if (ioBusName.LastIndexOf(" [") != -1)
				ioBusName = ioBusName.Substring(0, ioBusName.LastIndexOf(" ["));

			string sExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);

			XmlDocument mdoc = new XmlDocument();
			mdoc.LoadXml(sExtProduceXml);

			XmlNodeList varLinkNode = mdoc.SelectNodes("/Xml/IoBusMapping/BACnetMappingVariableLink[../IoBusName='" + ioBusName + "']");
			// unMapChilds is the total for the unmap progress display.
			unMapChilds = varLinkNode.Count;
			unMapChilds += _ipItem.ChildCount;


			foreach (XmlNode node in varLinkNode)
			{
				string pathName1 = node.SelectSingleNode("PathName1").InnerText;
				string pathName2 = node.SelectSingleNode("PathName2").InnerText;
				try
				{
					_ipSysMan.UnlinkVariables(pathName1, pathName2);
				}
				catch (Exception ex)
				{
				}
			}

			XmlNodeList mTaskNode = mdoc.SelectNodes("/Xml/IoBusMapping/MappingTask");
			if (mTaskNode.Count != 0)
			{
				ITcSmTreeItem taskItem = _ipSysMan.LookupTreeItem("TIRT");
				taskItem.DeleteChild(mTaskNode.Item(0).InnerText);
			}

			XmlNodeList objNode = mdoc.SelectNodes("/Xml/IoBusMapping/BACnetMappingObj[../IoBusName='" + ioBusName + "']");
			List<string> objNodeName = new List<string>();
			foreach (XmlNode node in objNode)
				objNodeName.Add(node.InnerText);

			// Children are collected first because each deletion renumbers the 1-based child
			// indices.
			List<ITcSmTreeItem> childs = new List<ITcSmTreeItem>();
			for (int nChild = 0; nChild < _ipItem.ChildCount; nChild++)
				childs.Add(_ipItem.get_Child(nChild + 1));

			foreach (ITcSmTreeItem child in childs)
			{
				string cProduceXml = child.ProduceXml(false);
				doc.LoadXml(cProduceXml);
				string foundIdStr = doc.SelectSingleNode("/TreeItem/ItemId").InnerText;
				if (objNodeName.Contains(foundIdStr))
				{
					_ipItem.DeleteChild(child.Name);
				}

			}
			XmlNode tNode = mdoc.SelectSingleNode("/Xml");
			if (tNode != null)
			{
				XmlNode mapNode = mdoc.SelectSingleNode("/Xml/IoBusMapping[./IoBusName='" + ioBusName + "']");
				if (mapNode != null)
				{
					tNode.RemoveChild(mapNode);

				}
			}
			_extOwner.ConsumeExtensionXml(_ipExtension, mdoc.OuterXml);
			// Clearing the selection fires ioBusMapDropBox_SelectedIndexChanged, which refreshes
			// both button pairs.
			ioBusMapDropBox.SelectedIndex = -1;
		}

		/// <summary>
		/// Check if item is a possible mapping item
		/// </summary>
		/// <param name="item"></param>
		/// <returns>true if item is mappable</returns>
		public bool isMappingItem(ITcSmTreeItem item)
		{
			if (item.ItemType == 5) // Module Box
			{
				if ((item.ItemSubType == 9700) ||
					 (item.ItemSubType == 9703) ||
					 (item.ItemSubType == 9001) ||
					 (item.ItemSubType == 9002) ||
					 (item.ItemSubType == 9005))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if item is an EtherCAT Bus Coupler Terminal
		/// </summary>
		/// <param name="item"></param>
		/// <returns>true if item is an EtherCAT Bus Coupler Terminal</returns>
		public bool isEcatMappingItem(ITcSmTreeItem item)
		{
			if ((item.ItemType == 5) && (item.ItemSubType == 9099))
			{
				ITcEtherCATSlave eCatSlave = item as ITcEtherCATSlave;
				if (eCatSlave.ProductCode == 0x04602C22)
				{
					return true;
				}
				if (eCatSlave.ProductCode == 0x04E22C22)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if device item is an EtherCAT Master
		/// </summary>
		/// <param name="deviceItem"></param>
		/// <returns>true if item is an EtherCAT Master</returns>
		public bool isEcatItem(ITcSmTreeItem deviceItem)
		{
			if ((deviceItem.ItemType == 2) && (deviceItem.ItemSubType == 111))
			{
				return true;
			}
			return false;
		}



		/// <summary>
		/// Rebuilds the drop list and mapItemCache together from the I/O devices below "TIID": each
		/// EtherCAT master and its coupler terminals are listed, and for other devices the boxes
		/// accepted by isMappingItem. doc is loaded with the extension XML first because
		/// AddMappingItemToMapBox reads it.
		/// </summary>
		public void UpdateEcatMapDropList()
		{
			ioBusMapDropBox.Items.Clear();

			ITcSmTreeItem ldev = _ipSysMan.LookupTreeItem("TIID");
			string sProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);
			doc.LoadXml(sProduceXml);

			mapItemCache.Clear();
			for (int i = 0; i < ldev.ChildCount; i++)
			{
				ITcSmTreeItem subItem = ldev.get_Child(i + 1);
				if (isEcatItem(subItem))
				{
					AddMappingItemToMapBox(subItem);
					for (int nSubChild = 0; nSubChild < subItem.ChildCount; nSubChild++)
					{
						ITcSmTreeItem moduleItem = subItem.get_Child(nSubChild + 1);
						if (isEcatMappingItem(moduleItem))
						{
							AddMappingItemToMapBox(moduleItem);
						}
					}
				}
				else
				{
					int subItemsCount = 0;
					try
					{
						// Devices whose ChildCount throws are treated as having no children.
						subItemsCount = subItem.ChildCount;
					}
					catch (Exception ex) { }
					for (int nSubChild = 0; nSubChild < subItemsCount; nSubChild++)
					{
						ITcSmTreeItem moduleItem = subItem.get_Child(nSubChild + 1);
						if (isMappingItem(moduleItem))
						{
							AddMappingItemToMapBox(moduleItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// The cache key is the index the new entry is about to get: with 3 entries present the
		/// item is stored under 3. Mapped buses show their bus number, such as "Term 1 [IoBus 1]".
		/// </summary>
		private void AddMappingItemToMapBox(ITcSmTreeItem item)
		{
			XmlNode mapNode = doc.SelectSingleNode("/Xml/IoBusMapping/IoBusNr[../IoBusName='" + item.Name + "']");
			mapItemCache.Add(ioBusMapDropBox.Items.Count, item);
			if (mapNode != null)

				ioBusMapDropBox.Items.Add(item.Name + " [IoBus " + mapNode.InnerText + "]");
			else
				ioBusMapDropBox.Items.Add(item.Name);
		}


		/// <summary>
		/// Two numbering modes. With useNextIdSelectBox checked it finds and reserves the first
		/// free instance like GenerateNewID. Otherwise it returns type &lt;&lt; 22 +
		/// curModuleIdOffset + curModuleId and increments curModuleId, throwing if that value is
		/// already in usedIds; type 0 with offset 100 and counter 2 gives 102. In this mode the
		/// identifier is not added to usedIds.
		/// </summary>
		public uint GenerateIoBusObjectID(ushort objType)
		{
			if (mapDiag.useNextIdSelectBox.Checked)
			{
				uint id = (uint)objType << 22;
				while (usedIds.Contains(id))
					id++;
				usedIds.Add(id);
				return id;
			}
			else
			{
				uint id = ((uint)objType << 22) + curModuleIdOffset + curModuleId;
				if (usedIds.Contains(id))
				{
					throw new Exception("Object identifier already used.");
				}
				else
				{
					curModuleId++;
				}
				return id;
			}
		}
		#endregion

		#region Plc mapping
		/// <summary>
		/// Text gathered during PLC mapping; static, so all instances in the process share it.
		/// </summary>
		static string log = "";
		public int unMapChilds = 0;
		int plcMappingStartTime;
		public void AppendLog(string s)
		{
			log = log + s + '\n';
		}

		public void ClearLog()
		{
			log = "";
		}

		/// <summary>
		/// Appends the elapsed mapping time and shows the log only if something was logged: 12345
		/// ms since plcMappingStartTime reads "12 secs 345ms".
		/// </summary>
		public void ShowLog()
		{
			int secs = (Environment.TickCount - plcMappingStartTime) / 1000;
			int ms = (Environment.TickCount - plcMappingStartTime) % 1000;
			if (log.Length > 0)
			{
				AppendLog("Plc Mapping time " + secs.ToString() + " secs " + ms.ToString() + "ms.");
				new LogMessageBox(log, "Plc Mapping Summary");
			}
		}

		int startTick;
		void StartTime()
		{
			startTick = Environment.TickCount;
		}

		void EndTime(string infoTxt)
		{
		}

		/// <summary>
		/// Per-direction lookup of the selected PLC project's variables by name: index 0 holds
		/// inputs, 1 outputs.
		/// </summary>
		Dictionary<string, ITcSmTreeItem>[] plcVarTables = new Dictionary<string, ITcSmTreeItem>[2];

		/// <summary>
		/// Fills both tables from the PLC project whose name equals plcMapDropBoxSelectItem;
		/// Dictionary.Add throws if the project lists two variables of one name in the same
		/// direction.
		/// </summary>
		public void InitPlcVarTable()
		{
			for (int inOut = 0; inOut < 2; inOut++)
			{
				plcVarTables[inOut] = new Dictionary<string, ITcSmTreeItem>();

				ITcSmTreeItem plcRoot = _ipSysMan.LookupTreeItem("TIPC");
				for (int childIndex = 0; childIndex < plcRoot.ChildCount; childIndex++)
				{
					ITcSmTreeItem child = plcRoot.get_Child(childIndex + 1);
					if (plcMapDropBoxSelectItem == child.Name)
					{
						for (int varIndex = 0; varIndex < child.get_VarCount(inOut); varIndex++)
						{
							ITcSmTreeItem varItem = child.get_Var(inOut, varIndex + 1);
							plcVarTables[inOut].Add(varItem.Name, varItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists every PLC project below "TIPC", appending " [mapped]" to those with a PlcMapping
		/// entry in the extension XML; IsPlcMapped reloads that XML on each call.
		/// </summary>
		public void UpdatePlcMapDropList()
		{
			plcMapDropBox.Items.Clear();

			ITcSmTreeItem plcRoot = _ipSysMan.LookupTreeItem("TIPC");

			string sExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);
			doc.LoadXml(sExtProduceXml);

			XmlNodeList plcMapNodeList = doc.SelectNodes("/Xml/PlcMapping");
			List<string> mappedProjects = new List<string>();
			foreach (XmlNode node in plcMapNodeList)
			{
				XmlNode projectNode = node.SelectSingleNode("ProjectName");
				string projectName = projectNode == null ? "" : projectNode.InnerText;
				if (IsPlcMapped(projectName)) { mappedProjects.Add(projectName); }
			}

			for (int childIndex = 0; childIndex < plcRoot.ChildCount; childIndex++)
			{
				ITcSmTreeItem child = plcRoot.get_Child(childIndex + 1);
				if (mappedProjects.Contains(child.Name))
				{
					plcMapDropBox.Items.Add(child.Name + " [mapped]");
				}
				else
				{
					plcMapDropBox.Items.Add(child.Name);
				}
			}
		}


		/// <summary>
		/// Returns the project path of the selected PLC project. When ProjectPath carries
		/// RelativePath="1", the path is appended to the process's current directory with a
		/// backslash; otherwise it is returned as stored. Null when nothing is selected or no
		/// project name equals the selected text.
		/// </summary>
		public string GetPlcMappingTpyFileName()
		{
			if (plcMapDropBox.SelectedItem == null) return null;

			ITcSmTreeItem plcRoot = _ipSysMan.LookupTreeItem("TIPC");
			for (int childIndex = 0; childIndex < plcRoot.ChildCount; childIndex++)
			{
				ITcSmTreeItem child = plcRoot.get_Child(childIndex + 1);
				if (child.Name == plcMapDropBox.SelectedItem.ToString())
				{
					string sProduceXml = child.ProduceXml(false);
					XmlDocument xDoc = new XmlDocument();
					xDoc.LoadXml(sProduceXml);
					XmlNode prjPath = xDoc.SelectSingleNode("/TreeItem/PlcDef/ProjectPath");
					XmlNode prjPathRel = prjPath.Attributes.GetNamedItem("RelativePath");
					if (prjPathRel == null || prjPathRel.InnerText != "1")
					{
						return prjPath.InnerText;
					}
					else
					{
						return Environment.CurrentDirectory + @"\" + prjPath.InnerText;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Worker body of PLC unmapping. Unlinks each recorded link of the selected project and
		/// removes its node, then deletes the server children whose ItemId is recorded and finally
		/// the PlcMapping node. The dialog is checked for Abort between steps; the XML, partial
		/// changes included, is committed in every case and the lists are rebuilt on the UI thread.
		/// </summary>
		public void RemovePlcMapping()
		{
			string sExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);

			bool aborted = false;
			XmlDocument mdoc = new XmlDocument();
			mdoc.LoadXml(sExtProduceXml);

			XmlNode mappingNode = mdoc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + plcMappingSelectedProject + "']");

			XmlNodeList varLinkNode = mappingNode != null ? mappingNode.SelectNodes("BACnetMappingVariableLink") : null;
			unMapChilds = (varLinkNode != null ? varLinkNode.Count : 0) + _ipItem.ChildCount;
			// Invoke runs the dialog update on the dialog's thread and waits for it.
			unMapProgressDialog.Invoke((MethodInvoker)UpdateUnMapProgessDialogUnlink);
			if (varLinkNode != null)
			{
				foreach (XmlNode node in varLinkNode)
				{
					if (unMapProgressDialog.DialogResult == DialogResult.Abort) { aborted = true; break; }
					string pathName1 = node.SelectSingleNode("PathName1").InnerText;
					string pathName2 = node.SelectSingleNode("PathName2").InnerText;
					try
					{
						_ipSysMan.UnlinkVariables(pathName1, pathName2);
					}
					catch (Exception ex)
					{
					}
					// Each link node is removed as soon as it has been unlinked, so after an abort
					// the committed XML lists exactly the links still present.
					node.ParentNode.RemoveChild(node);
					unMapProgressDialog.Invoke((MethodInvoker)PerformUnMapProgressStep);
				}
			}
			XmlNodeList objNode;
			List<string> objNodeName;
			if (!aborted)
			{
				unMapProgressDialog.Invoke((MethodInvoker)UpdateUnMapProgessDialogRemoveObjects);
				objNode = mappingNode != null ? mappingNode.SelectNodes("BACnetMappingObj") : null;
				objNodeName = new List<string>();
				if (objNode != null)
					foreach (XmlNode node in objNode)
						objNodeName.Add(node.InnerText);

				// Children are collected first because deletions renumber the 1-based indices.
				List<ITcSmTreeItem> childs = new List<ITcSmTreeItem>();
				for (int nChild = 0; nChild < _ipItem.ChildCount; nChild++)
				{
					if (unMapProgressDialog.DialogResult == DialogResult.Abort) { aborted = true; break; }
					childs.Add(_ipItem.get_Child(nChild + 1));
				}
				if (!aborted)
				{
					foreach (ITcSmTreeItem child in childs)
					{

						string cProduceXml = child.ProduceXml(false);
						doc.LoadXml(cProduceXml);
						string foundIdStr = doc.SelectSingleNode("/TreeItem/ItemId").InnerText;
						if (objNodeName.Contains(foundIdStr))
						{
							_ipItem.DeleteChild(child.Name);
						}
						unMapProgressDialog.Invoke((MethodInvoker)PerformUnMapProgressStep);
					}
					// The mapping node goes only after a complete run; after an abort the project
					// still counts as mapped and can be unmapped again.
					if (mappingNode != null)
					{
						mappingNode.ParentNode.RemoveChild(mappingNode);
					}

				}
			}

			_extOwner.ConsumeExtensionXml(_ipExtension, mdoc.OuterXml);
			unMapProgressDialog.Invoke((MethodInvoker)CloseUnMapProcessDialog);
			try
			{
				MethodInvoker plcUpdateAfterCloseMethod = null;
				if (plcUpdateAfterCloseMethod == null)
				{
					plcUpdateAfterCloseMethod = delegate() { UpdatePlcMapDropList(); };
				}
				this.BeginInvoke(plcUpdateAfterCloseMethod);
				MethodInvoker plcUpdateAfterCloseMethod2 = null;
				if (plcUpdateAfterCloseMethod2 == null)
				{
					plcUpdateAfterCloseMethod2 = delegate() { UpdateEcatMapDropList(); };
				}
				this.BeginInvoke(plcUpdateAfterCloseMethod2);
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Runs on the UI thread and releases the PLC unmap guard.
		/// </summary>
		private void CloseUnMapProcessDialog()
		{
			unMapProgressDialog.Close();
			bPlcUnMapInProgress = false;
		}

		/// <summary>
		/// Links one PLC symbol to a variable of the BACnet item. The direction from the TPY file
		/// selects both the PLC variable table and the BACnet variable list, and the bit size comes
		/// from the PLC variable's XML. With bacSymName the BACnet variable is found by name (last
		/// match), otherwise the first variable in that direction is used; links made are recorded
		/// in mapNode.
		/// </summary>
		public void LinkPlcMappingVariable(string symbolName, ITcSmTreeItem bacObj, XmlDocument tpyDoc, string bacSymName)
		{
			int inOut = GetSymbolInOutType(symbolName, tpyDoc); //input:0 / output:1

			if (!plcVarTables[inOut].ContainsKey(symbolName))
			{
				AppendLog("Symbol (" + symbolName + "): Plc variable could not be found.");
				return;
			}
			ITcSmTreeItem plcVar = plcVarTables[inOut][symbolName];
			string sProduceXml = plcVar.ProduceXml(false);
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(sProduceXml);

			int bitSize = int.Parse(xDoc.SelectSingleNode("/TreeItem/VarDef/VarBitSize").InnerText);

			ITcSmTreeItem bacInOutItem = null;
			if (bacSymName != null)
			{
				for (int varIndex = 0; varIndex < bacObj.get_VarCount(inOut); varIndex++)
				{
					string foundName = bacObj.get_Var(inOut, varIndex + 1).Name;
					if (foundName == bacSymName)
					{
						bacInOutItem = bacObj.get_Var(inOut, varIndex + 1);
					}
				}

			}
			else
			{
				bacInOutItem = bacObj.get_Var(inOut, 1);
			}

			StartTime();
			try
			{
				string pathName1 = plcVar.PathName;
				if (bacInOutItem != null)
				{
					string pathName2 = bacInOutItem.PathName;
					// For direction 1, a BACnet path already in a recorded link is logged instead
					// of linked again.
					if ((inOut == 1) && (isVariableLinked(pathName2)))
					{
						AppendLog("BACnet output symbol already linked: \"" + pathName2 + "\"");
					}
					else
					{
						_ipSysMan.LinkVariables(pathName1, pathName2, 0, 0, bitSize);
						SaveVariableLink(pathName1, bacInOutItem.PathName);
					}
					Marshal.FinalReleaseComObject(bacInOutItem);
				}
				else
					if ((bacInOutItem == null) && (bacSymName != null))
					{
						// When the named variable does not exist, the link uses a path built from
						// the object path, "Inputs" or "Outputs", and the name.
						string pathName2 = bacObj.PathName + "^" + (inOut == 0 ? "Inputs" : "Outputs") + "^" + bacSymName;
						if ((inOut == 1) && (isVariableLinked(pathName2)))
						{
							AppendLog("BACnet output symbol already linked: \"" + pathName2 + "\"");
						}
						else
						{
							_ipSysMan.LinkVariables(pathName1, pathName2, 0, 0, bitSize);
						}
						SaveVariableLink(pathName1, pathName2);
					}
					else
					{
						AppendLog("Symbol (" + symbolName + "): could not be linked.");
					}
			}
			catch (Exception ex) { Console.WriteLine(ex.Message); }
			EndTime("Link Variable");
		}

		//1 for outputs
		//0 for inputs
		private static int GetSymbolInOutType(string symbolName, XmlDocument tpyDoc)
		{
			// The XPath matches any Name element in the TPY file whose text equals the symbol and
			// that has a Static attribute, taking the first in document order; "Input" gives 0 and
			// anything else 1.
			int inOut;
			XmlNode inOutNode = tpyDoc.SelectSingleNode("//Name[.='" + symbolName + "' and @Static]");
			if (inOutNode.Attributes["Static"].Value == "Input")
			{
				inOut = 0;
			}
			else
			{
				inOut = 1;
			}
			return inOut;
		}

		/// <summary>
		/// Stores already created StructViewItem by their path name
		/// </summary>
		private Dictionary<string, ITcSmTreeItem> viewTable = new Dictionary<string, ITcSmTreeItem>();

		/// <summary>
		/// Symbols of the TPY file to scan, keyed by name; array elements of FB type get one entry
		/// each as "name[i]". Each value holds "dataType", "XmlNode" and "SubItems".
		/// </summary>
		private Dictionary<string, Dictionary<string, object>> plcSymTable = new Dictionary<string, Dictionary<string, object>>();

		/// <summary>
		/// Clears the StructView item table
		/// </summary>
		private void InitViewTable()
		{
			viewTable.Clear();
		}
		/// <summary>
		/// All StructView items are released and destroys all references to ITcSmTreeItems
		/// Need to be called at the end of a plc automapping to release all items of the cache.
		/// </summary>
		private void ReleaseViewTable()
		{
			foreach (ITcSmTreeItem treeItem in viewTable.Values)
			{
				Marshal.FinalReleaseComObject(treeItem);
			}
			viewTable.Clear();
		}

		/// <summary>
		/// Releases the COM tree items held in objTable at the end of a PLC mapping run.
		/// </summary>
		private void ReleaseTcSmTreeObjectTable()
		{
			foreach (KeyValuePair<string, stObjectInfo> pair in objTable)
			{
				Marshal.FinalReleaseComObject(pair.Value.treeItem);
			}
			viewTable.Clear();
		}

		/// <summary>
		/// Returns the view item for a dotted path from viewTable. With scanSmTree it finds the
		/// longest cached prefix, then descends with LookupChild from there (or from the server
		/// item) and caches every level: for "A.B.C" with only "A" cached it looks up B below A,
		/// caches "A.B", then looks up, caches and returns "A.B.C". A failed lookup returns null.
		/// </summary>
		private ITcSmTreeItem GetViewItem(string symName, bool scanSmTree)
		{
			ITcSmTreeItem treeItem;
			if (viewTable.TryGetValue(symName, out treeItem))
			{
				return treeItem;
			}
			else if (scanSmTree)
			{
				string[] splittedTreePath = symName.TrimStart('.').Split('.');
				if (splittedTreePath.Length == 0) return null;
				string pathName = splittedTreePath[0];
				ITcSmTreeItem curTreeItem = null;
				ITcSmTreeItem parentItem = null;
				int findStart = 0;
				for (int i = 1; i < splittedTreePath.Length; i++)
				{
					parentItem = GetViewItem(pathName, false);
					if (parentItem == null) break;
					curTreeItem = parentItem;
					pathName = pathName + '.' + splittedTreePath[i];
					findStart++;
				}
				if (curTreeItem == null)
				{
					findStart = 0;
					pathName = splittedTreePath[0];
					curTreeItem = this._ipItem;
				}
				for (int i = findStart; i < splittedTreePath.Length; )
				{
					try
					{
						curTreeItem = curTreeItem.LookupChild(splittedTreePath[i]);
					}
					catch (Exception ex)
					{
						return null;
					}
					viewTable.Add(pathName, curTreeItem);
					i++;
					if (i < splittedTreePath.Length)
						pathName = pathName + '.' + splittedTreePath[i];
					else
					{
						return curTreeItem;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Label text set on the worker and read by PerformProgressStep on the UI thread.
		/// </summary>
		string curProgressLabel;

		/// <summary>
		/// Extension XML being built by the current mapping run, and its current PlcMapping node,
		/// which SaveVariableLink appends to.
		/// </summary>
		XmlDocument mdoc;
		XmlNode mapNode;

		/// <summary>
		/// TPY document of the PLC project and its Symbol and VarConfig nodes for the current run.
		/// </summary>
		XmlDocument tpyDoc;
		XmlNodeList symbols;
		XmlNodeList varConfigs;
		/// <summary>
		/// ThreadStatic gives each thread its own value; CreatePlcMappingObject sets it anew for
		/// each object.
		/// </summary>
		[ThreadStatic]
		public static RemoteConfiguration remoteCfg;
		public class RemoteConfiguration
		{
			public uint priority;
			public uint cycleTimeWrite;
			public uint cycleTimeRead;
			public ushort readFlags;
			public ushort writeFlags;
			public float covInc;
			public uint resubsInterval;

			/// <summary>
			/// Defaults first, then any remote settings present in props; a value that fails to
			/// parse logs one message, and values parsed before it are kept. For example
			/// "bacnet_remotecycletimeread" = "500" sets cycleTimeRead to 500 while the write cycle
			/// stays at 1000.
			/// </summary>
			public RemoteConfiguration(BACnetServerSettings serverSettings, string symName, Dictionary<string, string> props)
			{
				priority = 0;
				cycleTimeRead = 1000;
				cycleTimeWrite = 1000;
				readFlags = 1;
				writeFlags = 1;
				covInc = 0;
				resubsInterval = 240;
				try
				{
					if (props.ContainsKey("bacnet_remotepriority"))
						priority = uint.Parse(props["bacnet_remotepriority"]);
					if (props.ContainsKey("bacnet_remotecycletimeread"))
						cycleTimeRead = uint.Parse(props["bacnet_remotecycletimeread"]);
					if (props.ContainsKey("bacnet_remotecycletimewrite"))
						cycleTimeWrite = uint.Parse(props["bacnet_remotecycletimewrite"]);
					if (props.ContainsKey("bacnet_remoteresubscriptioninterval"))
						resubsInterval = uint.Parse(props["bacnet_remoteresubscriptioninterval"]);
					if (props.ContainsKey("bacnet_remoteflagsread"))
						readFlags = ushort.Parse(props["bacnet_remoteflagsread"]);
					if (props.ContainsKey("bacnet_remoteflagswrite"))
						writeFlags = ushort.Parse(props["bacnet_remoteflagswrite"]);
					if (props.ContainsKey("bacnet_remotecovincrement"))
						covInc = float.Parse(props["bacnet_remotecovincrement"]);
				}
				catch (Exception ex)
				{
					serverSettings.AppendLog("Symbol (" + symName + "): Error parsing remote property configuration value.");
				}
			}

		}

		/// <summary>
		/// One planned link: the PLC symbol, the BACnet variable name (null selects the first
		/// variable), and flags choosing whether the link targets the server, client or device item
		/// instead of the object.
		/// </summary>
		private struct BACnetVarLinkInfo
		{
			public string fbVarName;
			public string bacVarName;
			public bool staticProcessData;
			public bool isServerItemProcessData;
			public bool isClientItemProcessData;
			public bool isDeviceItemProcessData;
		}

		/// <summary>
		/// Worker body of PLC automapping. Refuses a project already mapped, loads the TPY file,
		/// rebuilds the variable and used-ID tables, collects the symbols into plcSymTable, then
		/// scans each with ScanSymbol while stepping the progress dialog. Afterwards it commits the
		/// extension XML, releases cached COM items, closes the dialog, rebuilds the lists on the
		/// UI thread and shows the log.
		/// </summary>
		public void CreatePlcMapping()
		{
			plcMappingStartTime = Environment.TickCount;
			string sExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);
			mdoc = new XmlDocument();
            mdoc.LoadXml(sExtProduceXml);

			XmlNode plcMapNode = mdoc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + plcMapDropBoxSelectItem + "']");
			if (plcMapNode != null)
			{
				// Closing the dialog also clears the PLC mapping flag.
				progressDialog.Invoke((MethodInvoker)CloseProcessDialog);
				MessageBox.Show("Server is already auto mapped. Please unmap server first.", "BACnet Automapping", MessageBoxButtons.OK);
				return;
			}

			ClearLog();
			if (tpyName != null)
			{
				if (mdoc.SelectSingleNode("/Xml") == null)
				{
					mdoc.LoadXml("<Xml></Xml>");
				}



				// The new PlcMapping node becomes mapNode, which the links recorded in this run
				// are appended to.
				mapNode = mdoc.CreateNode(XmlNodeType.Element, "PlcMapping", "");
				mdoc.SelectSingleNode("/Xml").AppendChild(mapNode);

				XmlNode prjNameNode = mdoc.CreateNode(XmlNodeType.Element, "ProjectName", "");
				prjNameNode.InnerText = plcMapDropBoxSelectItem;
				mapNode.AppendChild(prjNameNode);

				tpyDoc = new XmlDocument();
				try
				{
					// A TPY file that cannot be loaded ends the run after closing the dialog; the
					// new PlcMapping node is not committed.
					tpyDoc.Load(tpyName);
				}
				catch (System.Exception se)
				{
					progressDialog.Invoke((MethodInvoker)CloseProcessDialog);
					MessageBox.Show("PLC configuration " + tpyName + " could not be loaded");
					return;
				}
				// The variable tables and used-ID tables are rebuilt before any symbol is scanned.
				InitPlcVarTable();

				ClearUsedObjIDTable();
				InitUsedObjIDTable(_ipItem);

				plcSymTable.Clear();

				symbols = tpyDoc.SelectNodes("//Symbols/Symbol");
				varConfigs = tpyDoc.SelectNodes("//VarConfigs/VarConfig");

				InitViewTable();

				for (int symIndex = 0; symIndex < symbols.Count; symIndex++)
				{
					XmlNode symbolNode = symbols[symIndex];
					string symName = symbolNode.SelectSingleNode("Name").InnerText;
					string dataType = symbolNode.SelectSingleNode("Type").InnerText;
					// A symbol listed twice is scanned once.
					if (!plcSymTable.ContainsKey(symName))
					{
						Dictionary<string, object> subItemDict = new Dictionary<string, object>();
						List<XmlNode> subItemList = new List<XmlNode>();

						XmlNode arrayInfo = null;
						XmlNode subDataType = tpyDoc.SelectSingleNode("//DataType[./Name='" + dataType + "']");
						if (subDataType != null)
							arrayInfo = subDataType.SelectSingleNode("./ArrayInfo");
						// Arrays whose element type ("... OF <type>") has its own DataType entry
						// are split into one entry per element with its own copied Symbol node.
						if (arrayInfo != null)
						{
							uint elements = Convert.ToUInt32(arrayInfo.SelectSingleNode("./Elements").InnerText);
							int lbound = Convert.ToInt32(arrayInfo.SelectSingleNode("./LBound").InnerText);
							uint bitSize = Convert.ToUInt32(subDataType.SelectSingleNode("./BitSize").InnerText);
							// Element bit size; an element count of 0 is treated as 1 so the
							// division cannot fail.
							uint subBitSize = bitSize / (elements == 0 ? 1 : elements);
							uint iOffset = Convert.ToUInt32(symbolNode.SelectSingleNode("IOffset").InnerText);
							XmlNode fbDataNode = null;
							// The element type is the text after the last "OF "; an array type
							// without it gets no entry.
							int startOf = dataType.ToUpper().LastIndexOf("OF ");
							string fbName = null;
							if (startOf > 0)
							{
								fbName = dataType.Substring(startOf + 3).Trim();
								if (fbName != null)
									fbDataNode = tpyDoc.SelectSingleNode("//DataType[./Name='" + fbName + "']");
								if (fbDataNode != null)
								{
									for (int i = lbound; i < elements + lbound; i++)
									{
										string subName = symName + "[" + i + "]";
										// The symbol node is copied into its own document so
										// editing Name, Type, IOffset and BitSize leaves tpyDoc
										// unchanged.
										XmlDocument subSymbolDoc = new XmlDocument();
										subSymbolDoc.LoadXml(symbolNode.OuterXml);
										XmlNode subSymbolNode = subSymbolDoc.SelectSingleNode("Symbol");
										subSymbolNode.SelectSingleNode("Name").InnerText = subName;
										subSymbolNode.SelectSingleNode("Type").InnerText = fbName;
										// Byte offset of element i: with IOffset 1000, LBound 1
										// and a 128-bit element, element 3 gets 1000 + 2 * 128 / 8
										// = 1032.
										subSymbolNode.SelectSingleNode("IOffset").InnerText = (iOffset + (i - lbound) * subBitSize / 8).ToString();
										subSymbolNode.SelectSingleNode("BitSize").InnerText = subBitSize.ToString();

										subItemDict = new Dictionary<string, object>();
										subItemDict.Add("dataType", fbName);
										subItemDict.Add("XmlNode", subSymbolNode);
										subItemList = new List<XmlNode>();
										foreach (XmlNode subItem in fbDataNode.SelectNodes("./SubItem"))
										{
											subItemList.Add(subItem);
										}
										subItemDict.Add("SubItems", subItemList);

										plcSymTable.Add(subName, subItemDict);
									}
								}

								else
								{
									// An array whose element type has no DataType entry keeps a
									// single entry with the array type's sub items.
									subItemDict.Add("dataType", dataType);
									subItemDict.Add("XmlNode", symbolNode);
									foreach (XmlNode subItem in subDataType.SelectNodes("./SubItem"))
									{
										subItemList.Add(subItem);
									}
									subItemDict.Add("SubItems", subItemList);

									plcSymTable.Add(symName, subItemDict);
								}
							}
						}
						else
						{
							// Plain symbols keep their own type's sub items, or none.
							subItemDict.Add("dataType", dataType);
							subItemDict.Add("XmlNode", symbolNode);
							if (subDataType != null)
								foreach (XmlNode subItem in subDataType.SelectNodes("./SubItem"))
								{
									subItemList.Add(subItem);
								}
							subItemDict.Add("SubItems", subItemList);
							plcSymTable.Add(symName, subItemDict);
						}
					}
				}
				// The progress maximum is set to the number of collected symbols.
				progressDialog.Invoke((MethodInvoker)UpdateProgessDialog);
				int cntChilds = 0;

				List<uint> createdObjectIds = new List<uint>();

				foreach (string symName in plcSymTable.Keys)
				{
					// Abort ends the scan, but the part already mapped is still committed and
					// recorded.
					if (progressDialog.DialogResult == DialogResult.Abort)
					{
						AppendLog("PLC Automapping canceled on user request.");
						break;
					}
					curProgressLabel = "Processing symbol " + cntChilds.ToString() + "/" + plcSymTable.Count.ToString() + ":\n" + symName;
					progressDialog.Invoke((MethodInvoker)PerformProgressStep);
					Dictionary<string, object> props = (Dictionary<string, object>)plcSymTable[symName];
					string typeName = (string)props["dataType"];
					XmlNode symbolNode = (XmlNode)props["XmlNode"];

					List<XmlNode> subItems = (List<XmlNode>)props["SubItems"];
					if (subItems == null)
					{
						subItems = new List<XmlNode>();
					}
					ScanSymbol(symbolNode, tpyDoc, varConfigs, symName, typeName, subItems, createdObjectIds);
					cntChilds++;

				}
				_extOwner.ConsumeExtensionXml(_ipExtension, mdoc.OuterXml);
				ReleaseViewTable();
				ReleaseTcSmTreeObjectTable();
				progressDialog.Invoke((MethodInvoker)CloseProcessDialog);
				try
				{
					MethodInvoker plcUpdateAfterCloseMethod = null;
					if (plcUpdateAfterCloseMethod == null)
					{
						plcUpdateAfterCloseMethod = delegate() { UpdatePlcMapDropList(); };
					}
					this.BeginInvoke(plcUpdateAfterCloseMethod);
					MethodInvoker plcUpdateAfterCloseMethod2 = null;
					if (plcUpdateAfterCloseMethod2 == null)
					{
						plcUpdateAfterCloseMethod2 = delegate() { UpdateEcatMapDropList(); };
					}
					this.BeginInvoke(plcUpdateAfterCloseMethod2);
				}
				catch (Exception e)
				{
				}
				ShowLog();

			}
		}

		/// <summary>
		/// Reads the symbol's own properties; BACnet FB types are expanded over their sub items,
		/// and any other symbol with properties becomes at most one object. A new identifier is
		/// generated only when neither a device ID nor an object identifier is given.
		/// </summary>
		private void ScanSymbol(XmlNode symbolNode, XmlDocument tpyDoc, XmlNodeList varConfigs,
			string symName, string symType, List<XmlNode> subItems, List<uint> createdObjectIds)
		{
			Dictionary<string, string> props, propDesc, linkVars;
			props = new Dictionary<string, string>();
			propDesc = new Dictionary<string, string>();
			linkVars = new Dictionary<string, string>();
			ITcSmTreeItem parentItem = null;
			XmlNodeList properties = symbolNode.SelectNodes("./Properties/Property");

			ScanSymbolProperties(props, propDesc, linkVars, properties, symName);

			if (symType != null && isBACnetFB(symType))
			{
				ScanFbProperties(props, propDesc, linkVars, symType, symName, parentItem, subItems, createdObjectIds);
			}
			else if (props.Count > 0)
			{
				bool bGenNewId = !props.ContainsKey("bacnet_deviceid") && !props.ContainsKey("bacnet_objectidentifier");
				CreatePlcMappingObject(symName, props, linkVars, parentItem, true, bGenNewId, createdObjectIds);
			}
		}

		/// <summary>
		/// Last segment of a dotted symbol name: "MAIN.fbRoom.rTemp" gives "rTemp".
		/// </summary>
		string GetSubItemVarName(string symName)
		{
			if (symName.Contains("."))
			{
				return symName.Substring(symName.LastIndexOf(".") + 1);
			}
			return symName;
		}

		/// <summary>
		/// Properties whose process data are fixed variables of the server, client or device item
		/// rather than symbols added to an object.
		/// </summary>
		private bool hasStaticProcessData(ushort prop)
		{
			return
				prop == (ushort)BACnetPropertyIdentifier.ClientControl ||
				prop == (ushort)BACnetPropertyIdentifier.ClientStatus ||
				prop == (ushort)BACnetPropertyIdentifier.ServerControl ||
				prop == (ushort)BACnetPropertyIdentifier.ServerStatus ||
				prop == (ushort)BACnetPropertyIdentifier.DeviceStatus ||
				prop == (ushort)BACnetPropertyIdentifier.AmsNetId;
		}

		/// <summary>
		/// Symbols linking server or device level data need no object; client-level properties
		/// qualify only together with a device ID, which locates the client.
		/// </summary>
		private bool hasSpecialPlcMappingProps(Dictionary<string, string> props, Dictionary<string, string> linkVars)
		{
			return linkVars.ContainsValue("bacnet_serverstatus") ||
				linkVars.ContainsValue("bacnet_devicestatus") ||
				linkVars.ContainsValue("bacnet_servercontrol") ||
				linkVars.ContainsValue("bacnet_amsnetid") ||
				((linkVars.ContainsValue("bacnet_clientcontrol") ||
				linkVars.ContainsValue("bacnet_clientstatus")) && props.ContainsKey("bacnet_deviceid"));
		}

		/// <summary>
		/// Variable names of those fixed process data, some containing spaces; null for other
		/// properties.
		/// </summary>
		string getStaticProcessDataName(ushort prop)
		{
			switch ((BACnetPropertyIdentifier)prop)
			{
				case BACnetPropertyIdentifier.ServerStatus:
					return "ServerStatus";
				case BACnetPropertyIdentifier.ServerControl:
					return "ServerControl";
				case BACnetPropertyIdentifier.DeviceStatus:
					return "Device Status";
				case BACnetPropertyIdentifier.AmsNetId:
					return "AmsNetId";
				case BACnetPropertyIdentifier.ClientStatus:
					return "Client Status";
				case BACnetPropertyIdentifier.ClientControl:
					return "Client Control";

				default:
					return null;
			}
		}

		private bool isServerItemProcessData(ushort prop)
		{
			return prop == (ushort)BACnetPropertyIdentifier.ServerControl ||
				prop == (ushort)BACnetPropertyIdentifier.ServerStatus;
		}

		private bool isClientItemProcessData(ushort prop)
		{
			return prop == (ushort)BACnetPropertyIdentifier.ClientStatus ||
				prop == (ushort)BACnetPropertyIdentifier.ClientControl;
		}

		private bool isDeviceItemProcessData(ushort prop)
		{
			return prop == (ushort)BACnetPropertyIdentifier.DeviceStatus ||
				prop == (ushort)BACnetPropertyIdentifier.AmsNetId;
		}

		/// <summary>
		/// Creates or finds the BACnet object for one symbol, plans its links, writes its
		/// parameters and links the variables. With an object type it reuses a remote object
		/// (device ID), an existing local object, or creates a new one; without one, special
		/// server, client or device links may still be made; otherwise it returns. Created items
		/// are recorded in mdoc so unmapping removes them.
		/// </summary>
		private void CreatePlcMappingObject(
			string symName,
			Dictionary<string, string> props, Dictionary<string, string> linkVars,
			ITcSmTreeItem parentItem, bool bIsBasicVar, bool bGenNewId, List<uint> createdObjectIds)
		{
			remoteCfg = new RemoteConfiguration(this, symName, props);
			ITcSmTreeItem serverItem = parentItem;
			bool foundTreeItem = false;
			ITcSmTreeItem treeItem = null;
			ITcSmTreeItem ownServerItem = null;
			ITcSmTreeItem clientItem = null;
			ITcSmTreeItem deviceItem = null;
			bool bremote = false;
			bool bnumVarChanged = false;

			uint iDeviceId = 0;

			// A device ID makes the object remote: it must already exist below a client, and its
			// parameters are not written.
			if (props.ContainsKey("bacnet_deviceid"))
			{
				iDeviceId = uint.Parse(props["bacnet_deviceid"]);
				bremote = true;
			}
			BACnetObjectTypeShort objType = BACnetObjectTypeShort.DEV;
			BACnetObjectIdentifier objId;
			objId = new BACnetObjectIdentifier();

			BACnetObjectProperties objPropHelper = new BACnetObjectProperties();
			if (props.ContainsKey("bacnet_objecttype"))
			{
				try
				{
					// Type names are matched case-insensitively against BACnetObjectTypeShort.
					objType = (BACnetObjectTypeShort)Enum.Parse(typeof(BACnetObjectTypeShort), props["bacnet_objecttype"], true);
				}
				catch (Exception ex)
				{
					AppendLog("Symbol (" + symName + "): Object type " + props["bacnet_objecttype"] + " not defined");
					return;
				}
				if (serverItem == null) serverItem = _ipItem;
				string objName = GetSubItemVarName(symName);
				if (props.ContainsKey("bacnet_objectname"))
				{
					objName = props["bacnet_objectname"];
				}
				if (props.ContainsKey("bacnet_objectidentifier"))
				{
					objId.SetObjType((BACnetObjectType)objType);
					try
					{
						objId.SetInstanceId(uint.Parse(props["bacnet_objectidentifier"]));
						bnumVarChanged = true;
						if (bremote)
						{
							BACnetObjectIdentifier ident = new BACnetObjectIdentifier(BACnetObjectType.Device, iDeviceId);
							// The client is the parent of the item holding that device ID below
							// the server's parent; the object is then searched below the client.
							clientItem = GetObjTreeItem(_ipItem.Parent, ident.objId, iDeviceId);
							if (clientItem != null)
								clientItem = clientItem.Parent;
							treeItem = GetObjTreeItem(clientItem, objId.objId);
							if (treeItem == null)
							{
								AppendLog("Symbol (" + symName + "): Device " + iDeviceId + " or remote object not found.");
								return;
							}
						}
						else if (isIDUsed(objId.objId) && !bGenNewId && !createdObjectIds.Contains(objId.objId))
						{
							// An existing local object is reused only when its ID is taken, no new
							// ID was requested and it was not created earlier in this run; a
							// second symbol naming an ID created in this run gets a new object,
							// and WriteObjectParamter then picks a new ID for it.
							treeItem = GetObjTreeItem(_ipItem, objId.objId);
						}
					}
					catch (Exception inner)
					{
					}
				}

				if (treeItem == null)
				{
					if (bremote)
					{
						AppendLog("Symbol (" + symName + "): Device " + iDeviceId + " not found or remote object type unknown.");
						return;
					}

					if (objType == BACnetObjectTypeShort.DEV)
					{
						AppendLog("Symbol (" + symName + "): Objects with type \"DEVICE\" not creatable, ignored.");
						return;
					}

					string[] splittedTreePath = symName.TrimStart('.').Split('.');
					// Depth of the view that holds the object: a plain symbol "MAIN.rTemp" gives 0
					// and lands under the server item, an FB "MAIN.fbRoom" gives 1 and lands in
					// view "MAIN".
					int symbolLevel = bIsBasicVar ? splittedTreePath.Length - 2 : splittedTreePath.Length - 1;
					serverItem = GetViewItemOrCreate(symName, symbolLevel);
					int objNameCnt = 1;
					string shortName = objName;
					// Names already in objTable get a numeric suffix: "Temp" becomes "Temp_1",
					// then "Temp_2".
					while (objTable.ContainsKey(objName.ToUpper()))
					{
						objName = shortName + '_' + objNameCnt.ToString();
						objNameCnt++;
					}
					if (objNameCnt > 1)
					{
						props["bacnet_objectname"] = objName;
						AppendLog("Symbol (" + shortName + "): Object name already used. Using " + objName + " instead.");
					}

					if (serverItem == null) serverItem = _ipItem;
					// Module type is the base 0x3060200 plus the object type, as in
					// CreateMappingObj.
					uint module = 0x3060200 + (uint)objType;
					treeItem = serverItem.CreateChild(objName, 48, "", module);
					string newName = TComHelper.FixTreeItemName(treeItem.Name);
					treeItem.Name = newName;
					foundTreeItem = true;
				}
				objPropHelper.objType = (ushort)objType;
				objPropHelper._ipTreeItem = treeItem;
			}
			else if (hasSpecialPlcMappingProps(props, linkVars))
			{
				if (props.ContainsKey("bacnet_deviceid"))
				{
					// For client-level links the device's client item and that item's parent
					// device item become the link targets.
					BACnetObjectIdentifier ident = new BACnetObjectIdentifier(BACnetObjectType.Device, iDeviceId);
					clientItem = GetObjTreeItem(_ipItem.Parent, ident.objId, iDeviceId);
					if (clientItem != null)
					{
						clientItem = clientItem.Parent;
						deviceItem = clientItem.Parent;
					}
					else
					{
						AppendLog("Symbol (" + symName + "): Device " + iDeviceId + " or remote object not found.");
						return;
					}
				}
				treeItem = null;
			}
			else
			{
				bool bFoundNonBacObject = false;
				foreach (string key in props.Keys)
				{
					// Only keys starting with "bacnet_" lead to the log message.
					if (key.StartsWith("bacnet_")) bFoundNonBacObject = true;
				}
				if (bFoundNonBacObject)
				{
					AppendLog("Symbol (" + symName + "): contains no BACnet object definition, but other BACnet comments");
				}
				return;
			}
			// doc is replaced by a new document holding the object's XML, or left empty without an
			// object; every process data edit below goes into it.
			doc = new XmlDocument();
			if (treeItem != null)
			{
				string tProduceXml = treeItem.ProduceXml(false);
				doc.LoadXml(tProduceXml);
			}
			if (ownServerItem == null)
				ownServerItem = _ipItem;
			if (deviceItem == null)
				deviceItem = ownServerItem.Parent;

			StartTime();
			List<BACnetVarLinkInfo> linkInfos = new List<BACnetVarLinkInfo>();
			if (bIsBasicVar)
			{
				// A plain symbol may link exactly one property, keyed by its own name.
				if (linkVars.Count == 1)
				{
					string sFoundProp = linkVars[symName].Replace("bacnet_", "");
					UInt16 foundProp = 0;
					try
					{
						// An unknown property name is logged and processing continues with
						// property 0.
						foundProp = Convert.ToUInt16(Enum.Parse(typeof(BACnetPropertyIdentifier), sFoundProp, true));
					}
					catch (Exception ex)
					{
						AppendLog("Symbol (" + symName + "): " + sFoundProp + " is not a valid BACnet property name.");
					}

					int inOut = GetSymbolInOutType(symName, tpyDoc);
					//is already added?
					if (treeItem != null)
					{
						// An existing symbol for the property is removed before it is added again,
						// so the configuration holds one per property.
						if (inOut == 0)
						{
							if (ProcessDataServerCfg.isPropProcessInputDataActive(doc, sFoundProp, bremote))
							{
								ProcessDataServerCfg.RemoveInputSymbol(doc, foundProp, bremote);
							}
						}
						else
						{
							if (ProcessDataServerCfg.isPropProcessOutputDataActive(doc, sFoundProp, bremote))
							{
								ProcessDataServerCfg.RemoveOutputSymbol(doc, foundProp, bremote);
							}
						}
					}
					BACnetVarLinkInfo linkInfo;
					linkInfo.fbVarName = symName;
					linkInfo.staticProcessData = hasStaticProcessData(foundProp);
					linkInfo.isClientItemProcessData = isClientItemProcessData(foundProp);
					linkInfo.isServerItemProcessData = isServerItemProcessData(foundProp);
					linkInfo.isDeviceItemProcessData = isDeviceItemProcessData(foundProp);

					linkInfo.bacVarName = null;
					// Fixed process data use the name from getStaticProcessDataName; otherwise the
					// added symbol's variable name is used.
					if (linkInfo.staticProcessData)
					{
						linkInfo.bacVarName = getStaticProcessDataName(foundProp);
					}
					else if (treeItem != null)
					{
						if (inOut == 0)
						{
							linkInfo.bacVarName = ProcessDataServerCfg.AddInputSymbol(doc, foundProp, (ushort)objType, bremote);
						}
						else
						{
							linkInfo.bacVarName = ProcessDataServerCfg.AddOutputSymbol(doc, foundProp, (ushort)objType, bremote);
						}
					}
					linkInfos.Add(linkInfo);
				}
				else
				{
					AppendLog("Symbol (" + symName + "): only one mappable property allowed for non-FB variables.");
				}
			}
			else
			{
				for (int varIndex = 0; varIndex < varConfigs.Count; varIndex++)
				{
					string outVarName = varConfigs[varIndex].SelectSingleNode("Name").InnerText;
					// For an FB, every VarConfig whose name starts with the symbol name and that
					// has a link property becomes one link.
					if (outVarName.StartsWith(symName))
					{
						string sFoundProp = null;
						if (linkVars.ContainsKey(outVarName))
						{
							sFoundProp = linkVars[outVarName].Replace("bacnet_", "");
						}
						if (sFoundProp != null)
						{
							UInt16 foundProp = 0;
							try
							{
								foundProp = Convert.ToUInt16(Enum.Parse(typeof(BACnetPropertyIdentifier), sFoundProp, true));
							}
							catch (Exception ex)
							{
								AppendLog("Symbol (" + outVarName + "): " + sFoundProp + " is not a valid BACnet property name.");
								continue;
							}
							int inOut = GetSymbolInOutType(outVarName, tpyDoc);
							//is already added?
							if (treeItem != null)
							{
								if (inOut == 0)
								{
									if (ProcessDataServerCfg.isPropProcessInputDataActive(doc, sFoundProp, bremote))
									{
										ProcessDataServerCfg.RemoveInputSymbol(doc, foundProp, bremote);
									}
								}
								else
								{
									if (ProcessDataServerCfg.isPropProcessOutputDataActive(doc, sFoundProp, bremote))
									{
										ProcessDataServerCfg.RemoveOutputSymbol(doc, foundProp, bremote);
									}
								}
							}
							BACnetVarLinkInfo linkInfo;
							linkInfo.fbVarName = outVarName;
							linkInfo.bacVarName = null;
							linkInfo.staticProcessData = hasStaticProcessData(foundProp);
							linkInfo.isClientItemProcessData = isClientItemProcessData(foundProp);
							linkInfo.isServerItemProcessData = isServerItemProcessData(foundProp);
							linkInfo.isDeviceItemProcessData = isDeviceItemProcessData(foundProp);

							if (linkInfo.staticProcessData)
							{
								linkInfo.bacVarName = getStaticProcessDataName(foundProp);
							}
							else if (treeItem != null)
							{
								if (inOut == 0)
								{
									linkInfo.bacVarName = ProcessDataServerCfg.AddInputSymbol(doc, foundProp, (ushort)objType, bremote);
								}
								else
								{
									linkInfo.bacVarName = ProcessDataServerCfg.AddOutputSymbol(doc, foundProp, (ushort)objType, bremote);
								}
							}
							linkInfos.Add(linkInfo);
						}
					}
				}
			}

			// Parameters are written only for local objects; a new ID is forced when one was
			// requested or when the given ID was created earlier in this run.
			if (!bremote)
			{
				if (treeItem != null)
				{
					WriteObjectParamter(props, symName, objType, objPropHelper, bGenNewId || (bnumVarChanged && createdObjectIds.Contains(objId.objId)), createdObjectIds);
				}
			}
			// ConsumeAll commits the process data changes and parameters in one step before the
			// links are made.
			if (treeItem != null)
			{
				XmlHelper.ConsumeAll(treeItem, doc);
			}

			EndTime("BACnet Process Data Cfg");

			foreach (BACnetVarLinkInfo linkInfo in linkInfos)
			{
				// The three target sets are disjoint, so at most one of these replaces the object
				// as link target.
				ITcSmTreeItem link2Item = treeItem;
				if (linkInfo.isDeviceItemProcessData)
				{
					link2Item = deviceItem;
				}
				if (linkInfo.isServerItemProcessData)
				{
					link2Item = ownServerItem;
				}
				if (linkInfo.isClientItemProcessData)
				{
					link2Item = clientItem;
				}
				LinkPlcMappingVariable(linkInfo.fbVarName, link2Item, tpyDoc, linkInfo.bacVarName);
			}
			// Only newly created objects are recorded, so unmapping leaves reused objects in
			// place.
			if (foundTreeItem)
			{
				SaveTreeItemId(treeItem);
			}
			if (treeItem != null)
			{
				Marshal.FinalReleaseComObject(treeItem);
			}
		}

		/// <summary>
		/// Removes tabs, spaces and newlines and lowers the case, so "Bacnet_ObjectType" with a
		/// trailing tab becomes "bacnet_objecttype". Values pass through it too, so a name value
		/// "Room Temp" becomes "roomtemp".
		/// </summary>
		public static string NormalizeString(string s)
		{
			return s.Replace("\t", "").Replace(" ", "").Replace("\n", "").ToLower();
		}

		/// <summary>
		/// Records the item's ItemId as BACnetMappingObj under the first PlcMapping node of mdoc,
		/// which also becomes mapNode.
		/// </summary>
		private void SaveTreeItemId(ITcSmTreeItem treeItem)
		{
			string sProduceXml = treeItem.ProduceXml(false);
			XmlDocument xDoc = new XmlDocument();

			xDoc.LoadXml(sProduceXml);
			string objIdStr = xDoc.SelectSingleNode("/TreeItem/ItemId").InnerText;

			XmlNode mappingNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingObj", "");
			mappingNode.InnerText = objIdStr;
			mapNode = mdoc.SelectSingleNode("/Xml/PlcMapping");
			mapNode.AppendChild(mappingNode);
		}

		/// <summary>
		/// Appends a PathName1/PathName2 pair under mapNode; RemovePlcMapping unlinks each pair.
		/// </summary>
		private void SaveVariableLink(string pathName1, string pathName2)
		{
			XmlNode linkingNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingVariableLink", "");
			XmlNode pathNode1 = mdoc.CreateNode(XmlNodeType.Element, "PathName1", "");
			pathNode1.InnerText = pathName1;
			linkingNode.AppendChild(pathNode1);
			XmlNode pathNode2 = mdoc.CreateNode(XmlNodeType.Element, "PathName2", "");
			pathNode2.InnerText = pathName2;
			linkingNode.AppendChild(pathNode2);

			mapNode.AppendChild(linkingNode);
		}

		/// <summary>
		/// Each query starts with //, so it searches the whole mapping document, and a path counts
		/// as linked on either side of any recorded link.
		/// </summary>
		private bool isVariableLinked(string pathName)
		{
			XmlNode linkNode = mapNode.SelectSingleNode("//BACnetMappingVariableLink[./PathName1='" + pathName + "']");
			if (linkNode != null) return true;
			linkNode = mapNode.SelectSingleNode("//BACnetMappingVariableLink[./PathName2='" + pathName + "']");
			if (linkNode != null) return true;
			return false;
		}

		/// <summary>
		/// Strips a " [mapped]" marker and checks fresh extension XML for a PlcMapping with that
		/// project name.
		/// </summary>
		public bool IsPlcMapped(string plcName)
		{
			if (plcName.LastIndexOf(" [") != -1)
				plcName = plcName.Substring(0, plcName.LastIndexOf(" ["));

			string sExtProduceXml = _extOwner.ProduceExtensionXml(_ipExtension);
			XmlDocument mdoc = new XmlDocument();
            mdoc.LoadXml(sExtProduceXml);
			XmlNode mapNode = mdoc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + plcName + "']");
			return (mapNode != null);
		}

		/// <summary>
		/// True when any property's normalized name is bacnet_objecttype.
		/// </summary>
		private bool ContainsObjectType(XmlNodeList properties)
		{
			foreach (XmlNode propertyNode in properties)
			{
				string propertyName = NormalizeString(propertyNode.SelectSingleNode("Name").InnerText);
				if (propertyName == "bacnet_objecttype")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies every pair of d2 into d1, overwriting keys d1 already has: d1 {a:1} with d2 {a:2,
		/// b:3} gives {a:2, b:3}. Nothing happens if either is null.
		/// </summary>
		private void CopyToStringDict(Dictionary<string, string> d1, Dictionary<string, string> d2)
		{
			if (d1 != null && d2 != null)
			{
				foreach (KeyValuePair<string, string> p in d2)
				{
					if (d1.ContainsKey(p.Key))
					{
						d1[p.Key] = p.Value;
					}
					else
					{
						d1.Add(p.Key, p.Value);
					}
				}
			}
		}

		/// <summary>
		/// True when the lower-cased name contains "fb_bacnet" and any "of " comes before it:
		/// "FB_BACnet_AI" and "ARRAY [1..3] OF FB_BACnet_AI" both qualify.
		/// </summary>
		private bool isBACnetFB(string typeName)
		{
			string lTypeName = typeName.ToLower();
			int bacnetStart = lTypeName.IndexOf("fb_bacnet");
			int objectStart = lTypeName.IndexOf("of ");
			return (bacnetStart >= 0) && (objectStart < bacnetStart);
		}

		/// <summary>
		/// Walks an FB's sub items in order. Nested BACnet FBs that are not in-out parameters or
		/// pointers are expanded recursively with their own properties. Other sub items add link
		/// properties to linkVars and their properties to a merge in which values merged earlier
		/// win. When the FB has no object type, sub items carrying one close objects in pairs: the
		/// first only sets bBacFbDone, the next creates an object from the merge and resets it to
		/// the FB's properties; an object type left in the merge creates one more object at the
		/// end.
		/// </summary>
		private void ScanFbProperties(Dictionary<string, string> props, Dictionary<string, string> propDesc, Dictionary<string, string> linkVars, string fbTypeName,
			string symName, ITcSmTreeItem parentItem, List<XmlNode> subItems, List<uint> createdObjectIds)
		{

			Dictionary<string, string> vprops = new Dictionary<string, string>();
			Dictionary<string, string> vpropDesc = new Dictionary<string, string>();
			Dictionary<string, string> vlinkVars = new Dictionary<string, string>();

			Dictionary<string, string> vmprops = new Dictionary<string, string>();
			Dictionary<string, string> vmpropDesc = new Dictionary<string, string>();

			bool bBacFbDone = false;
			CopyToStringDict(vmprops, props);
			CopyToStringDict(vmpropDesc, propDesc);
			foreach (XmlNode subitem in subItems)
			{
				XmlNodeList properties = subitem.SelectNodes("./Properties/Property");
				string subItemName = subitem.SelectSingleNode("Name").InnerText;
				string subItemType = subitem.SelectSingleNode("Type").InnerText;
				bool fbOut = false;
				bool fbPtr = false;
				try
				{
					XmlNode fbOutNode = subitem.SelectSingleNode("Name").Attributes.GetNamedItem("FbParameter");
					XmlNode fbPtrNode = subitem.SelectSingleNode("Type").Attributes.GetNamedItem("Pointer");
					if (fbOutNode != null)
					{
						// Sub items declared as in-out FB parameters or as pointers are not
						// expanded.
						fbOut = fbOutNode.InnerText.ToLower().StartsWith("inout");
					}
					if (fbPtrNode != null)
					{
						fbPtr = fbPtrNode.InnerText == "1";
					}
				}
				catch (Exception ex)
				{
					AppendLog("Symbol \"" + symName + "\" - Subitem \"" + subItemName + "\": Missing type node.");
				}

				if (isBACnetFB(subItemType) && !fbOut && !fbPtr)
				{
					List<XmlNode> subsubItems = new List<XmlNode>();
					XmlNode subDataType = tpyDoc.SelectSingleNode("//DataType[./Name='" + subItemType + "']");
					if (subDataType != null)
						foreach (XmlNode subsubItem in subDataType.SelectNodes("./SubItem"))
						{
							subsubItems.Add(subsubItem);
						}

					vlinkVars.Clear();
					vprops.Clear();
					ScanSymbolProperties(vprops, vpropDesc, vlinkVars, properties, symName + "." + subItemName);


					ScanFbProperties(vprops, vpropDesc, vlinkVars, subItemType, symName + "." + subItemName, parentItem, subsubItems, createdObjectIds);
				}
				else
				{
					Dictionary<string, string> subProps = new Dictionary<string, string>();
					Dictionary<string, string> subPropDesc = new Dictionary<string, string>();

					ScanSymbolProperties(subProps, subPropDesc, linkVars, properties, symName + "." + subItemName);

					bool bFoundObjType = subProps.ContainsKey("bacnet_objecttype");

					// Earlier merged values overwrite this sub item's own ones, and the result
					// becomes the merge.
					CopyToStringDict(subProps, vmprops);
					CopyToStringDict(subPropDesc, vmpropDesc);

					vmprops = subProps;
					vmpropDesc = subPropDesc;

					if (bFoundObjType && !props.ContainsKey("bacnet_objecttype"))
					{
						if (bBacFbDone)
						{
							bool bGenNewId = !vmprops.ContainsKey("bacnet_deviceid") && !vmprops.ContainsKey("bacnet_objectidentifier");
							CreatePlcMappingObject(symName, vmprops, linkVars, parentItem, false, bGenNewId, createdObjectIds);
							linkVars.Clear();
							vmprops.Clear();
							vmpropDesc.Clear();
							CopyToStringDict(vmprops, props);
							CopyToStringDict(vmpropDesc, propDesc);
							bBacFbDone = false;
						}
						else
							bBacFbDone = true;
					}
				}
			}
			if (vmprops.ContainsKey("bacnet_objecttype"))
			{
				bool bGenNewId = !vmprops.ContainsKey("bacnet_deviceid") && !vmprops.ContainsKey("bacnet_objectidentifier");
				CreatePlcMappingObject(symName, vmprops, linkVars, parentItem, false, bGenNewId, createdObjectIds);
			}
			linkVars.Clear();
		}

		/// <summary>
		/// Returns the view item for the first symbolLevel segments of the symbol, creating missing
		/// levels. Existing levels are found through GetViewItem; each missing one is created below
		/// the last found item (or the server item) with module type 0x306021D, named after its
		/// segment, recorded in mdoc and cached. Level 0 returns the server item.
		/// </summary>
		private ITcSmTreeItem GetViewItemOrCreate(string symName, int symbolLevel)
		{
			string[] splittedTreePath = symName.TrimStart('.').Split('.');
			ITcSmTreeItem parentItem = null;
			ITcSmTreeItem curTreeItem = null;
			string viewPath = "";
			string pathName = "";
			int findStart = 0;

			symbolLevel = symbolLevel > splittedTreePath.Length ? splittedTreePath.Length : symbolLevel;

			int i = 0;
			for (; i < symbolLevel; i++)
			{
				pathName = (viewPath + "." + splittedTreePath[i]).Trim('.');
				parentItem = GetViewItem(pathName, true);
				if (parentItem == null)
					break;
				curTreeItem = parentItem;
				viewPath = pathName;
			}
			findStart = i;

			curTreeItem = curTreeItem == null ? this._ipItem : curTreeItem;

			for (i = findStart; i < symbolLevel; i++)
			{
				viewPath = (viewPath + "." + splittedTreePath[i]).Trim('.');
				// The child is created under the full dotted view path and then renamed to its
				// last segment.
				curTreeItem = curTreeItem.CreateChild(viewPath, 48, "", 0x306021D);
				curTreeItem.Name = splittedTreePath[i];
				SaveTreeItemId(curTreeItem);
				viewTable.Add(viewPath, curTreeItem);
			}
			return curTreeItem;
		}

		/// <summary>
		/// Properties that steer creation or remote access instead of naming a value to link.
		/// </summary>
		private bool IsNoLinkProperty(string propName)
		{
			if (propName == "bacnet_objecttype") return true;
			if (propName == "bacnet_objectidentifier") return true;
			if (propName == "bacnet_deviceid") return true;
			if (propName == "bacnet_objectname") return true;
			if (propName == "bacnet_remotepriority") return true;
			if (propName == "bacnet_remotecycletimeread") return true;
			if (propName == "bacnet_remotecycletimewrite") return true;
			if (propName == "bacnet_remoteresubscriptioninterval") return true;
			if (propName == "bacnet_remoteflagsread") return true;
			if (propName == "bacnet_remoteflagswrite") return true;
			if (propName == "bacnet_remotecovincrement") return true;
			if (propName == "linkedwith") return true;
			return false;
		}

		private void ScanSymbolProperties(Dictionary<string, string> props, Dictionary<string, string> propDesc, Dictionary<string, string> linkVars, XmlNodeList properties, string symName)
		{
			//Write BACnet Property Comments into a dictionary first
			//This frees the BACnetVAR_XXXXX comments to be written in any sequence
			foreach (XmlNode propertyNode in properties)
			{
				try
				{
					string propertyName = NormalizeString(propertyNode.SelectSingleNode("Name").InnerText);
					string propertyValue = NormalizeString(propertyNode.SelectSingleNode("Value").InnerText);

					// "linkedwith" properties are skipped entirely.
					if (propertyName == "linkedwith") continue;
					if (!props.ContainsKey(propertyName))
					{
						props.Add(propertyName, propertyValue);
					}
					else
					{
						// An empty earlier value is filled in by a later one; a second non-empty
						// value is logged and dropped.
						if (props[propertyName].Length == 0)
							props[propertyName] = propertyValue;
						else if (NormalizeString(propertyValue).Length > 0)
							AppendLog("Symbol (" + symName + "): Second definition of " + propertyName + " - property value will be ignored.");
					}

					string desc = "";
					if (propertyNode.SelectSingleNode("Desc") != null)
					{
						desc = NormalizeString(propertyNode.SelectSingleNode("Desc").InnerText);
					}

					if ((!desc.StartsWith("nolink") // prevent to link a bacnet property
						  && !IsNoLinkProperty(propertyName)) // prevent to link properties needed for mapping only. i.e. bacnet_deviceid
						  || desc.StartsWith("linkinternal")) // never prevent to link internals
					{
						// Each symbol can link one property; further candidates are logged.
						if (!linkVars.ContainsKey(symName))
						{
							linkVars.Add(symName, propertyName);
						}
						else
						{
							AppendLog("Symbol (" + symName + "): contains 2 BACnet properties to link. (" + propertyName + ")");
						}
					}
					// The first description of a property is kept.
					if (!propDesc.ContainsKey(propertyName))
					{
						propDesc.Add(propertyName, desc);
					}
				}
				catch (Exception e)
				{
					AppendLog("Symbol (" + symName + "): could not parse property.");
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread and clears the PLC mapping guard.
		/// </summary>
		private void CloseProcessDialog()
		{
			progressDialog.Close();
			bPlcMappingInProgress = false;
		}

		/// <summary>
		/// Invoked on the dialog's thread for each symbol; Update and Refresh repaint the dialog at
		/// once while the worker carries on.
		/// </summary>
		private void PerformProgressStep()
		{
			progressDialog.progressBar1.PerformStep();
			progressDialog.label.SuspendLayout();
			progressDialog.label.Text = curProgressLabel;
			progressDialog.label.ResumeLayout();
			progressDialog.Update();
			progressDialog.Refresh();
		}

		private void UpdateProgessDialog()
		{
			progressDialog.label.SuspendLayout();
			progressDialog.progressBar1.Minimum = 0;
			progressDialog.progressBar1.Maximum = plcSymTable.Count;
			progressDialog.progressBar1.Step = 1;
			progressDialog.label.ResumeLayout();
			progressDialog.Update();
			progressDialog.Refresh();
		}

		/// <summary>
		/// Both unmap phases use unMapChilds as maximum.
		/// </summary>
		private void UpdateUnMapProgessDialogUnlink()
		{
			unMapProgressDialog.label.SuspendLayout();
			unMapProgressDialog.progressBar1.Minimum = 0;
			unMapProgressDialog.progressBar1.Maximum = unMapChilds;
			unMapProgressDialog.progressBar1.Step = 1;
			unMapProgressDialog.label.Text = "Unlink PLC symbols...";
			unMapProgressDialog.label.ResumeLayout();
			unMapProgressDialog.Update();
			unMapProgressDialog.Refresh();
		}

		private void UpdateUnMapProgessDialogRemoveObjects()
		{
			unMapProgressDialog.label.SuspendLayout();
			unMapProgressDialog.progressBar1.Minimum = 0;
			unMapProgressDialog.progressBar1.Maximum = unMapChilds;
			unMapProgressDialog.progressBar1.Step = 1;
			unMapProgressDialog.label.Text = "Removing objects...";
			unMapProgressDialog.label.ResumeLayout();
			unMapProgressDialog.Update();
			unMapProgressDialog.Refresh();
		}

		private void PerformUnMapProgressStep()
		{
			unMapProgressDialog.progressBar1.PerformStep();
			unMapProgressDialog.Update();
			unMapProgressDialog.Refresh();
		}

		/// <summary>
		/// Writes the object's parameters from the symbol properties into doc, with skipChecks set
		/// meanwhile. Without an object identifier it generates one; with one it parses it, forces
		/// the object type, and when bGenNewId is set and the ID is taken asks
		/// GenerateNewIDwithOffset for the first free ID from that instance on. The ID is reserved,
		/// the name defaults to the symbol, objTable is updated, and every property is matched
		/// against the supported offline properties.
		/// </summary>
		private void WriteObjectParamter(Dictionary<string, string> props, string symName, BACnetObjectTypeShort objType, BACnetObjectProperties objPropHelper
			, bool bGenNewId, List<uint> createdObjectIds)
		{
			ExtensionCtrl.skipChecks = true;
			ObjectDescriptions.InitSupportedOfflineProps(doc, (ushort)objType, false);
			BACnetObjectIdentifier objId = new BACnetObjectIdentifier();
			if (!props.ContainsKey("bacnet_objectidentifier"))
			{
				objId.objId = GenerateNewID((ushort)objType);
				createdObjectIds.Add(objId.objId);
				// The generated ID is added to props so the property loop below writes it like a
				// given one.
				props.Add("bacnet_objectidentifier", objId.ToString());
			}
			else
			{
				PropEntryDesc oDesc = PropertyDescriptions.GetPropDesc((ushort)BACnetPropertyIdentifier.ObjectIdentifier);
				try
				{
					objId = (BACnetObjectIdentifier)ParseHelper.ParseBACnetDataString(props["bacnet_objectidentifier"], oDesc, (ushort)objType);
				}
				catch (Exception ex) { }
				if ((ushort)objId.GetObjType() != (ushort)objType)
				{
					AppendLog("Symbol (" + symName + "): Property BACnetObjectIdentifier does not match object type. Object type " + objType.ToString() + " will be used.");
					objId.SetObjType((ushort)objType);
				}

				if (bGenNewId)
				{
					if (isIDUsed(objId.objId) || createdObjectIds.Contains(objId.objId))
					{
						BACnetObjectIdentifier tobjId = objId;
						objId = new BACnetObjectIdentifier(tobjId.GetObjType(), GenerateNewIDwithOffset((ushort)objType, tobjId.GetInstanceId()));
						AppendLog("Symbol (" + symName + "): Object-ID " + tobjId.ToString() + " already used. Using " + objId.ToString() + ".");
						props["bacnet_objectidentifier"] = objId.ToString();
					}
				}
			}
			// If the final ID is not yet reserved, it is reserved and recorded as created in this
			// run, so later symbols naming it get a new object.
			if (!usedIds.Contains(objId.objId))
			{	
				usedIds.Add(objId.objId);
				createdObjectIds.Add(objId.objId);
			}

			string name = symName;
			if (!props.ContainsKey("bacnet_objectname"))
			{
				props.Add("bacnet_objectname", name);
			}
			else props.TryGetValue("bacnet_objectname", out name);

			stObjectInfo objInfo = new stObjectInfo();
			objInfo.treeItem = objPropHelper._ipTreeItem;
			objInfo.objId = objId.objId;
			objInfo.symName = symName.TrimStart('.');

			// The entry for this name is overwritten, so a later object of the same name replaces
			// the earlier one.
			if (objTable.ContainsKey(name.ToUpper()))
				objTable[name.ToUpper()] = objInfo;
			else
				objTable.Add(name.ToUpper(), objInfo);

			foreach (KeyValuePair<string, string> p in props)
			{
				if (p.Key.ToLower() == "bacnet_objecttype") continue;
				bool bPropFound = false;
				foreach (BACnetPropertyIdentifier propId in ObjectDescriptions.SupportedOfflineProps((BACnetObjectType)objType, false))
				{
					PropEntryDesc infoDesc = PropertyDescriptions.GetPropDesc((UInt32)propId);
					// A key matches every supported property whose lower-cased name is a prefix of
					// the key without "bacnet_", so one key can set more than one property.
					if (p.Key.Replace("bacnet_", "").StartsWith(propId.ToString().ToLower()))
					{
						PropertyGridEntry ge = new PropertyGridEntry(infoDesc.propName, (uint)infoDesc.propType, infoDesc.propType.ToString(), null);
						ge.eDesc = infoDesc;
						try
						{
							// Empty values are skipped; values that fail to parse are logged and
							// the other properties continue.
							if (p.Value != "")
							{
								objPropHelper.WriteGridData(ge, p.Value);
								objPropHelper.CommitOfflineData(infoDesc, ge, doc);
							}
						}
						catch (Exception ex)
						{
							AppendLog("Symbol (" + symName + "): Property " + p.Key.Replace("bacnet_", "") + " could not parse property value (" + p.Value + ").");
						}
						bPropFound = true;
					}
				}
				// A non-blank value without a matching property is logged as not supported.
				if (!bPropFound && (p.Value.Replace(" ", "") != ""))
				{
					AppendLog("Symbol (" + symName + "): Property " + p.Key.Replace("bacnet_", "") + " not supported.");
				}
			}
			ExtensionCtrl.skipChecks = false;
		}


		#endregion
	}
}
