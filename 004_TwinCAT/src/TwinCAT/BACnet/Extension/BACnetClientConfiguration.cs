/*
 * Creates remote BACnet object items under a client tree item and reads or writes parameters
 * stored in the XML of client and notification-sink items. Both CreateRemoteObject overloads
 * follow the same order: choose a class id from the object type, possibly raise the object limit,
 * create the child, write its identifier and type into the child's XML, then hand that XML back
 * with ConsumeParameterValues. The client accessors check the document with IsClient first. The
 * ReadPropertyMultiple settings are stored as raw struct bytes, and a missing parameter means the
 * 80/40 defaults. The sink class keeps its values, including COV subscriptions serialized as a
 * struct array, as named parameters.
 */
using System;
using System.Xml;

using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

using TCatSysManagerLib;


namespace TwinCAT.BACnet.Extension
{
    public class BACnetClientConfiguration
    {
        public static ITcSmTreeItem CreateRemoteObject(ITcSmTreeItem ipClient, BACnetObjectType objType, uint objInst)
        {

            uint RevCLSID = 0;
            // Types numbered 25 or higher share one fixed lookup value; lower types use the base
            // plus the type number, so type 3 looks up 50725635.
            if ((uint)objType >= 25u)
                RevCLSID = XmlHelper.GetRevCLSID(ipClient, 50790399u);

            else
                RevCLSID = XmlHelper.GetRevCLSID(ipClient, 50725632u + (uint)objType);

            // The child is named after the enum name and instance, so instance 5 gives "<type
            // name>_5".
            string childName = objType.ToString() + "_" + objInst.ToString();
            // The limit is only raised once the parent device holds more than 1000 objects, so
            // exactly 1000 does not trigger it, and the skip flag turns the check off entirely.
            if ((!ExtensionCtrl.skipMaxObjCheck) && (ExtHelper.GetDeviceObjectCount(ipClient.Parent) > 1000)) {
                XmlHelper.CheckAndIncrementMaxObjects(ipClient);
            }

            ITcSmTreeItem childItem = ipClient.CreateChild(childName, 48, "", RevCLSID);
            // The name is read back from the created item and then normalized, so the final name
            // can differ from childName.
            childItem.Name = TComHelper.FixTreeItemName(childItem.Name);

            XmlDocument childItemXml = BACnetExtension.GetXml(childItem);
            BACnetObjectConfiguration.WriteProperty<BACnetObjectIdentifier>(childItemXml, BACnetPropertyIdentifier.ObjectIdentifier, new BACnetObjectIdentifier(objType, objInst));
            BACnetObjectConfiguration.WriteProperty<BACnetObjectType>(childItemXml, BACnetPropertyIdentifier.ObjectType, objType);
            // This is the only step that takes both the edited document and the item, so it must
            // follow both property writes.
            XmlHelper.ConsumeParameterValues(childItem, childItemXml);
            return childItem;
        }

        /// <summary>
        /// Same flow as the other overload, but the caller supplies the item name and the class id
        /// is looked up from the client's XML document instead of the item.
        /// </summary>
        public static ITcSmTreeItem CreateRemoteObject(ITcSmTreeItem ipClient, BACnetObjectType objType, uint objInst, string objName)
        {

            uint RevCLSID = 0;
            XmlDocument xmlDoc = BACnetExtension.GetXml(ipClient);
            if ((uint)objType >= 25u)
            {
                // On description revisions above 6, StructuredView gets its own per-type id even
                // though its number is 25 or higher; every other high type uses the shared value.
                if (BACnetDescription.GetRevision(xmlDoc) > 6u && objType == BACnetObjectType.StructuredView)
                {
                    RevCLSID = XmlHelper.GetRevCLSID(xmlDoc, 50725632u + (uint)objType);
                }
                else
                {
                    RevCLSID = XmlHelper.GetRevCLSID(xmlDoc, 50790399u);
                }
            }

            else
                RevCLSID = XmlHelper.GetRevCLSID(xmlDoc, 50725632u + (uint)objType);

            if ((!ExtensionCtrl.skipMaxObjCheck) && (ExtHelper.GetDeviceObjectCount(ipClient.Parent) > 1000))
            {
                XmlHelper.CheckAndIncrementMaxObjects(ipClient);
            }

            ITcSmTreeItem childItem = ipClient.CreateChild(objName, 48, "", RevCLSID);
            childItem.Name = TComHelper.FixTreeItemName(childItem.Name);

            XmlDocument childItemXml = BACnetExtension.GetXml(childItem);
            BACnetObjectConfiguration.WriteProperty<BACnetObjectIdentifier>(childItemXml, BACnetPropertyIdentifier.ObjectIdentifier, new BACnetObjectIdentifier(objType, objInst));
            BACnetObjectConfiguration.WriteProperty<BACnetObjectType>(childItemXml, BACnetPropertyIdentifier.ObjectType, objType);
            XmlHelper.ConsumeParameterValues(childItem, childItemXml);
            return childItem;
        }

