/*
 * Expands PLC symbols described in XML into a per-symbol table, reads the BACnet settings attached
 * to those symbols, and applies the results to the BACnet object tree of the system manager.
 * ExpandsSymbolArrays and ExpandFb recurse through arrays and function block members to fill
 * m_plcSymTable. GenerateNestedObjIdsFb, ReducePlcPropInfosDepth and AddSymNodeProps push
 * member-addressed properties down into m_addPropTable. The Get...Value helpers merge a symbol's
 * own Property nodes with those extra entries through GetSymProperties and pick single settings
 * out of them. ProcessGroupReferences turns collected group references into ListOfGroupMembers
 * writes, and RemoveOldRemappingItems deletes the links, objects and mapped symbols listed in the
 * old tables. The IO helpers look up or create tree items along a '^'-separated path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Security;
using System.Runtime.InteropServices;
using System.Resources;
using TwinCAT.Ads;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;
using System.Runtime.InteropServices.ComTypes;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// This class provides the UI to enable the BACnet Object Server feature and to enable
    /// changing BACnet Object Server settings like the Device Id.
    /// </summary>
    public partial class BACnetServerSettings : UserControl, ITcSmExtensionPP3
    {
        #region Private members

        /// <summary>
        /// For each entry in m_groupRefTable, parses its text of 'Object=...;Property=...' pairs
        /// into a ReadAccessSpecificationList. It writes that list to the object's
        /// ListOfGroupMembers only when it differs from the stored value. A failure anywhere in one
        /// entry logs a message and moves on to the next entry.
        /// </summary>
        private void ProcessGroupReferences()
        {
            foreach (ActionReferenceInfo refInfo in m_groupRefTable)
            {
                try
                {
                    // Line breaks and tabs are dropped so that a multi-line value splits only on
                    // ';'. Example: 'Object=X;\r\nProperty=Y' becomes 'Object=X;Property=Y', which
                    // gives the two pairs 'Object=X' and 'Property=Y'.
                    string propValueStr = refInfo.propValueTxt.Replace("\r", "").Replace("\n", "").Replace("\t", "");
                    ReadAccessSpecificationList GroupMembers = new ReadAccessSpecificationList();
                    // Starts empty. Entries grow by copying the array into a list, adding to it
                    // and converting it back, because the spec holds a fixed array.
                    GroupMembers.entries = new ReadAccessSpecification[0];

                    // Holds the object most recently named by an 'Object' pair, and each following
                    // 'Property' pair is attached to it, so pairs must come in
                    // object-then-property order. A Property pair that comes before any Object
                    // pair uses this default identifier.
                    BACnetObjectIdentifier targetObjId = new BACnetObjectIdentifier();

                    foreach (string propValues in propValueStr.Split(';'))
                    {
                        string[] propValueParts = propValues.Split('=');
                        // Pairs without '=' are skipped. For 'a=b=c' only 'a' and 'b' are used.
                        if (propValueParts.Length >= 2)
                        {
                            propValueParts[1] = propValueParts[1].Trim();
                            object structValue = null;
                            switch (propValueParts[0].Trim())
                            {
                                case "Object":
                                    structValue = null;
                                    try
                                    {
                                        // Underscores are read as ':' before the text is parsed as
                                        // an object identifier. If parsing throws or yields null,
                                        // the text is treated as a symbol name instead.
                                        structValue = TwinCAT.BACnet.BACnetDefinitions.ParseHelper.ParseBACnetDataString(propValueParts[1].Replace("_", ":"), BACnetDataTypes.DataTypeBACnetObjectIdentifier, 0);
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    if (structValue != null)
                                    {
                                        targetObjId = (BACnetObjectIdentifier)structValue;
                                    }
                                    else 
                                    {
                                        // The symbol is resolved relative to the referencing
                                        // symbol and looked up by its lowercased name in
                                        // m_symCacheTable. If it is not found, targetObjId keeps
                                        // its previous value.
                                        string symName = this.ResolveSymbolReference(refInfo.symName, propValueParts[1]);
                                        if (m_symCacheTable.ContainsKey(symName.ToLower()))
                                        {
                                            targetObjId = new BACnetObjectIdentifier(m_symCacheTable[symName.ToLower()].objId);
                                        }
                                    }
                                    break;
                                case "Property":
                                    // Defaults to PresentValue when the name matches none of the
                                    // properties supported online for the target's object type.
                                    // The comparison ignores case.
                                    BACnetPropertyIdentifier propId = BACnetPropertyIdentifier.PresentValue;
                                    foreach (BACnetPropertyIdentifier supPropId in ObjectDescriptions.SupportedOnlineProps(targetObjId.GetObjType()))
                                    {
                                        PropEntryDesc propEntry2 = PropertyDescriptions.GetPropDesc((uint)supPropId);
                                        if (propValueParts[1].ToLower() == supPropId.ToString().ToLower())
                                        {
                                            propId = propEntry2.propType;
                                        }
                                    }

                                    // get or create ReadAccessSpecification entry
                                    ReadAccessSpecification readAccessSpec = null;
                                    // Reuses the spec already created for this object id, so
                                    // several properties of one object share a single entry.
                                    foreach (ReadAccessSpecification readSpecEntry in GroupMembers.entries)
                                    {
                                        if(readSpecEntry != null && readSpecEntry.objectIdentifier.objId == targetObjId.objId)
                                        {
                                            readAccessSpec = readSpecEntry;
                                        }
                                    }
                                    if (readAccessSpec == null)
                                    {
                                        // A new spec for this object starts with an empty property
                                        // list and is appended to the group's entries.
                                        List<ReadAccessSpecification> entryList = new List<ReadAccessSpecification>(GroupMembers.entries);
                                        readAccessSpec = new ReadAccessSpecification();
                                        readAccessSpec.objectIdentifier = targetObjId;
                                        readAccessSpec.propertyReferenceList = new BACnetPropertyReferenceList();
                                        readAccessSpec.propertyReferenceList.entries = new BACnetPropertyReference[0];
                                        entryList.Add(readAccessSpec);
                                        GroupMembers.entries = entryList.ToArray();
                                    }

                                    // add property reference
                                    bool bExists = false;
                                    // A property listed twice for the same object is added only
                                    // once.
                                    foreach (BACnetPropertyReference readPropRef in readAccessSpec.propertyReferenceList.entries)
                                    {
                                        if (readPropRef.propertyIdentifier == propId)
                                        {
                                            bExists = true;
                                        }
                                    }
                                    if (!bExists)
                                    {
                                        List<BACnetPropertyReference> propRefList = new List<BACnetPropertyReference>(readAccessSpec.propertyReferenceList.entries);
                                        BACnetPropertyReference propRef = new BACnetPropertyReference(propId);
                                        propRefList.Add(propRef);
                                        readAccessSpec.propertyReferenceList.entries = propRefList.ToArray();
                                    }

                                    break;
                                default:
                                    // Unknown keys are skipped. The continue advances the loop
                                    // over the ';'-separated pairs.
                                    continue;
                            }
                        }
                    }
                    // The comparison uses the struct's string form, so an unchanged group causes
                    // neither a write nor a count increment.
                    if (this.IsChangedPropertyWrite(refInfo.objItem, BACnetPropertyIdentifier.ListOfGroupMembers, StructParser.StructToString(typeof(ReadAccessSpecificationList), GroupMembers)))
                    {
                        BACnetObjectConfiguration.WriteProperty<ReadAccessSpecificationList>(refInfo.objItem, BACnetPropertyIdentifier.ListOfGroupMembers, GroupMembers);
                        this.stat_propsWritten++;
                        // Details are logged only when m_bReMap is set.
                        if (this.m_bReMap)
                        {
                            this.LogDetail(refInfo.objItem.Name, "Write Property 'ListOfGroupMembers'", refInfo.symName);
                        }
                    }
                }
                catch (Exception)
                {
                    AppendLog("Symbol (" + refInfo.symName + "): Could not process group object's ListOfGroupMembers property value.");
                }
            }
        }

        /// <summary>
        /// Removes every link in m_oldLinkTable. Then, if any old objects or map configurations are
        /// recorded, it deletes the old objects and strips the old input and output symbols from
        /// the objects that remain. Errors on single items are swallowed, so the remaining items
        /// are still processed.
        /// </summary>
        private void RemoveOldRemappingItems()
        {
            foreach (List<LinkEntry> linkList in this.m_oldLinkTable.Values)
            {
                foreach (LinkEntry oldLink in linkList)
                {
                    try
                    {
                        _ipSysMan.UnlinkVariables(oldLink.PathName1, oldLink.PathName2);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // The object list only needs to be read from the device when there are objects or
            // symbol configurations to remove.
            if (this.m_oldObjTable.Count > 0 || this.m_oldMapCfgTable.Count > 0)
            {
                TreeItemHelper treeItemHelper = new TreeItemHelper();
                treeItemHelper.InitObjListFromDevice(_ipItem.Parent);

                // Counting and logging run as a separate pass before any deletion, while every
                // object is still present.
                if (this.m_bReMap)
                {
                    foreach (BACnetObjectInfo objItem in treeItemHelper.m_objList)
                    {
                        if (m_oldObjTable.Contains(objItem.treeItemId))
                        {
                            stat_removedObjects++;
                            this.LogDetail(objItem.ipItem.Name, "Remove Object", "");
                        }
                    }
                }

                foreach (BACnetObjectInfo objItem in treeItemHelper.m_objList)
                {
                    if(m_oldObjTable.Contains(objItem.treeItemId))
                    {
                        try
                        {
                            // Deletes through the object's own parent, which need not be the
                            // device item itself.
                            objItem.ipItem.Parent.DeleteChild(objItem.ipItem.Name);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // reinit in case some objects moved to a new subplc
                Dictionary<string, ITcSmTreeItem> tmpItemList = new Dictionary<string, ITcSmTreeItem>();
                // Tree item ids of the device's direct children are collected first, so the
                // deletions below do not shift the indices being walked. get_Child is called with
                // itemIdx + 1, so child positions start at 1.
                for (int itemIdx = 0; itemIdx < _ipItem.Parent.ChildCount; itemIdx++)
                {
                    ITcSmTreeItem child = _ipItem.Parent.get_Child(itemIdx + 1);
                    tmpItemList.Add(this.GetTreeItemId(child), child);
                }
                foreach (KeyValuePair<string, ITcSmTreeItem> objPair in tmpItemList)
                {
                    if (m_oldObjTable.Contains(objPair.Key))
                    {
                        try
                        {
                            _ipItem.Parent.DeleteChild(objPair.Value.Name);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                
                // For each old map configuration, removes its recorded input and output symbols
                // from the object's XML. Objects that are themselves in m_oldObjTable are skipped,
                // since they were deleted above.
                foreach (ObjMapCfgEntry cfgEntry in this.m_oldMapCfgTable.Values)
                {
                    try
                    {
                        BACnetObjectInfo objItem = treeItemHelper.GetObjectInfoByTreeItemId(cfgEntry.treeItemId);
                        // IsRemoteObj selects which symbol lists are edited. A missing or
                        // non-boolean value throws, and this entry is skipped.
                        bool isRemote = bool.Parse(XmlHelper.ReadParameterValueEnum(objItem.doc, "IsRemoteObj"));
                        bool changed = false;

                        if (this.m_oldObjTable.Contains(objItem.treeItemId))
                        {
                            continue;
                        }

                        foreach (ushort inSym in cfgEntry.inList)
                        {
                            ProcessDataServerCfg.RemoveInputSymbol(objItem.doc, inSym, isRemote);
                            changed = true;
                        }
                        foreach (ushort outSym in cfgEntry.outList)
                        {
                            ProcessDataServerCfg.RemoveOutputSymbol(objItem.doc, outSym, isRemote);
                            changed = true;
                        }

                        if (changed)
                        {
                            // Writes the edited XML, then reloads what the tree item now produces
                            // so that offsets are recalculated on that configuration, and writes
                            // the result again.
                            XmlHelper.ConsumeAll(objItem.ipItem, objItem.doc);
                            string createdConfigXml = objItem.ipItem.ProduceXml(false);
                            objItem.doc.LoadXml(createdConfigXml);

                            BACnetObjectConfiguration.RecalcInputSymbolOffsets(objItem.doc, isRemote);
                            BACnetObjectConfiguration.RecalcOutputSymbolOffsets(objItem.doc, isRemote);

                            XmlHelper.ConsumeAll(objItem.ipItem, objItem.doc);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Walks the member nodes of a function block type and recurses into each member that
        /// isBACnetFB accepts, naming it 'parent.member'. Members that are in-out parameters
        /// (FbParameter starting with 'inout', any case) or pointers (Pointer attribute '1') are
        /// not expanded.
        /// </summary>
        private void ExpandFb(String symName, XmlNodeList subItems)
        {
            XmlNode node1, node2;
            string item, type;

            foreach (XmlNode node in subItems)
            {
                node1 = node.SelectSingleNode("Name");
                node2 = node.SelectSingleNode("Type");

                item = node1.InnerText;
                type = node2.InnerText;
                bool bIsInOut = false;
                bool bIsPointer = false;
                // If reading the attributes throws, a message is logged and the member is treated
                // as neither in-out nor pointer.
                try
                {
                    XmlNode node3 = node1.Attributes.GetNamedItem("FbParameter");
                    XmlNode node4 = node2.Attributes.GetNamedItem("Pointer");
                    if (node3 != null) bIsInOut = node3.InnerText.ToLower().StartsWith("inout");
                    if (node4 != null) bIsPointer = (node4.InnerText == "1");
                }
                catch (Exception)
                { AppendLog("Symbol \"" + symName + "\" - Subitem \"" + item + "\": Missing type node."); }
                if (this.isBACnetFB(type) && !bIsInOut && !bIsPointer)
                {
                    this.ExpandsSymbolArrays(node, symName + "." + item, false);
                }
            }
        }
        /// <summary>
        /// Adds a symbol and its BACnet FB contents to m_plcSymTable, keyed by full symbol name,
        /// with entries dataType, XmlNode and SubItems. For an array whose element type starts with
        /// 'fb_bacnet' (any case), one synthetic Symbol node is built per element and expanded. A
        /// non-array symbol is stored only when bRootLvl is true, and its members are expanded
        /// through ExpandFb. Arrays of other element types add nothing, and names already in the
        /// table are skipped.
        /// </summary>
        private void ExpandsSymbolArrays(XmlNode symNode, string symName, Boolean bRootLvl)
        {
            string sDataType = symNode.SelectSingleNode("Type").InnerText;
            if (!m_plcSymTable.ContainsKey(symName))
            {
                Dictionary<string, object> symInfo = new Dictionary<string, object>();
                List<XmlNode> subNodeList = new List<XmlNode>();

                // Type information comes from a cache keyed by type name. A set arrayInfo marks
                // the type as an array.
                DataTypeNodeInfo tInfo = GetDataTypeNodeCachedInfo(sDataType);
                XmlNode arrayNode = tInfo.arrayInfo;
                if (arrayNode != null)
                {
                    // this is an array, insert single symbol nodes for each array entry
                    UInt32 arrayNbr = tInfo.arrayNbr;
                    int arrayLBnd = tInfo.arrayLBnd;

                    // The element type is the text after the last 'OF '. Example: 'ARRAY [1..3] OF
                    // FB_BACnet_AI' gives 'FB_BACnet_AI'.
                    int fbTypePos = sDataType.ToUpper().LastIndexOf("OF ");
                    string specialFbTypeName = null;
                    if (fbTypePos > 0)
                    {
                        specialFbTypeName = sDataType.Substring(fbTypePos + 3).Trim();
                        if (specialFbTypeName != null && specialFbTypeName.ToLower().StartsWith("fb_bacnet"))
                        {
                            DataTypeNodeInfo t2Info = null;
                            // On TC3 the full array type is looked up first, and the element type
                            // name is used when that lookup gives null.
                            if (m_bTc3)
                            {
                                t2Info = GetDataTypeNodeCachedInfo(sDataType);
                            }
                            if(t2Info == null)
                            {
                                t2Info = GetDataTypeNodeCachedInfo(specialFbTypeName);
                            }
                            if(t2Info.dataTypeNode != null) 
                            {
                                // Element indices start at the lower bound and cover arrayNbr
                                // elements. Example: lower bound 1 with 3 elements gives sym[1],
                                // sym[2] and sym[3].
                                for (int idx = arrayLBnd; idx < arrayNbr + arrayLBnd; idx++)
                                {
                                    string newSymName = symName + "[" + idx.ToString() + "]";

                                    // Builds a minimal Symbol node with Name and Type children in
                                    // tpyDoc, so each element can be handled like a declared
                                    // symbol.
                                    XmlNode newSymNode = this.tpyDoc.CreateElement("Symbol");
                                    XmlNode newNameNode = this.tpyDoc.CreateElement("Name");
                                    newNameNode.InnerText = newSymName;
                                    newSymNode.AppendChild(newNameNode);
                                    XmlNode newTypeNode = this.tpyDoc.CreateElement("Type");
                                    newTypeNode.InnerText = specialFbTypeName;
                                    newSymNode.AppendChild(newTypeNode);
                                    symInfo = new Dictionary<string, object>();
                                    symInfo.Add("dataType", specialFbTypeName);
                                    // XmlNode stores the synthetic element node, not the array's
                                    // declared node.
                                    symInfo.Add("XmlNode", newSymNode);

                                    subNodeList = new List<XmlNode>();
                                    // we clone tc3 "bacnet directmapping" decoration information directly, as required members
                                    // are no longer attributed explicitly and un-/changeable
                                    // NOTE that method of exclusion does not rule out other FBs that may have a similar member structure with slightly different meanings, so beware
                                    if (this.m_bTc3)
                                    {
                                        XmlNode nameNode = t2Info.dataTypeNode.SelectSingleNode("Name");
                                        if(nameNode != null)
                                        {
                                            // The Decoration attribute of the type's Type node
                                            // selects the decorated data type whose members become
                                            // SubItems. If no decorated type is found, SubItems
                                            // stays empty.
                                            string sDecoration = t2Info.dataTypeNode.SelectSingleNode("Type").Attributes["Decoration"].Value;
                                            DataTypeNodeInfo decTInfo = this.GetDataTypeByDecoration(sDecoration);
                                            if (decTInfo != null)
                                            {
                                                foreach (XmlNode subNode in decTInfo.subItems)
                                                {
                                                    subNodeList.Add(subNode);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (XmlNode subNode in t2Info.subItems)
                                        {
                                            subNodeList.Add(subNode);
                                        }
                                    }

                                    symInfo.Add("SubItems", subNodeList);

                                    // Each new element is added and its members are then expanded
                                    // through ExpandFb using t2Info.subItems.
                                    if (!m_plcSymTable.ContainsKey(newSymName))
                                    {
                                        m_plcSymTable.Add(newSymName, symInfo);
                                        this.ExpandFb(newSymName, t2Info.subItems);
                                    }
                                }
                                // Returning here skips the non-array branch, so the array is never
                                // stored under its own name.
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Non-array symbols keep their declared node. SubItems lists the type's
                    // members, or stays empty when the type has no data type node.
                    symInfo.Add("dataType", sDataType);
                    symInfo.Add("XmlNode", symNode);
                    if (tInfo.dataTypeNode != null)
                    {
                        foreach (XmlNode subNode in tInfo.subItems)
                        {
                            subNodeList.Add(subNode);
                        }
                    }
                    symInfo.Add("SubItems", subNodeList);

                    // Nested members reach this point with bRootLvl false, so they are expanded
                    // further but are not stored under their own name here.
                    if (bRootLvl) m_plcSymTable.Add(symName, symInfo);

                    if (tInfo.dataTypeNode != null)
                    {
                        this.ExpandFb(symName, tInfo.subItems);
                    }
                }
            }
        }

        /// <summary>
        /// Turns one PlcPropInfo into Property nodes with Name and Value children in tpyDoc and
        /// appends them to m_addPropTable under symName, creating the list on first use.
        /// GetSymProperties later merges these nodes with the symbol's own properties. Descriptions
        /// from descList are attached as Desc children to a Property node with the same name.
        /// </summary>
        private void AddSymNodeProps(String symName, XmlNode symNode, PlcPropInfo propInfo)
        {
            if (!this.m_addPropTable.ContainsKey(symName))
            {
                this.m_addPropTable.Add(symName, new List<XmlNode>());
            }

            foreach (KeyValuePair<String, String> valueInfo in propInfo.valueList)
            {
                // create property entry nodes for plc symbols
                XmlNode propNode = this.tpyDoc.CreateElement("Property");
                XmlNode nameNode = this.tpyDoc.CreateElement("Name");
                nameNode.InnerText = valueInfo.Key;
                propNode.AppendChild(nameNode);
                XmlNode valueNode = this.tpyDoc.CreateElement("Value");
                propNode.AppendChild(valueNode);
                valueNode.InnerText = valueInfo.Value;
                this.m_addPropTable[symName].Add(propNode);
            }
            foreach (KeyValuePair<String, String> descInfo in propInfo.descList)
            {
                // create property entry nodes for plc symbols
                XmlNode tmpPropNode = null;
                foreach(XmlNode propNode in this.m_addPropTable[symName])
                {
                    if(propNode.SelectSingleNode("/Name").InnerText == descInfo.Key)
                    {
                        tmpPropNode = propNode;
                    }
                }
                if (tmpPropNode == null)
                {
                    tmpPropNode = this.tpyDoc.CreateElement("Property");
                    XmlNode nameNode = this.tpyDoc.CreateElement("Name");
                    nameNode.InnerText = descInfo.Key;
                    tmpPropNode.AppendChild(nameNode);
                }
                XmlNode descNode = this.tpyDoc.CreateElement("Desc");
                tmpPropNode.AppendChild(descNode);
                descNode.InnerText = descInfo.Value;
            }
        }

        /// <summary>
        /// For each member of an FB, narrows the member-addressed property infos to that member via
        /// ReducePlcPropInfosDepth. BACnet FB members that are not in-out or pointer recurse into
        /// GenerateNestedObjIds with the narrowed set. For any other member, the entry with an
        /// empty key, which addresses exactly that member, is stored through AddSymNodeProps.
        /// </summary>
        private void GenerateNestedObjIdsFb(String symName, XmlNodeList subItems, int startObjId, List<uint> createdObjectIds, Dictionary<string, PlcPropInfo> plcPropInfos)
        {
            foreach (XmlNode node in subItems)
            {
                string item = node.SelectSingleNode("Name").InnerText;
                string type = node.SelectSingleNode("Type").InnerText;

                bool bIsInOut = false;
                bool bIsPointer = false;
                try
                {
                    XmlNode node3 = node.SelectSingleNode("Name").Attributes.GetNamedItem("FbParameter");
                    XmlNode node4 = node.SelectSingleNode("Type").Attributes.GetNamedItem("Pointer");
                    if (node3 != null) bIsInOut = node3.InnerText.ToLower().StartsWith("inout");
                    if (node4 != null) bIsPointer = (node4.InnerText == "1");
                }
                catch (Exception) { }

                Dictionary<string, PlcPropInfo> curPropInfos = ReducePlcPropInfosDepth(plcPropInfos, symName + "." + item);
                if (this.isBACnetFB(type) && !bIsInOut && !bIsPointer)
                {
                    this.GenerateNestedObjIds(node, symName + "." + item, false, startObjId, createdObjectIds, curPropInfos);
                }
                else if (curPropInfos.ContainsKey(""))
                {
                    this.AddSymNodeProps(symName + "." + item, node, curPropInfos[""]);
                }
            }
        }

        /// <summary>
        /// Keeps only the entries whose key addresses the last level of curSymName, and strips that
        /// level from the key so nested calls see keys relative to the member. Keys are compared
        /// against the lowercased last segment, so they must be lower case to match. An empty input
        /// is returned as is.
        /// </summary>
        private static Dictionary<string, PlcPropInfo> ReducePlcPropInfosDepth(Dictionary<string, PlcPropInfo> plcPropInfos, string curSymName)
        {
            if (plcPropInfos.Count == 0)
            {
                return plcPropInfos;
            }

            string cmpName = curSymName.ToLower();
            // strip everything up to highest hierarchy separator, be a symbol name or array index
            if (cmpName.Contains(".") || cmpName.Contains("["))
            {
                // Removes text up to and including the last '.', or up to but not including the
                // last '[', whichever lies later. Example: 'plc.fba.sub' gives 'sub', and
                // 'plc.arr[2]' gives '[2]'.
                cmpName = cmpName.Remove(0, System.Math.Max(cmpName.LastIndexOf(".") + 1, cmpName.LastIndexOf("[")));
            }

            Dictionary<string, PlcPropInfo> nextInfos = new Dictionary<string, PlcPropInfo>();
            foreach (KeyValuePair<string, PlcPropInfo> refPair in plcPropInfos)
            {
                // Example with cmpName 'sub': key 'sub' becomes '', 'sub/val' becomes 'val', and
                // 'sub[1]/x' becomes '[1]/x'. Key 'subx' is not kept.
                if (refPair.Key == cmpName ||
                    refPair.Key.StartsWith(cmpName + "/") ||
                    refPair.Key.StartsWith(cmpName + "["))
                {
                    // level matches, add info, removing one layer
                    nextInfos.Add(refPair.Key.Substring(cmpName.Length).TrimStart('/'), refPair.Value);
                }
            }
            return nextInfos;
        }

        /// <summary>
        /// Merges a symbol's own Property nodes with those added in m_addPropTable, keyed by
        /// normalized name. An added node replaces an own node of the same name, and among the
        /// symbol's own nodes a later one replaces an earlier one.
        /// </summary>
        private List<XmlNode> GetSymProperties(String symName, XmlNodeList properties)
        {
            Dictionary<string, XmlNode> prefixedProps = new Dictionary<string, XmlNode>();
            foreach (XmlNode node in properties)
            {
                string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                prefixedProps[propName] = node;
            }
            if (this.m_addPropTable.ContainsKey(symName))
            {
                foreach (XmlNode node in this.m_addPropTable[symName])
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    prefixedProps[propName] = node;
                }
            }
            List<XmlNode> combinedProps = new List<XmlNode>(prefixedProps.Values);
            return combinedProps;
        }

        /// <summary>
        /// Returns the parsed bacnet_objectidentifier value (name matched in any case), or
        /// startObjId unchanged if there is none. If several entries match, the last parseable one
        /// wins, and unparseable values are skipped.
        /// </summary>
        private int GetObjectIdPropertyValue(String symName, XmlNode symNode, int startObjId)
        {
            XmlNodeList nodes1 = symNode.SelectNodes("./Properties/Property");

            List<XmlNode> combinedProps = this.GetSymProperties(symName, nodes1);
            foreach (XmlNode node in combinedProps)
            {
                try
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    string propValue = NormalizeValueString(node.SelectSingleNode("Value").InnerText);
                    if (propName.ToLower() == "bacnet_objectidentifier")
                    {
                        startObjId = int.Parse(propValue);
                    }
                }
                catch (Exception)
                {
                }
            }
            return startObjId;
        }

        /// <summary>
        /// Returns the first matching value. bacnetPropName is compared with the lowercased
        /// property name, so it must be passed in lower case. Returns null when nothing matches or
        /// every matching entry fails to read.
        /// </summary>
        private string GetPropertyStringValue(String symName, XmlNode symNode, String bacnetPropName)
        {
            XmlNodeList nodes1 = symNode.SelectNodes("./Properties/Property");

            List<XmlNode> combinedProps = this.GetSymProperties(symName, nodes1);
            foreach (XmlNode node in combinedProps)
            {
                try
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    string propValue = NormalizeValueString(node.SelectSingleNode("Value").InnerText);
                    if (propName.ToLower() == bacnetPropName)
                    {
                        return propValue;
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the bacnet_arrayelementincrement value, or -1 when none is present. An
        /// unparseable value is skipped and the search continues.
        /// </summary>
        private int GetArrayElementIncrementValue(String symName, XmlNode symNode)
        {
            XmlNodeList nodes1 = symNode.SelectNodes("./Properties/Property");

            List<XmlNode> combinedProps = this.GetSymProperties(symName, nodes1);
            foreach (XmlNode node in combinedProps)
            {
                try
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    string propValue = NormalizeValueString(node.SelectSingleNode("Value").InnerText);
                    if (propName.ToLower() == "bacnet_arrayelementincrement")
                    {
                        return int.Parse(propValue);
                    }
                }
                catch (Exception)
                {
                }
            }
            return -1;
        }

        /// <summary>
        /// Collects properties addressed to a member, written as bacnet_Name&lt;member&gt;, into
        /// plcPropInfos keyed by member, and removes those nodes from the symbol. Example:
        /// 'bacnet_Description&lt;sub/val&gt;' with value 'x' adds valueList['bacnet_Description']
        /// = 'x' under the key 'sub/val', and also adds its Desc text, if any, to descList.
        /// </summary>
        private Dictionary<string, PlcPropInfo> GetPlcBACnetPropListInfos(String symName, XmlNode symNode, Dictionary<string, PlcPropInfo> plcPropInfos)
        {
            XmlNodeList nodes1 = symNode.SelectNodes("./Properties/Property");

            List<XmlNode> combinedProps = this.GetSymProperties(symName, nodes1);
            List<XmlNode> deleteNodes = new List<XmlNode>();
            foreach (XmlNode node in combinedProps)
            {
                try
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    string propValue = NormalizeValueString(node.SelectSingleNode("Value").InnerText);
                    String propDesc = "";
                    if (node.SelectSingleNode("Desc") != null) propDesc = NormalizeValueString(node.SelectSingleNode("Desc").InnerText);

                    if (propName.ToLower().StartsWith("bacnet_") && propName.Contains("<") && propName.Contains(">"))
                    {
                        deleteNodes.Add(node);
                        string memName = propName.Substring(propName.IndexOf("<") + 1);
                        memName = memName.Substring(0, memName.IndexOf(">"));
                        string btProp = propName.Replace("<" + memName + ">", "");
                        if (!plcPropInfos.ContainsKey(memName))
                        {
                            plcPropInfos.Add(memName, new PlcPropInfo());
                        }
                        plcPropInfos[memName].valueList.Add(btProp, propValue);
                        if (propDesc != "")
                        {
                            if (!plcPropInfos.ContainsKey(memName))
                            {
                                plcPropInfos.Add(memName, new PlcPropInfo());
                            }
                            plcPropInfos[memName].descList.Add(btProp, propDesc);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Removing the matched nodes leaves only ordinary properties under ./Properties for
            // later readers of this symbol node.
            foreach (XmlNode delNode in deleteNodes)
            {
                symNode.SelectSingleNode("./Properties").RemoveChild(delNode);
            }
            return plcPropInfos;
        }

        /// <summary>
        /// Maps the bacnet_objecttype value to BACnetObjectTypeShort by name, ignoring case, and
        /// returns its numeric value. 0xFFFF means the property is absent or its value is not a
        /// known name.
        /// </summary>
        private UInt16 GetObjectTypePropertyValue(String symName, XmlNode symNode)
        {
            XmlNodeList nodes1 = symNode.SelectNodes("./Properties/Property");

            List<XmlNode> combinedProps = this.GetSymProperties(symName, nodes1);
            foreach (XmlNode node in combinedProps)
            {
                try
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    string propValue = NormalizeValueString(node.SelectSingleNode("Value").InnerText);
                    if (propName.ToLower() == "bacnet_objecttype")
                    {
                        try
                        {
                            return (UInt16)(int)(BACnetObjectTypeShort)Enum.Parse(typeof(BACnetObjectTypeShort), propValue, true);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return 0xFFFF;
        }

        /// <summary>
        /// Collects every property whose name starts with extlink (any case) into an
        /// ExternalLinkInfo entry and removes those nodes from the symbol. extlink2 entries also
        /// carry their Desc text. Both forms may encode two offsets and a bit size in angle
        /// brackets. Example: 'extlink&lt;0;8;16&gt;' sets offs1 to 0, offs2 to 8 and bitSize to
        /// 16.
        /// </summary>
        private List<ExternalLinkInfo> GetExternalLinkInfo(String symName, XmlNode symNode)
        {
            XmlNodeList nodes1 = symNode.SelectNodes("./Properties/Property");

            List<ExternalLinkInfo> linkInfo = new List<ExternalLinkInfo>();
            List<XmlNode> linkNodes = new List<XmlNode>();

            List<XmlNode> combinedProps = this.GetSymProperties(symName, nodes1);
            foreach (XmlNode node in combinedProps)
            {
                try
                {
                    string propName = NormalizeString(node.SelectSingleNode("Name").InnerText);
                    string propValue = NormalizeValueString(node.SelectSingleNode("Value").InnerText);

                    // extlink2 is tested first because its name also starts with extlink. An
                    // extlink2 entry without a Desc child throws and is skipped.
                    if (propName.ToLower().StartsWith("extlink2"))
                    {
                        string desc = NormalizeValueString(node.SelectSingleNode("Desc").InnerText);
                        ExternalLinkInfo eli = new ExternalLinkInfo(propValue, desc);
                        if (propName.Contains(">") && propName.Contains("<"))
                        {
                            // Takes the text between the first '<' and the first '>' and reads
                            // three ';'-separated integers. Fewer parts or non-numeric text throw
                            // and drop the whole entry.
                            string coded = propName.Substring(propName.IndexOf("<") + 1, propName.IndexOf(">") - propName.IndexOf("<") - 1);
                            string[] codedParts = coded.Split(';');

                            eli.offs1 = int.Parse(codedParts[0]);
                            eli.offs2 = int.Parse(codedParts[1]);
                            eli.bitSize = int.Parse(codedParts[2]);
                        }

                        linkNodes.Add(node);
                        linkInfo.Add(eli);
                    }
                    else if (propName.ToLower().StartsWith("extlink"))
                    {
                        ExternalLinkInfo eli = new ExternalLinkInfo(propValue, "");
                        if (propName.Contains(">") && propName.Contains("<"))
                        {
                            string coded = propName.Substring(propName.IndexOf("<") + 1, propName.IndexOf(">") - propName.IndexOf("<") - 1);
                            string[] codedParts = coded.Split(';');

                            eli.offs1 = int.Parse(codedParts[0]);
                            eli.offs2 = int.Parse(codedParts[1]);
                            eli.bitSize = int.Parse(codedParts[2]);
                        }

                        linkNodes.Add(node);
                        linkInfo.Add(eli);
                    }
                }
                catch (Exception)
                {
                }
            }
            if (linkNodes.Count > 0)
            {
                foreach (XmlNode linkNode in linkNodes)
                {
                    symNode.SelectSingleNode("./Properties").RemoveChild(linkNode);
                }
            }
            return linkInfo;
        }

        /// <summary>
        /// Reads VarBitSize from the XML the system manager produces for the tree item at pathName.
        /// A lookup or parse failure propagates to the caller.
        /// </summary>
        private int GetVarBitSize(String pathName)
        {
            ITcSmTreeItem ipTreeItem2;
            string xmlString;

            ipTreeItem2 = _ipSysMan.LookupTreeItem(pathName);
            xmlString = ipTreeItem2.ProduceXml(false);
            XmlDocument varDoc = new XmlDocument();
            varDoc.LoadXml(xmlString);
            return int.Parse(varDoc.SelectSingleNode("/TreeItem/VarDef/VarBitSize").InnerText);
        }

        /// <summary>
        /// Maps an item type name taken from a path to the sub-type id passed to CreateChild. For
        /// CX5000-BK and CX8000-BK the id depends on the parent's sub type, and unlisted types
        /// under a parent of sub type 9703 or 9099 take fixed ids. Otherwise bus terminal names map
        /// to their number: 'KL3102' gives 3102 and 'KM1002' gives 1002 + 0x32000000. Anything else
        /// returns 0.
        /// </summary>
        private int GetSubItemType(ITcSmTreeItem parentItem, string itemType)
        {
            int topSubTypeId = 0;
            try
            {
                // A null parent, or a failing ItemSubType read, leaves the parent sub type at 0.
                topSubTypeId = parentItem == null ? 0 : parentItem.ItemSubType;
            }
            catch (Exception)
            {
            }

            switch (itemType)
            {
                case "EtherCAT":
                    return 111;
                case "RT-Ethernet Protocol":
                    return 138;
                case "CX5000-BK":
                    if (topSubTypeId == 120)
                    {
                        return 9703;
                    }
                    else
                    {
                        return 120;
                    }
                case "CX8000-BK":
                    if (topSubTypeId == 135)
                    {
                        return 9703;
                    }
                    else
                    {
                        return 135;
                    }
                case "EK1100":
                    return 9099;
                case "BK9000":
                    return 9001;
                case "BK9050":
                    return 9005;
                case "BK9100":
                    return 9002;
                default:
                    {
                        if (topSubTypeId == 9703)
                        {
                            return 3012;
                        }
                        if (topSubTypeId == 9099)
                        {
                            return 9099;
                        }

                        if (itemType.StartsWith("KL")) // busterminal KLxxxx
                        {
                            return int.Parse(itemType.Replace("KL", ""));
                        }
                        if (itemType.StartsWith("KM")) // busterminal KMxxxx
                        {
                            return int.Parse(itemType.Replace("KM", "")) + 0x32000000;
                        }
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Walks pathName level by level from curLvl, creating each missing level written as 'Name
        /// (Type)', and finally looks up the full origPath. The first level without parentheses
        /// ends the walk, so that level and everything after it must already exist. Level 0 is
        /// always looked up as the root.
        /// </summary>
        private ITcSmTreeItem GetOrCreateIoItem(ITcSmTreeItem parentItem, string origPath, string[] pathName, int curLvl)
        {
            if (parentItem == null)
            {
                parentItem = _ipSysMan.LookupTreeItem(pathName[0]);
            }

            if (curLvl < pathName.Length && pathName[curLvl].Contains("(") && pathName[curLvl].Contains(")"))
            {
                ITcSmTreeItem childItem = null;
                try
                {
                    // check if item already exists
                    childItem = parentItem.LookupChild(pathName[curLvl]);
                }
                catch (Exception)
                {
                }

                if (childItem == null)
                {
                    // Splits 'Name (Type)' into a trimmed name and the text between '(' and ')'.
                    // For 'Box 1 (BK9000)' the type is 'BK9000'.
                    string itemName = pathName[curLvl].Substring(0, pathName[curLvl].IndexOf('('));
                    string itemTypeName = pathName[curLvl].Substring(itemName.Length + 1);
                    itemName = itemName.Trim();
                    itemTypeName = itemTypeName.Substring(0, itemTypeName.IndexOf(')'));

                    int itemType = GetSubItemType(parentItem, itemTypeName);
                    childItem = parentItem.CreateChild(pathName[curLvl], itemType);
                    childItem.Name = pathName[curLvl];
                    
                    // The created item's first child is used instead and renamed to the next path
                    // level. That step consumes the next level, so the recursion continues from
                    // the level after it.
                    if (itemType == 120 || itemType == 135)
                    {
                        // for subplcs, add another object (within the plc task image object) that we actually want to map to our object server
                        childItem = childItem.get_Child(1);
                        childItem.Name = pathName[curLvl + 1];
                        ++curLvl;
                    }
                }

                return GetOrCreateIoItem(childItem, origPath, pathName, curLvl + 1);
            }
            else
            {
                // Once no 'Name (Type)' level remains, the item is resolved by its whole path,
                // whether or not it was created above.
                return _ipSysMan.LookupTreeItem(origPath);
            }
        }

        /// <summary>
        /// Reads VarInOut from the variable's XML. With bCreateIo set, the I/O levels of the
        /// '^'-separated path are created first, starting below the root at level 1.
        /// </summary>
        private int GetVarInOutType(String pathName, Boolean bCreateIo)
        {
            ITcSmTreeItem ipTreeItem2;
            if (bCreateIo)
            {
                ipTreeItem2 = this.GetOrCreateIoItem(null, pathName, pathName.Split('^'), 1);
            }
            else
            {
                ipTreeItem2 = _ipSysMan.LookupTreeItem(pathName);
            }
            string xmlString = ipTreeItem2.ProduceXml(false);
            XmlDocument varDoc = new XmlDocument();
            varDoc.LoadXml(xmlString);
            return int.Parse(varDoc.SelectSingleNode("/TreeItem/VarDef/VarInOut").InnerText);
        }

        /// <summary>
        /// Caches the result per path name. The first call's bCreateIo decides whether items get
        /// created, and later calls for the same path only read the cache. A failure throws before
        /// anything is cached, so the next call tries again.
        /// </summary>
        private int GetVarInOutTypeCached(String pathName, Boolean bCreateIo)
        {
            if (!this.m_varInOutCache.ContainsKey(pathName))
            {
                // cache the in/out type per path name
                this.m_varInOutCache.Add(pathName, this.GetVarInOutType(pathName, bCreateIo));
            }
            return this.m_varInOutCache[pathName];
        }

        #endregion
    }
}
