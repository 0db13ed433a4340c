/*
 * Manages BACnet object boxes: picks property pages per object kind and keeps object identifiers
 * and names unique under one client or server item. Init reads the revision and the dynamic and
 * remote flags from the item XML. For a local object without an identifier, Init creates one,
 * derives the object name and renames the tree item; for a pasted object, it resolves a duplicated
 * identifier. The static helpers share a cache of used identifiers and names, filled from the tree
 * by InitObjIdList and cleared after checks. CheckNewObjId also copies a new Device instance into
 * the client/server configuration.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;
using System.Windows.Forms;


namespace TwinCAT.BACnet
{
    [ProgId("BACnetExtensionCtrl.BACnetObjectExtension"), ComVisible(true), Guid("3B366494-B268-44a5-9CE4-903DF126E972")]
    public class BACnetObjectExtension : ITcSmExtension4
    {

        /// <summary>
        /// Stays 6 until Init reads the revision; ExtensionCount uses it to limit Structured View
        /// objects below revision 9 to one page.
        /// </summary>
        private uint m_Rev = 6;

        /// <summary>
        /// These lists are static and shared by every object extension in the process. They are a
        /// cache of identifiers and names under one client/server item (usedListOwnerPath), filled
        /// lazily when empty, refilled for another client/server item and cleared after each
        /// check, so that the next check reads the tree again.
        /// </summary>
        private static List<int> usedIds = new List<int>();
        /// <summary>
        /// Names are stored without duplicates, while usedIds keeps every occurrence so that
        /// IsDoubleId can detect an identifier used twice.
        /// </summary>
        private static List<BACnetCharacterString> usedNames = new List<BACnetCharacterString>();
        /// <summary>
        /// PathName of the client/server item the cache was filled for; a check under another item
        /// rebuilds the cache.
        /// </summary>
        private static string usedListOwnerPath = null;
        public string Extension(EXTENSION_TYPE extensionType, int extensionIdx)
        {
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE__UI_EXTENSION)
                throw new COMException("Invalid Extension index", unchecked((int)0x80070057));

            // Dynamic objects offer only pages 0 and 1. Remote objects use 2 and 3 for in- and
            // out-data settings, and local objects use them for server data and property
            // configuration.
            switch (extensionIdx)
            {
                case 0:
                    return "BACnetObjectOfflineProperties.ExtensionPP";
                case 1:
                    return "BACnetObjectProperties.ExtensionPP";
                case 2:
                    if (m_bIsDynamicObj)
                    {
                        throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
                    }
                    else
                    {
                        if (m_bIsRemoteObj == true) return "ProcessInDataSettings.ExtensionPP";
                        else return "ProcessDataServerCfg.ExtensionPP";
                    }
                case 3:
                    if (m_bIsRemoteObj) return "ProcessOutDataSettings.ExtensionPP";
                    else if(!m_bIsDynamicObj) return "BACnetObjectPropertyCfg.ExtensionPP";
                    break;
            }
            throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
        }
        public int ExtensionCount(EXTENSION_TYPE extensionType)
        {
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE__UI_EXTENSION)
                return 0;

            // Dynamic objects are tested first, so an object flagged both dynamic and remote gets
            // two pages.
            if (m_bIsDynamicObj)
            {
                return 2;
            }
            else if (m_bIsRemoteObj)
            {
                return 4;
            }

            if (m_objType == BACnetObjectType.StructuredView)
            {
                if(m_Rev < 9)return 1;
            }
            return 4;
        }

        /// <summary>
        /// The system manager argument is not kept by this extension.
        /// </summary>
        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            Init(ipItem);
        }

        private bool m_bIsRemoteObj;
        private bool m_bIsDynamicObj;
        BACnetObjectType m_objType;
        private ITcSmTreeItem m_ipTreeItem;
        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != (uint)TreeItemType.TREEITEMTYPE__BOX)
                throw new COMException("Invalid item type", unchecked((int)0x80070057));

            m_ipTreeItem = ipItem;
            {
                XmlDocument doc = new XmlDocument();
                // ProduceXml(false) yields the XML used here to read the revision, flags, type and
                // configured properties.
                string outXml = ipItem.ProduceXml(false);
                doc.LoadXml(outXml);

                m_Rev = BACnetDescription.GetRevision(doc);
                string dynObj = XmlHelper.ReadParameterValueEnum(doc, "TcIoBACnetIsDynamicObj");
                // An empty string means the parameter is absent and the object stays non-dynamic;
                // any other text must be "true" or "false", or bool.Parse throws.
                if (dynObj != "")
                {
                    if (bool.Parse(dynObj))
                    {
                        m_bIsDynamicObj = true;
                    }
                }
                bool pasted = false;
                XmlNode xmlNodePath = doc.SelectSingleNode("/TreeItem/PathName");
                if (xmlNodePath != null && xmlNodePath.InnerText.Length > 0) pasted = true;

                // IsRemoteObj has no empty-string guard, so its value must parse as a boolean.
                if (false == bool.Parse(XmlHelper.ReadParameterValueEnum(doc, "IsRemoteObj")))
                {
                    m_bIsRemoteObj = false;
                    ushort objType = XmlHelper.ReadObjectType(doc);
                    m_objType = (BACnetObjectType)objType;
                    // With ExtensionCtrl.skipObjIdChecks set, only the object type is recorded and
                    // no identifier work happens.
                    if (ExtensionCtrl.skipObjIdChecks) return;
                    int currId = XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

                    // An identifier of -1 marks an object that has none yet; dynamic objects never
                    // get one assigned here.
                    if (currId == -1 && false == m_bIsDynamicObj)
                    {
                        int id = CreateObjId(ipItem, objType);
                        if (currId != id)
                        {
                            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", id);

                            BACnetObjectIdentifier objId = new BACnetObjectIdentifier();
                            objId.objId = (uint)id;
                            string treeItemName = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                            // The name is the BACnetObjectTypeShort name at position objType plus
                            // '_' and the 22-bit instance number; for example instance 5 gives
                            // "<short name>_5".
                            string strName = Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue(objType).ToString() + '_' + objId.GetInstanceId().ToString();
                            if (XmlHelper.IsTc3Object(doc))
                            {
                                XmlHelper.AddCategory(doc, "HideTcComContextPP");
                                XmlHelper.AddCategory(doc, "HideTcComInterfacePP");
                            }
                            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", strName);
                            if (m_objType == BACnetObjectType.NotificationClass)
                            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropNotificationClass", objId.GetInstanceId());
                            if (m_objType == BACnetObjectType.EventLog)
                                XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropProcessId", objId.GetInstanceId() + 20000);
                            // The parameters are written back to the item before it is renamed
                            // from the new object name and identifier.
                            XmlHelper.ConsumeParameterValues(ipItem, doc);
                            ipItem.Name = TreeItemNaming.GetTreeItemName(strName, objId);
                        }
                    }
                    else if (pasted)
                    {
                        // For a pasted object, the cache is cleared only when
                        // CheckPastedObjIdDuplication returns true.
                        if (true == CheckPastedObjIdDuplication(ipItem, doc, objType, currId))
                        {
                            ClearObjIdList();
                        }
                        return;
                    }
                    else
                    {
                        // An object that already has an identifier and was not pasted just clears
                        // the cache, so the next check reads the tree again.
                        ClearObjIdList();
                    }

                    return;
                }
                else
                {

                    m_objType = (BACnetObjectType)XmlHelper.ReadObjectType(doc);
                    m_bIsRemoteObj = true;
                    // For TC3 remote objects, the parameters are pushed back only when the first
                    // AddCategory call returns true.
                    if(XmlHelper.IsTc3Object(doc))
                    if (XmlHelper.AddCategory(doc, "HideTcComContextPP"))
                    {
                        XmlHelper.AddCategory(doc, "HideTcComInterfacePP");
                        XmlHelper.ConsumeParameterValues(ipItem, doc);
                    }
                }
            }

        }


        /// <summary>
        /// Counts all descendants recursively; tree children are indexed from 1. A client with 2
        /// children that each hold 3 objects gives 2 + 6 = 8.
        /// </summary>
        public static int GetChildCount(ITcSmTreeItem ipObj)
        {
            int cnt = ipObj.ChildCount;

            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                cnt += GetChildCount(ipObj.get_Child((i + 1)));
            }
            return cnt;
        }
        /// <summary>
        /// Reads the numeric ItemId from the item's XML; int.Parse throws if the node text is not a
        /// number.
        /// </summary>
        static int GetItemId(ITcSmTreeItem ipItem)
        {
            string outXml = ipItem.ProduceXml(false);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(outXml);

            return int.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerText);

        }
        /// <summary>
        /// Walks the tree depth-first, visiting each child's subtree before the child itself, and
        /// adds every identifier other than -1 to usedIds. Names are added only together with a
        /// valid identifier. One XmlDocument is reused because LoadXml replaces its content. Each
        /// nested call sets usedListOwnerPath too, but the outermost call writes it last, so the
        /// cache ends up owned by the item passed in first.
        /// </summary>
        public static void InitObjIdList(ITcSmTreeItem ipObj, ITcSmTreeItem theObj)
        {
            XmlDocument doc = new XmlDocument();
            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                InitObjIdList(ipObj.get_Child((i + 1)), theObj);

                string outXml = ipObj.get_Child((i + 1)).ProduceXml(false);
                doc.LoadXml(outXml);

                int id = XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                BACnetCharacterString name = BACnetObjectConfiguration.ReadProperty<BACnetDefinitions.BACnetCharacterString>(doc, BACnetPropertyIdentifier.ObjectName);

                if (id != -1)
                {
                    usedIds.Add(id);
                    if (!usedNames.Contains(name))
                    {
                        usedNames.Add(name);
                    }
                }
            }
            usedListOwnerPath = ipObj.PathName;
        }

        public static void ClearObjIdList()
        {
            usedNames.Clear();
            usedIds.Clear();
        }

        /// <summary>
        /// With a path such as "TIID^Dev^Client^Obj" (4 parts), the loop steps up 4 - 3 = 1 parent,
        /// ending on the item whose path has three parts. Without a path, it climbs until the
        /// grandparent's PathName is "TIID".
        /// </summary>
        public static ITcSmTreeItem GetClientServerTreeItem(ITcSmTreeItem item)
        {
            if (item.PathName != "")
            {
                string[] arr = item.PathName.Split('^');

                for (int i = 0; i < arr.Length - 3; i++)
                {
                    item = item.Parent;
                }
                return item;
            }
            while (item.Parent.Parent.PathName != "TIID")
            {
                item = item.Parent;
            }
            return item;
        }
        /// <summary>
        /// Returns false when the candidate identifier is already cached for this client/server
        /// item; with ExtensionCtrl.skipChecks set, no duplicate test is made.
        /// </summary>
        public static bool CheckNewObjId(ITcSmTreeItem ipObj, BACnetObjectIdentifier newId)
        {
            ITcSmTreeItem clientServerItem = GetClientServerTreeItem(ipObj);
            XmlDocument doc = new XmlDocument();

            if (false == ExtensionCtrl.skipChecks)
            {
                // A non-empty cache belonging to another client/server item is dropped and rebuilt
                // for this one.
                if (usedIds.Count != 0 && usedListOwnerPath != clientServerItem.PathName)
                {
                    ClearObjIdList();
                }
                if (usedIds.Count == 0)
                {
                    InitObjIdList(clientServerItem, ipObj);
                }
                if (usedIds.Contains((int)newId.objId))
                {
                    return false;
                }
            }
            if(newId.GetObjType() == BACnetObjectType.Device)
            {
                string clientOutXml = clientServerItem.ProduceXml(true);
                doc.LoadXml(clientOutXml);
                // Only the low 22 bits, the instance number, are written as the bacNetId of both
                // the server and the client configuration.
                XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", newId.objId & 0x3FFFFFu);
                XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", newId.objId & 0x3FFFFFu);
                XmlHelper.ConsumeParameterValues(clientServerItem, doc);
            }
            // The cache is cleared after an accepted check, so the next call reads the tree again.
            if (false == ExtensionCtrl.skipChecks)
            {
                ClearObjIdList();
            }
            return true;
        }


        /// <summary>
        /// Uses the same cache steps as CheckNewObjId, but regardless of skipChecks. On a duplicate
        /// name it returns false and leaves the cache filled; on success it clears the cache.
        /// </summary>
        public static bool CheckNewObjName(ITcSmTreeItem ipObj, BACnetCharacterString newName)
        {
            ITcSmTreeItem clientServerItem = GetClientServerTreeItem(ipObj);
            XmlDocument doc = new XmlDocument();

            if (usedIds.Count != 0 && usedListOwnerPath != clientServerItem.PathName)
            {
                ClearObjIdList();
            }
            if (usedIds.Count == 0)
            {
                InitObjIdList(clientServerItem, ipObj);
            }
            if (usedNames.Contains(newName))
            {
                return false;
            }

            ClearObjIdList();
            return true;
        }


        /// <summary>
        /// Starts at instance 0 of the type (objType &lt;&lt; 22) and counts up until neither the
        /// identifier nor its derived name is in use. For type 2 with instances 0 and 1 taken, the
        /// start is 8388608 and the result is 8388610. Both the result and its name are added to
        /// the cache, so later calls before a clear skip them.
        /// </summary>
        public static int CreateObjId(ITcSmTreeItem ipObj, ushort objType)
        {
            ITcSmTreeItem clientServerItem = GetClientServerTreeItem(ipObj);
            XmlDocument doc = new XmlDocument();

            if (usedIds.Count != 0 && usedListOwnerPath != clientServerItem.PathName)
            {
                ClearObjIdList();
            }
            if (usedIds.Count == 0)
            {
                InitObjIdList(clientServerItem, ipObj);
            }
            int id = objType << 22;
            while (usedIds.Contains(id) || usedNames.Contains(new BACnetCharacterString(Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue(objType).ToString() + '_' + (id & 0x3FFFFF).ToString())))
            {
                id++;
            }
            usedIds.Add(id);

            usedNames.Add(new BACnetCharacterString(Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue(objType).ToString() + '_' + (id & 0x3FFFFF).ToString()));
            return id;
        }

        /// <summary>
        /// Removes only the second occurrence of oldId; for [5, 7, 5, 5] and oldId 5, index 2 goes,
        /// leaving [5, 7, 5].
        /// </summary>
        static public void RemoveOldDoubleId(int oldId)
        {
            uint cnt = 0;
            for (int i = 0; i < usedIds.Count; i++)
            {
                if (usedIds[i] == oldId)
                {
                    if (cnt > 0)
                    {
                        usedIds.RemoveAt(i);
                        break;
                    }
                    cnt++;
                }
            }
        }
        /// <summary>
        /// True once oldId occurs at least twice in usedIds.
        /// </summary>
        static public bool IsDoubleId(int oldId)
        {

            uint cnt = 0;
            for (int i = 0; i < usedIds.Count; i++)
            {
                if (usedIds[i] == oldId)
                {
                    if (cnt > 0)
                    {
                        return true;
                    }
                    cnt++;
                }
            }
            return false;
        }


        /// <summary>
        /// Gives a pasted object a new identifier when its current one occurs twice under the same
        /// client/server item, then rewrites its name, dependent properties and tree item name. It
        /// returns false on every path.
        /// </summary>
        static public bool CheckPastedObjIdDuplication(ITcSmTreeItem ipObj, XmlDocument doc, ushort objType, int curId)
        {

            ITcSmTreeItem clientServerItem = GetClientServerTreeItem(ipObj);

            // A cache size that differs from the number of descendants means the tree changed
            // since the cache was filled, for example after a paste, so it is rebuilt. A cache
            // filled for another client or server is rebuilt too.
            if (usedIds.Count != GetChildCount(clientServerItem) || usedListOwnerPath != clientServerItem.PathName)
            {
                ClearObjIdList();
            }

            if (usedIds.Count == 0)
            {
                InitObjIdList(clientServerItem, ipObj);
            }

            // A pasted copy and its source both add curId to the cache, so the copy shows up here
            // as a double.
            if (IsDoubleId(curId))
            {
                int id = CreateObjId(ipObj, objType);
                if (curId != id)
                {
                    // One of the two cached occurrences is removed, because CreateObjId has
                    // already cached the new identifier for this object.
                    RemoveOldDoubleId(curId);

                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", id);

                    BACnetObjectIdentifier objId = new BACnetObjectIdentifier();
                    objId.objId = (uint)id;
                    if (objType == (ushort)BACnetObjectType.NotificationClass)
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropNotificationClass", objId.GetInstanceId());
                    if (objType == (ushort)BACnetObjectType.EventLog)
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropProcessId", objId.GetInstanceId()+20000);

                    string treeItemName = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";

                    string objType_name = Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((int)objType).ToString() + '_' + objId.GetInstanceId().ToString();
                    BACnetObjectIdentifier objOldId = new BACnetObjectIdentifier((uint)curId);

                    string old_Objname =
                        Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue(objType).ToString()
                        + '_'
                        + objOldId.GetInstanceId().ToString();
                    XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", objType_name);

                    XmlHelper.ConsumeParameterValues(ipObj, doc);
                    ipObj.Name = TreeItemNaming.GetTreeItemName(objType_name, objId);

                    // The maximum object count is raised only when the device holds more than 1000
                    // objects.
                    if (ExtHelper.GetDeviceObjectCount(clientServerItem.Parent) > 1000) // only if required ...
                    {
                        XmlHelper.CheckAndIncrementMaxObjects(clientServerItem);
                    }

                    return false;
                }
            }

            return false;
        }
        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;
        }
        public bool CheckConfig()
        {
            return true;
        }
        public void Freshup()
        {
        }
        /// <summary>
        /// Objects offer no device scan; no reload is requested.
        /// </summary>
        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            bReloadRequired = false;
        }

        public bool IsScanDevicesAvailable()
        {
            return false;
        }
    }
}
