/*
 * Generates an EXP text file that declares PLC function block instances for the BACnet objects
 * under the device tree node ipItem, together with the programs and global lists that hold and
 * call them. ExportPlcExpFile walks each device and decides whether it is a server or a client. It
 * then hands the device's object children to the recursive ExportPlcSubObject, which appends
 * declarations to the current section and opens a new section for each structured view. All passes
 * share the doc XML document, which is reloaded for every tree item. They also share the
 * ExpPlcExpSections, ExpPlcFunctionCalls and ExpPlcIoSections dictionaries, which must be filled
 * before CreateExpMainPrg reads them to build BACnet_MAIN.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;

using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.Properties;
using TwinCAT;

namespace TwinCAT.BACnet.Library
{
    /// <summary>
    /// Class for exporting an EXP-file, containing a PLC-project, including BACnet FBs for each object to import into XAE / TwinCAT.
    /// </summary>
    class ExpExport : ExpExportBase
    {
        /// <summary>
        /// Builds every section in memory first, then writes the file in code page 1252,
        /// overwriting any existing file. A device is skipped when neither configuration yields an
        /// id. When several server devices exist, the last one is used for the IO export.
        /// </summary>
        public void ExportPlcExpFile(string fileName)
        {
            // Generate PLC objects and their configuration
            ExpPlcExpSections = new Dictionary<string, StringBuilder>();
            ExpPlcFunctionCalls = new Dictionary<string, List<string>>();

            ExpPlcIoSections = new Dictionary<string, StringBuilder>();

            StringBuilder sGvgSection = new StringBuilder();
            // Names already declared in the current scope. CheckVarName consults this list, and it
            // is handed to ExportPlcSubObject so client object names inside views are checked
            // against it too.
            List<string> sUsedObjNames = new List<string>();

            // Save IO export details for later
            TCatSysManagerLib.ITcSmTreeItem sIoParent = null;
            string sIoCtrlName = null;

            // Header of the BACnetGlobals list, which receives the server object declarations and
            // the remote device instance of each client.
            sGvgSection.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
            sGvgSection.AppendLine("(* @GLOBAL_VARIABLE_LIST := 'BACnetGlobals' *)");
            sGvgSection.AppendLine("(* @PATH := '' *)");
            sGvgSection.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
            sGvgSection.AppendLine("VAR_GLOBAL");

            // Tree children are indexed from 1, hence bacDevNr + 1.
            for (int bacDevNr = 0; bacDevNr < ipItem.ChildCount; bacDevNr++)
            {
                TCatSysManagerLib.ITcSmTreeItem sDevItem = ipItem.get_Child(bacDevNr + 1);
                String sXml = sDevItem.ProduceXml(false);

                // doc is shared state: it holds this device only until HasStructuredViews or
                // ExportPlcSubObject loads the next item into it.
                this.doc.LoadXml(sXml);

                // In global mode all names share one namespace across devices, so the list keeps
                // growing; otherwise each device starts with an empty list.
                if (!ExpOptionGlobal)
                {
                    sUsedObjNames.Clear(); // variables are declared locally per program
                }

                object sSvrIdObj = null, sCliIdObj = null;

                // Determine whether the device is a server or a client
                try
                {
                    // The server configuration is tried first and its id is stored in sCliIdObj; a
                    // non-null sCliIdObj selects the server branch below. Only if this throws is
                    // the client configuration tried, and its id goes to sSvrIdObj. If both throw,
                    // the device is ignored.
                    sCliIdObj = TwinCAT.BACnet.Extension.BACnetServerConfiguration.GetBACnetId(doc);
                }
                catch (Exception)
                {
                    try
                    {
                        sSvrIdObj = TwinCAT.BACnet.Extension.BACnetClientConfiguration.GetBACnetId(doc);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }


                string sInstName = null;
                List<string> bFuncNames;
                List<string> bFuncCalls;

                StringBuilder sd;
                ValidVarName sPrgName;
                string sBasePath;
                List<string> bFuncNamesCli;

                if (sCliIdObj != null)
                {
                    // Server

                    sInstName = CheckVarName("Device", sUsedObjNames, null);
                    sUsedObjNames.Add(sInstName);

                    sGvgSection.AppendLine("(* Server " + sDevItem.Name + " (BACnetId = " + sCliIdObj.ToString() + ") *)");
                    sGvgSection.AppendLine("\t" + sInstName + ": FB_BACnet_" + BACnetObjectType.Device + ";");

                    // Server objects are declared straight into the global list at level 0.
                    // bFuncNames returns the instance names declared at this level, and sInstName
                    // is passed by ref so that calls inside views reference the device instance.
                    ExportPlcSubObject(sDevItem, sCliIdObj, sSvrIdObj, ExpPlcExpSections, sGvgSection, 0, sUsedObjNames, out bFuncNames, ref sInstName, null, "");

                    bFuncCalls = new List<string>();
                    // Call lines are keyed by @GLOBAL_ plus the instance name. Example: an object
                    // AI_1 gives the line AI_1(Device := Device);
                    ExpPlcFunctionCalls.Add("@GLOBAL_" + sInstName, bFuncCalls);

                    foreach (string sFuncDev in bFuncNames)
                    {
                        bFuncCalls.Add(sFuncDev + "(Device := " + sInstName + ");");
                    }

                    // Kept for the IO export after the loop; a later server device overwrites it.
                    sIoParent = sDevItem;
                    sIoCtrlName = sInstName;
                }
                else
                {
                    // Client
                    sd = new StringBuilder();
                    // The program name comes from the trimmed tree name and is checked against
                    // both the used names and the existing section keys.
                    sPrgName = new ValidVarName(CheckVarName(ValidVarName.TrimObjectName(sDevItem.Name), sUsedObjNames, ExpPlcExpSections));

                    // The remote device instance is named from the client id, for example id 1234
                    // gives RemoteDev_1234. It is declared in BACnetGlobals, not in the client
                    // program.
                    sInstName = "RemoteDev_" + sSvrIdObj.ToString();

                    sUsedObjNames.Add(sInstName);

                    sGvgSection.AppendLine("(* Client " + sDevItem.Name + " (BACnetId = " + sSvrIdObj.ToString() + ") *)");
                    sGvgSection.AppendLine("\t" + sInstName + ": FB_BACnet_Remote" + BACnetObjectType.Device + "; (* ~ (BACnet_DeviceId : " +
                        sSvrIdObj.ToString() + " : )(BACnet_ObjectIdentifier : " + sSvrIdObj.ToString() + " : )*)");

                    sd.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
                    // Client POUs go under the BACnet Clients folder. When the device contains
                    // structured views, a subfolder named after the program groups the program
                    // with its view sections, because their paths are built from sBasePath.
                    sBasePath = "\\/BACnet Clients";
                    // HasStructuredViews reloads doc for each child; this does no harm here
                    // because the device XML is no longer read.
                    if (HasStructuredViews(sDevItem))
                        sBasePath += "\\/" + sPrgName;

                    sd.AppendLine("(* @PATH := '" + sBasePath + "' *)");
                    sd.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
                    // In global mode the client's objects become a global variable list instead of
                    // a PROGRAM, so there is no body; the calls come from BACnet_MAIN's action
                    // instead.
                    if (ExpOptionGlobal)
                    {
                        sd.AppendLine("(* @GLOBAL_VARIABLE_LIST := '" + sPrgName + "' *)");
                        sd.AppendLine("VAR_GLOBAL");
                    }
                    else
                    {
                        sd.AppendLine("PROGRAM " + sPrgName);
                        sd.AppendLine("VAR");
                    }
                    sd.AppendLine("(* Client " + sDevItem.Name + " (BACnetId = " + sSvrIdObj.ToString() + ") *)");

                    // sCliIdObj is null here, so ExportPlcSubObject takes its client paths. Level
                    // 1 declarations go into sd, and calls use RemoteDevice := RemoteDev_<id>.
                    ExportPlcSubObject(sDevItem, sCliIdObj, sSvrIdObj, ExpPlcExpSections, sd, 1, sUsedObjNames, out bFuncNamesCli, ref sInstName, sPrgName.ToString(), sBasePath);
                    sd.AppendLine("END_VAR");

                    bFuncCalls = new List<string>();
                    // The key is the program name, the same key used for the section below;
                    // Dictionary.Add throws if the key already exists.
                    ExpPlcFunctionCalls.Add("" + sPrgName, bFuncCalls);

                    foreach (string sFuncDev in bFuncNamesCli)
                    {
                        bFuncCalls.Add(sFuncDev + "(RemoteDevice := " + sInstName + ");");
                    }

                    if (ExpOptionGlobal)
                    {
                        sd.AppendLine("(* @OBJECT_END := '" + sPrgName + "' *)");
                        sd.AppendLine("(* @CONNECTIONS := " + sPrgName + " *)");
                    }
                    else
                    {
                        sd.AppendLine("(* @END_DECLARATION := '0' *)");

                        // The ST body holds one call per object instance. An empty list gets a
                        // lone semicolon so the program body is not empty.
                        if (this.ExpMode == ExportMode.ST)
                        {
                            sd.AppendLine("(* BACnet objects of client device " + sSvrIdObj.ToString() + " which were imported from EXP file are called here. *)");

                            foreach (string sFuncDev in bFuncCalls)
                            {
                                sd.AppendLine(sFuncDev);
                            }

                            if (bFuncCalls.Count == 0)
                            {
                                sd.AppendLine(";");
                            }
                        }
                        else // this.ExpMode == ExportMode.CFC
                        {
                            // The CFC body holds only an input element that shows the remote
                            // device instance name; no object calls are placed in it.
                            sd.AppendLine("_CFC_BODY");
                            sd.AppendLine("_ELEMENT");
                            sd.AppendLine("_ID: 3");
                            sd.AppendLine("_MACROID: -1");
                            sd.AppendLine("_POS: 6, 2");
                            sd.AppendLine("_TYPE: _INPUT");
                            sd.AppendLine("_TEXT: " + sInstName);
                            sd.AppendLine("_NEGATE: 0");
                            sd.AppendLine("_CONNECTOR: ");
                            sd.AppendLine("_END");
                        }

                        sd.AppendLine("END_PROGRAM");
                    }

                    // This section is added only once it is complete, while the view sections
                    // created inside ExportPlcSubObject were already added during the recursion.
                    ExpPlcExpSections.Add("" + sPrgName, sd);
                }
            }

            // Closes the global list with its connection block; this block is emitted even when no
            // device added anything to it.
            sGvgSection.AppendLine("END_VAR");
            sGvgSection.AppendLine("(* @OBJECT_END := 'BACnetGlobals' *)");
            sGvgSection.AppendLine("(* @CONNECTIONS := BACnetGlobals");
            sGvgSection.AppendLine("FILENAME : ''");
            sGvgSection.AppendLine("FILETIME : 0");
            sGvgSection.AppendLine("EXPORT : 0");
            sGvgSection.AppendLine("NUMOFCONNECTIONS : 0");
            sGvgSection.AppendLine("*)");

            // Create IO for server

            if (sIoParent != null && ExpOptionIoExport)
            {
                // IO export happens only for a server device and only when the option is set. Its
                // sections land in ExpPlcIoSections, which CreateExpMainPrg calls by key.
                IoBusExport oIoBusExport = new IoBusExport(sIoParent, this.ipSysMan, sIoCtrlName);
                oIoBusExport.ExpExportIoBus(ref ExpPlcIoSections, this.ExpMode);
            }

            // Write EXP file
            StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(1252));

            // Write order is the global list, object sections, IO sections, BACnet_MAIN, then the
            // optional task and library blocks; a blank line precedes each section.
            sw.Write(sGvgSection);

            foreach (KeyValuePair<string, StringBuilder> kvp in ExpPlcExpSections)
            {
                sw.WriteLine();
                sw.Write(kvp.Value);
                sw.Flush();
            }
            foreach (KeyValuePair<string, StringBuilder> kvp in ExpPlcIoSections)
            {
                sw.WriteLine();
                sw.Write(kvp.Value);
                sw.Flush();
            }

            // CreateExpMainPrg must run after all sections and call lists are filled, because it
            // chooses its body from their counts.
            sw.Write(CreateExpMainPrg());

            // The task block runs BACnet_MAIN cyclically with the configured priority and cycle
            // time.
            if (ExpOptionTaskCfg)
                sw.Write(CreateExpTaskConfig(ExpOptionTaskPrio, ExpOptionTaskCycle));

            if (ExpOptionPlcLibs)
                sw.WriteLine(ExpExportDef.ExpPlcLib);

            sw.Close();
        }

        /// <summary>
        /// Builds BACnet_MAIN, whose body only calls the action BACnetPrgCalls; the action lists
        /// the real calls. Example, non-global ST mode with client programs AHU1 and AHU2 and no
        /// IO: the body is BACnetPrgCalls(); and the action holds AHU1(); AHU2(); then a semicolon
        /// for the empty IO part.
        /// </summary>
        private string CreateExpMainPrg()
        {
            StringBuilder sbHeader = new StringBuilder();

            sbHeader.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
            sbHeader.AppendLine("(* @PATH := '' *)");
            sbHeader.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
            sbHeader.AppendLine("PROGRAM BACnet_MAIN");
            sbHeader.AppendLine("VAR");
            sbHeader.AppendLine("END_VAR");
            sbHeader.AppendLine("(* @END_DECLARATION := '0' *)");

            bool sAppendCallAction = false;

            if (this.ExpMode == ExportMode.ST)
            {
                // The action is needed when global mode has collected call lines, or otherwise
                // when any object or IO section exists.
                if (ExpOptionGlobal && ExpPlcFunctionCalls.Count > 0)
                {
                    sbHeader.AppendLine("BACnetPrgCalls(); (* call global object instances *)");
                    sAppendCallAction = true;
                }
                else if (ExpPlcExpSections.Count > 0 || ExpPlcIoSections.Count > 0)
                {
                    sbHeader.AppendLine("BACnetPrgCalls(); (* call programs with object instances *)");
                    sAppendCallAction = true;
                }
                else
                {
                    // Nothing to call, so an empty statement keeps the ST body valid.
                    sbHeader.AppendLine(";");
                }
            }
            else if (this.ExpMode == ExportMode.CFC)
            {
                sbHeader.AppendLine("_CFC_BODY");
                // Same condition as in the ST branch; with nothing to call, the CFC body stays
                // empty.
                if ((ExpOptionGlobal && ExpPlcFunctionCalls.Count > 0) || (ExpPlcExpSections.Count > 0 || ExpPlcIoSections.Count > 0))
                {
                    sbHeader.AppendLine("_ELEMENT");
                    sbHeader.AppendLine("_ID: 5");
                    sbHeader.AppendLine("_MACROID: -1");
                    sbHeader.AppendLine("_POS: 2, 2");
                    sbHeader.AppendLine("_TYPE: _BOX");
                    sbHeader.AppendLine("_INSTANCE: 0");
                    sbHeader.AppendLine("_INSTANCENAME: ");
                    sbHeader.AppendLine("_TYPENAME: BACnetPrgCalls");
                    sbHeader.AppendLine("_ENENO: 0");
                    sbHeader.AppendLine("_INPUTS: 0");
                    sbHeader.AppendLine("_OUTPUTS: 0");
                    sbHeader.AppendLine("_PARAMETERS: 0");
                    sbHeader.AppendLine("_END");
                    sAppendCallAction = true;
                }
            }

            sbHeader.AppendLine("END_PROGRAM");

            if (sAppendCallAction)
            {
                sbHeader.AppendLine("ACTION\tBACnetPrgCalls:");
                // Global mode prints the collected call lines, each list headed by its key.
                // Non-global mode calls each section by key, since those sections are programs.
                if (ExpOptionGlobal)
                {
                    if (ExpPlcFunctionCalls.Count == 0)
                    {
                        sbHeader.AppendLine(";");
                    }
                    else
                    {
                        foreach (KeyValuePair<string, List<string>> kvp in ExpPlcFunctionCalls)
                        {
                            sbHeader.AppendLine("(* section: " + kvp.Key + " *)");

                            foreach (string sk in kvp.Value)
                            {
                                sbHeader.AppendLine(sk);
                            }
                        }
                    }
                }
                else
                {
                    if (ExpPlcExpSections.Count == 0)
                    {
                        sbHeader.AppendLine(";");
                    }
                    else
                    {
                        foreach (KeyValuePair<string, StringBuilder> kvp in ExpPlcExpSections)
                        {
                            sbHeader.AppendLine(kvp.Key + "();");
                        }
                    }
                }

                // IO programs are called in both modes; an empty IO list adds another lone
                // semicolon.
                if (ExpPlcIoSections.Count == 0)
                {
                    sbHeader.AppendLine(";");
                }
                else
                {
                    sbHeader.AppendLine("(* IO program calls *)");
                    foreach (KeyValuePair<string, StringBuilder> kvp in ExpPlcIoSections)
                    {
                        sbHeader.AppendLine(kvp.Key + "();");
                    }
                }
                sbHeader.AppendLine("END_ACTION");
            }

            return sbHeader.ToString();
        }

        /// <summary>
        /// Example: priority 20 and cycle 10 give TASK Standard (PRIORITY := 20, INTERVAL :=
        /// T#10ms); both values are inserted as given.
        /// </summary>
        private string CreateExpTaskConfig(uint optionTaskPrio, uint optionTaskCycle)
        {
            StringBuilder sbTask = new StringBuilder();

            sbTask.AppendLine("RESOURCE");
            sbTask.AppendLine("TASK Standard (PRIORITY := " + optionTaskPrio + ", INTERVAL := T#" + optionTaskCycle + "ms);");
            sbTask.AppendLine("BACnet_MAIN();");
            sbTask.AppendLine("END_TASK");
            sbTask.AppendLine("END_RESOURCE");

            return sbTask.ToString();
        }

        /// <summary>
        /// Returns true at the first direct child whose object identifier has type StructuredView.
        /// Returns false when there are no children or no views. It reloads the shared doc for
        /// every child it inspects.
        /// </summary>
        private bool HasStructuredViews(TCatSysManagerLib.ITcSmTreeItem csItem)
        {
            for (int device_object_nr = 0; device_object_nr < csItem.ChildCount; device_object_nr++)
            {
                TCatSysManagerLib.ITcSmTreeItem device_object_item = csItem.get_Child(device_object_nr + 1);
                String xml = device_object_item.ProduceXml(false);
                doc.LoadXml(xml);

                if (BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier).GetObjType() == BACnetObjectType.StructuredView)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Selects the six object types that get the _WR write variant of the remote function
        /// blocks when ExpOptionWriteFBs is set.
        /// </summary>
        private bool IsCommandable(BACnetObjectType oType)
        {
            if (oType == BACnetObjectType.AnalogOutput ||
                oType == BACnetObjectType.AnalogValue ||
                oType == BACnetObjectType.BinaryOutput ||
                oType == BACnetObjectType.BinaryValue ||
                oType == BACnetObjectType.MultiStateOutput ||
                oType == BACnetObjectType.MultiStateValue)
                return true;

            return false;
        }

        /// <summary>
        /// Walks the direct children of csItem, appends one declaration line per non-device object
        /// to sw, and returns their instance names in objInstances. A structured view instead gets
        /// its own section in exportSections and its own call list in ExpPlcFunctionCalls. The view
        /// is then walked recursively with that section as sw, so views become nested POUs. A
        /// non-null serverId selects server declarations; otherwise clientId and clientTreeName are
        /// used.
        /// </summary>
        private void ExportPlcSubObject(TCatSysManagerLib.ITcSmTreeItem csItem, object serverId, object clientId, Dictionary<string, StringBuilder> exportSections, StringBuilder sw, int recLevel, List<string> usedObjNames, out List<string> objInstances, ref string devInstance, string clientTreeName, string path)
        {
            string sTempLine = "";
            objInstances = new List<string>();

            for (int object_nr = 0; object_nr < csItem.ChildCount; object_nr++)
            {
                TCatSysManagerLib.ITcSmTreeItem tc_treeitem_subsub_object = csItem.get_Child(object_nr + 1);
                String xml = tc_treeitem_subsub_object.ProduceXml(false);
                doc.LoadXml(xml);

                // All three reads use the doc just loaded for this child, so loading must come
                // before reading.
                uint rev = BACnetDescription.GetRevision(doc);
                BACnetObjectIdentifier objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier);
                string objName = BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName);

                // Declaration and folder names come from the tree item name, not from the BACnet
                // object name.
                ValidVarName oNewName = new ValidVarName(ValidVarName.TrimObjectName(tc_treeitem_subsub_object.Name));

                if (objId.GetObjType() == BACnetObjectType.StructuredView)
                {
                    // A view with an empty object name falls back to its trimmed tree name.
                    if (objName == "")
                        objName = ValidVarName.TrimObjectName(tc_treeitem_subsub_object.Name);

                    ValidVarName sPrgName;
                    // Server views are named after the object name. Client views are prefixed with
                    // the client program name, for example program AHU1 with view Floor gives
                    // AHU1_Floor.
                    if (serverId != null)
                        sPrgName = new ValidVarName(objName);
                    else
                        sPrgName = new ValidVarName(clientTreeName + "_" + oNewName);

                    // Only section keys are checked here, because usedObjNames is passed as null.
                    string sChkPrgName = CheckVarName("" + sPrgName, null, exportSections);

                    // export subsubobject to other POU (which might then again have subobjects)
                    StringBuilder sd = new StringBuilder();
                    // The section is registered before the recursion, so nested views see its name
                    // when their own names are checked.
                    exportSections.Add(sChkPrgName, sd);

                    // The path grows by one level per view, for example \/BACnet Clients\/AHU1
                    // plus view Floor gives \/BACnet Clients\/AHU1\/Floor. Server paths are
                    // additionally prefixed with \/BACnet Server.
                    string sPath = path + "\\/" + oNewName;
                    sd.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
                    if (serverId != null)
                    {
                        sd.AppendFormat("(* @PATH := '\\/BACnet Server{0}' *)\n", sPath);
                    }
                    else
                    {
                        sd.AppendFormat("(* @PATH := '{0}' *)\n", sPath);
                    }
                    sd.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
                    if (ExpOptionGlobal)
                    {
                        sd.AppendLine("(* @GLOBAL_VARIABLE_LIST := '" + sChkPrgName + "' *)");
                        sd.AppendLine("VAR_GLOBAL");
                    }
                    else
                    {
                        sd.AppendLine("PROGRAM " + sChkPrgName);
                        sd.AppendLine("VAR");
                    }

                    if (serverId != null)
                    {
                        sd.AppendLine("(* Server (BACnetId = " + serverId.ToString() + ") *)");
                        if (!ExpOptionGlobal)
                        {
                            // Variable to check whether this program has already been loaded (we already have all information there and doesn't need to be loaded again).
                            sd.AppendFormat("\t_viewDefinition : BOOL; (* ~ (BACnet_StructuredViewPath : {0} : ) *)", sPath);
                            sd.AppendLine("");
                        }
                    }
                    else
                    {
                        sd.AppendLine("(* Client (BACnetId = " + clientId.ToString() + ") *)");
                    }
                    List<string> bFuncNamesViews;
                    // The recursion appends the view's children to sd and returns their instance
                    // names; the same device instance is passed down so nested call lines name it.
                    ExportPlcSubObject(tc_treeitem_subsub_object, serverId, clientId, exportSections, sd, recLevel + 1, usedObjNames, out bFuncNamesViews, ref devInstance, clientTreeName, sPath);
                    sd.AppendLine("END_VAR");

                    List<string> bFuncCalls = new List<string>();
                    // Keyed by the checked section name. In global mode these lines end up in
                    // BACnet_MAIN's action; otherwise they also form this program's ST body.
                    ExpPlcFunctionCalls.Add(sChkPrgName, bFuncCalls);

                    foreach (string sFuncDev in bFuncNamesViews)
                    {
                        if (serverId != null)
                        {
                            // Example: instance Temp1 under the server instance Device gives
                            // Temp1(Device := Device);
                            bFuncCalls.Add(sFuncDev + "(Device := " + devInstance + ");");

                        }
                        else
                        {
                            bFuncCalls.Add(sFuncDev + "(RemoteDevice := " + devInstance + ");");
                        }
                    }

                    if (ExpOptionGlobal)
                    {
                        sd.AppendLine("(* @OBJECT_END := '" + sChkPrgName + "' *)");
                        sd.AppendLine("(* @CONNECTIONS := " + sChkPrgName + " *)");
                    }
                    else
                    {
                        sd.AppendLine("(* @END_DECLARATION := '0' *)");
                        if (serverId != null)
                        {
                            sd.AppendLine("(* BACnet objects of server device " + serverId.ToString() + " which were imported from EXP file are called here. *)");
                        }
                        else
                        {
                            sd.AppendLine("(* BACnet objects of client device " + clientId.ToString() + " which were imported from EXP file are called here. *)");
                        }

                        if (this.ExpMode == ExportMode.ST)
                        {
                            foreach (string sFuncDev in bFuncCalls)
                            {
                                sd.AppendLine(sFuncDev);
                            }

                            if (bFuncCalls.Count == 0)
                            {
                                sd.AppendLine(";");
                            }
                        }
                        else // this.ExpMode == ExportMode.CFC
                        {
                            sd.AppendLine("_CFC_BODY");
                            sd.AppendLine("_ELEMENT");
                            sd.AppendLine("_ID: 3");
                            sd.AppendLine("_MACROID: -1");
                            sd.AppendLine("_POS: 6, 2");
                            sd.AppendLine("_TYPE: _INPUT");
                            sd.AppendLine("_TEXT: " + devInstance);
                            sd.AppendLine("_NEGATE: 0");
                            sd.AppendLine("_CONNECTOR: ");
                            sd.AppendLine("_END");
                        }

                        sd.AppendLine("END_PROGRAM");
                    }
                }
                else
                {
                    sTempLine = "";

                    // device objects are not exported as sub objects
                    if (objId.GetObjType() != BACnetObjectType.Device)
                    {
                        if (serverId != null)
                        {
                            // server => don't append object name since id will be used for linking
                            string sRevIdent = "";
                            // Only Accumulator objects of revision 6 use the _R6 block variant.
                            if (rev == 6 && objId.GetObjType() == BACnetObjectType.Accumulator)
                                sRevIdent = "_R6";

                            // The declaration uses the tree name and the block type named after
                            // the object type, for example AI_1: FB_BACnet_AnalogInput;. It is
                            // followed by a comment carrying the object name, if one is set, and
                            // the instance id.
                            sTempLine = "\t" + oNewName + ": FB_BACnet_" + objId.GetObjType() + sRevIdent + "; (* ~ " +
                                (objName != "" ? ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectName, objName, "NOLINK") : "") +
                                ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectIdentifier, objId.GetInstanceId().ToString(), "OBJREF") + "*)";
                            objInstances.Add("" + oNewName);
                        }
                        else
                        {
                            // client: prefix device number for global lists and reference the device id

                            sTempLine = "\t";
                            // Client names go through CheckVarName against usedObjNames and the
                            // section keys, and are then recorded. In global mode the Client<id>_
                            // prefix separates objects of different devices, for example id 1234
                            // and AI_1 give Client1234_AI_1.
                            string sVarId = "" + oNewName;
                            if (ExpOptionGlobal)
                                sVarId = "Client" + clientId.ToString() + "_" + sVarId;
                            sVarId = "" + new ValidVarName(sVarId);

                            sVarId = CheckVarName(sVarId, usedObjNames, exportSections);

                            usedObjNames.Add(sVarId);
                            sTempLine += sVarId;
                            objInstances.Add(sVarId);

                            string sWrite = "";
                            // Commandable types get the write variant, for example
                            // FB_BACnet_RemoteAnalogValue_WR; for other types ExpOptionWriteFBs
                            // has no effect.
                            if (ExpOptionWriteFBs && IsCommandable(objId.GetObjType()))
                                sWrite = "_WR";

                            sTempLine += ": FB_BACnet_Remote" + objId.GetObjType() + sWrite + "; (* ~ (BACnet_DeviceId : " + clientId.ToString() + " : )" +
                        (objName != "" ? ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectName, objName, "NOLINK") : "") +
                        ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectIdentifier, objId.GetInstanceId().ToString(), "OBJREF") + "*)";
                        }

                        // Device objects produce no line, so sw receives lines for the other
                        // object types only.
                        sw.AppendLine(sTempLine);
                    }
                }
            }
        }
    }
}
