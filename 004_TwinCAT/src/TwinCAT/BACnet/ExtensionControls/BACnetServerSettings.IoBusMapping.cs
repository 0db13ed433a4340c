#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.ExtensionHelper;

#endregion

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Represents a user control for the BACnet integration.
    /// </summary>
    public partial class BACnetServerSettings : UserControl, ITcSmExtensionPP3
    {
        /// <summary>
        /// Adds a context configuration to the XmlDocument object.
        /// </summary>
        /// <param name="doc">The XmlDocument object to which the context configuration will be added.</param>
        /// <param name="taskOid">The taskOid value used to initialize the OTCID element in the context configuration.</param>
        private void AddContextCfg(XmlDocument doc, uint taskOid)
        {
            // The task object id is written as hex with a "#x" prefix. For example, 0x03010010
            // becomes "#x3010010".
            XmlNode idNode = doc.CreateNode(XmlNodeType.Element, "OTCID", "");
            idNode.InnerText = "#x" + taskOid.ToString("X");
            XmlNode manCfg = doc.CreateNode(XmlNodeType.Element, "ManualConfig", "");
            manCfg.AppendChild(idNode);
            // This assumes the produced XML already contains a Context element. Otherwise
            // SelectSingleNode returns null and AppendChild throws.
            XmlNode contextUsed = doc.SelectSingleNode(@"/TreeItem/TcModuleInstance/Module/Contexts/Context");
            contextUsed.AppendChild(manCfg);
        }

        /// <summary>
        /// Sets the task configuration for a TreeItem.
        /// </summary>
        /// <param name="item">The TreeItem object representing the node in the tree.</param>
        /// <param name="taskOid">The OID of the task.</param>
        public void SetTaskCfg(ITcSmTreeItem item, uint taskOid)
        {
            XmlDocument doc = new XmlDocument();
            String xml = item.ProduceXml(false);
            doc.LoadXml(xml);

            AddContextCfg(doc, taskOid);

            // Changes only take effect once the edited XML is consumed back into the tree item.
            // Editing doc alone changes nothing.
            item.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Retrieves the ID of the next available Io Bus.
        /// </summary>
        /// <returns>The ID of the next available Io Bus.</returns>
        private byte GetFreeIoBusId()
        {
            byte curId = 0;
            Dictionary<byte, string> valdict = new Dictionary<byte, string>();

            XmlNodeList nodeList = mdoc.SelectNodes(@"/Xml/IoBusMapping/IoBusNr");
            foreach (XmlNode node in nodeList)
            {
                // A duplicate IoBusNr in the extension data, such as several 0xff entries, is
                // recorded once. An entry whose text is not a number 0..255 makes byte.Parse throw.
                valdict[byte.Parse(node.InnerText)] = "";
            }
            // Bus numbers are reused from the lowest gap. For example, with 0, 1 and 3 recorded,
            // the next id is 2.
            while (valdict.ContainsKey(curId))
                curId++;
            // 0xff is the sentinel for "no slot". LinkCouplerState checks for it and skips
            // linking, but the mapping entry is still recorded with this number.
            if (curId > 7)
            {
                MessageBox.Show(
                    "Currently only 8 Io Busses are supported. IoBusStates will not be linked.");
                return (0xff);
            }
            return (curId);
        }


        /// <summary>
        /// Resizes the IoBusStatusDataArea size based on the specified maximum ID.
        /// </summary>
        /// <param name="maxId">The maximum ID to set the IoBusStatusDataArea size to.</param>
        private void ResizeIoBusStatusDataAreaSize(byte maxId)
        {

            XmlDocument doc = new XmlDocument();
            String xml = _ipItem.ProduceXml(true);
            doc.LoadXml(xml);
            // A fresh GUID is written to both the array type name and the IoBusState symbol's base
            // type, so that the resized type replaces the old definition and the two stay paired.
            Guid binId = Guid.NewGuid();
            XmlNode outBaCnode = doc.SelectSingleNode(@"//DataArea/ByteSize[../Name='Outputs']");
            XmlNode ioStateType = doc.SelectSingleNode(@"//DataType[./Name='IoBusStateArr']");
            XmlNode ioStateNode = doc.SelectSingleNode(@"//DataArea/Symbol[./Name='IoBusState']");

            // Any existing ArrayInfo is dropped first, so the type never carries two array
            // descriptions after a resize.
            if (ioStateType.SelectSingleNode("./ArrayInfo") != null)
            {
                ioStateType.RemoveChild(ioStateType.SelectSingleNode("./ArrayInfo"));
            }
            XmlNode arrayInfoNode = (XmlNode)doc.CreateElement("ArrayInfo");
            XmlNode elNode = (XmlNode)doc.CreateElement("Elements");
            XmlNode startNode = (XmlNode)doc.CreateElement("LBound");
            startNode.InnerText = "0";
            arrayInfoNode.AppendChild(elNode);
            arrayInfoNode.AppendChild(startNode);


            // Each slot of the IoBusStateArr array is 4 bytes, so the symbol's bit size is (maxId
            // + 1) * 32. For example, maxId 7 gives 8 slots and 256 bits.
            ioStateNode.SelectSingleNode(@"./BitSize").InnerText = ((maxId + 1) * 4 * 8).ToString();
            ioStateType.AppendChild(arrayInfoNode);
            // The Outputs area is 2 bytes plus 4 bytes per bus slot. For example, maxId 7 gives 2
            // + 32 = 34 bytes. This must stay consistent with the symbol bit size set above.
            outBaCnode.InnerText = (2 + ((maxId + 1) * 4)).ToString();
            elNode.InnerText = (maxId + 1).ToString();
            ioStateType.SelectSingleNode(@"Name").Attributes["GUID"].InnerText = "{" + binId.ToString() + "}";
            ioStateNode.SelectSingleNode(@"BaseType").Attributes["GUID"].InnerText = "{" + binId.ToString() + "}";
            XmlHelper.ConsumeAll(_ipItem, doc);
        }

        /// <summary>
        /// Retrieves the named TwinCAT System Manager item variable within the specified module item.
        /// </summary>
        /// <param name="moduleItem">The module item to search within.</param>
        /// <param name="varName">The name of the named variable to retrieve.</param>
        /// <returns>The named TwinCAT System Manager item variable, or null if the variable does not exist.</returns>
        public ITcSmTreeItem GetNamedVar(ITcSmTreeItem moduleItem, string varName)
        {
            // Variable indices of the automation interface are 1-based, hence j + 1. The first
            // argument 0 selects the input variables.
            for (int j = 0; j < moduleItem.get_VarCount(0); j++)
            {
                ITcSmTreeItem varItem = moduleItem.get_Var(0, j + 1);
                if (varItem.Name == varName)
                {
                    return (varItem);
                }
            }
            return (null);
        }

        /// <summary>
        /// Retrieves a subvariable of a TwinCAT module item based on the provided variable item and subvariable name.
        /// </summary>
        /// <param name="varItem">The ITcSmTreeItem object representing the parent variable item.</param>
        /// <param name="varName">The name of the subvariable to retrieve.</param>
        /// <returns>The ITcSmTreeItem object representing the retrieved subvariable item, or null if not found.</returns>
        public ITcSmTreeItem GetSubVarItem(ITcSmTreeItem varItem, string varName)
        {
            for (int j = 0; j < varItem.ChildCount; j++)
            {
                ITcSmTreeItem child = varItem.get_Child(j + 1);
                if (child.Name == varName)
                {
                    return (child);
                }
            }
            return (null);
        }

        /// <summary>
        /// Retrieves the named TwinCAT module item based on the provided module item, variable name, and channel number.
        /// </summary>
        /// <param name="moduleItem">The TwinCAT module item to search for the variable.</param>
        /// <param name="varName">The name of the variable to retrieve.</param>
        /// <param name="chn">The channel number of the variable to retrieve.</param>
        /// <returns>
        /// The TwinCAT named module item with the given variable name and channel number,
        /// or null if not found.
        /// </returns>
        public ITcSmTreeItem GetNamedVar(ITcSmTreeItem moduleItem, string varName, int chn)
        {
            // chn counts matches across top-level variables and their direct children. The nth
            // match, counting from 1, is returned. A chn of 0 or below never reaches zero on
            // decrement, so the method returns null.
            for (int j = 0; j < moduleItem.get_VarCount(0); j++)
            {
                ITcSmTreeItem varItem = moduleItem.get_Var(0, j + 1);
                if (varItem.Name == varName)
                {
                    if (--chn == 0)
                    {
                        return (varItem);
                    }
                }
                else
                {
                    if (varItem.ChildCount > 0)
                    {
                        // Only one level of children is searched, and at most one match per parent
                        // variable is counted.
                        ITcSmTreeItem child = GetSubVarItem(varItem, varName);
                        if (child != null)
                        {
                            if (--chn == 0)
                            {
                                return (child);
                            }
                        }
                    }
                }
            }
            return (null);
        }

        /// <summary>
        /// Handles a special module item by performing specific operations based on its subtype.
        /// </summary>
        /// <param name="moduleItem">The module item to handle.</param>
        /// <param name="ioBusNr">The number of the IO bus that the module item belongs to.</param>
        /// <param name="ioModuleNr">The number of the IO module within the IO bus that the module item belongs to.</param>
        /// <param name="ioBusName">The name of the IO bus that the module item belongs to.</param>
        /// <param name="taskOid">The OID of the task associated with the module item.</param>
        /// <returns>
        /// True if the module item has been handled; otherwise, false.
        /// </returns>
        public bool HandleSpecialModule(ITcSmTreeItem moduleItem, byte ioBusNr, int ioModuleNr, string ioBusName, uint taskOid)
        {
            ITcSmTreeItem outVar, inVar;
            // Each special subtype assumes a fixed variable layout. For this one, output variable
            // 2 and input variable 2 each have 8 children, one per channel. The input child of the
            // same index is linked as the inverted override state.
            if (moduleItem.ItemSubType == 0x2150)
            {
                outVar = moduleItem.get_Var(1, 2);
                inVar = moduleItem.get_Var(0, 2);
                for (int i = 0; i < 8; i++)
                {
                    ITcSmTreeItem unit = CreateMappingObj(ioBusNr, ioModuleNr, i + 1, ioBusName, moduleItem, outVar.get_Child(i + 1), 0, GenerateIoBusObjectID(4), moduleItem.Name + "_Chn" + (i + 1).ToString(), 4, 1, taskOid, 0);
                    LinkIoStateVar(unit, inVar.get_Child(i + 1), BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);
                    // When continuous id numbering is off, each channel of a special module
                    // advances the id offset by the module increment. Each channel therefore
                    // starts its own id block, and curModuleId restarts at 0.
                    if (!mapDiag.useNextIdSelectBox.Checked)
                    {
                        curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
                        curModuleId = 0;
                    }
                }
                return (true);
            }

            if (moduleItem.ItemSubType == 0x2147)
            {
                inVar = moduleItem.get_Var(0, 2);
                for (int i = 0; i < 8; i++)
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, i + 1, ioBusName, moduleItem, inVar.get_Child(i + 1), 1, GenerateIoBusObjectID(3), moduleItem.Name + "_Chn" + (i + 1).ToString(), 3, 1, taskOid, 0);
                    if (!mapDiag.useNextIdSelectBox.Checked)
                    {
                        curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
                        curModuleId = 0;
                    }
                }
                // The second input variable holds channels 9..16, so channel numbers and names
                // continue at i + 9.
                inVar = moduleItem.get_Var(0, 3);
                for (int i = 0; i < 8; i++)
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, i + 9, ioBusName, moduleItem, inVar.get_Child(i + 1), 1, GenerateIoBusObjectID(3), moduleItem.Name + "_Chn" + (i + 9).ToString(), 3, 1, taskOid, 0);
                    if (!mapDiag.useNextIdSelectBox.Checked)
                    {
                        curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
                        curModuleId = 0;
                    }
                }
                return (true);
            }

            if (moduleItem.ItemSubType == 0x2164)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Variables are interleaved per channel. The output of channel i is at 2i + 2,
                    // and its input status is at 2i + 1.
                    outVar = moduleItem.get_Var(1, i * 2 + 2);
                    ITcSmTreeItem unit = CreateMappingObj(ioBusNr, ioModuleNr, i + 1, ioBusName, moduleItem, outVar, 0, GenerateIoBusObjectID(1), moduleItem.Name + "_Chn" + (i + 1).ToString(),
                        1, 1, taskOid, 0);
                    ITcSmTreeItem statusUnit = moduleItem.get_Var(0, i * 2 + 1);
                    LinkIoStateVar(unit, statusUnit, BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoStateOverride, 1);
                    if (!mapDiag.useNextIdSelectBox.Checked)
                    {
                        curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
                        curModuleId = 0;
                    }
                }
                return (true);
            }
            if (moduleItem.ItemSubType == 0x32000A5C)
            {
                for (int i = 0; i < 2; i++)
                {
                    outVar = moduleItem.get_Var(1, i + 1);
                    ITcSmTreeItem unit = CreateMappingObj(ioBusNr, ioModuleNr, i + 1, ioBusName, moduleItem, outVar, 0, GenerateIoBusObjectID(4), moduleItem.Name + "_Chn" + (i + 1).ToString(),
                        4, 1, taskOid, 0);


                    // Each channel has a pair of inputs: 2i + 1 is the override state, linked
                    // inverted, and 2i + 2 is the manual state. The manual state gets its own
                    // read-only object.
                    ITcSmTreeItem statusUnit = moduleItem.get_Var(0, i * 2 + 1);
                    LinkIoStateVar(unit, statusUnit, BACnetObjectType.BinaryOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);



                    outVar = moduleItem.get_Var(0, i * 2 + 2);
                    // This object shares the channel number with the output object above and is
                    // told apart only by its "_ManualState" name.
                    CreateMappingObj(ioBusNr, ioModuleNr, i + 1, ioBusName, moduleItem, outVar, 1, GenerateIoBusObjectID(3), moduleItem.Name + "_ManualState_Chn" + (i + 1).ToString(), 3, 1, taskOid, 0);
                    if (!mapDiag.useNextIdSelectBox.Checked)
                    {
                        curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
                        curModuleId = 0;
                    }

                }
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Maps an IO module to the BACnet server.
        /// </summary>
        /// <param name="moduleItem">The ITcSmTreeItem representing the IO module.</param>
        /// <param name="ioBusNr">The IO bus number.</param>
        /// <param name="ioModuleNr">The IO module number.</param>
        /// <param name="ioBusName">The name of the IO bus.</param>
        /// <param name="taskOid">The task OID.</param>
        /// <param name="wcStateVar">The ITcSmTreeItem representing the WcState variable.</param>
        /// <param name="eCatStateVar">The ITcSmTreeItem representing the ECatState variable.</param>
        public void MapIoModule(ITcSmTreeItem moduleItem, byte ioBusNr, int ioModuleNr, string ioBusName,
            uint taskOid, ITcSmTreeItem wcStateVar, ITcSmTreeItem eCatStateVar)
        {
            int j;
            int varCount = moduleItem.get_VarCount(0);
            int varType = 0;
            bool ignoreBulkType = false;
            int curChannel = 1;
            if (moduleItem.ItemSubType == 0x238B)
            {
                ITcEtherCATSlave ecat = moduleItem as ITcEtherCATSlave;
                // For this subtype the module kind comes from the upper 16 bits of the product
                // code, divided by 1000. Otherwise it comes from the low 16 bits of the subtype.
                // For example, 0x0C1C (3100) gives 3, the analog input kind.
                varType = (int)(ecat.ProductCode >> 16) / 1000;
                ignoreBulkType = true;
            }
            else
            {
                varType = (moduleItem.ItemSubType & 0xffff) / 1000;
            }
            if (ignoreBulkType)
            {
                // For this subtype the module's own WcState and State replace any coupler-level
                // variables passed in.
                wcStateVar = GetNamedVar(moduleItem, "WcState"); //just for the first channel
                eCatStateVar = GetNamedVar(moduleItem, "State");
            }
            // Unchecked options null these out, so LinkIoStateVariables skips those links.
            if (!mapDiag.linkEcatStateBox.Checked)
                eCatStateVar = null;
            if (!mapDiag.linkWcStateBox.Checked)
                wcStateVar = null;
            // Special modules are mapped entirely inside HandleSpecialModule. Falling through
            // would create duplicate objects for the same channels.
            if (HandleSpecialModule(moduleItem, ioBusNr, ioModuleNr, ioBusName, taskOid))
            {
                //ignore most module interface settings cause we have already linked everything
                return;
            }
            /*Treat all input channels*/
            for (j = 0; j < varCount; j++)
            {
                /* Read the complete item */
                ITcSmTreeItem varItem = moduleItem.get_Var(0, j + 1);

                string varXml = varItem.ProduceXml(false);
                /* Use the Xml doc  to Read Symbol, Offset and Byte Size */
                doc.LoadXml(varXml);
                XmlNode varType_ = doc.SelectSingleNode(@"/TreeItem/VarDef/VarType");
                string varType__ = varType_.InnerText;

                if (varType__ == "BIT" && varType == 1)
                {
                    // These bits are status values, not channels, so they are skipped and do not
                    // consume a channel number.
                    if (varItem.Name == "WcState" || (varItem.Name == "InputToggle"))
                    {
                        //ignore wc state
                        continue;
                    }
                    /*We need to create an BI Object*/

                    ITcSmTreeItem objItem = CreateMappingObj(ioBusNr, ioModuleNr, curChannel, ioBusName, moduleItem, varItem, 1,
                                                GenerateIoBusObjectID(3), moduleItem.Name + "_Chn" + curChannel.ToString(), 3, 1, taskOid, 0);
                    curChannel++;
                    LinkIoStateVariables(wcStateVar, eCatStateVar, objItem, null, BACnetObjectType.BinaryInput);
                }
                else if (varType__ == "INT16" && varType == 3)
                {
                    ITcSmTreeItem objItem = CreateMappingObj(ioBusNr, ioModuleNr, curChannel, ioBusName, moduleItem, varItem, 1,
                                                GenerateIoBusObjectID(0), moduleItem.Name + "_Chn" + curChannel.ToString(), 0, 16, taskOid, defaultResolution);

                    ITcSmTreeItem isVarItem = null;

                    if (!ignoreBulkType)
                    {
                        if (mapDiag.linkStatusBox.Checked)
                        {
                            // The variable just before the analog value is taken as its status
                            // word. This relies on the status-then-value order. With j = 0, index
                            // 0 is passed to get_Var.
                            isVarItem = moduleItem.get_Var(0, j);
                        }

                    }
                    else
                    {
                        // Range bits are looked up by channel number, so the nth match belongs to
                        // the nth analog channel.
                        ITcSmTreeItem underRange = GetNamedVar(moduleItem, "Underrange", curChannel);
                        ITcSmTreeItem overRange = GetNamedVar(moduleItem, "Overrange", curChannel);
                        if (mapDiag.linkStatusBox.Checked)
                            if (underRange != null)
                            {
                                LinkIoStateVar(objItem, underRange, BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoStatus, 1);
                                if (overRange != null)
                                {
                                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.RawIoStatus);
                                    ITcSmTreeItem eVar = GetBacVar(objItem, eDesc);
                                    // Overrange is linked into the same RawIoStatus variable as
                                    // underrange, at bit offset 1, while underrange sits at offset
                                    // 0.
                                    _ipSysMan.LinkVariables(eVar.PathName, overRange.PathName, 1, 0, 1);
                                }
                            }
                    }
                    LinkIoStateVariables(wcStateVar, eCatStateVar, objItem, isVarItem, BACnetObjectType.AnalogInput);
                    /*Now link all the state variables*/
                    curChannel++;
                }
            }

            varCount = moduleItem.get_VarCount(1);
            // Output channel numbering restarts at 1, independent of the inputs.
            curChannel = 1; //No wcState thingy here since thats a output variable

            if (moduleItem.ItemSubType == 0x743)
            {
                // This subtype is forced to the bit-output kind whatever its subtype number would
                // give.
                varType = 2;//It's a bit BO

            }

            for (j = 0; j < varCount; j++)
            {
                /* Read the complete item */
                ITcSmTreeItem varItem = moduleItem.get_Var(1, j + 1);

                string varXml = varItem.ProduceXml(false);
                /* Use the Xml doc  to Read Symbol, Offset and Byte Size */
                doc.LoadXml(varXml);
                XmlNode varType_ = doc.SelectSingleNode(@"/TreeItem/VarDef/VarType");
                string varType__ = varType_.InnerText;

                if (varType__ == "BIT" && varType == 2)
                {

                    /*We need to create an BO Object*/

                    ITcSmTreeItem objItem = CreateMappingObj(ioBusNr, ioModuleNr, curChannel, ioBusName, moduleItem, varItem, 0,
                                                GenerateIoBusObjectID(4), moduleItem.Name + "_Chn" + curChannel.ToString(), 4, 1, taskOid, 0);
                    curChannel++;
                    /*Now link all the state variables*/
                    LinkIoStateVariables(wcStateVar, eCatStateVar, objItem, null, BACnetObjectType.BinaryOutput);
                }
                else if (varType__ == "INT16" && varType == 4)
                {
                    ITcSmTreeItem objItem = CreateMappingObj(ioBusNr, ioModuleNr, curChannel, ioBusName, moduleItem, varItem, 0,
                                                GenerateIoBusObjectID(1), moduleItem.Name + "_Chn" + curChannel.ToString(), 1, 16, taskOid, defaultResolution);
                    curChannel++;
                    // An analog output has no RawIoECATState in the revisions' descriptions, so its
                    // EtherCAT state is not linked.
                    LinkIoStateVariables(wcStateVar, null, objItem, null, BACnetObjectType.AnalogOutput);

                    if (moduleItem.ItemSubType == 0x320011FA)
                    {
                        // For this subtype the input variable at the output's index j serves as
                        // the channel's override state.
                        ITcSmTreeItem StatusVar = moduleItem.get_Var(0, j);
                        if (mapDiag.linkStatusOverrideSelectBox.Checked)
                        {
                            LinkIoStateVar(objItem, StatusVar, BACnetObjectType.AnalogOutput, BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);
                        }
                    }
                }
            }
            // A normal module advances the id offset once per module, not once per channel.
            if (!mapDiag.useNextIdSelectBox.Checked)
            {
                curModuleIdOffset += (uint)mapDiag.modIncBox.Value;
                curModuleId = 0;
            }
        }
        /// <summary>
        /// Links the IO state variables of the BACnet server settings control.
        /// </summary>
        /// <param name="wcStateVar">The ITcSmTreeItem representing the WcState variable.</param>
        /// <param name="eCatStateVar">The ITcSmTreeItem representing the ECatState variable.</param>
        /// <param name="bacObj">The BACnet object to link the state variables to.</param>
        /// <param name="stateVar">The ITcSmTreeItem representing the state variable to link.</param>
        /// <param name="objType">The type of BACnet object being linked.</param>
        private void LinkIoStateVariables(ITcSmTreeItem wcStateVar, ITcSmTreeItem eCatStateVar, ITcSmTreeItem bacObj, ITcSmTreeItem stateVar, BACnetObjectType objType)
        {
            // Bit widths are fixed per property: 8 for the status, 1 for the working counter, and
            // 16 for the EtherCAT state.
            if (stateVar != null)
                LinkIoStateVar(bacObj, stateVar, objType, BACnetPropertyIdentifier.RawIoStatus, 8);
            if (wcStateVar != null)
                LinkIoStateVar(bacObj, wcStateVar, objType, BACnetPropertyIdentifier.RawIoWcState, 1);
            if (eCatStateVar != null)
                LinkIoStateVar(bacObj, eCatStateVar, objType, BACnetPropertyIdentifier.RawIoECATState, 16);
        }

        /// <summary>
        /// Retrieves a specific BACnet variable based on the provided PropEntryDesc.
        /// </summary>
        /// <param name="bacObj">The BACnet object containing the variable.</param>
        /// <param name="eDesc">The PropEntryDesc representing the desired variable.</param>
        /// <returns>The ITcSmTreeItem representing the retrieved BACnet variable, or null if not found.</returns>
        private ITcSmTreeItem GetBacVar(ITcSmTreeItem bacObj, PropEntryDesc eDesc)
        {
            // The search covers output variables only (direction 1), because linked state
            // properties are outputs of the object.
            for (int index = 0; index < bacObj.get_VarCount(1); index++)
            {
                ITcSmTreeItem outputVar = bacObj.get_Var(1, index + 1);
                if (outputVar.Name == eDesc.propName)
                {
                    return (outputVar);
                }
            }
            return (null);
        }

        /// <summary>
        /// Links a specific I/O state variable to a BACnet object, allowing for synchronization of values between the IO variable and the BACnet object.
        /// </summary>
        /// <param name="bacObj">The BACnet object to which the I/O state variable needs to be linked.</param>
        /// <param name="stateVar">The I/O state variable that needs to be linked to the BACnet object.</param>
        /// <param name="objType">The type of the BACnet object being linked.</param>
        /// <param name="prop">The BACnet property identifier for the I/O state variable.</param>
        /// <param name="bitSize">The size of the I/O state variable in bits.</param>
        private void LinkIoStateVar(ITcSmTreeItem bacObj, ITcSmTreeItem stateVar, BACnetObjectType objType, BACnetPropertyIdentifier prop, int bitSize)
        {
            String xml = bacObj.ProduceXml(true);
            /* Use the Xml doc  to Read Symbol, Offset and Byte Size */
            doc.LoadXml(xml);

            // The property id is cut to 16 bits before lookup.
            PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((uint)(ushort)prop);

            // The output symbol for the property is added only when missing. It must be consumed
            // into the object before GetBacVar can find it, or eVar would be null.
            if (!ProcessDataServerCfg.isPropProcessOutputDataActive(doc, eDesc.propType.ToString(), false))
            {
                ProcessDataServerCfg.AddOutputSymbol(doc, (ushort)prop, (ushort)objType, false);
                XmlHelper.ConsumeAll(bacObj, doc);
            }

            ITcSmTreeItem eVar = GetBacVar(bacObj, eDesc);
            _ipSysMan.LinkVariables(eVar.PathName, stateVar.PathName, 0, 0, bitSize);
        }

        /// <summary>
        /// Sets the number of progress bars count.
        /// </summary>
        /// <param name="count">The count value for the progress bars.</param>
        private void SetProgressBarCount(int count)
        {
            maxIoModules = count;
            // The progress bar belongs to the UI thread. CreateAutoMapping runs elsewhere, so
            // every access is marshalled with BeginInvoke.
            progressDialog.progressBar1.BeginInvoke(new MethodInvoker(delegate { progressDialog.progressBar1.Minimum = 0; }));
            progressDialog.progressBar1.BeginInvoke(new MethodInvoker(delegate { progressDialog.progressBar1.Maximum = maxIoModules; }));
            progressDialog.progressBar1.BeginInvoke(new MethodInvoker(delegate { progressDialog.progressBar1.Step = 1; }));
        }

        /// <summary>
        /// Performs a single step of the progress tracking.
        /// </summary>
        private void PerformProgessStep()
        {
            progressDialog.progressBar1.BeginInvoke(new MethodInvoker(delegate { progressDialog.progressBar1.PerformStep(); }));
        }

        /// <summary>
        /// Saves an I/O bus variable link by specifying the I/O bus number and the path names.
        /// </summary>
        /// <param name="ioBusNr">The number of the IO bus.</param>
        /// <param name="pathName1">The path name of the first variable.</param>
        /// <param name="pathName2">The path name of the second variable.</param>
        private void SaveIoBusVariableLink(byte ioBusNr, String pathName1, String pathName2)
        {
            // This assumes an IoBusMapping entry with this number was already appended to mdoc.
            // Otherwise node is null and AppendChild throws.
            XmlNode node = mdoc.SelectSingleNode(@"/Xml/IoBusMapping[./IoBusNr='" + ioBusNr + "']");

            XmlNode mappingNode = mdoc.CreateNode(XmlNodeType.Element,
                                        "BACnetMappingVariableLink", "");
            XmlNode pathName1Node = mdoc.CreateNode(XmlNodeType.Element,
                                       "PathName1", "");
            pathName1Node.InnerText = pathName1;
            mappingNode.AppendChild(pathName1Node);
            XmlNode pathName2Node = mdoc.CreateNode(XmlNodeType.Element,
                                       "PathName2", "");
            pathName2Node.InnerText = pathName2;
            mappingNode.AppendChild(pathName2Node);
            node.AppendChild(mappingNode);
        }

        /// <summary>
        /// Determines whether a given I/O bus is mapped in the system.
        /// </summary>
        /// <param name="ioBusName">The name of the I/O bus.</param>
        /// <returns>True if the I/O bus is mapped, false otherwise.</returns>
        public bool IsMapped(string ioBusName)
        {
            /*If appended .. we serve the whole box*/
            if (ioBusName.LastIndexOf(" [") != -1)
            {
                ioBusName = ioBusName.Substring(0, ioBusName.LastIndexOf(" ["));
            }
            // The extension data is re-read on every call, so the result reflects the last
            // consumed state and not the in-progress mdoc.
            XmlDocument mdoc1 = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);
            // The name is inserted into XPath unescaped. A name containing an apostrophe breaks
            // the query.
            XmlNode node = mdoc1.SelectSingleNode(@"/Xml/IoBusMapping[./IoBusName='" + ioBusName + "']");
            if (node != null)
                return (true);
            else
                return (false);
        }

        /// <summary>
        /// Creates automatic mapping for I/O bus.
        /// </summary>
        /// <param name="para">The parameters for creating automatic mapping.</param>
        public void CreateAutoMapping(object para)
        {
            // This runs with an object parameter so it can be started as a thread. UI work
            // therefore goes through BeginInvoke or Invoke, except the mapping dialog shown here.
            CreateAutoMappingParameter para_ = (CreateAutoMappingParameter)para;
            string ioBusName = para_.ioBusName;
            // Map all TwinCAT IO modules to the BACnet server
            mapDiag = new IoBusMappingDialog();
            mapDiag.Name = "Mapping configuration (" + ioBusName + ")";
            mapDiag.ShowDialog();
            if (mapDiag.DialogResult != DialogResult.OK)
                return;
            this.BeginInvoke(new MethodInvoker(delegate { progressDialog.Text = "Io Automapping in Progress ...";}));
            this.BeginInvoke(new MethodInvoker(delegate { progressDialog.Show(); }));

            try
            {
                // An unparsable resolution falls back to 1.
                defaultResolution = ParseHelper.ParseSingle(mapDiag.resolutionTextBox.Text);
            }
            catch (Exception)
            {
                defaultResolution = 1;
            }

            // With continuous numbering, curModuleId and its offset carry over from earlier runs
            // instead of restarting at the start id.
            if (!mapDiag.useNextIdSelectBox.Checked)
            {
                curModuleId = 0;
                curModuleIdOffset = (uint)mapDiag.startIdBox.Value;
            }

            mdoc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);
            ITcSmTreeItem item = null;
            if (ioBusName != null)
            {
                item = mapItemCache[para_.SelectedIndex];
            }
            if (item != null)
            {
                // The used-id table is rebuilt from the current server objects, so new ids avoid
                // both existing and newly created ones.
                ClearUsedObjIDTable();
                InitUsedObjIDTable(_ipItem);

                // An empty or missing extension document gets a root element, so that later "/Xml"
                // selections succeed.
                if (mdoc.SelectSingleNode(@"/Xml") == null)
                {
                    mdoc.LoadXml("<Xml></Xml>");
                }
                XmlNode ioNode = mdoc.CreateNode(XmlNodeType.Element, "IoBusMapping", "");
                XmlNode ioBusPathnameNode = mdoc.CreateNode(XmlNodeType.Element,
                                            "IoBusName", "");
                ioBusPathnameNode.InnerText = ioBusName;
                ioNode.AppendChild(ioBusPathnameNode);
                byte curId = GetFreeIoBusId();
                XmlNode ioBusNrNode = mdoc.CreateNode(XmlNodeType.Element,
                                           "IoBusNr", "");
                ioBusNrNode.InnerText = curId.ToString();
                ioNode.AppendChild(ioBusNrNode);

                // The bus entry must be in mdoc before any module is mapped, because
                // SaveIoBusVariableLink looks it up by bus number.
                mdoc.SelectSingleNode("/Xml").AppendChild(ioNode);
                if (mapDiag.createStructViewBox.Checked)
                {
                    viewObj = _ipItem.CreateChild("IoBus_" + curId.ToString() + "_" + ioBusName, 48, "", XmlHelper.GetRevCLSID(_ipItem, 0x0306021D));
                    viewObj.Name = "IoBus_" + curId.ToString() + "_" + ioBusName;
                    String xml1 = viewObj.ProduceXml(false);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml1);
                    BACnetObjectIdentifier obj = new BACnetObjectIdentifier(GenerateNewID((ushort)BACnetObjectType.StructuredView));
                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", obj.objId);
                    XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "IoBus_" + curId.ToString() + "_" + ioBusName);
                    XmlHelper.ConsumeParameters(viewObj, doc);

                    SaveCreatedItem(curId, ioBusName, viewObj);
                }
                else
                {
                    //Discard
                    viewObj = null;
                }
                uint taskOid = 0;
                ITcSmTreeItem wcStateVar = null;
                ITcSmTreeItem eCatStateVar = null;
                if (isEcatItem(item))
                {
                    // The total counts the modules of every box, including mapping boxes that are
                    // skipped, so the bar may not reach its maximum.
                    maxIoModules = 0;
                    for (int i = 0; i < item.ChildCount; i++)
                    {
                        ITcSmTreeItem child = item.get_Child(i + 1);
                        maxIoModules += child.ChildCount;
                    }
                    SetProgressBarCount(maxIoModules);
                    int ioModuleNr = 0;
                    for (int i = 0; i < item.ChildCount; i++)
                    {
                        ITcSmTreeItem child = item.get_Child(i + 1);
                        if (isEcatMappingItem(child))
                        {
                            //ignore box
                            continue;
                        }
                        for (int j = 0; j < child.ChildCount; j++)
                        {
                            // A module that fails is skipped so that the rest of the bus still
                            // maps. Objects it created before failing remain.
                            try
                            {
                                ITcSmTreeItem moduleItem = child.get_Child(j + 1);
                                ITcEtherCATSlave ecat = moduleItem as ITcEtherCATSlave;

                                // Bus couplers are not mapped
                                if (ecat == null || (ecat.ProductCode != 0x04E22C22 && ecat.ProductCode != 0x047E2C22))
                                    MapIoModule(moduleItem, curId, ioModuleNr, ioBusName, taskOid, wcStateVar, eCatStateVar);
                                ioModuleNr++;
                            }
                            catch (Exception)
                            {
                                //ignore
                            }

                            PerformProgessStep();
                            if (progressDialog.DialogResult == DialogResult.Abort)
                            {
                                // On abort the partial state is saved first. RemoveIoBusMapping
                                // then runs on the UI thread and undoes the bus entry by name.
                                XmlHelper.ConsumeExtensionXml(_ipExtension, _extOwner, mdoc);
                                this.BeginInvoke(new MethodInvoker(delegate { RemoveIoBusMapping(ioBusName); }));
                                this.BeginInvoke(new MethodInvoker(delegate { progressDialog.Close(); }));
                                return;
                            }
                        }
                    }
                }
                else
                {
                    //In order to link CouplerStates see if there is a wcState or eCatState
                    if (isEcatMappingItem(item))
                    {
                        // Coupler-level working counter and state are taken at fixed input
                        // positions 2 and 4 and passed to every module.
                        wcStateVar = item.get_Var(0, 2);
                        eCatStateVar = item.get_Var(0, 4);
                        LinkCouplerState(item, curId);
                    }
                    if (item.ItemSubType == 0x25E4)
                    {
                        ITcSmTreeItem outputVar = GetNamedVar(item, "BusState");
                        if (outputVar != null)
                        {
                            LinkCouplerStateVar(outputVar, curId);
                        }
                    }
                    if (item.ItemSubType == 0x25E7)
                    {
                        LinkCouplerState(item, curId);
                    }
                    if (item.ItemSubType == 0x2329 || item.ItemSubType == 0x232A || item.ItemSubType == 0x232D || item.ItemSubType == 0x2334)
                    {
                        LinkCouplerState(item, curId);
                        LinkBoxState(item, curId);
                    }

                    SetProgressBarCount(item.ChildCount);
                    for (int i = 0; i < item.ChildCount; i++)
                    {
                        try
                        {
                            ITcSmTreeItem moduleItem = item.get_Child(i + 1);
                            MapIoModule(moduleItem, curId, i, ioBusName, taskOid, wcStateVar, eCatStateVar);
                        }
                        catch (Exception)
                        {
                            //ignore
                        }
                        PerformProgessStep();
                        if (progressDialog.DialogResult == DialogResult.Abort)
                        {
                            XmlHelper.ConsumeExtensionXml(_ipExtension, _extOwner, mdoc);
                            this.BeginInvoke(new MethodInvoker(delegate { RemoveIoBusMapping(ioBusName); }));
                            this.BeginInvoke(new MethodInvoker(delegate { progressDialog.Close(); }));
                            return;
                        }
                    }
                }
                XmlHelper.ConsumeExtensionXml(_ipExtension, _extOwner, mdoc);
            }
            // Invoke blocks until the dialog is closed, so it is gone before the drop lists
            // refresh.
            progressDialog.Invoke(new MethodInvoker(CloseIoProcessDialog));
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate { UpdatePlcMapDropList(); }));
                this.BeginInvoke(new MethodInvoker(delegate { UpdateEcatMapDropList(); }));
            }
            catch (Exception)
            {
                //ignore
            }

        }

        /// <summary>
        /// Closes the IO process dialog.
        /// </summary>
        private void CloseIoProcessDialog() { progressDialog.Close(); }

        /// <summary>
        /// Links the coupler state of the specified mapping item.
        /// </summary>
        /// <param name="mapItem">The mapping item whose first input variable is linked.</param>
        /// <param name="ioBusNr">The IO bus number.</param>
        private void LinkCouplerState(ITcSmTreeItem mapItem,  byte ioBusNr)
        {
            if (!mapDiag.linkCouplerStateBox.Checked)
                return;
            // 0xff means no free IoBusState slot, and indexing the array with it would go out of
            // range.
            if (ioBusNr == 0xff)
            {
                return;
            }
            ITcSmTreeItem mapVar = mapItem.get_Var(0, 1);
            ITcSmTreeItem parent = _ipItem.Parent;
            // The bus number selects the element of the IoBusState output array, so it must stay
            // below the array length set by ResizeIoBusStatusDataAreaSize.
            string pathName2 = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr.ToString() + "]^couplerState";
            _ipSysMan.LinkVariables(mapVar.PathName, pathName2, 0, 0, 16);
            // The link is recorded under the bus entry so the mapping can later be traced back to
            // this bus.
            SaveIoBusVariableLink(ioBusNr, mapVar.PathName, pathName2);
        }
    }
}
