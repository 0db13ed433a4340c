using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Xml;
using System.Diagnostics;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Extension;


namespace TwinCAT.BACnet.ExtensionControls
{
    // This class handles the BACnet Server extension PP in the SM3 tree
    public partial class  BACnetServerSettings :UserControl , ITcSmExtensionPP3 , ITcSmExtensionPP2 , ITcSmExtensionPP
    {
        #region ExternalMappingInterface
        /// <summary>
        /// Creates a mapping for IO variables and internal BACnet variables of an automapping object.
        /// This method is inteded for external access by the automapping mechanism of the TCP/IP BACnet
        /// Client Device. It has to be public in order to get access to the IO and internal configuration
        /// XML data.
        /// To create automapping variable links of a single automapping object use the dedicated object links generation methods.
        /// </summary>
        /// <param name="symbolName">The name of the node symbol with with IO and internal configuration variables.</param>
        /// <param name="bacObj">The automapping object that shall be linked with the IO variables.</param>
        /// <param name="bacObjOid">The OID of the automapping object. This needed if the automapping object TIID is used to link the
        /// automapping variables.</param>
        /// <param name="tpyDoc">A reference to the xml docmunt of the node tpy file.</param>
        /// <param name="bacSymName">This is the name of the IO variable list node which contains the IO varaibles of the automapping object.
        /// If this parameter is null it will be searched for the IO list.</param>
        /// <param name="nInOut">Defines which variables are cosndied IO variables.
        /// Possible values: 0 (input), 1 (output).</param>
        /// <param name="offs1">Variable link start at bit offset offs1.</param>
        /// <param name="offs2">Variable link end at bit offset offs2.</param>
        /// <param name="bitSize">Size of the variable link. If this parameter is null the size will be talen from the IO variables.</param>
        /// <param name="isBacObj">Flag that indicates if the automapping object shall be used to create the variable link.</param>
        public void LinkPlcMappingVariable(string symbolName,ITcSmTreeItem bacObj, int bacObjOid, XmlDocument tpyDoc, string bacSymName,
            int nInOut, int offs1, int offs2, int bitSize, bool bIsBacObj)
        {
            // Leading dots are stripped so the name matches the keys of the PLC variable tables,
            // which are looked up without them.
            symbolName = symbolName.TrimStart('.');
            // search for plc item
            if (!plcVarTables[nInOut].ContainsKey(symbolName))
            {
                // Retry with added Compiler namespace Tc2_BACnetRev12.BACnet_Globals (if target TwinCAT is V3)
                if (m_bTc3 && plcVarTables[nInOut].ContainsKey("Tc2_BACnetRev12.BACnet_Globals." + symbolName))
                {
                    // On a TwinCAT 3 target the symbol can exist only under its namespaced name.
                    // It is re-added under the short name, so later lookups in this method and any
                    // repeat call find it directly. A name that is missing under both forms ends
                    // the link with only a log entry.
                    plcVarTables[nInOut].Add(symbolName, plcVarTables[nInOut]["Tc2_BACnetRev12.BACnet_Globals." + symbolName]);
                }
                else
                {
                    AppendLog("Symbol (" + symbolName + "): Plc variable could not be found.");
                    return;
                }
            }
            // bac varible destination found?
            if (bacObj == null)
            {
                AppendLog("Symbol (" + symbolName + "): Couldn't find a matching BACnet object.");
                return;
            }

            // nInOut selects the table: 0 is the input table and 1 is the output table. Any other
            // value throws before the try block, so the caller must pass 0 or 1.
            ITcSmTreeItem plcVarItem=plcVarTables[nInOut][symbolName];
            var plcXml = plcVarItem.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(plcXml);
            // The PLC variable size is only a fallback. It is used as the link size when the
            // caller passes bitSize 0.
            int plcSize = int.Parse(doc.SelectSingleNode("/TreeItem/VarDef/VarBitSize").InnerText);
            int varId = int.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerText);
            // The existing links of the PLC variable decide below whether an output link counts as
            // already taken.
            List<String> linkPathes = GetLinkWithInfo(doc);
            string bacName = null;
            // bac symbol path passed?
            if (bacSymName != null)
            {
                // With bIsBacObj the path is addressed through the object id, for example
                // "TITO(42)^Outputs^Value", instead of the tree path. This keeps the link valid
                // even if the object's tree name differs.
                if (!bIsBacObj)
                {
                    bacName = bacObj.PathName + "^" + (nInOut == 0 ? "Inputs" : "Outputs") + "^" + bacSymName;
                }
                else
                {
                    bacName = "TITO(" + bacObjOid.ToString() + ")^" + (nInOut == 0 ? "Inputs" : "Outputs") + "^" + bacSymName;                    
                }
            }
            else
            {// bac symbol path not passed
                // use the BACnet object itself
                ITcSmTreeItem treeItem = bacObj.get_Var(nInOut, 1);
                // get_Var can return null. In that case bacName stays null and the method ends up
                // in the "could not be linked" branch.
                if (treeItem != null)
                {
                    bacName = treeItem.PathName;
                    if (Marshal.IsComObject(treeItem)) Marshal.ReleaseComObject(treeItem);
                }
            }

