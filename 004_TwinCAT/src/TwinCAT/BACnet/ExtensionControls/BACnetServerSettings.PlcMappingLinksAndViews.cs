/*
 * Helpers for mapping PLC symbols onto BACnet objects and structured views. They resolve relative
 * symbol references, normalize property names and values, and record mapping results as elements
 * in the mapping XML held in mdoc under mapNode. ScanFbProperties walks a function block's members
 * recursively and creates one mapping object per block. FillViewExpandTable and AnalyseViewName
 * fill the lookup tables (viewExpandTable, svDescTable, svIdTable, svNodeSubtypeTable) before any
 * view is made, because ExpandSymName, GetViewItemOrCreateInternal and InitViewObjSettings read
 * those tables when they build and configure the structured view hierarchy.
 */
#pragma warning disable 1591
#pragma warning disable 436

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

using TCatSysManagerLib;
using System.Xml;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionControls
{
    public partial class BACnetServerSettings
    {
        /// <summary>
        /// Resolves a reference relative to symName. A "./" reference is split on '/': "." starts
        /// from symName without its last segment, ".." drops one more segment, and any other part
        /// is appended with a dot. Example: symName "MAIN.fbA.fbB" and "./../x" give ["." , "..",
        /// "x"], so "MAIN.fbA", then "MAIN", then "MAIN.x". The "." step expects symName to contain
        /// a dot.
        /// </summary>
        public string ResolveSymbolReference(string symName, string reference)
        {

            if (reference.StartsWith("./"))
            {
                string[] refs = reference.Split('/');
                string resolved = "";

                for (int i = 0; i < refs.Length; i++)
                {
                    if (refs[i] == ".")
                    {
                        // "." throws away anything resolved so far and restarts from the parent of
                        // symName, so a "." later in the path starts over too.
                        resolved = symName.Remove(symName.LastIndexOf('.'), symName.Length - symName.LastIndexOf('.'));
                    }
                    else if (refs[i] == "..")
                    {
                        // When no dot is left, ".." empties the result, so the next segment
                        // becomes the first one of a fresh path.
                        if (resolved.IndexOf(".") > -1)
                        {
                            resolved = resolved.Remove(resolved.LastIndexOf('.'), resolved.Length - resolved.LastIndexOf('.'));
                        }
                        else
                        {
                            resolved = "";
                        }

                    }
                    else
                    {
                        if (resolved.Length == 0)
                        {
                            resolved = refs[i];
                        }
                        else
                        {
                            resolved = resolved + "." + refs[i];
                        }
                    }
                }

                return resolved;

            }
            else
            {
                // A reference without "./" counts as absolute and only loses its leading dots,
                // e.g. "..GVL.x" becomes "GVL.x".
                return reference.TrimStart('.');
            }
        }

        /// <summary>
        /// Maps a "reference_..." property tag to the property it names. The tag is lowercased and
        /// loses "reference_", then it is compared with the lowercased enum names of the properties
        /// that objType supports online. Example: "Reference_PresentValue" becomes "presentvalue"
        /// and matches PresentValue. The property type from the description table is returned, and
        /// an exception is thrown when nothing matches.
        /// </summary>
        public BACnetPropertyIdentifier ResolveSymbolReferenceProperty(string propRefInfo, BACnetObjectType objType)
        {
            propRefInfo = propRefInfo.ToLower().Replace("reference_", "");

            foreach (BACnetPropertyIdentifier objProp in ObjectDescriptions.SupportedOnlineProps(objType))
            {
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)objProp);

                if (propRefInfo == objProp.ToString().ToLower())
                {
                    return propDesc.propType;
                }
            }

            throw new Exception("Could not resolve referenced property");
        }

        /// <summary>
        /// Drops tabs, spaces and '\n' everywhere (not '\r') and lowercases the rest, so
        /// "BACnet_Object Type" becomes "bacnet_objecttype". Property names are compared in this
        /// form.
        /// </summary>
        public static string NormalizeString(string s)
        {
            return s.Replace("\t", "").Replace(" ", "").Replace("\n", "").ToLower();
        }

        /// <summary>
        /// Unlike NormalizeString, this only trims the ends and keeps inner spaces and case, so "
        /// Room 1\r\n" becomes "Room 1".
        /// </summary>
        public static string NormalizeValueString(string s)
        {
            return s.Trim(' ', '\t', '\n', '\r');
        }

        #region Helper - Functions

        /// <summary>
        /// Reads ItemId from the item's own XML and appends it as a BACnetMappingObj element to
        /// /Xml/PlcMapping in mdoc. It also rebinds mapNode to that element, and the string
        /// overload, SaveProcessDataActivation and SaveVariableLink then append to that same node.
        /// </summary>
        private void SaveTreeItemId(ITcSmTreeItem treeItem)
        {
            string outerXml = treeItem.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(outerXml);
            string itemId = doc.SelectSingleNode("/TreeItem/ItemId").InnerText;

            XmlNode objTreeIdNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingObj", "");
            objTreeIdNode.InnerText = itemId;

            mapNode = mdoc.SelectSingleNode("/Xml/PlcMapping");

            mapNode.AppendChild(objTreeIdNode);
        }

        /// <summary>
        /// Takes the id from the cached object info rather than producing and parsing the item's
        /// XML as SaveTreeItemId does.
        /// </summary>
        private string GetTreeItemId(ITcSmTreeItem treeItem)
        {
            return GetObjInfoCached(treeItem).treeItemId;
        }

        /// <summary>
        /// Relies on mapNode having been set already, for example by the tree-item overload.
        /// </summary>
        private void SaveTreeItemId(string treeItemId)
        {
            XmlNode objTreeIdNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingObj", "");
            objTreeIdNode.InnerText = treeItemId;

            mapNode.AppendChild(objTreeIdNode);
        }

        /// <summary>
        /// Records that property prop of a tree item is process data. There is one MapObjCfg
        /// element per itemId, and it gets an IN child when inOut is 0 and an OUT child for any
        /// other value. Repeated calls for the same item append further children to that element.
        /// </summary>
        private void SaveProcessDataActivation(string treeItemId, ushort prop, int inOut)
        {
            XmlNode objIdNode = null;

            // Consecutive calls for the same item reuse the cached node and skip the XPath search.
            // The cache is only refreshed when a new element is created; an element found by the
            // search is used but not cached.
            if (m_curTreeItemId == treeItemId && m_curSaveNode != null)
            {
                // Use the cached node for performance improvement.
                objIdNode = m_curSaveNode;
            }
            else
            {
                // Find new node in mapNode.
                objIdNode = mapNode.SelectSingleNode("//MapObjCfg[@itemId='" + treeItemId + "']");
                // When no MapObjCfg for this id exists yet, one is created with an itemId
                // attribute so later lookups by that attribute find it.
                if (objIdNode == null)
                {
                    // Create new node if it does not exist yet.
                    objIdNode = mdoc.CreateNode(XmlNodeType.Element, "MapObjCfg", "");
                    XmlAttribute itemIdAttr = mdoc.CreateAttribute("itemId");
                    itemIdAttr.InnerText = treeItemId;
                    objIdNode.Attributes.Append(itemIdAttr);
                    mapNode.AppendChild(objIdNode);
                    // Save in cache.
                    m_curSaveNode = objIdNode;
                    m_curTreeItemId = treeItemId;
                }
            }

            // inOut 0 means input; every other value, not only 1, is written as OUT.
            if (inOut == 0)
            {
                XmlNode propNodeIn = mdoc.CreateNode(XmlNodeType.Element, "IN", "");
                propNodeIn.InnerText = prop.ToString();
                objIdNode.AppendChild(propNodeIn);
            }
            else
            {
                XmlNode propNodeOut = mdoc.CreateNode(XmlNodeType.Element, "OUT", "");
                propNodeOut.InnerText = prop.ToString();
                objIdNode.AppendChild(propNodeOut);
            }
            IsAlreadyActivatedbyOldMapping(treeItemId, inOut, prop);
        }

        /// <summary>
        /// Single quotes become underscores, so a path can sit inside the single-quoted XPath
        /// literals of isVariableLinked. SaveVariableLink applies the same replacement, so stored
        /// and queried names match, e.g. "MAIN.a'b" becomes "MAIN.a_b".
        /// </summary>
        private string ValidLinkPathName(string pathName)
        {
            return pathName.Replace('\'', '_');
        }

        /// <summary>
        /// Stores a link between two variables as a BACnetMappingVariableLink element with
        /// PathName1 and PathName2 under mapNode.
        /// </summary>
        private void SaveVariableLink(string pathName1, string pathName2)
        {
            XmlNode objVarLinkNode = mdoc.CreateNode(XmlNodeType.Element, "BACnetMappingVariableLink", "");
            XmlNode pathNode1 = mdoc.CreateNode(XmlNodeType.Element, "PathName1", "");
            pathNode1.InnerText = ValidLinkPathName(pathName1);
            objVarLinkNode.AppendChild(pathNode1);
            XmlNode pathNode2 = mdoc.CreateNode(XmlNodeType.Element, "PathName2", "");
            pathNode2.InnerText = ValidLinkPathName(pathName2);
            objVarLinkNode.AppendChild(pathNode2);

            mapNode.AppendChild(objVarLinkNode);
        }

        /// <summary>
        /// True when the path appears at either end of any stored link; the order in which the pair
        /// was saved does not matter.
        /// </summary>
        private bool isVariableLinked(string pathName)
        {
            pathName = ValidLinkPathName(pathName);
            XmlNode linkNode = mapNode.SelectSingleNode("//BACnetMappingVariableLink[./PathName1='" + pathName + "']");
            if (linkNode != null)
            {
                return true;
            }
            linkNode = mapNode.SelectSingleNode("//BACnetMappingVariableLink[./PathName2='" + pathName + "']");
            if (linkNode != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cuts everything from the last " [" on, so "Proj [x]" becomes "Proj". It then builds
        /// fresh extension XML, not mdoc, and checks for a PlcMapping element whose ProjectName
        /// matches.
        /// </summary>
        public bool IsPlcMapped(string plcName)
        {
            if (plcName.LastIndexOf(" [") != -1)
                plcName = plcName.Substring(0, plcName.LastIndexOf(" ["));
            XmlDocument doc = XmlHelper.ProduceExtensionXml(this._ipExtension, this._extOwner);
            XmlNode pFoundMapNode = doc.SelectSingleNode("/Xml/PlcMapping" + "[./ProjectName='" + plcName + "']");
            return pFoundMapNode != null ? true : false;
        }

        /// <summary>
        /// True when any property's normalized Name is "bacnet_objecttype", so "BACnet_ObjectType"
        /// also matches.
        /// </summary>
        private bool ContainsObjectType(XmlNodeList properties)
        {
            foreach (XmlNode subItem in properties)
            {
                string name = NormalizeString(subItem.SelectSingleNode("Name").InnerText);
                if (name == "bacnet_objecttype")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Merges d2 into d1: existing keys are overwritten and new keys are added. If either
        /// dictionary is null, nothing is done.
        /// </summary>
        private void CopyToStringDict(Dictionary<string, string> d1, Dictionary<string, string> d2)
        {
            if (d1 != null && d2 != null)
            {
                foreach (KeyValuePair<string, string> item2 in d2)
                {
                    if (d1.ContainsKey(item2.Key))
                    {
                        d1[item2.Key] = item2.Value;
                    }
                    else
                    {
                        d1.Add(item2.Key, item2.Value);
                    }
                }
            }
        }

        /// <summary>
        /// A type counts as a BACnet FB or struct when "fb_bacnet" or "st_bacnet" appears after
        /// any "of " or with none, so an "ARRAY OF FB_BACnet..." member counts too: ExpandFb splits
        /// it into its elements and GenerateNestedObjIds numbers their objects. The status-flag
        /// and event-transition-bit structs are plain data and are excluded. Names shorter than 8
        /// characters are rejected at once.
        /// </summary>
        private bool isBACnetFB(string typeName)
        {
            if (typeName.Length < 8)
            {
                return false;
            }

            string typeNameLower = typeName.ToLower();

            int posFB = typeNameLower.IndexOf("fb_bacnet");
            int posOF = -1;
            if (posFB >= 0)
            {
                // Example: in "array [1..2] of fb_bacnetai", "of " is at 13 and "fb_bacnet" at 16,
                // so 13 < 16 holds and the array counts.
                posOF = typeNameLower.IndexOf("of ");
                return posFB >= 0 && posOF < posFB;
            }
            else
            {
                int posST = typeNameLower.IndexOf("st_bacnet");
                if (posST >= 0)
                {
                    posOF = typeNameLower.IndexOf("of ");
                    if (posST >= 0 && posOF < posST)
                    {
                        if (typeNameLower.IndexOf("st_bacnet_statusflags") >= 0)
                        {
                            return false;
                        }
                        else if (typeNameLower.IndexOf("st_bacnet_eventtransitionbits") >= 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    return false;
                }
                return false;
            }
        }


        /// <summary>
        /// Recursivle scans a function block for bacnet properties.
        /// The bacnet properties need to be defined as local variables of the FB.
        /// 
        /// Special case for <code>propDesc</code>:
        /// propDesc holds the descriptions of the properties. The dictionary key represents the property name
        /// and the value represents the description. With this dictionary it is possible to overwrite
        /// the property name and description of properties for e.g. display reasons.
        /// The description should contain a name-value pair like this: 'LowLimit' = 'BACnet_LowLimit'.
        /// By doing this the property LowLimit will show up with a very specific name in the device explorer.
        /// </summary>
        /// <param name="props">can be empty/null</param>
        /// <param name="propDesc">can be empty/null</param>
        /// <param name="fbTypeName">name of a function block, must start and end exactly like FB_BACnetSist etc with st/fb_bacnet</param>
        /// <param name="symName"></param>
        /// <param name="parentItem"></param>
        /// <param name="subItems">the information parsed with GetDataTypeInfo</param>
        private void ScanFbProperties(
            Dictionary<string, string> props,
            Dictionary<string, string> propDesc,
            Dictionary<string, string> linkVars,
            string fbTypeName,
            string symName,
            ITcSmTreeItem parentItem,
            List<XmlNode> subItems,
            List<uint> createdObjectIds)
        {
            // Scratch dictionaries for nested BACnet members. They are cleared for each such
            // member and then filled and passed to the recursive call.
            Dictionary<string, string> defaultValues = new Dictionary<string, string>();
            Dictionary<string, string> defaultDescValues = new Dictionary<string, string>();
            Dictionary<string, string> symValues = new Dictionary<string, string>();

            // Check additional conditions to determine whether the symbol belongs to this BACnet device.
            Dictionary<string, string> objProps = new Dictionary<string, string>();
            Dictionary<string, string> objPropsDesc = new Dictionary<string, string>();
            // The first member carrying bacnet_objecttype sets bObjExisted and a second one sets
            // bObjAlreadyExist. A second one blocks object creation and logs a message instead.
            bool bObjExisted = false;
            bool bObjAlreadyExist = false;

            CopyToStringDict(objProps, props);
            CopyToStringDict(objPropsDesc, propDesc);

            foreach (XmlNode subItem in subItems)
            {
                XmlNodeList prop = subItem.SelectNodes("./Properties/Property");

                XmlNode itemNameNode = subItem.SelectSingleNode("Name");
                XmlNode typeNode = subItem.SelectSingleNode("Type");

                string itemName = itemNameNode.InnerText;
                string typeNameInner = typeNode.InnerText;

                // Gets the property nodes of this member under its full path "symName.itemName".
                List<XmlNode> defaultSymProps = GetSymProperties(symName + "." + itemName, prop);

                bool bIsFbParam = false;
                bool bIsFbRef = false;

                // If reading the attributes fails, the error is logged and the member keeps
                // whatever flags were set before the failure.
                try
                {
                    XmlNode fbParamAttr = itemNameNode.Attributes.GetNamedItem("FbParameter");
                    XmlNode fbRef = typeNode.Attributes.GetNamedItem("Pointer");

                    if (fbParamAttr != null)
                    {
                        // An FbParameter attribute starting with "inout" (any case) marks an
                        // in-out parameter. Such a member is never descended into as a nested
                        // BACnet block.
                        bIsFbParam = fbParamAttr.InnerText.ToLower().StartsWith("inout");
                    }

                    if (fbRef != null)
                    {
                        // Pointer="1" marks a reference, which also keeps the member from being
                        // expanded.
                        bIsFbRef = fbRef.InnerText == "1";
                    }

                    // In TC3 mode, a property value "ItemTypeInOut" also marks an in-out
                    // parameter, and a BitSize of 32 or 64 is treated as a reference.
                    if (m_bTc3)
                    {
                        foreach (XmlNode pp in defaultSymProps)
                        {
                            if (pp.InnerText == "ItemTypeInOut")
                            {
                                bIsFbParam = true;
                            }
                        }

                        //Check for unknown references (TC3). Functions cannot be supported
                        XmlNode n = subItem.SelectSingleNode("./BitSize");
                        if (n != null)
                        {
                            if (n.InnerText == "32" || n.InnerText == "64")
                            {
                                bIsFbRef = true;
                            }
                        }
                    }

                }
                catch (Exception)
                {
                    AppendLog("Symbol \"" + symName + "\" - Subitem \"" + itemName + "\": Missing type node.");
                }

                //We only accept FB_References to other bacnet FBs. We do not allow references to other instances or copy pointers FBs referenced lists (TC2).
                if (isBACnetFB(typeNameInner) && bIsFbParam == false && bIsFbRef == false)
                {
                    // A nested BACnet block: its members come from the cached data type node, and
                    // with no such node the list stays empty.
                    List<XmlNode> subItemsLocal = new List<XmlNode>();
                    XmlNode dataTypeNode = GetDataTypeNodeCached(typeNameInner);

                    if (dataTypeNode != null)
                    {
                        foreach (XmlNode node in dataTypeNode.SelectNodes("./SubItem"))
                        {
                            subItemsLocal.Add(node);
                        }
                    }

                    symValues.Clear();
                    defaultValues.Clear();
                    defaultDescValues.Clear();

                    // Only keys starting with "bacnet_remote" or "bacnet_deviceid" are handed
                    // down. A parent's device id reaches nested objects, but its bacnet_objecttype
                    // or bacnet_objectname does not.
                    foreach (KeyValuePair<string, string> kvp in props)
                    {
                        if (kvp.Key.StartsWith("bacnet_remote") || kvp.Key.StartsWith("bacnet_deviceid"))
                        {
                            if (!defaultValues.ContainsKey(kvp.Key))
                            {
                                defaultValues.Add(kvp.Key, kvp.Value);
                            }
                        }
                    }

                    foreach (KeyValuePair<string, string> kvp in propDesc)
                    {
                        if (kvp.Key.StartsWith("bacnet_remote") || kvp.Key.StartsWith("bacnet_deviceid"))
                        {
                            if (!defaultDescValues.ContainsKey(kvp.Key))
                            {
                                defaultDescValues.Add(kvp.Key, kvp.Value);
                            }
                        }
                    }

                    // The member's own properties are added to the inherited defaults. symValues
                    // takes the place that linkVars has in the plain branch and becomes linkVars
                    // of the recursive call.
                    ScanSymbolProperties(defaultValues, defaultDescValues, symValues, defaultSymProps, symName + "." + itemName);

                    // The current accumulated objProps are registered against the enclosing
                    // symName, not against the nested member.
                    AnalyseViewName(symName, objProps);
                    // Recursion goes one level down with the member's full path. createdObjectIds
                    // is shared across the whole walk.
                    ScanFbProperties(defaultValues, defaultDescValues, symValues, typeNameInner, symName + "." + itemName, parentItem, subItemsLocal, createdObjectIds);
                }
                else
                {
                    Dictionary<string, string> defSymProps = new Dictionary<string, string>();
                    Dictionary<string, string> defSymPropdsDesc = new Dictionary<string, string>();
                    ScanSymbolProperties(defSymProps, defSymPropdsDesc, linkVars, defaultSymProps, symName + "." + itemName);
                    // The member's own properties are checked for an object type before the merge,
                    // so an inherited bacnet_objecttype never counts here.
                    bool bObjProp = defSymProps.ContainsKey("bacnet_objecttype");

                    AnalyseViewName(symName, objProps);

                    // Accumulated values overwrite the member's own ones for the same key, and the
                    // merged result becomes the new accumulation. For any key, the first value
                    // collected wins.
                    CopyToStringDict(defSymProps, objProps);
                    CopyToStringDict(defSymPropdsDesc, objPropsDesc);

                    objProps = defSymProps;
                    objPropsDesc = defSymPropdsDesc;

                    if (bObjProp)
                    {
                        if (bObjExisted == true)
                        {
                            bObjAlreadyExist = true;
                        }
                        else
                        {
                            bObjExisted = true;
                        }
                    }
                }
            }

            if (bObjAlreadyExist == false)
            {
                // After all members are processed, an object is created if exactly one member
                // carried an object type, or if hasSpecialPlcMappingProps accepts the collected
                // properties.
                if (bObjExisted || hasSpecialPlcMappingProps(objProps, linkVars))
                {
                    CreatePlcMappingObject(symName, objProps, objPropsDesc, linkVars, parentItem, false, createdObjectIds);
                }
            }
            else
            {
                AppendLog("Symbol (" + symName + "): Only one BACnet object per FB is supported.");
            }
            // Empties the caller's dictionary once this block is done, so its link variables do
            // not reach the next scan.
            linkVars.Clear();

        }

        /// <summary>
        /// Registers view naming data for symName. A bacnet_objectname maps symName to its expanded
        /// parent plus that name with "\/" removed: "MAIN.fb" with name "Room1" and no entry for
        /// "MAIN" gives "MAIN.Room1". Description, structured view id and node subtype are stored
        /// under the expanded name. For every table, the first entry for a key is kept.
        /// </summary>
        private void AnalyseViewName(string symName, Dictionary<string, string> symProps)
        {
            if (!viewExpandTable.ContainsKey(symName) && symProps.ContainsKey("bacnet_objectname"))
            {
                // symName must contain a dot here, because the parent is everything before the
                // last one.
                string parentName = symName.Substring(0, symName.LastIndexOf("."));
                viewExpandTable.Add(symName, ExpandSymName(parentName) + "." + symProps["bacnet_objectname"].Replace("\\/", ""));
            }

            if (!svDescTable.ContainsKey(ExpandSymName(symName)) && symProps.ContainsKey("bacnet_description"))
            {
                svDescTable.Add(ExpandSymName(symName), symProps["bacnet_description"]);
            }

            if (!svIdTable.ContainsKey(ExpandSymName(symName)) && symProps.ContainsKey("bacnet_structuredviewid"))
            {
                svIdTable.Add(ExpandSymName(symName), symProps["bacnet_structuredviewid"]);
            }

            if (!svNodeSubtypeTable.ContainsKey(ExpandSymName(symName)) && symProps.ContainsKey("bacnet_nodesubtype"))
            {
                svNodeSubtypeTable.Add(ExpandSymName(symName), symProps["bacnet_nodesubtype"]);
            }
        }

        /// <summary>
        /// Expands symDir through viewExpandTable and shifts symbolLevel by the change in segment
        /// count. Example: "MAIN.fb" at level 2 expanding to "Site.Floor.Room" adds 1, giving level
        /// 3.
        /// </summary>
        private ITcSmTreeItem GetViewItemOrCreate(string symDir, string symName, int symbolLevel, string expandString)
        {
            string expandedDir = ExpandSymName(symDir);
            if (expandedDir != symDir)
            {
                int lvl = symbolLevel;
                var different = expandedDir.Split('.').Length - symDir.Split('.').Length;
                symbolLevel = lvl + different;
                return GetViewItemOrCreateInternal(expandedDir, symbolLevel, symName);
            }
            else
            {
                return GetViewItemOrCreateInternal(symDir, symbolLevel, symName);
            }
        }

        /// <summary>
        /// Longest-prefix lookup: an exact key wins. Otherwise trailing segments are cut off one at
        /// a time and appended again after the mapped value. With {"MAIN.fb" → "Site.Room"},
        /// "MAIN.fb.x.y" becomes "Site.Room.x.y". With no match the name is returned unchanged.
        /// </summary>
        private string ExpandSymName(string symName)
        {
            string tempName = symName;
            string append = "";
            string result = null;

            if (viewExpandTable.ContainsKey(tempName))
            {
                result = viewExpandTable[tempName];
            }

            while (tempName.Contains(".") && result == null)
            {
                int pos = tempName.LastIndexOf(".");
                append = tempName.Substring(pos, tempName.Length - pos) + append;
                tempName = tempName.Substring(0, pos);
                if (viewExpandTable.ContainsKey(tempName))
                {
                    result = viewExpandTable[tempName] + append;
                }
            }

            if (result == null)
            {
                return symName;
            }
            else
            {
                // Only expanded results lose leading whitespace; an unmatched name is returned
                // exactly as given.
                result = result.TrimStart();
                return result;
            }
        }

        /// <summary>
        /// Reads the "bacnet_struct..." properties of a symbol. It fills the view tables, sets the
        /// global options for separator, signs, forced writes and full path names, and then removes
        /// those property nodes from the symbol so later property scans no longer see them.
        /// </summary>
        private void FillViewExpandTable(XmlNode symNode, string symName)
        {
            XmlNodeList propertyNodes = symNode.SelectNodes("./Properties/Property");
            List<XmlNode> symProps = GetSymProperties(symName, propertyNodes);
            string pathName = null;
            List<XmlNode> removeNodes = new List<XmlNode>();

            foreach (XmlNode subItem in symProps)
            {
                try
                {
                    string name = NormalizeString(subItem.SelectSingleNode("Name").InnerText);
                    string value = NormalizeValueString(subItem.SelectSingleNode("Value").InnerText);

                    if (name.StartsWith("bacnet_struct"))
                    {
                        if (name == "bacnet_structuredviewpath")
                        {
                            // Segments are separated by "\/", and empty ones are dropped:
                            // "Site\/Floor1\/Room" gives pathName "\/Site\/Floor1\/Room".
                            string[] structureNames = value.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            pathName = "";
                            foreach (string sect in structureNames)
                            {
                                pathName += "\\/" + sect;
                            }
                            removeNodes.Add(subItem);
                        }
                        if (name == "bacnet_structuredviewpathdescription")
                        {
                            // Descriptions are matched to path segments by position under
                            // cumulative keys "Site", "Site.Floor1", and so on, which are the
                            // names GetViewItemOrCreateInternal looks up. The path property must
                            // come earlier in the list; while pathName is null the Split throws
                            // and the catch skips this entry.
                            string[] svNames = value.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            string[] structureNames = pathName.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            string lastName = "";
                            for (int i = 0; i < svNames.Length; i++)
                            {
                                lastName += structureNames[i];
                                if (structureNames.Length > i && !svDescTable.ContainsKey(lastName))
                                {
                                    svDescTable.Add(lastName, svNames[i]);
                                }
                                lastName += ".";
                            }
                            removeNodes.Add(subItem);
                        }
                        if (name == "bacnet_structuredviewpathobjectid")
                        {
                            // Object ids use the same positional, cumulative keys as the
                            // descriptions and depend on pathName in the same way.
                            string[] svIds = value.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            string[] structureNames = pathName.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            string lastName = "";
                            for (int i = 0; i < svIds.Length; i++)
                            {
                                lastName += structureNames[i];
                                if (structureNames.Length > i && !svIdTable.ContainsKey(lastName))
                                {
                                    svIdTable.Add(lastName, svIds[i]);
                                }
                                lastName += ".";
                            }
                            removeNodes.Add(subItem);
                        }
                        if (name == "bacnet_structuredviewpathnodesubtype")
                        {
                            // Node subtypes follow the same positional scheme as descriptions and
                            // ids.
                            string[] svNodeSubtypes = value.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            string[] structureNames = pathName.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            string lastName = "";
                            for (int i = 0; i < svNodeSubtypes.Length; i++)
                            {
                                lastName += structureNames[i];
                                if (structureNames.Length > i && !svNodeSubtypeTable.ContainsKey(lastName))
                                {
                                    svNodeSubtypeTable.Add(lastName, svNodeSubtypes[i]);
                                }
                                lastName += ".";
                            }
                            removeNodes.Add(subItem);
                        }
                        if (name == "bacnet_structureseparator")
                        {
                            this.m_structSep = value;
                            removeNodes.Add(subItem);
                        }
                        if (name == "bacnet_structuresigns")
                        {
                            // The signs list is split on "\/" like the path, with empty entries
                            // dropped.
                            this.m_structSigns = value.Split(new string[] { "\\/" }, StringSplitOptions.RemoveEmptyEntries);
                            removeNodes.Add(subItem);
                        }
                        if (name == "bacnet_forcewrites")
                        {
                            // The node is queued for removal before the parse, so even a value
                            // other than "true" or "false" is removed, while the flag stays
                            // unchanged.
                            removeNodes.Add(subItem);
                            this.m_bForceWrites = Boolean.Parse(value);
                        }
                        if (name == "bacnet_structuredviewpathfullnames")
                        {
                            // The mere presence of this property turns on full path names; its
                            // value is ignored.
                            this.m_bSVUsePathName = true;
                            removeNodes.Add(subItem);
                        }

                    }
                }
                catch (Exception)
                {
                }
            }
            if (removeNodes.Count > 0)
            {
                foreach (XmlNode node in removeNodes)
                {
                    // Removal waits until the loop is done. Each queued node must be a child of
                    // this symbol's Properties node.
                    symNode.SelectSingleNode("./Properties").RemoveChild(node);
                }
            }

            // The view path is keyed by the parent of symName. For "MAIN.fbRoom" with
            // "\/Site\/Floor1", "MAIN" maps to "Site.Floor1" after the separators become dots and
            // the leading dot is trimmed.
            if (pathName != null)
            {
                symName = symName.Substring(0, symName.LastIndexOf('.'));
                pathName = pathName.Replace("\\/", ".");
                pathName = pathName.TrimStart(' ', '.');
                if (!viewExpandTable.ContainsKey(symName))
                {
                    viewExpandTable.Add(symName, pathName);
                }
            }
        }

        /// <summary>
        /// Walks the expanded name one segment at a time up to symbolLevel. The first loop finds
        /// existing views by cumulative name and stops at the first missing one. The second loop
        /// creates the remaining segments below the last view found, or below _ipItem if none was
        /// found. Example: "Site.Floor1.Room" at level 3 with only "Site" existing creates Floor1
        /// and Room.
        /// </summary>
        private ITcSmTreeItem GetViewItemOrCreateInternal(string symName, int symbolLevel, string origSymName)
        {
            string newSymName = ExpandSymName(symName).TrimStart('.');
            string[] viewNames = newSymName.Split('.');
            ITcSmTreeItem item = null;
            ITcSmTreeItem newItem = null;
            string itemName = "";
            string nItemName = "";
            int i = 0;

            // A level deeper than the name is clamped to its segment count.
            symbolLevel = symbolLevel > viewNames.Length ? viewNames.Length : symbolLevel;

            for (i = 0; i < symbolLevel; i++)
            {
                nItemName = (itemName + "." + viewNames[i]).Trim('.');
                newItem = GetViewItem(nItemName, true);
                if (newItem == null)
                {
                    break;
                }
                item = newItem;
                itemName = nItemName;
            }

            int j = i;
            // j holds the first missing segment, so creation starts exactly where the search
            // stopped.
            item = item == null ? _ipItem : item;

            for (i = j; i < symbolLevel; i++)
            {
                itemName = (itemName + "." + viewNames[i]).Trim('.');
                item = CreateViewObject(item, viewNames[i], itemName);
                // Each new view is recorded in mdoc, which also rebinds mapNode, and in
                // m_viewTable, so the next GetViewItem call finds it.
                SaveTreeItemId(item);
                m_viewTable.Add(itemName, item);
                InitViewObjSettings(item, origSymName, itemName);
            }
            return item;
        }

        /// <summary>
        /// Configures a view once per hierarchy name, tracked in m_handledViewObjs. origSymName is
        /// cut to its parent and must contain a dot. Description, node subtype and object id come
        /// from the tables under the hierarchy name, such as "Site.Floor1".
        /// </summary>
        private void InitViewObjSettings(ITcSmTreeItem viewObj, string origSymName, string svHierarchieName)
        {
            if (this.m_handledViewObjs.Contains(svHierarchieName))
            {
                return;
            }
            this.m_handledViewObjs.Add(svHierarchieName);
            origSymName = origSymName.Remove(origSymName.LastIndexOf("."));
            string objectName = null;
            string description = null;
            string objectId = null;
            string nodesubtype = null;

            if (svIdTable.ContainsKey(svHierarchieName))
            {
                objectId = svIdTable[svHierarchieName];
            }
            if (svDescTable.ContainsKey(svHierarchieName))
            {
                description = svDescTable[svHierarchieName];
            }
            if (svNodeSubtypeTable.ContainsKey(svHierarchieName))
            {
                nodesubtype = svNodeSubtypeTable[svHierarchieName];
            }

            // objectName is never assigned in this method, so only a description, node subtype
            // or object id starts the write block.
            if (description != null || objectName != null || nodesubtype != null || objectId != null)
            {
                XmlDocument objXml = BACnet.Extension.BACnetExtension.GetXml(viewObj);

                string xml = "";
                // In remap mode the XML is saved first, so parameters are written back only on a
                // real change. Otherwise xml stays "", and any non-empty XML counts as changed.
                if (m_bReMap)
                {
                    xml = objXml.OuterXml;
                }
                // Each property is written only when IsChangedPropertyWrite reports a difference.
                // Every write raises stat_propsWritten, and details are logged only in remap mode.
                if (description != null
                    && IsChangedPropertyWrite(objXml, BACnetPropertyIdentifier.Description, description))
                {
                    XmlHelper.WriteParameterStringValue(objXml, "TcIoBACnetPropCfg_PropDescription", description);
                    stat_propsWritten++;
                    if (m_bReMap)
                    {
                        LogDetail(viewObj.Name, "Write Property 'Description'", origSymName);
                    }
                }
                if (nodesubtype != null
                    && IsChangedPropertyWrite(objXml, BACnetPropertyIdentifier.NodeSubtype, nodesubtype))
                {
                    XmlHelper.WriteParameterStringValue(objXml, "TcIoBACnetPropCfg_PropNodeSubtype", nodesubtype);
                    stat_propsWritten++;
                    if (m_bReMap)
                    {
                        LogDetail(viewObj.Name, "Write Property 'NodeSubtype'", origSymName);
                    }
                }
                if (objectName != null
                    && IsChangedPropertyWrite(objXml, BACnetPropertyIdentifier.ObjectName, objectName))
                {
                    XmlHelper.WriteParameterStringValue(objXml, "TcIoBACnetPropCfg_PropObjectName", objectName);
                    stat_propsWritten++;
                    if (m_bReMap)
                    {
                        LogDetail(viewObj.Name, "Write Property 'ObjectName'", origSymName);
                    }
                }
                uint svObjId = 0;
                // A numeric id is wrapped as a StructuredView identifier. The instance id is
                // compared, and the full objId is written. If the id is missing or not a number,
                // the id already in the XML is read into svObjId.
                if (objectId != null && uint.TryParse(objectId, out svObjId))
                {
                    BACnetObjectIdentifier objIdentifier = new BACnetObjectIdentifier(BACnetObjectType.StructuredView, svObjId);
                    svObjId = objIdentifier.objId;
                    if (IsChangedPropertyWrite(objXml, BACnetPropertyIdentifier.ObjectIdentifier, objIdentifier.GetInstanceId().ToString()))
                    {
                        XmlHelper.WriteParameterValue(objXml, "TcIoBACnetPropCfg_PropObjectIdentifier", objIdentifier.objId);
                        stat_propsWritten++;
                        if (m_bReMap)
                        {
                            LogDetail(viewObj.Name, "Write Property 'ObjectIdentifier'", origSymName);
                        }
                    }
                }
                else
                {
                    svObjId = XmlHelper.ReadParameterValueUInt32(objXml, "TcIoBACnetPropCfg_PropObjectIdentifier");
                }
                if (xml.Length != objXml.OuterXml.Length || xml != objXml.OuterXml)
                {
                    XmlHelper.ConsumeParameterValues(viewObj, objXml);
                }

                if (objectName != null)
                {
                    if (!viewExpandTable.ContainsKey(origSymName))
                    {
                        viewExpandTable.Add(origSymName, ExpandSymName(origSymName).Substring(0, ExpandSymName(origSymName).LastIndexOf(".")) + "." + objectName);
                    }
                    viewObj.Name = Extension.TreeItemNaming.GetTreeItemName(objectName, new BACnetObjectIdentifier(svObjId));
                }
            }
        }

        /// <summary>
        /// Creates a structured view child with a fresh id from GenerateNewID and names the tree
        /// item from the name and that id. The object name is the full path through
        /// ExpandObjectName when the full-names option is on, and the bare segment otherwise. The
        /// parameters are written to the item's XML and then applied to the item.
        /// </summary>
        private ITcSmTreeItem CreateViewObject(ITcSmTreeItem parent, string name, string pathName)
        {
            ITcSmTreeItem item = parent.CreateChild(name, 48, "", XmlHelper.GetRevCLSID(parent, 0x0306021D));
            BACnetObjectIdentifier objId = new BACnetObjectIdentifier(GenerateNewID((ushort)BACnetObjectType.StructuredView));
            item.Name = Extension.TreeItemNaming.GetTreeItemName(name, objId);
            stat_createdObjects++;
            if (m_bReMap)
            {
                LogDetail(item.Name, "Create Structured View Object", "");
            }

            string outerXml = item.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(outerXml);
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", objId.objId);
            if (m_bSVUsePathName)
            {
                XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", this.ExpandObjectName(pathName));
            }
            else
            {
                XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", name);
            }

            XmlHelper.ConsumeParameters(item, doc);
            
            return item;
        }

        /// <summary>
        /// Exact, case-sensitive match on already normalized names. These are the properties that
        /// configure the object itself (type, identifier, device id, name, remote options,
        /// linkedwith, adapter name) rather than a linked value.
        /// </summary>
        private bool IsNoLinkProperty(string propName)
        {
            if (propName == "bacnet_objecttype")
            {
                return true;
            }
            if (propName == "bacnet_objectidentifier")
            {
                return true;
            }
            if (propName == "bacnet_deviceid")
            {
                return true;
            }
            if (propName == "bacnet_objectname")
            {
                return true;
            }
            if (propName == "bacnet_remotepriority")
            {
                return true;
            }
            if (propName == "bacnet_remotecycletimeread")
            {
                return true;
            }
            if (propName == "bacnet_remotecycletimewrite")
            {
                return true;
            }
            if (propName == "bacnet_remoteresubscriptioninterval")
            {
                return true;
            }
            if (propName == "bacnet_remoteflagsread")
            {
                return true;
            }
            if (propName == "bacnet_remoteflagswrite")
            {
                return true;
            }
            if (propName == "bacnet_remotecovincrement")
            {
                return true;
            }
            if (propName == "linkedwith")
            {
                return true;
            }
            if (propName == "bacnet_adaptername")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any item starts with "linkpath".
        /// </summary>
        private bool IsLinkPath(List<string> descItems)
        {
            foreach (string itm in descItems)
            {
                if (itm.StartsWith("linkpath"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first item starting with "linkpath", prefix included, or "" when there is
        /// none.
        /// </summary>
        private string GetLinkPath(List<string> descItems)
        {
            foreach (string itm in descItems)
            {
                if (itm.StartsWith("linkpath"))
                {
                    return itm;
                }
            }
            return "";
        }

        /// <summary>
        /// Only "bacnet_" names are considered. The remainder is parsed as a property enum name
        /// ignoring case, and the decision follows its display type: date lists, none and struct
        /// are rejected; lists are accepted only for Action; all other types are accepted. Unknown
        /// names end in the catch and return false.
        /// </summary>
        private bool IsLinkProp(string propName, string symName)
        {
            if (!propName.ToLower().StartsWith("bacnet_"))
            {
                return false;
            }

            try
            {
                BACnetPropertyIdentifier bId = (BACnetPropertyIdentifier)Enum.Parse(typeof(BACnetPropertyIdentifier), propName.Replace("bacnet_", ""), true);
                PropEntryDesc desc = PropertyDescriptions.GetPropDesc((uint)bId);

                if (desc.dispType == DisplayType.DISPLAYTYPE_DATELIST)
                {
                    return false;
                }

                if (desc.dispType == DisplayType.DISPLAYTYPE_LIST)
                {
                    if (desc.propType == BACnetPropertyIdentifier.Action)
                    {
                        return true;
                    }
                    return false;
                }

                if (desc.dispType == DisplayType.DISPLAYTYPE_NONE)
                {
                    return false;
                }

                if (desc.dispType == DisplayType.DISPLAYTYPE_STRUCT)
                {
                    return false;
                }

                return true;

            }
            catch (Exception)
            {
                // The parse error is logged only when iPass is 1, so other passes over the same
                // symbol stay silent.
                if (iPass == 1)
                {
                    AppendLog("Symbol (" + symName + "): Error parsing property " + propName + ".");
                }
                return false; 
            }
        }

        /// <summary>
        /// Replaces escapes "\[n]" (decimal) or "\[0xn]" (hex) with the character of that code, so
        /// "Room\[32]1" becomes "Room 1". Without a closing ']' the value is returned as it is. If
        /// a parse fails, the value processed so far is returned and the error is logged in pass 1.
        /// </summary>
        private string ExpandPropValue(string symName, string propValue)
        {
            try
            {
                if (propValue.Contains("\\["))
                {
                    for (int i = 0; (i + 1) < propValue.Length; i++)
                    {
                        if (propValue[i] == '\\' && propValue[i + 1] == '[')
                        {
                            int posClose = propValue.IndexOf("]", i);
                            if (posClose < 0)
                            {
                                return propValue;
                            }
                            string ch = propValue.Substring(i + 2, posClose - i - 2).ToLower();
                            UInt32 c = 0;
                            // "0x" is removed and the rest is read as hex, so "\[0x20]" also gives
                            // a space.
                            if (ch.Contains("0x"))
                            {
                                c = UInt32.Parse(ch.Replace("0x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
                            }
                            else
                            {
                                c = UInt32.Parse(ch);
                            }

                            // Every occurrence of the same escape is replaced at once. The scan
                            // then continues at the same index in the shortened string.
                            propValue = propValue.Replace("\\[" + ch + "]", ((char)c).ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (iPass == 1)
                {
                    AppendLog("Symbol (" + symName + "): Could not process special characters. (" + propValue + ")");
                }
            }

            return propValue;
        }

        #endregion

    }
}
