using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;

namespace SysManHost
{
    /// <summary>
    /// The System Manager's part towards its extensions: it creates the extension that serves a new
    /// tree item by its ProgId and initialises it, asks it for its property pages and creates them,
    /// and hands on the item commands. Parts join through the [ProgId] classes of their assemblies;
    /// a ProgId that no part registers is simply not there.
    /// </summary>
    public class ExtensionHost
    {
        public const string BACnetDeviceExtension = "BACnetExtensionCtrl.BACnetDeviceExtension";
        public const string BACnetServerExtension = "BACnetExtensionCtrl.BACnetServerExtension";
        public const string BACnetClientExtension = "BACnetExtensionCtrl.BACnetClientExtension";
        public const string BACnetNotificationSinkExtension = "BACnetExtensionCtrl.BACnetNotificationSinkExtension";
        public const string BACnetObjectExtension = "BACnetExtensionCtrl.BACnetObjectExtension";
        public const string AsiExtension = "DotNetExtension.Extension";

        // Device sub types of the BACnet devices (BACnetDeviceConfiguration.IsBACnetDevice): 131 the
        // device of the first revision, 147 the IP device of revision 12, 159 the MS/TP device. The
        // System Manager gives each its module class: the IP device's ends in 0001, the MS/TP
        // device's in 0002 (ConvertToMsTpDevice), and the high word is the revision's that the
        // server, client and sink classes of the device share (BACnetExtension.IsServer).
        public const int BACnetDeviceRev1 = 131, BACnetDeviceIp = 147, BACnetDeviceMsTp = 159;
        private static readonly Dictionary<int, uint> deviceClasses = new Dictionary<int, uint>
        {
            { BACnetDeviceRev1, 0x03060001 }, { BACnetDeviceIp, 0x030A0001 }, { BACnetDeviceMsTp, 0x030A0002 }
        };

        // The EtherCAT master device and the sub type of its terminals (9099, as
        // BACnetServerSettings names the boxes of an EK1100).
        public const int EtherCATDevice = 111, EtherCATBox = 9099;

        private readonly Dictionary<ITcSmTreeItem, ITcSmExtension> extensions = new Dictionary<ITcSmTreeItem, ITcSmExtension>();
        // The terminal type of the box being added, which the System Manager knows from the
        // terminal's description when it creates the item.
        private string newBoxType;

        public TcSysManager SysMan { get; } = new TcSysManager();
        public ProgIdRegistry Registry { get; } = new ProgIdRegistry();

        /// <summary>Messages of the extensions' calls that failed.</summary>
        public event Action<string> Log;

        public ExtensionHost(params Assembly[] parts)
        {
            foreach (Assembly part in parts)
                Registry.Register(part);
            SysMan.TreeItemCreated += OnTreeItemCreated;
        }

