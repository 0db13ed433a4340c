using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;

namespace Tests.BACnet
{
    /// <summary>
    /// The System Manager's part for the BACnet tests, over the stand-in tree: each new item gets
    /// the module instance the System Manager makes from the class descriptions of the BACnet
    /// driver (module name, parameters and their values under the names the code reads), then the
    /// extension that serves it, created by its ProgId and initialised as the host does.
    /// </summary>
    internal class BACnetTree
    {
        /// <summary>
        /// The test collection of the classes that build trees: they run one at a time, since the
        /// extensions keep state in statics (the naming mode, the checks an import suspends).
        /// </summary>
        public const string Collection = "BACnetTree";

        public readonly TcSysManager SysMan = new TcSysManager();
        private readonly ProgIdRegistry registry = new ProgIdRegistry();
        private byte netIdByte;

        public BACnetTree()
        {
            registry.Register(typeof(BACnetDeviceExtension).Assembly);
            SysMan.TreeItemCreated += Created;
        }

        /// <summary>
        /// An IP device of revision 12 (sub type 147, class 0x030A0001) whose adapter has the MAC
        /// given; its AMS net id is 0.0.0.0.n.1, the target's for the first four bytes.
        /// </summary>
        public ITcSmTreeItem AddDevice(byte n = 2, string mac = "00 01 05 00 00 2A")
        {
            netIdByte = n;
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            ITcSmTreeItem device = io.CreateChild("Device " + (io.ChildCount + 1) + " (BACnet Revision 12)", 147);
            device.ConsumeXml("<TreeItem><DeviceDef><Pnp><DeviceName>BACnet</DeviceName><DeviceData>" + mac.Replace(" ", "") + "</DeviceData></Pnp></DeviceDef></TreeItem>");
            return device;
        }

        /// <summary>
        /// An EtherCAT terminal of the product code given, under the coupler of the first EtherCAT
        /// master; both are added if missing.
        /// </summary>
        public TcSmTreeItem AddTerminal(int productCode)
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            ITcSmTreeItem master = Enumerable.Range(1, io.ChildCount).Select(i => io.get_Child(i)).FirstOrDefault(d => d.ItemSubType == 111)
                ?? io.CreateChild("Device " + (io.ChildCount + 1) + " (EtherCAT)", 111);
            ITcSmTreeItem coupler = master.ChildCount > 0 ? master.get_Child(1) : master.CreateChild("Term 1 (EK1100)", 9099);
            TcSmTreeItem terminal = (TcSmTreeItem)coupler.CreateChild("Term " + (coupler.ChildCount + 2), 9099);
            terminal.ProductCode = productCode;
            return terminal;
        }

        /// <summary>Seeds the stand-in ADS devices with the lines given (see README).</summary>
        public static void Seed(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            AmsRouter.LoadSeedFile(file);
            File.Delete(file);
        }

        /// <summary>A variable of the item (x 0 input, 1 output) of the IEC type given.</summary>
        public static TcSmTreeItem Var(TcSmTreeItem item, int x, string name, string type)
        {
            TcSmTreeItem v = item.AddVar(x, name);
            v.ConsumeXml("<TreeItem><VarDef><VarType>" + type + "</VarType><VarBitSize>" + (type == "BIT" ? 1 : 16) + "</VarBitSize></VarDef></TreeItem>");
            return v;
        }

        private void Created(ITcSmTreeItem item)
        {
            var module = new List<(string name, string kind, string value)>();
            uint classId = ClassId(item);
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && item.ItemSubType == 147)
            {
                classId = 0x030A0001;
                module.Add(("TcIoOwnAmsNetId.netId", "Data", "00000000" + netIdByte.ToString("X2") + "01"));
                module.Add(("IoCaller", "Value", "0"));
            }
            else if (item.ItemType != (int)TreeItemType.TREEITEMTYPE__BOX)
                return;
            string name = Describe(classId, module);
            string decls = "", values = "";
            for (int i = 0; i < module.Count; i++)
            {
                (string para, string kind, string value) = module[i];
                decls += "<Parameter><Name>" + para + "</Name><BaseType>" + (kind == "String" ? "STRING(0)" : kind == "EnumText" ? "BOOL" : kind == "Data" ? "BYTE" : "UDINT") +
                         "</BaseType><PTCID>#x" + ((classId & 0xFFFF0000) + 0x0100 + i).ToString("X8") + "</PTCID>" +
                         (kind == "Data" ? "<ArrayInfo><LBound>0</LBound><Elements>" + value.Length / 2 + "</Elements></ArrayInfo><BitSize>" + value.Length * 4 + "</BitSize>" : "") + "</Parameter>";
                values += "<Value><Name>" + para + "</Name><" + kind + ">" + value + "</" + kind + "></Value>";
            }
            item.ConsumeXml("<TreeItem><TcModuleInstance><Module><Name>" + name + "</Name><CTCID>#x" + classId.ToString("X8") + "</CTCID>" +
                "<Parameters>" + decls + "</Parameters><ParameterValues>" + values + "</ParameterValues><DataAreas>" +
                "<DataArea><Name>Inputs</Name><ByteSize>0</ByteSize></DataArea><DataArea><Name>Outputs</Name><ByteSize>0</ByteSize></DataArea>" +
                "</DataAreas></Module></TcModuleInstance></TreeItem>");

