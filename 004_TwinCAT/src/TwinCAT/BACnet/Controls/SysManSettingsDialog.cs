/*
 * Loads the BACnet extension's settings from its XML into the dialog's controls, and on Save
 * writes them back through the same XML round trip. Several stored flags are negative
 * ("...DISABLED", "NO..."), so the checkbox shows the inverse of the stored value both on load and
 * on save. The naming-mode radio buttons are kept exclusive through one setter and read back
 * through one getter, and tree items are renamed only when the mode changes. Other buttons switch
 * the BACnet revision or toggle the device between IP and MS/TP, then close the dialog. A further
 * handler pushes filter and deadband parameters to every analog input object of each server
 * device.
 */
using System;
using System.Linq;
using System.Windows.Forms;
// For... reading the existing extension parameter(s):
using TCatSysManagerLib;
using System.Xml;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    public partial class SysManSettingsDialog : Form
    {
        /// <summary>
        /// Kept from the constructor so that Save and the MS/TP conversion can read and write the
        /// same extension configuration again.
        /// </summary>
        ITcSmExtension m_ipExtension;
        ITcSmExtensionOwner m_extOwner;
        /// <summary>
        /// Reference to the tree item if opened from tree item.
        /// </summary>
        ITcSmTreeItem m_ipItem;

        /// <summary>
        /// ipItem is used both to pick the MS/TP/IP button label and to read the BACnet revision,
        /// so it must be a valid tree item when the dialog is built.
        /// </summary>
        public SysManSettingsDialog(ITcSmExtension ipExtension, ITcSmExtensionOwner extOwner, ITcSmTreeItem ipItem)
        {
            // Must run first, because every following step sets properties on controls that this
            // call creates.
            InitializeComponent();

            // Get existing extension configuration
            XmlDocument xmldoc = XmlHelper.ProduceExtensionXml(ipExtension, extOwner);

            // The stored flag says "disabled", so true leaves the box unchecked; a missing or
            // false flag shows the feature as enabled.
            if (XmlHelper.ReadExtensionParaBool(xmldoc, "GENVIEWINFODISABLED"))
            {
                this.genstrucviewInfoCheckbox.Checked = false;
            }
            else
            {
                this.genstrucviewInfoCheckbox.Checked = true;
            }
            if (XmlHelper.ReadExtensionParaBool(xmldoc, "OPTCLIENTSDISABLED"))
            {
                this.optimizeClientsCheckbox.Checked = false;
            }
            else
            {
                this.optimizeClientsCheckbox.Checked = true;
            }
            if (XmlHelper.ReadExtensionParaBool(xmldoc, "FIXEDCLIENTS"))
            {
                this.fixedClientsCheckbox.Checked = true;
            }
            else
            {
                this.fixedClientsCheckbox.Checked = false;
            }
            // When the start ID is turned off, the text box keeps its designer default "0" instead
            // of the stored value.
            if (XmlHelper.ReadExtensionParaBool(xmldoc, "NOAUTOMAPSTARTID"))
            {
                this.automappingObjIdStartCheckbox.Checked = false;
            }
            else
            {
                this.automappingStartId.Text = XmlHelper.ReadExtensionParaUInt(xmldoc, "AUTOMAPSTARTID").ToString();
                this.automappingObjIdStartCheckbox.Checked = true;
            }
            // Both flags are stored inverted: a stored false shows the box checked. Save negates
            // them again, so an unchanged dialog writes back the same values.
            this.expertModeCheckBox.Checked = !XmlHelper.ReadExtensionParaBool(xmldoc, "EXPERTMODE");
            this.optimizeClientMode.Checked = !XmlHelper.ReadExtensionParaBool(xmldoc, "CLIENTCUSTOMMODE");
            // Reads the current mode from the extension XML; SetTreeItemNamingMode checks the
            // matching radio button, with full type name as the fallback.
            TreeItemNameMode treeNameMode = TreeItemNaming.GetTreeItemNamingMode(xmldoc);
            SetTreeItemNamingMode(treeNameMode);
            m_ipExtension = ipExtension;
            m_extOwner = extOwner;
            m_ipItem = ipItem;

            // The label names the opposite of the device's current transport, matching what
            // switchToMsTpButton_Click will convert to.
            switchToMsTpButton.Text = BACnetDeviceConfiguration.IsMsTpDevice(ipItem) ? "Switch to IP" : "Switch to MS/TP";

            // The designer never adds switchToR9Box to the form's Controls, so the revision switch
            // button appears only when the stored revision is 6.
            if (BACnetDescription.GetRevision(BACnetExtension.GetXml(ipItem)) == 6)
            {
                this.Controls.Add(switchToR9Box);
            }
        }

        /// <summary>
        /// Clears all four radio buttons before checking one, so exactly one is checked even for a
        /// mode value no case handles, which falls to full type name.
        /// </summary>
        private void SetTreeItemNamingMode(TreeItemNameMode treeNameMode)
        {
            shortmode.Checked = false;
            shortidmode.Checked = false;
            puremode.Checked = false;
            fulltypeMode.Checked = false;

            switch (treeNameMode)
            {
                case TreeItemNameMode.SHORTTYPENAME:
                    shortmode.Checked = true;
                    break;
                case TreeItemNameMode.SHORTID:
                    shortidmode.Checked = true;
                    break;
                case TreeItemNameMode.NONE:
                    puremode.Checked = true;
                    break;
                default:
                    fulltypeMode.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Tests the buttons in a fixed order and returns the first checked one; if none is checked
        /// it returns FULLTYPENAME, the same default SetTreeItemNamingMode uses.
        /// </summary>
        private TreeItemNameMode GetTreeItemNamingMode()
        {
            if (this.shortmode.Checked)
            {
                return TreeItemNameMode.SHORTTYPENAME;
            }
            else if (this.shortidmode.Checked)
            {
                return TreeItemNameMode.SHORTID;
            }
            else if (this.puremode.Checked)
            {
                return TreeItemNameMode.NONE;
            }
            else if (this.fulltypeMode.Checked)
            {
                return TreeItemNameMode.FULLTYPENAME;
            }
            return TreeItemNameMode.FULLTYPENAME;
        }

        /// <summary>
        /// Rebuilds the XML from the extension instead of reusing the document read in the
        /// constructor, and overwrites only the keys listed here.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Save existing extension configurationn
            XmlDocument xmldoc = XmlHelper.ProduceExtensionXml(m_ipExtension, m_extOwner);
            XmlHelper.WriteExtensionPara(xmldoc, "GENVIEWINFODISABLED", !this.genstrucviewInfoCheckbox.Checked);
            XmlHelper.WriteExtensionPara(xmldoc, "OPTCLIENTSDISABLED", !this.optimizeClientsCheckbox.Checked);
            XmlHelper.WriteExtensionPara(xmldoc, "FIXEDCLIENTS", this.fixedClientsCheckbox.Checked);
            XmlHelper.WriteExtensionPara(xmldoc, "NOAUTOMAPSTARTID", !this.automappingObjIdStartCheckbox.Checked);
            // The start ID is parsed and stored even when its checkbox is off. Text that is not a
            // whole number from 0 to 4294967295 throws here, before ConsumeExtensionXml runs, so
            // nothing is saved.
            XmlHelper.WriteExtensionPara(xmldoc, "AUTOMAPSTARTID", UInt32.Parse(this.automappingStartId.Text));
            XmlHelper.WriteExtensionPara(xmldoc, "EXPERTMODE", !this.expertModeCheckBox.Checked);
            XmlHelper.WriteExtensionPara(xmldoc, "CLIENTCUSTOMMODE", !this.optimizeClientMode.Checked);

            bool refreshNaming = false;
            // The mode in the freshly read XML is still the stored one. Comparing it with the
            // radio buttons tells whether the tree must be renamed; for example, switching from
            // full type name to short type name sets refreshNaming.
            TreeItemNameMode treeNameMode = TreeItemNaming.GetTreeItemNamingMode(xmldoc);
            if(GetTreeItemNamingMode() != treeNameMode)
            {
                refreshNaming = true;
                XmlHelper.WriteExtensionPara(xmldoc, "TREEITEMNAMINGMODE", (UInt32)GetTreeItemNamingMode());
            }

            // Commits every value written above back to the extension; until this call, the
            // changes exist only in xmldoc.
            XmlHelper.ConsumeExtensionXml(m_ipExtension, m_extOwner, xmldoc);

            if (refreshNaming)
            {
                // Renaming runs only after the new mode has been committed, and only when the mode
                // changed, which avoids renaming the whole tree on every save.
                TreeItemNaming.ApplyNamingMode(m_ipItem, this.GetTreeItemNamingMode(), 0);
            }
            // Sets the shared static mode on every save, whether or not it changed.
            TreeItemNaming.treeNameMode = GetTreeItemNamingMode();

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void switchToR9Box_MouseClick(object sender, MouseEventArgs e)
        {
            // Nothing changes unless the user answers Yes; a No leaves the dialog open.
            if (MessageBox.Show("Do you really want to switch to BACnet Version Revision 12?", "Info", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The explicit cast throws if the extension owner is not a tree item.
                ITcSmTreeItem ipDevice = (ITcSmTreeItem)this.m_extOwner;

                BACnetVersionSwitch.SwitchToR9(ipDevice);

                this.Close();
            }
        }

        /// <summary>
        /// Opens a second dialog and, on OK, applies filter cycles, fault deadband and PT1 damping
        /// factor to every analog input object of every server device below the extension owner.
        /// Any exception shows a message, and the dialog closes in every case, including when the
        /// user cancels.
        /// </summary>
        private void filterEnableCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                FilterFaultdeadbandSettingsDialog dlg = new FilterFaultdeadbandSettingsDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    UInt32 filtercycles = UInt32.Parse(dlg.filterCyclesBox.Text);
                    float faultdeadband = 0f;
                    float pt1DampFactor = 0f;
                    UInt32 parSetCounter = 0;
                    System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    // Parsing runs under en-US so that "." is the decimal separator; for example,
                    // "0.5" becomes 0.5 regardless of the user's locale.
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                    try
                    {
                        faultdeadband = float.Parse(dlg.faultdeadbandBox.Text, System.Globalization.NumberStyles.Any);
                        pt1DampFactor = float.Parse(dlg.pt1DampFactorTextBox.Text, System.Globalization.NumberStyles.Any);
                    }
                    catch (Exception)
                    {
                        // Restores the caller's culture before rethrowing, so a parse failure
                        // leaves the thread culture unchanged and reaches the outer catch.
                        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                        throw;
                    }
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;

                    // If the owner is not a tree item, ipItem is null and the next line throws
                    // into the outer catch.
                    ITcSmTreeItem ipItem = m_extOwner as ITcSmTreeItem;
                    for (Int32 i = 0; i < ipItem.ChildCount; i++)
                    {
                        // Child indices passed to get_Child start at 1, hence i + 1.
                        ITcSmTreeItem ipDevice = ipItem.get_Child(i + 1);
                        if (BACnetExtension.IsServer(BACnetExtension.GetXml(ipDevice)))
                        {
                            TreeItemHelper objList = new TreeItemHelper();
                            objList.InitObjList(ipDevice);
                            foreach (BACnetObjectInfo objInfo in objList.m_objList)
                            {
                                BACnetObjectIdentifier objIdent = objInfo.objId;
                                if (objIdent.GetObjType() == BACNET_OBJECT_TYPE.OBJECT_ANALOG_INPUT)
                                {
                                    // Each of the three values follows the same rule: a nonzero
                                    // value adds the parameter if absent and then writes it; zero
                                    // removes the parameter, so zero means "off" rather than a
                                    // stored 0.
                                    if (filtercycles != 0)
                                    {
                                        if (!XmlHelper.ValueParameterExists(objInfo.doc, "TcIoBACnetPropCfg_PropAvgFilterCycles"))
                                        {
                                            XmlHelper.AddParameterUlong(objInfo.doc, "TcIoBACnetPropCfg_PropAvgFilterCycles", 50988076ul);
                                        }
                                        XmlHelper.WriteParameterValue(objInfo.doc, "TcIoBACnetPropCfg_PropAvgFilterCycles", filtercycles);
                                    }
                                    else
                                    {
                                        if (XmlHelper.ValueParameterExists(objInfo.doc, "TcIoBACnetPropCfg_PropAvgFilterCycles"))
                                        {
                                            XmlHelper.RemoveParameter(objInfo.doc, "TcIoBACnetPropCfg_PropAvgFilterCycles");
                                        }
                                    }
                                    if (faultdeadband != 0f)
                                    {
                                        if (!XmlHelper.ValueParameterExists(objInfo.doc, "TcIoBACnetPropCfg_PropFaultDeadband"))
                                        {
                                            XmlHelper.AddParameterReal(objInfo.doc, "TcIoBACnetPropCfg_PropFaultDeadband", 50988077ul);
                                        }
                                        XmlHelper.WriteParameterValue(objInfo.doc, "TcIoBACnetPropCfg_PropFaultDeadband", faultdeadband);
                                    }
                                    else
                                    {
                                        if (XmlHelper.ValueParameterExists(objInfo.doc, "TcIoBACnetPropCfg_PropFaultDeadband"))
                                        {
                                            XmlHelper.RemoveParameter(objInfo.doc, "TcIoBACnetPropCfg_PropFaultDeadband");
                                        }
                                    }
                                    
                                    if (pt1DampFactor != 0f)
                                    {
                                        if (!XmlHelper.ValueParameterExists(objInfo.doc, "TcIoBACnetPropCfg_PropPt1DampFactor"))
                                        {
                                            XmlHelper.AddParameterReal(objInfo.doc, "TcIoBACnetPropCfg_PropPt1DampFactor", 50988078ul);
                                        }
                                        XmlHelper.WriteParameterValue(objInfo.doc, "TcIoBACnetPropCfg_PropPt1DampFactor", pt1DampFactor);
                                    }
                                    else
                                    {
                                        if (XmlHelper.ValueParameterExists(objInfo.doc, "TcIoBACnetPropCfg_PropPt1DampFactor"))
                                        {
                                            XmlHelper.RemoveParameter(objInfo.doc, "TcIoBACnetPropCfg_PropPt1DampFactor");
                                        }
                                    }

                                    // Each object's document is written back right after its
                                    // edits, so objects already handled keep their changes if a
                                    // later one throws.
                                    XmlHelper.ConsumeAll(objInfo.ipItem, objInfo.doc);
                                    // Counts only the analog input objects that were updated; this
                                    // is the number shown in the success message.
                                    ++parSetCounter;
                                }
                            }
                        }
                    }
                    MessageBox.Show("Successfully activated paremeters at " + parSetCounter.ToString() + " objects.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error activating parameters: " + ex.Message);
            }

            this.Close();
        }

        /// <summary>
        /// The four radio handlers all go through SetTreeItemNamingMode, so the exclusive check
        /// state is set in one place.
        /// </summary>
        private void puremode_Click(object sender, EventArgs e)
        {
            SetTreeItemNamingMode(TreeItemNameMode.NONE);
        }

        private void shortidmode_Click(object sender, EventArgs e)
        {
            SetTreeItemNamingMode(TreeItemNameMode.SHORTID);
        }

        private void shortmode_Click(object sender, EventArgs e)
        {
            SetTreeItemNamingMode(TreeItemNameMode.SHORTTYPENAME);
        }

        private void fulltypeMode_Click(object sender, EventArgs e)
        {
            SetTreeItemNamingMode(TreeItemNameMode.FULLTYPENAME);
        }


        /// <summary>
        /// Converts in the direction opposite to the device's current type, which the constructor
        /// showed on the button label. A failure shows only a generic message, and the dialog
        /// closes either way.
        /// </summary>
        private void switchToMsTpButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (BACnetDeviceConfiguration.IsMsTpDevice(this.m_ipItem))
                {
                    BACnetDeviceConfiguration.ConvertToIpDevice(this.m_ipItem, this.m_ipExtension);
                }
                else
                {
                    BACnetDeviceConfiguration.ConvertToMsTpDevice(this.m_ipItem, this.m_ipExtension);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("An error occured during conversion.");
            }
            this.Close();
        }
    }
}