        /// <summary>
        /// Which extension serves an item: BACnet devices the device extension; their items of
        /// type 48 by the low word of their class id (server 0110, client 0120, notification sink
        /// 0130, every other one an object); the EL6201 AS-i master box the AS-i extension.
        /// </summary>
        public static string ExtensionProgId(ITcSmTreeItem item)
        {
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && deviceClasses.ContainsKey(item.ItemSubType))
                return BACnetDeviceExtension;
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX && item.ItemSubTypeName.StartsWith("EL6201"))
                return AsiExtension;
            if (item.ItemType != (int)TreeItemType.TREEITEMTYPE__BOX)
                return null;
            uint classId = ClassId(item);
            switch (classId & 0xFFFF)
            {
                case 0:
                    return null;
                case 0x0110:
                    return BACnetServerExtension;
                case 0x0120:
                    return BACnetClientExtension;
                case 0x0130:
                    return BACnetNotificationSinkExtension;
                default:
                    return BACnetObjectExtension;
            }
        }

        private static uint ClassId(ITcSmTreeItem item)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml(false));
            XmlNode id = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CTCID");
            return id == null ? 0 : Convert.ToUInt32(id.InnerText.Replace("#x", ""), 16);
        }

        public ITcSmTreeItem AddBACnetDevice(bool msTp)
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            string name = "Device " + (io.ChildCount + 1) + (msTp ? " (BACnet MS/TP Device)" : " (BACnet Revision 12)");
            return io.CreateChild(name, msTp ? BACnetDeviceMsTp : BACnetDeviceIp);
        }

        /// <summary>Adds an EL6201 terminal to the first EtherCAT master, which is added if there is none.</summary>
        public ITcSmTreeItem AddAsiMaster()
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            ITcSmTreeItem master = null;
            for (int i = 1; i <= io.ChildCount && master == null; i++)
                if (io.get_Child(i).ItemSubType == EtherCATDevice)
                    master = io.get_Child(i);
            if (master == null)
                master = io.CreateChild("Device " + (io.ChildCount + 1) + " (EtherCAT)", EtherCATDevice);
            newBoxType = "EL6201-0000";
            return master.CreateChild("Term " + (master.ChildCount + 1) + " (EL6201)", EtherCATBox);
        }

        /// <summary>
        /// Gives the new item what the System Manager knows from its description, then creates the
        /// extension that serves it and initialises it (Init3 where it has it, else Init).
        /// </summary>
        private void OnTreeItemCreated(ITcSmTreeItem item)
        {
            Describe((TcSmTreeItem)item);
            string progId = ExtensionProgId(item);
            if (progId == null)
                return;
            try
            {
                ITcSmExtension extension = (ITcSmExtension)Registry.CreateInstance(progId);
                if (extension is ITcSmExtension4 extension4)
                    extension4.Init3(item, SysMan);
                else
                    ((ITcSmExtension2)extension).Init(item);
                extensions[item] = extension;
            }
            catch (Exception ex)
            {
                Log?.Invoke(item.Name + ": " + progId + (IsMissing(ex) ? " is not there yet" : ": " + ex.Message));
                if (!IsMissing(ex))
                    Console.WriteLine(ex);
            }
        }

        /// <summary>True for the failure to create a class whose ProgId no part registers.</summary>
        public static bool IsMissing(Exception ex) => ex is COMException com && com.ErrorCode == unchecked((int)0x800401F3);

        /// <summary>
        /// What the System Manager takes from the descriptions of devices, terminals and modules: the
        /// module of a BACnet device (its class by sub type, its own net id) and of the BACnet items;
        /// a device's net id is the target's with the device number + 1 in the fifth byte (as
        /// BACnetDeviceConnection counts devices), given the BACnet device as a relative one
        /// (0.0.0.0.n.1) and the EtherCAT master as its AmsNetId; the EtherCAT address of a terminal
        /// (1000 + its position) and, for the EL6201, the variables of its control PDO, bits of the
        /// target's process image; the EL6201 answers its command objects (stubs/EL6201Terminal).
        /// </summary>
        private void Describe(TcSmTreeItem item)
        {
            ITcSmTreeItem parent = item.Parent;
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && deviceClasses.TryGetValue(item.ItemSubType, out uint classId) && ClassId(item) == 0)
                item.ConsumeXml(Module(classId, classId == 0x030A0002 ? "BACnet MS/TP Device" : "BACnet Device",
                    Param("TcIoOwnAmsNetId.netId", "Data", "00000000" + (parent.ChildCount + 1).ToString("X2") + "01") + Param("IoCaller", "Value", "0") +
                    // BBMDSettings: no BBMD, tables of 16 entries, TTL 1200 s, UDP port 47808; no BDT entries
                    Param("TcIoBACnetBBMDSettings", "Data", "000000000000000000000000100000001000000000000000B004C0BA")));
            if (item.ItemType == (int)TreeItemType.TREEITEMTYPE__BOX && ClassId(item) != 0)
                item.ConsumeXml(BACnetModule(ClassId(item)));
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && item.ItemSubType == EtherCATDevice)
            {
                string[] netId = SysMan.GetTargetNetId().Split('.');
                netId[4] = (parent.ChildCount + 1).ToString();
                item.ConsumeXml("<TreeItem><DeviceDef><AmsNetId>" + string.Join(".", netId) + "</AmsNetId></DeviceDef></TreeItem>");
            }
            if (item.ItemType != (int)TREEITEMTYPES.TREEITEMTYPE_BOX || parent.ItemSubType != EtherCATDevice)
                return;
            item.ConsumeXml("<TreeItem><EtherCAT><Slave><Info><PhysAddr>" + (1000 + parent.ChildCount) + "</PhysAddr></Info></Slave></EtherCAT></TreeItem>");
            if (newBoxType == null)
                return;
            item.ItemSubTypeName = newBoxType;
            newBoxType = null;
            if (!item.ItemSubTypeName.StartsWith("EL6201"))
                return;
            string[] controls = { "Auto Programming Enable", "Offline Mode", "Data Exchange Active", "Go Protected Mode",
                                  "Go Configuration Mode", "Power24 Mode", "M4-Slave Support" };
            for (int i = 0; i < controls.Length; i++)
                item.AddVar(1, controls[i]).ConsumeXml("<TreeItem><VarDef><AdsInfo><NetId>" + SysMan.GetTargetNetId() +
                    "</NetId><Port>300</Port><IndexGroup>61489</IndexGroup><IndexOffset>" + i + "</IndexOffset></AdsInfo></VarDef></TreeItem>");
            XmlDocument master = new XmlDocument();
            master.LoadXml(parent.ProduceXml());
            EL6201Terminal.Firmware.Attach(master.SelectSingleNode("/TreeItem/DeviceDef/AmsNetId").InnerText, 1000 + parent.ChildCount);
        }

        /// <summary>
        /// The module of a BACnet class: server (0110), client (0120), notification sink (0130), local
        /// objects (02tt, tt the object type) with a parameter per property of the type in the
        /// driver's description of the revision (030A: 9, else 6), remote objects (03tt, FFFF).
        /// </summary>
        private static string BACnetModule(uint classId)
        {
            uint cls = classId & 0xFFFF;
            if (cls == 0x0110)
                return Module(classId, "BACnet Server", Param("BACnetServerConfiguration.bacNetId", "Value", "0") +
                    Param("BACnetServerConfiguration.adsPort", "Value", "0") + Param("TcIoBACnetConfigurationId", "Data", "00000000000000000000000000000000") +
                    Param("TcIoBACnetPassword", "Data", ""));
            if (cls == 0x0120)
                return Module(classId, "BACnet Client", Param("BACnetClientConfiguration.bacNetId", "Value", "0") +
                    Param("BACnetClientConfiguration.adsPort", "Value", "0") + Param("BACnetClientConfiguration.ipAddr", "Value", "0"));
            if (cls == 0x0130)
                return Module(classId, "BACnet Notification Sink", Param("TcIoBACnetAdsPort", "Value", "0") + Param("TcIoBACnetProcessId", "Value", "0"));
            BACnetObjectType type = (BACnetObjectType)(cls & 0xFF);
            PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.ObjectName);
            BACnetDescription desc = BACnetRevisionVendorTable.onlineDescs[(415UL << 32) + (classId >> 16 == 0x030A ? 9u : 6u)];
            if (cls >> 8 != 2 || !desc.objs.ContainsKey(type))
                return Module(classId, cls == 0xFFFF ? "Remote Object" : "Remote" + type, Param("IsRemoteObj", "EnumText", "TRUE") +
                    Param("TcIoBACnetPropCfg_PropObjectIdentifier", "Value", "0") + Param("TcIoBACnetPropCfg_PropObjectType", "Value", ((uint)type).ToString()));
            string parameters = Param("IsRemoteObj", "EnumText", "FALSE");
            foreach (BACnetPropertyDescriptionEx prop in desc.objs[type].props.Values)
            {
                string name = "TcIoBACnetPropCfg_Prop" + prop.propId;
                switch (PropertyDescriptions.GetPropDesc(prop.propId).DispType((ushort)type))
                {
                    case DisplayType.DISPLAYTYPE_STRING:
                        parameters += Param(name, "String", "");
                        break;
                    case DisplayType.DISPLAYTYPE_BOOLEAN:
                        parameters += Param(name, "EnumText", "FALSE");
                        break;
                    case DisplayType.DISPLAYTYPE_OBJID:
                        // -1 marks a new object, which its extension gives an identifier.
                        parameters += Param(name, "Value", prop.propId == BACnetPropertyIdentifier.ObjectIdentifier ? "-1" : "0");
                        break;
                    case DisplayType.DISPLAYTYPE_OBJTYPE:
                        parameters += Param(name, "Value", ((uint)type).ToString());
                        break;
                    case DisplayType.DISPLAYTYPE_UINT:
                    case DisplayType.DISPLAYTYPE_FLOAT:
                    case DisplayType.DISPLAYTYPE_ENUM:
                    case DisplayType.DISPLAYTYPE_BITFIELD:
                        parameters += Param(name, "Value", "0");
                        break;
                    default:
                        parameters += Param(name, "Data", "");
                        break;
                }
            }
            return Module(classId, type.ToString(), parameters);
        }

        /// <summary>
        /// A parameter's declaration (the PTCID is filled in by Module) and its value, separated by
        /// '|'; a Data value is a byte array.
        /// </summary>
        private static string Param(string name, string kind, string value)
        {
            string type = kind == "String" ? "STRING(0)" : kind == "EnumText" ? "BOOL" : kind == "Data" ? "BYTE" : "UDINT";
            string array = kind == "Data" ? "<ArrayInfo><LBound>0</LBound><Elements>" + value.Length / 2 + "</Elements></ArrayInfo><BitSize>" + value.Length * 4 + "</BitSize>" : "";
            return "<Parameter><Name>" + name + "</Name><BaseType>" + type + "</BaseType><PTCID>#x{0:X8}</PTCID>" + array + "</Parameter>" +
                   "|<Value><Name>" + name + "</Name><" + kind + ">" + value + "</" + kind + "></Value>";
        }

        /// <summary>
        /// The module instance: name, class, the parameters (PTCIDs from 0x0100 in the class's
        /// revision) with their values, and empty Inputs and Outputs data areas.
        /// </summary>
        private static string Module(uint classId, string name, string parameters)
        {
            string declarations = "", values = "";
            string[] list = parameters.Split(new[] { "<Parameter>" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < list.Length; i++)
            {
                string[] parts = list[i].Split('|');
                declarations += string.Format("<Parameter>" + parts[0], (classId & 0xFFFF0000) + 0x0100 + i);
                values += parts[1];
            }
            return "<TreeItem><TcModuleInstance><Module><Name>" + name + "</Name><CTCID>#x" + classId.ToString("X8") + "</CTCID>" +
                   "<Parameters>" + declarations + "</Parameters><ParameterValues>" + values + "</ParameterValues>" +
                   "<DataAreas><DataArea><Name>Inputs</Name><ByteSize>0</ByteSize></DataArea><DataArea><Name>Outputs</Name><ByteSize>0</ByteSize></DataArea></DataAreas>" +
                   "</Module></TcModuleInstance></TreeItem>";
        }

        public ITcSmExtension Extension(ITcSmTreeItem item)
        {
            extensions.TryGetValue(item, out ITcSmExtension extension);
            return extension;
        }

        /// <summary>The ProgIds of the item's property pages, in the extension's order.</summary>
        public List<string> PageProgIds(ITcSmTreeItem item)
        {
            List<string> progIds = new List<string>();
            ITcSmExtension extension = Extension(item);
            if (extension == null)
                return progIds;
            int count = extension.ExtensionCount(EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE);
            for (int i = 0; i < count; i++)
            {
                try
                {
                    progIds.Add(extension.Extension(EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE, i));
                }
                catch (COMException)
                {
                    // An index that the extension counts but refuses (e.g. pages of a later revision).
                }
            }
            return progIds;
        }

        /// <summary>
        /// Creates the page of the ProgId for the item and initialises it; a ProgId that no part
        /// registers fails like an invalid class string.
        /// </summary>
        public Control CreatePage(ITcSmTreeItem item, string progId)
        {
            ITcSmExtensionPP page = (ITcSmExtensionPP)Registry.CreateInstance(progId);
            if (page is ITcSmExtensionPP2 page2)
                page2.Init2(SysMan, item, Extension(item), true, true, 0x409);
            else
                page.Init(SysMan, item, Extension(item));
            return (Control)page;
        }
    }
}