        public static uint GetBACnetId(XmlDocument doc)
        {
            // Each client accessor throws a plain Exception when IsClient rejects the document, so
            // callers must pass a client item's XML.
            if (BACnetExtension.IsClient(doc)) return XmlHelper.ReadParameterValueUInt32(doc, "BACnetClientConfiguration.bacNetId");
            else throw new Exception("doc contains no valid client treeitem-XML");
        }
        public static void SetBACnetId(XmlDocument doc, uint bacnetId)
        {
            if (BACnetExtension.IsClient(doc)) XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", bacnetId);
            else throw new Exception("doc contains no valid client treeitem-XML");
        }

        public static void SetIpAddr(XmlDocument doc, int ipAddr)
        {
            if (BACnetExtension.IsClient(doc)) XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.ipAddr", ipAddr);
            else throw new Exception("doc contains no valid client treeitem-XML");
        }
        public static int GetIpAddr(XmlDocument doc)
        {
            if (BACnetExtension.IsClient(doc)) return XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.ipAddr");
            else throw new Exception("doc contains no valid client treeitem-XML");
        }
        public static ushort GetAdsPort(XmlDocument doc)
        {
            // The value is read as a 32-bit integer, and the cast keeps only its low 16 bits.
            if (BACnetExtension.IsClient(doc)) return (ushort)XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.adsPort");
            else throw new Exception("doc contains no valid server treeitem-XML");
        }

        /// <summary>
        /// Set the Maximum BACnet ReadPropertyMultiple Service to take care about BACnetDevices with small BACnet payloads
        /// </summary>
        public static void SetRpmMaxParameter(XmlDocument doc, uint propsPerRpm, uint maxRequests)
        {
            // The parameter is created before the default check, so for the default pair it is
            // added and then removed again.
            if (!XmlHelper.HexBinParameterExists(doc, "TcIoBACnetRpmCfg"))
            {
                XmlHelper.AddParameterHexBin(doc, "TcIoBACnetRpmCfg", 50987093ul);
            }

            var curCfg = new TcIoRpmSettings();
            curCfg.propsPerReq = propsPerRpm;
            curCfg.maxRequests = maxRequests;
            // 80 properties and 40 requests are the defaults, which are stored as the parameter's
            // absence; AdjustRpmMaxParameter assumes these same values when the parameter is
            // missing.
            if (curCfg.propsPerReq == 80 && curCfg.maxRequests == 40)
            {
                XmlHelper.RemoveParameter(doc, "TcIoBACnetRpmCfg");
                return;
            }

            // The struct is written as its raw bytes, and AdjustRpmMaxParameter reads it back with
            // RawDeserialize.
            byte[] vData = Deserializer<TcIoRpmSettings>.RawSerialize(curCfg);
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetRpmCfg", vData);

        }

