/*
 * Builds and tears down the links and objects that tie I/O bus devices and PLC projects to this
 * BACnet server, fills the two mapping drop lists, and supplies helpers used during mapping runs:
 * object-id generation, logging, PLC variable tables and lookups against a previous mapping. Saved
 * state round-trips through the extension XML: XmlHelper.ProduceExtensionXml reads it, the code
 * edits it, and ConsumeExtensionXml writes it back. The mapping drop list and mapItemCache are
 * filled together, so a cache key is the index of the list entry it belongs to. Work on a worker
 * thread reports to the progress dialogs through Invoke or BeginInvoke, so the UI controls are
 * touched only on their own thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using ADS = TwinCAT.Ads;
using System.Xml.XPath;
using TwinCAT.BACnet.Controls;
using System.Xml;

using TwinCAT.BACnet.ExtensionHelper;
using TCatSysManagerLib;

namespace TwinCAT.BACnet.ExtensionControls
{
    public partial class BACnetServerSettings : UserControl, ITcSmExtensionPP3 
    {

        #region DialogLOADING

        private void LinkCouplerStateVar(ITcSmTreeItem couplerStateVar, byte ioBusNr)
        {
            // Nothing is linked unless the user ticked the link-coupler-state box in the mapping
            // dialog, and 0xff is treated as "no bus number", so both cases leave the tree
            // unchanged.
            if (!mapDiag.linkCouplerStateBox.Checked)
                return;

            if (ioBusNr == 0xff)
                return;

            ITcSmTreeItem ipParent = _ipItem.Parent;
            ITcSmTreeItem ioBusState = ipParent.get_Var(0, (2 + (ioBusNr * 2)));

            // The target is the couplerState member of the IoBusState array element for this bus,
            // below this server item's Outputs, e.g. bus 2 gives
            // "...^Outputs^IoBusState^IoBusState[2]^couplerState".
            string _pathName2 = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr.ToString() + "]^couplerState";

            // Both offsets are 0. The last argument is the link size: a source variable named
            // exactly "BusState" is linked with 8, and any other name with 16.
            if (couplerStateVar.Name == "BusState")
                _ipSysMan.LinkVariables(couplerStateVar.PathName, _pathName2, 0, 0, 8);
            else
                _ipSysMan.LinkVariables(couplerStateVar.PathName, _pathName2, 0, 0, 16);

            // The path pair is recorded for this bus so that RemoveIoBusMapping can later find it
            // among the saved BACnetMappingVariableLink nodes and unlink it.
            SaveIoBusVariableLink(ioBusNr, couplerStateVar.PathName, _pathName2);
        }

        private void LinkBoxState(ITcSmTreeItem mapItem, byte ioBusNr)
        {
            if (!mapDiag.linkCouplerStateBox.Checked)
                return;

            if (ioBusNr == 0xff)
                return;

            // get_Var indices start at 1, so this takes the second variable of table 0 of the
            // mapped box as its state source.
            ITcSmTreeItem stateVar = mapItem.get_Var(0, 2);

            ITcSmTreeItem ipParent = _ipItem.Parent;
            ITcSmTreeItem ioBusState = ipParent.get_Var(0, (2 + (ioBusNr * 2)));

            string _pathName2 = _ipItem.PathName + "^Outputs^IoBusState^IoBusState[" + ioBusNr.ToString() + "]^boxState";

            // The box state is always linked with size 16 to the boxState member of the same
            // IoBusState element that LinkCouplerStateVar uses.
            _ipSysMan.LinkVariables(stateVar.PathName, _pathName2, 0, 0, 16);
            SaveIoBusVariableLink(ioBusNr, stateVar.PathName, _pathName2);
        }

        // Unlinks the variables then delete the object created.
        public void RemoveIoBusMapping(string ioBusName)
        {
            // Drop-list entries carry a " [IoBus n]" suffix. Cutting at the last " [" gives back
            // the bare name under which the mapping is stored, e.g. "Box 1 [IoBus 3]" becomes "Box
            // 1".
            if (ioBusName.LastIndexOf(" [") != -1)
                ioBusName = ioBusName.Substring(0, ioBusName.LastIndexOf(" ["));

            XmlDocument doc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);

            XmlNodeList linkNodes = doc.SelectNodes("/Xml/IoBusMapping/BACnetMappingVariableLink[../IoBusName='" + ioBusName + "']");
            // unMapChilds is set to the number of links plus the number of child items of this
            // server.
            unMapChilds = linkNodes.Count + _ipItem.ChildCount;

            foreach (XmlNode linkNode in linkNodes)
            {

                string pathName1 = linkNode.SelectSingleNode("PathName1").InnerText;
                string pathName2 = linkNode.SelectSingleNode("PathName2").InnerText;

                try
                {
                    // An unlink that throws is ignored, so a link that is already gone does not
                    // stop the rest of the removal.
                    _ipSysMan.UnlinkVariables(pathName1, pathName2);
                }
                catch (Exception )
                {

                }
            }

            {
                // Only the first MappingTask node stored for this bus name is used.
                XmlNodeList mappingTaskNodes = doc.SelectNodes("/Xml/IoBusMapping/MappingTask[../IoBusName='" + ioBusName + "']");
                if (mappingTaskNodes.Count != 0)
                {
                    ITcSmTreeItem tirt = _ipSysMan.LookupTreeItem("TIRT");
                    // Deleting the task from the TIRT tree item by its stored name removes the
                    // task that the mapping created.
                    tirt.DeleteChild(mappingTaskNodes.Item(0).InnerText);
                }
            }


            XmlNodeList objNodes = doc.SelectNodes("/Xml/IoBusMapping/BACnetMappingObj[../IoBusName='" + ioBusName + "']");

            List<string> linkedItemIds = new List<string>();

            foreach (XmlNode objNode in objNodes)
                linkedItemIds.Add(objNode.InnerText);

            // The children are copied into a list first, because deleting while walking get_Child
            // (indices start at 1) would shift the indices of the items that follow.
            List<ITcSmTreeItem> children = new List<ITcSmTreeItem>();
            for (int i = 0; i < _ipItem.ChildCount; i++)
                children.Add(_ipItem.get_Child(i + 1));

            string _xml = "";

            foreach (ITcSmTreeItem child in children)
            {

                // Each child's XML is loaded into the field doc, not the local doc that holds the
                // extension XML. Only children whose ItemId was saved as a BACnetMappingObj of
                // this bus are deleted.
                _xml = child.ProduceXml(false);
                this.doc.LoadXml(_xml);

                string _itemId = this.doc.SelectSingleNode("/TreeItem/ItemId").InnerText;

                if (linkedItemIds.Contains(_itemId))
                {
                    _ipItem.DeleteChild(child.Name);
                }

            }


            XmlNode xmlNode = doc.SelectSingleNode("/Xml");

            if (xmlNode != null)
            {
                // Only the IoBusMapping element whose IoBusName matches is removed. The changed
                // XML is then written back, and the drop-list selection is cleared because the
                // selected entry no longer has a mapping.
                XmlNode ioBusMappingRoot = doc.SelectSingleNode("/Xml/IoBusMapping[./IoBusName='" + ioBusName + "']");

                if (ioBusMappingRoot != null)
                    xmlNode.RemoveChild(ioBusMappingRoot);
            }

            XmlHelper.ConsumeExtensionXml(_ipExtension, _extOwner, doc);
            ioBusMapDropBox.SelectedIndex = -1;
        }


        // Check if given TreeItem is a mapping entity (PLC Task or PLC Symbol)
        public bool isMappingItem(ITcSmTreeItem item)
        {
            // Returns true only for box items whose subtype is one of the six values listed. Every
            // other item type or subtype gives false.
            if (item.ItemType == (int)TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_BOX)
                if ((item.ItemSubType == 9700) ||
                    (item.ItemSubType == 9703) ||
                    (item.ItemSubType == 9001) ||
                    (item.ItemSubType == 9002) ||
                    (item.ItemSubType == 9005) ||
                    (item.ItemSubType == 9012) 
                    )
                    return true;
            return false;
        }

        public bool isEcatMappingItem(ITcSmTreeItem item)
        {
            if (item.ItemType == (int)TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_BOX)
                if (item.ItemSubType == 9099)
                {
                    // Only boxes of subtype 9099 are cast to an EtherCAT slave. The product code
                    // must then equal one of the three constants, so any other slave of that
                    // subtype is not offered for mapping.
                    ITcEtherCATSlave slave = item as ITcEtherCATSlave;

                    if (slave.ProductCode == 0x04602C22)
                        return true;
                    if (slave.ProductCode == 0x04E22C22)
                        return true;
                    if (slave.ProductCode == 0x047E2C22)
                        return true;
                }
            return false;
        }



        public bool isEcatItem(ITcSmTreeItem deviceItem)
        {
            // A device counts as EtherCAT only when it is a device-type item with subtype 111.
            if (deviceItem.ItemType == (int)TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_DEVICE)
                if (deviceItem.ItemSubType == 111)
                    return true;
            return false;

        }


        public void UpdateEcatMapDropList()
        {
            try
            {
                // The list, the field doc and mapItemCache are reset together.
                // AddMappingItemToMapBox reads the field doc and keys the cache by list index, so
                // all three must start fresh.
                ioBusMapDropBox.Items.Clear();

                TCatSysManagerLib.ITcSmTreeItem ipIOSetup = _ipSysMan.LookupTreeItem("TIID");
                doc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);

                mapItemCache.Clear();

                for (int i = 0; i < ipIOSetup.ChildCount; i++)
                {
                    ITcSmTreeItem deviceItem = ipIOSetup.get_Child(i + 1);

                    // For an EtherCAT device, the device itself is offered as a mapping source,
                    // followed by those of its slaves that pass isEcatMappingItem.
                    if (isEcatItem(deviceItem))
                    {
                        // item is an EtherCAT device


                        AddMappingItemToMapBox(deviceItem);

                        for (int j = 0; j < deviceItem.ChildCount; j++)
                        {
                            ITcSmTreeItem item = deviceItem.get_Child(j + 1);

                            if (isEcatMappingItem(item))
                                AddMappingItemToMapBox(item);


                        }
                    }
                    else
                    {
                        int childCount = 0;

                        try
                        {
                            // Reading ChildCount can throw for some devices. The count then stays
                            // 0 and the device is skipped instead of ending the whole scan.
                            childCount = deviceItem.ChildCount;
                        }
                        catch (Exception )
                        {

                        }

                        for (int j = 0; j < childCount; j++)
                        {
                            ITcSmTreeItem item = deviceItem.get_Child(j + 1);

                            if (isMappingItem(item))
                                AddMappingItemToMapBox(item);


                        }
                    }

                }


                // Saved IoBusMapping entries whose item was not found in the tree are still
                // listed, so they can be removed. They get a null cache entry because no tree item
                // backs them.
                XmlNodeList nodes = doc.SelectNodes("/Xml/IoBusMapping");

                foreach (XmlNode node in nodes)
                {
                    string ioBusName = node.SelectSingleNode("IoBusName").InnerText;
                    string ioBusNr = node.SelectSingleNode("IoBusNr").InnerText;

                    // The text checked here must match exactly the format AddMappingItemToMapBox
                    // uses, so an item found in the tree is not listed twice.
                    if (!ioBusMapDropBox.Items.Contains(ioBusName + " [IoBus " + ioBusNr + "]"))
                    {
                        mapItemCache.Add(ioBusMapDropBox.Items.Count, null);
                        ioBusMapDropBox.Items.Add(ioBusName + " [IoBus " + ioBusNr + "]");
                    }

                }
            }
            catch (Exception )
            {

            }
            
        }

        private void AddMappingItemToMapBox(ITcSmTreeItem item)
        {
            // Depends on the field doc holding the current extension XML. A saved bus number is
            // shown as a suffix, e.g. "Box 1 [IoBus 3]". Without one the bare name is listed.
            XmlNode ioBusNr = doc.SelectSingleNode("/Xml/IoBusMapping/IoBusNr[../IoBusName='" + item.Name + "']");
            // The cache key is taken before the Add, so it equals the index the new list entry
            // receives.
            mapItemCache.Add(ioBusMapDropBox.Items.Count, item);
            if (ioBusNr != null)
                ioBusMapDropBox.Items.Add(item.Name + " [IoBus " + ioBusNr.InnerText + "]");
            else
                ioBusMapDropBox.Items.Add(item.Name);
        }

        public uint GenerateIoBusObjectID(UInt16 objType)
        {
            if (mapDiag.useNextIdSelectBox.Checked)
            {
                // The object type goes into the bits from 22 up, and the lower 22 bits hold the
                // instance. Here the search starts at instance 0 and steps up until it finds an id
                // not in usedIds, then records that id. Example: objType 3 gives 3 << 22 =
                // 12582912; if 12582912 and 12582913 are taken, it returns 12582914.
                uint _id = ((uint)objType << 22);
                while (usedIds.ContainsKey(_id))
                    _id++;
                usedIds.Add(_id, null);
                return _id;
            }
            else
            {
                // In the fixed-numbering branch the instance is curModuleIdOffset plus the running
                // curModuleId. An id that is already in use throws instead of being skipped, and
                // curModuleId moves up only after an id is accepted.
                uint _id = (((uint)objType << 22) + curModuleIdOffset + curModuleId);
                if (usedIds.ContainsKey(_id))
                    throw new Exception("Object identifier already used.");
                curModuleId++;
                return _id;
            }
        }


        public void AppendLog(string s)
        {
            // Every entry ends with a newline, so AppendLog("") adds a blank line.
            log += (s + "\n");
        }

        public void ClearLog()
        {
            log = "";
            detailLog = "";
            lastObj = "";
        }

        public void LogDetail(string obj, string opTxt, string symName)
        {
            // The object header is written only when the object changes from the previous call, so
            // consecutive operations on one object appear as indented lines under a single header.
            // The symbol part is left out when symName is empty.
            if (obj != lastObj)
            {
                string symbolInfo = (symName == "") ? "" : "[Symbol '" + symName + "']";
                detailLog += "Object '" + obj + "' " + symbolInfo + " :\n";
            }

            detailLog += "   " + opTxt + "\n";

            lastObj = obj;
        }

        public string GetPlcAutomappingLog()
        {
            return log;
        }

        public void ShowLog()
        {
            // The elapsed milliseconds since plcMappingStartTime are split into whole seconds and
            // the rest, e.g. 2500 ticks gives "2 secs 500ms".
            int ss = (Environment.TickCount - plcMappingStartTime) / 1000;
            int ms = (Environment.TickCount - plcMappingStartTime) % 1000;

            // A blank line separates the summary from earlier messages, but only if there were
            // any.
            if (log != "")
                AppendLog("");
            AppendLog("Plc mapping created objects:\t\t" + stat_createdObjects.ToString());
            // Deleted-object counts and the detailed per-object log appear only when a remap ran.
            if (m_bReMap)
                AppendLog("Plc mapping deleted objects:\t\t" + stat_removedObjects.ToString());
            AppendLog("Plc mapping created links:\t\t" + stat_linksCreated.ToString());
            AppendLog("Plc mapping properties written:\t" + stat_propsWritten.ToString());
            AppendLog("Plc mapping time:\t\t\t" + ss.ToString() + " secs " + ms.ToString() + "ms.");

            if (m_bReMap && detailLog != "")
            {
                AppendLog("\n\n\n\n\n\n\n\n\nDetailed operation summary:\n\n" + detailLog);
            }

            // The summary is shown as a modal, top-most dialog, so the call returns only after the
            // user closes it.
            LogMessageBox lmb = new LogMessageBox(log, "Plc Mapping Summary");
            lmb.TopMost = true;
            lmb.ShowDialog();
        }


        private void StartTime()
        {
            startTick = Environment.TickCount;
        }
        private void EndTime(string infoTxt)
        {
        }

        public void InitPlcVarTable(ITcSmTreeItem plcObj)
        {
            // The total over both variable tables is used only as the denominator in the progress
            // text.
            int symbolsToProcess = (plcObj.get_VarCount(0) + plcObj.get_VarCount(1));

            int processedSymbols = 0;
            int lastUpdateTime = Environment.TickCount;

            for (UInt16 tableType = 0; tableType < 2; tableType++)
            {
                // Each call replaces both tables. Keys are variable names with leading dots
                // removed, and when two names are equal after trimming, the first variable stays
                // in the table.
                plcVarTables[tableType] = new Dictionary<string, ITcSmTreeItem>();

                for (int i = 0; i < plcObj.get_VarCount(tableType); i++)
                {
                    ITcSmTreeItem child = plcObj.get_Var(tableType, i + 1);

                    if (!plcVarTables[tableType].ContainsKey
                        (child.Name.TrimStart(new char[] { '.' })))
                        plcVarTables[tableType].Add(child.Name.TrimStart(new char[] { '.' }), child);

                    processedSymbols++;

                    // The label is refreshed at most once per guiUpdateInterval milliseconds.
                    // Invoke runs UpdateProcessLabel on the dialog's thread and waits for it to
                    // finish.
                    if ((Environment.TickCount - lastUpdateTime > guiUpdateInterval) && progressDialog != null)
                    {
                        curProgressLabel = "Analyse PLC variables (" + processedSymbols.ToString() + "/" + symbolsToProcess.ToString() + ")";
                        progressDialog.Invoke(new MethodInvoker(this.UpdateProcessLabel));
                        lastUpdateTime = Environment.TickCount;
                    }
                }
            }

            // A final update after the loop makes the label show the full count, even if the last
            // interval never elapsed.
            curProgressLabel = "Analyse PLC variables (" + processedSymbols.ToString() + "/" + symbolsToProcess.ToString() + ")";
            if (progressDialog != null)
                progressDialog.Invoke(new MethodInvoker(this.UpdateProcessLabel));

        }

        public void ReleasePlcVarTable()
        {
            // Expects InitPlcVarTable to have filled both tables. After this call the COM objects
            // in them must not be used.
            for (UInt16 tableType = 0; tableType < 2; tableType++)
            {
                foreach (ITcSmTreeItem item in plcVarTables[tableType].Values)
                    if (Marshal.IsComObject(item)) Marshal.ReleaseComObject(item);
            }
        }

        public void UpdatePlcMapDropList()
        {
            try
            {
                plcMapDropBox.Items.Clear();

                TCatSysManagerLib.ITcSmTreeItem ipPlc = _ipSysMan.LookupTreeItem("TIPC");
                doc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);

                // A PlcMapping without a ProjectName node counts as project "", which later shows
                // up as " [mapped]".
                XmlNodeList mappingTables = doc.SelectNodes("/Xml/PlcMapping");

                List<string> mappedProjects = new List<string>();

                foreach (XmlNode mappingNode in mappingTables)
                {
                    XmlNode projNameNode =  mappingNode.SelectSingleNode("ProjectName");
                    string projectName  = (projNameNode == null)? "" :projNameNode.InnerText;
                    mappedProjects.Add(projectName);
                }

                // Projects with no saved mapping are listed first, under their plain names. Mapped
                // ones follow with the " [mapped]" suffix, which GetSelectedPlcItem strips again.
                for (int i = 0; i < ipPlc.ChildCount; i++)
                {
                    ITcSmTreeItem plcItem = ipPlc.get_Child(i + 1);

                    if (!mappedProjects.Contains(plcItem.Name))
                        plcMapDropBox.Items.Add(plcItem.Name);
                }

                foreach (string str in mappedProjects)
                    plcMapDropBox.Items.Add(str + " [mapped]");

            }
            catch (Exception )
            {


            }
        }

        public string GetPlcMappingTpyFileName(ITcSmTreeItem plcObj)
        {
            string plcProjXml = plcObj.ProduceXml(false);
            XmlDocument plcObjXmlDoc = new XmlDocument();
            plcObjXmlDoc.LoadXml(plcProjXml);

            XmlNode pathNode = plcObjXmlDoc.SelectSingleNode("/TreeItem/PlcDef/ProjectPath");

            if (pathNode != null)
            {
                // When the PlcDef path has RelativePath="1", it is joined to the process's current
                // directory with a backslash. Otherwise the stored text is returned as it is.
                XmlNode relPathNode = pathNode.Attributes.GetNamedItem("RelativePath");
                if ((relPathNode != null) && (relPathNode.InnerText == "1"))
                    return System.Environment.CurrentDirectory + "\\" + pathNode.InnerText;
                else
                    return pathNode.InnerText;
            }
            else
            {
                // As a fallback, the PlcProjectDef path is used with ".plcproj" replaced by
                // ".tpy", e.g. "C:\p\Proj.plcproj" gives "C:\p\Proj.tpy". If neither node exists,
                // the result is an empty string.
                pathNode = plcObjXmlDoc.SelectSingleNode("/TreeItem/PlcProjectDef/ProjectPath");

                if (pathNode != null)
                    return pathNode.InnerText.Replace(".plcproj", ".tpy");
                else
                    return "";

            }
        }

        public string GetPlcMappingTpyFileName()
        {
            // Returns null when nothing is selected or when the selected name matches no PLC
            // project.
            if (plcMapDropBox.SelectedItem == null) return null;

            ITcSmTreeItem plcObj = GetSelectedPlcItem();

            if (plcObj != null)
                return GetPlcMappingTpyFileName(plcObj);
            return null;
        }

        public ITcSmTreeItem GetSelectedPlcItem()
        {
            if (plcMapDropBox.SelectedItem == null) return null;

            TCatSysManagerLib.ITcSmTreeItem ipPlc = _ipSysMan.LookupTreeItem("TIPC");

            for (int i = 0; i < ipPlc.ChildCount; i++)
            {

                ITcSmTreeItem plcItem = ipPlc.get_Child(i + 1);

                // Matching is by exact name after removing the " [mapped]" marker, and the first
                // project with that name wins.
                if (plcItem.Name == plcMapDropBox.SelectedItem.ToString().Replace(" [mapped]", ""))
                    return plcItem;

            }

            return null;
        }

        private void FillAdapterTable(ITcSmTreeItem ipDev)
        {
            // Collects every BACnet device under the same parent as ipDev, except ipDev itself,
            // keyed by PathName. A child whose check or Init throws is skipped, and so is one
            // whose PathName is already in the table.
            m_adapterTable.Clear();
            for (int i = 0; i < ipDev.Parent.ChildCount; i++)
            {
                try
                {
                    ITcSmTreeItem ipChild = ipDev.Parent.get_Child(i + 1);

                    if ((ipChild != ipDev)
                        && (TwinCAT.BACnet.Extension.BACnetDeviceConfiguration.IsBACnetDevice(ipChild)))
                    {
                        TwinCAT.BACnet.Extension.DeviceTreeItemHelper _helper = new TwinCAT.BACnet.Extension.DeviceTreeItemHelper();
                        _helper.Init(ipChild);
                        m_adapterTable.Add(ipChild.PathName, _helper);
                    }
                }
                catch (Exception )
                {

                }
            }
        }

        public void RemovePlcMapping()
        {
            // The whole removal runs between BeforeAutomapping and AfterAutomapping.
            BeforeAutomapping();

            string _xml = "";

            XmlDocument doc = XmlHelper.ProduceExtensionXml(_ipExtension, _extOwner);            
            bool bCanceled = false;

            XmlNode thisMap = doc.SelectSingleNode("/Xml/PlcMapping[./ProjectName='" + plcMappingSelectedProject + "']");

            XmlNodeList nodesVarLinks = (thisMap != null)? thisMap.SelectNodes("BACnetMappingVariableLink") : null;

            // unMapChilds is set to the number of saved links plus the number of this item's
            // children before the progress dialog is updated.
            unMapChilds = ((nodesVarLinks != null) ? nodesVarLinks.Count : 0) + _ipItem.ChildCount;

            unMapProgressDialog.Invoke(new MethodInvoker(this.UpdateUnMapProgessDialogUnlink));

            if (nodesVarLinks != null)
            {
                foreach (XmlNode node in nodesVarLinks)
                {
                    // Cancellation is checked only before each link. Links that were already
                    // unlinked have their nodes removed from the XML as the loop goes, so an
                    // aborted run still saves a mapping that lists only the links not yet removed.
                    if (unMapProgressDialog.DialogResult == System.Windows.Forms.DialogResult.Abort)
                    {
                        bCanceled = true;
                        break;
                    }

                    string PathName1 = node.SelectSingleNode("PathName1").InnerText;
                    string PathName2 = node.SelectSingleNode("PathName2").InnerText;

                    try
                    {
                        _ipSysMan.UnlinkVariables(PathName1, PathName2);
                    }
                    catch (Exception )
                    {

                    }

                    // The node is removed whether or not the unlink succeeded.
                    node.ParentNode.RemoveChild(node);

                    unMapProgressDialog.Invoke(new MethodInvoker(this.PerformUnMapProgressStep));
                }
            }

            if (!bCanceled)
            {
                unMapProgressDialog.Invoke(new MethodInvoker(this.UpdateUnMapProgessDialogRemoveObjects));

                XmlNodeList nodesObj = (thisMap != null) ? thisMap.SelectNodes("BACnetMappingObj") : null;

                List<string> linkedItemIds = new List<string>();

                if (nodesObj != null)
                {
                    foreach (XmlNode node in nodesObj)
                        linkedItemIds.Add(node.InnerText);
                }

                // The object list is read from the parent device, and FillAdapterTable gathers the
                // client objects of sibling BACnet devices. Together they cover every object that
                // this mapping may have created.
                Extension.TreeItemHelper _maselflHelper = new Extension.TreeItemHelper();
                _maselflHelper.InitObjListFromDevice(_ipItem.Parent);

                FillAdapterTable(_ipItem.Parent);

                if (!bCanceled)
                {
                    foreach (
                        Extension.BACnetObjectInfo objInfoTmp in
                        _maselflHelper.m_objList
                        )
                    {
                        if (linkedItemIds.Contains(objInfoTmp.treeItemId))
                        {
                            try
                            {
                                objInfoTmp.ipItem.Parent.DeleteChild(
                                    objInfoTmp.ipItem.Name);
                            }
                            catch (Exception )
                            {

                            }
                        }

                        // The progress step counts every object examined, deleted or not.
                        unMapProgressDialog.Invoke(new MethodInvoker(this.PerformUnMapProgressStep));
                    }

                    foreach (Extension.DeviceTreeItemHelper clientHelper in m_adapterTable.Values)
                    {
                        foreach (Extension.TreeItemHelper cih in clientHelper.clients.Values)
                        {
                            foreach (
                                Extension.BACnetObjectInfo objInfoTmp in
                                cih.m_objList)
                            {
                                if (linkedItemIds.Contains(objInfoTmp.treeItemId))
                                {
                                    try
                                    {
                                        objInfoTmp.ipItem.Parent.DeleteChild(
                                            objInfoTmp.ipItem.Name);
                                    }
                                    catch (Exception )
                                    {

                                    }
                                }
                                unMapProgressDialog.Invoke(new MethodInvoker(this.PerformUnMapProgressStep));
                            }
                        }
                    }

                    

                    //for plc variable links to ioBus variables
                    Dictionary<string, ITcSmTreeItem> idObjTable = new Dictionary<string, ITcSmTreeItem>();

                    // Items are indexed by tree item id so the ids saved for the mapping can be
                    // matched directly. Dictionary.Add throws if two of these items share an id.
                    for (int i = 0; i < _ipItem.Parent.ChildCount; i++)
                    {
                        ITcSmTreeItem child = _ipItem.Parent.get_Child(i + 1);

                        idObjTable.Add(GetTreeItemId(child), child);
                    }

                    foreach (Extension.DeviceTreeItemHelper clientDevHelper in m_adapterTable.Values)
                    {
                        foreach (ITcSmTreeItem child in clientDevHelper.csItems.Values)
                        {
                            idObjTable.Add(GetTreeItemId(child), child);
                        }
                    }

                    foreach (KeyValuePair<string, ITcSmTreeItem> idObjPair in idObjTable)
                    {
                        if (linkedItemIds.Contains(idObjPair.Key))
                        {
                            try
                            {
                                idObjPair.Value.Parent.DeleteChild(idObjPair.Value.Name);
                            }
                            catch (Exception )
                            {

                            }
                        }
                    }

                    //remove PlcMapping node on last
                    if (thisMap != null)
                        thisMap.ParentNode.RemoveChild(thisMap);
                }

            
                if (!bCanceled)
                {
                    XmlNodeList mapObjCfgNodes = (thisMap != null) ? thisMap.SelectNodes("MapObjCfg") : null;

                    if (mapObjCfgNodes != null)
                    {
                        foreach (XmlNode mapObjCfgNode in mapObjCfgNodes)
                        {
                            try
                            {
                                Extension.BACnetObjectInfo _objInfo =
                                    _maselflHelper.GetObjectInfoByTreeItemId(
                                    mapObjCfgNode.Attributes["itemId"].Value);

                                if (_objInfo.ipItem != null)
                                {
                                    bool isRemoteAccess =
                                    bool.Parse(XmlHelper.ReadParameterValueEnum(_objInfo.doc,
                                    "IsRemoteObj"));

                                    bool doCalc = false;

                                    // Objects that were deleted above need no cleanup and are
                                    // skipped.
                                    if (linkedItemIds.Contains(_objInfo.treeItemId))
                                        continue;

                                    // Each IN and OUT entry gives an index (a UInt16) of a symbol
                                    // the mapping added to a remaining object. These are removed,
                                    // and the object's remote-access flag is passed along.
                                    foreach (XmlNode ixThis in mapObjCfgNode.SelectNodes("IN"))
                                    {
                                        ProcessDataServerCfg.RemoveInputSymbol(
                                            _objInfo.doc, UInt16.Parse(ixThis.InnerText), isRemoteAccess);

                                        doCalc = true;
                                    }

                                    foreach (XmlNode ixThis in mapObjCfgNode.SelectNodes("OUT"))
                                    {
                                        ProcessDataServerCfg.RemoveOutputSymbol(
                                            _objInfo.doc, UInt16.Parse(ixThis.InnerText), isRemoteAccess);

                                        doCalc = true;
                                    }

                                    if (doCalc)
                                    {
                                        // The removal is written to the item first. The item's XML
                                        // is then read back, and the input and output symbol
                                        // offsets are recalculated on that fresh copy before being
                                        // written again.
                                        XmlHelper.ConsumeAll(_objInfo.ipItem, _objInfo.doc);
                                        _xml = _objInfo.ipItem.ProduceXml(false);
                                        _objInfo.doc.LoadXml(_xml);

                                        {
                                            Extension.BACnetObjectConfiguration.
                                                RecalcInputSymbolOffsets(_objInfo.doc, isRemoteAccess);
                                            Extension.BACnetObjectConfiguration.
                                                RecalcOutputSymbolOffsets(_objInfo.doc, isRemoteAccess);
                                        }

                                        XmlHelper.ConsumeAll(_objInfo.ipItem, _objInfo.doc);

                                    }

                                }
                            }
                            catch (Exception )
                            {
                            }
                        }
                    }
                } //end of if(!bCanceled)
            }

            // The edited extension XML is written back even after an abort, so the saved state
            // matches the links that remain.
            XmlHelper.ConsumeExtensionXml(_ipExtension, _extOwner, doc);

            {
                XmlDocument stDevDoc = XmlHelper.ProduceExtensionXml(null, _ipItem.Parent as ITcSmExtensionOwner);
                // AUTOMAPSTARTID in the parent device's extension XML is reset to 0 once the
                // mapping is removed.
                XmlHelper.WriteExtensionPara(stDevDoc, "AUTOMAPSTARTID", 0u); 
                XmlHelper.ConsumeExtensionXml(null, _ipItem.Parent as ITcSmExtensionOwner,stDevDoc);
            }

            unMapProgressDialog.Invoke(new MethodInvoker(this.CloseUnMapProcessDialog));

            try
            {
                // The drop lists are rebuilt asynchronously on the control's own thread. A failure
                // to post the calls is ignored.
                this.BeginInvoke(new MethodInvoker(delegate { UpdatePlcMapDropList(); }));

                this.BeginInvoke(new MethodInvoker(delegate { UpdateEcatMapDropList(); }));
            }
            catch(Exception)
            {

            }
            AfterAutomapping();
        }

        // GUI Update funtion to close progress dialog form thread
        private void CloseUnMapProcessDialog()
        {
            // Called through Invoke so the form is closed on its own thread. Clearing the flag
            // allows a new unmapping to start.
            unMapProgressDialog.Close();
            bPlcUnMapInProgress = false;
        }


        public bool IsAlreadyLinkedbyOldMappingInternal(string pathName1, string PathName2)
        {
            LinkEntry le;

            // Both paths go through ValidLinkPathName before lookup, so stored and queried links
            // are compared in the same form.
            le.PathName1 = ValidLinkPathName(pathName1);
            le.PathName2 = ValidLinkPathName(PathName2);

            bool res = ( 
                m_oldLinkTable.ContainsKey(le.PathName1)
                && m_oldLinkTable[le.PathName1].Contains(le));

            // A match is used up: the entry is removed, so asking again for the same pair returns
            // false.
            if (res)
                m_oldLinkTable[le.PathName1].Remove(le);

            return res;
        }

        public bool IsAlreadyLinkedbyOldMapping(string pathName1, string PathName2)
        {
            LinkEntry le;

            le.PathName1 = ValidLinkPathName(pathName1);
            le.PathName2 = ValidLinkPathName(PathName2);

            bool res = (
                m_oldLinkTable.ContainsKey(le.PathName1)
                && m_oldLinkTable[le.PathName1].Contains(le));

            if (res)
                m_oldLinkTable[le.PathName1].Remove(le);

            // On a miss during a remap with full variable paths, the lookup is retried once with
            // the German and English segment names swapped, e.g. "^Inputs^" becomes "^Eingänge^".
            // The input names are tried first, and the output names are tried only when the path
            // has neither input name.
            if ((m_bUseFullVarPath) && (m_bReMap) && (!res))
            {
                if (pathName1.Contains("^Eingänge^"))
                    return IsAlreadyLinkedbyOldMappingInternal(pathName1.Replace("^Eingänge^", "^Inputs^"), PathName2);
                else if (pathName1.Contains("^Inputs^"))
                    return IsAlreadyLinkedbyOldMappingInternal(pathName1.Replace("^Inputs^", "^Eingänge^"), PathName2);
                if (pathName1.Contains("^Ausgänge^"))
                    return IsAlreadyLinkedbyOldMappingInternal(pathName1.Replace("^Ausgänge^", "^Outputs^"), PathName2);
                else if (pathName1.Contains("^Outputs^"))
                    return IsAlreadyLinkedbyOldMappingInternal(pathName1.Replace("^Outputs^", "^Ausgänge^"), PathName2);                
            }

            return res;       
        }

        public bool IsAlreadyActivatedbyOldMapping(string treeItemid, int inOut, UInt16 prop)
        {
            if (m_oldMapCfgTable.ContainsKey(treeItemid))
            {
                // inOut 0 checks the input list, and any other value checks the output list. A
                // found property is removed, so each old activation is reported at most once, and
                // an unknown tree item id returns false.
                if (inOut == 0)
                {
                    if (m_oldMapCfgTable[treeItemid].inList.Contains(prop))
                    {
                        m_oldMapCfgTable[treeItemid].inList.Remove(prop);
                        return true;
                    }
                }
                else 
                {
                    if (m_oldMapCfgTable[treeItemid].outList.Contains(prop))
                    {
                        m_oldMapCfgTable[treeItemid].outList.Remove(prop);
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        private List<string> GetLinkWithInfo(XmlDocument doc)
        {
            List<string> lst = new List<string>();
            // Returns the text of every LinkedWith node under the item's VarDef, or an empty list
            // when there is none.
            XmlNodeList itemLinks = doc.SelectNodes("/TreeItem/VarDef/LinkedWith");

            if (itemLinks != null)
            {
                foreach (XmlNode linkNode in itemLinks)
                {
                    string pathName = linkNode.InnerText;
                    lst.Add(pathName);
                }
            }
            return lst;
        }
        #endregion
    }
}
