/*
 * A WinForms control that edits one property's output process-data entry for a BACnet client item.
 * It reads the item's XML, shows whether an output symbol exists for the property, and edits that
 * property's record in the TcIoBACnetClientPdOutCfg hex parameter: write flags, cycle time and
 * priority. Each change handler calls ConsumeXml, which produces fresh XML, patches the record
 * through UpdateData and writes the whole document back. The enable checkbox adds or removes both
 * the symbol and its record, and the inConsumeXml flag blocks re-entry while a write-back runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using TCatSysManagerLib;
using BACnetDefinitions;
using BACnetExtensionCtrl.ExtentionHelper;

namespace BACnetExtensionCtrl
{
    public partial class ProcessDataWrite : UserControl
    {

        /// <summary>
        /// Holds the editing controls; it is enabled only while the property has an output symbol.
        /// </summary>
        public GroupBox propName;

        private BACnetDefinitions.PropEntryDesc eDesc = null;
        private ITcSmTreeItem ipItem = null;
        private ushort objType = 0;

        /// <summary>
        /// Set while ConsumeAll runs, so control events fired during a write-back return at once
        /// instead of starting another ConsumeXml.
        /// </summary>
        public bool inConsumeXml = false;

        public ProcessDataWrite(BACnetDefinitions.PropEntryDesc eDesc, ITcSmTreeItem ipItem, XmlDocument doc)
        {
            this.eDesc = eDesc;
            this.ipItem = ipItem;

            InitializeComponent();

            this.objType = XmlHelper.ReadObjectType(doc);
            if (isPropProcessDataActive(doc, eDesc))
            {
                this.propName.Enabled = true;
                this.checkEnable.Checked = true;
            }
            else
                this.propName.Enabled = false;

            // The list gets the first 16 names of BACnetPriorities; the default index 15 is stored
            // as priority 16 by the +1 mapping in UpdateData.
            if (eDesc.isCommandable(this.objType))
            {
                for (int i = 0; i < 16; i++)
                    this.priorityBox.Items.Add(Enum.GetNames(typeof(BACnetPriorities)).GetValue(i));
                this.priorityBox.SelectedIndex = 15;
            }

            byte[] data = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
            ClientPDOutCfg[] cfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(data);
            // There is no break, so if several records carry this propId, the last one sets the
            // controls.
            for (int i = 0; i < cfg.Length; i++)
            {
                if (cfg[i].propId == (ushort)eDesc.propType)
                {
                    // Bit 0 of flags means write on change, bit 1 periodic write, and bits 8 to 15
                    // hold a tick modulo shown only in a tooltip; for example, flags 0x0302 gives
                    // periodic on, change off and tick modulo 3.
                    this.checkPeriodicWrite.Checked = (cfg[i].flags & 2) > 0;
                    this.checkWriteOnChange.Checked = (cfg[i].flags & 1) > 0;
                    this.cycleTimeBox.Text = cfg[i].cycleTime.ToString();
                    GuiHelper.CreateInfoToolTip("Cycle Time Configuration").SetToolTip(this.labelCycleTime, "Tick modulo: " + ((cfg[i].flags & 0xFF00) >> 8).ToString());
                    // Stored priorities 1 to 16 map to list indexes 0 to 15; a stored 0 keeps the
                    // default selection.
                    if (eDesc.isCommandable(this.objType) && cfg[i].priority != 0)
                        this.priorityBox.SelectedIndex = (int)cfg[i].priority - 1;
                }
            }

            if (!eDesc.isCommandable(this.objType))
            {
                this.priorityBox.Enabled = false;
                this.priorityBox.Items.Clear();
                this.priorityBox.Items.Add("not available");
                this.priorityBox.SelectedIndex = 0;
                this.labelPriorityBox.Hide();
                this.priorityBox.Hide();
            }
            // The handlers are attached only after the controls are filled, so setting their
            // initial values here does not trigger ConsumeXml.
            this.priorityBox.SelectedIndexChanged += new EventHandler(this.priorityBox_SelectedIndexChanged);
            this.cycleTimeBox.TextChanged += new EventHandler(cycleTimeBox_TextChanged);
        }

        public void ConsumeXml()
        {
            // Skips when there is no item or a write-back is already running.
            if (this.ipItem != null && this.inConsumeXml == false)
            {
                this.inConsumeXml = true;

                XmlDocument doc = new XmlDocument();
                string xml = this.ipItem.ProduceXml(true);
                doc.LoadXml(xml);

                this.UpdateData(doc);
                XmlHelper.ConsumeAll(ipItem, doc);

                this.inConsumeXml = false;
            }
        }

        public void UpdateData(XmlDocument doc)
        {
            byte[] data = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
            ClientPDOutCfg[] cfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(data);
            for (int i = 0; i < cfg.Length; i++)
            {
                if (cfg[i].propId == (ushort)eDesc.propType)
                {
                    // Flags are rebuilt from zero, which also clears the tick-modulo bits 8 to 15;
                    // with both boxes checked the result is 3.
                    cfg[i].flags = 0;
                    if (this.checkPeriodicWrite.Checked)
                        cfg[i].flags |= 2;
                    if (this.checkWriteOnChange.Checked)
                        cfg[i].flags |= 1;
                    try
                    {
                        // Empty, non-numeric or out-of-range text ends up in a catch, which keeps the
                        // previous cycle time.
                        cfg[i].cycleTime = uint.Parse(this.cycleTimeBox.Text);
                    }
                    catch (FormatException)
                    {
                        GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("FORMATERROR"), this.cycleTimeBox);
                        // Resetting the text fires TextChanged, but during ConsumeXml the
                        // inConsumeXml guard makes that call return at once.
                        this.cycleTimeBox.Text = cfg[i].cycleTime.ToString();
                    }
                    catch (OverflowException)
                    {
                        GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("FORMATERROR"), this.cycleTimeBox);
                        this.cycleTimeBox.Text = cfg[i].cycleTime.ToString();
                    }
                    // List index plus one, e.g. index 15 gives 16; non-commandable objects store
                    // 0.
                    if (eDesc.isCommandable(this.objType))
                        cfg[i].priority = (uint)this.priorityBox.SelectedIndex + 1;
                    else
                        cfg[i].priority = 0;

                    // The whole array is serialized and written back for each matching record.
                    data = Deserializer<ClientPDOutCfg>.RawSerializeArray(cfg);
                    XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", data);

                }
            }
        }

        public bool isPropProcessDataActive(XmlDocument doc, BACnetDefinitions.PropEntryDesc eDesc)
        {
            // The lookup yields uint.MaxValue when no output symbol has the property's name.
            uint offs = XmlHelper.GetSymbolBitOffs(doc, "Outputs", eDesc.propName);
            if (offs != uint.MaxValue)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Removing a symbol can shift the bit offsets of the symbols behind it, so every record's
        /// offset is looked up again by property name and narrowed to 16 bits.
        /// </summary>
        public static void RecalcOutputSymbolOffsets(XmlDocument doc)
        {
            byte[] data = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
            ClientPDOutCfg[] cfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(data);
            BACnetDefinitions.PropEntryDesc pDesc = null;
            for (int i = 0; i < cfg.Length; i++)
            {
                pDesc = BACnetDefinitions.PropertyDescriptions.GetPropDesc(cfg[i].propId);
                cfg[i].bitOffs = (ushort)XmlHelper.GetSymbolBitOffs(doc, "Outputs", pDesc.propName);
            }
            data = Deserializer<ClientPDOutCfg>.RawSerializeArray(cfg);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", data);
        }

        private void checkEnable_CheckStateChanged(object sender, EventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            string xml = this.ipItem.ProduceXml(true);
            doc.LoadXml(xml);

            if (this.checkEnable.Checked == true)
            {
                // The symbol is added first so that its bit offset can be read into the new
                // record.
                XmlHelper.AddSymbol(doc, "Outputs", eDesc.propName, eDesc.GetProcessDataTmcType(this.objType));

                ClientPDOutCfg cPdOut = new ClientPDOutCfg();
                cPdOut.propId = (ushort)eDesc.propType;
                cPdOut.bitOffs = XmlHelper.GetSymbolBitOffs(doc, "Outputs", eDesc.propName);
                cPdOut.bitLen = XmlHelper.GetBaseTypeBitSize(eDesc.GetProcessDataTmcType(this.objType));

                byte[] oldOutCfg = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
                byte[] newOutCfg = Deserializer<ClientPDOutCfg>.RawSerialize(cPdOut);
                // The new record's bytes are appended after the existing records.
                byte[] mergeData = ArrayHelper.MergeArray(new byte[][] { oldOutCfg, newOutCfg });

                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", mergeData);

                this.inConsumeXml = true;
                XmlHelper.ConsumeAll(this.ipItem, doc);
                this.inConsumeXml = false;

                this.propName.Enabled = true;
                GuiHelper.CreateInfoToolTip("Cycle Time Configuration").SetToolTip(this.labelCycleTime, "Tick modulo: 0");
            }
            else
            {
                XmlHelper.RemoveSymbol(doc, "Outputs", eDesc.propName);

                byte[] outCfg = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
                ClientPDOutCfg[] cPdOut = Deserializer<ClientPDOutCfg>.RawDeserializeArray(outCfg);
                List<ClientPDOutCfg> cPdOutList = new List<ClientPDOutCfg>();
                for (int i = 0; i < cPdOut.Length; i++)
                {
                    if (cPdOut[i].propId != (ushort)eDesc.propType)
                        cPdOutList.Add(cPdOut[i]);
                    else
                    {
                        // A priority n also has a symbol named propName + "_Priority" + n to
                        // remove, e.g. "_Priority16".
                        if (cPdOut[i].priority > 0)
                            XmlHelper.RemoveSymbol(doc, "Outputs", eDesc.propName + "_Priority" + cPdOut[i].priority.ToString());
                    }
                }
                outCfg = Deserializer<ClientPDOutCfg>.RawSerializeArray(cPdOutList.ToArray());
                XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", outCfg);

                // The reduced symbol set is written back first, so that the freshly produced XML
                // has the new symbol layout before the offsets are recalculated.
                this.inConsumeXml = true;
                XmlHelper.ConsumeAll(this.ipItem, doc);
                this.inConsumeXml = false;

                xml = ipItem.ProduceXml(true);
                doc.LoadXml(xml);
                RecalcOutputSymbolOffsets(doc);

                this.inConsumeXml = true;
                XmlHelper.ConsumeAll(ipItem, doc);
                this.inConsumeXml = false;
                
                this.propName.Enabled = false;

            }
            // In both branches this writes the current flags, cycle time and priority into the
            // record; after removal, no record matches, so nothing changes.
            this.ConsumeXml();

        }

        private void checkWriteOnChange_Click(object sender, EventArgs e)
        {
            // The two write modes exclude each other: clicking one clears the other, but both may
            // end up unchecked.
            this.checkPeriodicWrite.Checked = false;
            this.ConsumeXml();
        }

        private void checkPeriodicWrite_Click(object sender, EventArgs e)
        {
            this.checkWriteOnChange.Checked = false;
            this.ConsumeXml();
        }

        private void cycleTimeBox_TextChanged(object sender, EventArgs e)
        {
            this.ConsumeXml();
        }

        private void priorityBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ConsumeXml();
        }
    }
}
