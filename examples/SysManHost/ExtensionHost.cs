using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;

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

        private static readonly XmlDocument moduleClasses = LoadModuleClasses();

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

        private static XmlDocument LoadModuleClasses()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(typeof(ExtensionHost).Assembly.GetManifestResourceStream("SysManHost.ModuleClasses.xml"));
            return doc;
        }

        /// <summary>
        /// What the System Manager takes from the descriptions of devices and terminals: the module
        /// class of a BACnet device and the module of a class (ModuleClasses.xml); the AmsNetId of an EtherCAT master (its device number + 1 in
        /// the fifth byte of the target's net id, as BACnetDeviceConnection counts devices); the
        /// EtherCAT address of a terminal (1000 + its position) and, for the EL6201, the variables
        /// of its control PDO, bits of the target's process image.
        /// </summary>
        private void Describe(TcSmTreeItem item)
        {
            ITcSmTreeItem parent = item.Parent;
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && deviceClasses.TryGetValue(item.ItemSubType, out uint classId) && ClassId(item) == 0)
                item.ConsumeXml("<TreeItem><TcModuleInstance><Module><CTCID>#x" + classId.ToString("X8") + "</CTCID></Module></TcModuleInstance></TreeItem>");
            if (ClassId(item) != 0)
                DescribeModule(item, ClassId(item));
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
        }

        /// <summary>
        /// The module's name and its parameters, declared and with their defaults, from the entries
        /// of ModuleClasses.xml that match the class id's low word; the longest Id names the module.
        /// </summary>
        private static void DescribeModule(ITcSmTreeItem item, uint classId)
        {
            string id = (classId & 0xFFFF).ToString("X4");
            XmlDocument doc = new XmlDocument();
            XmlElement module = (XmlElement)doc.AppendChild(doc.CreateElement("TreeItem"))
                .AppendChild(doc.CreateElement("TcModuleInstance")).AppendChild(doc.CreateElement("Module"));
            XmlNode name = module.AppendChild(doc.CreateElement("Name"));
            XmlNode parameters = module.AppendChild(doc.CreateElement("Parameters"));
            XmlNode values = module.AppendChild(doc.CreateElement("ParameterValues"));
            foreach (XmlElement entry in moduleClasses.SelectNodes("/ModuleClasses/Class"))
            {
                if (!id.StartsWith(entry.GetAttribute("Id")))
                    continue;
                if (entry.GetAttribute("Id").Length == 4 || name.InnerText == "")
                    name.InnerText = entry.GetAttribute("Name");
                foreach (XmlElement p in entry.SelectNodes("Parameter"))
                {
                    XmlNode declaration = parameters.AppendChild(doc.CreateElement("Parameter"));
                    declaration.AppendChild(doc.CreateElement("Name")).InnerText = p.GetAttribute("Name");
                    declaration.AppendChild(doc.CreateElement("BaseType")).InnerText = p.GetAttribute("BaseType");
                    XmlNode value = values.AppendChild(doc.CreateElement("Value"));
                    value.AppendChild(doc.CreateElement("Name")).InnerText = p.GetAttribute("Name");
                    foreach (string kind in new[] { "Value", "EnumText", "String", "Data" })
                        if (p.HasAttribute(kind))
                            value.AppendChild(doc.CreateElement(kind)).InnerText = p.GetAttribute(kind);
                    if (p.HasAttribute("Data"))
                    {
                        int bytes = p.GetAttribute("Data").Length / 2;
                        declaration.AppendChild(doc.CreateElement("ArrayInfo")).AppendChild(doc.CreateElement("Elements")).InnerText = bytes.ToString();
                        declaration.AppendChild(doc.CreateElement("BitSize")).InnerText = (bytes * 8).ToString();
                    }
                }
            }
            if (name.InnerText != "")
                item.ConsumeXml(doc.OuterXml);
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
