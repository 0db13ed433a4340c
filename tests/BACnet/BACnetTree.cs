using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;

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
        public readonly TcSysManager SysMan = new TcSysManager();
        private readonly ProgIdRegistry registry = new ProgIdRegistry();

        public BACnetTree()
        {
            registry.Register(typeof(BACnetDeviceExtension).Assembly);
            SysMan.TreeItemCreated += Created;
        }

        /// <summary>An IP device of revision 12 (sub type 147, class 0x030A0001) whose adapter has the MAC given.</summary>
        public ITcSmTreeItem AddDevice(string mac = "00 01 05 00 00 2A")
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            ITcSmTreeItem device = io.CreateChild("Device " + (io.ChildCount + 1) + " (BACnet Revision 12)", 147);
            device.ConsumeXml("<TreeItem><DeviceDef><Pnp><DeviceName>BACnet</DeviceName><DeviceData>" + mac.Replace(" ", "") + "</DeviceData></Pnp></DeviceDef></TreeItem>");
            return device;
        }

        /// <summary>
        /// An EtherCAT terminal of the product code given, under the coupler of the first EtherCAT
        /// master (both added if missing), with one variable; its path is the link target.
        /// </summary>
        public TcSmTreeItem AddTerminal(int productCode, int x, string varName, string varType)
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            ITcSmTreeItem master = Enumerable.Range(1, io.ChildCount).Select(i => io.get_Child(i)).FirstOrDefault(d => d.ItemSubType == 111)
                ?? io.CreateChild("Device " + (io.ChildCount + 1) + " (EtherCAT)", 111);
            ITcSmTreeItem coupler = master.ChildCount > 0 ? master.get_Child(1) : master.CreateChild("Term 1 (EK1100)", 9099);
            TcSmTreeItem terminal = (TcSmTreeItem)coupler.CreateChild("Term " + (coupler.ChildCount + 2), 9099);
            terminal.ProductCode = productCode;
            return Var(terminal, x, varName, varType);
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
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && item.ItemSubType == 147)
                item.ConsumeXml(Module(0x030A0001, "BACnet Device", Param("TcIoOwnAmsNetId.netId", "Data", "000000000201") + Param("IoCaller", "Value", "0")));
            else if (item.ItemType == (int)TreeItemType.TREEITEMTYPE__BOX)
                item.ConsumeXml(Describe(ClassId(item)));
            else
                return;
            string progId = "BACnetExtensionCtrl.BACnetObjectExtension";
            switch (ClassId(item) & 0xFFFF)
            {
                case 0x0001: progId = "BACnetExtensionCtrl.BACnetDeviceExtension"; break;
                case 0x0110: progId = "BACnetExtensionCtrl.BACnetServerExtension"; break;
                case 0x0120: progId = "BACnetExtensionCtrl.BACnetClientExtension"; break;
                case 0x0130: progId = "BACnetExtensionCtrl.BACnetNotificationSinkExtension"; break;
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
        /// Server (0110), client (0120), local objects (02tt, tt the object type) with a parameter
        /// per property of the type in the revision's description, remote objects (03tt, FFFF).
        /// </summary>
        private static string Describe(uint classId)
        {
            uint rev = classId >> 16 == 0x030A ? 9u : 6u;
            uint cls = classId & 0xFFFF;
            if (cls == 0x0110)
                return Module(classId, "BACnet Server", Param("BACnetServerConfiguration.bacNetId", "Value", "0") +
                    Param("BACnetServerConfiguration.adsPort", "Value", "0") + Param("TcIoBACnetConfigurationId", "Data", ""));
            if (cls == 0x0120)
                return Module(classId, "BACnet Client", Param("BACnetClientConfiguration.bacNetId", "Value", "0") +
                    Param("BACnetClientConfiguration.adsPort", "Value", "0") + Param("BACnetClientConfiguration.ipAddr", "Value", "0"));
            BACnetObjectType type = (BACnetObjectType)(cls & 0xFF);
            if (cls >> 8 != 2)
                return Module(classId, cls == 0xFFFF ? "Remote Object" : "Remote" + type, Param("IsRemoteObj", "EnumText", "TRUE") +
                    Param("TcIoBACnetPropCfg_PropObjectIdentifier", "Value", "0") + Param("TcIoBACnetPropCfg_PropObjectType", "Value", ((uint)type).ToString()));
            string parameters = Param("IsRemoteObj", "EnumText", "FALSE");
            PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.ObjectName);
            foreach (BACnetPropertyDescriptionEx prop in BACnetRevisionVendorTable.onlineDescs[(415UL << 32) + rev].objs[type].props.Values)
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

        /// <summary>A parameter's declaration (its PTCID the 0x0100 range of the class) and value; a Data value is a byte array.</summary>
        private static string Param(string name, string kind, string value)
        {
            string type = kind == "String" ? "STRING(0)" : kind == "EnumText" ? "BOOL" : kind == "Data" ? "BYTE" : "UDINT";
            string array = kind == "Data" ? "<ArrayInfo><LBound>0</LBound><Elements>" + value.Length / 2 + "</Elements></ArrayInfo><BitSize>" + value.Length * 4 + "</BitSize>" : "";
            return "<Parameter><Name>" + name + "</Name><BaseType>" + type + "</BaseType><PTCID>#x{0:X8}</PTCID>" + array + "</Parameter>" +
                   "|<Value><Name>" + name + "</Name><" + kind + ">" + value + "</" + kind + "></Value>";
        }

        private static string Module(uint classId, string name, string parameters)
        {
            string decls = "", values = "";
            string[] list = parameters.Split(new[] { "<Parameter>" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < list.Length; i++)
            {
                string[] parts = list[i].Split('|');
                decls += string.Format("<Parameter>" + parts[0], (classId & 0xFFFF0000) + 0x0100 + i);
                values += parts[1];
            }
            return "<TreeItem><TcModuleInstance><Module><Name>" + name + "</Name><CTCID>#x" + classId.ToString("X8") + "</CTCID>" +
                   "<Parameters>" + decls + "</Parameters><ParameterValues>" + values + "</ParameterValues>" +
                   "<DataAreas><DataArea><Name>Inputs</Name><ByteSize>0</ByteSize></DataArea><DataArea><Name>Outputs</Name><ByteSize>0</ByteSize></DataArea></DataAreas>" +
                   "</Module></TcModuleInstance></TreeItem>";
        }
    }
}