            try
            {
                // By default the PLC side is addressed by item id, for example "TIVA(17)". In
                // full-path mode the tree path is used instead.
                string varid = "TIVA(" + varId.ToString() + ")";
                if (m_bUseFullVarPath)
                {
                    varid = plcVarItem.PathName;
                    // In full-path mode a TITO-based object path is dropped. The path is then
                    // rebuilt from bacObj.PathName in the fallback branch below, so both ends of
                    // the link use tree paths.
                    if (bacName != null && bacName.StartsWith("TITO"))
                    {
                        bacName = null;
                    }
                }

                // use the BACnet symbol to link the variables
                if (bacName != null)
                {
                    // Links recorded by the previous mapping are not created again. They are only
                    // saved again so the re-map keeps them.
                    bool bAddLink = !IsAlreadyLinkedbyOldMapping(varid,bacName);
                    // A PLC variable with no links at all is always linked, even when the old
                    // mapping lists it. This restores links that were removed in the meantime.
                    if (linkPathes.Count == 0)
                    {
                        bAddLink = true;
                    }
                    // An output variable can feed only one link. If it already has a link and the
                    // caller gives no explicit size, only a log entry is written. With m_bMove the
                    // new link is created anyway.
                    if (bAddLink && ((nInOut == 1) && (linkPathes.Count > 0) && (bitSize==0) && (!m_bMove)))
                    {
                        AppendLog("Symbol (" + symbolName + ") :BACnet output symbol " + bacSymName + " already linked.");
                    }
                    else if (bAddLink)
                    {
                        if (bitSize==0)
                        {
                            _ipSysMan.LinkVariables(bacName, varid, offs1, offs2, plcSize);
                        }
                        else
                        {
                            _ipSysMan.LinkVariables(bacName, varid, offs1, offs2, bitSize);
                        }
                        stat_linksCreated++;
                        // Every link that is created or kept is recorded. Links not recorded here
                        // count as unused in the later re-map cleanup.
                        SaveVariableLink(varid, bacName);
                    }
                    else
                    {
                        SaveVariableLink(varid, bacName);
                    }
                }
                // try to find the correct bac variable to link
                else if (bacName == null && bacSymName != null)
                {
                    bacName = bacObj.PathName + "^" + (nInOut == 0 ? "Inputs" : "Outputs") + "^" + bacSymName;
                    bool bAddLink = !IsAlreadyLinkedbyOldMapping(varid, bacName);
                    if (linkPathes.Count == 0)
                    {
                        bAddLink = true;
                    }
                    // Unlike the first branch, this check ignores bitSize, so any output that is
                    // already linked is skipped unless m_bMove is set.
                    if (bAddLink && ((nInOut == 1) && (linkPathes.Count > 0) && (!m_bMove)))
                    {
                        AppendLog("Symbol (" + symbolName + ") :BACnet output symbol already linked: \"" + bacName + "\"");
                    }
                    else if (bAddLink)
                    {
                        // workaound for the symbols of nested types (structs). They are not present as tree items
                        // so the var lookup failed. we use the start bit offset as heuristic to get the right size
                        try
                        {
                            if (bitSize == 0)
                            {
                                // For nested struct members both offsets are passed as offs1. The
                                // start bit offset then picks the member, and the PLC variable
                                // size is used as the length.
                                _ipSysMan.LinkVariables(bacName, varid, offs1, offs1, plcSize);
                            }
                            else
                            {
                                _ipSysMan.LinkVariables(bacName, varid, offs1, offs2, bitSize);
                            }
                            stat_linksCreated++;
                            SaveVariableLink(varid, bacName);
                        }
                        catch(Exception)
                        {
                            AppendLog("Symbol (" + symbolName + "): could not link variables " + varid + " and " + bacName);
                        }
                    }
                    else
                    {
                        SaveVariableLink(varid, bacName);
                    }
                }
                else
                {
                    AppendLog("Symbol (" + symbolName + "): could not be linked.");
                }
            }
            catch (Exception excp)
            {
                AppendLog("Symbol (" + symbolName + ") : Error link variable: " + excp.Message);
            }
        }
        /// <summary>
        /// Returns the IO variable type of a previuously stored BACnet object ios symbol of the PLC image.
        /// </summary>
        /// <param name="symbolName">Name of the BACnet object ios symbol of the PLC image.</param>
        /// <returns>The IO type.
        /// Possible values: 0 (input), 1 (output).</returns>
        private int GetSymbolInOutType(string symbolName, XmlNode varConfigNameNode)
        {
            // Results are cached per symbol name. Only the first node seen for a name decides its
            // direction.
            if (m_symVarInOutCache.ContainsKey(symbolName))
            {
                return m_symVarInOutCache[symbolName];
            }
            int ioType;
            // Any Static value other than "Input" counts as an output. A node without a Static
            // attribute throws here.
            if (varConfigNameNode.Attributes["Static"].Value == "Input")
            {
                ioType = 0;
            }
            else
            {
                ioType = 1;
            }
            m_symVarInOutCache.Add(symbolName, ioType);
            return(ioType);
        }
        /// <summary>
        /// Writes the IO variable type of the BACnet object ios symbol of the PLC image to the internal cache.
        /// </summary>
        /// <param name="symbolName">Name of the BACnet object ios symbol in the PLC image.</param>
        /// <param name="objNameNode">The xml node of the object ios symbol.</param>
        /// <param name="varObjNode">The xml node fo the BACnet object with ios symbols.</param>
        private void AddSymbolInOutType2Cache(string symbolName, XmlNode objNameNode, XmlNode varObjNode)
        {
            // An entry that is already cached is never overwritten. This keeps the direction first
            // found for each name.
            if (!m_symVarInOutCache.ContainsKey(symbolName))
            {
                // new xsi format with static atributes
                if (objNameNode.Attributes["Static"] != null)
                {
                    int ioType;
                    if (objNameNode.Attributes["Static"].Value == "Input")
                    {
                        ioType = 0;
                    }
                    else
                    {
                        ioType = 1;
                    }
                    m_symVarInOutCache.Add(symbolName, ioType);
                    return;
                }
                // old xsi format (TwinCAT version < 3.13)
                else if (varObjNode != null && varObjNode.SelectSingleNode("./IGroup") != null)
                {
                    // 0xF020: index group of the PLC input image
                    if (int.Parse(varObjNode.SelectSingleNode("./IGroup").InnerText) == 0xF020)
                    {
                        m_symVarInOutCache.Add(symbolName, 0);
                        return;
                    }
                    else
                    {
                        m_symVarInOutCache.Add(symbolName, 1);
                        return;
                    }
                }
            }
        }
        // overload for external access
        private int GetSymbolInOutType(ref string symbolName,XmlDocument tpyDoc)
        {
            // Returns 0 for input and 1 for output. Returns 2 when the direction is unknown. On
            // TwinCAT 3 the name is also tried with a "BACnet." prefix, and if that matches,
            // symbolName is rewritten through the ref parameter.
            if (m_symVarInOutCache.ContainsKey(symbolName))
            {
                return m_symVarInOutCache[symbolName];
            }
            if (m_bTc3)
            {
                if (m_symVarInOutCache.ContainsKey("BACnet." + symbolName))
                {
                    symbolName = "BACnet." + symbolName;
                    return m_symVarInOutCache[symbolName];
                }
            }
            return 2;
        }
        /// <summary>
        /// Initialise tree item helpers for the current stuctured views in the view table. This function
        /// has to be called before tree-based auto-mapping process.
        /// </summary>
        private void InitViewTable()
        {
            m_viewTable.Clear();
        }
        /// <summary>
        /// Release the com-interface objects of the current  objects in the object table.
        /// This function has to be called after the tree-based automapping process.
        /// </summary>
        private void ReleaseViewTable()
        {
            foreach (ITcSmTreeItem tmpItem in m_viewTable.Values)
            {
                if (Marshal.IsComObject(tmpItem)) Marshal.ReleaseComObject(tmpItem);
            }
            m_viewTable.Clear();
        }
        /// <summary>
        /// Release the com-interface objects of the current BACnet objects in the object table.
        /// This function has to be called after the tree-based automapping process. It will not
        /// release the com-interface objects of the structured view objects.
        /// </summary>
        private void ReleaseTcSmTreeObjectTable()
        {
            // Only the BACnet object items and the extra items in m_releaseObjList are released
            // here. The structured view items are released separately by ReleaseViewTable.
            foreach (KeyValuePair<string, stObjectInfo> kvp in m_objTable)
            {
                if (Marshal.IsComObject(kvp.Value.treeItem)) Marshal.ReleaseComObject(kvp.Value.treeItem);
            }
            foreach (ITcSmTreeItem releaseObj in m_releaseObjList)
            {
                // Errors from releasing an item are ignored so the remaining items are still
                // released.
                try
                {
                    if (Marshal.IsComObject(releaseObj)) Marshal.ReleaseComObject(releaseObj);
                }
                catch (Exception)
                {
                }
            }
            // The COM objects in m_objTable and m_releaseObjList are released, but the collections
            // themselves are not cleared here.
            m_viewTable.Clear();
        }
        /// <summary>
        /// Looksup the tree item helper of a structured view. This function will first use the handled object table
        /// to get a helper item which was handled before. If it is not found the SM3-tree will be searched for the
        /// structured view.
        /// </summary>
        /// <param name="symName">The name of the PLc-symbol of the structured view object.</param>
        /// <param name="scanSmTree">When true the SM3-device tree will be searched for a matching structured view
        /// object since no specifiy structured view object was found in the handled object table.
        /// </param>
        /// <returns>The tree item helper of the structured view. Null will be returned if the there was no structured
        ///  view object found.
        /// </returns>
        private ITcSmTreeItem GetViewItem(string symName, bool scanSmTree)
        {
            ITcSmTreeItem views;
            // use cached object from table
            if (m_viewTable.TryGetValue(symName, out views))
            {
                return views;
            }
            // Without scanSmTree only the cache is consulted, which is how the recursive prefix
            // lookups below avoid a tree search.
            if (scanSmTree)// Tree-search code to index structured views under TIID/TITO structure
            {
                string path = symName.TrimStart('.');
                string[] nodeList = path.Split('.');
                if (nodeList.Length == 0)
                {
                    return null;
                }
                string searchNode = nodeList[0];
                ITcSmTreeItem smTreeNode = null;
                ITcSmTreeItem tmpItem = null;
                int searchIdx = 0;
                // This finds the longest dotted prefix that is already cached. For "A.B.C", once
                // "A" and "A.B" are cached, the walk continues from the "A.B" item. searchIdx
                // counts the cached levels.
                for (int search_i = 1; search_i < nodeList.Length; search_i++)
                {
                    tmpItem = GetViewItem(searchNode, false);
                    if (tmpItem == null)
                    {
                        break;
                    }
                    smTreeNode = tmpItem;
                    searchNode = searchNode + "." + nodeList[search_i];
                    searchIdx++;
                }
                // If no prefix is cached, the walk starts at this extension's own tree item.
                if (smTreeNode == null)// start undex PLC variable root
                {
                    searchIdx = 0;
                    searchNode = nodeList[0];
                    smTreeNode = _ipItem;
                }

                for (;searchIdx < nodeList.Length; )
                {
                    string transNode;
                    try
                    {
                        // Each path segment is converted to the tree name of a structured view
                        // before the child lookup. Object instance 0 is passed only to build that
                        // name.
                        transNode = TreeItemNaming.GetTreeItemName(nodeList[searchIdx], new BACnetObjectIdentifier(TwinCAT.BACnet.BACnetDefinitions.BACnetObjectType.StructuredView,0));
                        smTreeNode = smTreeNode.LookupChild(transNode);
                    }
                    catch (Exception)
                    {
                        // If any level is missing, the lookup returns null. Levels found before
                        // the failure stay cached.
                        return null;
                    }
                    // Every intermediate level is cached under its dotted prefix, so later symbols
                    // that share the prefix skip the tree walk.
                    m_viewTable.Add(searchNode, smTreeNode);
                    searchIdx++;
                    if (searchIdx < nodeList.Length)
                    {
                        searchNode = searchNode + "." + nodeList[searchIdx];
                    }
                    else
                    {
                        return smTreeNode;
                    }
                }
            }
            return(null);
        }
        /// <summary>
        /// This function sets the flags needed to do an automapping process.
        /// </summary>
        private void BeforeAutomapping()
        {
            // disable object ID checks to speedup process
            try
            {

                // These flags are global and stay set until AfterAutomapping resets them. Every
                // path through CreatePlcMapping must therefore end there.
                ExtensionCtrl.skipObjIdChecks = true;
                ExtensionCtrl.skipMaxObjCheck = true;
                // The target net id is set to a placeholder for the duration of the mapping. The
                // real id is saved first and restored afterwards.
                oldNetId = _ipSysMan.GetTargetNetId();
                _ipSysMan.SetTargetNetId("255.255.255.255.255.255");
                oldNameMode = TreeItemNaming.treeNameMode;
                if (oldNameMode == TreeItemNameMode.SHORTID)
                {
                    // use long name mode during automapping because it speeds up the name assignment process
                    TreeItemNaming.SetAndApplyNamingMode(_ipItem.Parent, TreeItemNameMode.FULLTYPENAME);
                }
                // Recalculation stays off until EnableRecalc is called in AfterAutomapping.
                ExtHelper.DisableRecalc(_ipItem.Parent);
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Resets the flags used to do an automapping process.
        /// </summary>
        private void AfterAutomapping()
        {
            try
            {
                ExtHelper.EnableRecalc(_ipItem.Parent);
                ExtensionCtrl.skipObjIdChecks = false;
                ExtensionCtrl.skipMaxObjCheck = false;
                // The net id is restored only if one was read before. oldNetId is set only by
                // BeforeAutomapping.
                if (oldNetId != "")
                {
                    _ipSysMan.SetTargetNetId(oldNetId);
                }
                // The maximum object count is raised only after all objects exist, because the
                // check was skipped during the mapping.
                XmlHelper.CheckAndIncrementMaxObjects(_ipItem);

                // The short naming mode is reapplied only if BeforeAutomapping switched it away.
                if (oldNameMode == TreeItemNameMode.SHORTID)
                {
                    TreeItemNaming.SetAndApplyNamingMode(_ipItem.Parent, oldNameMode);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Does some basic initializations for and starts the automapping process.
        /// The mapping data will be saved according to the automapping configuration.
        /// </summary>
        public void CreatePlcMapping()
        {

            plcMappingStartTime = Environment.TickCount;
            bool reMap = false;
            mdoc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);
            // is this a re-mapp?
            if (mdoc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + plcMapDropBoxSelectItem + "']") != null)
            {
                reMap=true;
            }
            CreatePlcMapping(tpyName, m_ipPlcProj, false, reMap);

        }
        /// <summary>
        /// Does some basic initializations for and starts the automapping process.
        /// The mapping data will only be saved as external xml data.
        /// </summary>
        public void CreatePlcMapping(ITcSmTreeItem ipPlcProject, bool bRemap)
        {
            // This overload is for external callers. It passes bInternal true, so the log window
            // is not shown.
            string tpyName = GetPlcMappingTpyFileName(ipPlcProject);

            plcMappingStartTime = Environment.TickCount;
            mdoc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);
            CreatePlcMapping(tpyName, ipPlcProject,true, bRemap);

        }
        /// <summary>
        ///  This is the main entry function for the map process automation
        /// </summary>
        public void CreatePlcMapping(string tpyName, ITcSmTreeItem ipPlcProject, bool bInternal, bool bReMap)
        {
            XmlDocument cfg;
            XmlNode node;
            XmlDocument prjXml;
            string treeItemName;
            ClearLog();
            m_bReMap  = bReMap;
            cfg = XmlHelper.ProduceExtensionXml(null, _ipItem.Parent as ITcSmExtensionOwner);
            // On a re-map, object id generation continues from the stored AUTOMAPSTARTID unless
            // NOAUTOMAPSTARTID is set. A fresh mapping starts at 0.
            if (m_bReMap)
            {
                if (!XmlHelper.ReadExtensionParaBool(cfg, "NOAUTOMAPSTARTID"))
                {
                    m_objGenStartId = XmlHelper.ReadExtensionParaUInt(cfg, "AUTOMAPSTARTID");
                    m_objGenHighId = m_objGenStartId;
                }
            }
            else
            {
                m_objGenStartId = 0;
                m_objGenHighId = 0;
            }
            try
            {
                if (tpyName != null)
                {
                    #region open mapping node and old mappings
                    // A fresh mapping appends a new PlcMapping node. A re-map reuses the project's
                    // existing node and moves its contents into memory tables.
                    if (!bReMap)
                    {
                        if (mdoc.SelectSingleNode("/Xml") == null)
                        {
                            mdoc.LoadXml("<Xml></Xml>");
                        }
                        mapNode = mdoc.CreateNode(XmlNodeType.Element, "PlcMapping", "");
                        mdoc.SelectSingleNode("/Xml").AppendChild(mapNode);
                        node = mdoc.CreateNode(XmlNodeType.Element, "ProjectName", "");
                        if (ipPlcProject != null)
                        {
                            node.InnerText = ipPlcProject.Name;
                        }
                        else
                        {
                            node.InnerText = plcMapDropBoxSelectItem;
                        }
                        mapNode.AppendChild(node);
                    }
                    else
                    {
                        if (plcMapDropBoxSelectItem == null)
                        {
                            var itemXml=ipPlcProject.ProduceXml(false);
                            prjXml = BACnetExtension.GetXml(ipPlcProject);
                            treeItemName = prjXml.SelectSingleNode("/TreeItem/ItemName").InnerText;
                            // If no PlcMapping node matches, mapNode is null. The SelectNodes call
                            // below then throws and is caught by the outer handler.
                            mapNode = mdoc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + treeItemName + "']");
                        }
                        else
                        {
                            mapNode = mdoc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + plcMapDropBoxSelectItem + "']");
                        }
                        m_oldLinkTable.Clear();
                        // remove old mapping link info
                        XmlNodeList oldLinkList = mapNode.SelectNodes("BACnetMappingVariableLink");
                        foreach (XmlNode link in oldLinkList)
                        {
                            LinkEntry entry = new LinkEntry();
                            entry.PathName1 = link.SelectSingleNode("PathName1").InnerText;
                            entry.PathName2 = link.SelectSingleNode("PathName2").InnerText;
                            // Once any stored link uses a tree path instead of TIVA, full-path
                            // mode is kept for the whole run. TITO targets are then resolved to
                            // tree paths so they compare equal to the paths built in
                            // LinkPlcMappingVariable.
                            if (!entry.PathName1.StartsWith("TIVA") || m_bUseFullVarPath)
                            {
                                m_bUseFullVarPath = true;
                                if (entry.PathName2.StartsWith("TITO"))
                                {                                 
                                    try
                                    {
                                        entry.PathName2 = _ipSysMan.LookupTreeItem(entry.PathName2).PathName;
                                    }
                                    catch(Exception)
                                    { }
                                }
                            }
                            if (!m_oldLinkTable.ContainsKey(entry.PathName1))
                            {
                                m_oldLinkTable.Add(entry.PathName1, new List<LinkEntry>());
                            }
                            m_oldLinkTable[entry.PathName1].Add(entry);
                            // Old entries are removed from the XML. Only items that are linked or
                            // created again are written back, and whatever is left in the old
                            // tables can be cleaned up later.
                            link.ParentNode.RemoveChild(link);
                        }
                        //remove old objects
                        XmlNodeList oldObjList = mapNode.SelectNodes("BACnetMappingObj");
                        m_oldObjTable.Clear();
                        foreach (XmlNode obj in oldObjList)
                        {
                            m_oldObjTable.Add(obj.InnerText);
                            obj.ParentNode.RemoveChild(obj);
                        }

                        m_oldMapCfgTable.Clear();
                        XmlNodeList oldCfgList = mapNode.SelectNodes("MapObjCfg");
                        foreach (XmlNode oldCfg in oldCfgList)
                        {
                            ObjMapCfgEntry cfgEntry = new ObjMapCfgEntry();
                            cfgEntry.treeItemId = oldCfg.Attributes["itemId"].Value;
                            cfgEntry.inList = new List<ushort>();
                            cfgEntry.outList = new List<ushort>();
                            foreach (XmlNode inOid in oldCfg.SelectNodes("IN"))
                            {
                                // IN and OUT entries must parse as ushort values. Anything else
                                // throws and stops the run.
                                cfgEntry.inList.Add(ushort.Parse(inOid.InnerText));
                            }
                            foreach (XmlNode outOid in oldCfg.SelectNodes("OUT"))
                            {
                                cfgEntry.outList.Add(ushort.Parse(outOid.InnerText));
                            }
                            m_oldMapCfgTable.Add(cfgEntry.treeItemId, cfgEntry);
                            oldCfg.ParentNode.RemoveChild(oldCfg);
                        }
                    }
                    #endregion

                    #region init tables and read TPY file
                    tpyDoc = new XmlDocument();
                    try
                    {
                        tpyDoc.Load(tpyName);
                    }
                    catch (Exception)
                    {
                        // This Invoke does not check for a null progressDialog, unlike the other
                        // dialog calls.
                        progressDialog.Invoke(new MethodInvoker(CloseProcessDialog));
                        MessageBox.Show("PLC configuration " + tpyName + " could not be loaded");
                        // The early return skips AfterAutomapping, but BeforeAutomapping has not
                        // run yet at this point.
                        return;
                    }
                    // include pre-actions
                    BeforeAutomapping();
                    // Any project type other than a TwinCAT 2 PLC project is treated as TwinCAT 3.
                    // This enables full-path mode and the namespace fallbacks.
                    if (ipPlcProject.ItemType != (int)TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_IECLZS)
                    {
                        m_bUseFullVarPath = true;
                        m_bTc3 = true;
                    }
                    // build plc symbol tables
                    InitPlcVarTable(ipPlcProject);
                    // build object table
                    // begin caching code
                    curProgressLabel = "Initialize object table.";
                    if (progressDialog != null)
                    {
                        progressDialog.Invoke(new MethodInvoker(UpdateProcessLabel));
                    }
                    m_objInfoCache.Clear();
                    
                    // The used object id table is rebuilt from the current tree, so new ids do not
                    // collide with existing objects.
                    ClearUsedObjIDTable();
                    InitUsedObjIDTable(_ipItem);

                    // clear internal tables
                    m_plcSymTable.Clear();
                    m_referenceTable.Clear();
                    m_actionRefTable.Clear();
                    m_groupRefTable.Clear();
                    m_SchedRefTable.Clear();
                    m_eeRefTable.Clear();
                    m_symObjIdTable.Clear();
                    m_nestedIdtable.Clear();
                    viewExpandTable.Clear();
                    svDescTable.Clear();
                    svIdTable.Clear();
                    svNodeSubtypeTable.Clear();
                    m_pass1Handled.Clear();
                    m_dataTypeNodeCache.Clear();
                    m_symVarInOutCache.Clear();
                    m_externalLinkTable.Clear();
                    m_addPropTable.Clear();
                    m_releaseObjList.Clear();
                    m_handledViewObjs.Clear();
                    // clear varible inout cache
                    m_varInOutCache.Clear();
                    m_curTreeItemId = "";
                    m_curSaveNode = null;

                    m_objPropHelper = new BACnetOfflineObjectProperties();
                    m_clientTable.Init(_ipItem.Parent, true);
                    m_adapterTable.Clear();
                    // m_bForceWrites starts false for every run.
                    m_bForceWrites = false; // this is set to true on demand to force object property rewrites

                    // statistics
                    stat_createdObjects = 0;
                    stat_linksCreated = 0;
                    stat_propsWritten = 0;
                    stat_removedObjects = 0;

                    symbols = tpyDoc.SelectNodes("//Symbols/Symbol");
                    varConfigs = tpyDoc.SelectNodes("//VarConfigs/VarConfig");

                    // build variable - IN/OUT look up table to speed-up code by avoiding constant com-queries
                    curProgressLabel = "Caching data types..";
                    if (progressDialog != null)
                    {
                        progressDialog.Invoke(new MethodInvoker(UpdateProcessLabel));
                    }
                    XmlNodeList dataList = tpyDoc.SelectNodes("//DataType");
                    foreach (XmlNode dtNode in dataList)
                    {
                        DataTypeNodeInfo nodeInfo = new DataTypeNodeInfo(dtNode);
                        string dtName = dtNode.SelectSingleNode("./Name").InnerText;
                        // If a data type name appears more than once, only the first definition is
                        // kept.
                        if (!m_dataTypeNodeCache.ContainsKey(dtName))
                        {
                            m_dataTypeNodeCache.Add(dtName, nodeInfo);
                        }
                    }
                    curProgressLabel = "Caching variables...";
                    if (progressDialog != null)
                    {
                        progressDialog.Invoke(new MethodInvoker(UpdateProcessLabel));
                    }
                    // VarConfig entries are cached before the symbols. Their direction therefore
                    // wins over a Symbol entry with the same name.
                    foreach (XmlNode varConfigNode in varConfigs)
                    {
                        XmlNode varConfigNameNode = varConfigNode.SelectSingleNode("Name");
                        AddSymbolInOutType2Cache(varConfigNameNode.InnerText, varConfigNameNode, varConfigNode);
                    }
                    // end of caching code
                    InitViewTable();
    #region pass 1

                    // process all symbols in the plcsym file
                    int symTick = Environment.TickCount;
                    // The first pass only collects data: direction, array expansion, nested object
                    // ids and view expansion. Objects are created in the main passes below.
                    for (int sym_i = 0; sym_i < symbols.Count; sym_i++)
                    {
                        XmlNode symNode = symbols[sym_i];
                        XmlNode symNameNode = symNode.SelectSingleNode("Name");
                        string symName = symNameNode.InnerText;
                        AddSymbolInOutType2Cache(symName, symNameNode, symNode);
                        ExpandsSymbolArrays(symNode, symName, true);
                        // per symbol work
                        GenerateNestedObjIds(symNode, symName, true, -1, new List<uint>(), GetPlcBACnetPropListInfos(symName, symNode, new Dictionary<string, PlcPropInfo>()));
                        FillViewExpandTable(symNode, symName);
                        if ((Environment.TickCount - symTick) > guiUpdateInterval && progressDialog != null)
                        {
                            curProgressLabel = "Analyse symbols (" + sym_i.ToString() + "/" + symbols.Count.ToString() + ")";
                            if (progressDialog != null)
                            {
                                progressDialog.Invoke(new MethodInvoker(UpdateProcessLabel));
                            }
                            symTick = Environment.TickCount;

                        }
                    }
                    if (progressDialog != null)
                    {
                        progressDialog.Invoke(new MethodInvoker(UpdateProgessDialog));
                    }
                    int symCnt = 0;
                    List<uint> handledOidTable = new List<uint>();

                    // main-process pass
                    iPass = 1;
                    // All symbols are scanned twice, and m_externalLinkTable is cleared at the
                    // start of each pass. A user abort only leaves the current pass, so the next
                    // pass still runs.
                    while(iPass <=2)
                    {
                        m_externalLinkTable.Clear();
                        // symbol pass
                        foreach (string symName in m_plcSymTable.Keys)
                        {
                            if (progressDialog != null && (progressDialog.DialogResult == DialogResult.Abort))
                            {
                                AppendLog("PLC Automapping canceled on user request.");
                                break;
                            }
                            m_nProgressSteps++;
                            if ((Environment.TickCount - symTick) > guiUpdateInterval)
                            {
                                curProgressLabel = "Pass" + iPass.ToString() + ": Processing Symbol:" + symCnt.ToString() + "/" + m_plcSymTable.Count.ToString() + ":\n" + symName;
                                if (progressDialog != null)
                                {
                                    progressDialog.Invoke(new MethodInvoker(PerformProgressSteps));
                                }
                                symTick = Environment.TickCount;
                            }

                            Dictionary<string, object> symEntry = (Dictionary<string, object>)m_plcSymTable[symName];
                            string symDataTypeName = (string)symEntry["dataType"];
                            XmlNode symNode = (XmlNode)symEntry["XmlNode"];
                            List<XmlNode> symSubItems = (List<XmlNode>)symEntry["SubItems"];
                            symSubItems = (symSubItems == null) ? new List<XmlNode>() : symSubItems;

                            ScanSymbol(symNode, tpyDoc, varConfigs, symName, symDataTypeName, symSubItems, handledOidTable);
                            symCnt++;
                        }
                        iPass++;
                        // The second pass counter starts at 1, while the first started at 0. This
                        // only affects the progress label.
                        symCnt = 1;
                    }
                    // process external linkage requests
                    curProgressLabel = "Processing object references.";
                    if (progressDialog != null)
                    {
                        progressDialog.Invoke(new MethodInvoker(PerformProgressSteps));
                    }
                    // External IO links run after both passes, when all objects exist. A failing
                    // symbol is skipped without a log entry.
                    for (int sym_i = 0; sym_i < symbols.Count; sym_i++)
                    {
                        try
                        {
                            XmlNode symNode = symbols[sym_i];
                            XmlNode symNameNode = symNode.SelectSingleNode("Name");
                            string symName = symNameNode.InnerText;
                            GenerateExternalIoLinks(symNode, symName);
                        }
                        catch (Exception)
                        { }
                    }
                    // generate references
                    ProcessGroupReferences();
                    ProcessScheduleReferences();
                    ProcessActionReferences();
                    ProcessEEReferences();
                    ProcessReferences();

                    if (bReMap)
                    {
                        // do some cleanup
                        curProgressLabel = "Checking for unused mapping items.";
                        if (progressDialog != null)
                        {
                            progressDialog.Invoke(new MethodInvoker(PerformProgressSteps));
                        }
                        // Removal relies on the old tables. It must therefore run after all links
                        // and objects of this run have been recorded.
                        RemoveOldRemappingItems();
                    }

                    // save remap info
                    curProgressLabel = "Saving remap information.";
                    if (progressDialog != null)
                    {
                        progressDialog.Invoke(new MethodInvoker(PerformProgressSteps));
                    }
                    // save the node and project name info back to the plcSymInfo
                    // in order to allow remappings
                    XmlHelper.ConsumeExtensionXml(_ipExtension, _extOwner, mdoc);
                    ReleaseViewTable();
                    ReleaseTcSmTreeObjectTable();
                    ReleasePlcVarTable();                    
                    try
                    {
                        if (progressDialog != null)
                        {
                            // updated the Project droplist in the GUI
                            this.BeginInvoke(new MethodInvoker(() => 
                            {
                                UpdatePlcMapDropList();
                            }));
                            // updated the Project droplist in the GUI
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                UpdateEcatMapDropList();
                            }));
                        }
                    }
                    catch (Exception)
                    {
                    }
    #endregion
                    #endregion
                }
            }
            catch (Exception exp)
            {
                AppendLog("Exception during mapping process:\n" + exp.Message + "\n" + exp.Source + "\n" + exp.StackTrace);
            }
            // The next start id is saved only if this run generated new ids. This runs even after
            // an exception, so ids that were already used are not handed out again.
            if (!XmlHelper.ReadExtensionParaBool(cfg, "NOAUTOMAPSTARTID") && (m_objGenHighId != m_objGenStartId))
            {
                    cfg = XmlHelper.ProduceExtensionXml(null, _ipItem.Parent as ITcSmExtensionOwner);
                    XmlHelper.WriteExtensionPara(cfg, "AUTOMAPSTARTID", m_objGenHighId);
                    XmlHelper.ConsumeExtensionXml(null, _ipItem.Parent as ITcSmExtensionOwner, cfg);
            }
            // This runs after caught exceptions too, so the global flags and the net id are always
            // restored on those paths.
            AfterAutomapping();
            if (progressDialog != null)
            {
                // Close the progress dialog
                progressDialog.Invoke(new MethodInvoker(CloseProcessDialog));
            }
            if (!bInternal)
            {
                ShowLog();
            }
        }
        /// <summary>
        /// Two references match only if their device, object, property, array index and valid-field
        /// mask are all equal. refList must not be null.
        /// </summary>
        public bool IsDeviceObjectPropertyReferenceInList(BACnetDeviceObjectPropertyReference[] refList,
            BACnetDeviceObjectPropertyReference objPropRef)
        {
            foreach (BACnetDeviceObjectPropertyReference itemRef in refList)
            {
                if ((objPropRef.deviceIdentifier.objId == itemRef.deviceIdentifier.objId)
                    && (objPropRef.objectIdentifier.objId == itemRef.objectIdentifier.objId)
                    && (objPropRef.propertyArrayIndex == itemRef.propertyArrayIndex)
                    && (objPropRef.propertyIdentifier == itemRef.propertyIdentifier)
                    && (objPropRef.validFields == itemRef.validFields)                   
                    )
                {
                    return true;
                }
            }
            return false;
        }

    }
}
