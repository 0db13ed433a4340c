/*
 * Shows a property page, exposed to COM through ITcSmExtensionPP3, where the user picks which
 * optional BACnet properties of a tree item's object stay enabled and which writable ones are
 * write-protected. Init2 reads the object type from the item's XML and stores the system manager
 * interfaces, then DrawProperties builds one row per supported property with an enable box, a
 * write-protection box and a label. UpdatePropertySelection sets both boxes from two hex-encoded
 * id lists in the item's XML. Each click handler produces the item's XML, edits it through
 * PropertyDescriptions, hands it back to the item, then re-reads the lists so the boxes show what
 * the item holds. RegisterClass and UnregisterClass add and remove extra COM registry entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionHelper;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// The Guid is the CLSID whose registry key RegisterClass and UnregisterClass edit.
    /// </summary>
    [Guid("89BB4535-5A89-43a0-89C5-19A4697E5C61"), ProgId("BACnetObjectPropertyCfg.ExtensionPP"), ComVisible(true)]
    public class BACnetObjectPropertyCfg : UserControl, ITcSmExtensionPP3
    {
        /// <summary>
        /// Assigned in Init2; every handler uses _ipItem to produce and consume the item's XML.
        /// </summary>
        ITcSmTreeItem _ipItem;
        ITcSysManager2 _ipSysMan;
        ITcSmExtensionOwner _extOwner;
        ITcSmExtension _ipExtension;

        private IContainer components = null;
        private Panel panel1;
        private FlowLayoutPanel flowPanel;
        private Panel panelComment;

        /// <summary>
        /// Holds both boxes of every row, write-protection box first; UpdatePropertySelection tells
        /// them apart by type.
        /// </summary>
        private List<Control> m_PropControls = new List<Control>();
        /// <summary>
        /// BACnet object type read from the item's XML in Init2; it must be set before
        /// DrawProperties, because every PropertyDescriptions lookup casts it to BACnetObjectType.
        /// </summary>
        public ushort objType;
        /// <summary>
        /// Reloaded from the item on each UpdatePropertySelection call.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        public bool updating = false;

        public BACnetObjectPropertyCfg()
            : base()
        {
            this.InitializeComponent();
        }
        #region Public Drawing

        /// <summary>
        /// Needs objType and _ipItem, so Init2 calls it only after assigning both. Only
        /// m_PropControls is cleared, so another call adds rows and notes next to the existing
        /// ones.
        /// </summary>
        public void DrawProperties()
        {
            Int32 y = 0;
            // Paired with ResumeLayout at the end, so adding many controls triggers a single
            // layout pass.
            this.SuspendLayout();

            m_PropControls.Clear();

            // Display all properties with things that we might want to configure.
            // Currently:
            // parameter -> read -> set/clear optional bit in configuration (or report always)
            // parameter -> read, write -> set/clear writeable bit in configuration (or report always)
            foreach (BACnetPropertyIdentifier prop in PropertyDescriptions.GetSupportedOnlineProps((BACnetObjectType)this.objType, false))
            {
                UInt32 p = (UInt32)prop;

                // check if it is known in the property descriptions
                if (p > 1000 || !PropertyDescriptions.PropDescExists(p))
                    continue;

                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(p);


                // One auto-sized row with three columns: enable box, write-protection box, label.
                // Dock Top stacks the rows in the flow panel.
                TableLayoutPanel tablePanel = new TableLayoutPanel();
                tablePanel.ColumnCount = 3;
                tablePanel.RowCount = 1;
                tablePanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tablePanel.Dock = DockStyle.Top;
                tablePanel.Tag = propDesc.propType;
                tablePanel.AutoSize = true;
                tablePanel.Margin = new Padding(0);

                CheckBox cBox = new CheckBox();
                cBox.Dock = DockStyle.Fill;
                cBox.Size = new Size(16, 20);
                // The property identifier, boxed as BACnetPropertyIdentifier; the handlers and
                // UpdatePropertySelection cast it back.
                cBox.Tag = propDesc.propType;

                WriteProtCheckBox wBox = new WriteProtCheckBox();
                wBox.Dock = DockStyle.Fill;
                wBox.Size = new Size(16, 20);
                // Links the write box to its row's enable box, which gives access to both the
                // property id and the enabled state.
                wBox.Tag = cBox;


                Label lbl = new Label();
                lbl.Dock = DockStyle.Fill;
                lbl.AutoSize = true;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                // When the optionality level is non-empty, it is appended in parentheses; a level
                // of "W" gives the text propName + " (W)".
                if (PropertyDescriptions.GetOptLvl((BACnetObjectType)this.objType, prop).Length > 0)
                {
                    lbl.Text = propDesc.propName + " (" + PropertyDescriptions.GetOptLvl((BACnetObjectType)this.objType, prop) + ")";
                }
                else
                {
                    lbl.Text = propDesc.propName;
                }
                // update the checkbox
                cBox.Checked = true;

                // Non-optional properties cannot be toggled. UpdatePropertySelection can still
                // uncheck one if its id is in the optional list.
                if (!PropertyDescriptions.IsOptionalProperty((BACnetObjectType)this.objType, prop))
                    cBox.Enabled = false;

                // update the event handler
                cBox.Click += new EventHandler(cBox_CheckedChanged);
                // Click, not CheckedChanged, is used, so the XML round trip runs only on user
                // clicks and not when UpdatePropertySelection sets Checked in code.
                wBox.Click += new EventHandler(wBox_Click);

                // add to the collection controls
                tablePanel.Controls.Add(cBox, 0, 0);
                tablePanel.Controls.Add(wBox, 1, 0);
                tablePanel.Controls.Add(lbl, 2, 0);

                // add the table panel to the flow panel
                this.flowPanel.Controls.Add(tablePanel);

                // enabled/disabled
                m_PropControls.Add(wBox);
                m_PropControls.Add(cBox);

                y++;
            }

            flowPanel.Update();
            Label lblNote;

            // Notes wrap at the wider of the flow panel width and 500 pixels, so a 134-pixel panel
            // gives 500. A height of 0 leaves the height unlimited.
            Size maxSize = (this.flowPanel.Size.Width > 500) ? new Size(this.flowPanel.Size.Width, 0) : new Size(500, 0);


            List<Label> panelControls = new List<Label>();
            foreach (KeyValuePair<string, string> pair in PropertyDescriptions.GetOptLvlTexts((BACnetObjectType)this.objType))
            {
                lblNote = new Label();
                lblNote.Dock = DockStyle.Top;
                lblNote.AutoSize = true;
                lblNote.MaximumSize = maxSize;
                lblNote.Padding = new Padding(3);
                lblNote.Text = pair.Key + ": " + pair.Value;
                // With DockStyle.Top, the control added last docks topmost, so inserting at the
                // front makes the notes read in the order GetOptLvlTexts returns them.
                panelControls.Insert(0, lblNote);
            }


            foreach (Label lbl in panelControls)
                this.panelComment.Controls.Add(lbl);

            // Loads the stored selection into the new boxes. Nothing has been written yet, so the
            // offline description is left alone.
            UpdatePropertySelection(false);

            this.ResumeLayout();
        }

        /// <summary>
        /// Re-reads the XML to update the form.
        /// </summary>
        private void UpdatePropertySelection(bool updateOfflineDescription)
        {
            // Always reads the item's current XML, so the boxes reflect what the item holds after
            // ConsumeAll or ConsumeParameters.
            string xml = this._ipItem.ProduceXml(true);
            this.doc.LoadXml(xml);

            // update object properties if they have been written on the device
            if (updateOfflineDescription)
                ObjectDescriptions.UpdateSupportedOfflineProps(doc, this.objType, false);

            //optional Props
            byte[] ba = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetOptionalPropertyCfg");
            // The hex parameter is a packed array of 16-bit property ids. An id in this list shows
            // its enable box unchecked.
            ushort[] pRawIds = Deserializer<UInt16>.RawDeserializeArray(ba);
            List<UInt16> ids = new List<UInt16>(pRawIds);

            foreach (Control c in m_PropControls)
            {
                CheckBox b = (c as CheckBox);
                if (b != null)
                {
                    // Tag is unboxed to the enum before narrowing to UInt16; an id above 65535
                    // would not match.
                    if (ids.Contains((UInt16)(BACnetPropertyIdentifier)b.Tag))
                        b.Checked = false;
                    else
                        b.Checked = true;
                }
            }

            // write protected props
            ba = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetEnableWriteProtection");
            pRawIds = Deserializer<UInt16>.RawDeserializeArray(ba);
            ids = new List<UInt16>(pRawIds);

            foreach (Control c in m_PropControls)
            {
                WriteProtCheckBox wBox = (c as WriteProtCheckBox);
                if (wBox != null)
                {
                    // All enable boxes were set in the loop above, so their Checked state is
                    // current here. A disabled row disables its write box but keeps its Checked
                    // value. A writable property with "W" in its level is forced checked and
                    // locked. Other writable properties are checked unless listed in the
                    // write-protection list. Non-writable ones are unchecked and locked.
                    BACnetPropertyIdentifier bacProp = (BACnetPropertyIdentifier)(wBox.Tag as CheckBox).Tag;

                    if ((wBox.Tag as CheckBox).Checked == false)
                    {
                        wBox.Enabled = false;
                    }
                    else if (PropertyDescriptions.IsWritable((BACnetObjectType)this.objType, bacProp))
                    {
                        if (PropertyDescriptions.GetOptLvl((BACnetObjectType)this.objType, bacProp).Contains("W"))
                        {
                            wBox.Checked = true;
                            wBox.Enabled = false;
                        }
                        else
                        {
                            wBox.Enabled = true;

                            if (ids.Contains((UInt16)bacProp))
                                wBox.Checked = false;
                            else
                                wBox.Checked = true;
                        }
                    }
                    else
                    {
                        wBox.Checked = false;
                        wBox.Enabled = false;
                    }
                }
            }
        }


        /// <summary>
        /// The box has already toggled when Click fires, so Checked is the new state.
        /// DisableProperty also receives the tree item, unlike EnableProperty.
        /// </summary>
        private void cBox_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;

            XmlDocument actXmlDoc = new XmlDocument();
            string actXml = this._ipItem.ProduceXml(true);
            actXmlDoc.LoadXml(actXml);

            if (checkbox.Checked)
                PropertyDescriptions.EnableProperty(actXmlDoc, (BACnetObjectType)objType, (BACnetPropertyIdentifier)checkbox.Tag);
            else
                PropertyDescriptions.DisableProperty(actXmlDoc, this._ipItem, (BACnetObjectType)objType, (BACnetPropertyIdentifier)checkbox.Tag);

            // execute changes
            XmlHelper.ConsumeAll(this._ipItem, actXmlDoc);

            // true also refreshes the offline property description from the XML that was just
            // written.
            UpdatePropertySelection(true);
        }

        /// <summary>
        /// Locked boxes ignore clicks. This path applies only the parameters through
        /// ConsumeParameters, while the enable handler applies the whole document with ConsumeAll.
        /// </summary>
        private void wBox_Click(Object sender, EventArgs e)
        {
            WriteProtCheckBox wBox = (WriteProtCheckBox)sender;
            if (!wBox.Enabled)
                return;

            XmlDocument actXmlDoc = new XmlDocument();
            string actXml = this._ipItem.ProduceXml(true);
            actXmlDoc.LoadXml(actXml);

            // The property id comes through the linked enable box, because the write box's own Tag
            // is that checkbox.
            BACnetPropertyIdentifier propType = (BACnetPropertyIdentifier)(wBox.Tag as CheckBox).Tag;

            if (wBox.Checked)
                PropertyDescriptions.EnablePropertyWriteProtection(actXmlDoc, (BACnetObjectType)objType, propType);
            else
                PropertyDescriptions.DisablePropertyWriteProtection(actXmlDoc, (BACnetObjectType)objType, propType);

            // execute changes
            XmlHelper.ConsumeParameters(this._ipItem, actXmlDoc);

            UpdatePropertySelection(true);
        }
        #endregion


        public string Caption
        {
            get { return "Optional Properties"; }
        }

        /// <summary>
        /// Does nothing; Init2 calls it after storing the interfaces.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {

        }

        /// <summary>
        /// The local doc hides the field of the same name. objType is read before DrawProperties
        /// because the rows depend on it.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan,
                         ITcSmTreeItem ipItem,
                         ITcSmExtension ipExtension,
                         bool bConfigIdActual,
                         bool bSuperUser,
                         int languageId)
        {
            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);
            this.objType = XmlHelper.ReadObjectType(doc);
            
            _ipSysMan = ipSysMan;
            _ipExtension = ipExtension;
            _extOwner = (ipItem as ITcSmExtensionOwner);
            _ipItem = ipItem;

            Init(ipSysMan, ipItem, ipExtension);


            // init the supported props
            DrawProperties();
        }

        public void SetActivate(bool newActivateState)
        {

        }

        public void UpdateData(bool bSaveAndValidate)
        {

        }





        private void ExtensionPP_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Registration passes the key as a full path that starts with HKEY_CLASSES_ROOT\, so the
        /// prefix is stripped before opening it under ClassesRoot.
        /// </summary>
        [ComRegisterFunctionAttribute]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{<STANDARD_GUID>} key for write access
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 
            Microsoft.Win32.RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            // Registers the assembly's file location, so COM can load it from its path.
            inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }

        /// <summary>
        /// This function is called by RegAsm when the class is being unregistered. It proceeds
        /// to reverse the steps in RegisterClass. 
        /// </summary>
        /// <param name="key">Registry key representing the element being unregistered</param>
        [ComUnregisterFunctionAttribute()]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            // Uses the same prefix stripping as RegisterClass, so both edit the same CLSID key.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{<STANDARD_GUID>} key for write access
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            k.Close();
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal; the child controls are
        /// disposed through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// flowPanel fills panel1 above panelComment, which docks to the bottom. Both have a
        /// minimum height of 81, and the control grows and shrinks with its content.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.flowPanel = new FlowLayoutPanel();
            this.panelComment = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.flowPanel);
            this.panel1.Controls.Add(this.panelComment);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(8, 8, 8, 8);
            this.panel1.Size = new Size(150, 162);
            this.panel1.TabIndex = 0;
            // 
            // flowPanel
            // 
            this.flowPanel.AutoSize = true;
            this.flowPanel.Dock = DockStyle.Fill;
            this.flowPanel.FlowDirection = FlowDirection.TopDown;
            this.flowPanel.Location = new Point(8, 8);
            this.flowPanel.Margin = new Padding(2, 2, 2, 2);
            this.flowPanel.MinimumSize = new Size(0, 81);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Size = new Size(134, 81);
            this.flowPanel.TabIndex = 14;
            // 
            // panelComment
            // 
            this.panelComment.AutoSize = true;
            this.panelComment.Dock = DockStyle.Bottom;
            this.panelComment.Location = new Point(8, 73);
            this.panelComment.Margin = new Padding(2, 2, 2, 2);
            this.panelComment.MinimumSize = new Size(0, 81);
            this.panelComment.Name = "panelComment";
            this.panelComment.Size = new Size(134, 81);
            this.panelComment.TabIndex = 13;
            // 
            // BACnetObjectPropertyCfg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new Size(150, 162);
            this.Name = "BACnetObjectPropertyCfg";
            this.Size = new Size(150, 162);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
