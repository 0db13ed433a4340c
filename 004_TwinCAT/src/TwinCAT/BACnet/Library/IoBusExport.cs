/*
 * Generates PLC declaration text that maps I/O bus terminals to BACnet function block instances,
 * one generated program per I/O bus found in the system manager tree. ExpExportIoBus drives the
 * process: it collects bus items with InitIoBusInfo, skips buses already listed in the extension
 * XML, and sets the shared curSection and curInstances. It then writes the program head, walks the
 * bus with MapIoBus, MapIoModule and HandleSpecialModule, appends the stored link variables and
 * writes the body. Each mapping entry is a declaration whose trailing comment holds link
 * attributes. CreateMappingObj opens that comment, the LinkIoState* helpers add to it and
 * MappingObjEnd closes it, so these must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TCatSysManagerLib;
using System.Xml;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;
using System.Windows.Forms;
using System.IO;

namespace TwinCAT.BACnet.Library
{
    public class IoBusExport
    {
        /// <summary>
        /// The export's anchor item: its PathName is the prefix of every IoBusState link target,
        /// and its extension XML lists buses that are already mapped.
        /// </summary>
        protected ITcSmTreeItem _ipItem;
        private ITcSysManager2 _ipSysMan;
        private string _serverInstanceName;
        /// <summary>
        /// One XmlDocument is reused to parse the ProduceXml output of each channel variable, so
        /// each LoadXml call replaces the previous content.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        private float defaultResolution = 1.0f;
        private int maxIoModules;
        /// <summary>
        /// Extra BYTE declarations per bus number that carry coupler/box state links and the
        /// structured view path; GetIoBusDummyVar emits them after the bus's modules.
        /// </summary>
        private Dictionary<byte, List<string>> ioBusDummyVars = new Dictionary<byte, List<string>>();
        /// <summary>
        /// Counts across every bus on this instance, so each generated _nIoBusLinkDef name is
        /// unique within the whole export, not just within one bus.
        /// </summary>
        private int dummyVarIdx = 0;

        public IoBusExport(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan, string serverInstanceName)
        {
            _ipItem = ipItem;
            _ipSysMan = ipSysMan;
            _serverInstanceName = serverInstanceName;
        }

        /// <summary>
        /// Target of all Append calls; both fields stay null until ExpExportIoBus sets them, so the
        /// mapping methods may only run inside that loop.
        /// </summary>
        private StringBuilder curSection; 
        private List<string> curInstances;

        /// <summary>
        /// Appends a tab, the instance declaration and the bus, module and channel attributes, then
        /// leaves the "(* ~" comment open so callers can add more link attributes before
        /// MappingObjEnd. Binary and analog inputs and outputs get a LINKPATH to the raw variable.
        /// AnalogValue and any other type get no raw link. The sanitised name is also recorded in
        /// curInstances.
        /// </summary>
        public void CreateMappingObj(byte ioBusNr, int ioModuleNr, int ioModuleChn, ITcSmTreeItem item, ITcSmTreeItem ecatVar,
                                     int nInOut, string objName, BACnetObjectType objType, int size, float resolution)
        {
            string objId = new ValidVarName(objName).ToString();
            curSection.Append("\t" + objId + " : FB_BACnet_" + objType.ToString() + "; (* ~ {BACnet_IoBusNr : " + ioBusNr + " : NOLINK}" +
                                                                                         "{BACnet_IoModuleNr : " + ioModuleNr + " : NOLINK}" +
                                                                                         "{BACnet_IoModuleChn : " + ioModuleChn + " : NOLINK}");
            curInstances.Add(objId);

            switch (objType)
            {
                case BACnetObjectType.BinaryInput:
                    curSection.Append("{BACnet_RawIoBinaryBoolValue : " + ecatVar.PathName + ":LINKPATH}");
                    break;
                case BACnetObjectType.BinaryOutput:
                    curSection.Append("{BACnet_RawIoBinaryBoolValue : " + ecatVar.PathName + ":LINKPATH}");
                    break;
                case BACnetObjectType.AnalogInput:
                    curSection.Append("{BACnet_RawIoAnalogSignedValue : " + ecatVar.PathName + ":LINKPATH}");
                    break;
                case BACnetObjectType.AnalogValue:
                    break;
                case BACnetObjectType.AnalogOutput:
                    curSection.Append("{BACnet_RawIoAnalogSignedValue : " + ecatVar.PathName + ":LINKPATH}");
                    break;
            }
        }

        /// <summary>
        /// Closes the attribute comment opened by CreateMappingObj or by a raw AT declaration and
        /// ends the line.
        /// </summary>
        public void MappingObjEnd()
        {
            curSection.AppendLine(" *)");
        }

        /// <summary>
        /// Scans the item's input variables (direction 0), whose indices start at 1, and returns
        /// the first one with the exact name, or null if none match.
        /// </summary>
        public ITcSmTreeItem GetNamedVar(ITcSmTreeItem moduleItem, string varName)
        {
            for (int i = 0; i < moduleItem.get_VarCount(0); i++)
            {
                ITcSmTreeItem item = moduleItem.get_Var(0, i + 1);

                if (item.Name == varName)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only the direct children of a variable, using 1-based child indices, and
        /// returns the first exact name match or null.
        /// </summary>
        public ITcSmTreeItem GetSubVarItem(ITcSmTreeItem varItem, string varName)
        {
            for (int i = 0; i < varItem.ChildCount; i++)
            {
                ITcSmTreeItem item = varItem.get_Child(i + 1);

                if (item.Name == varName)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the chn-th input variable named varName. Each top-level variable is tested
        /// first, and if its name differs, its direct children are searched with GetSubVarItem. At
        /// most one match is counted per top-level variable. For example, with chn = 2 and channel
        /// structs "A" and "B" that each contain "Underrange", the first match drops chn to 1 and
        /// the second returns B's child. A chn of 0 or less never reaches zero and yields null.
        /// </summary>
        public ITcSmTreeItem GetNamedVar(ITcSmTreeItem moduleItem, string varName, int chn)
        {
            for (int i = 0; i < moduleItem.get_VarCount(0); i++)
            {
                ITcSmTreeItem item = moduleItem.get_Var(0, i + 1);

                if (item.Name == varName)
                {
                    chn--;

                    if (chn == 0)
                    {
                        return item;
                    }
                }
                else if (item.ChildCount > 0)
                {
                    ITcSmTreeItem subVarItem = GetSubVarItem(item, varName);

                    if (subVarItem != null)
                    {
                        chn--;

                        if (chn == 0)
                        {
                            return subVarItem;
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Writes a hand-made mapping for module types recognised by ItemSubType and returns true,
        /// so MapIoModule skips its generic channel scan. It returns false for any other module,
        /// and also when a recognised module has an unexpected variable count. In that case nothing
        /// has been appended yet, and the generic scan runs instead.
        /// </summary>
        public bool HandleSpecialModule(ITcSmTreeItem moduleItem, byte ioBusNr, int ioModuleNr)
        {
            // BK9100, BK9103 (Outputs only)
            if ((moduleItem.ItemSubType == 8528))
            {
                // The second output variable holds the eight raw bits as children 1..8, and the
                // second input variable holds the matching eight state bits.
                ITcSmTreeItem rawIOVarItem = moduleItem.get_Var(1, 2);
                ITcSmTreeItem ioStateVarItem = moduleItem.get_Var(0, 2);

                // Each of the eight outputs gets its own BinaryOutput instance with channels 1..8.
                // Its state bit is linked as inverted override with width 1.
                for (int i = 0; i < 8; i++)
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, i + 1, moduleItem, rawIOVarItem.get_Child(i + 1), 0, moduleItem.Name
                         + "_Chn" + (i + 1), BACnetObjectType.BinaryOutput, 1, 0);

                    LinkIoStateVar(ioStateVarItem.get_Child(i + 1), BACnetObjectType.BinaryOutput,
                        BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);

                    MappingObjEnd();
                }

                return true;
            }

            // KL1104, KL1114, KL1808, KL1818
            if (moduleItem.ItemSubType == 8519)
            {
                // Inputs 2 and 3 each hold eight bit children; the two loops map them as channels
                // 1..8 and 9..16.
                ITcSmTreeItem HexAsBoolVarItem = moduleItem.get_Var(0, 2);
                string varName = HexAsBoolVarItem.Name;

                for (int i = 0; i < 8; i++)
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, i + 1, moduleItem, HexAsBoolVarItem.get_Child(i + 1), 1, moduleItem.Name
                        + "_Chn" + (i + 1), BACnetObjectType.BinaryInput, 1, 0);

                    MappingObjEnd();
                }

                HexAsBoolVarItem = moduleItem.get_Var(0, 3);

                for (int i = 0; i < 8; i++)
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, i + 9, moduleItem, HexAsBoolVarItem.get_Child(i + 1), 1, moduleItem.Name
                        + "_Chn" + (i + 9), BACnetObjectType.BinaryInput, 1, 0);

                    MappingObjEnd();
                }

                return true;
            }

            // KL2808
            if (moduleItem.ItemSubType == 8548)
            {
                // Output variables are paired per channel: for channel i the raw bit is output
                // index 2i+2 and the state is input index 2i+1. For example, i = 3 uses output 8
                // and input 7. The name suffix uses i (_Chn0.._Chn7) while the channel attribute
                // is i + 1.
                for (int i = 0; i < 8; i++)
                {
                    ITcSmTreeItem rawIOVarItem = moduleItem.get_Var(1, (i * 2) + 2);

                    CreateMappingObj(ioBusNr, ioModuleNr, i + 1, moduleItem, rawIOVarItem, 0, moduleItem.Name
                        + "_Chn" + i, BACnetObjectType.BinaryOutput, 1, 0);

                    ITcSmTreeItem ioStateVarItem = moduleItem.get_Var(0, (i * 2) + 1);   

                    LinkIoStateVar(ioStateVarItem, BACnetObjectType.BinaryOutput,
                        BACnetPropertyIdentifier.RawIoStateOverride, 1);

                    MappingObjEnd();
                }

                return true;
            }

            // EY2004
            if (moduleItem.ItemSubType == 838863452)
            {
                // Two channels are numbered 0 and 1, both in the attribute and in the name. Each
                // gets a BinaryOutput on output i+1 with inverted override state from input 2i+1,
                // plus a _ManualState BinaryInput read from input 2i+2.
                for (int i = 0; i < 2; i++)
                {
                    ITcSmTreeItem rawIOVarItem = moduleItem.get_Var(1, i + 1);

                    CreateMappingObj(ioBusNr, ioModuleNr, i, moduleItem, rawIOVarItem, 0, moduleItem.Name
                        + "_Chn" + i, BACnetObjectType.BinaryOutput, 1, 0);

                    ITcSmTreeItem ioStateVarItem = moduleItem.get_Var(0, (i * 2) + 1);

                    LinkIoStateVar(ioStateVarItem, BACnetObjectType.BinaryOutput,
                        BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);

                    MappingObjEnd();

                    rawIOVarItem = moduleItem.get_Var(0, (i * 2) + 2);

                    CreateMappingObj(ioBusNr, ioModuleNr, i, moduleItem, rawIOVarItem, 1, moduleItem.Name
                        + "_ManualState_Chn" + i, BACnetObjectType.BinaryInput, 1, 0);

                    MappingObjEnd();
                }

                return true;
            }

            // DALI master, slave
            if (moduleItem.ItemSubType == 6811)
            {
                // Exactly two input and two output variables are required. Each direction is
                // declared as one located structure whose first 8 bits link to variable 1, and
                // variable 2 fills 16 bits starting at bit 16.
                if ((moduleItem.get_VarCount(0) != (int)2) || (moduleItem.get_VarCount(1) != (int)2))
                {
                    return false;
                }

                string topIOName = new ValidVarName(moduleItem.Name + "_In").ToString();
                curSection.Append("\t" + topIOName + " AT%I*:ST_DALIV2InData; (* ~");

                ITcSmTreeItem treeItem = moduleItem.get_Var(0, 1);
                curSection.Append("{ExtLink<0;0;8> : " + treeItem.PathName + " : }");

                treeItem = moduleItem.get_Var(0, 2);
                curSection.Append("{ExtLink<16;0;16> : " + treeItem.PathName + " : }");

                MappingObjEnd();

                topIOName = new ValidVarName(moduleItem.Name + "_Out").ToString();
                curSection.Append("\t" + topIOName + " AT%Q*:ST_DALIV2OutData; (* ~");

                treeItem = moduleItem.get_Var(1, 1);
                curSection.Append("{ExtLink<0;0;8> : " + treeItem.PathName + " : }");

                treeItem = moduleItem.get_Var(1, 2);
                curSection.Append("{ExtLink<16;0;16> : " + treeItem.PathName + " : }");

                MappingObjEnd();

                return true;
            }

            // Fieldbus slaves
            if ((moduleItem.ItemSubType & 0xffff) == 6301)
            {
                // Only the low 16 bits of the subtype are compared. The 24-byte arrays are filled
                // from 23 variables: for i = 0 and 1, variable 1 supplies bytes 0 and 1 (link
                // offsets 0 and 8), and for i ≥ 2, variable i supplies one byte from offset 0. For
                // example, i = 5 gives ExtLink<40;0;8> on variable 5.
                if ((moduleItem.get_VarCount(0) != 23) || (moduleItem.get_VarCount(1) != 23))
                {
                    return false;
                }

                string topIOName = new ValidVarName(moduleItem.Name + "_In").ToString();
                curSection.Append("\t" + topIOName + " AT%I*:ARRAY [1..24] OF BYTE; (* ~");

                for (int i = 0; i < 24; i++)
                {
                    ITcSmTreeItem treeItem = moduleItem.get_Var(0, (i <= 1) ? 1 : i);
                    int bitOffs = i * 8;
                    int linkOffs = (i <= 1) ? (i * 8) : 0;
                    curSection.Append("{ExtLink<" + bitOffs + ";" + linkOffs + ";8> : " + treeItem.PathName + " : }");
                }

                MappingObjEnd();

                topIOName = new ValidVarName(moduleItem.Name + "_Out").ToString();
                curSection.Append("\t" + topIOName + " AT%Q*:ARRAY [1..24] OF BYTE; (* ~");

                for (int i = 0; i < 24; i++)
                {
                    ITcSmTreeItem treeItem = moduleItem.get_Var(1, (i <= 1) ? 1 : i);
                    int bitOffs = i * 8;
                    int linkOffs = (i <= 1) ? (i * 8) : 0;

                    curSection.Append("{ExtLink<" + bitOffs + ";" + linkOffs + ";8> : " + treeItem.PathName + " : }");
                }

                MappingObjEnd();

                return true;
            }

            // KL6581, KL6583, EnOcean EnFuse@USB, Heartbeat TwinCAT BSD
            if (((moduleItem.ItemSubType & 0xffff) == 6021) || (moduleItem.ItemSubType == 6581) || (moduleItem.ItemSubType == 6583))
            {
                // Needs 12 variables per direction; each one becomes one byte at bit offset i*8 of
                // the located structure, e.g. i = 11 gives ExtLink<88;0;8>.
                if ((moduleItem.get_VarCount(0) != 12) || (moduleItem.get_VarCount(1) != 12))
                {
                    return false;
                }

                // The KL6581 structure types are the default; subtypes whose low 16 bits are 6021
                // use the EnOcean types instead.
                string dataType = "KL6581_Input";
                string dataTypeOut = "KL6581_Output";

                if ((moduleItem.ItemSubType & 0xffff) == 6021)
                {
                    dataType = "ST_EnOceanInData";
                    dataTypeOut = "ST_EnOceanOutData";
                }

                string topIOName = new ValidVarName(moduleItem.Name + "_In").ToString();
                curSection.Append("\t" + topIOName + " AT%I*:" + dataType + "; (* ~");

                for (int i = 0; i < 12; i++)
                {
                    ITcSmTreeItem treeItem = moduleItem.get_Var(0, i + 1);
                    int bitOffs = i * 8;
                    curSection.Append("{ExtLink<" + bitOffs + ";0;8> : " + treeItem.PathName + " : }");
                }

                MappingObjEnd();

                topIOName = new ValidVarName(moduleItem.Name + "_Out").ToString();
                curSection.Append("\t" + topIOName + " AT%Q*:" + dataTypeOut + "; (* ~");

                for (int i = 0; i < 12; i++)
                {
                    ITcSmTreeItem treeItem = moduleItem.get_Var(1, i + 1);
                    int bitOffs = i * 8;
                    curSection.Append("{ExtLink<" + bitOffs + ";0;8> : " + treeItem.PathName + " : }");
                }

                MappingObjEnd();

                return true;
            }

            // EL6781
            if (moduleItem.ItemSubType == 6781)
            {
                // Same 23-variable to 24-byte layout as the fieldbus slave branch, with variable 1
                // covering the first two bytes, but declared with the ST_KL6781 data types.
                if ((moduleItem.get_VarCount(0) != 23) || (moduleItem.get_VarCount(1) != 23))
                {
                    return false;
                }

                string topIOName = new ValidVarName(moduleItem.Name + "_In").ToString();
                curSection.Append("\t" + topIOName + " AT%I*:ST_KL6781inData22B; (* ~");

                for (int i = 0; i < 24; i++)
                {
                    ITcSmTreeItem treeItem = moduleItem.get_Var(0, (i <= 1) ? 1 : i);
                    int bitOffs = i * 8;
                    int linkOffs = (i <= 1) ? (i * 8) : 0;
                    curSection.Append("{ExtLink<" + bitOffs + ";" + linkOffs + ";8> : " + treeItem.PathName + " : }");
                }

                MappingObjEnd();

                topIOName = new ValidVarName(moduleItem.Name + "_Out").ToString();
                curSection.Append("\t" + topIOName + " AT%Q*:ST_KL6781outData22B; (* ~");

                for (int i = 0; i < 24; i++)
                {
                    ITcSmTreeItem treeItem = moduleItem.get_Var(1, (i <= 1) ? 1 : i);
                    int bitOffs = i * 8;
                    int linkOffs = (i <= 1) ? (i * 8) : 0;

                    curSection.Append("{ExtLink<" + bitOffs + ";" + linkOffs + ";8> : " + treeItem.PathName + " : }");
                }

                MappingObjEnd();

                return true;
            }

            // Unrecognised subtype: let MapIoModule apply its generic channel rules.
            return false;
        }

        /// <summary>
        /// Writes a comment header, then maps the module. If HandleSpecialModule accepts it, that
        /// is all. Otherwise input and output variables are scanned and every variable whose type
        /// and module field type match becomes one BACnet object. Channel numbers count only mapped
        /// variables, starting at 1 for inputs and again at 1 for outputs. The passed state
        /// variables are used as-is, except for items whose subtype is 9099, which use their own
        /// WcState and State variables.
        /// </summary>
        public void MapIoModule(ITcSmTreeItem moduleItem, byte ioBusNr, int ioModuleNr, ITcSmTreeItem wcStateVar, ITcSmTreeItem eCatStateVar)
        {
            int nVarIn = moduleItem.get_VarCount(0);
            int fieldType = 0;
            bool isEtCItem = false;
            int channelCnt = 1;
            string xmlStr;
            string chnName = "_Chn";

            curSection.AppendLine("(* " + moduleItem.Name + " *)");

            // For these items the field type comes from the upper 16 bits of the product code. For
            // example, an upper half of 3064 gives 3064 / 1000 = 3, which selects the INT16 input
            // rule. Other items use the low 16 bits of the subtype in the same way.
            if (moduleItem.ItemSubType == 9099)
            {
                ITcEtherCATSlave dev2 = moduleItem as ITcEtherCATSlave;
                fieldType = (int)(dev2.ProductCode >> 16) / 1000;
                isEtCItem = true;
            }
            else
            {
                fieldType = ((int)moduleItem.ItemSubType & 0xffff) / 1000;
            }

            if (isEtCItem == true)
            {
                // GetNamedVar returns null if the variable is absent; a null eCatStateVar then
                // simply produces no ECAT state link.
                wcStateVar = GetNamedVar(moduleItem, "WcState");
                eCatStateVar = GetNamedVar(moduleItem, "State");
            }

            if (HandleSpecialModule(moduleItem, ioBusNr, ioModuleNr) == true)
            {
                return;
            }

            // Exception handling for KL1859
            if (moduleItem.ItemSubType == 1859)
            {
                // 1859 / 1000 gives field type 1, so this module's BIT inputs are mapped, but
                // under the _InChn name.
                chnName = "_InChn";
            }

            // Handle input channels
            for (int i = 0; i < nVarIn; i++)
            {
                // The variable's data type is read from the VarDef/VarType node of its produced
                // XML; SelectSingleNode gives null if that node is missing.
                ITcSmTreeItem chnItem = moduleItem.get_Var(0, i + 1);
                xmlStr = chnItem.ProduceXml(false);
                doc.LoadXml(xmlStr);
                XmlNode typeNode = doc.SelectSingleNode("/TreeItem/VarDef/VarType");
                string typeName = typeNode.InnerText;

                // Field type 1 maps BIT inputs as BinaryInput, leaving out the WcState and
                // InputToggle bits; field type 3 maps INT16 inputs as AnalogInput.
                if ((typeName == "BIT") && (fieldType == 1) && (chnItem.Name != "WcState") && (chnItem.Name != "InputToggle"))
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, channelCnt, moduleItem, chnItem, 1, moduleItem.Name + chnName + channelCnt,
                                     BACnetObjectType.BinaryInput, 1, 0);
                    channelCnt++;
                    LinkIoStateVariables(wcStateVar, eCatStateVar, null, BACnetObjectType.BinaryInput);
                    MappingObjEnd();

                }
                else if ((typeName == "INT16") && (fieldType == 3))
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, channelCnt, moduleItem, chnItem, 1, moduleItem.Name + chnName + channelCnt,
                                     BACnetObjectType.AnalogInput, 16, defaultResolution);

                    // For non-9099 items the status comes from the input variable just before the
                    // channel (1-based index i, while the channel is i + 1) and is linked as
                    // RawIoStatus by LinkIoStateVariables.
                    ITcSmTreeItem untrangeItem = null;

                    if (!isEtCItem)
                    {
                        untrangeItem = moduleItem.get_Var(0, i);
                    }
                    else
                    {
                        ITcSmTreeItem ovRangeItem;
                        ITcSmTreeItem unRangeItem;

                        // channelCnt is not yet incremented here, so the n-th analog channel picks
                        // the n-th Underrange and Overrange variables. Underrange links to bit 0
                        // and Overrange to bit 1 of RawIoStatus, and Overrange is tried only when
                        // Underrange exists.
                        unRangeItem = GetNamedVar(moduleItem, "Underrange", channelCnt);
                        ovRangeItem = GetNamedVar(moduleItem, "Overrange", channelCnt);

                        if (unRangeItem != null)
                        {
                            LinkIoStateVar(unRangeItem, BACnetObjectType.AnalogInput,
                                BACnetPropertyIdentifier.RawIoStatus, 1);

                            if (ovRangeItem != null)
                            {
                                LinkIoStateVar(ovRangeItem, BACnetObjectType.AnalogInput, BACnetPropertyIdentifier.RawIoStatus,
                                                1, 0, 1);
                            }
                        }
                    }

                    LinkIoStateVariables(wcStateVar, eCatStateVar, untrangeItem, BACnetObjectType.AnalogInput);
                    MappingObjEnd();

                    channelCnt++;
                }
            }

            // Handle output channels
            int nVarOut = moduleItem.get_VarCount(1);
            // Output channels restart at 1, and fieldType is reused, now expecting 2 for BIT
            // outputs and 4 for INT16 outputs.
            channelCnt = 1;

            // Exception handling for KL1859
            if (moduleItem.ItemSubType == 1859)
            {
                // Forcing field type 2 lets this module's BIT outputs map as BinaryOutput although
                // its subtype yields 1.
                fieldType = 2;
                chnName = "_OutChn";
            }

            for (int i = 0; i < nVarOut; i++)
            {
                ITcSmTreeItem chnItem = moduleItem.get_Var(1, i + 1);
                xmlStr = chnItem.ProduceXml(false);
                doc.LoadXml(xmlStr);
                XmlNode typeNode = doc.SelectSingleNode("/TreeItem/VarDef/VarType");
                string typeName = typeNode.InnerText;

                // Output state links are added only through LinkIoStateVariables, with no
                // per-channel status variable.
                if ((typeName == "BIT") && (fieldType == 2))
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, channelCnt, moduleItem, chnItem, 0, moduleItem.Name + chnName + channelCnt,
                                     BACnetObjectType.BinaryOutput, 1, 0);
                    channelCnt++;
                    LinkIoStateVariables(wcStateVar, eCatStateVar, null, BACnetObjectType.BinaryOutput);
                    MappingObjEnd();
                }
                else if ((typeName == "INT16") && (fieldType == 4))
                {
                    CreateMappingObj(ioBusNr, ioModuleNr, channelCnt, moduleItem, chnItem, 0, moduleItem.Name + chnName + channelCnt,
                                     BACnetObjectType.AnalogOutput, 16, defaultResolution);
                    channelCnt++;
                    LinkIoStateVariables(wcStateVar, eCatStateVar, null, BACnetObjectType.AnalogOutput);

                    // Exception handling for EL4134
                    if (moduleItem.ItemSubType == 838865402)
                    {
                        // For this subtype, the input variable at the output's 1-based position i
                        // is linked as the inverted override state of the analog output.
                        ITcSmTreeItem ioStateVarItem = moduleItem.get_Var(0, i);

                        LinkIoStateVar(ioStateVarItem, BACnetObjectType.AnalogOutput,
                            BACnetPropertyIdentifier.RawIoStateOverrideInverted, 1);
                    }

                    MappingObjEnd();
                }
            }
        }

        /// <summary>
        /// Adds a RawIoStatus link when a status variable is given, and a 16-bit RawIoECATState
        /// link when an ECAT state variable is given; both are appended to the still-open attribute
        /// comment.
        /// </summary>
        private void LinkIoStateVariables(ITcSmTreeItem wcStateVar, ITcSmTreeItem eCatStateVar, ITcSmTreeItem stateVar, BACnetObjectType objType)
        {
            if (stateVar != null)
            {
                curSection.Append("{BACnet_RawIoStatus : " + stateVar.PathName + " : LINKPATH}");
            }

            if (eCatStateVar != null)
            {
                LinkIoStateVar(eCatStateVar, objType, BACnetPropertyIdentifier.RawIoECATState, 16);
            }
        }

        /// <summary>
        /// Looks up the property's name in PropertyDescriptions and appends a LINKPATH attribute of
        /// the given width starting at offset 0. For example, width 1 gives LINKPATH&lt;0;0;1&gt;.
        /// </summary>
        private void LinkIoStateVar(ITcSmTreeItem stateVar, BACnetObjectType objType,
                                     BACnetPropertyIdentifier prop, int bitSize)
        {
            PropEntryDesc pDesc = PropertyDescriptions.GetPropDesc((UInt32)prop);
            curSection.Append("{BACnet_" + pDesc.propName + " : " + stateVar.PathName + " : LINKPATH<0;0;" + bitSize + ">}");
        }

        /// <summary>
        /// Same as the other overload, but with explicit offsets. Called with 1, 0, 1, it produces
        /// LINKPATH&lt;1;0;1&gt;, which places the linked bit at position 1.
        /// </summary>
        private void LinkIoStateVar(ITcSmTreeItem stateVar, BACnetObjectType objType,
                                     BACnetPropertyIdentifier prop, int offs1, int offs2, int bitSize)
        {
            PropEntryDesc pDesc = PropertyDescriptions.GetPropDesc((UInt32)prop);
            curSection.Append("{BACnet_" + pDesc.propName + " : " + stateVar.PathName + " : LINKPATH<" + offs1 + ";" +
                               offs2 + ";" + bitSize + ">}");
        }

        /// <summary>
        /// Same bus walk as MapIoBus but without the try/catch blocks, so any failure in a module
        /// stops the walk and reaches the caller.
        /// </summary>
        public void ExportAutoMapping(ITcSmTreeItem mapItem, byte ioBusNr)
        {
            ITcSmTreeItem wcStateVar = null;
            ITcSmTreeItem eCatStateVar = null;

            // Exception handling for EtherCAT master
            if (isEcatItem(mapItem))
            {
                // Pre-compute the maximum number of I/O modules in order to determine the total number
                // of bits to be allocated for mapping objects
                maxIoModules = 0;
                // Totals the children of every device child into maxIoModules before the mapping
                // pass.
                for (int i = 0; i < mapItem.ChildCount; i++)
                {
                    ITcSmTreeItem childitem = mapItem.get_Child(i + 1);

                    maxIoModules += childitem.ChildCount;
                }


                int ioModuleNr = 0;

                for (int i = 0; i < mapItem.ChildCount; i++)
                {
                    ITcSmTreeItem childitem = mapItem.get_Child(i + 1);

                    // Children that are themselves EtherCAT mapping items are skipped here;
                    // InitIoBusInfo lists them as separate buses.
                    if (!isEcatMappingItem(childitem))
                    {
                        for (int j = 0; j < childitem.ChildCount; j++)
                        {
                            ITcSmTreeItem item = childitem.get_Child(j + 1);
                            ITcEtherCATSlave dev = item as ITcEtherCATSlave;
                            // Modules with this product code are not mapped, but ioModuleNr still
                            // advances, so numbering matches their position across all segments.
                            if ((dev == null) || (dev.ProductCode != 0x4E22C22))
                            {
                                MapIoModule(item, ioBusNr, ioModuleNr, wcStateVar, eCatStateVar);
                            }

                            ioModuleNr++;
                        }
                    }
                }

                return;
            }

            // Special handling for the EtherCAT coupler used within complex mapping item
            if (isEcatMappingItem(mapItem))
            {
                // For EtherCAT coupler mapping items, inputs 2 and 4 serve as the working counter
                // and state links for every module on the bus, and input 1 is linked as coupler
                // state.
                wcStateVar = mapItem.get_Var(0, 2);
                eCatStateVar = mapItem.get_Var(0, 4);
                LinkCouplerState(mapItem, ioBusNr);
            }

            // Bus state is found by name here, unlike the other subtypes, which use fixed variable
            // positions.
            if (mapItem.ItemSubType == 9700)
            {
                ITcSmTreeItem busStateVar = GetNamedVar(mapItem, "BusState");

                if (busStateVar != null)
                {
                    LinkCouplerStateVar(busStateVar, ioBusNr);
                }
            }

            if (mapItem.ItemSubType == 9703)
            {
                LinkCouplerState(mapItem, ioBusNr);
            }

            if ((mapItem.ItemSubType == 9001) || (mapItem.ItemSubType == 9002) || (mapItem.ItemSubType == 9005) ||
                (mapItem.ItemSubType == 9012))
            {
                LinkCouplerState(mapItem, ioBusNr);
                LinkBoxState(mapItem, ioBusNr);
            }

            // Map all modules
            for (int i = 0; i < mapItem.ChildCount; i++)
            {
                // Modules on these buses are numbered by their 0-based child position.
                ITcSmTreeItem item = mapItem.get_Child(i + 1);
                MapIoModule(item, ioBusNr, i, wcStateVar, eCatStateVar);
            }
        }

        /// <summary>
        /// Creates the bus's list on first use and appends a BYTE declaration whose comment carries
        /// the given attribute. For example, with dummyVarIdx 0 the line is "\t_nIoBusLinkDef0 :
        /// BYTE; (* ~ ... *)".
        /// </summary>
        private void AddPropIoBusDummyVar(byte ioBusNr, string property)
        {
            List<string> dummyVars;

            if (!ioBusDummyVars.TryGetValue(ioBusNr, out dummyVars))
            {
                dummyVars = new List<string>();
                ioBusDummyVars.Add(ioBusNr, dummyVars);
            }

            dummyVars.Add("\t_nIoBusLinkDef" + dummyVarIdx + " : BYTE; (* ~ " + property + " *)");
            dummyVarIdx++;
        }

        /// <summary>
        /// Joins the stored lines for the bus with line breaks, or returns an empty string if none
        /// were added.
        /// </summary>
        private string GetIoBusDummyVar(byte ioBusNr)
        {
            StringBuilder propVarListStr = new StringBuilder();
            List<string> dummyVars;

            if (ioBusDummyVars.TryGetValue(ioBusNr, out dummyVars))
            {
                foreach (string dummyVar in dummyVars)
                {
                    propVarListStr.AppendLine(dummyVar);
                }
            }

            return propVarListStr.ToString();
        }

        /// <summary>
        /// Stores an ExtLink2 from input 1 of the mapping item to the couplerState field of element
        /// ioBusNr in the IoBusState output array under _ipItem. Bus number 255 records nothing.
        /// </summary>
        private void LinkCouplerState(ITcSmTreeItem mapItem, byte ioBusNr)
        {
            if (ioBusNr == 255)
            {
                return;
            }

            ITcSmTreeItem fiedlbusItem;

            ITcSmTreeItem cplStateVar = mapItem.get_Var(0, 1);

            fiedlbusItem = _ipItem.Parent as ITcSmTreeItem;

            string outputVarName = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr + "]^couplerState";

            AddPropIoBusDummyVar(ioBusNr, "{ExtLink2: " + cplStateVar.PathName + " : " + outputVarName + " }");
        }

        /// <summary>
        /// Links the given bus state variable to the same couplerState target used by
        /// LinkCouplerState. Bus number 255 returns before anything is read.
        /// </summary>
        private void LinkCouplerStateVar(ITcSmTreeItem couplerStateVar, byte ioBusNr)
        {
            if (ioBusNr == 255)
            {
                return;
            }

            ITcSmTreeItem ecatItem;

            ecatItem = _ipItem.Parent as ITcSmTreeItem;

            // The parent item's input at index 2 + 2*ioBusNr is fetched before the link is stored,
            // e.g. index 4 for bus 1.
            ITcSmTreeItem busStateItem = ecatItem.get_Var(0, 2 + (ioBusNr * 2));
            string outputVarName = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr + "]^couplerState";

            if (couplerStateVar.Name == "BusState")
            {
                AddPropIoBusDummyVar(ioBusNr, "{ExtLink2: " + couplerStateVar.PathName + " : " + outputVarName + " }");
            }
            else
            {
                AddPropIoBusDummyVar(ioBusNr, "{ExtLink2: " + couplerStateVar.PathName + " : " + outputVarName + " }");
            }
        }

        /// <summary>
        /// Like LinkCouplerState, but links input 2 of the mapping item to the boxState field of
        /// the bus's IoBusState entry.
        /// </summary>
        private void LinkBoxState(ITcSmTreeItem mapItem, byte ioBusNr)
        {
            if (ioBusNr == 255)
            {
                return;
            }

            ITcSmTreeItem fiedlbusItem;

            ITcSmTreeItem boxStateVar = mapItem.get_Var(0, 2);

            fiedlbusItem = _ipItem.Parent as ITcSmTreeItem;

            string outputVarName = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr + "]^boxState";

            AddPropIoBusDummyVar(ioBusNr, "{ExtLink2: " + boxStateVar.PathName + " : " + outputVarName + " }");
        }

        /// <summary>
        /// True only for box items whose subtype is one of the six coupler subtypes that MapIoBus
        /// handles with its own state linking.
        /// </summary>
        public bool isMappingItem(ITcSmTreeItem item)
        {
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX)
            {
                if ((item.ItemSubType == 9700) || (item.ItemSubType == 9703) || (item.ItemSubType == 9001) ||
                    (item.ItemSubType == 9002) || (item.ItemSubType == 9005) || (item.ItemSubType == 9012))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True only for box items with subtype 9099 whose EtherCAT product code is one of three
        /// listed values. The cast result is used without a null check, so such items must expose
        /// ITcEtherCATSlave.
        /// </summary>
        public bool isEcatMappingItem(ITcSmTreeItem item)
        {
            if ((item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX) && (item.ItemSubType == 9099))
            {
                ITcEtherCATSlave dev = item as ITcEtherCATSlave;

                if (dev.ProductCode == 0x4602C22)
                {
                    return true;
                }

                if (dev.ProductCode == 0x4E22C22)
                {
                    return true;
                }

                if (dev.ProductCode == 0x47E2C22)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Recognises a device item of subtype 111, which is walked as a whole segment rather than
        /// as a single coupler.
        /// </summary>
        public bool isEcatItem(ITcSmTreeItem deviceItem)
        {
            if ((deviceItem.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE) && (deviceItem.ItemSubType == 111))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps one bus into curSection. An EtherCAT device is walked through its boxes and their
        /// modules. Any other item gets coupler or box state links chosen by subtype, and then each
        /// child is mapped as a module. An exception thrown while mapping a module is caught and
        /// the loop continues with the next one.
        /// </summary>
        public void MapIoBus(ITcSmTreeItem mapItem, byte ioBusNr)
        {
            ITcSmTreeItem wcStateVar =  null;
            ITcSmTreeItem eCatStateVar = null;

            // Exception handling for EtherCAT master
            if (isEcatItem(mapItem))
            {
                // Pre-compute the maximum number of I/O modules in order to determine the total number
                // of bits to be allocated for mapping objects
                maxIoModules = 0;
                for (int i = 0; i < mapItem.ChildCount; i++)
                {
                    ITcSmTreeItem childitem = mapItem.get_Child(i + 1);

                    maxIoModules += childitem.ChildCount;
                }


                int ioModuleNr = 0;

                for (int i = 0; i < mapItem.ChildCount; i++)
                {
                    ITcSmTreeItem childitem = mapItem.get_Child(i + 1);

                    if (!isEcatMappingItem(childitem))
                    {
                        for (int j = 0; j < childitem.ChildCount; j++)
                        {
                            // If a module throws, ioModuleNr is not incremented for it, so later
                            // modules shift down one number.
                            try
                            {
                                ITcSmTreeItem item = childitem.get_Child(j + 1);
                                ITcEtherCATSlave dev = item as ITcEtherCATSlave;
                                if ((dev == null) || (dev.ProductCode != 0x4E22C22))
                                {
                                    MapIoModule(item, ioBusNr, ioModuleNr, wcStateVar, eCatStateVar);
                                }

                                ioModuleNr++;
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }

                return;
            }

            // Special handling for the EtherCAT coupler used within complex mapping item
            if (isEcatMappingItem(mapItem))
            {
                wcStateVar = mapItem.get_Var(0, 2);
                eCatStateVar = mapItem.get_Var(0, 4);
                LinkCouplerState(mapItem, ioBusNr);
            }

            if (mapItem.ItemSubType == 9700)
            {
                ITcSmTreeItem busStateVar = GetNamedVar(mapItem, "BusState");

                if (busStateVar != null)
                {
                    LinkCouplerStateVar(busStateVar, ioBusNr);
                }
            }

            if (mapItem.ItemSubType == 9703)
            {
                LinkCouplerState(mapItem, ioBusNr);
            }

            if ((mapItem.ItemSubType == 9001) || (mapItem.ItemSubType == 9002) || (mapItem.ItemSubType == 9005) ||
                (mapItem.ItemSubType == 9012))
            {
                LinkCouplerState(mapItem, ioBusNr);
                LinkBoxState(mapItem, ioBusNr);
            }

            // Map all modules
            for (int i = 0; i < mapItem.ChildCount; i++)
            {
                // The index i is passed before the call can fail, so a failing module does not
                // shift later module numbers.
                try
                {
                    ITcSmTreeItem item = mapItem.get_Child(i + 1);
                    MapIoModule(item, ioBusNr, i, wcStateVar, eCatStateVar);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Strips everything from the last " [" on, then looks in _ipItem's extension XML for an
        /// IoBusMapping element whose IoBusName equals the result. For example, "Term 1 [Box]" is
        /// checked as "Term 1".
        /// </summary>
        public bool IsIoBusMapped(string ioBusName)
        {
            if (ioBusName.LastIndexOf(" [") != -1)
            {
                ioBusName = ioBusName.Substring(0, ioBusName.LastIndexOf(" ["));
            }

            XmlDocument attachedExtensions = XmlHelper.ProduceExtensionXml(null, _ipItem as ITcSmExtensionOwner);
            XmlNode isIoBusMapped = attachedExtensions.SelectSingleNode("/Xml/IoBusMapping[./IoBusName=" + XPathLiteral(ioBusName) + "]");

            if (isIoBusMapped == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds an XPath string literal for any text. It uses single quotes if the text has none
        /// and double quotes if it has none. Text containing both kinds is split with concat: a'b"c
        /// becomes concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Produces one program section per bus that is not already mapped. The bus number is the
        /// bus's position in the collected list, held in a byte. For each bus it resets curSection
        /// and curInstances, adds the view path link first so it leads that bus's stored lines,
        /// writes the head, maps the bus, emits the stored lines and closes with the body. All of
        /// this must happen in that order.
        /// </summary>
        public void ExpExportIoBus(ref Dictionary<string, StringBuilder> exportSections, ExportMode expMode)
        {
            List<ITcSmTreeItem> collectedMaps = InitIoBusInfo();

            for (byte i = 0; i < collectedMaps.Count; i++)
            {
                if (IsIoBusMapped(collectedMaps[i].Name))
                {
                    // Skip, already mapped by a BACnet coupler
                    continue;
                }

                // The program name is the sanitised "IoBus_<n>_<name>", with trailing underscores
                // trimmed and every "TIID_" removed.
                string prgName = new ValidVarName("IoBus_" + i + "_" + collectedMaps[i].Name).ToString().TrimEnd(new char[] { '_' });
                prgName = prgName.Replace("TIID_", "");

                curSection = new StringBuilder();
                curInstances = new List<string>();

                // If a section with this name already exists, the new builder is filled but not
                // added to exportSections.
                if (!exportSections.ContainsKey(prgName))
                {
                    exportSections.Add(prgName, curSection);
                }

                // The view path uses the same sanitised name, trimmed of underscores at both ends,
                // so it is stored before any coupler or box links for this bus.
                AddPropIoBusDummyVar(i, "{BACnet_StructuredViewPath : \\/IoBus_" + i + "_" + new ValidVarName(collectedMaps[i].Name).ToString().Trim(new char[] { '_' }) + " : }");
                AddPrgHead(prgName, collectedMaps[i].Name, collectedMaps[i].Name);
                MapIoBus(collectedMaps[i], i);
                curSection.AppendLine(GetIoBusDummyVar(i));
                AddPrgBody(curInstances, expMode);
            }
        }

        private void AddPrgHead(string prgName, string treeItemName, string smTreePath)
        {
            curSection.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
            curSection.AppendLine("(* @PATH := '\\/BACnet I/O' *)");
            curSection.AppendLine("(* @SYMFILEFLAGS := '2048' *)");

            curSection.AppendLine("PROGRAM " + prgName);
            curSection.AppendLine("VAR");

            curSection.AppendLine("(* I/O Bus " + treeItemName + " (Path = \"" + smTreePath + "\") *)");
        }

        /// <summary>
        /// Closes the VAR block and writes the program body: in CFC mode, a single input element
        /// whose text is the server instance name, otherwise an empty statement.
        /// </summary>
        private void AddPrgBody(List<string> instances, ExportMode expMode)
        {
            curSection.AppendLine("END_VAR");
            curSection.AppendLine("(* @END_DECLARATION := '0' *)");

            if (expMode == ExportMode.CFC)
            {
                curSection.AppendLine("_CFC_BODY");
                curSection.AppendLine("_ELEMENT");
                curSection.AppendLine("_ID: 3");
                curSection.AppendLine("_MACROID: -1");
                curSection.AppendLine("_POS: 6, 2");
                curSection.AppendLine("_TYPE: _INPUT");
                curSection.AppendLine("_TEXT: " + _serverInstanceName);
                curSection.AppendLine("_NEGATE: 0");
                curSection.AppendLine("_CONNECTOR: ");
                curSection.AppendLine("_END");
            }
            else
            {
                curSection.AppendLine(";");
            }

            curSection.AppendLine("END_PROGRAM");
        }

        /// <summary>
        /// Lists every bus candidate under the root "TIID" item in tree order, and ExpExportIoBus
        /// turns that order into bus numbers. An EtherCAT device adds itself followed by its
        /// EtherCAT coupler mapping children. Every other device adds only the children accepted by
        /// isMappingItem.
        /// </summary>
        public List<ITcSmTreeItem> InitIoBusInfo()
        {
            List<ITcSmTreeItem> list = new List<ITcSmTreeItem>();
            ITcSmTreeItem deviceConfig = _ipSysMan.LookupTreeItem("TIID");

            // All I/O mapping strucures reside under ITmComPort items. So we can safely i terate
            // over the first level children which represent all installed communication devices
            for (int i = 0; i < deviceConfig.ChildCount; i++)
            {
                ITcSmTreeItem part = deviceConfig.get_Child(i + 1);

                if (isEcatItem(part))
                {
                    list.Add(part);

                    for (int j = 0; j < part.ChildCount; j++)
                    {
                        ITcSmTreeItem ioBusMapping = part.get_Child(j + 1);

                        if (isEcatMappingItem(ioBusMapping))
                        {
                            list.Add(ioBusMapping);
                        }
                    }
                } else
                {
                    int childCnt = 0;

                    // If reading ChildCount throws, the device is treated as having no children
                    // and adds nothing.
                    try
                    {
                        childCnt = part.ChildCount;
                    } catch (Exception)
                    {

                    }

                    for (int j = 0; j < childCnt; j++)
                    {
                        ITcSmTreeItem ioBusMapping = part.get_Child(j + 1);

                        if (isMappingItem(ioBusMapping))
                        {
                            list.Add(ioBusMapping);
                        }
                    }
                }
            }

            return list;
        }
    }
}