            string progId = "BACnetExtensionCtrl.BACnetObjectExtension";
            switch (classId & 0xFFFF)
            {
                case 0x0001: progId = "BACnetExtensionCtrl.BACnetDeviceExtension"; break;
                case 0x0110: progId = "BACnetExtensionCtrl.BACnetServerExtension"; break;
                case 0x0120: progId = "BACnetExtensionCtrl.BACnetClientExtension"; break;
            }
            object extension = registry.CreateInstance(progId);
            if (extension is ITcSmExtension4 extension4)
                extension4.Init3(item, SysMan);
            else
                ((ITcSmExtension2)extension).Init(item);
        }

        private static uint ClassId(ITcSmTreeItem item)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml());
            XmlNode id = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module/CTCID");
            return id == null ? 0 : Convert.ToUInt32(id.InnerText.Replace("#x", ""), 16);
        }

        /// <summary>
        /// The parameters (name, kind of value, value) of the class and its module name: the
        /// server (0110), the client (0120), local objects (02tt, tt the object type) with one
        /// parameter per property of the type in the revision's description, remote objects (03tt,
        /// FFFF) with their identifier and type.
        /// </summary>
        private static string Describe(uint classId, List<(string, string, string)> module)
        {
            uint cls = classId & 0xFFFF;
            BACnetObjectType type = (BACnetObjectType)(cls & 0xFF);
            switch (cls)
            {
                case 0x0001:
                    return "BACnet Device";
                case 0x0110:
                case 0x0120:
                    string config = cls == 0x0110 ? "BACnetServerConfiguration." : "BACnetClientConfiguration.";
                    module.Add((config + "bacNetId", "Value", "0"));
                    module.Add((config + "adsPort", "Value", "0"));
                    module.Add(cls == 0x0110 ? ("TcIoBACnetConfigurationId", "Data", "") : (config + "ipAddr", "Value", "0"));
                    return cls == 0x0110 ? "BACnet Server" : "BACnet Client";
            }
            module.Add(("IsRemoteObj", "EnumText", cls >> 8 == 2 ? "FALSE" : "TRUE"));
            if (cls >> 8 != 2)
            {
                module.Add(("TcIoBACnetPropCfg_PropObjectIdentifier", "Value", "0"));
                module.Add(("TcIoBACnetPropCfg_PropObjectType", "Value", ((uint)type).ToString()));
                return TreeItemNaming.GetRemoteObjSuffix(type).Trim(' ', '(', ')');
            }
            PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.ObjectName); // loads the descriptions
            foreach (BACnetPropertyDescriptionEx prop in BACnetRevisionVendorTable.onlineDescs[(415UL << 32) + (classId >> 16 == 0x030A ? 9u : 6u)].objs[type].props.Values)
            {
                string name = "TcIoBACnetPropCfg_Prop" + prop.propId;
                switch (PropertyDescriptions.GetPropDesc(prop.propId).DispType((ushort)type))
                {
                    case DisplayType.DISPLAYTYPE_STRING:
                        module.Add((name, "String", ""));
                        break;
                    case DisplayType.DISPLAYTYPE_BOOLEAN:
                        module.Add((name, "EnumText", "FALSE"));
                        break;
                    case DisplayType.DISPLAYTYPE_OBJID:
                        // -1: the object extension gives a new object its identifier
                        module.Add((name, "Value", prop.propId == BACnetPropertyIdentifier.ObjectIdentifier ? "-1" : "0"));
                        break;
                    case DisplayType.DISPLAYTYPE_OBJTYPE:
                        module.Add((name, "Value", ((uint)type).ToString()));
                        break;
                    case DisplayType.DISPLAYTYPE_UINT:
                    case DisplayType.DISPLAYTYPE_FLOAT:
                    case DisplayType.DISPLAYTYPE_ENUM:
                    case DisplayType.DISPLAYTYPE_BITFIELD:
                        module.Add((name, "Value", "0"));
                        break;
                    default:
                        module.Add((name, "Data", ""));
                        break;
                }
            }
            return TreeItemNaming.GetObjSuffix(type).Trim(' ', '(', ')');
        }
    }
}
