/*
 * Edits BACnet server settings on a TwinCAT System Manager property page, and creates and records
 * BACnet objects during automapping. Most parameter handlers use one round trip on the shared
 * XmlDocument doc: the item's XML is produced, loaded into doc, one parameter is written, and
 * _ipItem consumes doc back. The save-online-data handler writes to the device over ADS instead,
 * reusing adsClient and adsStream between clicks. PlcMapUpdateButtons sets the PLC map and unmap
 * buttons from three mapping threads and the selected PLC. CreateMappingObj creates, names, links
 * and configures one object, then SaveCreatedItem records its item id in the mapping document
 * mdoc.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Security.Principal;
using System.Net.Sockets;
using System.Windows.Forms;
using TwinCAT.Ads;
using TCatSysManagerLib;
using System.Xml;
using System.ComponentModel;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionHelper;
using System.Drawing;

namespace TwinCAT.BACnet.ExtensionControls
{
    public partial class BACnetServerSettings : System.Windows.Forms.UserControl, TCatSysManagerLib.ITcSmExtensionPP3
    {
        /// <summary>
        /// Stores the checkbox as an enum parameter from the bool's text, "True" or "False". When
        /// the box is turned on, this item's ItemId is also passed to CheckWbpFiles.
        /// </summary>
        private void persistCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if (_ipItem != null)
            {
                // Every handler reloads the shared doc from the item first, so the one parameter
                // edit is applied to current item data.
                string bacConfigXml = _ipItem.ProduceXml();
                doc.LoadXml( bacConfigXml );
                doc.WriteParameterEnumValue( "TcIoBACnetPersistSrvData", persistCheckBox.Checked.ToString() );

                if (persistCheckBox.Checked)
                {
                    // ItemId of this item's own XML. uint.Parse throws if the node is missing or
                    // not numeric.
                    uint taskOID = uint.Parse( doc.SelectSingleNode( "/TreeItem/ItemId" ).InnerText );
                    CheckWbpFiles( taskOID );
                }

                string sxml = doc.OuterXml;
                // Pushes the edited doc back to the item. Without this call the written value
                // stays only in doc.
                _ipItem.ConsumeParameterValues( doc );
            }
            // Runs even without an item so the dependent controls always follow the checkbox.
            UpdatePersistEnable();
        }

        /// <summary>
        /// udpPortBox is read-only in the designer, so this runs when code sets the text. The text
        /// is written as it stands, with no numeric check.
        /// </summary>
        private void udpPortBox_TextChanged( object sender, EventArgs e )
        {
            if (_ipItem != null)
            {
                string bacConfigXml = _ipItem.ProduceXml( false );
                doc.LoadXml( bacConfigXml );
                doc.WriteParameterValue( "TcIoBACnetUdpPort", udpPortBox.Text );
                _ipItem.ConsumeParameterValues( doc );
            }
        }

        /// <summary>
        /// Same round trip as the persist handler, for the UPS option, stored as "True" or "False".
        /// The persist-related controls are refreshed afterwards.
        /// </summary>
        private void usvCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if (_ipItem != null)
            {
                string bacConfigXml = _ipItem.ProduceXml();
                doc.LoadXml( bacConfigXml );
                doc.WriteParameterEnumValue( "TcIoBACnetUseUSV", usvCheckBox.Checked.ToString() );
                _ipItem.ConsumeParameterValues( doc );
            }
            UpdatePersistEnable();
        }

        /// <summary>
        /// Reads the stored password, shows it in the dialog and, on OK, writes it back. _ipItem
        /// must be set before this runs.
        /// </summary>
        private void setPasswordButton_Click(object sender, EventArgs e)
        {
            string bacConfigXml = _ipItem.ProduceXml();
            doc.LoadXml(bacConfigXml);
            // The password parameter is stored as raw bytes. SetStreamData below decodes them into
            // the text and its encoding.
            byte[] hex = doc.ReadParameterHexData("TcIoBACnetPassword");

            BACnetCharacterString localPassword = new BACnetCharacterString();
            localPassword.SetStreamData(hex);
            SetPasswordDialog setPassword = new SetPasswordDialog();
            setPassword.passwordConfirmTextbox.Text = localPassword.stringData;
            // Both boxes get the same stored text, so the password and its confirmation start out
            // equal.
            setPassword.passwordTextbox.Text = localPassword.stringData;
            // The stored encoding is cast to the enum so it matches the combo box items.
            setPassword.encodingComboBox.SelectedItem = (StringEncodingTypes)localPassword.encoding;
            // ShowDialog is modal, so DialogResult is read only after the dialog closes.
            setPassword.ShowDialog();
            // Only OK rewrites the stored password. Cancel leaves the parameter untouched.
            if (setPassword.DialogResult == DialogResult.OK)
            {
                localPassword.stringData = setPassword.passwordTextbox.Text;
                localPassword.encoding = (StringEncodingTypes)setPassword.encodingComboBox.SelectedItem;
                // Re-encodes the new text and the chosen encoding into the byte form that
                // ReadParameterHexData returned, replacing the old bytes.
                hex = localPassword.GetStreamData();
                doc.WriteParameterHexData("TcIoBACnetPassword", hex);
                _ipItem.ConsumeParameterValues( doc );
            }

        }

        /// <summary>
        /// Stores the interval whenever the spin box value changes. This handler and the
        /// TextChanged handler below write the same parameter.
        /// </summary>
        private void persistIntervalBox_ValueChanged(object sender, EventArgs e)
        {
            if (_ipItem != null)
            {
                string bacConfigXml = _ipItem.ProduceXml();
                doc.LoadXml(bacConfigXml);
                // The box is in minutes and the parameter is in seconds, so 15 becomes 900. The
                // box maximum of 10000 gives 600000, which fits a uint.
                doc.WriteParameterValue("TcIoBACnetPersistInterval", (uint)persistIntervalBox.Value * 60u);
                _ipItem.ConsumeParameterValues( doc );
            }
        }

        private void persistIntervalBox_TextChanged(object sender, EventArgs e)
        {
            if (_ipItem != null)
            {
                string bacConfigXml = _ipItem.ProduceXml();
                doc.LoadXml(bacConfigXml);
                // Same conversion as the ValueChanged handler, so typed text is stored even before
                // ValueChanged fires: 15 min is written as 900 s.
                doc.WriteParameterValue("TcIoBACnetPersistInterval", (uint)persistIntervalBox.Value * 60u);
                _ipItem.ConsumeParameterValues( doc );
            }
        }

        /// <summary>
        /// Tells the device over ADS to save its online data, and reconnects first when the client
        /// is down or bound to a port other than adsPort.
        /// </summary>
        private void saveOnlineDataButton_Click(object sender, EventArgs e)
        {
            if (!adsClient.IsConnected || adsClient.ServerPort != adsPort)
            {
                // The connection and reader are set up once and then reused by later clicks; a
                // connection that another button left on another port is replaced.
                adsClient.Dispose();
                adsClient = new TcAdsClient();
                // The device net id is derived from netId and the target's net id, and is kept in
                // deviceNetId.
                deviceNetId = TwinCAT.BACnet.ExtensionHelper.AdsHelper.GetAdjustedNetId(netId, _ipSysMan.GetTargetNetId());

                adsClient.Connect(deviceNetId, (int)adsPort);
                // The timeout is set after Connect, so it applies to the Write below and to later
                // calls on this client.
                adsClient.Timeout = TwinCAT.BACnet.BACnetDefinitions.Const.AdsTimeOut;
                // The reader is rebuilt on the same adsStream whenever the client is replaced.
                adsReader = new AdsBinaryReader(adsStream);
            }

            if (adsClient.IsConnected)
            {
                // The writer wraps the shared adsStream, so the request is carried in the buffer
                // that adsReader also uses.
                TwinCAT.Ads.AdsBinaryWriter writer = new TwinCAT.Ads.AdsBinaryWriter(adsStream);
                // Rewind so the value lands at offset 0, where the Write call below starts
                // reading.
                adsStream.Position = 0;
                writer.Write(1);
                try
                {
                    // Only the first byte of the 4-byte int written above is sent, and that byte
                    // is 1.
                    adsClient.Write(2160066560, 0, adsStream, 0, 1); //"SaveOnlineData"
                }
                catch (Exception)
                {
                    // A failed write only shows this message. The connection stays open for the
                    // next attempt.
                    MessageBox.Show("Save online data not successful.");
                }
            }
        }

        private void plcMapDropBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            PlcMapUpdateButtons();
            // Both button groups are refreshed because they share the mapping-thread check.
            IoBusUpdateButtons();
        }

        // decided to update taskbuttons independently of map state to avoid lockup due to thread collision
        private void PlcMapUpdateButtons()
        {
            // While any of the three mapping threads is running, both buttons are disabled, so no
            // second map or unmap can be started from here.
            if ((ioBusMappingThread != null && ioBusMappingThread.ThreadState == System.Threading.ThreadState.Running) ||
                (plcMappingThread != null && plcMappingThread.ThreadState == System.Threading.ThreadState.Running) ||
                (plcUnMappingThread != null && plcUnMappingThread.ThreadState == System.Threading.ThreadState.Running))
            {
                plcMapButton.Text = "Map";
                plcMapButton.Enabled = false;
                plcUnmapButton.Enabled = false;
            }
            else if (plcMapDropBox.SelectedIndex == -1)
            {
                // Index -1 means nothing is selected, so there is nothing to map or unmap.
                plcMapButton.Text = "Map";
                plcMapButton.Enabled = false;
                plcUnmapButton.Enabled = false;
            }
            else
            {
                // List entries carry a " [mapped]" suffix for display; it is removed to get the
                // plain name.
                bool plcMapped = IsPlcMapped( plcMapDropBox.SelectedItem.ToString().Replace( " [mapped]", "" ) );
                // A mapped PLC offers Remap and Unmap. An unmapped one offers only Map.
                if (plcMapped)
                {
                    plcMapButton.Text = "Remap";
                    plcMapButton.Enabled = true;
                    plcUnmapButton.Enabled = true;
                }
                else
                {
                    plcMapButton.Text = "Map";
                    plcMapButton.Enabled = true;
                    plcUnmapButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Reloads and consumes the item XML without writing any parameter, so the item receives
        /// its own current values back.
        /// </summary>
        private void adsNotCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if (_ipItem != null)
            {
                string bacConfigXml = _ipItem.ProduceXml();
                doc.LoadXml( bacConfigXml );
                string sxml = doc.OuterXml;
                _ipItem.ConsumeParameterValues( doc );
            }
        }

        private void onlineDataMgmtButton_Click(object sender, EventArgs e)
        {
            PersistentDataManagementDialog managementDialog = new PersistentDataManagementDialog(_ipSysMan, _ipItem);
            // Show is non-modal, so the dialog stays open alongside this control and the handler
            // returns at once.
            managementDialog.Show();
        }

        /// <summary>
        /// Standard designer dispose: components are released only when disposing is true, then the
        /// base control disposes itself.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
            this.onlineDataMgmtButton = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.persistIntervalBox = new System.Windows.Forms.NumericUpDown();
            this.usvCheckBox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.persistCheckBox = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.setPasswordButton = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.saveOnlineDataButton = new System.Windows.Forms.Button();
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
            this.groupBox1.Controls.Add( this.udpPortBox );
            this.groupBox1.Controls.Add( this.label1 );
            this.groupBox1.Controls.Add( this.adsPortBox );
            this.groupBox1.Controls.Add( this.bacNetIdBox );
            this.groupBox1.Controls.Add( this.label3 );
            this.groupBox1.Controls.Add( this.label2 );
            this.groupBox1.Location = new System.Drawing.Point( 8, 5 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 193, 106 );
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Identification";
            // 
            // udpPortBox
            // 
            this.udpPortBox.Location = new System.Drawing.Point( 121, 76 );
            this.udpPortBox.Name = "udpPortBox";
            this.udpPortBox.ReadOnly = true;
            this.udpPortBox.Size = new System.Drawing.Size( 58, 20 );
            this.udpPortBox.TabIndex = 9;
            this.udpPortBox.Text = "47808";
            this.udpPortBox.TextChanged += new System.EventHandler( this.udpPortBox_TextChanged );
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 7, 78 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 49, 13 );
            this.label1.TabIndex = 8;
            this.label1.Text = "Udp Port";
            // 
            // adsPortBox
            // 
            this.adsPortBox.Location = new System.Drawing.Point( 121, 46 );
            this.adsPortBox.Name = "adsPortBox";
            this.adsPortBox.ReadOnly = true;
            this.adsPortBox.Size = new System.Drawing.Size( 58, 20 );
            this.adsPortBox.TabIndex = 7;
            // 
            // bacNetIdBox
            // 
            this.bacNetIdBox.Location = new System.Drawing.Point( 121, 16 );
            this.bacNetIdBox.Name = "bacNetIdBox";
            this.bacNetIdBox.Size = new System.Drawing.Size( 58, 20 );
            this.bacNetIdBox.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 7, 48 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 47, 13 );
            this.label3.TabIndex = 5;
            this.label3.Text = "Ads Port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 7, 20 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 57, 13 );
            this.label2.TabIndex = 4;
            this.label2.Text = "BACnet ID";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add( this.ecatUnmapButton );
            this.groupBox2.Controls.Add( this.ecatMapButton );
            this.groupBox2.Controls.Add( this.ioBusMapDropBox );
            this.groupBox2.Location = new System.Drawing.Point( 207, 156 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size( 201, 78 );
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "EtherCAT/KBus AutoMapping";
            // 
            // ecatUnmapButton
            // 
            this.ecatUnmapButton.Location = new System.Drawing.Point( 109, 45 );
            this.ecatUnmapButton.Name = "ecatUnmapButton";
            this.ecatUnmapButton.Size = new System.Drawing.Size( 80, 23 );
            this.ecatUnmapButton.TabIndex = 2;
            this.ecatUnmapButton.Text = "Unmap";
            this.ecatUnmapButton.UseVisualStyleBackColor = true;
            this.ecatUnmapButton.Click += new System.EventHandler( this.ecatUnmapButton_Click );
            // 
            // ecatMapButton
            // 
            this.ecatMapButton.Location = new System.Drawing.Point( 12, 45 );
            this.ecatMapButton.Name = "ecatMapButton";
            this.ecatMapButton.Size = new System.Drawing.Size( 80, 23 );
            this.ecatMapButton.TabIndex = 1;
            this.ecatMapButton.Text = "Map";
            this.ecatMapButton.UseVisualStyleBackColor = true;
            this.ecatMapButton.Click += new System.EventHandler( this.ecatMapButton_Click );
            // 
            // ioBusMapDropBox
            // 
            this.ioBusMapDropBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ioBusMapDropBox.FormattingEnabled = true;
            this.ioBusMapDropBox.Location = new System.Drawing.Point( 12, 16 );
            this.ioBusMapDropBox.Name = "ioBusMapDropBox";
            this.ioBusMapDropBox.Size = new System.Drawing.Size( 177, 21 );
            this.ioBusMapDropBox.TabIndex = 0;
            this.ioBusMapDropBox.SelectedIndexChanged += new System.EventHandler( this.ioBusMapDropBox_SelectedIndexChanged );
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add( this.plcUnmapButton );
            this.groupBox3.Controls.Add( this.plcMapButton );
            this.groupBox3.Controls.Add( this.plcMapDropBox );
            this.groupBox3.Location = new System.Drawing.Point( 8, 156 );
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size( 193, 78 );
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "PLC AutoMapping";
            // 
            // plcUnmapButton
            // 
            this.plcUnmapButton.Location = new System.Drawing.Point( 105, 45 );
            this.plcUnmapButton.Name = "plcUnmapButton";
            this.plcUnmapButton.Size = new System.Drawing.Size( 75, 23 );
            this.plcUnmapButton.TabIndex = 2;
            this.plcUnmapButton.Text = "Unmap";
            this.plcUnmapButton.UseVisualStyleBackColor = true;
            this.plcUnmapButton.Click += new System.EventHandler( this.plcUnmapButton_Click );
            // 
            // plcMapButton
            // 
            this.plcMapButton.Location = new System.Drawing.Point( 10, 45 );
            this.plcMapButton.Name = "plcMapButton";
            this.plcMapButton.Size = new System.Drawing.Size( 75, 23 );
            this.plcMapButton.TabIndex = 1;
            this.plcMapButton.Text = "Map";
            this.plcMapButton.UseVisualStyleBackColor = true;
            this.plcMapButton.Click += new System.EventHandler( this.plcMapButton_Click );
            // 
            // plcMapDropBox
            // 
            this.plcMapDropBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plcMapDropBox.FormattingEnabled = true;
            this.plcMapDropBox.Location = new System.Drawing.Point( 10, 16 );
            this.plcMapDropBox.Name = "plcMapDropBox";
            this.plcMapDropBox.Size = new System.Drawing.Size( 170, 21 );
            this.plcMapDropBox.TabIndex = 0;
            this.plcMapDropBox.SelectedIndexChanged += new System.EventHandler( this.plcMapDropBox_SelectedIndexChanged );
            // 
            // dynObjGroupBox
            // 
            this.dynObjGroupBox.Controls.Add( this.scanButton );
            this.dynObjGroupBox.Controls.Add( this.viewObjectsButton );
            this.dynObjGroupBox.Controls.Add( this.delObjButton );
            this.dynObjGroupBox.Controls.Add( this.createObjButton );
            this.dynObjGroupBox.Controls.Add( this.label6 );
            this.dynObjGroupBox.Controls.Add( this.objIdBox );
            this.dynObjGroupBox.Controls.Add( this.label5 );
            this.dynObjGroupBox.Controls.Add( this.objTypeBox );
            this.dynObjGroupBox.Location = new System.Drawing.Point( 8, 238 );
            this.dynObjGroupBox.Name = "dynObjGroupBox";
            this.dynObjGroupBox.Size = new System.Drawing.Size( 303, 105 );
            this.dynObjGroupBox.TabIndex = 4;
            this.dynObjGroupBox.TabStop = false;
            this.dynObjGroupBox.Text = "Dynamic Object Management";
            // 
            // scanButton
            // 
            this.scanButton.Location = new System.Drawing.Point( 211, 45 );
            this.scanButton.Name = "scanButton";
            this.scanButton.Size = new System.Drawing.Size( 80, 23 );
            this.scanButton.TabIndex = 9;
            this.scanButton.Text = "Scan";
            this.scanButton.UseVisualStyleBackColor = true;
            this.scanButton.Click += new System.EventHandler( this.scanButton_Click );
            // 
            // viewObjectsButton
            // 
            this.viewObjectsButton.Location = new System.Drawing.Point( 9, 74 );
            this.viewObjectsButton.Name = "viewObjectsButton";
            this.viewObjectsButton.Size = new System.Drawing.Size( 104, 23 );
            this.viewObjectsButton.TabIndex = 8;
            this.viewObjectsButton.Text = "Dynamic Objects";
            this.viewObjectsButton.UseVisualStyleBackColor = true;
            this.viewObjectsButton.Click += new System.EventHandler( this.viewObjectsButton_Click );
            // 
            // delObjButton
            // 
            this.delObjButton.Location = new System.Drawing.Point( 122, 74 );
            this.delObjButton.Name = "delObjButton";
            this.delObjButton.Size = new System.Drawing.Size( 80, 23 );
            this.delObjButton.TabIndex = 7;
            this.delObjButton.Text = "Delete";
            this.delObjButton.UseVisualStyleBackColor = true;
            this.delObjButton.Click += new System.EventHandler( this.delObjButton_Click );
            // 
            // createObjButton
            // 
            this.createObjButton.Location = new System.Drawing.Point( 211, 74 );
            this.createObjButton.Name = "createObjButton";
            this.createObjButton.Size = new System.Drawing.Size( 80, 23 );
            this.createObjButton.TabIndex = 6;
            this.createObjButton.Text = "Create";
            this.createObjButton.UseVisualStyleBackColor = true;
            this.createObjButton.Click += new System.EventHandler( this.createObjButton_Click );
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 9, 49 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 62, 13 );
            this.label6.TabIndex = 5;
            this.label6.Text = "Instance ID";
            // 
            // objIdBox
            // 
            this.objIdBox.Location = new System.Drawing.Point( 123, 46 );
            this.objIdBox.Name = "objIdBox";
            this.objIdBox.Size = new System.Drawing.Size( 79, 20 );
            this.objIdBox.TabIndex = 4;
            this.objIdBox.Text = "0";
            this.objIdBox.TextChanged += new System.EventHandler( this.objIdBox_TextChanged );
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 9, 22 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 65, 13 );
            this.label5.TabIndex = 2;
            this.label5.Text = "Object Type";
            // 
            // objTypeBox
            // 
            this.objTypeBox.FormattingEnabled = true;
            this.objTypeBox.Location = new System.Drawing.Point( 123, 19 );
            this.objTypeBox.Name = "objTypeBox";
            this.objTypeBox.Size = new System.Drawing.Size( 167, 21 );
            this.objTypeBox.TabIndex = 0;
            this.objTypeBox.SelectedIndexChanged += new System.EventHandler( this.objTypeBox_SelectedIndexChanged );
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add( this.onlineDataMgmtButton );
            this.groupBox4.Controls.Add( this.label9 );
            this.groupBox4.Controls.Add( this.saveOnlineDataButton );
            this.groupBox4.Controls.Add( this.label8 );
            this.groupBox4.Controls.Add( this.persistIntervalBox );
            this.groupBox4.Controls.Add( this.usvCheckBox );
            this.groupBox4.Controls.Add( this.label4 );
            this.groupBox4.Controls.Add( this.persistCheckBox );
            this.groupBox4.Controls.Add( this.label16 );
            this.groupBox4.Location = new System.Drawing.Point( 207, 5 );
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size( 201, 148 );
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Device Management";
            // 
            // onlineDataMgmtButton
            // 
            this.onlineDataMgmtButton.Location = new System.Drawing.Point( 109, 119 );
            this.onlineDataMgmtButton.Name = "onlineDataMgmtButton";
            this.onlineDataMgmtButton.Size = new System.Drawing.Size( 23, 23 );
            this.onlineDataMgmtButton.TabIndex = 27;
            this.onlineDataMgmtButton.Text = "...";
            this.onlineDataMgmtButton.UseVisualStyleBackColor = true;
            this.onlineDataMgmtButton.Click += new System.EventHandler(this.onlineDataMgmtButton_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point( 9, 124 );
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size( 63, 13 );
            this.label9.TabIndex = 26;
            this.label9.Text = "Online Data";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point( 9, 78 );
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size( 107, 13 );
            this.label8.TabIndex = 24;
            this.label8.Text = "Backup Interval (min)";
            // 
            // persistIntervalBox
            // 
            this.persistIntervalBox.Location = new System.Drawing.Point( 134, 76 );
            this.persistIntervalBox.Maximum = new decimal( new int[] {
            10000,
            0,
            0,
            0} );
            this.persistIntervalBox.Name = "persistIntervalBox";
            this.persistIntervalBox.Size = new System.Drawing.Size( 55, 20 );
            this.persistIntervalBox.TabIndex = 23;
            // 
            // usvCheckBox
            // 
            this.usvCheckBox.AutoSize = true;
            this.usvCheckBox.Location = new System.Drawing.Point( 174, 49 );
            this.usvCheckBox.Name = "usvCheckBox";
            this.usvCheckBox.Size = new System.Drawing.Size( 15, 14 );
            this.usvCheckBox.TabIndex = 18;
            this.usvCheckBox.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 9, 49 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 51, 13 );
            this.label4.TabIndex = 19;
            this.label4.Text = "Use UPS";
            // 
            // persistCheckBox
            // 
            this.persistCheckBox.AutoSize = true;
            this.persistCheckBox.Location = new System.Drawing.Point( 174, 20 );
            this.persistCheckBox.Name = "persistCheckBox";
            this.persistCheckBox.Size = new System.Drawing.Size( 15, 14 );
            this.persistCheckBox.TabIndex = 12;
            this.persistCheckBox.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point( 9, 20 );
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size( 131, 13 );
            this.label16.TabIndex = 17;
            this.label16.Text = "Persist Server Online Data";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add( this.label7 );
            this.groupBox5.Controls.Add( this.setPasswordButton );
            this.groupBox5.Location = new System.Drawing.Point( 8, 113 );
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size( 193, 40 );
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Authentification";
            // 
            // setPasswordButton
            // 
            this.setPasswordButton.Location = new System.Drawing.Point( 121, 12 );
            this.setPasswordButton.Name = "setPasswordButton";
            this.setPasswordButton.Size = new System.Drawing.Size( 59, 23 );
            this.setPasswordButton.TabIndex = 22;
            this.setPasswordButton.Text = "Set";
            this.setPasswordButton.UseVisualStyleBackColor = true;
            this.setPasswordButton.Click += new System.EventHandler( this.setPasswordButton_Click );
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point( 9, 16 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 53, 13 );
            this.label7.TabIndex = 21;
            this.label7.Text = "Password";
            // 
            // saveOnlineDataButton
            // 
            this.saveOnlineDataButton.Location = new System.Drawing.Point( 134, 119 );
            this.saveOnlineDataButton.Name = "saveOnlineDataButton";
            this.saveOnlineDataButton.Size = new System.Drawing.Size( 55, 23 );
            this.saveOnlineDataButton.TabIndex = 25;
            this.saveOnlineDataButton.Text = "Save";
            this.saveOnlineDataButton.UseVisualStyleBackColor = true;
            this.saveOnlineDataButton.Click += new System.EventHandler( this.saveOnlineDataButton_Click );
            // 
            // BACnetServerSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.groupBox5 );
            this.Controls.Add( this.groupBox4 );
            this.Controls.Add( this.dynObjGroupBox );
            this.Controls.Add( this.groupBox3 );
            this.Controls.Add( this.groupBox2 );
            this.Controls.Add( this.groupBox1 );
            this.Name = "BACnetServerSettings";
            this.Size = new System.Drawing.Size( 521, 368 );
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout( false );
            this.groupBox3.ResumeLayout( false );
            this.dynObjGroupBox.ResumeLayout( false );
            this.dynObjGroupBox.PerformLayout();
            this.groupBox4.ResumeLayout( false );
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.persistIntervalBox)).EndInit();
            this.groupBox5.ResumeLayout( false );
            this.groupBox5.PerformLayout();
            this.ResumeLayout( false );

        }

		#endregion
        //////////////////// permanent mapping /////////////////////////////
        public ITcSmTreeItem CreateMappingObj(byte ioBusNr, int ioModuleNr, int ioModuleChn, string ioBusName, ITcSmTreeItem item, ITcSmTreeItem ecatVar, int nInOut,
                                                UInt32 bacInstId, string objName, uint objType, int size, uint taskOid, float resolution)
        {
            // The class id is a base value plus objType, so each BACnet object type resolves to
            // its own class id through GetRevCLSID.
            uint clsidRev = TwinCAT.BACnet.ExtensionHelper.XmlHelper.GetRevCLSID(_ipItem, 50725376u + objType);
            ITcSmTreeItem bacObj = null;

            // Called from a mapping thread, so the label is updated on the UI thread without
            // waiting. The module is shown 1-based, so index 0 reads "1/".
            progressDialog.BeginInvoke((MethodInvoker)delegate()
            {
                // The channel is shown as given, while the module is shown 1-based out of
                // maxIoModules: module index 2 of 8 reads "Module 3/8".
                progressDialog.label.Text = "Mapping " + item.Name + " : Module " + (ioModuleNr+1) + "/" + maxIoModules + " - Channel " + ioModuleChn;
            });

            // Without a view object, new objects go directly under the server item.
            if (viewObj == null)
            {
                bacObj = _ipItem.CreateChild(objName, 48, "", clsidRev);
            }
            else
            {
                // Otherwise objects are created under viewObj, with the same subtype and class id.
                bacObj = viewObj.CreateChild(objName, 48, "", clsidRev);
            }

            string subName = bacObj.Name;
            // Renamed after creation so the tree name carries the instance id.
            bacObj.Name = TreeItemNaming.GetTreeItemName(objName, new BACnetObjectIdentifier(bacInstId));
            ITcSmTreeItem bacVar;
            // Without this option the object is created but its variable is not linked.
            if (mapDiag.linkPresentValueBox.Checked)
            {
                // Both offsets passed are 0, so the link covers size from the start of each
                // variable.
                bacVar = bacObj.get_Var(nInOut, 1);
                _ipSysMan.LinkVariables(bacVar.PathName, ecatVar.PathName, 0, 0, size);
            }
            


            #region config parameters
            string sxml = bacObj.ProduceXml();
            // The shared doc now holds the new object's XML, so every parameter write below
            // targets that object.
            doc.LoadXml(sxml);
            
            // The object identifier parameter gets bacInstId, the same value used in the tree name
            // above.
            doc.WriteParameterValue("TcIoBACnetPropCfg_PropObjectIdentifier", bacInstId);
            doc.WriteParameterStringValue("TcIoBACnetPropCfg_PropObjectName", objName);
            doc.WriteParameterStringValue("TcIoBACnetPropCfg_PropDeviceType", item.ItemSubTypeName);
            doc.WriteParameterValue("TcIoBACnetPropCfg_PropIoBusNr", (ushort)ioBusNr);
            // ioModuleNr is 0-based and the stored value is 1-based: module 0 is written as 1.
            doc.WriteParameterValue("TcIoBACnetPropCfg_PropIoModuleNr", (ushort)(ioModuleNr + 1));
            // The channel is stored unchanged as an int, unlike the module number.
            doc.WriteParameterValue("TcIoBACnetPropCfg_PropIoModuleChn", ioModuleChn);
            // A resolution of 0 leaves the object's resolution parameter as produced.
            if (resolution != 0.0)
            {
                doc.WriteParameterValue("TcIoBACnetPropCfg_PropResolution", resolution);
            }

            if (mapDiag.disableInstrinsicPropsCheckBox.Checked)
            {
                // Disables the EventEnable property for this object type in doc. It takes effect
                // with the consume below.
                PropertyDescriptions.DisableProperty(doc, bacObj, (BACnetObjectType)objType, BACnetPropertyIdentifier.EventEnable);
            }

            // A task id of 0 means no context configuration is added.
            if (taskOid != 0)
            {
                AddContextCfg(doc, taskOid);
            }

            // All parameter edits above are applied to the object in a single consume.
            bacObj.ConsumeParameterValues(doc);
            #endregion // config parameters

            // Recorded in the mapping document only after the object is fully configured.
            SaveCreatedItem(ioBusNr, ioBusName, bacObj);
            
            return bacObj;
        }

        /// <summary>
        /// Records a created object in mdoc. Its ItemId is read through a fresh XmlDocument, so the
        /// shared doc is left as it is, and is added as a BACnetMappingObj element under the
        /// IoBusMapping for ioBusName. For example, an ItemId of 123 adds a BACnetMappingObj
        /// element whose text is 123.
        /// </summary>
        private string SaveCreatedItem(byte ioBusNr, string ioBusName, ITcSmTreeItem bacObj)
        {
            string bacObjXml = bacObj.ProduceXml();
            XmlDocument xmDoc = new XmlDocument();
            xmDoc.LoadXml(bacObjXml);
            string bacId = xmDoc.SelectSingleNode("/TreeItem/ItemId").InnerText;

            // The node is created by mdoc, so it belongs to that document and can be appended into
            // it. The empty namespace matches unqualified elements.
            XmlNode bacMO = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingObj", "");
            bacMO.InnerText = bacId;

            // An IoBusMapping node for this bus name must already exist. Otherwise the lookup
            // returns null and AppendChild throws.
            XmlNode iobm = mdoc.SelectSingleNode("/Xml/IoBusMapping[./IoBusName='" + ioBusName + "']");
            iobm.AppendChild(bacMO);
            // Returns the object's full XML as it was produced.
            return bacObjXml;
        }
        ///////////// end of permanent mapping //////////////////////
    }
}
