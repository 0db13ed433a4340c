/*
 * Builds and edits the configuration of BACnet devices in a TwinCAT system manager tree. It covers
 * IP settings, AMS net id, BBMD data, time mode, queue sizes and queue tasks, MS/TP setup and
 * routing tables. The document setters, such as the IP, BBMD, time and queue-size ones, change
 * only the XmlDocument they are given, usually one produced by a tree item through ProduceXml or
 * BACnetExtension.GetXml. Methods given a tree item push their edits back with ConsumeXml,
 * ConsumeParameters, ConsumeParameterValues or ConsumeAll. A device points to its queue task, a
 * child of the "TIRT" item named after the device plus "_QueueTask", through the
 * TcIoBACnetQueueTaskOid parameter, which holds the task's ObjectId or 0x02000100 plus its
 * priority. Converting between IP and MS/TP switches the CTCID suffix, item subtype, address info
 * and the MS/TP properties of each server's first child.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TCatSysManagerLib;
using System.Windows.Forms;
using TwinCAT.BACnet.ExtensionHelper;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.BACnetDefinitions;
using System.Diagnostics;
using System.Reflection;
using TwinCAT.Ads;
using System.Globalization;

namespace TwinCAT.BACnet.Extension
{
    /// <summary>
    /// creates the BC9120 specific BACnet configuration
    /// </summary>
    public class BACnetDeviceConfiguration
    {
        /// <summary>
        /// sets the network adpater description in an xml-template to a given virtual adapter name
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="virtualAdapterName"></param>
        public static void SetNetworkAdapterVirtualName(XmlDocument doc, string virtualAdapterName)
        {
            // Both nodes must exist in the template, or the assignments below throw; DeviceDesc
            // receives the virtual name and DeviceName is cleared, so only the description carries
            // a name afterwards.
            XmlNode nDevDesc = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Pnp/DeviceDesc");
            XmlNode nDevName = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Pnp/DeviceName");
            nDevDesc.InnerText = virtualAdapterName;
            nDevName.InnerText = "";
        }

        /// <summary>
        /// Stores the address as a signed 32-bit parameter value; SetSubnetMask and SetGateway
        /// store their values the same way under sibling TcIoIpSettings parameters.
        /// </summary>
        public static void SetIpAddr(XmlDocument doc, Int32 ipAddr)
        {
            XmlHelper.WriteParameterValue(doc, "TcIoIpSettings.IpAddress", ipAddr);
        }

        /// <summary>
        /// not used for atm. (using IP from OS instead)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Int32 GetIpAddr(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueInt32(doc, "TcIoIpSettings.IpAddress");
        }

        public static void SetSubnetMask(XmlDocument doc, Int32 subNetMask)
        {
            XmlHelper.WriteParameterValue(doc, "TcIoIpSettings.SubnetMask", subNetMask);
        }

        public static Int32 GetSubnetMask(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueInt32(doc, "TcIoIpSettings.SubnetMask");
        }

        public static Int32 GetGateway(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueInt32(doc, "TcIoIpSettings.Gateway");
        }

        public static void SetGateway(XmlDocument doc, Int32 gateWay)
        {
            XmlHelper.WriteParameterValue(doc, "TcIoIpSettings.Gateway", gateWay);
        }

        public static UInt32 GetBACnetTaskId(XmlDocument doc)
        {
            // Read as UInt32; GetBACnetTaskCycleTime100ns and SetBACnetTaskCycleTime find the task
            // by this id when it is nonzero and by the AsyncTaskPrio priority otherwise.
            return XmlHelper.ReadParameterValueUInt32(doc, "AsyncTaskId");
        }

        public static UInt32 GetBACnetTaskPriority(XmlDocument doc)
        {
            return XmlHelper.ReadParameterValueUInt32(doc, "AsyncTaskPrio");
        }

        /// <summary>
        /// forces a BACnet device to use the ip settings of the host
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bOsIpActive"></param>
        public static void SetUseOsIpSettingsMode(XmlDocument doc, Boolean bOsIpActive)
        {
            // The stored flag is the inverse of the argument: passing true writes "False"
            // (bool.ToString gives "True" or "False") into ManualSettings, and
            // GetUseOsIpSettingsMode inverts it again when reading.
            XmlHelper.WriteParameterEnumValue(doc, "TcIoIpSettings.ManualSettings", (!bOsIpActive).ToString());
        }

        public static Boolean GetUseOsIpSettingsMode(XmlDocument doc)
        {
            return !XmlHelper.ReadParameterValueBoolean(doc, "TcIoIpSettings.ManualSettings");
        }

        /// <summary>
        /// reads the ams netId from the xml-file
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static AmsNetId GetAmsNetId(XmlDocument doc)
        {
            // The net id is kept as one 64-bit parameter value, which AdsHelper turns into a
            // string for the AmsNetId constructor.
            UInt64 uiAmsNetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");
            return new AmsNetId(AdsHelper.ConvertUint64ToNetIdString(uiAmsNetId));
        }

        /// <summary>
        /// returns the absolute ams netid (independent of activation state)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ipSysMan"></param>
        /// <returns></returns>
        public static AmsNetId GetAbsoluteTargetAmsNetId(XmlDocument doc, ITcSysManager2 ipSysMan)
        {
            UInt64 uiAmsNetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

            // Reads the same stored value as GetAmsNetId, but AdsHelper.GetAdjustedNetId combines
            // it with the net id of the system manager's current target.
            return AdsHelper.GetAdjustedNetId(uiAmsNetId, ipSysMan.GetTargetNetId());
        }

        /// <summary>
        /// Writing a relative ams netid to the configuration
        /// </summary>
        /// <param name="doc"></param>
        public static void EnableRelativeAmsNetIdMode(XmlDocument doc)
        {
            // The result goes to the DeviceDef/AmsNetId node, not back into the
            // TcIoOwnAmsNetId.netId parameter it is read from; the node must exist.
            XmlNode xCfg = doc.SelectSingleNode("/TreeItem/DeviceDef/AmsNetId");

            AmsNetId currentNetId = GetAmsNetId(doc);
            byte[] netId = currentNetId.ToBytes();
            // Zeroes the first four bytes and keeps the last two, so a.b.c.d.1.1 becomes
            // 0.0.0.0.1.1.
            for (int i = 0; i < 4; i++)
            {
                netId[i] = 0;
            }
            AmsNetId newnetId = new AmsNetId(netId);
            xCfg.InnerText = newnetId.ToString();
        }

        public static void EnableAbsoluteAmsNetIdMode(XmlDocument doc, ITcSysManager2 ipSysMan)
        {
            // Writes the absolute form into the same node that EnableRelativeAmsNetIdMode writes,
            // so these two methods switch that node between the two forms.
            XmlNode xCfg = doc.SelectSingleNode("/TreeItem/DeviceDef/AmsNetId");
            AmsNetId amsNetId = GetAbsoluteTargetAmsNetId(doc, ipSysMan);
            xCfg.InnerText = amsNetId.ToString();
        }

        public static void SetBBMDConfiguration(XmlDocument doc, BBMDSettings settings, List<BDTEntry> bdtEntries)
        {
            // The parameter holds the raw bytes of the settings struct followed directly by the
            // raw BDT entries, with no count in between. GetBBMDSettings and GetBBMDBDTEntries
            // split it again at Marshal.SizeOf(BBMDSettings). An empty list stores only the
            // settings bytes.
            byte[] bbmdSettingsData = Deserializer<BBMDSettings>.RawSerialize(settings);
            byte[] bdtEntriesData = Deserializer<BDTEntry>.RawSerializeArray(bdtEntries.ToArray());
            XmlHelper.WriteParameterHexData(doc, "TcIoBACnetBBMDSettings", ArrayHelper.MergeArray(new byte[][] { bbmdSettingsData, bdtEntriesData }));
        }

        public static BBMDSettings GetBBMDSettings(XmlDocument doc)
        {
            byte[] bbmdConfigData = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings");
            // Takes the first Marshal.SizeOf(BBMDSettings) bytes, which is where
            // SetBBMDConfiguration puts the settings struct.
            byte[] bbmdSettingsData = ArrayHelper.GetArrayHead(bbmdConfigData, Marshal.SizeOf(typeof(BBMDSettings)));
            byte[] bdtEntriesData = ArrayHelper.CropArray(bbmdConfigData, Marshal.SizeOf(typeof(BBMDSettings)));
            return Deserializer<BBMDSettings>.RawDeserialize(bbmdSettingsData);
        }

        public static List<BDTEntry> GetBBMDBDTEntries(XmlDocument doc)
        {
            byte[] bbmdConfigData = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetBBMDSettings");
            byte[] bbmdSettingsData = ArrayHelper.GetArrayHead(bbmdConfigData, Marshal.SizeOf(typeof(BBMDSettings)));
            byte[] bdtEntriesData = ArrayHelper.CropArray(bbmdConfigData, Marshal.SizeOf(typeof(BBMDSettings)));
            // Everything after the settings struct is read as consecutive BDT entries, so the
            // number of entries follows from the remaining length.
            return new List<BDTEntry>(Deserializer<BDTEntry>.RawDeserializeArray(bdtEntriesData));
        }

        public static void ActivateManualTimeMode(XmlDocument doc, Boolean dayLightSavingsState, Int32 utcOffset)
        {
            // Clearing TcIoBACnetUseOsTimeCfg selects manual time, and the DST state and UTC
            // offset are written with it. ActivateOsTimeMode only sets the flag and leaves earlier
            // DST and offset values in the document.
            XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetUseOsTimeCfg", false.ToString());
            XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetDaySavingsState", dayLightSavingsState.ToString());
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetUtcOffset", utcOffset);
        }

        public static void ActivateOsTimeMode(XmlDocument doc)
        {
            XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetUseOsTimeCfg", true.ToString());
        }

        public static ITcSmTreeItem CreateBACnetServer(ITcSmTreeItem ipDevice)
        {
            // For example, MAC bytes 2..5 of 12 34 56 78 combine to 0x12345678, and the mask keeps
            // 0x345678, which is 3430008.
            byte[] adapterMac = Network.GetBACnetDeviceAdapterMac(null, ipDevice);
            // The device id is read from MAC bytes 2..5, high byte first, as a 22-bit instance
            // number, as the server extension reads it. The MAC must be at least 6 bytes long.
            Int32 iDeviceId = ((adapterMac[2] << 24) | (adapterMac[3] << 16) | (adapterMac[4] << 8) | adapterMac[5]) & 0x3FFFFF;
            return CreateBACnetServer(ipDevice, iDeviceId);
        }

        public static ITcSmTreeItem CreateBACnetServer(ITcSmTreeItem ipDevice, int deviceId)
        {
            // name, type 26, subType 48 for fieldbus/NIC connection for add device menu
            // use the current string representation of the consumer guid, extracted from bacnetsrvguids.h, 
            // for further information, look in GuidHelper class for revision 7/8 mode switching
            ITcSmTreeItem ipItem = ipDevice.CreateChild("BACnet Server", 48, "", XmlHelper.GetRevCLSID(ipDevice, 0x03060110u));
            // The tree name is built from the id, e.g. id 12 gives "Privalix_12 (BACnet Server)".
            // The object name written further down reuses the prefix and id without the suffix.
            ipItem.Name = "Privalix_" + deviceId.ToString() + " (BACnet Server)";

            string xml = ipItem.ProduceXml(false);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // The id goes into the server's own parameter set. ConsumeParameters writes the edited
            // parameters into the new item before its child is read.
            XmlHelper.WriteParameterValue(doc, "BACnetServerConfiguration.bacNetId", deviceId);

            // consuming this method call requires a sub device namend "Parameters" with additional nodes ParamName and ParamValue
            XmlHelper.ConsumeParameters(ipItem, doc);

            // Child indexes are 1-based, as every loop here uses index + 1. Child 1 is the
            // server's property object, the same child that MS/TP conversion passes to
            // AddMstpProperties.
            ITcSmTreeItem ipProperty = ipItem.get_Child(1);

            // The same XmlDocument is reloaded with the child's XML; the server's document has
            // already been consumed, so nothing is lost.
            xml = ipProperty.ProduceXml(false);
            doc.LoadXml(xml);

            XmlHelper.WriteParameterStringValue(doc, "TcIoBACnetPropCfg_PropObjectName", "Privalix_" + deviceId.ToString());
            //instance numbers are 22 bit integers (8388607 max)
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", deviceId + 0x02000000);
            // 0x02000000 lies above the 22 instance bits, so adding it leaves the instance intact:
            // deviceId 5 gives 0x02000005, while an id above 0x3FFFFF would carry into those upper
            // bits. ConsumeParameterValues then pushes name and identifier into the child.
            XmlHelper.ConsumeParameterValues(ipProperty, doc);

            return ipItem;
        }

        public static ITcSmTreeItem CreateBACnetClient(ITcSmTreeItem ipDevice, int deviceId)
        {
            // name, type 26, subType 48 for fieldbus/NIC connection for add device menu
            // use the current string representation of the consumer guid, extracted from bacnetsrvguids.h
            ITcSmTreeItem ipItem = ipDevice.CreateChild("BACnet Client", 48, "", XmlHelper.GetRevCLSID(ipDevice, 0x03060120u));
            // The id appears twice in the name, e.g. 12 gives "Device_12 (BACnet Client 12)".
            ipItem.Name = "Device_" + deviceId.ToString() + " (BACnet Client " + deviceId.ToString() + ")";

            // Unlike the server, the client's XML is produced with true and written back with
            // ConsumeParameterValues.
            string xml = ipItem.ProduceXml(true);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.bacNetId", deviceId);

            // The ADS port is generated by AdsHelper for this item and stored next to the id
            // before anything is consumed.
            UInt16 adsServerPort = AdsHelper.GenerateAdsClientServerPort(ipItem);
            XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.adsPort", adsServerPort);

            // consuming this method call requires a sub device namend "Parameters" with additional nodes ParamName and ParamValue
            XmlHelper.ConsumeParameterValues(ipItem, doc);

            // Child 1 is the remote device's property object; it receives the same
            // type-plus-instance identifier that a server's property object gets.
            ITcSmTreeItem ipRemoteProperty = ipItem.get_Child(1);

            xml = ipRemoteProperty.ProduceXml(false);
            doc.LoadXml(xml);

            //instance numbers are 22 bit integers (8388607 max)
            XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", deviceId + 0x02000000);

            XmlHelper.ConsumeParameterValues(ipRemoteProperty, doc);

            //Remove any invalid Characters in the name (the names can be set as default from the consumer)
            ipRemoteProperty.Name = TComHelper.FixTreeItemName(ipRemoteProperty.Name);

            return ipItem;
        }

        public static ITcSmTreeItem CreateNotificationSink(ITcSmTreeItem ipDevice)
        {
            // name, type 26, subType 48 for fieldbus/NIC connection for add device menu
            // use the current string representation of the consumer guid, extracted from bacnetsrvguids.h
            // use the guid of the actual ADS dll here, e.g. C1.x{953DB27E-0189-312A-A6D0-961F4056F199} or EC.x{5B540544-6A00-37F3-BCCF-A3344DE1A10E}
            ITcSmTreeItem ipItem = ipDevice.CreateChild("NotificationSink", 48, "", XmlHelper.GetRevCLSID(ipDevice, 0x03060130u));
            //Remove any invalid Characters in the name (the names can be set as default from the consumer)
            ipItem.Name = TComHelper.FixTreeItemName(ipItem.Name);
            // No parameters are written; the sink keeps the consumer's defaults apart from the
            // cleaned name.
            return ipItem;
        }

        public static UInt32 GetBACnetTaskCycleTime100ns(ITcSysManager2 ipSysMan, ITcSmTreeItem ipDevice)
        {   
            // read the cycle time within the tasks
            // if the task assigned to the device is not found exit the sub routine s.t. this is done only one time
            XmlDocument doc = new XmlDocument();

            string xml = ipDevice.ProduceXml(false);
            doc.LoadXml(xml);

            // A nonzero task id selects the task by ItemId, while zero falls back to matching
            // TaskDef/Priority against AsyncTaskPrio. The first matching child wins, and its
            // CycleTime text is returned unconverted.
            UInt32 profObjId = BACnetDeviceConfiguration.GetBACnetTaskId(doc);
            UInt32 taskPrio = BACnetDeviceConfiguration.GetBACnetTaskPriority(doc);

            ITcSmTreeItem ipTimerRoot = ipSysMan.LookupTreeItem("TIRT");
            for (int iIt = 0; iIt < ipTimerRoot.ChildCount; iIt++)
            {
                // Children are 1-based, hence iIt + 1. doc is reloaded for each child, so the
                // device's own XML is gone after this point.
                ITcSmTreeItem ipChild = ipTimerRoot.get_Child(iIt + 1);

                xml = ipChild.ProduceXml(false);
                doc.LoadXml(xml);

                if (profObjId > 0)
                {
                    XmlNode nItemId = doc.SelectSingleNode("/TreeItem/ItemId");
                    // A child without an ItemId node, or with non-numeric text in it, throws here
                    // instead of being skipped.
                    if (UInt32.Parse(nItemId.InnerText) == profObjId)
                    {
                        XmlNode nCycleTime = doc.SelectSingleNode("/TreeItem/TaskDef/CycleTime");
                        return UInt32.Parse(nCycleTime.InnerText);
                    }
                }
                else
                {
                    XmlNode nPriority = doc.SelectSingleNode("/TreeItem/TaskDef/Priority");
                    if (UInt32.Parse(nPriority.InnerText) == taskPrio)
                    {
                        XmlNode nCycleTime = doc.SelectSingleNode("/TreeItem/TaskDef/CycleTime");
                        return UInt32.Parse(nCycleTime.InnerText);
                    }
                }
            }

            // 0 doubles as the not-found result, so a caller cannot tell it apart from a stored
            // cycle time of 0.
            return 0;
        }

        /// <summary>
        /// returns the priority for our queue tasks
        /// </summary>
        /// <param name="ipSysMan"></param>
        /// <param name="ipDevice"></param>
        /// <param name="taskOid"></param>
        /// <returns></returns>
        public static UInt32 GetQueueTaskPriority(ITcSysManager2 ipSysMan, ITcSmTreeItem ipDevice, UInt32 taskOid)
        {
            // The search goes in three steps. First comes a "TIRT" child whose ObjectId equals
            // taskOid or whose name is the device name plus "_QueueTask". Then that name is looked
            // up directly. Last comes the low byte of taskOid, e.g. 0x0200010A gives 10, the
            // inverse of the 0x02000100 + priority encoding used elsewhere.
            ITcSmTreeItem ipTimerRoot = ipSysMan.LookupTreeItem("TIRT");

            // search our network task children for the object id
            if (ipTimerRoot != null)
            {
                for (int iIt = 0; iIt < ipTimerRoot.ChildCount; iIt++)
                {
                    ITcSmTreeItem ipTimerTask = ipTimerRoot.get_Child(iIt + 1);
                    XmlDocument doc = BACnetExtension.GetXml(ipTimerTask);
                    XmlNode nOid = doc.SelectSingleNode("./TreeItem/ObjectId");
                    // is a network task if node is found
                    if (nOid != null)
                    {
                        // ObjectId text carries a "#x" prefix that is stripped before hex parsing,
                        // e.g. "#x02000108" parses to 0x02000108. Children without an ObjectId
                        // node are skipped.
                        if (taskOid == UInt32.Parse(nOid.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier)
                            || ipTimerTask.Name == ipDevice.Name + "_QueueTask")
                        {
                            XmlNode nPriority = doc.SelectSingleNode("/TreeItem/TaskDef/Priority");
                            if (nPriority != null)
                            {
                                return UInt32.Parse(nPriority.InnerText);
                            }
                        }
                    }
                }
            }
            // in queue in mode, there is no task with the given oid 
            // but we want to get it's defined priority for mapping
            try
            {
                // assume we are running on new version, get the generated network task to obtain the priority based on it's name
                ITcSmTreeItem ipNetworkTask = ipSysMan.LookupTreeItem("TIRT^" + ipDevice.Name + "_QueueTask");
                // Reached only when the scan found nothing. Any exception from the lookup or
                // parsing is swallowed, so control reaches the low-byte fallback.
                XmlDocument docNetTask = BACnetExtension.GetXml(ipNetworkTask);
                XmlNode nPriority = docNetTask.SelectSingleNode("/TreeItem/TaskDef/Priority");
                // is a network task
                if (nPriority != null)
                {
                    return UInt32.Parse(nPriority.InnerText);
                }
            }

            catch (Exception)
            {
                // no op
            }
            
            // for backward compatability of versions that does not have network tasks
            return taskOid & 0xFF;
        }

        /// <summary>
        /// Gets the task that handles the BACnet communication
        /// </summary>
        /// <param name="ipSysMan"></param>
        /// <param name="ipDevice"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public static uint GetQueueTaskOid(ITcSysManager2 ipSysMan, ITcSmTreeItem ipDevice, uint priority)
        {
            // Scans every "TIRT" child and keeps the last one whose priority equals the argument;
            // that task does not have to belong to this device.
            ITcSmTreeItem ipTask = null;
            ITcSmTreeItem ipTimerRoot = ipSysMan.LookupTreeItem("TIRT");

            // search our network task children for the priority
            if (ipTimerRoot != null)
            {
                for (int iIt = 0; iIt < ipTimerRoot.ChildCount; iIt++)
                {
                    ITcSmTreeItem ipTimerTask = ipTimerRoot.get_Child(iIt + 1);
                    XmlDocument docTask = BACnetExtension.GetXml(ipTimerTask);
                    XmlNode nPriority = docTask.SelectSingleNode("/TreeItem/TaskDef/Priority");

                    // is a network task if node is found
                    if (nPriority != null)
                    {
                        if (UInt32.Parse(nPriority.InnerText) == priority)
                        {
                            ipTask = ipTimerTask;
                        }
                    }
                }
            }

            // Create Task if not exists
            if (ipTask == null)
            {
                // Creates a task only when no existing task has this priority.
                ipTask = CreateNetworkTask(ipSysMan, ipDevice.Name + "_" + "QueueTask", priority);
            }

            // Prefers the task's ObjectId, parsed as hex after dropping "#x". Without one, the id
            // is 0x02000100 plus the priority, e.g. priority 8 gives 0x02000108.
            string xml = ipTask.ProduceXml(true);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNode nOid = doc.SelectSingleNode("./TreeItem/ObjectId");
            // is a network task
            if (nOid != null)
            {
                return UInt32.Parse(nOid.InnerText.Replace("#x",""), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
            {
                XmlNode nPriority = doc.SelectSingleNode("/TreeItem/TaskDef/Priority");
                UInt32 newTaskOid = 0x02000100u + UInt32.Parse(nPriority.InnerText);
                return newTaskOid; 
            }            
        }

        public static bool SetBACnetTaskCycleTime(ITcSysManager2 ipSysMan, ITcSmTreeItem ipDevice, UInt32 msTaskCycleTime)
        {
            // read the cycle time within the tasks
            // if the task assigned to the device is not found exit the sub routine s.t. this is done only one time
            XmlDocument doc = new XmlDocument();

            string xml = ipDevice.ProduceXml(false);
            doc.LoadXml(xml);

            // Selects the task the same way as GetBACnetTaskCycleTime100ns, by ItemId when the
            // task id is nonzero and by priority otherwise, and edits only the first match.
            UInt32 profObjId = BACnetDeviceConfiguration.GetBACnetTaskId(doc);
            UInt32 taskPrio = BACnetDeviceConfiguration.GetBACnetTaskPriority(doc);

            ITcSmTreeItem ipTimerRoot = ipSysMan.LookupTreeItem("TIRT");
            for (int iIt = 0; iIt < ipTimerRoot.ChildCount; iIt++)
            {
                ITcSmTreeItem ipChild = ipTimerRoot.get_Child(iIt + 1);

                xml = ipChild.ProduceXml(false);
                doc.LoadXml(xml);

                if (profObjId > 0)
                {
                    XmlNode nItemId = doc.SelectSingleNode("/TreeItem/ItemId");
                    if (UInt32.Parse(nItemId.InnerText) == profObjId)
                    {
                        XmlNode nCycleTime = doc.SelectSingleNode("/TreeItem/TaskDef/CycleTime");
                        // The millisecond value is multiplied by 10000, e.g. 2 becomes 20000, the
                        // value CreateNetworkTask writes for new tasks. Inputs above 429496 exceed
                        // UInt32 and wrap in the default unchecked context.
                        nCycleTime.InnerText = (msTaskCycleTime * 10000).ToString();
                        // ConsumeXml sends the whole edited task XML back; true is returned only
                        // after that write.
                        ipChild.ConsumeXml(doc.OuterXml);
                        return true;
                    }
                }
                else
                {
                    XmlNode nPriority = doc.SelectSingleNode("/TreeItem/TaskDef/Priority");
                    if (UInt32.Parse(nPriority.InnerText) == taskPrio)
                    {
                        XmlNode nCycleTime = doc.SelectSingleNode("/TreeItem/TaskDef/CycleTime");
                        nCycleTime.InnerText = (msTaskCycleTime * 10000).ToString();
                        ipChild.ConsumeXml(doc.OuterXml);
                        return true;
                    }
                }
            }
            // No task matched, and every task is left unchanged.
            return false;
        }

        static void DeleteNetworkTask(ITcSysManager2 ipSysMan, string itemName)
        {
            // task already exists ?
            try
            {
                // Removes the child named itemName + "_QueueTask", the name that CreateNetworkTask
                // gives. Every exception is swallowed, so this call never fails its caller.
                ITcSmTreeItem ipTasks = ipSysMan.LookupTreeItem("TIRT");
                ipTasks.DeleteChild(itemName + "_QueueTask");
            }
            catch (Exception)
            {
                
            }
        }

        public static ITcSmTreeItem CreateNetworkTask(ITcSysManager2 ipSysMan, string itemName, UInt32 queueTaskPrio)
        {
            ITcSmTreeItem ipTasks = ipSysMan.LookupTreeItem("TIRT");
            ITcSmTreeItem ipRet = null;
      
            //change the task's priority if it exists
            try
            {
                 // Step one: if a task named itemName + "_QueueTask" can be looked up, its
                 // priority is overwritten and it is returned. If a later line in this block
                 // throws, ipRet can still hold the found item, which then skips creation below.
                 ipRet = ipSysMan.LookupTreeItem("TIRT^" + itemName + "_QueueTask");
                 XmlDocument doc = BACnetExtension.GetXml(ipRet);
                 XmlNode tmpnode = doc.SelectSingleNode("/TreeItem/TaskDef/Priority");
                 tmpnode.InnerText = queueTaskPrio.ToString();
                 ipRet.ConsumeXml(doc.OuterXml);
                return ipRet;
            }
            catch (Exception)
            {
                // no op
            }

            // task already exists with the same priority? if Exists we 're good
            try
            {
                // Step two: otherwise the last "TIRT" child whose priority equals queueTaskPrio is
                // reused, whoever it belongs to, and it is left unmodified.
                if (ipTasks != null)
                {
                    for (int iIt = 0; iIt < ipTasks.ChildCount; iIt++)
                    {
                        ITcSmTreeItem ipTimerTask = ipTasks.get_Child(iIt + 1);
                        XmlDocument doc = BACnetExtension.GetXml(ipTimerTask);
                        XmlNode nPriority = doc.SelectSingleNode("/TreeItem/TaskDef/Priority");

                        // is a network task if node is found
                        if (nPriority != null)
                        {
                            if (UInt32.Parse(nPriority.InnerText) == queueTaskPrio)
                            {
                                ipRet = ipTimerTask;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // no op
            }

            // and create a new one if not
            if (ipRet == null)
            {
                // Step three: a new child of item type 1 is created, then given autostart, the
                // priority, a cycle time of 20000 and a free AMS port.
                ipRet = ipTasks.CreateChild(itemName + "_QueueTask", 1, "", null);
               
                List<int> pWinCEUsedPorts = new List<int>();
                // find amsPort that is not used by other new netwokr tasks Make sure that there is enough space (25 tasks)
                for (int iIt = 0; iIt < ipTasks.ChildCount; iIt++)
                {
                    ITcSmTreeItem ipTimerTask = ipTasks.get_Child(iIt + 1);
                    XmlDocument doc = BACnetExtension.GetXml(ipTimerTask);
                    // Tasks whose name starts with this device's queue-task name, including the
                    // one just created, are left out of the used-port list. Every other child must
                    // have a TaskDef/AmsPort node, or the parse throws.
                    if (ipTimerTask.Name.StartsWith(itemName + "_QueueTask") == false)
                    {
                        pWinCEUsedPorts.Add(Int32.Parse(doc.SelectSingleNode("/TreeItem/TaskDef/AmsPort").InnerText));
                    }
                }
                // The port is the lowest value from 350 upward that no other task uses, e.g. with
                // 350 and 351 taken the new task gets 352.
                int resultPort = 350;
                while (pWinCEUsedPorts.Contains(resultPort))
                {
                    ++resultPort;
                }

                XmlDocument doc2 = BACnetExtension.GetXml(ipRet);
                doc2.SelectSingleNode("/TreeItem/TaskDef/AutoStart").InnerText = "1";
                doc2.SelectSingleNode("/TreeItem/TaskDef/Priority").InnerText = queueTaskPrio.ToString();
                doc2.SelectSingleNode("/TreeItem/TaskDef/CycleTime").InnerText = "20000";
                doc2.SelectSingleNode("/TreeItem/TaskDef/AmsPort").InnerText = resultPort.ToString();
                // All four TaskDef nodes must exist in the new task's XML; the edits take effect
                // only through this ConsumeXml.
                ipRet.ConsumeXml(doc2.OuterXml);

            }
            return ipRet;
        }

        public static void SetSendQueueSize(XmlDocument doc, UInt32 sendQueueSize)
        {
            // 1000 is the default: on revisions above 6 it is stored by removing the parameter,
            // and GetSendQueueSize returns 1000 when the parameter is absent, so the value
            // survives a round trip. Any other size, or any size on revision 6 or lower, adds the
            // parameter if needed and writes it.
            if (sendQueueSize == 1000 && BACnetDescription.GetRevision(doc) > 6)
            {
                // remove it
                if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetSendQueueSize"))
                {
                    XmlHelper.RemoveParameter(doc, "TcIoBACnetSendQueueSize");
                }
            }
            else
            {
                if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetSendQueueSize"))
                {
                    XmlHelper.AddParameterUlong(doc, "TcIoBACnetSendQueueSize", XmlHelper.GetRevCLSID(doc, 0x03060037u));
                }
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetSendQueueSize", sendQueueSize);
            }
        }

        public static void SetRecvQueueSize(XmlDocument doc, UInt32 recvQueueSize)
        {
            // Same scheme as SetSendQueueSize, using the receive-queue parameter and its own
            // CLSID.
            if (recvQueueSize == 1000 && BACnetDescription.GetRevision(doc) > 6)
            {
                // remove it
                if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetRecvQueueSize"))
                {
                    XmlHelper.RemoveParameter(doc, "TcIoBACnetRecvQueueSize");
                }
            }
            else
            {
                if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetRecvQueueSize"))
                {
                    XmlHelper.AddParameterUlong(doc, "TcIoBACnetRecvQueueSize", XmlHelper.GetRevCLSID(doc, 0x03060038u));
                }
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetRecvQueueSize", recvQueueSize);
            }
        }

        public static UInt32 GetRecvQueueSize(XmlDocument doc)
        {
            if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetRecvQueueSize"))
            {
                return XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetRecvQueueSize");
            }
            // A missing parameter means the default 1000, which is exactly the case
            // SetRecvQueueSize removes the parameter for.
            return 1000;
        }

        public static UInt32 GetSendQueueSize(XmlDocument doc)
        {
            if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetSendQueueSize"))
            {
                return XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetSendQueueSize");
            }
            return 1000;
        }

        /// <summary>
        /// Pairs a device tree item with the XML read from it, so the routing code parses each
        /// document once and can still consume changes into the item.
        /// </summary>
        public struct DeviceInfo
        {
            public ITcSmTreeItem ipDevice;
            public XmlDocument doc;
        }

        /// <summary>
        /// The mode is stored through TcIoBACnetQueueTaskOid: no parameter means Normal, a value of
        /// 0 means MultiProtocol, and any other value, the queue task's OID, means QueueTask.
        /// </summary>
        public enum NetworkAdapterMode
        {
            Normal = 0,
            QueueTask = 1,
            MultiProtocol = 2
        }

        /// <summary>
        /// sets the network adapter mode of the given tree-item
        /// </summary>
        /// <param name="ipItem"></param>
        /// <param name="mode"></param>
        public static void SetNetworkAdapterMode(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, NetworkAdapterMode mode)
        {
            // Produces the full XML and lets the document overload change parameters and create or
            // delete the queue task. Then it consumes the parameters back into the item.
            string xml = ipItem.ProduceXml(true);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            SetNetworkAdapterMode(ipSysMan, doc, mode);
            XmlHelper.ConsumeParameters(ipItem, doc);
        }

        public static void CheckQueueTaskOid(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, XmlDocument doc)
        {
            // Acts only when the queue-task OID parameter already exists. It looks up the device's
            // "_QueueTask" through the ItemName in doc, creating one with priority 8 if the lookup
            // throws, and rewrites the parameter from that task's ObjectId or from 0x02000100 plus
            // its priority. Only doc is changed; nothing is consumed here.
            if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetQueueTaskOid"))
            {
                UInt32 oid = (uint)XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetQueueTaskOid");
                string devicename = doc.SelectSingleNode("./TreeItem/ItemName").InnerText;
                ITcSmTreeItem ipTasks = ipSysMan.LookupTreeItem("TIRT");
                ITcSmTreeItem ipTask = null;
                try
                {
                    ipTask = ipSysMan.LookupTreeItem("TIRT^" + devicename + "_QueueTask");

                }
                catch (Exception)
                {
                    ipTask = CreateNetworkTask(ipSysMan, devicename, 8);
                }

                if (ipTask != null)
                {
                    string xml = ipTask.ProduceXml(true);
                    XmlDocument docTask = new XmlDocument();
                    docTask.LoadXml(xml);
                    XmlNode nOid = docTask.SelectSingleNode("./TreeItem/ObjectId");
                    if (nOid != null)
                    {
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetQueueTaskOid", UInt32.Parse(nOid.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier));
                    }
                    else
                    {
                        XmlNode nPriority = docTask.SelectSingleNode("/TreeItem/TaskDef/Priority");
                        UInt32 taskOid = UInt32.Parse(nPriority.InnerText);
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetQueueTaskOid", 0x02000100u + taskOid);
                    }
                }
            }
        }

        /// <summary>
        /// gets the network adapter mode of the given tree-item
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static NetworkAdapterMode GetNetworkAdapterMode(ITcSysManager2 ipSysMan, XmlDocument doc)
        {
            // For example, a parameter value of 0x02000108 gives QueueTask, 0 gives MultiProtocol,
            // and no parameter gives Normal.
            if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetQueueTaskOid"))
            {
                UInt32 oid = (uint)XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetQueueTaskOid");
                if (oid == 0)
                {
                    return NetworkAdapterMode.MultiProtocol;
                }
                else
                {
                    return NetworkAdapterMode.QueueTask;
                }
            }
            else
            {
                return NetworkAdapterMode.Normal;
            }
        }

        public static void SetNetworkAdapterMode(ITcSysManager2 ipSysMan, XmlDocument doc, NetworkAdapterMode mode)
        {
            // deleting "old parameter"
            if (XmlHelper.EnumParameterExists(doc, "TcIoBACnetEnableQueues"))
            {
                // The older TcIoBACnetEnableQueues flag is removed first in every mode; it is
                // added back further down only on revision 6 when the mode is not Normal.
                XmlHelper.RemoveParameter(doc, "TcIoBACnetEnableQueues");
            }

            // The revision is read before any parameter changes and is used only by the revision 6
            // block at the end.
            UInt32 revision = BACnetDescription.GetRevision(doc);
            if (mode == NetworkAdapterMode.Normal)
            {
                // Normal removes the OID parameter, which GetNetworkAdapterMode then reads as
                // Normal, and deletes the device's queue task.
                if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetQueueTaskOid"))
                {
                    XmlHelper.RemoveParameter(doc, "TcIoBACnetQueueTaskOid");
                }
                // delete no longer needed task
                DeleteNetworkTask(ipSysMan, doc.SelectSingleNode("./TreeItem/ItemName").InnerText);
            }
            else if (mode == NetworkAdapterMode.QueueTask)
            {
                // The default priority is 8. An existing OID from 0x02000100 to 0x0200013C is read
                // back as priority 0..60, e.g. 0x0200010A gives 10.
                UInt32 queueTaskPrio = 8;
                if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetQueueTaskOid"))
                {
                    UInt32 oid = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetQueueTaskOid");
                    if (oid >= 0x02000100u && oid <= 0x0200013Cu)
                    {
                        queueTaskPrio = oid - 0x02000100u;
                    }
                }
                // CreateNetworkTask updates the device's existing queue task to this priority,
                // reuses another task with the same priority, or creates a new one.
                ITcSmTreeItem ipTask = CreateNetworkTask(ipSysMan, doc.SelectSingleNode("./TreeItem/ItemName").InnerText, queueTaskPrio);
                
                if (ipTask != null)
                {
                    string xml = ipTask.ProduceXml(true);
                    XmlDocument docTask = new XmlDocument();
                    docTask.LoadXml(xml);
                    if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetQueueTaskOid"))
                    {
                        // The parameter is added only when missing, so an existing definition is
                        // kept; its value is set from the task below.
                        XmlHelper.AddParameterOTCID(doc, "TcIoBACnetQueueTaskOid", XmlHelper.GetRevCLSID(doc, 0x03060039u));
                    }                  
                    XmlNode nOid = docTask.SelectSingleNode("./TreeItem/ObjectId");
                    // is a network task
                    if (nOid != null)
                    {
                        // Same OID rule as GetQueueTaskOid: the task's ObjectId when present,
                        // otherwise 0x02000100 plus its priority.
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetQueueTaskOid", UInt32.Parse(nOid.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier));
                    }
                    else
                    {
                        XmlNode nPriority = docTask.SelectSingleNode("/TreeItem/TaskDef/Priority");
                        UInt32 taskOid = UInt32.Parse(nPriority.InnerText);
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetQueueTaskOid", 0x02000100u + taskOid);
                    }
                }

            }
            else if (mode == NetworkAdapterMode.MultiProtocol)
            {
                // MultiProtocol keeps the parameter but sets it to 0, which GetNetworkAdapterMode
                // reads as MultiProtocol. It removes the queue task just as Normal does.
                if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetQueueTaskOid"))
                {
                    XmlHelper.AddParameterOTCID(doc, "TcIoBACnetQueueTaskOid", XmlHelper.GetRevCLSID(doc, 0x03060039u));
                }
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetQueueTaskOid", 0x0u);
                // delete no longer needed task
                DeleteNetworkTask(ipSysMan, doc.SelectSingleNode("./TreeItem/ItemName").InnerText);
            }

            // Revision 6 documents in a queue mode also get the older enable flag set to "true"
            // and both queue-size parameters. The sizes are created with 1000 only when missing,
            // so sizes set earlier stay.
            if (revision == 6)
            {
                if (mode != NetworkAdapterMode.Normal)
                {
                    // adding "old parameter"
                    if (XmlHelper.EnumParameterExists(doc, "TcIoBACnetEnableQueues") == false)
                    {
                        XmlHelper.AddParameterBool(doc, "TcIoBACnetEnableQueues", XmlHelper.GetRevCLSID(doc, 0x03060036u));
                    }
                    XmlHelper.WriteParameterEnumValue(doc, "TcIoBACnetEnableQueues", "true");

                    if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetSendQueueSize"))
                    {
                        XmlHelper.AddParameterUlong(doc, "TcIoBACnetSendQueueSize", XmlHelper.GetRevCLSID(doc, 0x03060037u));
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetSendQueueSize", 1000);
                    }
                    if (!XmlHelper.ValueParameterExists(doc, "TcIoBACnetRecvQueueSize"))
                    {
                        XmlHelper.AddParameterUlong(doc, "TcIoBACnetRecvQueueSize", XmlHelper.GetRevCLSID(doc, 0x03060038u));
                        XmlHelper.WriteParameterValue(doc, "TcIoBACnetRecvQueueSize", 1000);
                    }
                }
                else
                {
                    if (XmlHelper.EnumParameterExists(doc, "TcIoBACnetEnableQueues") == true)
                    {
                        XmlHelper.RemoveParameter(doc, "TcIoBACnetEnableQueues");
                     }

                }
            }
        }
        public static void RemoveSymbols(ITcSmTreeItem ipDevice)
        {
            // A child counts as a server when BACnetExtension.IsServer accepts its XML, and as a
            // client otherwise. Servers lose their parameter symbol info and clients their
            // data-area symbol info.
            for (int iChildIt = 0; iChildIt < ipDevice.ChildCount; iChildIt++)
            {
                ITcSmTreeItem ipChildApp = ipDevice.get_Child(iChildIt + 1);
                if (BACnetExtension.IsServer(BACnetExtension.GetXml(ipChildApp)))
                {
                    //remove parameter symbols
                    BACnetServerConfiguration.RemoveParameterSymbolsInfo(ipChildApp);
                }
                else //client
                {
                    BACnetServerConfiguration.RemoveDataAreaSymbolsInfo(ipChildApp);
                }
            }
        }
        public static void CreateSymbols(ITcSmTreeItem ipDevice)
        {
            // Adds the same two kinds of symbol info that RemoveSymbols takes away, choosing per
            // child in the same way.
            for (int iChildIt = 0; iChildIt < ipDevice.ChildCount; iChildIt++)
            {
                ITcSmTreeItem ipChildApp = ipDevice.get_Child(iChildIt + 1);
                if (BACnetExtension.IsServer(BACnetExtension.GetXml(ipChildApp)))
                {
                    //add parameter symbols
                    BACnetServerConfiguration.CreateParameterSymbolsInfo(ipChildApp);

                }
                else //client
                {
                    BACnetServerConfiguration.CreateDataAreaSymbolsInfo(ipChildApp);
                }
            }
        }

        /// <summary>
        /// set new formated name 
        /// </summary>
        /// <param name="ipItem"></param>
        public static void SetNameSuffix(ITcSmTreeItem ipItem, string newSuffix)
        {
            // Everything from the last "(" on is dropped before the new suffix is added, e.g. "Dev
            // 1 (BACnet Server)" becomes "Dev 1 (New)". A name without "(" gets the suffix
            // attached directly, as in "Dev1(New)".
            string sCurrName = ipItem.Name;
            if (sCurrName.Contains("("))
            {
                sCurrName = sCurrName.Substring(0, sCurrName.LastIndexOf("("));
            }
            ipItem.Name = sCurrName + "(" + newSuffix + ")";

        }

        public static bool IsMsTpDevice(ITcSmTreeItem ipDevice)
        {
            // Checks the item type and subtype 159, the subtype ConvertToMsTpDevice writes; the
            // XmlDocument overload checks the CLSID instead.
            return (ipDevice.ItemType == (Int32)TComObjectTypeEnum.DEVICE) &&
                    (ipDevice.ItemSubType == 159);
        }

        public static bool IsBACnetDevice(ITcSmTreeItem ipDevice)
        {
            try
            {
                // Subtypes 159 and 147 are the two that the conversion methods switch between, and
                // 131 is accepted as well. Any exception while reading the type counts as not a
                // BACnet device.
                return (ipDevice.ItemType == (Int32)TComObjectTypeEnum.DEVICE) &&
                        (ipDevice.ItemSubType == 159 || ipDevice.ItemSubType == 147 || ipDevice.ItemSubType == 131);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsMsTpDevice(XmlDocument doc)
        {
            // check if this is MSTP
            if (XmlHelper.GetCLSID(doc) == 0x030A0002u)
            {
                return true;
            }
            return false;
        }

        public static ITcSmTreeItem GetMstpELItem(XmlDocument doc, ITcSysManager2 ipSysMan)
        {
            try
            {
                // The linked item is found through the path text stored in EtherCATDeviceName; a
                // missing node or a failed lookup gives null.
                XmlNode eCatDeviceName = doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo/Ecat/EtherCATDeviceName");
                if (eCatDeviceName != null)
                {
                    return ipSysMan.LookupTreeItem(eCatDeviceName.InnerText);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static void UpdateMstpAddrInfo(XmlDocument doc, ITcSysManager2 ipSysMan)
        {
            // Does nothing when no linked item is found. Otherwise the MS/TP settings derived from
            // that item replace the BACnetMsTpCfg hex parameter, in doc only.
            ITcSmTreeItem ipEcatDevice = GetMstpELItem(doc, ipSysMan);
            if (ipEcatDevice != null)
            {
                BACnetMsTpCfg cfg = GetBACnetMsTpCfg(ipEcatDevice);
                byte[] msTpCfgData = Deserializer<BACnetMsTpCfg>.RawSerialize(cfg);
                XmlHelper.WriteParameterHexData(doc, "BACnetMsTpCfg", msTpCfgData);
            }
        }


        static uint ParseHexBinUInt32(string sData)
        {
            // Every two hex characters form one byte, e.g. "80250000" gives 80 25 00 00.
            // BitConverter then reads the first four bytes in machine order, which on
            // little-endian systems is 0x2580, 9600. An odd trailing character is ignored, and
            // fewer than eight characters throw.
            int len = sData.Length / 2;
            byte[] pData = new byte[len];

            for (int i = 0; i < len; i++)
            {
                string tmp = sData.Substring((i * 2), 2);
                pData[i] = Byte.Parse(tmp, NumberStyles.AllowHexSpecifier);
            }
            return BitConverter.ToUInt32(pData, 0);
        }

        static string UInt32toHexBinString(uint data)
        {
            // Bytes come from BitConverter in machine order, the same order ParseHexBinUInt32
            // assumes when reading.
            return XmlHelper.ByteArrToString(BitConverter.GetBytes(data));
        }

        static uint ParseIdxValue(XmlNode node)
        {
            // Index values appear either as "#x"-prefixed hex or as plain decimal. The SetBaudrate
            // templates use decimal 32768, 27 and 17, which equal the 0x8000, 0x1b and 0x11 used
            // in lookups.
            if (node.InnerText.Contains("#x"))
            {
                return uint.Parse(node.InnerText.Replace("#x", ""), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
            {
                return uint.Parse(node.InnerText);
            }
        }

        static XmlNode GetInitCmdNode(XmlDocument doc, uint idx, uint subIdx)
        {
            try
            {
                // Returns the first InitCmd whose Index and SubIndex both match. If a command
                // lacks either node or holds unparsable text, the catch ends the whole search with
                // null, even when a later command would match.
                XmlNode ipInitCmds = doc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Mailbox/CoE/InitCmds");
                if (ipInitCmds != null)
                {
                    foreach (XmlNode ipSubNode in ipInitCmds.ChildNodes)
                    {
                        if (ParseIdxValue(ipSubNode.SelectSingleNode("./Index")) == idx
                            && ParseIdxValue(ipSubNode.SelectSingleNode("./SubIndex")) == subIdx)
                        {
                            return ipSubNode;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        static uint GetBaudrate(XmlDocument doc)
        {
            // The baud rate is the Data of the CoE command at index 0x8000, subindex 0x1b; without
            // that command 9600 is assumed.
            XmlNode ipChannelMode = GetInitCmdNode(doc, 0x8000, 0x1b);
            if (ipChannelMode != null)
            {
                return ParseHexBinUInt32(ipChannelMode.SelectSingleNode("./Data").InnerText);
            }
            return 9600;
        }

        public static void SetBaudrate(XmlDocument doc, uint baudRate)
        {
            // Missing init commands are appended from templates, which needs an existing InitCmds
            // node. Both commands are then looked up again and overwritten, so subindex 0x11
            // always holds "0b" and 0x1b holds the given rate.
            XmlNode ipInitCmds = doc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Mailbox/CoE/InitCmds");
            if (GetInitCmdNode(doc, 0x8000, 0x1b) == null)
            {
                XmlNode ipExplicitBaudrate = doc.CreateElement("InitCmd");
                ipExplicitBaudrate.InnerXml = "<Transition>PS</Transition><Comment>Explicit baudrate</Comment><Timeout>0</Timeout><Ccs>1</Ccs><Index>32768</Index><SubIndex>27</SubIndex><Data>004b0000</Data>";
                ipInitCmds.AppendChild(ipExplicitBaudrate);
            }
            if (GetInitCmdNode(doc, 0x8000, 0x11) == null)
            {
                XmlNode ipBaudrate = doc.CreateElement("InitCmd");
                ipBaudrate.InnerXml = "<Transition>PS</Transition><Comment>Baudrate</Comment><Timeout>0</Timeout><Ccs>1</Ccs><Index>32768</Index><SubIndex>17</SubIndex><Data>0b</Data>";
                ipInitCmds.AppendChild(ipBaudrate);
            }
            GetInitCmdNode(doc, 0x8000, 0x11).SelectSingleNode("./Data").InnerText = "0b";
            // The rate is encoded by UInt32toHexBinString, the byte order that GetBaudrate parses
            // back.
            GetInitCmdNode(doc, 0x8000, 0x1b).SelectSingleNode("./Data").InnerText = UInt32toHexBinString(baudRate);
        }

        public static BACnetMsTpCfg GetBACnetMsTpCfg(ITcSmTreeItem ipItem)
        {
            BACnetMsTpCfg msTpConfig = new BACnetMsTpCfg();
            // Only a box whose subtype name starts with that prefix is read; any other item gets
            // back the newly constructed config unchanged.
            if (ipItem.ItemType == (Int32)TComObjectTypeEnum.BOX && ipItem.ItemSubTypeName.StartsWith("EL6861"))
            {
                // input image: status and data
                XmlDocument msTpMasterDoc = BACnetExtension.GetXml(ipItem.get_Var(0, 1));

                UInt32 iInIndexGroup = UInt32.Parse(msTpMasterDoc.SelectSingleNode("/TreeItem/VarDef/AdsInfo/IndexGroup").InnerText);
                int iInStatOffs = Int32.Parse(msTpMasterDoc.SelectSingleNode("/TreeItem/VarDef/AdsInfo/IndexOffset").InnerText);

                // The image OID uses only the low four bits of the input IndexGroup, shifted left
                // by four, e.g. a group ending in hex digit 3 gives 0x03040030.
                msTpConfig.imgOid = 0x03040000u + ((iInIndexGroup & 0x0F) << 4);
                // Offsets are cut to 16 bits. For input and output alike, the data area starts two
                // bytes after the status or control word and is 128 bytes long.
                msTpConfig.inStatOffs = (uint)(iInStatOffs & 0xFFFF);
                msTpConfig.inDataOffs = msTpConfig.inStatOffs + 2;
                msTpConfig.inDataSize = 128;

                // output image: control and data
                XmlDocument msTpSlaveDoc = BACnetExtension.GetXml(ipItem.get_Var(1, 1));

                int iOutStatOffs = Int32.Parse(msTpSlaveDoc.SelectSingleNode("/TreeItem/VarDef/AdsInfo/IndexOffset").InnerText);

                msTpConfig.outCtrlOffs = (uint)(iOutStatOffs & 0xFFFF);
                msTpConfig.outDataOffs = msTpConfig.outCtrlOffs + 2;
                msTpConfig.outDataSize = 128;

                XmlDocument slaveDoc = BACnetExtension.GetXml(ipItem);
                // The baud rate comes from the box's own CoE init commands, 9600 if none is set,
                // and sending is enabled by ORing in the flag.
                msTpConfig.baudRate = GetBaudrate(slaveDoc);

                msTpConfig.flags = msTpConfig.flags | (uint)BACnetMsTpCfg.SER_ETCAT_FLAGS.FLAG_SENDING_ENABLED;
            }

            return msTpConfig;
        }
        public static void UpdateDeviceTabs(ITcSmTreeItem ipDevice)
        {
            // HACK: Update Project
            // So Devices are updates to force the Project Properties View to update
            ITcSmTreeItem ipTemp = ipDevice.Parent.CreateChild("BACnet Tmp Device", 147, ipDevice.Name, 0);
            // A temporary subtype-147 sibling named after the device gets a client child, which is
            // sent a SelectItem XML with the value true. The sibling is then deleted by name.
            ITcSmTreeItem ipClient = ipTemp.CreateChild("BACnet Tmp Client", 48, "", XmlHelper.GetRevCLSID(ipDevice, 0x03060120u));

            XmlDocument doc7 = new XmlDocument();
            XmlNode selectXml = doc7.CreateElement("SelectItem");
            selectXml.InnerXml = "true";
            doc7.AppendChild(selectXml);
            ipClient.ConsumeXml(doc7.OuterXml);

            ipDevice.Parent.DeleteChild(ipTemp.Name);
        }

        /// <summary>
        /// converts the selected device from IP to MS/TP
        /// </summary>
        /// <param name="ipItem"></param>
        public static void ConvertToMsTpDevice(ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
            XmlDocument doc = BACnetExtension.GetXml(ipItem);
            XmlNode nCTCID = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CTCID");
            // Runs only when the CTCID ends in "0001"; otherwise the call does nothing.
            if (nCTCID.InnerText.EndsWith("0001") == true)
            {
                // remove unnecessary addr info (pnp)
                doc.SelectSingleNode("/TreeItem/DeviceDef/AddressInfo").InnerXml =
                  "<Ecat>" +
                    "<EtherCATDeviceId>0</EtherCATDeviceId>" +
                  "</Ecat>";

                // The address info becomes an Ecat element with device id 0, and the subtype
                // becomes 159. ConsumeAll applies subtype, CTCID and address together.
                doc.SelectSingleNode("/TreeItem/ItemSubType").InnerText = "159";
                // Switch back to MS/TP GUID
                nCTCID.InnerText = nCTCID.InnerText.Replace("0001", "0002");

                // Removing the category and renaming come after the consume, because they act on
                // the tree item and not on doc.
                XmlHelper.ConsumeAll(ipItem, doc);

                // remove our needs
                XmlHelper.RemoveCategory(ipItem, "NeedEthernetAdapterPort");

                // Change Device Service Objects
                SetNameSuffix(ipItem, "BACnet MS/TP Device");
                // For each child that BACnetExtension.IsServer accepts, its first child, the
                // property object, receives the MS/TP properties.
                for (int i = 0; i < ipItem.ChildCount; i++)
                {
                    ITcSmTreeItem ipProxy = ipItem.get_Child(i + 1);
                    if (BACnetExtension.IsServer(BACnetExtension.GetXml(ipProxy)))
                    {
                        AddMstpProperties(ipProxy.get_Child(1));
                    }
                }

                // save state to make extension stay correct in its "GUI"
                BACnetDeviceExtension ext = (BACnetDeviceExtension)ipExtension;
                // The cast requires ipExtension to be a BACnetDeviceExtension, or it throws
                // InvalidCastException. The flag is set only after all the tree changes above have
                // run.
                ext.m_bIsMsTpDevice = true;

                //Update Project
                UpdateDeviceTabs(ipItem);
            }
        }

        /// <summary>
        /// converts the selected device from msstp to ip
        /// </summary>
        /// <param name="ipItem"></param>
        public static void ConvertToIpDevice(ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
            XmlDocument doc = BACnetExtension.GetXml(ipItem);
            XmlNode nCTCID = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CTCID");

            // Mirror of ConvertToMsTpDevice. It runs only for a CTCID ending in "0002", drops the
            // four MS/TP parameters and sets subtype 147 and the "0001" suffix. It also restores
            // the NeedEthernetAdapterPort category and removes the MS/TP properties from each
            // server's property object.
            if ((nCTCID.InnerText.EndsWith("0002") == true))
            {
                XmlHelper.RemoveParameter(doc, "BACnetStationAddr");
                XmlHelper.RemoveParameter(doc, "BACnetMsTpCfg");
                XmlHelper.RemoveParameter(doc, "BACnetMsTpReplyTimeout");
                XmlHelper.RemoveParameter(doc, "BACnetMsTpTokenTimeout");
                doc.SelectSingleNode("/TreeItem/ItemSubType").InnerText = "147";
                // Switch back to normal GUID
                nCTCID.InnerText = nCTCID.InnerText.Replace("0002", "0001");

                XmlHelper.ConsumeAll(ipItem, doc);

                // set our needs
                XmlHelper.AddCategory(ipItem, "NeedEthernetAdapterPort");

                // Change Device Service Objects
                SetNameSuffix(ipItem, "BACnet Revision 12");
                for (int i = 0; i < ipItem.ChildCount; i++)
                {
                    ITcSmTreeItem ipProxy = ipItem.get_Child(i + 1);
                    if (BACnetExtension.IsServer(BACnetExtension.GetXml(ipProxy)))
                    {
                        RemoveMstpProperties(ipProxy.get_Child(1));
                    }
                }

                // save state to make extension stay correct in its "GUI"
                BACnetDeviceExtension ext = (BACnetDeviceExtension)ipExtension;
                ext.m_bIsMsTpDevice = false;


                //Update Project
                UpdateDeviceTabs(ipItem);
            }
        }

        /// <summary>
        /// adds the needed mstp properties to the given object (namely device/BACnetDB/2)
        /// </summary>
        /// <param name="ipObj"></param>
        public static void AddMstpProperties(ITcSmTreeItem ipObj)
        {
            XmlDocument doc = BACnetExtension.GetXml(ipObj);
            // The three parameters are declared first with their CLSIDs, filled with 127, 30 and
            // 480 through WriteProperty, and pushed back with a single ConsumeParameters.
            XmlHelper.AddParameterUlong(doc, "TcIoBACnetPropCfg_PropMaxMaster", 0x030A0140ul); //Max_Master = ID 0x62
            XmlHelper.AddParameterUlong(doc, "TcIoBACnetPropCfg_PropMaxInfoFrames", 0x030A013Ful); //Max_Info_Frames = ID 0x3F
            XmlHelper.AddParameterWord(doc, "TcIoBACnetPropCfg_PropMaxApduLengthAccepted", 0x030A013Eul); //Max_APDU_Length_Accepted = ID 0x3E

            BACnetObjectConfiguration.WriteProperty<uint>(doc, BACnetPropertyIdentifier.MaxMaster, 127);
            BACnetObjectConfiguration.WriteProperty<uint>(doc, BACnetPropertyIdentifier.MaxInfoFrames, 30); //ID 0x3F
            BACnetObjectConfiguration.WriteProperty<uint>(doc, BACnetPropertyIdentifier.MaxApduLengthAccepted, 480); //ID 0x3E

            XmlHelper.ConsumeParameters(ipObj, doc);
        }

        /// <summary>
        /// removes the needed mstp properties from the given object (namely device/BACnetDB/2)
        /// </summary>
        /// <param name="ipObj"></param>
        public static void RemoveMstpProperties(ITcSmTreeItem ipObj)
        {
            // Removes exactly the three parameters that AddMstpProperties adds; ConvertToIpDevice
            // calls it for each server's property object.
            XmlDocument doc = BACnetExtension.GetXml(ipObj);
            XmlHelper.RemoveParameter(doc, "TcIoBACnetPropCfg_PropMaxMaster");
            XmlHelper.RemoveParameter(doc, "TcIoBACnetPropCfg_PropMaxInfoFrames");
            XmlHelper.RemoveParameter(doc, "TcIoBACnetPropCfg_PropMaxApduLengthAccepted");
            XmlHelper.ConsumeParameters(ipObj, doc);
        }

        private static void WriteRoutingTable(List<BACnetDeviceConfiguration.DeviceInfo> deviceList, ITcSmTreeItem ipDevice, XmlDocument doc)
        {
            // Each other device in the list contributes 0x03010000 plus its ItemId shifted left by
            // four, e.g. ItemId 3 gives 0x03010030. The target is skipped by comparing tree item
            // references. Entries are stored as a raw uint array and consumed at once; an empty
            // list stores empty data.
            List<uint> tableEntries = new List<uint>();
            foreach (BACnetDeviceConfiguration.DeviceInfo rInfo in deviceList)
            {
                if (rInfo.ipDevice != ipDevice)
                {
                    uint deviceId = uint.Parse(rInfo.doc.SelectSingleNode("/TreeItem/ItemId").InnerText);
                    uint serviceTypeOid = (uint)(0x03010000u + (deviceId << 4));
                    tableEntries.Add(serviceTypeOid);
                }
            }
            byte[] data = Deserializer<uint>.RawSerializeArray(tableEntries.ToArray());
            XmlHelper.WriteParameterHexData(doc, "BACnetRoutingDevices", data);
            XmlHelper.ConsumeParameters(ipDevice, doc);
        }

        public static void UpdateRoutingInformation(ITcSysManager2 ipSysMan)
        {
            ITcSmTreeItem ipDevices = ipSysMan.LookupTreeItem("TIID");
            List<BACnetDeviceConfiguration.DeviceInfo> routingDevices = new List<BACnetDeviceConfiguration.DeviceInfo>();
            List<BACnetDeviceConfiguration.DeviceInfo> ipRoutingDevices = new List<BACnetDeviceConfiguration.DeviceInfo>();
            List<BACnetDeviceConfiguration.DeviceInfo> mstpRoutingDevices = new List<BACnetDeviceConfiguration.DeviceInfo>();

            // Only DEVICE items with subtype 147 or 159 that have a BACnetRoutingDevices parameter
            // take part. Each goes into the overall list, and also into the MS/TP or IP list
            // according to its CLSID.
            for (int iSubIt = 0; iSubIt < ipDevices.ChildCount; iSubIt++)
            {
                ITcSmTreeItem ipDevice = ipDevices.get_Child(iSubIt + 1);
                if (ipDevice.ItemType == (uint)TComObjectTypeEnum.DEVICE)
                {
                    if (ipDevice.ItemSubType == 147 ||
                        ipDevice.ItemSubType == 159)
                    {
                        XmlDocument doc = BACnetExtension.GetXml(ipDevice);
                        if (IsRoutingEnabled(doc))
                        {
                            BACnetDeviceConfiguration.DeviceInfo rInfo = new BACnetDeviceConfiguration.DeviceInfo();
                            rInfo.doc = doc;
                            rInfo.ipDevice = ipDevice;
                            routingDevices.Add(rInfo);
                            if (IsMsTpDevice(doc))
                            {
                                mstpRoutingDevices.Add(rInfo);
                            }
                            else
                            {
                                ipRoutingDevices.Add(rInfo);
                            }
                        }
                    }
                }
            }
            // With both kinds present, each device lists only devices of the other kind: IP
            // devices A and B with MS/TP device C give A and B the table [C] and C the table [A,
            // B]. Otherwise each device lists all other routing devices, so A and B alone get [B]
            // and [A], and a single device gets an empty table.
            foreach (BACnetDeviceConfiguration.DeviceInfo rInfo in routingDevices)
            {
                // IP & MSTP Devices exists
                if (ipRoutingDevices.Count > 0 && mstpRoutingDevices.Count > 0)
                {
                    if (IsMsTpDevice(rInfo.doc))
                    {
                        WriteRoutingTable(ipRoutingDevices, rInfo.ipDevice, rInfo.doc);
                    }
                    else
                    {
                        WriteRoutingTable(mstpRoutingDevices, rInfo.ipDevice, rInfo.doc);
                    }
                }
                else
                {
                    WriteRoutingTable(routingDevices, rInfo.ipDevice, rInfo.doc);
                }
            }
        }

        public static void EnableRouting(ITcSmTreeItem ipDevice)
        {
            XmlDocument doc = BACnetExtension.GetXml(ipDevice);
            // The parameter's presence is the routing switch. It is added empty here and filled by
            // UpdateRoutingInformation; if it is already present, nothing changes and nothing is
            // consumed.
            if (!XmlHelper.HexBinParameterExists(doc, "BACnetRoutingDevices"))
            {
                XmlHelper.AddParameterHexBin(doc, "BACnetRoutingDevices", 0x030A007Bul);
                XmlHelper.ConsumeParameters(ipDevice, doc);
            }
        }

        public static void DisableRouting(ITcSmTreeItem ipDevice)
        {
            XmlDocument doc = BACnetExtension.GetXml(ipDevice);
            // Removing the parameter turns routing off, so the next UpdateRoutingInformation
            // leaves this device out of every table.
            if (XmlHelper.HexBinParameterExists(doc, "BACnetRoutingDevices"))
            {
                XmlHelper.RemoveParameter(doc, "BACnetRoutingDevices");
                XmlHelper.ConsumeParameters(ipDevice, doc);
            }
        }

        public static bool IsRoutingEnabled(XmlDocument doc)
        {
            return XmlHelper.HexBinParameterExists(doc, "BACnetRoutingDevices");
        }

        public static bool IsRoutingEnabled(ITcSmTreeItem ipDevice)
        {
            XmlDocument doc = BACnetExtension.GetXml(ipDevice);
            return IsRoutingEnabled(doc);
        }

        public static UInt32 GetNetworkNumber(XmlDocument doc)
        {
            if (XmlHelper.ValueParameterExists(doc, "TcIoBACnetNetworkNumber"))
            {
                // Only the low 16 bits are returned, e.g. a stored 0x10005 gives 5; without the
                // parameter the result is 0.
                return XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetNetworkNumber") & 0xFFFF;
            }
            return 0;
        }
    }

}