        /// <summary>
        /// Read the Maximum ReadPropertyMultiple Service Parameter and if it is too low set the Parameter to a higher value dependent on maxProps
        /// </summary>
        public static bool AdjustRpmMaxParameter(XmlDocument doc, uint maxProps)
        {
            var curCfg = new TcIoRpmSettings();
            if (XmlHelper.HexBinParameterExists(doc, "TcIoBACnetRpmCfg"))
            {
                byte[] vData = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetRpmCfg");
                curCfg = Deserializer<TcIoRpmSettings>.RawDeserialize(vData);
            }
            else
            {
                curCfg.propsPerReq = 80u;
                curCfg.maxRequests = 40u;
            }

            // The usable properties per request are max(11, propsPerReq) - 10, which is at least
            // 1, so the unsigned subtraction cannot wrap and the division cannot be by zero. With
            // the defaults this gives 70 × 40 = 2800; maxProps 3000 passes the check, while 2000
            // returns false and writes nothing.
            if (maxProps >= (Math.Max(11u, curCfg.propsPerReq) - 10u) * curCfg.maxRequests)
            {
                // Integer division: 3000 / 70 gives 42 requests. A maxProps of exactly 2800 gives
                // 40, so SetRpmMaxParameter removes the parameter and the method still returns
                // true.
                curCfg.maxRequests = maxProps / (Math.Max(11u, curCfg.propsPerReq) - 10u);
                SetRpmMaxParameter(doc, curCfg.propsPerReq, curCfg.maxRequests);
                return true;
            }
            return false;
        }


    }

    public class BACnetNotificationSinkConfiguration
    {
        public static void SetClientDeviceId(XmlDocument doc, int deviceId)
        {
            uint curClientId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetSinkClientId");
            // A read value of 0 causes the parameter to be added with a looked-up value first;
            // that value is immediately overwritten by deviceId.
            if (curClientId == 0)
            {
                XmlHelper.AddParameterUlong(doc, "TcIoBACnetSinkClientId", XmlHelper.GetRevCLSID(doc, 50724930u));
            }
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetSinkClientId", deviceId);
        }
        public static ushort GetAdsPort(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort");
        }
        public static int GetProcessId(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueInt32(doc, "TcIoBACnetProcessId");
        }
        public static void SetProcessId(XmlDocument doc, int processId)
        {
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetProcessId", processId);
        }
        public static int GetEventNotificatonListSize(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueInt32(doc, "EventNotificatonListSize");
        }
        public static void SetEventNotificatonListSize(XmlDocument doc, int listSize)
        {
            XmlHelper.WriteParameterValue(doc, "EventNotificatonListSize", listSize);
        }
        public static int GetCovNotificatonListSize(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueInt32(doc, "CovNotificatonListSize");
        }
        public static void SetCovNotificatonListSize(XmlDocument doc, int listSize)
        {
            XmlHelper.WriteParameterValue(doc, "CovNotificatonListSize", listSize);
        }
        public static System.Collections.Generic.List<SubscribeCOVPropertyRequest> GetCovSubscriptions(XmlDocument doc)
        {
            // The bytes are split into consecutive SubscribeCOVPropertyRequest structs and copied
            // into a new list; the parameter key must match SetCovSubscriptions exactly, spelling
            // included.
            byte[] vData = XmlHelper.ReadParameterHexData(doc, "CovSubsscriptions");
            return new System.Collections.Generic.List<SubscribeCOVPropertyRequest>(Deserializer<SubscribeCOVPropertyRequest>.RawDeserializeArray(vData));
        }
        public static void SetCovSubscriptions(XmlDocument doc, System.Collections.Generic.List<SubscribeCOVPropertyRequest> covSubsList)
        {
            // The list is copied to an array so it can be serialized as contiguous struct bytes,
            // replacing the whole stored subscription set.
            byte[] vData = Deserializer<SubscribeCOVPropertyRequest>.RawSerializeArray(covSubsList.ToArray());
            XmlHelper.WriteParameterHexData(doc, "CovSubsscriptions", vData);
        }
    }
}
