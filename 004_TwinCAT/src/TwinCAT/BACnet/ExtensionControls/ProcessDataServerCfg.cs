/*
 * Builds the "Cyclic Data" property page, where a user picks which BACnet object properties are
 * exchanged as cyclic process data, and keeps the tree item's XML in step with those picks. Init2
 * loads the item's XML, reads the object type and builds one checkbox row per supported property
 * in the input and output group boxes; commandable output properties also get a drop-down list of
 * sixteen priorities. Each click produces the item's XML afresh, adds or removes a symbol in the
 * Inputs or Outputs area together with a binary entry in a hex-encoded parameter, and writes the
 * whole document back with XmlHelper.ConsumeAll. Removals then produce the XML again and rewrite
 * the stored bit offsets of the remaining entries from the new symbol layout. The public static
 * Add/Remove/Get helpers take an explicit remote flag and use the Client parameters for remote
 * objects, while the page's own handlers always pass false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using Microsoft.Win32;

namespace TwinCAT.BACnet.ExtensionControls
{


    /// <summary>
    /// Process data configuration - allows activation of 
    /// BACnet process data used by the governing programs on the PLC
    /// side.
    /// 
    /// e.g.: 
    /// TcIoBACnetPdInCfg: ClientPDInCfg[1]
    ///     ClientPDInCfg[0]: 
    ///         propId: BACnetPropertyIdentifier = 85 // present value
    /// 
    /// this configures the object into accepting the present value
    /// via a process data channel of BACnet.
    /// 
    /// For writing process data via BACNet, the priority is required for writing
    /// outgoing process data writing channels:
    /// TcIoBACnetPdOutCfg: ClientPDOutCfg[1]
    ///     ClientPDOutCfg[0]: 
    ///         propId: BACnetPropertyIdentifier = 85 // present value
    ///         priority = 0 // priority array, to write --> uint8_t[16] - must be  uint8_t[0] <= priority <= uint8_t[15]
    /// 
    /// this configures the object to write the present value to priority 1 if
    /// a write command is encountered.
    /// 
    /// </summary>
    [ProgId("ProcessDataServerCfg.ExtensionPP")]
    [Guid("F4C629F3-26FB-428a-A806-E7BCACC08D48")]
    [ComVisible(true)]
    public partial class ProcessDataServerCfg : UserControl, ITcSmExtensionPP3
    {
        public ProcessDataServerCfg()
        {
            // The designer layout must exist before Init2 adds rows at run time to pdInBox and
            // pdOutBox.
            InitializeComponent();
        }

        /// <summary>
        /// Releases the COM reference to the tree item stored by Init2; the check skips the release
        /// when Init2 never stored an item or the item is not a COM object.
        /// </summary>
        ~ProcessDataServerCfg()
        {
            if (ipItem != null && Marshal.IsComObject(ipItem))
            {
                Marshal.ReleaseComObject(ipItem);
            }            
        }

        /// <summary>
        /// Fixed title for the page, the same for every tree item.
        /// </summary>
        public string Caption
        {
            get { return "Cyclic Data"; }
        }

        /// <summary>
        /// Does no work; Init2 calls it and then does all of the setup itself.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan,
            ITcSmTreeItem ipItem,
            ITcSmExtension ipExtension)
        {

        }

        /// <summary>
        /// Tree item given to Init2. Every handler produces its XML through it and writes changes
        /// back through XmlHelper.ConsumeAll, so the handlers need Init2 to have run first; only
        /// ProduceXml and ConsumeXml test it for null.
        /// </summary>
        ITcSmTreeItem ipItem;

        /// <summary>
        /// Object type read from the item's XML in Init2. It selects which properties are offered
        /// and which TMC type each symbol gets, so it has to be set before
        /// InitProcessDataProperties runs.
        /// </summary>
        ushort objType;

        public void Init2(ITcSysManager2 ipSysMan,
            ITcSmTreeItem ipItem,
            ITcSmExtension ipExtension,
            bool bConfigIdActual,
            bool bSuperUser,
            int languageId)
        {
            // Stored first because InitProcessDataProperties below produces its own XML through
            // this item.
            this.ipItem = ipItem;
            Init(ipSysMan, ipItem, ipExtension);
        
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            // The revision is set from this document before the object type is read, and both
            // happen before the rows are built.
            BACnetDescription.SetCurrentRevision(doc);
            objType = XmlHelper.ReadObjectType(doc);

            InitProcessDataProperties();
        }

        /// <summary>
        /// One CheckBox and its host Panel per input property, both tagged with the property id;
        /// the duplicate check and the tag lookups cast every Tag to BACnetPropertyIdentifier, so
        /// nothing without such a tag may be stored here.
        /// </summary>
        List<Control> m_inControls = new List<Control>();
        /// <summary>
        /// Per output property the CheckBox and its host panel, plus the priority drop-down for
        /// commandable properties, all tagged with the same property id.
        /// </summary>
        List<Control> m_outControls = new List<Control>();

        /// <summary>
        /// find if a certain property of a data area is active
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public static bool isPropProcessDataActive(
            XmlDocument doc,
            string propName,
            string dataArea)
        {
            // A result of UInt32.MaxValue is read as "no symbol of that name in the area"; any
            // other value, including 0, means the property is mapped.
            uint bitOffset = XmlHelper.GetSymbolBitOffs(doc, dataArea, propName);

            if (bitOffset != UInt32.MaxValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// find if a certain property of the input data area is active
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public static bool isPropProcessInputDataActive(
            XmlDocument doc,
            string propName,
            bool bIsRemoteObj)
        {
            // Enum.Parse ignores case here and throws ArgumentException when propName is not a
            // BACnetPropertyIdentifier member.
            BACnetPropertyIdentifier specProp = 
                (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true);

            // special case, present value is represented in the remote mapping by present value symbol
            if (bIsRemoteObj && PropertyDescriptions.IsSpecialPresentValue((uint)specProp))
            {
                // For a remote object the special present value forms all share the one
                // "PresentValue" input symbol.
                return isPropProcessDataActive(doc,
                                               "PresentValue",
                                               "Inputs");
            }

            // The round trip rewrites the name in the enum member's own spelling, e.g.
            // "presentvalue" becomes "PresentValue", before the symbol lookup.
            propName = Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true).ToString();

            return isPropProcessDataActive(doc, 
                                            propName, 
                                            "Inputs");
        }

        /// <summary>
        /// find if a certain property of the output data area is active
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public static bool isPropProcessOutputDataActive(
            XmlDocument doc,
            string propName,
            bool bIsRemoteObj)
        {
            // Parsed the same way as for inputs, with the same exception for unknown names.
            BACnetPropertyIdentifier specProp =
                (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true);
            
            // special case, present value with priority or special present value (relinquish default) is represented in the 
            // remote mapping by present value symbol
            if (bIsRemoteObj)
            {
                // For a remote object every priority form and the special present value share the
                // single "PresentValue" output symbol, so asking about any of them returns true as
                // soon as that symbol exists in Outputs.
                if (PropertyDescriptions.IsPresentValuePriority((uint)specProp) ||
                    PropertyDescriptions.IsSpecialPresentValue((uint)specProp))
                {
                    return isPropProcessDataActive(doc,
                                                   "PresentValue",
                                                   "Outputs");
                }
            }

            propName = Enum.Parse(typeof(BACnetPropertyIdentifier), propName, true).ToString();

            // special case, present value is represented in the remote mapping by present value symbol
            if (specProp == BACnetPropertyIdentifier.PresentValue)
            {
                // A local commandable present value is added as the PresentValue_Priority16 symbol
                // (see AddOutputSymbol), so that symbol's presence also counts as active.
                if (isPropProcessDataActive(doc,
                                               "PresentValue_Priority16",
                                               "Outputs"))
                {
                    return true;
                }
            }

            return isPropProcessDataActive(doc, 
                                            propName, 
                                            "Outputs");
        }

        /// <summary>
        /// Linear scan returning every input control with this tag, normally the checkbox and its
        /// panel.
        /// </summary>
        List<Control> getInControlsByTag(BACnetPropertyIdentifier Tag)
        {
            List<Control> found = new List<Control>();

            foreach (Control box in m_inControls)
            {
                if ((BACnetPropertyIdentifier)box.Tag == Tag)
                {
                    found.Add(box);
                }
            }

            return found;
        }

        /// <summary>
        /// Same scan over the output controls, which for a commandable property also returns the
        /// priority drop-down.
        /// </summary>
        List<Control> getOutControlsByTag(BACnetPropertyIdentifier Tag)
        {
            List<Control> found = new List<Control>();

            foreach (Control box in m_outControls)
            {
                if ((BACnetPropertyIdentifier)box.Tag == Tag)
                {
                    found.Add(box);
                }
            }

            return found;
        }

        public void UpdateActiveOptionalProperties(XmlDocument doc)
        {
            // Properties the object supports online according to the given document; rows for any
            // other property are disabled and hidden below.
            List<BACnetPropertyIdentifier> activeProps = new List<BACnetPropertyIdentifier>(
                PropertyDescriptions.GetSupportedActiveOnlineProps(
                    doc,
                    (BACnetObjectType)objType,
                    true));

            foreach (Control box in m_inControls)
            {
                BACnetPropertyIdentifier propId = (BACnetPropertyIdentifier)box.Tag;

                // Only the checkboxes drive the decision; panels and drop-downs change only as
                // members of the checkbox's tag group.
                if (box is CheckBox)
                {
                    // check if there exists an elementary service which supports reading
                    if (activeProps.Contains(propId))
                    {
                        box.Enabled = true;
                        
                        // The group contains the checkbox itself and its panel, so both become
                        // visible again.
                        foreach (Control elem in getInControlsByTag(propId))
                        {
                            elem.Visible = true;
                        }
                    }
                    else
                    {
                        ((CheckBox)box).Checked = false;
                        // The uncheck just above is a change made in code; it raises no Click
                        // event, and the handlers are wired to Click, so the item's symbols and
                        // config bytes are left as they were.
                        box.Enabled = false;
                        
                        // Hides the whole group, the checkbox together with its panel.
                        foreach (Control elem in getInControlsByTag(propId))
                        {
                            elem.Visible = false;
                        }
                    }
                }
            }
 
            foreach (Control box in m_outControls)
            {
                BACnetPropertyIdentifier propId = (BACnetPropertyIdentifier)box.Tag;

                if (box is CheckBox)
                {
                    // check if there exists an elementary service which supports reading
                    if (activeProps.Contains(propId))
                    {
                        // For a commandable property this also enables the checkbox that
                        // InitProcessDataProperties created disabled.
                        box.Enabled = true;

                        foreach (Control elem in getOutControlsByTag(propId))
                        {
                            elem.Visible = true;
                        }
                    }
                    else
                    {
                        ((CheckBox)box).Checked = false;
                        box.Enabled = false;

                        // Hides the checkbox, its panel and, for commandable properties, the
                        // priority drop-down.
                        foreach (Control elem in getOutControlsByTag(propId))
                        {
                            elem.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds rows only for properties that have none yet, so calling it again on each
        /// activation adds newly supported properties without duplicating rows; rows of properties
        /// that are no longer supported stay and are hidden by UpdateActiveOptionalProperties.
        /// </summary>
        public void InitProcessDataProperties()
        {
            // Uses its own freshly produced document rather than the doc field, so the initial
            // check states follow the item as it is now.
            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            //perform a lot of resizing/enabling/disabling... only at the end of the info change do the relayout stuff
            this.SuspendLayout();

            //
            // *** start layouting the process data box in
            //
            List<PropEntryDesc> inDesc = new List<PropEntryDesc>();
            List<PropEntryDesc> outDesc = new List<PropEntryDesc>();
            // A property can go into both lists when its description marks it as both input and
            // output data; ids without a description are skipped.
            foreach (BACnetPropertyIdentifier prop in
                     PropertyDescriptions.GetSupportedActiveOnlineProps(doc, (BACnetObjectType)objType, true))
            {
                UInt32 propId = (UInt32)prop;

                if (PropertyDescriptions.PropDescExists(propId))
                {
                    //get the description of that property
                    PropEntryDesc desc = PropertyDescriptions.GetPropDesc(propId);

                    if (desc.isProcessInData(objType, false))
                    {
                        // Inserting at the front reverses the enumeration order; with every row
                        // docked to the top this reversal decides the order the rows appear in.
                        inDesc.Insert(0, desc);
                    }
                    if (desc.isProcessOutData(objType, false))
                    {
                        outDesc.Insert(0, desc);
                    }
                }
            }

            foreach (PropEntryDesc desc in inDesc)
            {
                // Any stored control with this tag means the row was built on an earlier call.
                bool bExists = false;
                foreach (Control elem in m_inControls)
                {
                    {
                        if ((BACnetPropertyIdentifier)elem.Tag ==
                            desc.propType)
                        {
                            bExists = true;
                            break;
                        }
                    }
                }

                if (!bExists)
                {
                    Panel onePropCfg = new Panel();

                    onePropCfg.AutoSize = true;
                    onePropCfg.Dock = DockStyle.Top;
                    onePropCfg.Padding = new Padding(10,0,0,0);

                    CheckBox cBox = new CheckBox();

                    cBox.AutoSize = true;
                    cBox.Dock = DockStyle.Fill;
                    cBox.Tag = desc.propType;
                    cBox.Text = desc.propName;

                    // The initial state is checked only when a symbol with the property's name
                    // already exists in Inputs.
                    if (isPropProcessDataActive(doc, desc.propName, "Inputs"))
                    {
                        cBox.CheckState = CheckState.Checked;
                    }

                    // Wired to Click rather than CheckedChanged, so check states set in code never
                    // write to the item.
                    cBox.Click += new System.EventHandler(this.cBox_CheckStateChangedIn);

                    onePropCfg.Controls.Add(cBox);
                    onePropCfg.Tag = desc.propType;
                    this.pdInBox.Controls.Add(onePropCfg);
                    this.pdInBox.Update();

                    //store the controls
                    m_inControls.Add(cBox);
                    // Checkbox and panel are stored together so UpdateActiveOptionalProperties can
                    // enable and show or hide them as a group.
                    m_inControls.Add(onePropCfg);
                }
            }

            foreach (PropEntryDesc desc in outDesc)
            {
                bool bExists = false;
                foreach (Control elem in m_outControls)
                {
                    {
                        if ((BACnetPropertyIdentifier)elem.Tag ==
                            desc.propType)
                        {
                            bExists = true;
                            break;
                        }
                    }
                }

                if (!bExists)
                {
                    Panel onePropCfg = null;
                    CheckBox cBox = new CheckBox();

                    cBox.AutoSize = true;
                    cBox.Dock = DockStyle.Left;
                    cBox.Text = desc.propName;
                    cBox.Tag = desc.propType;
                    cBox.Padding = new Padding(0);
                    cBox.Margin = new Padding(0);

                    // A commandable property gets a two-column table: the checkbox in column 0 and
                    // the priority drop-down in column 1.
                    if (desc.isCommandable(objType))
                    {
                        TableLayoutPanel p = new TableLayoutPanel();
                        onePropCfg = p;
                        p.ColumnCount = 2;
                        p.RowCount = 1;
                        p.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                        p.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                        p.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

                        p.Dock = DockStyle.Top;
                        p.AutoSize = true;

                        TwinCAT.BACnet.Controls.DropDownCheckedListBox priorityList = new TwinCAT.BACnet.Controls.DropDownCheckedListBox();
                        priorityList.Text = string.Empty;

                        bool bOneIsActive = false;
                        // Items "Priority 1" to "Priority 16" land at indexes 0 to 15; item i is
                        // checked when an Outputs symbol named propName + "_Priority" + i exists,
                        // e.g. i = 16 looks for the name ending in "_Priority16".
                        for (int i = 1; i <= 16; i++)
                        {
                            priorityList.checkedListBox1.Items.Add("Priority " + i.ToString());

                            if (isPropProcessDataActive(doc, desc.propName + "_Priority" + i.ToString(), "Outputs"))
                            {
                                priorityList.checkedListBox1.SetItemCheckState(i - 1, CheckState.Checked);

                                bOneIsActive = true;
                            }

                            // Lets checkedListBox1_Click reach the row checkbox; it is set on
                            // every pass with the same value.
                            priorityList.checkedListBox1.Tag = cBox;
                            
                        }

                        // Refreshes the drop-down's text after the initial checks are applied.
                        priorityList.UpdateDropDownText();

                        priorityList.Size = new System.Drawing.Size(150, 21);

                        priorityList.Dock = DockStyle.Fill;
                        priorityList.AutoSize = true;
                        priorityList.checkedListBox1.CheckOnClick = true;
                        // Together with Show below, this hosts the drop-down as a child inside the
                        // table cell instead of as a separate window.
                        priorityList.TopLevel = false;

                        // With CheckOnClick the item toggles on the same click; the handler works
                        // from SelectedItem, not from the check state.
                        priorityList.checkedListBox1.Click += new System.EventHandler(this.checkedListBox1_Click);
                        priorityList.Tag = desc.propType;

                        p.Controls.Add(priorityList, 1, 0);

                        //don't dispose this box when removing the outputs of that property
                        m_outControls.Add(priorityList);
                        
                        priorityList.Show();

                        // Checked when any priority symbol already exists; it starts disabled, so
                        // until UpdateActiveOptionalProperties enables it the priorities are
                        // chosen only through the list.
                        cBox.CheckState = bOneIsActive ? CheckState.Checked : CheckState.Unchecked;
                        cBox.Enabled = false;
                        cBox.Click += new System.EventHandler(this.cBox_CheckStateChangedCommandableOut);

                        p.Controls.Add(cBox, 0, 0);
                    }
                    else
                    {
                        // A non-commandable property gets a plain panel of fixed 21-pixel height
                        // holding just the checkbox.
                        onePropCfg = new Panel();
                        onePropCfg.Dock = DockStyle.Top;
                        onePropCfg.Size = new System.Drawing.Size(800, 21);
                        onePropCfg.AutoSize = false;

                        // The initial state is checked only when a symbol with the property's name
                        // already exists in Outputs.
                        if (isPropProcessDataActive(doc, desc.propName, "Outputs"))
                        {
                            cBox.CheckState = CheckState.Checked;
                        }

                        cBox.Click += new System.EventHandler(this.cBox_CheckStateChangedOut);

                        onePropCfg.Controls.Add(cBox);
                    }

                    // The host, table or panel, carries the same tag so it is found with the rest
                    // of the row.
                    onePropCfg.Tag = desc.propType;
                    onePropCfg.Margin = new Padding(0);
                    onePropCfg.Padding = new Padding(10, 0, 0, 0);

                    this.pdOutBox.Controls.Add(onePropCfg);

                    //store the controls
                    m_outControls.Add(cBox);
                    // Stored with the checkbox; for commandable rows the drop-down was already
                    // stored above.
                    m_outControls.Add(onePropCfg);
                }
            }
            // A single layout pass after all rows have been added.
            this.ResumeLayout();
        }

        /// <summary>
        /// Toggles one priority of property 85 (present value per the class summary). Whether it
        /// adds or removes depends on whether the priority symbol already exists in the item's XML,
        /// not on the item's new check state. Example: clicking "Priority 3" gives priority 3 and
        /// the symbol name oldName + "_Priority3".
        /// </summary>
        void checkedListBox1_Click(object sender, EventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            CheckedListBox l = (CheckedListBox)sender;
            string itemString = (string)l.SelectedItem;
            // No selected item, e.g. a click on the empty area of the list, changes nothing.
            if (itemString == null)
            {
                return;
            }
            // Strips the "Priority " prefix and parses the rest; text in any other form makes
            // UInt16.Parse throw.
            UInt16 priority = UInt16.Parse(itemString.Replace("Priority ", ""));
                
            // get a copy of the descriptor
            uint propIndex = 85;
            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(propIndex);

            String oldName = propDescTmp.propName;
            // The descriptor's name is extended only while this handler runs and is set back to
            // oldName at the end of each branch.
            propDescTmp.propName = oldName + "_Priority" + priority.ToString();

            // The symbol is added first because the bit offset just below is looked up by that
            // symbol's name.
            if (!isPropProcessDataActive(doc, propDescTmp.propName, "Outputs"))
            {
                // tmc definition also available...
                XmlHelper.AddSymbol(doc, "Outputs", propDescTmp.propName, propDescTmp.GetProcessDataTmcType((ushort)objType));

                //get the copy of the process data cfg
                ProcessDataCfg pdCfg = new ProcessDataCfg();
                pdCfg.propId = (UInt16)propDescTmp.propType;

                // check this sub-index
                pdCfg.priority = priority;

                // bitoffs
                pdCfg.bitOffs = (UInt16)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDescTmp.propName);

                // The new entry is appended after the existing entries in the hex parameter.
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                byte[] newMem = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerialize(pdCfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", ArrayHelper.MergeArray(new byte[][] {oldBytes, newMem}));

                // Writes the whole modified document back to the item.
                XmlHelper.ConsumeAll(ipItem, doc);

                // The row checkbox is checked because at least this priority is now mapped.
                propDescTmp.propName = oldName;
                ((CheckBox)l.Tag).Checked = true;
            }
            else
            {
                // tmc definition also available...
                XmlHelper.RemoveSymbol(doc, "Outputs", propDescTmp.propName);

                // Removal keeps every entry except the one matching both id 85 and this priority.
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                ProcessDataCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawDeserializeArray(oldBytes);

                List<ProcessDataCfg> resCfg = new List<ProcessDataCfg>();
                for(int i=0;i<pdCfg.Length;i++)
                {
                    if(pdCfg[i].propId != propIndex ||
                        pdCfg[i].priority != priority)
                    {
                        resCfg.Add(pdCfg[i]);
                    }
                }

                // True while another priority of the same property is still mapped, which keeps
                // the row checkbox checked.
                bool bOtherConfig = false;
                foreach (ProcessDataCfg cfg in resCfg)
                {
                    if (cfg.propId == propIndex)
                    {
                        bOtherConfig = true;
                    }
                }

                ((CheckBox)l.Tag).Checked = bOtherConfig;

                // The remaining entries are serialized again, in their original order.
                oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerializeArray(resCfg.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", oldBytes);

                propDescTmp.propName = oldName;

                // The removal is written first and the XML produced again, so the offsets read by
                // RecalcOutputSymbolOffsets come from the item's layout after the removal; the
                // corrected blob then needs a second write.
                XmlHelper.ConsumeAll(ipItem, doc);

                xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);

                RecalcOutputSymbolOffsets(doc);

                XmlHelper.ConsumeAll(ipItem, doc);

            }
        }

        //
        // *** Process Data Input helper functions
        //

        public static String GetInputSymbolName(UInt16 prop, UInt16 objType, bool bIsRemoteObj)
        {
            // Returns null for ids without a description. For a remote object the special present
            // value maps to "PresentValue"; every other case uses the descriptor's name.
            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return null;
            }
            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(prop);            

            if (bIsRemoteObj)
            {
                string symbolName = propDescTmp.propName;
                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    symbolName = "PresentValue";
                }
                return symbolName;
            }

            return propDescTmp.propName;        
        }

        /// <summary>
        /// Adds the symbol and appends one config entry to the document, returning the symbol name,
        /// or null when the id has no description or is not input data for this object type and
        /// remote flag. The caller must write the document back to the item.
        /// </summary>
        public static String AddInputSymbol(XmlDocument doc, UInt16 prop, UInt16 objType, bool bIsRemoteObj)
        {
            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return null;
            }
            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(prop);

            if (!propDescTmp.isProcessInData(objType, bIsRemoteObj))
                return null;

            if (bIsRemoteObj)
            {
                string symbolName = propDescTmp.propName;
                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    symbolName = "PresentValue";
                }
                // The symbol is added before its offset is read, since the offset is looked up by
                // name.
                XmlHelper.AddSymbol(doc, "Inputs", symbolName, propDescTmp.GetProcessDataTmcType(objType));

                //get the copy of the process data cfg
                ClientPDInCfg pdCfg;

                // The special present value is stored under id 85, the same id the removal later
                // filters on.
                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    pdCfg = new ClientPDInCfg();
                    pdCfg.propId = 85;
                }
                else
                {
                    pdCfg = new ClientPDInCfg();
                    pdCfg.propId = (UInt16)propDescTmp.propType;
                }

                // bitoffs
                pdCfg.bitOffs = XmlHelper.GetSymbolBitOffs(doc, "Inputs", symbolName);

                // bitlen
                pdCfg.bitLen = (ushort)XmlHelper.GetBaseTypeBitSize(propDescTmp.GetProcessDataTmcType(objType));

                // flags 
                pdCfg.flags |= (ushort)BACnetServerSettings.remoteCfg.readFlags;
                // Resubscription interval and poll cycle come from the shared remote settings.
                pdCfg.timeDataCOV = BACnetServerSettings.remoteCfg.resubsInterval;
                pdCfg.timeDataPoll = BACnetServerSettings.remoteCfg.cycleTimeRead;

                // The COV increment is set only for properties of real data type.
                if (propDescTmp.DataType(objType) == BACnetDataTypes.DataTypeReal)
                {
                    pdCfg.covInc = BACnetServerSettings.remoteCfg.covInc;
                }

                // The remote entry is appended to the client input parameter.
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg");
                byte[] newMem = TwinCAT.BACnet.ExtensionHelper.Deserializer<ClientPDInCfg>.RawSerialize(pdCfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdInCfg", ArrayHelper.MergeArray(new byte[][] { oldBytes, newMem }));

                return symbolName;
            }
            else
            {
                // tmc definition also available...
                XmlHelper.AddSymbol(doc, "Inputs", propDescTmp.propName, propDescTmp.GetProcessDataTmcType(objType));

                //get the copy of the process data cfg
                ProcessDataCfg pdCfg = new ProcessDataCfg();
                // The local entry records only the id and the bit offset.
                pdCfg.propId = prop;

                // bitoffs
                pdCfg.bitOffs = (ushort)XmlHelper.GetSymbolBitOffs(doc, "Inputs", propDescTmp.propName);

                // The local entry is appended to the local input parameter.
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdInCfg");
                byte[] newMem = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerialize(pdCfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdInCfg", ArrayHelper.MergeArray(new byte[][] { oldBytes, newMem }));

                return propDescTmp.propName;
            }            
        }

        // remove symbol, based on ObjectType, PropId and Remote
        public static void RemoveInputSymbol(XmlDocument doc, UInt16 prop, bool bIsRemoteObj)
        {
            // Ids without a description leave the document unchanged.
            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return;
            }
            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(prop);
           
            if (bIsRemoteObj)
            {
                // Entries are filtered by id alone, so every entry with that id is removed; the
                // special present value uses id 85, like AddInputSymbol.
                UInt16 propIndex = prop;

                if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    propIndex = 85;
                    // tmc definition also available...
                    XmlHelper.RemoveSymbol(doc, "Inputs", "PresentValue");
                }
                else
                {
                    // tmc definition also available...
                    XmlHelper.RemoveSymbol(doc, "Inputs", propDescTmp.propName);
                }

                //cleanup the remote process list
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdInCfg");
                ClientPDInCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ClientPDInCfg>.RawDeserializeArray(oldBytes);

                List<ClientPDInCfg> resCfg = new List<ClientPDInCfg>();
                for (int i = 0; i < pdCfg.Length; i++)
                {
                    if (pdCfg[i].propId != propIndex)
                    {
                        resCfg.Add(pdCfg[i]);
                    }
                }

                oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ClientPDInCfg>.RawSerializeArray(resCfg.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdInCfg", oldBytes);
            }
            else
            {
                // tmc definition also available...
                XmlHelper.RemoveSymbol(doc, "Inputs", propDescTmp.propName);

                //cleanup the process list
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdInCfg");
                // Local removal drops every entry with this id; the offsets of the rest stay stale
                // until RecalcInputSymbolOffsets runs on XML produced after the write.
                ProcessDataCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawDeserializeArray(oldBytes);

                List<ProcessDataCfg> resCfg = new List<ProcessDataCfg>();
                for (int i = 0; i < pdCfg.Length; i++)
                {
                    if(pdCfg[i].propId != prop)
                    {
                        resCfg.Add(pdCfg[i]);
                    }
                }

                oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerializeArray(resCfg.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdInCfg", oldBytes);
            }
        }

        /// <summary>
        /// Rewrites every entry's bit offset from the current Inputs symbol named after its
        /// property, keeping count and order; it is meant to run on XML produced after a removal
        /// has been written.
        /// </summary>
        public static void RecalcInputSymbolOffsets(XmlDocument doc)
        {
            //cleanup the process list
            byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdInCfg");
            ProcessDataCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawDeserializeArray(oldBytes);

            for (int i = 0; i < pdCfg.Length; i++)
            {
                // Each stored id is looked up without an existence check, so every id in the blob
                // needs a description.
                PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(pdCfg[i].propId);

                pdCfg[i].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs(doc, "Inputs", propDescTmp.propName);
            }

            oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerializeArray(pdCfg);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdInCfg", oldBytes);

        }

        /// <summary>
        /// Click fires after the toggle, so CheckState is already the new state. Adding needs a
        /// single write; removing needs write, produce, recalculate and write again.
        /// </summary>
        private void cBox_CheckStateChangedIn(object sender, EventArgs e)
        {
            CheckBox cBox = (CheckBox)sender;
            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            // The Tag is unboxed to the enum and then converted to the 16-bit id the helpers take.
            UInt16 prop = (UInt16)(BACnetPropertyIdentifier)(cBox.Tag);

            if (cBox.CheckState == CheckState.Checked)
            {
                AddInputSymbol(doc, prop, objType, false);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
            else
            {
                RemoveInputSymbol(doc, prop, false);
                XmlHelper.ConsumeAll(ipItem, doc);

                xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);

                RecalcInputSymbolOffsets(doc);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
        }

        //
        // *** Process Data Output helper functions
        //
        public static String GetOutputSymbolName(UInt16 prop, UInt16 objType, bool bIsRemoteObj)
        {
            // Ids without a description give null.
            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return null;
            }

            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(prop);

            // special case, present value with priority will be covered in the remote process data out symbol
            if (bIsRemoteObj)
            {
                // For a remote object the priority forms and the special present value all map to
                // the shared "PresentValue" symbol.
                string symbolName = propDescTmp.propName;
                if (PropertyDescriptions.IsPresentValuePriority(prop))
                { 
                    symbolName = "PresentValue"; 
                }
                else if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    symbolName = "PresentValue";
                }
                return symbolName;
            }

            // For a local commandable present value the name of PresentValue_Priority16 is
            // returned, matching what AddOutputSymbol adds.
            if (propDescTmp.isCommandable(objType))
            {
                // present value access via BACNet, or PresentValue On/Off
                if (prop == 85)
                {
                    // map to PresentValue_Priority16 for the local device only.
                    prop = (UInt16)BACnetPropertyIdentifier.PresentValue_Priority16;
                    propDescTmp = PropertyDescriptions.GetPropDesc(prop);
                }
            }

            return propDescTmp.propName;
        }


        /// <summary>
        /// Adds the symbol and appends one config entry, returning the symbol name, or null when
        /// the id is unknown or not accepted. A priority form of a commandable property is accepted
        /// even when not marked as output data; everything else must be process output data for
        /// this object type and remote flag.
        /// </summary>
        public static String AddOutputSymbol(XmlDocument doc, UInt16 prop, UInt16 objType, bool bIsRemoteObj)
        {
            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return null;
            }
            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(prop);

            if (propDescTmp.isCommandable(objType))
            {
                if (PropertyDescriptions.IsPresentValuePriority(prop))
                {
                    // ok, present value priority can also be added if it is commandable, so pass through.
                }
                else
                {
                    if (!propDescTmp.isProcessOutData(objType, bIsRemoteObj))
                        return null;
                }
            }
            else
            {
                if (!propDescTmp.isProcessOutData(objType, bIsRemoteObj))
                    return null;
            }

            if (bIsRemoteObj) 
            {
                string symbolName = propDescTmp.propName;

                ClientPDOutCfg pdCfg = new ClientPDOutCfg();

                // A priority form is stored as id 85. The priority comes from the remote settings
                // when set above 0, otherwise from the id's distance to PresentValue_Priority1
                // plus one, e.g. PresentValue_Priority1 itself gives 1.
                if (PropertyDescriptions.IsPresentValuePriority(prop))
                {
                    pdCfg.propId = 85;
                    if (BACnetServerSettings.remoteCfg.priority > 0)
                    {
                        pdCfg.priority = BACnetServerSettings.remoteCfg.priority;
                    }
                    else
                    {
                        pdCfg.priority = prop - (uint)BACnetPropertyIdentifier.PresentValue_Priority1 + 1;
                    }

                    symbolName = "PresentValue";

                    // tmc definition also available...
                    XmlHelper.AddSymbol(doc, "Outputs", symbolName, propDescTmp.GetProcessDataTmcType(objType));
                }
                else if (PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    // The special present value is also stored as id 85; its priority stays at the
                    // new entry's default unless the remote settings give one above 0.
                    pdCfg.propId = 85;
                    if (BACnetServerSettings.remoteCfg.priority > 0)
                    {
                        pdCfg.priority = BACnetServerSettings.remoteCfg.priority;
                    }

                    symbolName = "PresentValue";

                    // tmc definition also available...
                    XmlHelper.AddSymbol(doc, "Outputs", symbolName, propDescTmp.GetProcessDataTmcType(objType));
                }
                else
                {
                    pdCfg.propId = (UInt16)propDescTmp.propType;
                    // Any other property always takes the configured remote priority, even 0.
                    pdCfg.priority = BACnetServerSettings.remoteCfg.priority;

                    // tmc definition also available...
                    XmlHelper.AddSymbol(doc, "Outputs", propDescTmp.propName, propDescTmp.GetProcessDataTmcType(objType));
                }


                // bitoffs
                pdCfg.bitOffs = XmlHelper.GetSymbolBitOffs(doc, "Outputs", symbolName);

                // bitlen
                pdCfg.bitLen = (ushort)XmlHelper.GetBaseTypeBitSize(propDescTmp.GetProcessDataTmcType(objType));

                // flags 
                pdCfg.flags |= (ushort)BACnetServerSettings.remoteCfg.writeFlags;
                // Write cycle time from the shared remote settings.
                pdCfg.cycleTime = BACnetServerSettings.remoteCfg.cycleTimeWrite;

                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
                byte[] newMem = TwinCAT.BACnet.ExtensionHelper.Deserializer<ClientPDOutCfg>.RawSerialize(pdCfg);
                // The remote entry is appended to the client output parameter.
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", ArrayHelper.MergeArray(new byte[][] { oldBytes, newMem }));


                return symbolName;
            }
            else
            {
                // present value access via BACNet, or PresentValue On/Off
                if (prop == 85)
                {
                    // A local commandable present value is remapped to PresentValue_Priority16
                    // before the symbol is added, so the symbol carries that variant's name.
                    if (propDescTmp.isCommandable(objType))
                    {
                        // map to PresentValue_Priority16 for the local device only.
                        prop = (UInt16)BACnetPropertyIdentifier.PresentValue_Priority16;
                        propDescTmp = PropertyDescriptions.GetPropDesc(prop);
                    }
                }
                
                // tmc definition also available...
                XmlHelper.AddSymbol(doc, "Outputs", propDescTmp.propName, propDescTmp.GetProcessDataTmcType(objType));

                //get the copy of the process data cfg
                ProcessDataCfg pdCfg = new ProcessDataCfg();

                // A priority form is stored as id 85 with a priority equal to its distance from
                // PresentValue_Priority1 plus one; other ids are stored as they are with priority
                // left at its default.
                if (PropertyDescriptions.IsPresentValuePriority(prop))
                {
                    pdCfg.propId = 85;
                    pdCfg.priority = (UInt16)(prop - (UInt32)BACnetPropertyIdentifier.PresentValue_Priority1 + 1);
                }
                else
                {
                    pdCfg.propId = prop;
                }

                // bitoffs
                pdCfg.bitOffs = (ushort)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDescTmp.propName);

                // The local entry is appended to the local output parameter.
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                byte[] newMem = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerialize(pdCfg);
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", ArrayHelper.MergeArray(new byte[][] { oldBytes, newMem }));

                return propDescTmp.propName;
            }
        }

        // remove symbol, based on ObjectType, PropId and Remote
        public static void RemoveOutputSymbol(XmlDocument doc, UInt16 prop, bool bIsRemoteObj)
        {
            // Ids without a description leave the document unchanged.
            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return;
            }

            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(prop);
            
            if (bIsRemoteObj)
            {
                BACnetPropertyIdentifier propIdType = propDescTmp.propType;
                string propIdName = propDescTmp.propName;

                // Priority forms and the special present value share the "PresentValue" symbol and
                // id, so removing any one of them removes that symbol and every client entry for
                // present value.
                if(PropertyDescriptions.IsPresentValuePriority(prop) || PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    propIdType = BACnetPropertyIdentifier.PresentValue;
                    propIdName = "PresentValue";
                }

                // tmc definition also available...
                XmlHelper.RemoveSymbol(doc, "Outputs", propIdName);

                //cleanup the remote process list
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
                ClientPDOutCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ClientPDOutCfg>.RawDeserializeArray(oldBytes);

                List<ClientPDOutCfg> resCfg = new List<ClientPDOutCfg>();
                for (int i = 0; i < pdCfg.Length; i++)
                {
                    if (pdCfg[i].propId != (UInt16)propIdType)
                    {
                        resCfg.Add(pdCfg[i]);
                    }
                }

                oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ClientPDOutCfg>.RawSerializeArray(resCfg.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", oldBytes);
            }
            else
            {
                // tmc definition also available...
                XmlHelper.RemoveSymbol(doc, "Outputs", propDescTmp.propName);

                //cleanup the process list
                byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
                ProcessDataCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawDeserializeArray(oldBytes);

                List<ProcessDataCfg> resCfg = new List<ProcessDataCfg>();

                // Priority and special ids collapse to 85 here, so every present value entry, of
                // any priority, is filtered out, while the symbol removed above is the one named
                // for the given id.
                if (PropertyDescriptions.IsPresentValuePriority(prop) || 
                    PropertyDescriptions.IsSpecialPresentValue(prop))
                {
                    prop = 85;
                }

                for (int i = 0; i < pdCfg.Length; i++)
                {
                    if (pdCfg[i].propId != prop)
                    {
                        resCfg.Add(pdCfg[i]);
                    }
                }

                oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerializeArray(resCfg.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", oldBytes);
            }
        }

        /// <summary>
        /// Rewrites each entry's bit offset from the Outputs symbol naming it: priority 0 uses the
        /// plain property name and any other priority n appends "_Priority" + n, e.g. 16 gives a
        /// name ending in "_Priority16", the same scheme checkedListBox1_Click uses.
        /// </summary>
        public static void RecalcOutputSymbolOffsets(XmlDocument doc)
        {
            byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
            ProcessDataCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawDeserializeArray(oldBytes);

            for(int i=0;i<pdCfg.Length;i++)
            {
                PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(pdCfg[i].propId);

                //!!! this is the "path" the symbol is referenced by the TwinCAT System Manager, branchstyle path
                if (pdCfg[i].priority == 0)
                {
                    pdCfg[i].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDescTmp.propName);
                }
                else
                {
                    pdCfg[i].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs(doc, "Outputs", propDescTmp.propName + "_Priority" + pdCfg[i].priority.ToString());
                }
            }

            oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerializeArray(pdCfg);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", oldBytes);
        }

        /// <summary>
        /// Removes every id 85 entry from the local output parameter together with the matching
        /// priority symbol, then writes back, produces the XML again and recalculates the remaining
        /// offsets before a second write.
        /// </summary>
        void clearCommandableOut(TwinCAT.BACnet.Controls.DropDownCheckedListBox dropDownCheckListBox)
        {
            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            // get a copy of the descriptor
            uint propIndex = 85;
            PropEntryDesc propDescTmp = PropertyDescriptions.GetPropDesc(propIndex);

            String oldName = propDescTmp.propName;

            byte[] oldBytes = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPdOutCfg");
            ProcessDataCfg[] pdCfg = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawDeserializeArray(oldBytes);

            List<ProcessDataCfg> resCfg = new List<ProcessDataCfg>();
            for (int i = 0; i < pdCfg.Length; i++)
            {
                if (pdCfg[i].propId != propIndex)
                {
                    resCfg.Add(pdCfg[i]);
                }
                else
                {
                    // remove this element
                    propDescTmp.propName = oldName + "_Priority" + pdCfg[i].priority.ToString();

                    // tmc definition also available...
                    XmlHelper.RemoveSymbol(doc, "Outputs", propDescTmp.propName);
                }
            }

            oldBytes = TwinCAT.BACnet.ExtensionHelper.Deserializer<ProcessDataCfg>.RawSerializeArray(resCfg.ToArray());
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPdOutCfg", oldBytes);

            propDescTmp.propName = oldName;
            
            XmlHelper.ConsumeAll(ipItem, doc);

            xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            RecalcOutputSymbolOffsets(doc);

            XmlHelper.ConsumeAll(ipItem, doc);
        }

        /// <summary>
        /// Returns the first stored drop-down carrying this property id, or null when the
        /// property's row has none, i.e. when it was not built as commandable.
        /// </summary>
        private TwinCAT.BACnet.Controls.DropDownCheckedListBox GetPriorityCheckedListBox(UInt16 prop)
        {            
            UInt16 checkProp;
            
            //find the config of the presentValue check box
            foreach (Control elem in m_outControls)
            {
                checkProp = (UInt16)(BACnetPropertyIdentifier)elem.Tag;

                if (checkProp == prop)
                {
                    if (elem is TwinCAT.BACnet.Controls.DropDownCheckedListBox)
                    {
                        TwinCAT.BACnet.Controls.DropDownCheckedListBox dropDownlist = (TwinCAT.BACnet.Controls.DropDownCheckedListBox)elem;
                        return dropDownlist;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Drives the priority list from the row checkbox; it relies on GetPriorityCheckedListBox
        /// finding a drop-down, which exists only for rows built as commandable.
        /// </summary>
        private void cBox_CheckStateChangedCommandableOut(object sender, EventArgs e)
        {
            CheckBox cBox = (CheckBox)sender;

            UInt16 prop = (UInt16)(BACnetPropertyIdentifier)(cBox.Tag);
            TwinCAT.BACnet.Controls.DropDownCheckedListBox releaseCheckBoxes = GetPriorityCheckedListBox(prop);

            if (cBox.CheckState == CheckState.Checked)
	        {
                // set the lowest priority and emulate
                // a checkListbox1_Click callback
                releaseCheckBoxes.checkedListBox1.SetItemCheckState(15, CheckState.Checked);
                // Index 15 is "Priority 16"; selecting it makes SelectedItem that text, so the
                // handler call below maps priority 16, or removes it if that symbol already
                // exists.
                releaseCheckBoxes.checkedListBox1.SelectedIndex = 15;
                                
                checkedListBox1_Click(releaseCheckBoxes.checkedListBox1, e);
            }
            else
            {
                // release all present value priority options
                for (int i = 0; i < releaseCheckBoxes.checkedListBox1.Items.Count; i++)
                {
                    // Clears every priority in the list before clearCommandableOut removes all
                    // present value priority entries and symbols from the item.
                    releaseCheckBoxes.checkedListBox1.SetItemCheckState(i, CheckState.Unchecked);
                }
                releaseCheckBoxes.UpdateDropDownText();

                clearCommandableOut(releaseCheckBoxes);
            }
        }

        /// <summary>
        /// Same add and remove sequence as the input handler, but against Outputs and the local
        /// output parameter.
        /// </summary>
        private void cBox_CheckStateChangedOut(object sender, EventArgs e)
        {
            CheckBox cBox = (CheckBox)sender;
            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            UInt16 prop = (UInt16)(BACnetPropertyIdentifier)(cBox.Tag);

            if (cBox.CheckState == CheckState.Checked)
            {
                AddOutputSymbol(doc, prop, objType, false);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
            else
            {               
                RemoveOutputSymbol(doc, prop, false);
                XmlHelper.ConsumeAll(ipItem, doc);

                xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);

                RecalcOutputSymbolOffsets(doc);
                XmlHelper.ConsumeAll(ipItem, doc);
            }
        }

        void checkEnable_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reloads the doc field from the item and refreshes which rows are enabled and shown; does
        /// nothing before Init2 has stored an item.
        /// </summary>
        public void ProduceXml()
        {
            if (ipItem != null)
            {
                string xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);
                UpdateActiveOptionalProperties(doc);
            }
        }

        /// <summary>
        /// Only reloads the doc field from the item; nothing is written back here.
        /// </summary>
        public void ConsumeXml()
        {
            if (ipItem != null)
            {
                string xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);
            }
        }

        /// <summary>
        /// Shared by Init2, ProduceXml and ConsumeXml; the click handlers each work on their own
        /// freshly produced document.
        /// </summary>
        XmlDocument doc = new XmlDocument();
        
        public void SetActivate(bool newActivateState)
        {
            System.Diagnostics.Trace.WriteLine("set active " + newActivateState.ToString());
            // On activation the state is refreshed first and then rows for newly supported
            // properties are added; deactivation is only traced.
            if (newActivateState)
            {
                //info by System Manger - reproduce the xml doc
                ProduceXml();
                InitProcessDataProperties();
            }
        }

        public void UpdateData(bool bSaveAndValidate)
        {
            System.Diagnostics.Trace.WriteLine("UpdateData " + bSaveAndValidate.ToString());
            // Only a false argument reloads and refreshes the page; true does nothing beyond the
            // trace.
            if (!bSaveAndValidate)
            {
                //info by System Manger - reproduce the xml doc
                ProduceXml();
            }
        }

        #region Comhandling

        private void ExtensionPP_Load(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Runs at COM registration with a key of the form HKEY_CLASSES_ROOT\CLSID\{guid}; it adds
        /// a Control subkey and a CodeBase value under InprocServer32 pointing at this assembly.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            // Registry.ClassesRoot already stands for the root, so the prefix has to go before the
            // relative path is opened.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }


        /// <summary>
        /// Runs at COM unregistration with the same key form as RegisterClass and removes the
        /// Control subkey, tolerating its absence.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            // Same prefix removal as in RegisterClass, so the path is relative to
            // Registry.ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            k.Close();
        }


        #endregion
    }
}
