/*
 * Backs each BACnet object item in the tree. Init reads the item's XML to learn whether the object
 * is dynamic, remote or local and what type it has, and these flags decide which property pages
 * Extension and ExtensionCount offer. For a local, non-dynamic object whose identifier is still
 * -1, Init asks CreateObjId for a free identifier and writes it back into the item with a default
 * name. CreateObjId and CheckNewObjId share the static identifier cache. InitObjIdList fills it,
 * and it is rebuilt whenever its size or owner no longer matches the tree.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using BACnetExtensionCtrl.ExtentionHelper;
using System.Xml;
using TwinCAT.Ads;
using BACnetDefinitions;
using System.Collections.Generic;

namespace BACnetExtensionCtrl
{
    /// <summary>
    /// COM entry point for a single object item. usedIds is static, so every object extension in
    /// the process shares one list of identifiers, that of one client or server item
    /// (usedListOwnerPath).
    /// </summary>
    [ProgId("BACnetExtensionCtrl.BACnetObjectExtension")]
    [ComVisible(true)]
    [Guid("3B366494-B268-44a5-9CE4-903DF126E972")]
    public class BACnetObjectExtension : ITcSmExtension4
    {
        static List<int> usedIds = new List<int>();
        /// <summary>
        /// Path of the client or server item that the cache was last filled for; it is null until
        /// the first fill.
        /// </summary>
        static string usedListOwnerPath = null;
        private bool isRemoteObj = false;
        private bool isDynamicObj = false;
        private BACnetDefinitions.BACnetObjectType objType;

        public string Extension(TCatSysManagerLib.EXTENSION_TYPE extensionType, int extensionIdx)
        {
            if (extensionType != TCatSysManagerLib.EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE)
            {
                throw new COMException("Invalid Extension index", -2147024809);
            }

            // The pages per index must stay in step with ExtensionCount: dynamic objects get
            // indices 0 and 1, and remote and local objects get 0 to 3, except a StructuredView,
            // which reports a count of 1.
            switch (extensionIdx)
            {
                case 0: return "BACnetObjectOfflineProperties.ExtensionPP";
                case 1: return "BACnetObjectProperties.ExtensionPP";
                case 2:
                    if (isDynamicObj)
                        throw new COMException("Invalid Extension index", -2147024809);
                    else if (isRemoteObj)
                        return "ProcessInDataSettings.ExtensionPP";
                    else
                        return "ProcessDataServerCfg.ExtensionPP";
                case 3:
                    if (isRemoteObj)
                        return "ProcessOutDataSettings.ExtensionPP";
                    else if (!isDynamicObj)
                        return "BACnetObjectPropertyCfg.ExtensionPP";
                    else
                        throw new COMException("Invalid Extension index", -2147024809);
                default: throw new COMException("Invalid Extension index", -2147024809);
            }
        }

        public int ExtensionCount(TCatSysManagerLib.EXTENSION_TYPE extensionType)
        {
            if (extensionType != TCatSysManagerLib.EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE)
            {
                return 0;
            }
            else
            {
                if (isDynamicObj)
                    return 2;
                if (isRemoteObj)
                    return 4;
                if (objType == BACnetObjectType.StructuredView)
                    return 1;
                return 4;
            }

        }

        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            ((ITcSmTreeItemExtension)this).Init(ipItem);
       }

        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != (int)TCatSysManagerLib.ITEM_TYPES.ITEMTYPE_DEVICELEVEL)
            {
                throw new COMException("Invalid item type", -2147024809);
            }

            XmlDocument doc = new XmlDocument();
            string xml = ipItem.ProduceXml(false);
            doc.LoadXml(xml);

            // dynamic object ?
            string dynObj = XmlHelper.ReadParameterValueEnum(doc, "TcIoBACnetIsDynamicObj");
            // An empty value means not dynamic; any other text must parse as True or False, or
            // Boolean.Parse throws.
            if (dynObj != "" && Boolean.Parse(dynObj) == true)
                isDynamicObj = true;

            // This local shadows the field, which is why this.isRemoteObj is used below; there is
            // no empty-string check here, so the parameter must hold True or False.
            bool isRemoteObj = Boolean.Parse(XmlHelper.ReadParameterValueEnum(doc, "IsRemoteObj"));
            if (!isRemoteObj)
            {
                this.isRemoteObj = false;
                int bacNetObjId = XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                ushort objectType = XmlHelper.ReadObjectType(doc);
                objType = (BACnetObjectType)objectType;
                // -1 marks an identifier not yet assigned, and dynamic objects never get one here.
                // Example: a new object of type 2, with nothing of that type in use, gets 2 << 22
                // = 8388608 from CreateObjId.
                if (bacNetObjId == -1 && !isDynamicObj)
                {
                    int newObjId = CreateObjId(ipItem, objectType);
                    if (bacNetObjId != newObjId)
                    {
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", newObjId);
                        BACnetObjectIdentifier bacnetObjectId = new BACnetObjectIdentifier();
                        bacnetObjectId.objId = (uint)newObjId;

                        string objInfo = "(" + doc.SelectSingleNode("//Module/Name").InnerText + ")";
                        // Indexes the short-name array by the type number, which gives the
                        // matching name only while that enum's values run 0, 1, 2 and so on
                        // without gaps; the default name is that short name, an underscore and the
                        // instance number.
                        string objName = Enum.GetNames(typeof(BACnetDefinitions.BACnetObjectTypeShort))
                                                    .GetValue((int)objectType).ToString() + "_" + bacnetObjectId.GetInstanceId();
                        XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", objName);
                        if (objType == BACnetObjectType.NotificationClass)
                            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropNotificationClass", bacnetObjectId.GetInstanceId());

                        // Pushes the identifier, the name and, for NotificationClass, the class
                        // number into the item before the item is renamed with the module name in
                        // brackets.
                        XmlHelper.ConsumeParameterValues(ipItem, doc);
                        ipItem.Name = objName + " " + objInfo;
                    }
                }
                else
                    ClearObjIdList();       // refresh on entry
            }
            else
            {
                objType = (BACnetObjectType)XmlHelper.ReadObjectType(doc);
                this.isRemoteObj = true;
            }
        }

        public static int GetChildCount(ITcSmTreeItem ipObj)  // recursively through all tree levels
        {
            // Counts all descendants: a top with 2 children, the first of which has 3 of its own,
            // gives 2 + 3 = 5.
            int count = ipObj.ChildCount;

            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                count += GetChildCount(ipObj.get_Child(i + 1));  // Assume OneBased for compatibility
            }

            return count;
        }

        public static void InitObjIdList(ITcSmTreeItem ipObj, ITcSmTreeItem theObj)
        {
            XmlDocument doc = new XmlDocument();

            // Walks depth-first, adding each child's identifier after those of its own
            // descendants, including -1 for unassigned ones. When the skipped item has no
            // children, the list holds one entry per descendant of the start, the same count that
            // GetChildCount gives.
            for (int i = 0; i < ipObj.ChildCount; i++)   // Add an entry for each tree child
            {
                // Children below theObj are not listed, but theObj itself is still added by its
                // parent's loop.
                if (ipObj != theObj)        // ignore this object
                {
                    InitObjIdList(ipObj.get_Child(i + 1), theObj);                 // recurse

                    string xml = ipObj.get_Child(i + 1).ProduceXml(false);
                    doc.LoadXml(xml);
                    int bacNetObjId = XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                    usedIds.Add(bacNetObjId);    // add to list
                }
            }
            // Recording the owner path lets later calls see whether the cache belongs to the same
            // client or server.
            usedListOwnerPath = ipObj.PathName;
        }

        public static void ClearObjIdList()
        {
            usedIds.Clear();
        }

        public static ITcSmTreeItem GetClientServerTreeItem(ITcSmTreeItem item)
        {
            // Climbs until the item's grandparent has the path name TIID, so the result sits two
            // levels below that item; the item passed in must lie at least that deep below such an
            // ancestor.
            while (item.Parent.Parent.PathName != "TIID")
            {
                item = item.Parent;
            }
            return item;
        }

        public static bool CheckNewObjId(ITcSmTreeItem ipObj, BACnetObjectIdentifier newId)
        {
            ITcSmTreeItem top = GetClientServerTreeItem(ipObj);       // search to the top of the tree
            XmlDocument doc = new XmlDocument();

            // The cache is trusted only while its size matches the number of items in the tree
            // and it was filled for this client or server. Any mismatch triggers a full rebuild.
            if (usedIds.Count != GetChildCount(top) || usedListOwnerPath != top.PathName)
                ClearObjIdList();
            if (usedIds.Count == 0)
                InitObjIdList(top, ipObj);

            // A duplicate returns false and leaves the cache as it is.
            if (usedIds.Contains((int)newId.objId))
                return false;       // don't allow duplicates
            else
            {
                // Choosing a Device identifier also copies its low 22 bits, the instance, into
                // both the server and the client bacNetId parameters of the top item; for example,
                // an identifier with instance 1234 writes 1234.
                if (newId.GetObjType() == BACnetObjectType.Device)
                {
                    string xml = top.ProduceXml(true);
                    doc.LoadXml(xml);
                    XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", newId.objId & 0x3FFFFF);
                    XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", newId.objId & 0x3FFFFF);
                    XmlHelper.ConsumeParameterValues(top, doc);
                }

                ClearObjIdList();   // flush it, so it can be refreshed next time,  we don't do it in RECALC
                return true;
            }
        }

        /// <summary>
        /// Scans tree for objects, and calculates a new Object ID based on the object type , excluding any in use.
        /// </summary>
        /// <param name="ipObj"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public static int CreateObjId(ITcSmTreeItem ipObj, ushort objType)
        {
            ITcSmTreeItem top = GetClientServerTreeItem(ipObj);       // search to the top of the tree
            XmlDocument doc = new XmlDocument();

            if (usedIds.Count != GetChildCount(top) || usedListOwnerPath != top.PathName)
                ClearObjIdList();
            if (usedIds.Count == 0)
                InitObjIdList(top, ipObj);

            // The type goes in the bits from 22 upward with instance 0, and the loop takes the
            // first free instance. Example: type 3 starts at 12582912, and if instances 0 and 1
            // are taken it returns 12582914.
            int newObjId = objType << 22;
            while (usedIds.Contains(newObjId))       // already in use ?
                newObjId++;       // yes -> skip

            usedIds.Add(newObjId);      // avoid duplicates, ,but don't flush,  leave flush for next time
            return newObjId;
        }

        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;
        }

        public bool CheckConfig()
        {
            return true;
        }

        // Called from Extensions SM (ext I/F not revision dependent)
        public void Freshup()
        {
        }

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
