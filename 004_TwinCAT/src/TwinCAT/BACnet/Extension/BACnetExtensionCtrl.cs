/*
 * Builds in-memory indexes of the BACnet objects under a TwinCAT System Manager device tree, and
 * rearranges those tree items into a structured, per-type or flat layout. DeviceTreeItemHelper
 * keys one TreeItemHelper and one client or server tree item by BACnet device id, and answers
 * name, item and info lookups through them. TreeItemHelper reads each object's XML into a
 * BACnetObjectInfo and keeps it in a flat list, in an optional tree of StructuredView levels, and
 * in a set of used identifiers from which new view identifiers are allocated. An item is moved
 * either by giving it a ChangeParent XML fragment or by deleting it and recreating it under the
 * new parent with its old XML. Every loop over tree item children fetches them with indices 1 to
 * ChildCount.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Resources;

using TCatSysManagerLib;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Extension
{
    /// <summary>
    /// Helper to manage the BACnet client and server items of a BACnet device, keyed by their device id.
    /// </summary>
    public class DeviceTreeItemHelper
    {
        /// <summary>
        /// Reads client and server entries alike, as the two-argument Init does with bClientsOnly
        /// false.
        /// </summary>
        public void Init(ITcSmTreeItem ipDevice)
        {
            this.Init(ipDevice, false);
        }

        /// <summary>
        /// Reads the device entry.
        /// </summary>
        /// <param name="ipDevice">The given device or tree item node of type BACnetDevice</param>
        /// <param name="bClientsOnly">TRUE if only entries relevant for clients shall be considered.</param>
        public void Init(ITcSmTreeItem ipDevice, bool bClientsOnly)
        {
            // Both dictionaries are cleared together and filled with the same keys, so they stay
            // in step. A second entry with a device id already seen makes Dictionary.Add throw
            // ArgumentException, and the entries added before it remain.
            clients.Clear();
            csItems.Clear();
            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                int intIndex = i + 1;
                XmlDocument doc = BACnetExtension.GetXml(ipDevice.get_Child(intIndex));
                if (BACnetExtension.IsNotificationSink(doc)) // ignore notification sink entries
                    continue;

                uint deviceId = 0;
                bool bIsClient = BACnetExtension.IsClient(doc);
                if (!bIsClient && bClientsOnly)
                    continue;

                if (bIsClient)
                    deviceId = BACnetClientConfiguration.GetBACnetId(doc);
                else
                    deviceId = BACnetServerConfiguration.GetBACnetId(doc);

                // Each entry gets its own TreeItemHelper loaded with every object below the client
                // or server item, recursively. Later lookups by device id therefore need no tree
                // walk.
                TreeItemHelper curHelper = new TreeItemHelper();
                curHelper.InitObjList(ipDevice.get_Child(intIndex));
                clients.Add(deviceId, curHelper);
                csItems.Add(deviceId, ipDevice.get_Child(intIndex));
            }
        }

        /// <summary>
        /// Looks up the entry's own Device object, whose identifier combines the Device type with
        /// the device id. An unknown device id throws KeyNotFoundException from the dictionary
        /// indexer.
        /// </summary>
        public string GetClientServerName(uint deviceId)
        {
            return clients[deviceId].GetObjectInfoByObjectId(new BACnetObjectIdentifier(BACnetObjectType.Device, deviceId)).objName;
        }


        /// <summary>
        /// Returns null for an unknown device id instead of throwing.
        /// </summary>
        public ITcSmTreeItem GetClientServerTreeItem(uint deviceId)
        {
            if (csItems.ContainsKey(deviceId))
                return csItems[deviceId];
            return null;
        }

        /// <summary>
        /// Unlike GetObjectTreeItem, an unknown device id throws KeyNotFoundException here.
        /// </summary>
        public string GetObjectName(uint deviceId, BACnetObjectIdentifier objId)
        {
            return clients[deviceId].GetObjectInfoByObjectId(objId).objName;
        }

        /// <summary>
        /// Returns null only when the device id is unknown. An unknown object yields the ipItem of
        /// the empty BACnetObjectInfo that the lookup returns.
        /// </summary>
        public ITcSmTreeItem GetObjectTreeItem(uint deviceId, BACnetObjectIdentifier objId)
        {
            if (clients.ContainsKey(deviceId))
                return clients[deviceId].GetObjectInfoByObjectId(objId).ipItem;
            return null;
        }

        public ITcSmTreeItem GetObjectTreeItemByName(uint deviceId, string objName)
        {
            if (clients.ContainsKey(deviceId))
                return clients[deviceId].GetObjectInfoByName(objName).ipItem;

            return null;
        }

        /// <summary>
        /// Registers a device with an empty object list, to be filled through AddClientObject. If
        /// the id is already present, it returns false and changes nothing.
        /// </summary>
        public bool AddClient(uint deviceId, ITcSmTreeItem clientItem)
        {
            if (!clients.ContainsKey(deviceId))
            {
                clients.Add(deviceId, new TreeItemHelper());
                csItems.Add(deviceId, clientItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// AddClient must already have run for deviceId, otherwise the indexer throws
        /// KeyNotFoundException. The object is appended, and AddedObjInfo subscribers are notified.
        /// </summary>
        public BACnetObjectInfo AddClientObject(uint deviceId, ITcSmTreeItem objItem)
        {
            return clients[deviceId].AddObject(objItem);
        }


        /// <summary>
        /// Returns an empty BACnetObjectInfo both for an unknown device and, through the lookup,
        /// for an unknown object, so a caller cannot tell the two cases apart.
        /// </summary>
        public BACnetObjectInfo GetObjectInfo(uint deviceId, BACnetObjectIdentifier objId)
        {
            if (clients.ContainsKey(deviceId))
                return clients[deviceId].GetObjectInfoByObjectId(objId);
            return new BACnetObjectInfo();
        }

        public BACnetObjectInfo GetObjectInfo(uint deviceId, string objName)
        {
            if (clients.ContainsKey(deviceId))
                return clients[deviceId].GetObjectInfoByName(objName);
            return new BACnetObjectInfo();
        }

        /// <summary>
        /// Object list per device id, written by Init and AddClient and kept in step with csItems.
        /// </summary>
        public Dictionary<uint, TreeItemHelper> clients = new Dictionary<uint, TreeItemHelper>();
        /// <summary>
        /// Client or server tree item per device id.
        /// </summary>
        public Dictionary<uint, ITcSmTreeItem> csItems = new Dictionary<uint, ITcSmTreeItem>();
    }


    /// <summary>
    /// TreeItemHelper contains methods to read available BACnet object types and to move BACnet objects within a BACnet tree.
    /// To read BACnet object type only "GetBACnetObjectInfo" is relevant
    /// </summary>
    public class TreeItemHelper
    {       
        /// <summary>
        /// Subscribers of AddedObjInfo. FireNewObjInfo calls them for objects added through
        /// AddObject or InitObjTree, but not for objects added through InitObjList.
        /// </summary>
        private NewObjInfo cl;

        public event NewObjInfo AddedObjInfo
        {
            add { cl += value; }
            remove { cl -= value; }
        }

        /// <summary>
        /// Identifiers come out in m_objList order, duplicates included if the list was loaded more
        /// than once.
        /// </summary>
        public BACnetObjectIdentifier[] GetObjectList()
        {
            List<BACnetObjectIdentifier> objIds = new List<BACnetObjectIdentifier>();
            foreach (BACnetObjectInfo obj in m_objList)
                objIds.Add(obj.objId);
            return objIds.ToArray();
        }


        /// <summary>
        /// Raw object identifiers already taken, consulted by GenerateNewID. Only InitObjList,
        /// AddObject and GenerateNewID itself add to it; InitObjTree does not.
        /// </summary>
        private List<uint> m_usedIds = new List<uint>();
        /// <summary>
        /// Flat list of every loaded object. The loaders append without clearing it, and the
        /// lookups return the first match.
        /// </summary>
        public List<BACnetObjectInfo> m_objList = new List<BACnetObjectInfo>();

        /// <summary>
        /// Loads the objects of every client and server below a device into one shared list.
        /// </summary>
        public void InitObjListFromDevice(ITcSmTreeItem ipDevice)
        {
            for (int i = 0; i < ipDevice.ChildCount; i++)
                this.InitObjList(ipDevice.get_Child(i + 1));
        }

        /// <summary>
        /// Inits an array of all BACnetObjects
        /// </summary>
        /// <param name="ipClientServer"></param>
        public void InitObjList(ITcSmTreeItem ipClientServer)
        {
            for (int i = 0; i < ipClientServer.ChildCount; i++)
                this.InitObjListEntry(ipClientServer.get_Child(i + 1));
        }

        /// <summary>
        /// Adds the object and then recurses into its children, so the list comes out in
        /// depth-first pre-order, with a view before its contents.
        /// </summary>
        private void InitObjListEntry(ITcSmTreeItem ipObj)
        {
            BACnetObjectInfo objInfo = GetBACnetObjectInfo(ipObj);
            m_objList.Add(objInfo);

            m_usedIds.Add(objInfo.objId.objId);

            for (int i = 0; i < ipObj.ChildCount; i++)
                InitObjListEntry(ipObj.get_Child(i + 1));
        }

        /// <summary>
        /// Root of the tree that InitObjTree builds; its obj stays an empty BACnetObjectInfo.
        /// </summary>
        public TreeLeaf m_treeRoot = new TreeLeaf();

        public void InitObjTree(ITcSmTreeItem ipClientServer)
        {
            this.InitObjLeaf(ipClientServer, m_treeRoot);
        }

        private void FireNewObjInfo(BACnetObjectInfo objInfo)
        {
            if (cl != null)
                cl(objInfo);
        }

        public BACnetObjectInfo AddObject(ITcSmTreeItem ipObj)
        {
            BACnetObjectInfo objInfo = GetBACnetObjectInfo(ipObj);
            m_objList.Add(objInfo);
            // An object whose instance is 4194303 (2^22 − 1) is listed, but its identifier is not
            // reserved in m_usedIds, so GenerateNewID does not skip it.
            if (objInfo.objId.GetInstanceId() != 4194303u)
                m_usedIds.Add(objInfo.objId.objId);
            FireNewObjInfo(objInfo);

            return objInfo;
        }

        /// <summary>
        /// Every direct child goes into the leaf's objs and into the flat list. Only StructuredView
        /// children get a sub-leaf and are descended into, so the children of other objects are
        /// never read here.
        /// </summary>
        private void InitObjLeaf(ITcSmTreeItem ipObj, TreeLeaf curLeaf)
        {
            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                BACnetObjectInfo objInfo = GetBACnetObjectInfo(ipObj.get_Child(i + 1));
                curLeaf.objs.Add(objInfo);
                m_objList.Add(objInfo);
                FireNewObjInfo(objInfo);


                if (objInfo.objId.GetObjType() == BACnetObjectType.StructuredView)
                {
                    TreeLeaf nextLeaf = new TreeLeaf();
                    nextLeaf.obj = objInfo;
                    curLeaf.leaves.Add(nextLeaf);

                    InitObjLeaf(ipObj.get_Child(i + 1), nextLeaf);
                }
            }
        }

        /// <summary>
        /// One StructuredView level: obj is the view itself, objs holds its direct children of any
        /// type, and leaves holds the sub-views among them.
        /// </summary>
        public class TreeLeaf
        {
            /// <summary>
            /// Matches on the raw identifier, which covers both object type and instance.
            /// </summary>
            public TreeLeaf GetSubLeaf(BACnetObjectIdentifier objId)
            {
                foreach (TreeLeaf curLeaf in leaves)
                {
                    if (curLeaf.obj.objId.objId == objId.objId)
                        return curLeaf;
                }
                return null;
            }

            public TreeLeaf GetSubLeafByName(string name)
            {
                foreach (TreeLeaf curLeaf in leaves)
                {
                    if (curLeaf.obj.objName == name)
                        return curLeaf;
                }
                return null;
            }

            public bool IsSubObj(BACnetObjectIdentifier objId)
            {
                foreach (BACnetObjectInfo curObj in objs)
                {
                    if (curObj.objId.objId == objId.objId)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Throws a plain Exception when nothing matches, so test with IsSubObj first.
            /// </summary>
            public BACnetObjectInfo GetSubObj(BACnetObjectIdentifier objId)
            {
                foreach (BACnetObjectInfo curObj in objs)
                {
                    if (curObj.objId.objId == objId.objId)
                        return curObj;
                }

                throw new Exception("No sub object");
            }

            public List<TreeLeaf> leaves = new List<TreeLeaf>();
            public List<BACnetObjectInfo> objs = new List<BACnetObjectInfo>();
            public BACnetObjectInfo obj = new BACnetObjectInfo();
        }

        private static string GetObjNameByTreeItemName(ITcSmTreeItem ipObj, BACnetObjectIdentifier objId, bool bIsRemoteObj)
        {
            string strEnding = "";
            if (bIsRemoteObj)
                strEnding = TreeItemNaming.GetRemoteObjSuffix(objId.GetObjType());
            else
                strEnding = " (BACnet " + objId.GetObjType().ToString() + ")";

            if (ipObj.Name.EndsWith(strEnding))
                return ipObj.Name.Replace(strEnding, "");
            else
                return ipObj.Name;
        }

        /// <summary>
        /// The item's XML must contain /TreeItem/ItemId; otherwise SelectSingleNode returns null
        /// and InnerText throws NullReferenceException. An empty ObjectName property falls back to
        /// the tree item's name, passed through XmlHelper.TrimObjectName.
        /// </summary>
        public static BACnetObjectInfo GetBACnetObjectInfo(ITcSmTreeItem ipObj)
        {
            BACnetObjectInfo objInfo = new BACnetObjectInfo();
            objInfo.ipItem = ipObj;

            XmlDocument doc = BACnetExtension.GetXml(ipObj);

            objInfo.objName = BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName);
            objInfo.objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier);
            objInfo.treeItemId = doc.SelectSingleNode("/TreeItem/ItemId").InnerText;

            if (objInfo.objName == "")
                objInfo.objName = XmlHelper.TrimObjectName(ipObj.Name);

            objInfo.doc = doc;
            objInfo.bIsRemoteObj = XmlHelper.ReadParameterValueBoolean(doc, "IsRemoteObj");

            return objInfo;
        }

        /// <summary>
        /// Works like the tree item overload, but leaves ipItem unset and takes the fallback name
        /// from /TreeItem/Name in the XML.
        /// </summary>
        public static BACnetObjectInfo GetBACnetObjectInfo(XmlDocument doc)
        {
            BACnetObjectInfo objInfo = new BACnetObjectInfo();

            objInfo.objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier);
            objInfo.treeItemId = doc.SelectSingleNode("/TreeItem/ItemId").InnerText;

            objInfo.doc = doc;
            objInfo.bIsRemoteObj = XmlHelper.ReadParameterValueBoolean(doc, "IsRemoteObj");


            objInfo.objName = BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName);
            if (objInfo.objName == "")
                objInfo.objName = XmlHelper.TrimObjectName(doc.SelectSingleNode("/TreeItem/Name").InnerText);

            return objInfo;
        }

        /// <summary>
        /// Puts the object type above the low 22 bits, counts up from instance 0 to the first free
        /// identifier, and reserves it. Example: type 5 starts at 5 &lt;&lt; 22 = 20971520; if
        /// 20971520 and 20971521 are already in m_usedIds, 20971522 is returned and added.
        /// </summary>
        private uint GenerateNewID(ushort objType)
        {
            uint objId = (uint)objType << 22;
            while (m_usedIds.Contains(objId))
                objId++;
            m_usedIds.Add(objId);

            return objId;
        }

        /// <summary>
        /// Creates the child and round-trips its XML: reads it, writes a newly allocated
        /// StructuredView identifier and the given object name, then hands the parameters back
        /// through XmlHelper.ConsumeParameters.
        /// </summary>
        private ITcSmTreeItem CreateViewObject(ITcSmTreeItem parent, string name, string pathName)
        {
            ITcSmTreeItem newItem = parent.CreateChild(name, 48, "", XmlHelper.GetRevCLSID(parent, 50725405u));
            newItem.Name = name;

            string strDoc = newItem.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strDoc);

            BACnetObjectIdentifier retVal = new BACnetObjectIdentifier(GenerateNewID((ushort)BACnetObjectType.StructuredView));
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", retVal.objId);
            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", pathName);

            XmlHelper.ConsumeParameters(newItem, doc);



            return newItem;
        }

        // Path names of the existing children that GetStructuredTreeItemParent reused as parents.
        private List<string> m_reusedItems = new List<string>();

        /// <summary>
        /// Handles one dotted name segment per call and returns the item the object itself belongs
        /// under. The last segment is the object's own name, so a one-element array ends the walk.
        /// Example: for "A.B.X" under root R with no child named A, it creates view A named ".A",
        /// then view B under it named ".A.B", and returns B. The leading dot comes from the empty
        /// starting pathName.
        /// </summary>
        public ITcSmTreeItem GetStructuredTreeItemParent(ITcSmTreeItem parent, string[] sArr, string pathName)
        {
            if (sArr.Length == 1)
                return parent;

             
            // An existing child with the segment's name is reused whatever its type, and is kept
            // when the reorganisation removes the old views. A view is created only when no child
            // of that name exists.
            for (int i = 0; i < parent.ChildCount; i++)
            {
                if (parent.get_Child(i + 1).Name == sArr[0])
                {
                    // Recorded paths build up across calls; the list is never cleared.
                    m_reusedItems.Add(parent.get_Child(i + 1).PathName);
                    return GetStructuredTreeItemParent(parent.get_Child(i + 1), ArrayHelper.CropArray<string>(sArr, 1), pathName + "." + sArr[0]);
                }
            }
            ITcSmTreeItem view = this.CreateViewObject(parent, sArr[0], pathName + "." + sArr[0]);
            return GetStructuredTreeItemParent(view, ArrayHelper.CropArray<string>(sArr, 1), pathName + "." + sArr[0]);

        }

        /// <summary>
        /// Reads the item's numeric id from freshly produced XML. UInt32.Parse throws if ItemId is
        /// not a plain unsigned number.
        /// </summary>
        private uint GetItemOTCID(ITcSmTreeItem ipItem)
        {
            string xml = ipItem.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return UInt32.Parse(doc.SelectSingleNode("/TreeItem/ItemId").InnerXml);
        }

        /// <summary>
        /// Moves the item in place by giving it a single ChangeParent element that holds the new
        /// parent's id.
        /// </summary>
        private void ExchangeParent(BACnetObjectInfo objInfo, ITcSmTreeItem ipItem, uint parentOtcid)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode cpNode = doc.CreateElement("ChangeParent");
            cpNode.InnerXml = parentOtcid.ToString();
            doc.AppendChild(cpNode);
            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Moves by recreating the item. The old XML is captured, the item is deleted, and a new
        /// child is created with a class id derived from the object type. The new item's PathName
        /// and ItemId are then written into the old XML, so ConsumeXml applies the old
        /// configuration to the new item.
        /// </summary>
        public static void MoveObject(ITcSmTreeItem ipItem, ITcSmTreeItem newParent)
        {
            string xml = ipItem.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // The XML was read above, before this delete, because the item is gone afterwards.
            ipItem.Parent.DeleteChild(ipItem.Name);

            uint clsId = 50725376u + XmlHelper.ReadObjectType(doc);

            ITcSmTreeItem newItem = newParent.CreateChild("", 48, "", clsId);
            string xml2 = newItem.ProduceXml(false);
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(xml2);

            // These two fields are overwritten so that the consumed XML refers to the new item,
            // not the deleted one.
            doc.SelectSingleNode("/TreeItem/PathName").InnerXml = doc2.SelectSingleNode("/TreeItem/PathName").InnerXml;
            doc.SelectSingleNode("/TreeItem/ItemId").InnerXml = doc2.SelectSingleNode("/TreeItem/ItemId").InnerXml;

            newItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Exchanges an objects parent with a new giving a new name and tree item type
        /// </summary>
        /// <param name="ipItem"></param>
        /// <param name="newParent"></param>
        /// <param name="newName"></param>
        /// <param name="clsId">Use Revision CLSIDs! (e.g. XmlHelper.GetRevCLSID(ipItem, 50725377) to retrieve the correct ClsId)</param>
        /// <returns></returns>
        public static ITcSmTreeItem MoveObject(ITcSmTreeItem ipItem, ITcSmTreeItem newParent, string newName, object clsId)
        {
            // Same recreate-and-copy approach, with the caller choosing the name and class id.
            // Callers should go on with the returned item, because the one passed in has been
            // deleted from its parent.
            XmlDocument doc = BACnetExtension.GetXml(ipItem);

            ipItem.Parent.DeleteChild(ipItem.Name);
            
            ITcSmTreeItem newItem = newParent.CreateChild(newName, 48, "", clsId);
            string xml2 = newItem.ProduceXml(false);
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(xml2);

            doc.SelectSingleNode("/TreeItem/PathName").InnerXml = doc2.SelectSingleNode("/TreeItem/PathName").InnerXml;
            doc.SelectSingleNode("/TreeItem/ItemId").InnerXml = doc2.SelectSingleNode("/TreeItem/ItemId").InnerXml;

            newItem.ConsumeXml(doc.OuterXml);

            return newItem;
        }

        /// <summary>
        /// Does nothing when the item already sits under a parent with the same path, so a reused
        /// view causes no ChangeParent. Otherwise it resolves the parent's id and sends
        /// ChangeParent.
        /// </summary>
        private void ExchangeParent(BACnetObjectInfo objInfo, ITcSmTreeItem ipItem, ITcSmTreeItem newParent)
        {
            if (ipItem.Parent.PathName == newParent.PathName)
                return;

            XmlDocument doc = new XmlDocument();
            XmlNode cpNode = doc.CreateElement("ChangeParent");
            cpNode.InnerXml = GetItemOTCID(newParent).ToString();
            doc.AppendChild(cpNode);
            ipItem.ConsumeXml(doc.OuterXml);
        }

        /// <summary>
        /// Appends root's objects to m_objList before searching, so repeated calls grow the list.
        /// The first item with a matching raw identifier wins; null is returned if none matches.
        /// </summary>
        public ITcSmTreeItem GetTreeItemByBACnetObjectId(ITcSmTreeItem root, BACnetObjectIdentifier objId)
        {
            this.InitObjList(root);
            foreach (BACnetObjectInfo curObj in m_objList)
            {
                if (objId.objId == curObj.objId.objId)
                    return curObj.ipItem;
            }
            return null;
        }

        /// <summary>
        /// Linear search for the first match; returns an empty BACnetObjectInfo when nothing
        /// matches, as do the two lookups below.
        /// </summary>
        public BACnetObjectInfo GetObjectInfoByTreeItemId(string treeItemId)
        {
            foreach (BACnetObjectInfo curObj in m_objList)
            {
                if (treeItemId == curObj.treeItemId)
                    return curObj;
            }
            return new BACnetObjectInfo();
        }

        /// <summary>
        /// Names are compared exactly, dotted names included.
        /// </summary>
        public BACnetObjectInfo GetObjectInfoByName(string objName)
        {
            foreach (BACnetObjectInfo curObj in m_objList)
            {
                if (objName == curObj.objName)
                    return curObj;
            }
            return new BACnetObjectInfo();
        }


        public BACnetObjectInfo GetObjectInfoByObjectId(BACnetObjectIdentifier objId)
        {
            foreach (BACnetObjectInfo curObj in m_objList)
            {
                if (objId.objId == curObj.objId.objId)
                    return curObj;
            }
            return new BACnetObjectInfo();
        }

        /// <summary>
        /// Loads the objects below ipItem and moves every object except StructuredView and Device
        /// objects according to viewMode. Only then are the old views deleted, so that the objects
        /// have left the old views before those views are removed.
        /// </summary>
        public void ReorganizeBACnetTree(ITcSmTreeItem ipItem, TreeViewMode viewMode)
        {
            this.InitObjList(ipItem);

            if (viewMode == TreeViewMode.TREEVIEWMODE_STRUCTURED)
            {
                foreach (BACnetObjectInfo objInfo in m_objList)
                {
                    // In structured mode the dotted name gives the view path, so "A.B.X" ends up
                    // under view B inside view A.
                    string[] objName = objInfo.objName.Split('.');
                    // Views and the Device object are not moved; old views are handled by the
                    // cleanup at the end.
                    if (objInfo.objId.GetObjType() == BACnetObjectType.StructuredView)
                        continue;

                    if (objInfo.objId.GetObjType() == BACnetObjectType.Device)
                        continue;

                    ITcSmTreeItem newParent = this.GetStructuredTreeItemParent(ipItem, objName, "");
                    this.ExchangeParent(objInfo, objInfo.ipItem, newParent);
                }
            }

            if (viewMode == TreeViewMode.TREEVIEWMODE_OBJECTTYPE)
            {
                // One new view per object type, created on first use directly under ipItem and
                // named after the type. Its id is cached, so each later move needs no extra XML
                // round-trip.
                Dictionary<BACnetObjectType, ITcSmTreeItem> newParent = new Dictionary<BACnetObjectType, ITcSmTreeItem>();
                Dictionary<BACnetObjectType, uint> newParentId = new Dictionary<BACnetObjectType, uint>();

                foreach (BACnetObjectInfo objInfo in m_objList)
                {
                    if (objInfo.objId.GetObjType() == BACnetObjectType.StructuredView)
                        continue;
                    if (objInfo.objId.GetObjType() == BACnetObjectType.Device)
                        continue;

                    if (!newParent.ContainsKey(objInfo.objId.GetObjType()))
                    {
                        // The view is given an empty object name here, because pathName is empty.
                        ITcSmTreeItem new_ = this.CreateViewObject(ipItem, objInfo.objId.GetObjType().ToString(), "");
                        newParent.Add(objInfo.objId.GetObjType(), new_);
                        newParentId.Add(objInfo.objId.GetObjType(), this.GetItemOTCID(new_));
                    }
                    this.ExchangeParent(objInfo, objInfo.ipItem, newParentId[objInfo.objId.GetObjType()]);
                }
            }

            if (viewMode ==  TreeViewMode.TREEVIEWMODE_PLAIN_NAMEUP)
            {
                // Every object is moved straight under ipItem in ascending name order, because
                // SortedDictionary enumerates its keys sorted. Two objects with the same name make
                // Add throw ArgumentException before anything is moved.
                uint mainId = this.GetItemOTCID(ipItem);

                SortedDictionary<string, BACnetObjectInfo> sortedObjects = new SortedDictionary<string, BACnetObjectInfo>();
                foreach (BACnetObjectInfo objInfo in m_objList)
                {
                    if (objInfo.objId.GetObjType() == BACnetObjectType.StructuredView)
                        continue;
                    if (objInfo.objId.GetObjType() == BACnetObjectType.Device)
                        continue;
                    sortedObjects.Add(objInfo.objName, objInfo);
                }

                foreach (BACnetObjectInfo objInfo in sortedObjects.Values)
                {
                    this.ExchangeParent(objInfo, objInfo.ipItem, mainId);
                }

            }

            // Runs after every view mode, including an unrecognised one. Each StructuredView
            // gathered by InitObjList is removed unless it was reused as a parent above, so only
            // the views created or reused in this pass are left.
            // Failed deletes are swallowed, for example when a view's parent was already deleted
            // and took the child with it.
            foreach (BACnetObjectInfo objInfo in m_objList)
            {
                // Views created in this pass were never added to m_objList, so they are not
                // candidates for deletion here.
                if (objInfo.objId.GetObjType() == BACnetObjectType.StructuredView && !m_reusedItems.Contains(objInfo.ipItem.PathName))
                {
                    try
                    {
                        objInfo.ipItem.Parent.DeleteChild(objInfo.ipItem.Name);
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
