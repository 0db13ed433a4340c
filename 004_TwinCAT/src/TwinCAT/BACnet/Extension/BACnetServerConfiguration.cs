/*
 * Static helpers that edit the tree-item XML of a BACnet server and its objects, and move values
 * between a running server and that offline configuration. Each change follows one pattern: get
 * the item's XML, read or change parameters through XmlHelper and BACnetObjectConfiguration, then
 * write the document back with ConsumeAll or ConsumeParameterValues; the tree is not changed until
 * that write-back. Online transfer starts at OnlineDataTransfer, which opens one connection and
 * passes it down a recursion over every object below the server. CreateObjId keeps a static cache
 * of used identifiers and names for one server path, so that state is shared by all callers in the
 * process. The server-level getters and setters accept only server XML and throw otherwise.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCatSysManagerLib;

using TwinCAT.Ads;

using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Ads;

namespace TwinCAT.BACnet.Extension
{
    public class BACnetServerConfiguration
    {
        /// <summary>
        /// One property of one object as compared between the running server and the offline
        /// configuration; GetTransferChangeData fills one entry per property it could read and
        /// format.
        /// </summary>
        public class TransferChangeEntry
        {
            /// <summary>
            /// Value read from the offline XML, or null when the property is not among the object's
            /// supported offline properties.
            /// </summary>
            public object offlineData;
            /// <summary>
            /// Value read from the running server and formatted for the property's description.
            /// </summary>
            public object onlineData;
            public PropEntryDesc eDesc;
        }

        /// <summary>
        /// Object identifiers already used below the server in usedServerPath, kept between calls
        /// to CreateObjId. Duplicates are kept, so the count can be compared with the number of
        /// tree items.
        /// </summary>
        private static List<int> usedIds = new List<int>();
        /// <summary>
        /// Object names in use below the same server; each name is stored once, so this list can be
        /// shorter than usedIds.
        /// </summary>
        private static List<String> usedNames = new List<string>();
        /// <summary>
        /// Path name of the server the two caches were filled for; null until CreateObjId first
        /// runs, and ClearObjIdList leaves it unchanged.
        /// </summary>
        private static string usedServerPath = null;
        /// <summary>
        /// Counts all descendants, not just direct children, by adding each child's own descendant
        /// count. For example, a server with two objects that each have three children gives 2 + 3
        /// + 3 = 8. Children are addressed from 1, hence get_Child(i + 1).
        /// </summary>
        public static int GetChildCount(ITcSmTreeItem ipObj)
        {
            int iCount = ipObj.ChildCount;
            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                iCount += GetChildCount(ipObj.get_Child(i + 1));
            }

            return iCount;
        }
        


        /// <summary>
        /// Fills usedIds and usedNames from every item below ipObj, depth first: a child's
        /// descendants are added before the child itself. The test compares the parent, not the
        /// child, so theObj's own identifier and name are still added by its parent, but nothing
        /// below theObj is visited. One XmlDocument is reused, and each LoadXml replaces its
        /// previous contents.
        /// </summary>
        private static void InitObjIdList(ITcSmTreeItem ipObj, ITcSmTreeItem theObj)
        {
            XmlDocument curDoc = new XmlDocument();
            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                    if (ipObj != theObj) 
                    {
                        InitObjIdList(ipObj.get_Child(i + 1), theObj);
                        string xmlTree = ipObj.get_Child(i + 1).ProduceXml(false);
                        curDoc.LoadXml(xmlTree);
                        int idValue = XmlHelper.ReadParameterValueInt32(curDoc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                        string objName = XmlHelper.ReadParameterValueString(curDoc, "TcIoBACnetPropCfg_PropObjectName");
                        // Identifiers are added even when repeated, so usedIds.Count matches the
                        // number of visited items.
                        usedIds.Add(idValue);
                        if (!usedNames.Contains(objName)) 
                        {
                            usedNames.Add(objName);
                        }
                    }
            }
        }

        /// <summary>
        /// Empties both caches but leaves usedServerPath unchanged; CreateObjId sets the path right
        /// after clearing.
        /// </summary>
        private static void ClearObjIdList()
        {
            usedNames.Clear();
            usedIds.Clear();
        }

		
		
        #region "Public Interface"

        /// <summary>
        /// Walks only the direct children of ipItem. For each structured view it refreshes the
        /// subordinate data and collects its identifier. It raises the three ref maxima to the
        /// largest BufferSize of trend logs, trend-log-multiples and event logs, so the caller's
        /// incoming values act as a floor: for example, an input of 100 with trend logs of 50 and
        /// 200 leaves nMaxLogBufferSize at 200. The collected identifiers are then written into the
        /// device object.
        /// </summary>
        public static void UpdateStructuredViewInfos(ITcSmTreeItem ipItem, ref uint nMaxLogBufferSize, ref uint nMaxLogBufferTLMSize, ref uint nMaxLogBufferELOGSize)
        {
            XmlDocument curDoc = new XmlDocument();
            List<BACnetObjectIdentifier> subordList = new List<BACnetObjectIdentifier>();
            ITcSmTreeItem ourDevice = null;
            // Children are addressed from 1; curDoc is replaced with each child's XML.
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                ITcSmTreeItem child = ipItem.get_Child(i+1);
                curDoc = BACnetExtension.GetXml(child);
                BACnetObjectIdentifier objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(curDoc, BACnetPropertyIdentifier.ObjectIdentifier);
                
                if (objId.GetObjType() == BACnetObjectType.StructuredView) 
                {
                    BACnetObjectConfiguration.UpdateSubordinateInfos(child, curDoc, ref nMaxLogBufferSize, ref nMaxLogBufferTLMSize, ref nMaxLogBufferELOGSize);
                    subordList.Add(objId);
                }

                if (objId.GetObjType() == BACnetObjectType.Device) 
                {
                    // When several children are devices, the last one found receives the list.
                    ourDevice = ipItem.get_Child(i+1);
                }

                if (XmlHelper.ReadObjectType(curDoc) == (ushort)BACnetObjectType.TrendLog)
                {
                    uint logbufferSize = BACnetObjectConfiguration.ReadProperty<uint>(curDoc, BACnetPropertyIdentifier.BufferSize);
                    nMaxLogBufferSize = Math.Max(logbufferSize, nMaxLogBufferSize);                    
                }
                if (XmlHelper.ReadObjectType(curDoc) == (ushort)BACnetObjectType.TrendlogMultiple)
                {
                    uint logbufferSize = BACnetObjectConfiguration.ReadProperty<uint>(curDoc, BACnetPropertyIdentifier.BufferSize);
                    nMaxLogBufferTLMSize = Math.Max(logbufferSize, nMaxLogBufferTLMSize);
                }
                if (XmlHelper.ReadObjectType(curDoc) == (ushort)BACnetObjectType.EventLog)
                {
                    uint logbufferSize = BACnetObjectConfiguration.ReadProperty<uint>(curDoc, BACnetPropertyIdentifier.BufferSize);
                    nMaxLogBufferELOGSize = Math.Max(logbufferSize, nMaxLogBufferELOGSize);
                }
            }
            // With no device among the children, the collected structured-view list is not written
            // anywhere.
            if (ourDevice != null)
            {
                string xmlTree = ourDevice.ProduceXml(true);
                curDoc.LoadXml(xmlTree);
                //we have to write the subordinate list
                byte[] uintData = Deserializer<BACnetObjectIdentifier>.RawSerializeArray(subordList.ToArray());
                XmlHelper.WriteParameterHexData(curDoc,"TcIoBACnetPropCfg_PropStructuredObjectList", uintData);
                XmlHelper.ConsumeAll(ourDevice, curDoc);

            }
        }

        /// <summary>
        /// Walks up from item to the client/server tree item. When PathName is set it uses the
        /// number of '^'-separated segments: "A^B^C^D^E" has five segments, so the loop climbs two
        /// parents and ends at the item whose path is "A^B^C". With three or fewer segments, item
        /// itself is returned. Without a PathName it climbs until the grandparent's PathName is
        /// "TIID".
        /// </summary>
        private static ITcSmTreeItem GetClientServerTreeItem(ITcSmTreeItem item)
        {
            if (item.PathName != "")
            {
                string[] tmpNames = item.PathName.Split('^');
                for (int i = 0; i < (tmpNames.Length - 3); i++)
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
        /// Returns a new BACnet object identifier for objType that is unused below ipObj's server,
        /// and records it in the cache. The type sits in the upper bits (objType &lt;&lt; 22) and
        /// the instance in the low 22 bits, as in the BACnet object identifier encoding.
        /// </summary>
        private static int CreateObjId(ITcSmTreeItem ipObj, ushort objType)
        {
            ITcSmTreeItem cSrv = GetClientServerTreeItem(ipObj);
            XmlDocument curDoc = new XmlDocument();

            // The cache is rebuilt whenever its size no longer equals the number of items below
            // the server, for example after objects were added or deleted outside this class.
            // Duplicate names are stored only once, so only the identifier count is comparable
            // with the tree. It is also rebuilt when the server differs from the one it was filled for.
            if (usedIds.Count != GetChildCount(cSrv) || usedServerPath != cSrv.PathName)
            {
                ClearObjIdList();
                usedServerPath = cSrv.PathName;
            }

            // Only an empty cache is refilled; otherwise the cached lists from earlier calls are
            // used as they are.
            if (usedIds.Count == 0)
            {
                // ipObj is passed as the item whose descendants are skipped while the cache is
                // filled.
                InitObjIdList(cSrv, ipObj);
            }

            // The search starts at instance 0 of the type. For objType 2 it starts at 2 << 22 =
            // 8388608, and the name checked is the short type name followed by "_0".
            int retValue = objType << 22;
            // An instance is skipped when either its identifier or its default name "<short type
            // name>_<instance>" is already in use. The short name is taken by position in the
            // enum's name list, indexed by objType. Incrementing can carry into the type bits once
            // all 22 instance bits are used.
            while (usedIds.Contains(retValue) || usedNames.Contains(Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue(objType).ToString() + "_" + (retValue &  0x3fffff).ToString()))
            {
                retValue += 1;
            }

            // Both the identifier and its default name are recorded, so a later call in the same
            // session will not return them again.
            usedIds.Add(retValue);
            usedNames.Add(Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue(objType).ToString() + "_" + (retValue & 0x3fffff).ToString());
            return retValue;
        }

        
        /// <summary>
        /// Creates a bare BACnet object of objType under ipParent. The class id is derived from
        /// objType through XmlHelper.GetRevCLSID, and no name or identifier is written.
        /// </summary>
        public static ITcSmTreeItem CreateObject(ITcSmTreeItem ipParent, BACnetObjectType objType)
        {
            uint revCLSID = XmlHelper.GetRevCLSID(ipParent, 50725376u + (uint)objType);
            ITcSmTreeItem newObj = ipParent.CreateChild("", 48, "", revCLSID);
            return newObj;
        }

        /// <summary>
        /// Creates an object like the overload above, then sets its BACnet object name and tree
        /// item name from objName.
        /// </summary>
        public static ITcSmTreeItem CreateObject(ITcSmTreeItem ipParent, BACnetObjectType objType, string objName)
        {
            uint revCLSID = XmlHelper.GetRevCLSID(ipParent, 50725376u + (uint)objType);
            ITcSmTreeItem newObj = ipParent.CreateChild("", 48, "", revCLSID);

            string xmlTextDoc = newObj.ProduceXml(false);
            XmlDocument curDoc = new XmlDocument();
            curDoc.LoadXml(xmlTextDoc);            
            string moduleName = "(" + curDoc.SelectSingleNode("//Module/Name").InnerText + ")";


            string objString = objName;
            XmlHelper.WriteParameterStringValue(curDoc, "TcIoBACnetPropCfg_PropObjectName", objString);
            // The name must be written back before the tree item is renamed; only parameter values
            // are written here, not the whole document.
            XmlHelper.ConsumeParameterValues(newObj, curDoc);
            // The tree item name is built from objName and an identifier of objType with a fixed
            // instance number, not the object's own identifier.
            newObj.Name = TreeItemNaming.GetTreeItemName(objString, new BACnetObjectIdentifier(objType, 234234234));

            // Once the device below the server's parent holds more than 1000 objects, each
            // creation asks the server item to check and raise its object limit. Setting
            // ExtensionCtrl.skipMaxObjCheck turns this off; CheckMaxObjCount runs the same check
            // on request.
            if (!ExtensionCtrl.skipMaxObjCheck)
            {
                if (ExtHelper.GetDeviceObjectCount(GetClientServerTreeItem(ipParent).Parent) > 1000)
                {
                    XmlHelper.CheckAndIncrementMaxObjects(GetClientServerTreeItem(ipParent));
                }
            }

            return newObj;
        }

        /// <summary>
        /// Creates an object whose BACnet identifier is built from objType and instanceId. Its
        /// object name is derived from them, and for a notification class the class number is set
        /// as well.
        /// </summary>
        public static ITcSmTreeItem CreateObject(ITcSmTreeItem ipParent, BACnetObjectType objType, uint instanceId)
        {
            uint revCLSID = XmlHelper.GetRevCLSID(ipParent, 50725376u + (uint)objType);
            ITcSmTreeItem newObj = ipParent.CreateChild("", 48, "", revCLSID);

            string xmlTextDoc = newObj.ProduceXml(false);
            XmlDocument curDoc = new XmlDocument();
            curDoc.LoadXml(xmlTextDoc);
            BACnetObjectIdentifier id = new BACnetObjectIdentifier (objType, instanceId);
            XmlHelper.WriteParameterValue(curDoc, "TcIoBACnetPropCfg_PropObjectIdentifier", id.objId);

            string moduleName = "(" + curDoc.SelectSingleNode("//Module/Name").InnerText + ")";

            


            // Default name is the short type name, taken by position objType in the enum's name
            // list, then "_" and the instance. For example, instance 5 gives "<short name>_5", the
            // same pattern CreateObjId checks against.
            string objString = Enum.GetNames(typeof(BACnetObjectTypeShort)).GetValue((int)objType).ToString() + "_" + id.GetInstanceId().ToString();
            XmlHelper.WriteParameterStringValue(curDoc, "TcIoBACnetPropCfg_PropObjectName", objString);

            // A notification class gets a NotificationClass value equal to its instance number.
            if (objType == BACnetObjectType.NotificationClass)
            {
                XmlHelper.WriteParameterValue(curDoc, "TcIoBACnetPropCfg_PropNotificationClass", id.GetInstanceId());
            }
          

            // All three values are written back in one call before the tree item is renamed.
            XmlHelper.ConsumeParameterValues(newObj, curDoc);
            newObj.Name = TreeItemNaming.GetTreeItemName(objString, id);

            if (!ExtensionCtrl.skipMaxObjCheck)
            {
                if (ExtHelper.GetDeviceObjectCount(GetClientServerTreeItem(ipParent).Parent) > 1000)
                {
                    XmlHelper.CheckAndIncrementMaxObjects(GetClientServerTreeItem(ipParent));
                }
            }

            return newObj;
        }

        /// <summary>
        /// Same object-limit check as in the CreateObject overloads, without the skipMaxObjCheck
        /// switch.
        /// </summary>
        public static void CheckMaxObjCount(ITcSmTreeItem ipServer)
        {
            if (ExtHelper.GetDeviceObjectCount(GetClientServerTreeItem(ipServer).Parent) > 1000)
            {
                XmlHelper.CheckAndIncrementMaxObjects(GetClientServerTreeItem(ipServer));
            }
        }
        /// <summary>
        /// Reads the BACnetID of a server
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static uint GetBACnetId(XmlDocument doc)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            uint bacnetId = XmlHelper.ReadParameterValueUInt32(doc, "BACnetServerConfiguration.bacNetId");

            return bacnetId;
        }

        /// <summary>
        /// Writes the BACnetID of a server
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bacnetId"></param>
        public static void SetBACnetId(XmlDocument doc, uint bacnetId)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", bacnetId);
        }
        /// <summary>
        /// Reads the configured server port.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static ushort GetAdsPort(XmlDocument doc)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            // The stored Int32 is narrowed to ushort, so only its low 16 bits are kept: 65536
            // would read as 0.
            ushort adsPort = (ushort)XmlHelper.ReadParameterValueInt32(doc, "BACnetServerConfiguration.adsPort");

            return adsPort;
        }

        public static bool IsPersistentDataActive(XmlDocument doc)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            // The parameter is returned unchanged; both branches mirror pdMode.
            bool pdMode = XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetPersistSrvData");
            if (pdMode)
                return true;
            else
                return false;
        }

        public static void SetPersistentDataMode(XmlDocument doc, bool mode)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            // Written as an enum value using bool.ToString(), so the text is "True" or "False".
            XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetPersistSrvData", mode.ToString());
        }

        public static void SetPersistentDataUsvMode(XmlDocument doc, bool mode)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            // Stored the same way as the persistent-data mode, as the text of the bool.
            XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetUseUSV", mode.ToString());
        }

        public static bool IsPersistentDataUsvModeActive(XmlDocument doc)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            return XmlHelper.ReadParameterValueBoolean(doc, "TcIoBACnetUseUSV");
        }

        public static uint GetPersistentDataInterval(XmlDocument doc)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            // Read unchanged; SetPersistentDataInterval writes the same parameter.
            uint val = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPersistInterval");

            return val;
        }

        public static void SetPersistentDataInterval(XmlDocument doc, uint secInterval)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPersistInterval", secInterval);
        }

        /// <summary>
        /// The Password to configure the client access.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="password"></param>
        public static void SetPassword(XmlDocument doc, BACnetCharacterString password)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            // Stored as the character string's raw stream bytes in a hex parameter; GetPassword
            // rebuilds the string from those bytes.
            byte[] pwdString = password.GetStreamData();
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetPassword", pwdString);
        }
        /// <summary>
        /// The Password to configure the client access.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static BACnetCharacterString GetPassword(XmlDocument doc)
        {
            if (BACnetExtension.IsServer(doc) == false)
            {
                throw new Exception("doc contains no valid server treeitem-XML");
            }
            byte[] pwdString = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetPassword");
            BACnetCharacterString retPwd = new BACnetCharacterString();
            retPwd.SetStreamData(pwdString);

            return retPwd;
        }

        /// <summary>
        /// Compares each object in treeHelper.m_objList with the running server, so that list must
        /// already be filled (for example by InitObjList). For every object it reads all properties
        /// online and pairs each with its offline value. The result maps the object identifier to
        /// the list of entries. A property whose description lookup, formatting or offline read
        /// throws is left out of its object's list without notice.
        /// </summary>
        public static Dictionary<BACnetObjectIdentifier, List<BACnetServerConfiguration.TransferChangeEntry>> GetTransferChangeData(BACnetConnectionBase conn, TreeItemHelper treeHelper)
        {
            Dictionary<BACnetObjectIdentifier, List<BACnetServerConfiguration.TransferChangeEntry>> retDict = new Dictionary<BACnetObjectIdentifier, List<BACnetServerConfiguration.TransferChangeEntry>>();

            foreach (BACnetObjectInfo objInfo in treeHelper.m_objList)
            {
                // The supported offline properties are refreshed from the object's own XML before
                // the list used below is taken.
                ObjectDescriptions.UpdateSupportedOfflineProps(objInfo.doc, (ushort)objInfo.objId.GetObjType(), false);
                List<BACnetPropertyIdentifier> alMethodProps = ObjectDescriptions.SupportedOfflineProps(objInfo.objId.GetObjType(), false);
                // One read per object returns every property the server reports; these, and not
                // the offline list, decide which entries are created.
                ReadPropertyMultipleResult[] propResults = conn.ReadAllProperties(objInfo.objId);
                List<BACnetServerConfiguration.TransferChangeEntry> objProps = new List<BACnetServerConfiguration.TransferChangeEntry>();
                foreach (ReadPropertyMultipleResult propResult in propResults)
                {
                    try
                    {
                        TransferChangeEntry tmpProp = new TransferChangeEntry();
                        tmpProp.eDesc = PropertyDescriptions.GetPropDesc(propResult.propId);
                        tmpProp.onlineData = conn.FormatOnlinePropertyValue(tmpProp.eDesc, propResult.propData, (ushort)objInfo.objId.GetObjType());
                        if (alMethodProps.Contains(propResult.propId))
                        {
                            tmpProp.offlineData = BACnetObjectConfiguration.ReadProperty(objInfo.doc, propResult.propId);
                        }
                        else
                        {
                            tmpProp.offlineData = null;
                        }
                        objProps.Add(tmpProp);
                    }
                    catch (Exception)
                    { }                    
                }
                retDict.Add(objInfo.objId, objProps);
                
            }
            return retDict;
        }


        /// <summary>
        /// Copies online values into one object's offline XML, then recurses into its children, and
        /// returns the number of properties written by the whole subtree. With bAll, every property
        /// the server reports is considered, and missing parameters for some counters, timestamps,
        /// statistics and the trend log buffer are first added to the XML. Otherwise only the
        /// supported offline properties are read one by one, and bPvAsRelinq moves the present
        /// value into RelinquishDefault. bChangedDataOnly limits both paths to properties whose
        /// description is flagged as changed.
        /// </summary>
        public static uint OnlineDataObjectTransfer(BACnetConnectionBase conn, ITcSmTreeItem ipObj, bool bPvAsRelinq, bool bAll, bool bChangedDataOnly)
        {
            uint updatedProperties = 0;
            XmlDocument xmlDoc = BACnetExtension.GetXml(ipObj);
            ushort objType = XmlHelper.ReadObjectType(xmlDoc);
            BACnetObjectIdentifier objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(xmlDoc, BACnetPropertyIdentifier.ObjectIdentifier);
            ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
            
            List<BACnetPropertyIdentifier> alProps = ObjectDescriptions.SupportedOfflineProps((BACnetObjectType)objType, false);
            


            //write protection check
            PropertyDescriptions.ResetOnlineWriteProtectionCfg(objType);
            if (bChangedDataOnly)
            {
                PropertyDescriptions.ReadOnlineBulkWriteProtectionCfg(conn.m_adsClient, objId.objId);
            }
         
            if (bAll) //consider all offline existing properties as supported
            {
                // A trend log's buffer is transferred separately from the bulk read below, and its
                // XML is written back at once. If the object has no LogBuffer parameter yet, the
                // parameter is added and the supported list rebuilt before the value is written.
                if (objType == (ushort)BACnetObjectType.TrendLog)
                {
                    PropEntryDesc logBufferPropDesc = PropertyDescriptions.GetPropDesc((uint)BACnetPropertyIdentifier.LogBuffer);
                    if (!bChangedDataOnly || logBufferPropDesc.isChanged)
                    {
                        if (!alProps.Contains(BACnetPropertyIdentifier.LogBuffer))
                        {
                            XmlHelper.AddParameterHexBin(xmlDoc, logBufferPropDesc.xmlParaName, 50987264u + (uint)logBufferPropDesc.propType);                    
                            ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                        }
                        BACnetLogRecordList alData = conn.ReadProperty<BACnetLogRecordList>(objId, BACnetPropertyIdentifier.LogBuffer);
                        BACnetObjectConfiguration.WriteProperty<BACnetLogRecordList>(xmlDoc, BACnetPropertyIdentifier.LogBuffer, alData);
                        XmlHelper.ConsumeAll(ipObj, xmlDoc);
                        updatedProperties++;
                    }
                    
                }
                        
                // In this branch exceptions are not caught: a failing read or write ends the
                // transfer for this object and its children.
                ReadPropertyMultipleResult[] propResults = conn.ReadAllProperties(objId);                        
                foreach (ReadPropertyMultipleResult propResult in propResults)
                {
                    PropEntryDesc curDesc = PropertyDescriptions.GetPropDesc((uint)propResult.propId);
                    if (!bChangedDataOnly || curDesc.isChanged)
                    {
                        // A reported property that has no offline parameter yet is added only when
                        // it belongs to one of the groups below. Each group gets the XML parameter
                        // kind its value needs, and the supported list is rebuilt and extended so
                        // that the write further down includes it. Properties in no group are
                        // skipped.
                        if (!alProps.Contains(propResult.propId))
                        {
                            if ((curDesc.propType == BACnetPropertyIdentifier.DatabaseRevision) ||
                                (curDesc.propType == BACnetPropertyIdentifier.ElapsedActiveTime) ||
                                (curDesc.propType == BACnetPropertyIdentifier.TotalRecordCount) ||
                                (curDesc.propType == BACnetPropertyIdentifier.RecordCount) ||
                                (curDesc.propType == BACnetPropertyIdentifier.ValueBeforeChange) ||
                                (curDesc.propType == BACnetPropertyIdentifier.ChangeOfStateCount) ||
                                (curDesc.propType == BACnetPropertyIdentifier.CountBeforeChange) ||
                                (curDesc.propType == BACnetPropertyIdentifier.RecordCount) ||
                                (curDesc.propType == BACnetPropertyIdentifier.RecordsSinceNotification) ||
                                (curDesc.propType == BACnetPropertyIdentifier.TotalRecordCount) ||
                                (curDesc.propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Accumulator) ||
                                (curDesc.propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Command))
                            {
                                XmlHelper.AddParameterUlong(xmlDoc, curDesc.xmlParaName, 50987264u + (uint)curDesc.propType); 
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(curDesc.propType);
                            }
                            if (curDesc.propType == BACnetPropertyIdentifier.AckedTransitions)
                            {
                                XmlHelper.AddParameterWord(xmlDoc, curDesc.xmlParaName, 50987264u + (uint)curDesc.propType); 
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(curDesc.propType);
                            }
                            if ((curDesc.propType == BACnetPropertyIdentifier.PriorityArray) ||
                                (curDesc.propType == BACnetPropertyIdentifier.ChangeOfStateTime) ||
                                (curDesc.propType == BACnetPropertyIdentifier.TimeOfActiveTimeReset) ||
                                (curDesc.propType == BACnetPropertyIdentifier.TimeOfStateCountReset) ||
                                (curDesc.propType == BACnetPropertyIdentifier.EventTimeStamps) ||
                                (curDesc.propType == BACnetPropertyIdentifier.ValueChangeTime) ||
                                (curDesc.propType == BACnetPropertyIdentifier.MinimumValueTimestamp) ||
                                (curDesc.propType == BACnetPropertyIdentifier.MaximumValueTimestamp) ||
                                (curDesc.propType == BACnetPropertyIdentifier.CountChangeTime))
                            {
                                XmlHelper.AddParameterHexBin(xmlDoc, curDesc.xmlParaName, 50987264u + (uint)curDesc.propType); 
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(curDesc.propType);
                            }
                            if ((curDesc.propType == BACnetPropertyIdentifier.MinimumValue) ||
                                (curDesc.propType == BACnetPropertyIdentifier.AverageValue) ||
                                (curDesc.propType == BACnetPropertyIdentifier.VarianceValue) ||
                                (curDesc.propType == BACnetPropertyIdentifier.MaximumValue))
                            {
                                XmlHelper.AddParameterReal(xmlDoc, curDesc.xmlParaName, 50987264u + (uint)curDesc.propType);
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(curDesc.propType);
                            }
                            if (curDesc.propType == BACnetPropertyIdentifier.LastConfirmedServiceAccess)
                            {
                                XmlHelper.AddParameterString(xmlDoc, curDesc.xmlParaName, 50987264u + (uint)curDesc.propType);
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(curDesc.propType);
                            }
                            if (curDesc.propType == BACnetPropertyIdentifier.AllWritesSuccessful)
                            {
                                XmlHelper.AddParameterBool(xmlDoc, curDesc.xmlParaName, 50987264u + (uint)curDesc.propType); 
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(curDesc.propType);
                            }
                          
                        }
                        // Before the first online write, event message texts get a configuration
                        // copy: the parameter is added and the current offline texts are copied
                        // into it. The online texts then overwrite the original. This write and
                        // its count happen even when EventMessageTexts itself is not in the
                        // supported list.
                        if (curDesc.propType == BACnetPropertyIdentifier.EventMessageTexts)
                        {
                            if (!alProps.Contains(BACnetPropertyIdentifier.EventMessageTextsConfig))
                            {
                                XmlHelper.AddParameterHexBin(xmlDoc, "TcIoBACnetPropCfg_PropEventMessageTextsConfig", 50987616u); 
                                ObjectDescriptions.InitSupportedOfflineProps(xmlDoc, objType, false);
                                alProps.Add(BACnetPropertyIdentifier.EventMessageTextsConfig);
                                CharacterStringExtList offLineConfigList = BACnetObjectConfiguration.ReadProperty<CharacterStringExtList>(xmlDoc, BACnetPropertyIdentifier.EventMessageTexts);
                                BACnetObjectConfiguration.WriteProperty<CharacterStringExtList>(xmlDoc, BACnetPropertyIdentifier.EventMessageTextsConfig, offLineConfigList);
                            }
                            object onlineValue2 = conn.FormatOnlinePropertyValue(curDesc, propResult.propData, (ushort)objId.GetObjType());
                            BACnetObjectConfiguration.WriteProperty(xmlDoc, propResult.propId, onlineValue2);
                            updatedProperties++;
                        }
                        else
                        {
                            if (alProps.Contains(propResult.propId))
                            {
                                object onlineValue = conn.FormatOnlinePropertyValue(curDesc, propResult.propData, (ushort)objId.GetObjType());
                                BACnetObjectConfiguration.WriteProperty(xmlDoc, propResult.propId, onlineValue);
                                updatedProperties++;
                            }
                        }
                    }
                }
                // Written back once after all properties, in addition to any earlier write for the
                // log buffer.
                XmlHelper.ConsumeAll(ipObj, xmlDoc);
            }
            else //only supported properties
            {                
                // The supported list is refreshed from the XML before it is iterated; the list
                // itself was taken at the start of the method.
                ObjectDescriptions.UpdateSupportedOfflineProps(xmlDoc, objType, false);
                foreach (BACnetPropertyIdentifier propIdent in alProps)
                {
                    try
                    {
                        PropEntryDesc curDesc = PropertyDescriptions.GetPropDesc((uint)propIdent);
                        if (!bChangedDataOnly || curDesc.isChanged)
                        {
                            // Each property is read from the server individually; a failed read or
                            // write skips that property without counting it.
                            object onlineValue = conn.ReadProperty(objId, propIdent);

                            // With bPvAsRelinq the online present value is stored as the offline
                            // RelinquishDefault, and the online RelinquishDefault is not written,
                            // so it cannot overwrite that value. The count still rises for the
                            // skipped RelinquishDefault.
                            if ((propIdent == BACnetPropertyIdentifier.PresentValue) && (bPvAsRelinq))
                            {
                                BACnetObjectConfiguration.WriteProperty(xmlDoc, BACnetPropertyIdentifier.RelinquishDefault, onlineValue);
                            }
                            else if ((propIdent != BACnetPropertyIdentifier.RelinquishDefault) || (!bPvAsRelinq))
                            {
                                BACnetObjectConfiguration.WriteProperty(xmlDoc, propIdent, onlineValue);
                            }
                            updatedProperties++;
                        }
                    }
                    catch (Exception) 
                    { }
                }
                XmlHelper.ConsumeAll(ipObj, xmlDoc);
            }            

            // Children are handled after this object's XML has been written back. The counts add
            // up: 3 here plus children with 2 and 1 returns 6.
            for (int i = 0; i < ipObj.ChildCount; i++)
            {
                updatedProperties += OnlineDataObjectTransfer(conn, ipObj.get_Child(i + 1), bPvAsRelinq, bAll, bChangedDataOnly);
            }


            return updatedProperties;
        }


        /// <summary>
        /// Transfers online values for every object below ipServer over one connection and returns
        /// the total number of properties written. The parameters are passed unchanged to
        /// OnlineDataObjectTransfer.
        /// </summary>
        public static uint OnlineDataTransfer(
                ITcSysManager2 ipSysMan, 
                ITcSmTreeItem   ipServer, 
                bool bPvAsRelinq,
                bool bAll,
                bool bChangedDataOnly)
        {
            uint updatedProperties = 0;
            
            BACnetConnectionBase conn = new BACnetConnectionBase(ipServer, ipSysMan);
            for (int i = 0; i < ipServer.ChildCount; i++)
            {
                updatedProperties += OnlineDataObjectTransfer(conn, ipServer.get_Child(i + 1), bPvAsRelinq, bAll, bChangedDataOnly);
            }
            // The connection is disposed only after all children are done; the count is returned
            // afterwards.
            conn.Dispose();
            return updatedProperties;
        }


        /// <summary>
        /// Deletes the server's online data files on the target system, addressed by its AMS Net
        /// ID. Two file names carry the server's ItemId in hexadecimal, so ItemId 42 gives
        /// "BACnetOnline_2A" plus each extension. The last-restore-time file has no server id in
        /// its name. Each file is deleted only after it is found.
        /// </summary>
        public static void DeleteWbpFiles(ITcSysManager2 ipSysMan, ITcSmTreeItem ipServer)
        {
            AmsNetId id = new AmsNetId(ipSysMan.GetTargetNetId());
            XmlDocument xmlReadDoc = BACnetExtension.GetXml(ipServer);
            // ItemId is parsed as a decimal number; a missing node or non-numeric text makes this
            // throw before any file is touched.
            UInt32 serverID = UInt32.Parse(xmlReadDoc.SelectSingleNode("/TreeItem/ItemId").InnerText);

            if (AdsFileHelper.FileExits(id, "BACnetOnline_" + serverID.ToString("X") + ExtensionCtrl.wbpExtStr))
            {
                AdsFileHelper.DeleteFile(id, "BACnetOnline_" + serverID.ToString("X") + ExtensionCtrl.wbpExtStr);
            }
            if (AdsFileHelper.FileExits(id, "BACnetOnline_" + serverID.ToString("X") + ExtensionCtrl.wbpExtStrT))
            {
                AdsFileHelper.DeleteFile(id, "BACnetOnline_" + serverID.ToString("X") + ExtensionCtrl.wbpExtStrT);
            }
            if (AdsFileHelper.FileExits(id, "BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr))
            {
                AdsFileHelper.DeleteFile(id, "BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr);
            }
        }

        /// <summary>
        /// Returns true as soon as any of the three files that DeleteWbpFiles removes is found on
        /// the target, checked in the same order; false only when none exists.
        /// </summary>
        public static bool ExistsWbpFiles(ITcSysManager2 ipSysMan, ITcSmTreeItem ipServer)
        {
            AmsNetId id = new AmsNetId(ipSysMan.GetTargetNetId());
            XmlDocument xmlReadDoc = BACnetExtension.GetXml(ipServer);
            UInt32 serverID = UInt32.Parse(xmlReadDoc.SelectSingleNode("/TreeItem/ItemId").InnerText);

            if (AdsFileHelper.FileExits(id, "BACnetOnline_" + serverID.ToString("X") + ExtensionCtrl.wbpExtStr))
            {
                return true;
            }
            if (AdsFileHelper.FileExits(id, "BACnetOnline_" + serverID.ToString("X") + ExtensionCtrl.wbpExtStrT))
            {
                return true;
            }
            if (AdsFileHelper.FileExits(id, "BACnet_LastRestoreTime" + ExtensionCtrl.bootprjStr))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Marks every Symbol node of every object below ipClientServer with CreateSymbol="true",
        /// leaving nodes that already carry the attribute unchanged, whatever its value. An
        /// object's XML is written back only when at least one node was changed.
        /// </summary>
        public static void CreateDataAreaSymbolsInfo(ITcSmTreeItem ipClientServer)
        {
            TreeItemHelper cItemHelper = new TreeItemHelper();
            cItemHelper.InitObjList(ipClientServer);
            foreach (BACnetObjectInfo curInfo in cItemHelper.m_objList)
            {                
                XmlNodeList symNodeList = curInfo.doc.SelectNodes("//Symbol");
                bool bChanged = false;
                foreach (XmlNode curNode in symNodeList)
                {
                    if (curNode.Attributes["CreateSymbol"] == null)
                    {
                        bChanged = true;
                        XmlAttribute newVarAttr = curInfo.doc.CreateAttribute("CreateSymbol");
                        newVarAttr.InnerText = "true";
                        curNode.Attributes.Append(newVarAttr);
                    }
                }
                if (bChanged)
                {
                    XmlHelper.ConsumeAll(curInfo.ipItem, curInfo.doc);
                }
            }

        }

        /// <summary>
        /// Reverses CreateDataAreaSymbolsInfo by removing CreateSymbol from every Symbol node,
        /// whatever its value. Objects with nothing to remove are not written back.
        /// </summary>
        public static void RemoveDataAreaSymbolsInfo(ITcSmTreeItem ipClientServer)
        {
            TreeItemHelper cItemHelper = new TreeItemHelper();
            cItemHelper.InitObjList(ipClientServer);
            foreach (BACnetObjectInfo curInfo in cItemHelper.m_objList)
            {
                XmlNodeList symNodeList = curInfo.doc.SelectNodes("//Symbol");
                bool bChanged = false;
                foreach (XmlNode curNode in symNodeList)
                {
                    if (curNode.Attributes["CreateSymbol"] != null)
                    {
                        bChanged = true;
                        curNode.Attributes.Remove(curNode.Attributes["CreateSymbol"]);
                    }
                }
                if (bChanged)
                {
                    XmlHelper.ConsumeAll(curInfo.ipItem, curInfo.doc);
                }
            }
        }

        /// <summary>
        /// For each object, adds a Parameter entry for every supported online property that is not
        /// disabled and has no entry with that name yet. Existing entries are kept as they are.
        /// </summary>
        public static void CreateParameterSymbolsInfo(ITcSmTreeItem ipClientServer)
        {
            TreeItemHelper cItemHelper = new TreeItemHelper();
            cItemHelper.InitObjList(ipClientServer);
            foreach (BACnetObjectInfo curInfo in cItemHelper.m_objList)
            {
                bool bChanged = false;
                XmlNode paraNode = curInfo.doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Parameters");
                foreach (BACnetPropertyIdentifier propId in PropertyDescriptions.GetSupportedOnlineProps(curInfo.objId.GetObjType(), false))
                {
                    PropEntryDesc curDesc = PropertyDescriptions.GetPropDesc((uint)propId);
                    // The entry is found by the property's name inside the object's Parameters
                    // node.
                    XmlNode paraValNode = paraNode.SelectSingleNode("./Parameter[./Name='" + curDesc.propName + "']");
                    if (!PropertyDescriptions.IsPropertyDisabled(curInfo.doc, curDesc.propType))
                    {
                        if (paraValNode == null)
                        {
                            // The symbol type starts from the property's process-data type and is
                            // then adjusted below.
                            string symType = curDesc.GetProcessDataTmcType(curInfo.objId.GetObjType());
                            BACnetDataTypes propDataType = curDesc.DataType((ushort)curInfo.objId.GetObjType());
                            if ((propDataType == BACnetDataTypes.DataTypeBACnetCharacterString) || (propDataType == BACnetDataTypes.DataTypeCharacterStringExt))
                            {
                                // Both character string kinds are mapped as STRING(255).
                                symType = "STRING(255)"; //Character Strings will be mapped as string. Maximum mapped length is 255 characters.
                            }
                            else
                            {
                                // A BYTE type for data that is not a single byte is mapped as a
                                // byte array.
                                if ((symType == "BYTE") && (propDataType != BACnetDataTypes.DataTypeByte))
                                {
                                    symType = "BYTE[]";
                                }
                            }
                            XmlHelper.AddOnlineSymbolParameter(curInfo.doc, paraNode, curDesc.propType.ToString(), 50991104 + (uint)curDesc.propType, symType);
                            bChanged = true;
                        }
                    }
                    else
                    {
                        // A disabled property adds nothing, but still causes the object's XML to
                        // be written back.
                        bChanged = true;
                    }
                }
                if (bChanged)
                {
                    XmlHelper.ConsumeAll(curInfo.ipItem, curInfo.doc);
                }
            }
        }

        /// <summary>
        /// Reverses CreateParameterSymbolsInfo: for each supported online property, it removes the
        /// Parameter entry and the matching Value entry with the property's name. An object is
        /// written back only if something was removed.
        /// </summary>
        public static void RemoveParameterSymbolsInfo(ITcSmTreeItem ipClientServer)
        {
            TreeItemHelper cItemHelper = new TreeItemHelper();
            cItemHelper.InitObjList(ipClientServer);
            foreach (BACnetObjectInfo curInfo in cItemHelper.m_objList)
            {
                bool bChanged = false;
                XmlNode paraNode = curInfo.doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/Parameters");
                XmlNode paraValNode = curInfo.doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/ParameterValues");
                foreach (BACnetPropertyIdentifier propId in PropertyDescriptions.GetSupportedOnlineProps(curInfo.objId.GetObjType(), false))
                {
                    PropEntryDesc curDesc = PropertyDescriptions.GetPropDesc((uint)propId);
                    XmlNode tmpNode = paraNode.SelectSingleNode("./Parameter[./Name='" + curDesc.propName + "']");
                    if (tmpNode != null)
                    {
                        paraNode.RemoveChild(tmpNode);
                        bChanged = true;
                    }
                    // The Value entry is searched for whether or not a Parameter entry was found,
                    // so a leftover value is removed on its own.
                    tmpNode = paraValNode.SelectSingleNode("./Value[./Name='" + curDesc.propName + "']");
                    if (tmpNode != null)
                    {
                        paraValNode.RemoveChild(tmpNode);
                        bChanged = true;
                    }

                }
                if (bChanged)
                {
                    XmlHelper.ConsumeAll(curInfo.ipItem, curInfo.doc);
                }
            }
        }
        #endregion
    }
}
