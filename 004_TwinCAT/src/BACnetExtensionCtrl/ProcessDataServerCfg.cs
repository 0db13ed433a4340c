/*
 * Provides a COM-visible WinForms property page that the TwinCAT system manager hosts through
 * ITcSmExtensionPP3. On it the user picks which BACnet properties of one object are exchanged as
 * cyclic process data: inputs go to the left group box and outputs to the right one. Init2 stores
 * the tree item, reads its XML and object type, and builds one checkbox row per supported
 * property. Each checkbox or priority click reloads the item XML through ProduceXml and adds or
 * removes a symbol in the "Inputs" or "Outputs" area. The same click updates the packed binary
 * config record list in TcIoBACnetPdInCfg or TcIoBACnetPdOutCfg and writes everything back with
 * XmlHelper.ConsumeAll; after a removal it reloads and refreshes the stored bit offsets. The
 * public static Add/Remove helpers also handle remote objects through the
 * ClientPDInCfg/ClientPDOutCfg lists, and all handlers depend on Init2 having set ipItem first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;
using TCatSysManagerLib;

using BACnetDefinitions;
using BACnetExtensionCtrl.ExtentionHelper;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// Exposed to COM under a fixed Guid and ProgId so the host can create the page; RegisterClass
    /// and UnregisterClass below run when the assembly is registered or unregistered for COM
    /// interop.
    /// </summary>
    [Guid("F4C629F3-26FB-428a-A806-E7BCACC08D48")]
    [ProgId("ProcessDataServerCfg.ExtensionPP")]
    [ComVisible(true)]
    public class ProcessDataServerCfg : UserControl, ITcSmExtensionPP3
	{
        /// <summary>
        /// Tree item being edited, set by Init2 and null before that. Every click handler calls
        /// ProduceXml on it without a null check, so it must be set before any UI event fires; only
        /// ProduceXml() and ConsumeXml() guard against null.
        /// </summary>
        private ITcSmTreeItem ipItem = null;
        /// <summary>
        /// BACnet object type read from the item XML in Init2. PropertyDescriptions uses it to
        /// decide which properties are inputs, outputs or commandable and which TMC type each
        /// symbol gets; it is 0 until Init2 runs.
        /// </summary>
        private UInt16 objType = 0;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Panel panel2;
        private Panel panel4;
        private Panel panel3;
        private SplitContainer splitContainer1;
        private GroupBox pdInBox;
        private GroupBox pdOutBox;

        /// <summary>
        /// Shared document reloaded by Init2, ProduceXml and ConsumeXml. The click handlers each
        /// load their own local document instead, so this field only feeds
        /// UpdateActiveOptionalProperties.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

		/// <summary>
		/// Default constructor
		/// </summary>
		public ProcessDataServerCfg()
		{
            InitializeComponent();
		}

		/// <summary>
		/// Destructor. Please make sure PPs are destroyed when
		/// target is unloaded or updated.
		/// </summary>
		~ProcessDataServerCfg()
		{
			// Releases the COM reference to the tree item on the finalizer thread; nothing else in
			// the class releases it.
			if (ipItem != null)
				Marshal.ReleaseComObject(ipItem);
		}

		/// <summary>
		///     Returns the caption that will be used by the dlg as teh title of the property sheet dialog
		///     Sample code returns PP specific caption.
		/// </summary>
		public string Caption
		{
			// Fixed text; the host shows it as the title of this page.
			get { return "Cyclic Data"; }
		}
		/// <summary>
		/// Empty; Init2 does all the setup and only calls this for the interface's sake.
		/// </summary>
		public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
		{
		}

        /// <summary>
        /// The order matters. ipItem must be stored before InitProcessDataProperties reads it, and
        /// objType must be read from the XML first, because the choice of rows and their control
        /// kinds depends on it.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            this.ipItem = ipItem;
            Init(ipSysMan, ipItem, ipExtension);
            string xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml(xmlStr);
            objType = XmlHelper.ReadObjectType(doc);
            InitProcessDataProperties();
        }

        /// <summary>
        /// GetSymbolBitOffs returns 0xffffffff when the symbol is absent from the area, so any
        /// other offset, including 0, counts as an existing symbol.
        /// </summary>
        public static bool isPropProcessDataActive(XmlDocument doc, string propName, string dataArea)
        {
            if (XmlHelper.GetSymbolBitOffs(doc, dataArea, propName) != 0xffffffff)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Enum.Parse is case-insensitive and throws ArgumentException for a name that is not a
        /// BACnetPropertyIdentifier member. For remote objects, special present-value properties
        /// are looked up under "PresentValue", because AddInputSymbol stores them under that name.
        /// </summary>
        public static bool isPropProcessInputDataActive(XmlDocument doc, string propName, bool bIsRemoteObj)
        {
            BACnetPropertyIdentifier currentProp = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true);
            if (bIsRemoteObj)
            {
                if (PropertyDescriptions.IsSpecialPresentValue((uint)currentProp))
                    return isPropProcessDataActive(doc, "PresentValue", "Inputs");
            }
            // Round-trips the name through the enum to get its canonical spelling, e.g.
            // "presentvalue" becomes "PresentValue", since symbol names are matched exactly.
            propName = Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true).ToString();
            return isPropProcessDataActive(doc, propName, "Inputs");
        }

        /// <summary>
        /// Same as the input check, except that for remote objects the per-priority present-value
        /// properties also collapse to the single "PresentValue" output symbol, matching
        /// AddOutputSymbol's remote branch.
        /// </summary>
        public static bool isPropProcessOutputDataActive(XmlDocument doc, string propName, bool bIsRemoteObj)
        {
            BACnetPropertyIdentifier currentProp = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true);
            if (bIsRemoteObj)
            {
                if (PropertyDescriptions.IsPresentValuePriority((uint)currentProp) || PropertyDescriptions.IsSpecialPresentValue((uint)currentProp))
                    return isPropProcessDataActive(doc, "PresentValue", "Outputs");
            }
            propName = Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true).ToString();
            return isPropProcessDataActive(doc, propName, "Outputs");
        }

        /// <summary>
        /// Each row adds its CheckBox and the panel holding it, and commandable output rows also
        /// add their priority dropdown. Every entry's Tag is a BACnetPropertyIdentifier, which the
        /// casts below rely on. The lists are never cleared; they let repeated
        /// InitProcessDataProperties calls skip rows that already exist.
        /// </summary>
        private List<Control> m_inControls = new List<Control>();
        private List<Control> m_outControls = new List<Control>();

        /// <summary>
        /// Collects every control of a row (checkbox and panel) by matching Tag, so they can be
        /// shown or hidden together.
        /// </summary>
        private List<Control> getInControlsByTag(BACnetPropertyIdentifier Tag)
        {
            List<Control> returnControls = new List<Control>();
            foreach (Control c in m_inControls)
            {
                if ((BACnetPropertyIdentifier)c.Tag == Tag)
                    returnControls.Add(c);
            }
            return returnControls;
        }

        /// <summary>
        /// Output counterpart; for a commandable row the result also includes its priority
        /// dropdown.
        /// </summary>
        private List<Control> getOutControlsByTag(BACnetPropertyIdentifier Tag)
        {
            List<Control> returnControls = new List<Control>();
            foreach (Control c in m_outControls)
            {
                if ((BACnetPropertyIdentifier)c.Tag == Tag)
                    returnControls.Add(c);
            }
            return returnControls;
        }

        /// <summary>
        /// Only CheckBox entries drive the loop; each one switches its whole row through the by-tag
        /// lookup. A property missing from the currently supported list is unchecked, disabled and
        /// hidden. Setting Checked here raises no Click, so no symbol is removed from the XML.
        /// </summary>
        public void UpdateActiveOptionalProperties(XmlDocument doc)
        {
            // Built as a List so that Contains can be called once per checkbox.
            List<BACnetPropertyIdentifier> pdActiveList = new List<BACnetPropertyIdentifier>(PropertyDescriptions.GetSupportedActiveOnlineProps(doc, (BACnetObjectType)objType, true));
            foreach (Control c in m_inControls)
            {
                BACnetPropertyIdentifier prop = (BACnetPropertyIdentifier)c.Tag;
                if (c is CheckBox)
                {
                    if (pdActiveList.Contains(prop))
                    {
                        c.Enabled = true;
                        foreach (Control curControl in getInControlsByTag(prop))
                            curControl.Visible = true;
                    }
                    else
                    {
                        ((CheckBox)c).Checked = false;
                        c.Enabled = false;
                        foreach (Control curControl in getInControlsByTag(prop))
                            curControl.Visible = false;
                    }
                }
            }

            // The output pass also shows or hides the priority dropdown, because it shares its
            // row's Tag.
            foreach (Control c in m_outControls)
            {
                BACnetPropertyIdentifier prop = (BACnetPropertyIdentifier)c.Tag;
                if (c is CheckBox)
                {
                    if (pdActiveList.Contains(prop))
                    {
                        c.Enabled = true;
                        foreach (Control curControl in getOutControlsByTag(prop))
                            curControl.Visible = true;
                    }
                    else
                    {
                        ((CheckBox)c).Checked = false;
                        c.Enabled = false;
                        foreach (Control curControl in getOutControlsByTag(prop))
                            curControl.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds rows only for properties that have no row yet, so calling it again from SetActivate
        /// never duplicates rows. It does not remove rows for properties that have dropped out;
        /// UpdateActiveOptionalProperties hides those.
        /// </summary>
        public void InitProcessDataProperties()
        {
            XmlDocument doc = new XmlDocument();
            string xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml(xmlStr);

            // Layout is suspended while many docked rows are added and resumed at the end of the
            // method.
            this.SuspendLayout();

            // Input Group
            List<PropEntryDesc> addPropIn = new List<PropEntryDesc>();
            List<PropEntryDesc> addPropOut = new List<PropEntryDesc>();
            // One property may land in both lists when its descriptor reports it as both process
            // input and output data.
            BACnetPropertyIdentifier[] propNames = PropertyDescriptions.GetSupportedActiveOnlineProps(doc, (BACnetObjectType)objType, true);
            foreach (BACnetPropertyIdentifier currentEnum in propNames)
            {
                uint propId = (uint)currentEnum;
                
                // Properties without a descriptor get no row at all.
                if (!PropertyDescriptions.PropDescExists(propId))
                    continue;
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(propId);

                // Insert(0, ...) reverses the order. Each row panel is docked to the top, and
                // WinForms stacks later-added top-docked controls above earlier ones, so the
                // reversal makes rows appear in the order PropertyDescriptions returned them.
                if (propDesc.isProcessInData(objType, false))
                    addPropIn.Insert(0, propDesc);

                if (propDesc.isProcessOutData(objType, false))
                    addPropOut.Insert(0, propDesc);
            }

            // Input
            foreach (PropEntryDesc p in addPropIn)
            {
                // bAdd becomes true when a control tagged with this property already exists, and
                // in that case nothing is created.
                bool bAdd = false;
                foreach (Control c in m_inControls)
                {
                    if ((BACnetPropertyIdentifier)c.Tag == p.propType)
                    {
                        bAdd = true;
                        break;
                    }
                }

                if (bAdd == false)
                {
                    // Input row: a top-docked panel indented 10 pixels holding a checkbox that
                    // fills it. Both carry the property as Tag so UpdateActiveOptionalProperties
                    // can switch them together.
                    Panel groupPanel = new Panel();
                    groupPanel.AutoSize = true;
                    groupPanel.Dock = DockStyle.Top;
                    groupPanel.Padding = new Padding(10, 0, 0, 0);
                    CheckBox cBox = new CheckBox();
                    cBox.AutoSize = true;
                    cBox.Dock = DockStyle.Fill;
                    cBox.Tag = p.propType;
                    cBox.Text = p.propName;
                    // The initial check state reflects whether the symbol already exists in the
                    // "Inputs" area.
                    if (isPropProcessDataActive(doc, p.propName, "Inputs"))
                        cBox.CheckState = CheckState.Checked;
                    // Wired to Click rather than CheckedChanged, so only user clicks edit the XML
                    // and programmatic Checked changes do not.
                    cBox.Click += new EventHandler(cBox_CheckStateChangedIn);
                    groupPanel.Controls.Add(cBox);
                    groupPanel.Tag = p.propType;
                    pdInBox.Controls.Add(groupPanel);
                    pdInBox.Update();
                    m_inControls.Add(cBox);
                    m_inControls.Add(groupPanel);
                }
            }

            // Output
            foreach (PropEntryDesc p in addPropOut)
            {
                bool bAdd = false;
                foreach (Control c in m_outControls)
                {
                    if ((BACnetPropertyIdentifier)c.Tag == p.propType)
                    {
                        bAdd = true;
                        break;
                    }
                }

                if (bAdd == false)
                {
                    // Output row. A commandable property gets a two-column table holding the
                    // checkbox and a 16-entry priority dropdown; any other property gets a plain
                    // panel of fixed 21-pixel height.
                    Panel groupPanel = null;
                    CheckBox cBox = new CheckBox();
                    cBox.AutoSize = true;
                    cBox.Dock = DockStyle.Left;
                    cBox.Text = p.propName;
                    cBox.Tag = p.propType;
                    cBox.Padding = new Padding(0);
                    cBox.Margin = new Padding(0);
                    if (p.isCommandable(objType))
                    {
                        TableLayoutPanel panel = new TableLayoutPanel();
                        groupPanel = panel;
                        panel.ColumnCount = 2;
                        panel.RowCount = 1;
                        panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                        panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                        panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                        panel.Dock = DockStyle.Top;
                        panel.AutoSize = true;
                       
                        Controls.DropDownCheckedListBox cmBox = new Controls.DropDownCheckedListBox();
                        cmBox.Text = string.Empty;

                        bool bChecked = false;
                        // Priorities run 1..16 and map to list indices 0..15. For descriptor name
                        // X and i = 8, the symbol "X_Priority8" is looked up in "Outputs", and if
                        // it exists item index 7 is checked.
                        for (int i = 1; i <= 16; i++)
                        {
                            cmBox.checkedListBox1.Items.Add("Priority " + i.ToString());
                            if (isPropProcessDataActive(doc, p.propName + "_Priority" + i.ToString(), "Outputs"))
                            {
                                cmBox.checkedListBox1.SetItemCheckState(i-1, CheckState.Checked);
                                bChecked = true;
                            }
                            // The inner list's Tag points back to the row checkbox, so
                            // checkedListBox1_Click can tick or untick it. The assignment repeats
                            // on each pass with the same value.
                            cmBox.checkedListBox1.Tag = cBox;
                        }
                        cmBox.UpdateDropDownText();

                        cmBox.Size = new Size(150, 21);
                        cmBox.Dock = DockStyle.Fill;
                        cmBox.AutoSize = true;
                        cmBox.checkedListBox1.CheckOnClick = true;
                        // Cleared before the control is placed into the table panel, because
                        // WinForms does not accept a top-level control as a child.
                        cmBox.TopLevel = false;
                        // Only clicks inside the priority list are handled; each click toggles one
                        // priority symbol.
                        cmBox.checkedListBox1.Click += new EventHandler(this.checkedListBox1_Click);
                        cmBox.Tag = p.propType;
                        panel.Controls.Add(cmBox, 1, 0);
                        m_outControls.Add(cmBox);
                        cmBox.Show();

                        // The row checkbox starts checked when at least one priority symbol
                        // exists, and starts disabled. Its handler sets priority 16 when checked
                        // and clears every priority when unchecked.
                        cBox.CheckState = bChecked ? CheckState.Checked : CheckState.Unchecked;
                        cBox.Enabled = false;
                        cBox.Click += new EventHandler(cBox_CheckStateChangedCommandableOut);
                        panel.Controls.Add(cBox, 0, 0);
                    }
                    else
                    {
                        // Non-commandable output rows keep a fixed 800x21 size, and their checkbox
                        // is docked left inside.
                        groupPanel = new Panel();
                        groupPanel.Dock = DockStyle.Top;
                        groupPanel.Size = new System.Drawing.Size(800, 21);
                        groupPanel.AutoSize = false;
                        if (isPropProcessDataActive(doc, p.propName, "Outputs"))
                            cBox.CheckState = CheckState.Checked;
                        // Like the input rows, this uses Click so that programmatic changes leave
                        // the XML untouched.
                        cBox.Click += new EventHandler(cBox_CheckStateChangedOut);
                        groupPanel.Controls.Add(cBox);
                    }
                    // Tag, margin and indent are applied to whichever container this branch chose,
                    // a TableLayoutPanel or a Panel.
                    groupPanel.Tag = p.propType;
                    groupPanel.Margin = new Padding(0);
                    groupPanel.Padding = new Padding(10, 0, 0, 0);
                    pdOutBox.Controls.Add(groupPanel);
                    // The order of entries per row is dropdown (commandable rows only), then
                    // checkbox, then container; GetPriorityCheckedListBox finds the dropdown by
                    // type, not by position.
                    m_outControls.Add(cBox);
                    m_outControls.Add(groupPanel);
                }
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Toggles one priority of PresentValue, whichever row the list belongs to. Whether to add
        /// or remove is decided by whether the symbol already exists in the freshly loaded XML, not
        /// by the item's check state.
        /// </summary>
        private void checkedListBox1_Click(object sender, EventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            string xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml(xmlStr);
            CheckedListBox cBoxSender = (CheckedListBox)sender;

            string strPrio = (string)cBoxSender.SelectedItem;
            // The priority number is parsed back out of the item text, e.g. "Priority 3" gives 3.
            // SelectedItem must be set beforehand, which is why
            // cBox_CheckStateChangedCommandableOut assigns SelectedIndex before calling this.
            UInt16 prio = UInt16.Parse(strPrio.Replace("Priority ", ""));
            uint prop = (uint)BACnetPropertyIdentifier.PresentValue;
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);
            string sPopName = propDesc.propName;
            // The descriptor's name is changed temporarily to build the symbol name, e.g.
            // "<name>_Priority3". It is set back to the saved value in both branches below.
            propDesc.propName = sPopName + "_Priority" + prio.ToString();

            if (!isPropProcessDataActive( doc, propDesc.propName, "Outputs"))
            {
                // The symbol must exist before its bit offset is read on the next lines.
                XmlHelper.AddSymbol(doc, "Outputs", propDesc.propName, propDesc.GetProcessDataTmcType(objType));

                ProcessDataCfg cfg = new ProcessDataCfg();
                cfg.propId = (UInt16)propDesc.propType;
                cfg.priority = prio;
                // The record stores propId = PresentValue, the priority and the symbol's bit
                // offset truncated to 16 bits; RecalcOutputSymbolOffsets later finds the symbol
                // again by that priority.
                cfg.bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs( doc, "Outputs", propDesc.propName);

                byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                byte[] newCfg = Deserializer<ProcessDataCfg>.RawSerialize(cfg);
                // The new record is appended to the existing packed list in TcIoBACnetPdOutCfg.
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", ArrayHelper.MergeArray(hexArr, newCfg));

                // Writes the edited XML back to the tree item; until then the changes exist only
                // in the local document.
                XmlHelper.ConsumeAll(ipItem, doc);

               
                // update TwinCAT Section Name
                propDesc.propName = sPopName;
                ((CheckBox)cBoxSender.Tag).Checked = true;
            }
            else
            {
                // Removal: deletes the symbol and drops only the record with the same propId and
                // the same priority, so the other priorities stay mapped.
                XmlHelper.RemoveSymbol(doc, "Outputs", propDesc.propName);
                byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                ProcessDataCfg[] cfgArr = Deserializer<ProcessDataCfg>.RawDeserializeArray(hexArr);
                List<ProcessDataCfg> cfgList = new List<ProcessDataCfg>();
                for (int i = 0; i < cfgArr.Length; i++)
                    if (cfgArr[i].propId != prop || cfgArr[i].priority != prio)
                        cfgList.Add(cfgArr[i]);

                // The row checkbox stays checked as long as any other PresentValue record remains,
                // e.g. removing priority 3 while priority 16 is still mapped leaves it checked.
                bool bAnyPrioChecked = false;
                foreach (ProcessDataCfg cfg in cfgList)
                {
                    if (cfg.propId == prop)
                        bAnyPrioChecked = true;
                }

                ((CheckBox)cBoxSender.Tag).Checked = bAnyPrioChecked;

                // The filtered list is packed back into the parameter; an empty list means no
                // output records remain.
                hexArr = Deserializer<ProcessDataCfg>.RawSerializeArray(cfgList.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", hexArr);

                // update TwinCAT Section Name
                propDesc.propName = sPopName;
                XmlHelper.ConsumeAll(ipItem, doc);


                // Symbols next to the removed one may have moved, so the XML is reloaded from the
                // item after ConsumeAll and every stored bitOffs is refreshed before writing
                // again.
                xmlStr = ipItem.ProduceXml(true);
                doc.LoadXml(xmlStr);
                RecalcOutputSymbolOffsets(doc);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
        }

        /// <summary>
        /// Returns the name of the added symbol, or null when the property has no descriptor. The
        /// caller must pass the result on to the item with ConsumeAll. The remote branch fills a
        /// ClientPDInCfg in TcIoBACnetClientPdInCfg; the local branch fills a ProcessDataCfg in
        /// TcIoBACnetPdInCfg.
        /// </summary>
        public static string AddInputSymbol(XmlDocument doc, UInt16 prop, UInt16 objType, bool bIsRemoteObj)
        {
            if (!PropertyDescriptions.PropDescExists(prop))
                return null;
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);
            if (bIsRemoteObj)
            {
                string propName = propDesc.propName;

                // all inputs are named "PresentValue"
                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                    propName = BACnetPropertyIdentifier.PresentValue.ToString();

                // The symbol is added before its offset is read at the cfg.bitOffs line below.
                XmlHelper.AddSymbol(doc, "Inputs", propName, propDesc.GetProcessDataTmcType( objType));

                // The remote record takes its flags, COV resubscribe time and poll cycle from
                // BACnetServerSettings.remoteCfg; the bit length comes from the TMC type of the
                // symbol.
                ClientPDInCfg cfg = new ClientPDInCfg();
                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                    cfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
                else
                    cfg.propId = (UInt16)propDesc.propType;
                cfg.bitOffs = XmlHelper.GetSymbolBitOffs(doc, "Inputs", propName);
                cfg.bitLen = (UInt16)XmlHelper.GetBaseTypeBitSize(propDesc.GetProcessDataTmcType(objType));
                cfg.flags |= BACnetServerSettings.remoteCfg.readFlags;
                cfg.timeDataCOV = BACnetServerSettings.remoteCfg.resubsInterval;
                cfg.timeDataPoll = BACnetServerSettings.remoteCfg.cycleTimeRead;
                // The COV increment is copied only for Real-typed properties.
                if (propDesc.DataType(objType) == BACnetDataTypes.DataTypeReal)
                    cfg.covInc = BACnetServerSettings.remoteCfg.covInc;

                byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg");
                byte[] newCfg = Deserializer<ClientPDInCfg>.RawSerialize(cfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdInCfg", ArrayHelper.MergeArray(hexArr, newCfg));
                return propName;
            }

            // Local object: one symbol named after the descriptor, and a record with propId = prop
            // and the 16-bit truncated offset.
            XmlHelper.AddSymbol(doc, "Inputs", propDesc.propName, propDesc.GetProcessDataTmcType(objType));

            ProcessDataCfg cfgA = new ProcessDataCfg();
            cfgA.propId = prop;
            cfgA.bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs(doc, "Inputs", propDesc.propName);

            byte[] hexArrA = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdInCfg");
            byte[] newCfgA = Deserializer<ProcessDataCfg>.RawSerialize(cfgA);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdInCfg", ArrayHelper.MergeArray(hexArrA, newCfgA));

            return propDesc.propName;
        }

        /// <summary>
        /// Removes every record whose propId matches, not just one. Offsets of the remaining
        /// records are not refreshed here; callers do that after ConsumeAll, as
        /// cBox_CheckStateChangedIn shows.
        /// </summary>
        public static void RemoveInputSymbol(XmlDocument doc, UInt16 prop, bool bIsRemoteObj)
        {
            if (!PropertyDescriptions.PropDescExists(prop))
                return;
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);
            if (bIsRemoteObj)
            {
                // For special present-value properties the remote symbol and record are both keyed
                // as PresentValue, mirroring AddInputSymbol.
                UInt16 propId = prop;

                // all inputs are named "PresentValue"
                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
                    XmlHelper.RemoveSymbol(doc, "Inputs", BACnetPropertyIdentifier.PresentValue.ToString());
                }
                else
                {
                    XmlHelper.RemoveSymbol(doc, "Inputs", propDesc.propName);
                }

                byte[] remoteInputBits = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg");
                ClientPDInCfg[] inputs = Deserializer<ClientPDInCfg>.RawDeserializeArray(remoteInputBits);
                List<ClientPDInCfg> inputList = new List<ClientPDInCfg>();
                for (int i = 0; i < inputs.Length; i++)
                    if (inputs[i].propId != propId)
                        inputList.Add(inputs[i]);

                remoteInputBits = Deserializer<ClientPDInCfg>.RawSerializeArray(inputList.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdInCfg", remoteInputBits);

                return;
            }

            XmlHelper.RemoveSymbol(doc, "Inputs", propDesc.propName);

            byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdInCfg");
            ProcessDataCfg[] cfgArr = Deserializer<ProcessDataCfg>.RawDeserializeArray(hexArr);
            List<ProcessDataCfg> cfgList = new List<ProcessDataCfg>();
            for (int i = 0; i < cfgArr.Length; i++)
                if (cfgArr[i].propId != prop)
                    cfgList.Add(cfgArr[i]);
            hexArr = Deserializer<ProcessDataCfg>.RawSerializeArray(cfgList.ToArray());
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdInCfg", hexArr);
        }

        /// <summary>
        /// Rereads each stored record's bit offset from the current "Inputs" symbols, found by
        /// descriptor name. A missing symbol yields 0xffffffff, which the cast stores as 0xFFFF.
        /// </summary>
        public static void RecalcInputSymbolOffsets(XmlDocument doc)
        {
            byte[] cfgSerial = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdInCfg");
            ProcessDataCfg[] cfgDes = Deserializer<ProcessDataCfg>.RawDeserializeArray(cfgSerial);
            for (int i = 0; i < cfgDes.Length; i++)
            {
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(cfgDes[i].propId);

                cfgDes[i].bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs(doc, "Inputs", propDesc.propName);
            }
            cfgSerial = Deserializer<ProcessDataCfg>.RawSerializeArray(cfgDes);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdInCfg", cfgSerial);
        }

        /// <summary>
        /// Click fires after the checkbox has already toggled itself, so CheckState is the new
        /// state: checked adds the symbol, unchecked removes it.
        /// </summary>
        private void cBox_CheckStateChangedIn(object sender, EventArgs e)
        {
            CheckBox cBoxSender = (CheckBox)sender;
            XmlDocument doc = new XmlDocument();
            string xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml( xmlStr);

            UInt16 prop = (UInt16)(BACnetPropertyIdentifier)cBoxSender.Tag;
            if (cBoxSender.CheckState == CheckState.Checked)
            {
                AddInputSymbol(doc, prop, objType, false);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
            else
            {
                RemoveInputSymbol(doc, prop, false);
                XmlHelper.ConsumeAll(ipItem, doc);

                // recalc offsets
                xmlStr = ipItem.ProduceXml(true);
                doc.LoadXml( xmlStr);
                RecalcInputSymbolOffsets(doc);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
        }

        /// <summary>
        /// Returns the added symbol name, or null when the property has no descriptor; the caller
        /// must call ConsumeAll.
        /// </summary>
        public static string AddOutputSymbol(XmlDocument doc, UInt16 prop, UInt16 objType, bool bIsRemoteObj)
        {
            if (!PropertyDescriptions.PropDescExists(prop))
                return null;
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);
            
            if (bIsRemoteObj)
            {
                string propName = propDesc.propName;
                ClientPDOutCfg cfg = new ClientPDOutCfg();
                // Priority properties on a remote object all map to the single "PresentValue"
                // symbol. The priority is the settings override when it is above 0, otherwise
                // derived from the identifier: a prop four above PresentValuePrio1 gives 4 + 1 =
                // 5.
                if (PropertyDescriptions.IsPresentValuePriority(prop))
                {
                    // WritePropertyPriority is using the original name
                    cfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;

                    // Check if we got an override on the priority
                    if (BACnetServerSettings.remoteCfg.priority > 0)
                        cfg.priority = BACnetServerSettings.remoteCfg.priority;
                    else
                        cfg.priority = (UInt32)prop - (UInt32)BACnetPropertyIdentifier.PresentValuePrio1 + 1;
                    propName = BACnetPropertyIdentifier.PresentValue.ToString();
                    XmlHelper.AddSymbol(doc, "Outputs", propName, propDesc.GetProcessDataTmcType(objType));
                }
                // in case of e.g. "active_cov_subscriptions" we always need the PresentValue as the cov mechanism expects a value
                else if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    cfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;

                    // Check if we got an override on the priority
                    if (BACnetServerSettings.remoteCfg.priority > 0)
                        cfg.priority = BACnetServerSettings.remoteCfg.priority;
                    
                    propName = BACnetPropertyIdentifier.PresentValue.ToString();
                    XmlHelper.AddSymbol(doc, "Outputs", propName, propDesc.GetProcessDataTmcType(objType));
                }
                else
                {
                    // WritePropertyPriority is using the original name
                    cfg.propId = (UInt16)propDesc.propType;
                    // Any other remote property keeps its own identifier and takes the configured
                    // priority as is, even when it is 0.
                    cfg.priority = BACnetServerSettings.remoteCfg.priority;
                    XmlHelper.AddSymbol(doc, "Outputs", propDesc.propName, propDesc.GetProcessDataTmcType( objType));
                }

                // The offset lookup uses propName, which is "PresentValue" in the first two
                // branches and the descriptor name in the last one.
                cfg.bitOffs = XmlHelper.GetSymbolBitOffs(doc, "Outputs", propName);
                cfg.bitLen = (UInt16)XmlHelper.GetBaseTypeBitSize(propDesc.GetProcessDataTmcType( objType));
                cfg.flags |= BACnetServerSettings.remoteCfg.writeFlags;
                cfg.cycleTime = BACnetServerSettings.remoteCfg.cycleTimeWrite;


                byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
                byte[] newCfg = Deserializer<ClientPDOutCfg>.RawSerialize(cfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", ArrayHelper.MergeArray(hexArr, newCfg));

                return propName;
            }
            else
            {
                // On a local commandable object, PresentValue itself is redirected to
                // PresentValuePrio16 and its descriptor, so the symbol and record describe
                // priority 16.
                if (propDesc.isCommandable( objType) && prop == (UInt32)BACnetPropertyIdentifier.PresentValue)
                {
                    prop = (UInt16)BACnetPropertyIdentifier.PresentValuePrio16;
                    propDesc = PropertyDescriptions.GetPropDesc(prop);
                }

                XmlHelper.AddSymbol(doc, "Outputs", propDesc.propName, propDesc.GetProcessDataTmcType(objType));

                ProcessDataCfg cfg = new ProcessDataCfg();
                // Priority properties store propId = PresentValue plus the derived priority, e.g.
                // PresentValuePrio16 gives 16. RecalcOutputSymbolOffsets relies on that priority
                // to rebuild the symbol name.
                if (PropertyDescriptions.IsPresentValuePriority(prop))
                {
                    cfg.propId = (UInt16)BACnetPropertyIdentifier.PresentValue;
                    cfg.priority = (UInt16)(prop - (UInt32)BACnetPropertyIdentifier.PresentValuePrio1 + 1);
                }
                else
                {
                    cfg.propId = prop;
                }
                cfg.bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDesc.propName);

                byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                byte[] newCfg = Deserializer<ProcessDataCfg>.RawSerialize(cfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", ArrayHelper.MergeArray(hexArr, newCfg));

                return propDesc.propName;
            }
        }

        /// <summary>
        /// The remote branch maps priority and special present-value properties to PresentValue and
        /// drops every record with that propId, across all priorities. The local branch removes the
        /// descriptor's symbol and every record whose propId equals prop. Offsets are not refreshed
        /// here.
        /// </summary>
        public static void RemoveOutputSymbol(XmlDocument doc, UInt16 prop, bool bIsRemoteObj)
        {
            if (!PropertyDescriptions.PropDescExists(prop))
                return;
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);
          
            if (bIsRemoteObj)
            {
                BACnetPropertyIdentifier propType = propDesc.propType;

                string propName = propDesc.propName;

                if (PropertyDescriptions.IsPresentValuePriority(prop) || PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    propType = BACnetPropertyIdentifier.PresentValue;
                    propName = BACnetPropertyIdentifier.PresentValue.ToString();
                }

                XmlHelper.RemoveSymbol(doc, "Outputs", propName);

                byte[] remoteOutputBits = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
                ClientPDOutCfg[] outputs = Deserializer<ClientPDOutCfg>.RawDeserializeArray(remoteOutputBits);
                List<ClientPDOutCfg> outputList = new List<ClientPDOutCfg>();
                for (int i = 0; i < outputs.Length; i++)
                    if (outputs[i].propId != (UInt16)propType)
                        outputList.Add(outputs[i]);

                remoteOutputBits = Deserializer<ClientPDOutCfg>.RawSerializeArray(outputList.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", remoteOutputBits);

                return;
            }

            XmlHelper.RemoveSymbol( doc, "Outputs", propDesc.propName);

            byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
            ProcessDataCfg[] cfgArr = Deserializer<ProcessDataCfg>.RawDeserializeArray(hexArr);
            List<ProcessDataCfg> cfgList = new List<ProcessDataCfg>();
            for (int i = 0; i < cfgArr.Length; i++)
                if (cfgArr[i].propId != prop)
                    cfgList.Add(cfgArr[i]);
            hexArr = Deserializer<ProcessDataCfg>.RawSerializeArray(cfgList.ToArray());
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", hexArr);
        }

        /// <summary>
        /// Records with priority 0 are matched to the plain symbol name, and others to the name
        /// with a suffix. For example, priority 16 looks up "&lt;name&gt;_Priority16", the same
        /// pattern that checkedListBox1_Click and AddOutputSymbol produce.
        /// </summary>
        public static void RecalcOutputSymbolOffsets(XmlDocument doc)
        {
            byte[] cfgSerial = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
            ProcessDataCfg[] cfgDes = Deserializer<ProcessDataCfg>.RawDeserializeArray(cfgSerial);
            for (int i = 0; i < cfgDes.Length; i++)
            {
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(cfgDes[i].propId);
                if (cfgDes[i].priority == 0)
                    cfgDes[i].bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDesc.propName);
                else
                    cfgDes[i].bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDesc.propName + "_Priority" + cfgDes[i].priority.ToString());
            }
            cfgSerial = Deserializer<ProcessDataCfg>.RawSerializeArray(cfgDes);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", cfgSerial);
        }
        /// <summary>
        /// Removes every PresentValue record, together with the "_Priority&lt;n&gt;" symbol rebuilt
        /// from each record's priority, and keeps all other records. It then consumes, reloads and
        /// refreshes offsets in the same way as the other removal paths.
        /// </summary>
        private void clearCommandableOut(Controls.DropDownCheckedListBox dropDownCheckListBox)
        {
            XmlDocument doc = new XmlDocument();
            string xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml(xmlStr);

            uint prop = (uint)BACnetPropertyIdentifier.PresentValue;
            PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop);
            string sPopName = propDesc.propName;

            byte[] hexArr = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
            ProcessDataCfg[] cfgArr = Deserializer<ProcessDataCfg>.RawDeserializeArray(hexArr);
            List<ProcessDataCfg> cfgList = new List<ProcessDataCfg>();
            for (int i = 0; i < cfgArr.Length; i++)
            {
                if (cfgArr[i].propId != prop)
                    cfgList.Add(cfgArr[i]);
                else
                {
                    // The symbol name is rebuilt from the stored priority, e.g. priority 16 gives
                    // "<name>_Priority16"; the descriptor name is restored after the loop.
                    propDesc.propName = sPopName + "_Priority" + cfgArr[i].priority.ToString();
                    XmlHelper.RemoveSymbol(doc, "Outputs", propDesc.propName);
                }
            }
            hexArr = Deserializer<ProcessDataCfg>.RawSerializeArray(cfgList.ToArray());
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", hexArr);

            // update TwinCAT Section Name
            propDesc.propName = sPopName;
            XmlHelper.ConsumeAll(ipItem, doc); 
            
           xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml( xmlStr);
            RecalcOutputSymbolOffsets(doc);
            XmlHelper.ConsumeAll(ipItem, doc);
        }
        /// <summary>
        /// Returns the first priority dropdown tagged with the property, or null when none exists.
        /// Only commandable rows create one, and only their checkbox uses the handler that calls
        /// this.
        /// </summary>
        private Controls.DropDownCheckedListBox GetPriorityCheckedListBox(UInt16 prop)
        {
            foreach (Control c in m_outControls)
            {
                UInt16 p = (UInt16)(BACnetPropertyIdentifier)c.Tag;
                if (p == prop && c is Controls.DropDownCheckedListBox)
                {
                    Controls.DropDownCheckedListBox cmBox = (Controls.DropDownCheckedListBox)c;
                    return cmBox;
                }
            }
            return null;
        }
        /// <summary>
        /// Checking the row maps priority 16 by default. The item is ticked and selected, then
        /// checkedListBox1_Click is called directly, because that method reads SelectedItem to
        /// decide which priority to toggle.
        /// </summary>
        private void cBox_CheckStateChangedCommandableOut(object sender, EventArgs e)
        {
            CheckBox cBoxSender = (CheckBox)sender;

            UInt16 prop = (UInt16)(BACnetPropertyIdentifier)cBoxSender.Tag;
            Controls.DropDownCheckedListBox cmBox = GetPriorityCheckedListBox(prop);

            if (cBoxSender.CheckState == CheckState.Checked)
            {
                cmBox.checkedListBox1.SetItemCheckState(15, CheckState.Checked);
                cmBox.checkedListBox1.SelectedIndex = 15;
                checkedListBox1_Click(cmBox.checkedListBox1, e);
            }
            else
            {
                // Unchecking clears all 16 priority ticks and the dropdown text before the XML
                // records and symbols are removed.
                for (int i = 0; i < cmBox.checkedListBox1.Items.Count; i++)
                    cmBox.checkedListBox1.SetItemCheckState(i, CheckState.Unchecked);
                
                cmBox.UpdateDropDownText();

                clearCommandableOut(cmBox);
            }
        }

        /// <summary>
        /// Mirrors cBox_CheckStateChangedIn for plain output rows: checked adds the symbol;
        /// unchecked removes it, consumes, reloads and refreshes the offsets.
        /// </summary>
        private void cBox_CheckStateChangedOut(object sender, EventArgs e)
        {
            CheckBox cBoxSender = (CheckBox)sender;
            
            XmlDocument doc = new XmlDocument();
            string xmlStr = ipItem.ProduceXml(true);
            doc.LoadXml( xmlStr);

            UInt16 prop = (UInt16)(BACnetPropertyIdentifier)cBoxSender.Tag;
            if (cBoxSender.CheckState == CheckState.Checked)
            {
                AddOutputSymbol(doc, prop, objType, false);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
            else
            {
                RemoveOutputSymbol(doc, prop, false);
                XmlHelper.ConsumeAll(ipItem, doc);

                // recalc offsets
                xmlStr = ipItem.ProduceXml(true);
                doc.LoadXml( xmlStr);
                RecalcOutputSymbolOffsets(doc);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
        }

        private void checkEnable_Click(object sender, EventArgs e)
        {
         
        }
		/// <summary>
		/// can be anything ,this function is invoked when the element is about to display
		/// </summary>
		public void ProduceXml()
		{
			// Guarded because the host may call this before Init2. It reloads the shared document
			// and re-applies which rows are enabled and visible.
			if (ipItem != null)
			{
				string xmlStr = ipItem.ProduceXml(true);
				doc.LoadXml(xmlStr);
			
                UpdateActiveOptionalProperties(doc);
            }
        }

		/// <summary>
		/// can be anything ,this function is invoked before leaving the element
		/// </summary>
		public void ConsumeXml()
		{
			// Only reloads the shared document and writes nothing back to the item, since every
			// click has already been committed through ConsumeAll.
			if (ipItem != null)
			{
				string xmlStr = ipItem.ProduceXml(true);
				doc.LoadXml(xmlStr);
			}
		}

		/// <summary>
		/// On activation, existing rows are refreshed first, then rows are added for properties
		/// that have become supported since the last build.
		/// </summary>
		public void SetActivate(bool newActivateState)
		{
			Trace.WriteLine("set active " + newActivateState);			
			if (newActivateState == true)
			{
				ProduceXml();
                InitProcessDataProperties();
            }
		}

		/// <summary>
		/// Only the load direction (false) does anything; there is nothing to save because edits
		/// are written when they are made.
		/// </summary>
		public void UpdateData(bool bSaveAndValidate)
		{
			Trace.WriteLine("UpdateData " + bSaveAndValidate);
			if( bSaveAndValidate == false)
				ProduceXml();

		}

		private void ExtensionPP_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// register/unregister methods are callback functions that the CLR will execute when this
		/// class is registered for COM Interop.  With these methods, we'll be adding and removing
		/// specific registry entires needed
		/// </summary>
		/// <param name="key"></param>
		[ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			// The key arrives as a full path, while ClassesRoot.OpenSubKey expects a path relative
			// to the root, so the prefix is stripped. An empty "Control" subkey marks the class as
			// a control, and CodeBase under InprocServer32 records the assembly location.
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			Microsoft.Win32.RegistryKey ctrl = regKey.CreateSubKey("Control");
			ctrl.Close();
			Microsoft.Win32.RegistryKey inprocServer32 = regKey.OpenSubKey("InprocServer32", true);
			inprocServer32.SetValue("CodeBase", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
			inprocServer32.Close();
			regKey.Close();
		}

		/// <summary>
		/// register/unregister methods are callback functions that the CLR will execute when this
		/// class is registered for COM Interop.  With these methods, we'll be adding and removing
		/// specific registry entires needed
		/// </summary>
		/// <param name="key"></param>
		[ComUnregisterFunction]
		public static void UnregisterClass(string key)
		{
			// Reverses RegisterClass on the same relative key; DeleteSubKey with false does not
			// throw when the subkey is already missing.
			StringBuilder sb = new StringBuilder(key);
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			Microsoft.Win32.RegistryKey inprocServer32 = regKey.OpenSubKey("InprocServer32", true);
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base class release the
        /// control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Frames a split container with four 8-pixel border panels and fixes its splitter. The
        /// left group box takes the input rows and the right one the output rows; the rows
        /// themselves are added at runtime by InitProcessDataProperties.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel4 = new Panel();
            this.panel3 = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.pdInBox = new GroupBox();
            this.pdOutBox = new GroupBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(8, 555);
            this.panel1.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(8, 0);
            this.panel2.Margin = new Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(604, 8);
            this.panel2.TabIndex = 5;
            // 
            // panel4
            // 
            this.panel4.Dock = DockStyle.Right;
            this.panel4.Location = new Point(604, 8);
            this.panel4.Margin = new Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(8, 547);
            this.panel4.TabIndex = 8;
            // 
            // panel3
            // 
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(8, 547);
            this.panel3.Margin = new Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(596, 8);
            this.panel3.TabIndex = 9;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.ImeMode = ImeMode.NoControl;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(8, 8);
            this.splitContainer1.Margin = new Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.pdInBox);
            this.splitContainer1.Panel2.Controls.Add(this.pdOutBox);
            this.splitContainer1.Size = new Size(596, 539);
            this.splitContainer1.SplitterDistance = 262;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 10;
            // 
            // pdInBox
            // 
            this.pdInBox.AutoSize = true;
            this.pdInBox.Dock = DockStyle.Fill;
            this.pdInBox.Location = new Point(0, 0);
            this.pdInBox.MinimumSize = new Size(50, 50);
            this.pdInBox.Name = "pdInBox";
            this.pdInBox.Padding = new Padding(6);
            this.pdInBox.Size = new Size(262, 539);
            this.pdInBox.TabIndex = 1;
            this.pdInBox.TabStop = false;
            this.pdInBox.Text = "BACnet -> SPS/IO";
            // 
            // pdOutBox
            // 
            this.pdOutBox.AutoSize = true;
            this.pdOutBox.Dock = DockStyle.Fill;
            this.pdOutBox.Location = new Point(0, 0);
            this.pdOutBox.MinimumSize = new Size(50, 50);
            this.pdOutBox.Name = "pdOutBox";
            this.pdOutBox.Padding = new Padding(6);
            this.pdOutBox.RightToLeft = RightToLeft.No;
            this.pdOutBox.Size = new Size(331, 539);
            this.pdOutBox.TabIndex = 2;
            this.pdOutBox.TabStop = false;
            this.pdOutBox.Text = "SPS/IO -> BACnet";
            // 
            // ProcessDataServerCfg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ProcessDataServerCfg";
            this.Size = new Size(612, 555);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

	}
}
