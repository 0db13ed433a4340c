/*
 * Edits, inside a Windows Forms user control, how one BACnet property of a tree item is read into
 * process data inputs. It controls whether the property has an input symbol, whether it is updated
 * by COV or by polling, and the poll cycle, resubscription interval and COV increment. Every edit
 * reads the item's whole XML with ProduceXml, changes it and writes it back with
 * XmlHelper.ConsumeAll, so the control keeps no copy of the configuration beyond its own check
 * boxes and text boxes. The configuration lives in the TcIoBACnetClientPdInCfg parameter as a
 * packed array of ClientPDInCfg records matched by property id, with Present Value variants folded
 * onto the single Present Value id. The constructor fills the controls from that array, and the
 * handlers write them back through ConsumeXml and UpdateData; turning the property on or off adds
 * or removes both the record and its Inputs symbol and then realigns the stored bit offsets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using TCatSysManagerLib;

using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.ExtensionControls
{

    public class ProcessDataRead : System.Windows.Forms.UserControl
    {
    
        /// <summary>
        /// Describes the property this control edits: its propType selects the config record and
        /// its propName the Inputs symbol.
        /// </summary>
        PropEntryDesc eDesc;
        /// <summary>
        /// Tree item whose XML every edit reads and rewrites; while it is null ConsumeXml does
        /// nothing.
        /// </summary>
        ITcSmTreeItem ipItem;        
        /// <summary>
        /// Object type read once in the constructor; it picks the property's data type and the TMC
        /// type of its input symbol.
        /// </summary>
        ushort objType;
        /// <summary>
        /// Set while this control writes XML to the item. Setting a text box from code raises
        /// TextChanged, which calls ConsumeXml again; the flag makes that nested call return at
        /// once instead of starting a second round trip.
        /// </summary>
        public bool inConsumeXml;

        /////////////////////////////////////////////////////////////////////////        
        public void ConsumeXml()
        {
            // Pulls the current XML from the item, copies the control values into it through
            // UpdateData, then pushes it back. This order keeps everything else in the item's XML
            // as the item reported it.
            if ((ipItem != null) && (!inConsumeXml))
            {
                inConsumeXml = true;
                XmlDocument doc = new XmlDocument();
                string sDoc = ipItem.ProduceXml(true);
                doc.LoadXml(sDoc);
                UpdateData(doc);
                XmlHelper.ConsumeAll(ipItem, doc);
                inConsumeXml = false;
            }
        }


        /////////////////////////////////////////////////////////////////////////
        string GetClientCfgInfo(ClientPDInCfg pdCfg, uint rev)
        {
            // From revision 7 on, the tooltip spells out bit offset, bit length and read mode;
            // older revisions show only the tick modulo.
            if (rev > 6)
            {
                string info = "Tick modulo\t: ";
                // The tick modulo is the high byte of flags: for flags 0x0305 it is 3.
                info += ((pdCfg.flags & 0xFF00) >> 8).ToString() + "\n";
                info += "Bit Offset\t: " + pdCfg.bitOffs + "\n";
                info += "Bit Length\t: " + pdCfg.bitLen + "\n";

                // Modes are tested in this order and the first match wins. For flags 0x0305 (773),
                // bits 1 and 4 are set, giving "Confirmed COV (773)"; the number printed is the
                // whole flags value, tick modulo byte included. If no tested bit is set, no mode
                // line is added.
                if (((1 & pdCfg.flags) > 0) && ((4 & pdCfg.flags) > 0))
                    info += "Confirmed COV (" + pdCfg.flags + ")\n";
                else
                    if (((1 & pdCfg.flags) > 0) && ((2 & pdCfg.flags) > 0))
                        info += "Unconfirmed COV / Readproperty (" + pdCfg.flags + ")\n";
                else
                    if ((1 & pdCfg.flags) > 0)
                        info += "Unconfirmed COV (" + pdCfg.flags + ")\n";
                else
                    if ((2 & pdCfg.flags) > 0)
                        info += "ReadProperty (" + pdCfg.flags + ")\n";
                else
                    if ((8 & pdCfg.flags) > 0)
                        info += "ReadPropertyMultiple Object Mode (" + pdCfg.flags + ")\n";
                else
                    if ((16 & pdCfg.flags) > 0)
                        info += "ReadPropertyMultiple Client Mode (" + pdCfg.flags + ")\n";
                else
                    if ((32 & pdCfg.flags) > 0)
                        info += "Unsoliticed COV (" + pdCfg.flags + ")\n";
                
                return info;
            }
            else
            {
                string info = "Tick modulo: ";
                // The short form has no trailing newline.
                info += ((pdCfg.flags & 0xFF00) >> 8);
                return info;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public ProcessDataRead( PropEntryDesc eDesc, ITcSmTreeItem ipItem, XmlDocument doc )
        {
            InitializeComponent();

            this.eDesc = eDesc;
            this.ipItem = ipItem;

            objType = XmlHelper.ReadObjectType( doc );
            uint rev = BACnetDescription.GetRevision( doc );

            // A property counts as active when its Inputs symbol exists. Setting Checked here does
            // not run the enable handler, which is wired to Click, so nothing is written while the
            // control is built.
            if (isPropProcessDataActive( doc, eDesc ))
            {
                propName.Enabled = true;
                checkEnable.Checked = true;
            }
            else
                propName.Enabled = false;

            // The record whose propId equals this property's id fills the controls. There is no
            // break, so with duplicate ids the last record wins; with no match the designer
            // defaults stay.
            byte[] rawPdInCfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
            ClientPDInCfg[] bacPdInCfg = Deserializer<ClientPDInCfg>.RawDeserializeArray( rawPdInCfg );

            for (int i = 0; i < bacPdInCfg.Length; i++)
            {
                if (bacPdInCfg[i].propId == (PropertyDescriptions.IsSpecialPresentValue( (uint)eDesc.propType ) ? (ushort)PropIds.PropertyPresentValue : (ushort)eDesc.propType) )
                {
                    // Mask 2 marks polling and mask 1 marks COV; these are the only flag bits the
                    // check boxes show or set.
                    checkUsePolling.Checked = (bacPdInCfg[i].flags & 2) > 0;
                    checkUpdateViaCov.Checked = (bacPdInCfg[i].flags & 1) > 0;
                    cycleTimeBox.Text = bacPdInCfg[i].timeDataPoll.ToString();
                    covIntervalBox.Text = bacPdInCfg[i].timeDataCOV.ToString();
                    covIncBox.Text = bacPdInCfg[i].covInc.ToString();
                    // The COV increment is editable only for real-valued properties; otherwise it
                    // stays disabled as the designer leaves it.
                    if (eDesc.DataType( objType ) == BACnetDataTypes.DataTypeReal)
                        covIncBox.Enabled = true;

                    if (checkUpdateViaCov.Checked)
                        covPollLabel.Text = "If COV subscription fails use polling";
                    else
                        covPollLabel.Text = "Update using polling";

                    GuiHelper.CreateInfoToolTip( "Cycle Time Configuration" ).SetToolTip( labelCycleTime, GetClientCfgInfo( bacPdInCfg[i], rev ));

                    // With neither bit set, the record uses a mode the check boxes cannot express.
                    // The disabled otherBox is checked to show that, and the label names the mode
                    // through GetReadMode.
                    if ((!checkUsePolling.Checked) && (!checkUpdateViaCov.Checked))
                    {
                        otherLabel.Text = bacPdInCfg[i].GetReadMode() + " (Auto/Wizard)";
                        otherBox.Checked = true;
                    }
                }
            }

            // Ticks / Intervals
            this.cycleTimeBox.TextChanged += new EventHandler(cycleTimeBox_TextChanged);
            // The text handlers are attached only after the boxes are filled, so loading values
            // does not write back to the item.
            this.covIncBox.TextChanged += new EventHandler(covIncBox_TextChanged);
            this.covIntervalBox.TextChanged += new EventHandler(covIntervalBox_TextChanged);
        }

        /////////////////////////////////////////////////////////////////////////
        public bool isPropProcessDataActive( XmlDocument doc, PropEntryDesc eDesc )
        {
            string nodeName = eDesc.propName;

            // der Eintrag "Present Value" taucht in der XML File als PresentValue77 bzw PresentValue85 auf
            // der uebergeordnete Eintrag "Present Value" muss sich aber selbst auf PresentValue77 bzw. PresentValue85 mappen
            if ( PropertyDescriptions.IsSpecialPresentValue( (uint)eDesc.propType ) )
                nodeName = "PresentValue";

            // GetSymbolBitOffs reports a missing symbol as uint.MaxValue.
            if (XmlHelper.GetSymbolBitOffs( doc, "Inputs", nodeName ) != uint.MaxValue )
                return true;

            return false;
        }

        /////////////////////////////////////////////////////////////////////////
        public void UpdateData( XmlDocument doc )
        {           
            // Writes the control values only into doc; the caller pushes doc to the item. If no
            // record matches, doc is left as it was, which is the case right after the property is
            // turned off.
            byte[] rawPdInCfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
            ClientPDInCfg[] bacPdInCfg = Deserializer<ClientPDInCfg>.RawDeserializeArray( rawPdInCfg );

            for (int i = 0; i < bacPdInCfg.Length; i++)
            {
                // Present Value variants share one record under the Present Value id, as in the
                // constructor.
                ushort propIdToUpdate = PropertyDescriptions.IsSpecialPresentValue( (uint)eDesc.propType ) ? (ushort)PropIds.PropertyPresentValue : (ushort)eDesc.propType;

                if ( bacPdInCfg[i].propId == propIdToUpdate )
                {
                    // The tick modulo byte is kept. The read mode bits are rebuilt from the two
                    // check boxes only when a check box was changed, so a COV or polling choice
                    // replaces a mode set elsewhere (confirmed, multiple-read, unsolicited),
                    // while a text change keeps it.
                    ushort boxFlags = 0;
                    if (checkUsePolling.Checked)
                        boxFlags |= 2;
                    if (checkUpdateViaCov.Checked)
                        boxFlags |= 1;
                    // Example: flags 0x0308 with COV newly checked gives boxFlags 1, so (0x0308 &
                    // 3) is 0, which differs, and flags become 0x0301. The tick modulo 3 is kept
                    // and mode bit 8 is dropped. If the low two bits already match, flags are
                    // untouched.
                    if ((bacPdInCfg[i].flags & 3) != boxFlags)
                        bacPdInCfg[i].flags = (ushort)((bacPdInCfg[i].flags & 0xFF00) | boxFlags);

                    // Text that is not a number, or is numeric but out of range for the field,
                    // such as "-1", is replaced. The fallback values are the designer defaults.
                    try 
                    { 
                        // uint.Parse throws FormatException for "" or "abc" and OverflowException
                        // for "-1" or anything above 4294967295, both caught as SystemException.
                        // Because each keystroke runs this, clearing a box by hand puts the
                        // default back at once.
                        bacPdInCfg[i].timeDataCOV = uint.Parse(covIntervalBox.Text);
                    }
                    catch ( SystemException )
                    {
                        GuiHelper.ShowErrorToolTip( LangHelper.ResMan.GetString("FORMATERROR"),covIntervalBox);
                        // Setting Text raises TextChanged, but its ConsumeXml call returns because
                        // UpdateData runs only inside ConsumeXml, where inConsumeXml is set.
                        covIntervalBox.Text = "240";
                        bacPdInCfg[i].timeDataCOV = 240;
                    };
                    try
                    {
                        bacPdInCfg[i].timeDataPoll = uint.Parse(cycleTimeBox.Text);
                    }
                    catch (SystemException)
                    {
                        GuiHelper.ShowErrorToolTip( LangHelper.ResMan.GetString("FORMATERROR"),cycleTimeBox );
                        cycleTimeBox.Text = "1000";
                        bacPdInCfg[i].timeDataPoll = 1000;
                    }
                    try
                    {
                        // Any SystemException from ParseHelper.ParseSingle resets the increment to
                        // 0.0.
                        bacPdInCfg[i].covInc = ParseHelper.ParseSingle( covIncBox.Text );
                    }
                    catch (SystemException)
                    {
                        GuiHelper.ShowErrorToolTip( LangHelper.ResMan.GetString("FORMATERROR"),covIncBox );
                        covIncBox.Text = "0.0";
                        bacPdInCfg[i].covInc = (float)0.0;
                    }
                    // The whole array is serialized back, so records of other properties are
                    // rewritten unchanged.
                    rawPdInCfg = Deserializer<ClientPDInCfg>.RawSerializeArray( bacPdInCfg );
                    XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", rawPdInCfg );
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public static void RecalcInputSymbolOffsets( XmlDocument doc )
        {
            // Sets each record's bitOffs to the current offset of the Inputs symbol named after
            // its property id. Records thereby stay in step with the symbols after one symbol is
            // removed and those behind it move; the offset is cast to ushort to fit the record
            // field.
            byte[] rawPdInCfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
            ClientPDInCfg[] bacPdInCfg = Deserializer<ClientPDInCfg>.RawDeserializeArray( rawPdInCfg );

            for ( int i = 0; i < bacPdInCfg.Length; i++ )
            {
                PropEntryDesc ED = PropertyDescriptions.GetPropDesc( (uint)bacPdInCfg[i].propId );
                bacPdInCfg[i].bitOffs = (ushort) XmlHelper.GetSymbolBitOffs( doc, "Inputs", ED.propName);
            }
            rawPdInCfg = Deserializer<ClientPDInCfg>.RawSerializeArray( bacPdInCfg );
            XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", rawPdInCfg );
        }

        /////////////////////////////////////////////////////////////////////////
        private void checkEnable_CheckStateChanged( object sender, EventArgs e )
        {
            // Works on a fresh copy of the item's XML, not on the document given to the
            // constructor.
            XmlDocument doc = new XmlDocument();
            string sDoc = ipItem.ProduceXml( true );
            doc.LoadXml( sDoc );

            if (checkEnable.Checked)
            {
                // Fields not set below keep their initial values until the final ConsumeXml fills
                // flags, times and increment from the controls.
                ClientPDInCfg cfg = new ClientPDInCfg();

                // get the node name
                string nodeName = eDesc.propName;

                // der Eintrag "Present Value" taucht in der XML File als PresentValue77 bzw PresentValue85 auf
                // der uebergeordnete Eintrag "Present Value" muss sich aber selbst auf PresentValue77 bzw. PresentValue85 mappen
                if ( PropertyDescriptions.IsSpecialPresentValue( (uint)eDesc.propType ) )
                {
                    nodeName = "PresentValue";
                    cfg.propId = (ushort)PropIds.PropertyPresentValue;
                }
                else
                   cfg.propId = (ushort)eDesc.propType;
            
                // The symbol is added first so that its bit offset can be read back from the same
                // document for the record.
                XmlHelper.AddSymbol( doc, "Inputs", nodeName, eDesc.GetProcessDataTmcType( objType ) );
                
                cfg.bitOffs = XmlHelper.GetSymbolBitOffs( doc, "Inputs", nodeName );
                cfg.bitLen = XmlHelper.GetBaseTypeBitSize( eDesc.GetProcessDataTmcType( objType ) );

                byte[] oldArr = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
                byte[] rawarr = Deserializer<ClientPDInCfg>.RawSerialize( cfg );

                // The new record's bytes are appended after the existing ones, so it becomes the
                // last record of the array.
                XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", ArrayHelper.MergeArray( new byte[][] { oldArr, rawarr } ) );
                
                // The flag is held around ConsumeAll so that any ConsumeXml call occurring during
                // it returns at once.
                inConsumeXml = true;
                XmlHelper.ConsumeAll( ipItem, doc );
                inConsumeXml = false;
                propName.Enabled = true;
                
                if (eDesc.DataType( objType ) == BACnetDataTypes.DataTypeReal)
                    covIncBox.Enabled = true;
                
                // The tooltip is set to the short form with tick modulo 0, whatever the revision.
                GuiHelper.CreateInfoToolTip("Cycle Time Configuration").SetToolTip(labelCycleTime, "Tick modulo: 0");
            }
            else
            {
                // get the node name
                ushort propTypeToRemove = (ushort)eDesc.propType;
                string nodeName = eDesc.propName;

                // der Eintrag "Present Value" taucht in der XML File als PresentValue77 bzw PresentValue85 auf
                // der uebergeordnete Eintrag "Present Value" muss sich aber selbst auf PresentValue77 bzw. PresentValue85 mappen
                if ( PropertyDescriptions.IsSpecialPresentValue( propTypeToRemove ) )
                {
                    nodeName = "PresentValue";
                    propTypeToRemove = (ushort) PropIds.PropertyPresentValue;
                }
                
                // Symbol and record are removed in the same document, so the two stay in step.
                XmlHelper.RemoveSymbol( doc, "Inputs", nodeName );

                byte[] rawPdInCfg = XmlHelper.ReadParameterHexData( doc, "TcIoBACnetClientPdInCfg" );
                ClientPDInCfg[] bpdCfg = Deserializer<ClientPDInCfg>.RawDeserializeArray( rawPdInCfg );
            
                List<ClientPDInCfg> bpdCfgNew = new List<ClientPDInCfg>();
                for (int i = 0; i < bpdCfg.Length; i++)
                {
                    // Every record with this id is dropped, duplicates included; the others keep
                    // their order.
                    if (bpdCfg[i].propId != propTypeToRemove)
                        bpdCfgNew.Add(bpdCfg[i]);
                }

                rawPdInCfg = Deserializer<ClientPDInCfg>.RawSerializeArray( bpdCfgNew.ToArray() );
                XmlHelper.WriteParameterHexData( doc, "TcIoBACnetClientPdInCfg", rawPdInCfg );

                inConsumeXml = true;
                XmlHelper.ConsumeAll( ipItem, doc );
                inConsumeXml = false;

                // now the symbol offsets have to be re-calculated
                sDoc = ipItem.ProduceXml( true ); 
                // The XML is read again from the item after the removal is consumed, so the
                // offsets used are those the item reports once the symbol is gone.
                doc.LoadXml( sDoc );
                RecalcInputSymbolOffsets( doc );

                inConsumeXml = true;
                XmlHelper.ConsumeAll( ipItem, doc );
                inConsumeXml = false;

                propName.Enabled = false;
            }
            // After enabling, this fills the new record from the controls; after disabling, no
            // record matches and the document goes back unchanged.
            ConsumeXml();
        }

        private void checkUpdateViaCov_Click( object sender, EventArgs e )
        {
            if (checkUpdateViaCov.Checked)
                covPollLabel.Text = "If COV subscription fails use polling";
            else
                covPollLabel.Text = "Update using polling";

            // Choosing COV or polling by hand leaves the other mode, so otherBox is cleared and
            // UpdateData rebuilds the low flag bits if they now differ.
            otherBox.Checked = false;

            ConsumeXml();
        }

        private void checkUsePolling_Click( object sender, EventArgs e )
        {
            otherBox.Checked = false;
            ConsumeXml();
        }

        private void covIntervalBox_TextChanged( object sender, EventArgs e )
        {
            // Each keystroke in any of the three text boxes causes a full XML round trip with the
            // item.
            ConsumeXml();
        }

        private void covIncBox_TextChanged( object sender, EventArgs e )
        {
            ConsumeXml();
        }

        private void cycleTimeBox_TextChanged( object sender, EventArgs e )
        {
            ConsumeXml();
        }

        private void propName_Enter(object sender, EventArgs e)
        {

        }

        //////////////////////////////////////////////////////////////////////////

        #region SourceCodeVariables

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private System.Windows.Forms.Panel panel17;
        /// <summary>
        /// Setting Checked on these check boxes from code does not run the Click handlers wired to
        /// them.
        /// </summary>
        public System.Windows.Forms.CheckBox checkEnable;
        public System.Windows.Forms.GroupBox propName;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.LinkLabel labelCycleTime;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.TextBox cycleTimeBox;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.TextBox covIncBox;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.TextBox covIntervalBox;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.LinkLabel useCovLabel;
        public System.Windows.Forms.CheckBox checkUpdateViaCov;
        private System.Windows.Forms.Panel panel6;
        private LinkLabel otherLabel;
        /// <summary>
        /// Disabled in the designer, so only code checks or clears it.
        /// </summary>
        public CheckBox otherBox;
        private LinkLabel covPollLabel;
        public CheckBox checkUsePolling;

        #endregion

        /// <summary>
        /// Only checkEnable, checkUsePolling and checkUpdateViaCov get handlers here, all on Click;
        /// the text box handlers are attached in the constructor. The initial texts 1000, 240 and 0
        /// and the checked COV box are what the control shows when no record matches.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel17 = new System.Windows.Forms.Panel();
            this.checkEnable = new System.Windows.Forms.CheckBox();
            this.propName = new System.Windows.Forms.GroupBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelCycleTime = new System.Windows.Forms.LinkLabel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.cycleTimeBox = new System.Windows.Forms.TextBox();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.checkUsePolling = new System.Windows.Forms.CheckBox();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.covIncBox = new System.Windows.Forms.TextBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.covIntervalBox = new System.Windows.Forms.TextBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.useCovLabel = new System.Windows.Forms.LinkLabel();
            this.checkUpdateViaCov = new System.Windows.Forms.CheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.covPollLabel = new System.Windows.Forms.LinkLabel();
            this.otherLabel = new System.Windows.Forms.LinkLabel();
            this.otherBox = new System.Windows.Forms.CheckBox();
            this.propName.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel17
            // 
            this.panel17.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel17.Location = new System.Drawing.Point( 0, 0 );
            this.panel17.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size( 8, 110 );
            this.panel17.TabIndex = 12;
            // 
            // checkEnable
            // 
            this.checkEnable.AutoSize = true;
            this.checkEnable.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkEnable.Location = new System.Drawing.Point( 8, 0 );
            this.checkEnable.Name = "checkEnable";
            this.checkEnable.Size = new System.Drawing.Size( 15, 110 );
            this.checkEnable.TabIndex = 13;
            this.checkEnable.UseVisualStyleBackColor = true;
            this.checkEnable.Click += new System.EventHandler( this.checkEnable_CheckStateChanged );
            // 
            // propName
            // 
            this.propName.AutoSize = true;
            this.propName.Controls.Add( this.panel10 );
            this.propName.Location = new System.Drawing.Point( 27, 8 );
            this.propName.Name = "propName";
            this.propName.Size = new System.Drawing.Size( 428, 99 );
            this.propName.TabIndex = 15;
            this.propName.TabStop = false;
            this.propName.Text = "Present Value";
            // 
            // panel10
            // 
            this.panel10.AutoSize = true;
            this.panel10.Controls.Add( this.panel13 );
            this.panel10.Controls.Add( this.panel3 );
            this.panel10.Controls.Add( this.panel2 );
            this.panel10.Controls.Add( this.panel4 );
            this.panel10.Controls.Add( this.panel5 );
            this.panel10.Controls.Add( this.panel1 );
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point( 3, 16 );
            this.panel10.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size( 422, 80 );
            this.panel10.TabIndex = 9;
            // 
            // panel13
            // 
            this.panel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel13.Location = new System.Drawing.Point( 0, 76 );
            this.panel13.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size( 422, 4 );
            this.panel13.TabIndex = 16;
            // 
            // panel3
            // 
            this.panel3.Controls.Add( this.otherLabel );
            this.panel3.Controls.Add( this.otherBox );
            this.panel3.Controls.Add( this.labelCycleTime );
            this.panel3.Controls.Add( this.panel16 );
            this.panel3.Controls.Add( this.cycleTimeBox );
            this.panel3.Controls.Add( this.panel12 );
            this.panel3.Controls.Add( this.panel8 );
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point( 0, 56 );
            this.panel3.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size( 422, 20 );
            this.panel3.TabIndex = 15;
            // 
            // labelCycleTime
            // 
            this.labelCycleTime.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.labelCycleTime.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.labelCycleTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelCycleTime.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.labelCycleTime.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelCycleTime.Location = new System.Drawing.Point( 221, 0 );
            this.labelCycleTime.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.labelCycleTime.Name = "labelCycleTime";
            this.labelCycleTime.Size = new System.Drawing.Size( 136, 20 );
            this.labelCycleTime.TabIndex = 22;
            this.labelCycleTime.TabStop = true;
            this.labelCycleTime.Text = "Cycle time (ms)";
            this.labelCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelCycleTime.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel16
            // 
            this.panel16.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel16.Location = new System.Drawing.Point( 357, 0 );
            this.panel16.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size( 4, 20 );
            this.panel16.TabIndex = 21;
            // 
            // cycleTimeBox
            // 
            this.cycleTimeBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.cycleTimeBox.Location = new System.Drawing.Point( 361, 0 );
            this.cycleTimeBox.Name = "cycleTimeBox";
            this.cycleTimeBox.Size = new System.Drawing.Size( 57, 20 );
            this.cycleTimeBox.TabIndex = 18;
            this.cycleTimeBox.Text = "1000";
            // 
            // panel12
            // 
            this.panel12.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel12.Location = new System.Drawing.Point( 418, 0 );
            this.panel12.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size( 4, 20 );
            this.panel12.TabIndex = 17;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point( 0, 0 );
            this.panel8.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size( 4, 20 );
            this.panel8.TabIndex = 14;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point( 0, 48 );
            this.panel2.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 422, 8 );
            this.panel2.TabIndex = 14;
            // 
            // panel4
            // 
            this.panel4.Controls.Add( this.covPollLabel );
            this.panel4.Controls.Add( this.checkUsePolling );
            this.panel4.Controls.Add( this.linkLabel3 );
            this.panel4.Controls.Add( this.panel15 );
            this.panel4.Controls.Add( this.covIncBox );
            this.panel4.Controls.Add( this.panel11 );
            this.panel4.Controls.Add( this.panel7 );
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point( 0, 28 );
            this.panel4.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size( 422, 20 );
            this.panel4.TabIndex = 13;
            // 
            // checkUsePolling
            // 
            this.checkUsePolling.AutoSize = true;
            this.checkUsePolling.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkUsePolling.Location = new System.Drawing.Point( 4, 0 );
            this.checkUsePolling.Name = "checkUsePolling";
            this.checkUsePolling.Size = new System.Drawing.Size( 15, 20 );
            this.checkUsePolling.TabIndex = 24;
            this.checkUsePolling.UseVisualStyleBackColor = true;
            this.checkUsePolling.Click += new System.EventHandler( this.checkUsePolling_Click );
            // 
            // linkLabel3
            // 
            this.linkLabel3.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel3.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.linkLabel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.linkLabel3.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel3.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel3.Location = new System.Drawing.Point( 219, 0 );
            this.linkLabel3.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size( 138, 20 );
            this.linkLabel3.TabIndex = 18;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "COV Increment";
            this.linkLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabel3.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel15
            // 
            this.panel15.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel15.Location = new System.Drawing.Point( 357, 0 );
            this.panel15.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size( 4, 20 );
            this.panel15.TabIndex = 17;
            // 
            // covIncBox
            // 
            this.covIncBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.covIncBox.Enabled = false;
            this.covIncBox.Location = new System.Drawing.Point( 361, 0 );
            this.covIncBox.Name = "covIncBox";
            this.covIncBox.Size = new System.Drawing.Size( 57, 20 );
            this.covIncBox.TabIndex = 15;
            this.covIncBox.Text = "0";
            // 
            // panel11
            // 
            this.panel11.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel11.Location = new System.Drawing.Point( 418, 0 );
            this.panel11.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size( 4, 20 );
            this.panel11.TabIndex = 14;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point( 0, 0 );
            this.panel7.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size( 4, 20 );
            this.panel7.TabIndex = 11;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point( 0, 20 );
            this.panel5.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size( 422, 8 );
            this.panel5.TabIndex = 12;
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.linkLabel2 );
            this.panel1.Controls.Add( this.panel14 );
            this.panel1.Controls.Add( this.covIntervalBox );
            this.panel1.Controls.Add( this.panel9 );
            this.panel1.Controls.Add( this.useCovLabel );
            this.panel1.Controls.Add( this.checkUpdateViaCov );
            this.panel1.Controls.Add( this.panel6 );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 422, 20 );
            this.panel1.TabIndex = 9;
            // 
            // linkLabel2
            // 
            this.linkLabel2.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel2.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.linkLabel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel2.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel2.Location = new System.Drawing.Point( 195, 0 );
            this.linkLabel2.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size( 162, 20 );
            this.linkLabel2.TabIndex = 17;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "Resubscription Interval (s)";
            this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabel2.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel14
            // 
            this.panel14.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel14.Location = new System.Drawing.Point( 357, 0 );
            this.panel14.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size( 4, 20 );
            this.panel14.TabIndex = 16;
            // 
            // covIntervalBox
            // 
            this.covIntervalBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.covIntervalBox.Location = new System.Drawing.Point( 361, 0 );
            this.covIntervalBox.Name = "covIntervalBox";
            this.covIntervalBox.Size = new System.Drawing.Size( 57, 20 );
            this.covIntervalBox.TabIndex = 14;
            this.covIntervalBox.Text = "240";
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel9.Location = new System.Drawing.Point( 418, 0 );
            this.panel9.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size( 4, 20 );
            this.panel9.TabIndex = 13;
            // 
            // useCovLabel
            // 
            this.useCovLabel.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.useCovLabel.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.useCovLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.useCovLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.useCovLabel.LinkColor = System.Drawing.SystemColors.ControlText;
            this.useCovLabel.Location = new System.Drawing.Point( 19, 0 );
            this.useCovLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.useCovLabel.Name = "useCovLabel";
            this.useCovLabel.Size = new System.Drawing.Size( 144, 20 );
            this.useCovLabel.TabIndex = 12;
            this.useCovLabel.TabStop = true;
            this.useCovLabel.Text = "Update using COV";
            this.useCovLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.useCovLabel.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // checkUpdateViaCov
            // 
            this.checkUpdateViaCov.AutoSize = true;
            this.checkUpdateViaCov.Checked = true;
            this.checkUpdateViaCov.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkUpdateViaCov.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkUpdateViaCov.Location = new System.Drawing.Point( 4, 0 );
            this.checkUpdateViaCov.Name = "checkUpdateViaCov";
            this.checkUpdateViaCov.Size = new System.Drawing.Size( 15, 20 );
            this.checkUpdateViaCov.TabIndex = 11;
            this.checkUpdateViaCov.UseVisualStyleBackColor = true;
            this.checkUpdateViaCov.Click += new System.EventHandler( this.checkUpdateViaCov_Click );
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point( 0, 0 );
            this.panel6.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 2 );
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size( 4, 20 );
            this.panel6.TabIndex = 9;
            // 
            // covPollLabel
            // 
            this.covPollLabel.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.covPollLabel.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.covPollLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.covPollLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.covPollLabel.LinkColor = System.Drawing.SystemColors.ControlText;
            this.covPollLabel.Location = new System.Drawing.Point( 19, 0 );
            this.covPollLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.covPollLabel.Name = "covPollLabel";
            this.covPollLabel.Size = new System.Drawing.Size( 215, 20 );
            this.covPollLabel.TabIndex = 25;
            this.covPollLabel.TabStop = true;
            this.covPollLabel.Text = "If COV subscription fails use polling";
            this.covPollLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.covPollLabel.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // otherLabel
            // 
            this.otherLabel.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.otherLabel.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.otherLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.otherLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.otherLabel.LinkColor = System.Drawing.SystemColors.ControlText;
            this.otherLabel.Location = new System.Drawing.Point( 19, 0 );
            this.otherLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
            this.otherLabel.Name = "otherLabel";
            this.otherLabel.Size = new System.Drawing.Size( 215, 20 );
            this.otherLabel.TabIndex = 27;
            this.otherLabel.TabStop = true;
            this.otherLabel.Text = "Other (Wizard)";
            this.otherLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.otherLabel.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // otherBox
            // 
            this.otherBox.AutoSize = true;
            this.otherBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.otherBox.Enabled = false;
            this.otherBox.Location = new System.Drawing.Point( 4, 0 );
            this.otherBox.Name = "otherBox";
            this.otherBox.Size = new System.Drawing.Size( 15, 20 );
            this.otherBox.TabIndex = 26;
            this.otherBox.UseVisualStyleBackColor = true;
            // 
            // ProcessDataRead
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add( this.propName );
            this.Controls.Add( this.checkEnable );
            this.Controls.Add( this.panel17 );
            this.Name = "ProcessDataRead";
            this.Size = new System.Drawing.Size( 458, 110 );
            this.propName.ResumeLayout( false );
            this.propName.PerformLayout();
            this.panel10.ResumeLayout( false );
            this.panel3.ResumeLayout( false );
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout( false );
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout( false );
            this.panel1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

    }


}
