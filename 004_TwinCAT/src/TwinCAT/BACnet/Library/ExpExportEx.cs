/*
 * Builds one PLC EXP text file from the system manager I/O tree under ipRoot, which the caller
 * sets beforehand (along with ipSysMan when I/O export is on). ExportPlcExpFile walks each enabled
 * BACnet adapter and its enabled children, treating a child as a server or a client depending on
 * which id lookup succeeds. Server objects go into the adapter's global variable list, while
 * clients and structured views get their own sections in ExpPlcExpSections, with matching call
 * lists in ExpPlcFunctionCalls; ExportPlcSubObject recurses through nested views. The file is then
 * written as the adapter lists, then those sections, I/O sections, one call program per adapter,
 * BACnet_MAIN, an optional task and library text. The adapterName and adapterTag fields and the
 * inherited doc are shared state that each step overwrites, so they must be set or loaded right
 * before they are read.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.Library;
using TwinCAT.BACnet.Properties;

namespace TwinCAT.BACnet.Library
{
    /// <summary>
    /// Inherits the options, the shared XmlDocument, the tree items and the three section
    /// dictionaries from ExpExportBase; each export call replaces those dictionaries, so an
    /// instance holds the state of only its last export.
    /// </summary>
    class ExpExportEx : ExpExportBase
    {
        #region Global exp export

        /// <summary>
        /// Sanitized adapter prefix that ends in '_'. For example, tree name "Device 1 (BACnet)"
        /// trims to "Device 1", and ValidVarName("Device 1_") turns it into "Device_1_". It is set
        /// per adapter and read by CreateCallPrg and ExportPlcSubObject, so those must only run
        /// after it has been assigned.
        /// </summary>
        string adapterName = "";
        /// <summary>
        /// Tag text with the adapter's tree path, appended to the adapter, remote device and client
        /// object declarations.
        /// </summary>
        string adapterTag = "";

        /// <summary>
        /// generates the exp file for all bacnet devices
        /// </summary>
        /// <param name="fileName"></param>
        public void ExportPlcExpFile(string fileName)
        {
            //reset the used sections
            ExpPlcExpSections = new Dictionary<string, StringBuilder>();
            // Call lists keyed by the bare adapter name, "@GLOBAL_" plus a server device instance,
            // a client tree name or a view section name; CreateCallPrg later picks entries by
            // these keys.
            ExpPlcFunctionCalls = new Dictionary<string, List<string>>();
            ExpPlcIoSections = new Dictionary<string, StringBuilder>();

            // Adapter prefixes in tree order; BACnet_MAIN emits one call per entry.
            List<string> adapterList = new List<string>();
            // Collects the global variable list of every adapter; it is written to the file before
            // any other section.
            StringBuilder varList = new StringBuilder();

            // Overwritten for each server found, so after the loop only the last server item and
            // its device instance are handed to the I/O export.
            ITcSmTreeItem ipIoBusItem = null;
            string ioBusDevInstance = null;

            //iterate recursively all I/O devices
            for (int j = 0; j < ipRoot.ChildCount; j++)
            {
                // get_Child is 1-based, hence j + 1.
                ITcSmTreeItem devItem = ipRoot.get_Child(j + 1);
                // Disabled items are also skipped in the second pass over the tree, which keeps
                // the call programs matched to adapterList.
                if (devItem.Disabled != 0)
                    continue;

                if (BACnetDeviceConfiguration.IsBACnetDevice(devItem))
                {
                    adapterName = new ValidVarName(ValidVarName.TrimObjectName(devItem.Name).ToString() + "_").ToString();
                    adapterTag = "{BACnet_AdapterName : " + devItem.PathName + " : }";
                    adapterList.Add(adapterName);

                    List<string> usedObjNames = new List<string>();

                    string usedName = adapterName;

                    // Opens the adapter's global variable list, named after the prefix without its
                    // trailing '_'.
                    varList.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
                    varList.AppendLine("(* @GLOBAL_VARIABLE_LIST := '" + usedName.TrimEnd('_') + "' *)");
                    varList.AppendLine("(* @PATH := '' *)");
                    varList.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
                    varList.AppendLine("VAR_GLOBAL");

                    varList.AppendLine("(* BACnet Adapter " + adapterName.TrimEnd('_') + " *)");
                    // Adapter FB instance, e.g. "Device_1_Adapter", tagged with adapterTag.
                    varList.AppendLine("\t" + adapterName + "Adapter : FB_BACnet_Adapter; (* ~" + adapterTag + "*)");

                    // Guards the Add, which would throw ArgumentException if two adapters sanitize
                    // to the same bare name; CreateCallPrg matches this key exactly.
                    if (!ExpPlcFunctionCalls.ContainsKey(adapterName.TrimEnd('_')))
                    {
                        List<string> calls = new List<string>();
                        ExpPlcFunctionCalls.Add(adapterName.TrimEnd('_'), calls);
                        calls.Add(adapterName + "Adapter();");
                    }

                    //iterate recursively all devices
                    for (int i = 0; i < devItem.ChildCount; i++)
                    {
                        ITcSmTreeItem subItem = devItem.get_Child(i + 1);
                        if (subItem.Disabled != 0)
                            continue;

                        // Loads the child into the shared doc for the id lookups below;
                        // HasStructuredViews and ExportPlcSubObject reload doc afterwards, so the
                        // lookups must come first.
                        string xml = subItem.ProduceXml(false);
                        doc.LoadXml(xml);

                        // In program mode, names only need to be unique within one client program,
                        // so the list is reset per child; in global mode it keeps growing across
                        // the whole adapter.
                        if (!ExpOptionGlobal)
                        {
                            usedObjNames.Clear();
                        }

                        object clientId = null;
                        object serverId = null;
                        // A child counts as a server if the server id can be read, otherwise as a
                        // client if the client id can be read; a child for which both lookups
                        // throw is skipped.
                        try
                        {
                            //determine device type                                      
                            serverId = BACnetServerConfiguration.GetBACnetId(doc);
                        }
                        catch (Exception)
                        {
                            try
                            {
                                clientId = BACnetClientConfiguration.GetBACnetId(doc);
                            }
                            catch (Exception) { continue; }
                        }

                        string devInstance = null;

                        if (serverId != null) //server
                        {
                            // Named after the adapter like every global of it, e.g.
                            // "Device_1_Device", so the servers of several adapters don't collide.
                            devInstance = CheckVarName(adapterName + "Device", usedObjNames, null);
                            // Reserves the name so later client objects of this adapter cannot
                            // take it.
                            usedObjNames.Add(devInstance);
                            varList.AppendLine("(* Server " + subItem.Name + " (BACnetId = " + serverId + ") *)");
                            varList.AppendLine("\t" + devInstance + ": FB_BACnet_" + BACnetObjectType.Device + ";");
                            List<string> objInstances;
                            // Server objects are declared straight into the adapter's list
                            // (recLevel 0, no client tree name, empty path); structured views
                            // become separate sections.
                            ExportPlcSubObject(subItem, serverId, clientId, ExpPlcExpSections, varList, 0, usedObjNames, out objInstances, ref devInstance, null, "");
                            List<string> calls = new List<string>();

                            // Dictionary.Add throws ArgumentException if this key already exists.
                            ExpPlcFunctionCalls.Add("@GLOBAL_" + devInstance, calls);
                            foreach (string o in objInstances)
                            {
                                calls.Add(o + "(Device := " + devInstance + ");");
                            }

                            ipIoBusItem = subItem;
                            ioBusDevInstance = devInstance;
                            continue;
                        }
                        else //client
                        {
                            StringBuilder sw = new StringBuilder();
                            // Trimmed item name, made unique against used names and existing
                            // sections, then prefixed and sanitized. For example, "Room Ctrl
                            // (1234)" becomes "Room Ctrl" and then "Device_1_Room_Ctrl". The
                            // result names the client's global list or program and is its section
                            // key.
                            ValidVarName clientTreeName = new ValidVarName(adapterName + CheckVarName(ValidVarName.TrimObjectName(subItem.Name), usedObjNames, ExpPlcExpSections));
                            // Built from the BACnet id, e.g. id 1234 gives
                            // "Device_1_RemoteDev_1234"; it is reserved but not passed through
                            // CheckVarName.
                            devInstance = adapterName + "RemoteDev_" + clientId;
                            usedObjNames.Add(devInstance);
                            varList.AppendLine("(* Client " + subItem.Name + " (BACnetId = " + clientId + ") *)");
                            varList.AppendLine("\t" + devInstance + ": FB_BACnet_Remote" + BACnetObjectType.Device + "; (* ~ " + adapterTag + "(BACnet_DeviceId : " + clientId + " : )(BACnet_ObjectIdentifier : " + clientId + " : )*)");

                            List<string> objInstances;
                            #region client FB header config
                            sw.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
                            // The C# literal "\\/" writes "\/" as the folder separator. A
                            // sub-folder named after the client is added only when the client has
                            // structured views, so its view sections nest beneath it.
                            string path = "\\/" + adapterName.TrimEnd('_');
                            if (HasStructuredViews(subItem))
                            {
                                path += "\\/" + clientTreeName;
                            }
                            sw.AppendLine("(* @PATH := '" + path + "' *)");
                            sw.AppendLine("(* @SYMFILEFLAGS := '2048' *)");                          

                            // Global mode emits a global variable list; program mode emits a
                            // PROGRAM whose body calls the declared objects.
                            if (ExpOptionGlobal)
                            {
                                sw.AppendLine("(* @GLOBAL_VARIABLE_LIST := '" + clientTreeName + "' *)");
                                sw.AppendLine("VAR_GLOBAL");
                            }
                            else
                            {
                                sw.AppendLine("PROGRAM " + clientTreeName);
                                sw.AppendLine("VAR");
                            }
                            #endregion

                            sw.AppendLine("(* Client " + subItem.Name + " (BACnetId = " + clientId + ") *)");
                            // Client objects are declared into sw at recLevel 1; objInstances
                            // returns only the names declared at this level, not those inside
                            // views.
                            ExportPlcSubObject(subItem, serverId, clientId, ExpPlcExpSections, sw, 1, usedObjNames, out objInstances, ref devInstance, clientTreeName.ToString(), path);

                            sw.AppendLine("END_VAR");

                            List<string> calls = new List<string>();
                            // Unique because clientTreeName was checked against ExpPlcExpSections;
                            // Add would throw on a repeated key.
                            ExpPlcFunctionCalls.Add(clientTreeName.ToString(), calls);
                            foreach (string o in objInstances)
                            {
                                calls.Add(o + "(RemoteDevice := " + devInstance + ");");
                            }

                            #region client FB end declaration / program config
                            if (ExpOptionGlobal)
                            {
                                sw.AppendLine("(* @OBJECT_END := '" + clientTreeName + "' *)");
                                sw.AppendLine("(* @CONNECTIONS := " + clientTreeName + " *)");
                            }
                            else
                            {
                                sw.AppendLine("(* @END_DECLARATION := '0' *)");

                                // The ST body is the call list, or ";" as an empty statement when
                                // there are no calls. CFC gets a single input element that refers
                                // to the remote device instance.
                                if (ExpMode == ExportMode.ST)
                                {
                                    sw.AppendLine("(* BACnet objects of client device " + clientId + " which were imported from EXP file are called here. *)");
                                    foreach (string c in calls)
                                    {
                                        sw.AppendLine(c);
                                    }
                                    if (calls.Count == 0)
                                    {
                                        sw.AppendLine(";");
                                    }
                                }
                                else
                                {
                                    sw.AppendLine("_CFC_BODY");
                                    sw.AppendLine("_ELEMENT");
                                    sw.AppendLine("_ID: 3");
                                    sw.AppendLine("_MACROID: -1");
                                    sw.AppendLine("_POS: 6, 2");
                                    sw.AppendLine("_TYPE: _INPUT");
                                    sw.AppendLine("_TEXT: " + devInstance);
                                    sw.AppendLine("_NEGATE: 0");
                                    sw.AppendLine("_CONNECTOR: ");
                                    sw.AppendLine("_END");
                                }

                                sw.AppendLine("END_PROGRAM");
                            }
                            #endregion

                            // The section is registered only after it has been fully built.
                            ExpPlcExpSections.Add(clientTreeName.ToString(), sw);
                        }
                    }

                    varList.AppendLine("END_VAR");
                    varList.AppendLine("(* @OBJECT_END := '" + usedName.TrimEnd('_') + "' *)");
                    varList.AppendLine("(* @CONNECTIONS := " + usedName.TrimEnd('_'));
                    varList.AppendLine("FILENAME : ''");
                    varList.AppendLine("FILETIME : 0");
                    varList.AppendLine("EXPORT : 0");
                    varList.AppendLine("NUMOFCONNECTIONS : 0");
                    varList.AppendLine("*)");
                }
            }

            #region IO
            // Runs only when a server was found and I/O export is enabled; the export fills
            // ExpPlcIoSections by reference.
            if (ipIoBusItem != null && ExpOptionIoExport)
            {
                IoBusExport export = new IoBusExport(ipIoBusItem, ipSysMan, ioBusDevInstance);
                export.ExpExportIoBus(ref this.ExpPlcIoSections, ExpMode);
            }
            #endregion

            #region write to disk
            StreamWriter sr = null;
            // Overwrites any existing file (append false) and writes in Windows code page 1252.
            sr = new StreamWriter(fileName, false, Encoding.GetEncoding(1252));
            sr.Write(varList);

            // Client and view sections follow the adapter lists, then the I/O sections; Flush
            // pushes each section to disk as it is written.
            foreach (KeyValuePair<string, StringBuilder> kv in ExpPlcExpSections)
            {
                sr.WriteLine();
                sr.Write(kv.Value);
                sr.Flush();
            }

            foreach (KeyValuePair<string, StringBuilder> kv in ExpPlcIoSections)
            {
                sr.WriteLine();
                sr.Write(kv.Value);
                sr.Flush();
            }

            // Repeats the prefix and tag computation from the first pass, because CreateCallPrg
            // reads adapterName and adapterTag from the fields.
            for (int j = 0; j < ipRoot.ChildCount; j++)
            {
                ITcSmTreeItem subItem = ipRoot.get_Child(j + 1);

                if (subItem.Disabled != 0)
                    continue;

                if (BACnetDeviceConfiguration.IsBACnetDevice(subItem))
                {
                    adapterName = new ValidVarName(ValidVarName.TrimObjectName(subItem.Name).ToString() + "_").ToString();
                    adapterTag = "{BACnet_AdapterName : " + subItem.PathName + " : }";
                    sr.Write(CreateCallPrg());
                }
            }

            //create main adapter task
            sr.Write(CreateBACnetPrgCalls(adapterList));
            //apply optional task configuraton
            if (ExpOptionTaskCfg)
            {
                // The task calls BACnet_MAIN every cycle, e.g. priority 0 and cycle 10 give
                // INTERVAL := T#10ms.
                sr.Write(CreateExpTaskConfig(ExpOptionTaskPrio, ExpOptionTaskCycle));
            }
            //import generated plc library definitions services
            if (ExpOptionPlcLibs)
            {
                sr.WriteLine(ExpExportDef.ExpPlcLib);
            }

            // Close flushes any remaining buffered text and releases the file.
            sr.Close();
            #endregion
        }

        #endregion

        #region Generation of Exp sub sections

        /// <summary>
        /// creates the BACnet entry program
        /// </summary>
        /// <returns></returns>
        private string CreateBACnetPrgCalls(List<string> adapterList)
        {
            // Builds PROGRAM BACnet_MAIN. It calls each adapter's program, named by the prefix
            // without '_', and then one program per I/O section key.
            StringBuilder sw = new StringBuilder();
            sw.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
            sw.AppendLine("(* @PATH := '' *)");
            sw.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
            sw.AppendLine("PROGRAM BACnet_MAIN");
            sw.AppendLine("VAR");
            sw.AppendLine("END_VAR");
            sw.AppendLine("(* @END_DECLARATION := '0' *)");

            foreach (string adp in adapterList)
            {

                if (ExpMode == ExportMode.ST)
                {
                    if (ExpOptionGlobal && ExpPlcFunctionCalls.Count > 0)
                    {
                        sw.AppendLine(adp.TrimEnd('_') + "(); (* call global object instances *)");
                    }
                    else if (ExpPlcExpSections.Count > 0 || ExpPlcIoSections.Count > 0)
                    {
                        sw.AppendLine(adp.TrimEnd('_') + "(); (* call programs with object instances *)");
                    }
                    else
                    {
                        sw.AppendLine(";");
                    }
                }
                else if (ExpMode == ExportMode.CFC)
                {
                    sw.AppendLine("_CFC_BODY");

                    // && binds tighter than ||, so the box appears when global mode has calls or
                    // when any export or I/O section exists.
                    if (ExpOptionGlobal && ExpPlcFunctionCalls.Count > 0 || ExpPlcExpSections.Count > 0 || ExpPlcIoSections.Count > 0)
                    {
                        sw.AppendLine("_ELEMENT");
                        sw.AppendLine("_ID: 5");
                        sw.AppendLine("_MACROID: -1");
                        sw.AppendLine("_POS: 2, 2");
                        sw.AppendLine("_TYPE: _BOX");
                        sw.AppendLine("_INSTANCE: 0");
                        sw.AppendLine("_INSTANCENAME: ");
                        sw.AppendLine("_TYPENAME: " + adp.TrimEnd('_'));
                        sw.AppendLine("_ENENO: 0");
                        sw.AppendLine("_INPUTS: 0");
                        sw.AppendLine("_OUTPUTS: 0");
                        sw.AppendLine("_PARAMETERS: 0");
                        sw.AppendLine("_END");
                    }
                }
            }

            // I/O programs are called after all adapter programs, once per I/O section key.
            sw.AppendLine("(* IO program calls *)");
            foreach (KeyValuePair<string, StringBuilder> kv in ExpPlcIoSections)
            {
                sw.AppendLine(kv.Key + "();");
            }
            sw.AppendLine("END_ACTION");
            sw.AppendLine("END_PROGRAM");

            return sw.ToString();
        }

        /// <summary>
        /// Builds the PROGRAM for the adapter currently in adapterName under the "BACnet Clients"
        /// path, so adapterName must be set before the call.
        /// </summary>
        private string CreateCallPrg()
        {

            StringBuilder sw = new StringBuilder();
            sw.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
            sw.AppendLine("(* @PATH := '\\/BACnet Clients' *)");
            sw.AppendLine("(* @SYMFILEFLAGS := '2048' *)");
            sw.AppendLine("PROGRAM " + adapterName.TrimEnd('_'));
            sw.AppendLine("VAR");
            sw.AppendLine("END_VAR");
            sw.AppendLine("(* @END_DECLARATION := '0' *)");


            // Global mode inlines the matching call lists, each under a section comment; program
            // mode calls the client and view programs whose keys start with the prefix.
            if (ExpOptionGlobal)
            {
                if (ExpPlcFunctionCalls.Count == 0)
                {
                    // ";" keeps the empty program body valid.
                    sw.AppendLine(";");
                }
                else
                {
                    foreach (KeyValuePair<string, List<string>> kv in ExpPlcFunctionCalls)
                    {
                        // The adapter's own key (its bare name) and the keys that start with its
                        // name and '_', so that "Device_1" does not take the calls of "Device_10".
                        if (kv.Key == adapterName.TrimEnd('_') || kv.Key.StartsWith(adapterName))
                        {
                            sw.AppendLine("(* section: " + kv.Key + " *)");

                            foreach (string c in kv.Value)
                            {
                                sw.AppendLine(c);
                            }
                        }
                    }
                }
            }
            else
            {
                if (ExpPlcExpSections.Count == 0)
                {
                    sw.AppendLine(";");
                }
                else
                {
                    foreach (KeyValuePair<string, StringBuilder> kv in ExpPlcExpSections)
                    {
                        // Keys start with the prefix because client tree names and view names are
                        // built as adapterName plus the rest.
                        if (kv.Key.StartsWith(adapterName))
                        {
                            sw.AppendLine(kv.Key + "();");
                        }
                    }
                }
            }

            sw.AppendLine("END_ACTION");
            sw.AppendLine("END_PROGRAM");

            return sw.ToString();
        }

        /// <summary>
        /// Example: priority 0 and cycle 10 give "TASK Standard (PRIORITY := 0, INTERVAL :=
        /// T#10ms);".
        /// </summary>
        private string CreateExpTaskConfig(uint optionTaskPrio, uint optionTaskCycle)
        {
            StringBuilder sw = new StringBuilder();
            sw.AppendLine("RESOURCE");
            sw.AppendLine("TASK Standard (PRIORITY := " + optionTaskPrio + ", INTERVAL := T#" + optionTaskCycle + "ms);");
            sw.AppendLine("BACnet_MAIN();");
            sw.AppendLine("END_TASK");
            sw.AppendLine("END_RESOURCE");
            return sw.ToString();
        }

        #endregion

        /// <summary>
        /// determine if the client has struct view items
        /// </summary>
        /// <param name="csItem"></param>
        /// <returns></returns>
        bool HasStructuredViews(ITcSmTreeItem csItem)
        {
            // Checks direct children only and stops at the first StructuredView; each check
            // reloads the shared doc.
            for (int i = 0; i < csItem.ChildCount; i++)
            {
                ITcSmTreeItem subItem = csItem.get_Child(i + 1);
                String xml = subItem.ProduceXml(false);
                doc.LoadXml(xml);
                BACnetObjectIdentifier oId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier);

                if (oId.GetObjType() == BACnetObjectType.StructuredView)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// determines if the object is commandable
        /// </summary>
        /// <param name="oType"></param>
        /// <returns></returns>
        bool IsCommandable(BACnetObjectType oType)
        {
            // Exactly these six output and value types count as commandable; the result selects
            // the "_WR" remote FB variant.
            if (oType == BACnetObjectType.AnalogOutput || oType == BACnetObjectType.AnalogValue ||
                oType == BACnetObjectType.BinaryOutput || oType == BACnetObjectType.BinaryValue ||
                oType == BACnetObjectType.MultiStateOutput || oType == BACnetObjectType.MultiStateValue)
            {
                return true;
            }
            return false;
        }

        #region export object subtree

        /// <summary>
        /// Declares every child of csItem into sw. A StructuredView child gets its own section in
        /// exportSections, its own call list and a recursive call with recLevel + 1 and an extended
        /// path. Device objects are skipped, and objInstances returns only the instances declared
        /// directly into sw.
        /// </summary>
        void ExportPlcSubObject(ITcSmTreeItem csItem, object serverId, object clientId, Dictionary<string, StringBuilder> exportSections, StringBuilder sw, int recLevel, List<string> usedObjNames, out List<string> objInstances, ref string devInstance, string clientTreeName, string path)
        {
            //create BACnet Objects
            string exportText = "";
            objInstances = new List<string>();
            for (int i = 0; i < csItem.ChildCount; i++)
            {
                if (csItem.Disabled != 0)
                    continue;

                ITcSmTreeItem subItem = csItem.get_Child(i + 1);

                doc.LoadXml(subItem.ProduceXml(false));
                // The object's revision; only revision 6 changes the FB type chosen below.
                uint version = BACnetDescription.GetRevision(doc);
                BACnetObjectIdentifier oId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier);
                string objName = BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName);
                // Instance base name: the adapter prefix plus the trimmed tree name, sanitized.
                ValidVarName objInst = new ValidVarName(adapterName + ValidVarName.TrimObjectName(subItem.Name));

                if (oId.GetObjType() == BACnetObjectType.StructuredView)
                {
                    // A view with an empty ObjectName falls back to its trimmed tree name.
                    if (objName == "")
                    {
                        objName = ValidVarName.TrimObjectName(subItem.Name);
                    }

                    ValidVarName viewName;
                    // Server views are named from the adapter prefix and the object name; client
                    // views also include the client tree name and the instance base.
                    if (serverId != null)
                    {
                        viewName = new ValidVarName(adapterName + objName);
                    }
                    else
                    {
                        viewName = new ValidVarName(adapterName + clientTreeName + "_" + objInst);
                    }

                    // Made unique only against existing sections, e.g. an existing
                    // "Device_1_Floor" makes this "Device_1_Floor_1".
                    string usedName = CheckVarName(viewName.ToString(), null, exportSections);

                    StringBuilder subSw = new StringBuilder();
                    // Registered before the recursion, so nested views see this name as taken.
                    exportSections.Add(usedName, subSw);

                    string viewPath = path + "\\/" + objInst;

                    subSw.AppendLine("(* @NESTEDCOMMENTS := 'No' *)");
                    if (serverId != null)
                    {
                        // Server views are placed under the "BACnet Server" folder, followed by
                        // the view path.
                        subSw.AppendFormat("(* @PATH := '\\/BACnet Server{0}' *)\n", viewPath);
                    }
                    else
                    {
                        subSw.AppendFormat("(* @PATH := '{0}' *)\n", viewPath);

                    }
                    subSw.AppendLine("(* @SYMFILEFLAGS := '2048' *)");

                    if (ExpOptionGlobal)
                    {
                        subSw.AppendLine("(* @GLOBAL_VARIABLE_LIST := '" + usedName + "' *)");
                        subSw.AppendLine("VAR_GLOBAL");
                    }
                    else
                    {
                        subSw.AppendLine("PROGRAM " + usedName);
                        subSw.AppendLine("VAR");
                    }

                    if (serverId != null)
                    {
                        subSw.AppendLine("(* Server (BACnetId = " + serverId + ") *)");
                        if (!ExpOptionGlobal)
                        {
                            subSw.AppendFormat("\t_viewDefinition : BOOL; (* ~ (BACnet_StructuredViewPath : {0} : ) *)",viewPath);
                            subSw.AppendLine("");
                        }
                    }
                    else
                    {
                        subSw.AppendLine("(* Client (BACnetId = " + clientId + ") *)");
                    }

                    #region recursive call for tree objects

                    List<string> subInstObjNames;
                    // Nested objects are declared into subSw, and their instance names come back
                    // in subInstObjNames for the view's call list.
                    ExportPlcSubObject(subItem, serverId, clientId, exportSections, subSw, recLevel + 1, usedObjNames, out subInstObjNames, ref devInstance, clientTreeName, viewPath);

                    #endregion

                    subSw.AppendLine("END_VAR");

                    List<string> calls = new List<string>();
                    // Server calls pass the device as Device :=, client calls pass RemoteDevice
                    // :=.
                    ExpPlcFunctionCalls.Add(usedName, calls);
                    foreach (string s in subInstObjNames)
                    {
                        if (serverId != null)
                        {
                            calls.Add(s + "(Device := " + devInstance + ");");
                        }
                        else
                        {
                            calls.Add(s + "(RemoteDevice := " + devInstance + ");");
                        }
                    }

                    if (ExpOptionGlobal)
                    {
                        subSw.AppendLine("(* @OBJECT_END := '" + usedName + "' *)");
                        subSw.AppendLine("(* @CONNECTIONS := " + usedName + " *)");
                    }
                    else
                    {
                        subSw.AppendLine("(* @END_DECLARATION := '0' *)");

                        if (serverId != null)
                        {
                            subSw.AppendLine("(* BACnet objects of server device " + serverId + " which were imported from EXP file are called here. *)");
                        }
                        else
                        {
                            subSw.AppendLine("(* BACnet objects of client device " + clientId + " which were imported from EXP file are called here. *)");
                        }

                        if (ExpMode == ExportMode.ST)
                        {
                            foreach (string s in calls)
                            {
                                subSw.AppendLine(s);
                            }

                            if (calls.Count == 0)
                            {
                                subSw.AppendLine(";");
                            }
                        }
                        else
                        {
                            subSw.AppendLine("_CFC_BODY");
                            subSw.AppendLine("_ELEMENT");
                            subSw.AppendLine("_ID: 3");
                            subSw.AppendLine("_MACROID: -1");
                            subSw.AppendLine("_POS: 6, 2");
                            subSw.AppendLine("_TYPE: _INPUT");
                            subSw.AppendLine("_TEXT: " + devInstance);
                            subSw.AppendLine("_NEGATE: 0");
                            subSw.AppendLine("_CONNECTOR: ");
                            subSw.AppendLine("_END");
                        }

                        subSw.AppendLine("END_PROGRAM");
                    }


                }
                else
                {
                    exportText = "";

                    // Device objects are not declared here; the caller declares the device
                    // instance itself.
                    if (oId.GetObjType() != BACnetObjectType.Device)
                    {
                        //create BACnet object representation
                        if (serverId != null)//server
                        {
                            string rev6Str = "";
                            // A revision-6 Accumulator uses the "_R6" FB variant.
                            if (version == 6 && oId.GetObjType() == BACnetObjectType.Accumulator)
                            {
                                rev6Str = "_R6";
                            }

                            // The tag holds the ObjectName (NOLINK), only when non-empty, and the
                            // ObjectIdentifier instance number (OBJREF), both formatted by
                            // ValidPropertyComment.
                            exportText = "\t" + adapterName + objInst + ": FB_BACnet_" + oId.GetObjType() + rev6Str + "; (* ~ " +
                                (objName != "" ? ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectName, objName, "NOLINK") : "") +
                                ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectIdentifier, oId.GetInstanceId().ToString(), "OBJREF") + "*)";
                            objInstances.Add(adapterName + objInst);
                        }
                        else//client
                        {
                            exportText = "\t";

                            string strUsedName = objInst.ToString();
                            // In global mode the name also carries the adapter, "Client" and the
                            // client id, so objects of different clients can share one global
                            // scope.
                            if (ExpOptionGlobal)
                            {
                                strUsedName = adapterName + "Client" + clientId + "_" + strUsedName;
                            }
                            strUsedName = new ValidVarName(strUsedName).ToString();
                            // Made unique against used names and existing sections, then reserved.
                            strUsedName = CheckVarName(strUsedName, usedObjNames, exportSections);
                            usedObjNames.Add(strUsedName);

                            exportText += strUsedName;
                            objInstances.Add(strUsedName);


                            string wrStr = "";
                            
                            // The "_WR" variant is chosen only when the option is on and the type
                            // is commandable.
                            if (ExpOptionWriteFBs && IsCommandable(oId.GetObjType()))
                            {
                                wrStr = "_WR";
                            }

                            exportText += ": FB_BACnet_Remote" + oId.GetObjType() + wrStr + "; (* ~ " + adapterTag +
         "(BACnet_DeviceId : " + clientId + " : )" +
         (objName != "" ? ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectName, objName, "NOLINK") : "") +
        ValidPropertyComment.GetComment(BACnetPropertyIdentifier.ObjectIdentifier, oId.GetInstanceId().ToString(), "OBJREF") + "*)";
                        }
                        sw.AppendLine(exportText);
                    }
                }
            }
        }

        #endregion
    }
}
