using System;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace Tests.BACnet
{
    /// <summary>
    /// A System Manager tree over the stand-in that does the host's part for BACnet items: a new
    /// item gets the module instance of its class (the parameters of the class description, with
    /// default values, in the form XmlHelper.AddParameter* writes them), then the extension that
    /// serves it is created by ProgId and initialised (Init3): the device by its sub type, its
    /// items of type 48 by the low word of their class id (server 0110, client 0120, notification
    /// sink 0130, any other an object). The device's own net id is 127.0.0.1.2.1. Tests that build
    /// trees share the collection "BACnetTree": the extensions keep static state (object id checks
    /// that the PLC automapping turns off while it runs).
    /// </summary>
    public class BACnetTree
    {
        public readonly TcSysManager SysMan = new TcSysManager();
        private readonly ProgIdRegistry registry = new ProgIdRegistry();

        public BACnetTree()
        {
            registry.Register(typeof(BACnetDeviceExtension).Assembly);
            SysMan.TreeItemCreated += OnTreeItemCreated;
        }

        /// <summary>A device of revision 12 with a server of device id 12, made by the program's calls.</summary>
        public ITcSmTreeItem AddServer()
        {
            return BACnetDeviceConfiguration.CreateBACnetServer(BACnetExtension.CreateBACnetDeviceRev12(SysMan), 12);
        }

        private void OnTreeItemCreated(ITcSmTreeItem item)
        {
            bool device = item.ItemType == 2 && (item.ItemSubType == 131 || item.ItemSubType == 147);
            if (device)
                item.ConsumeXml("<TreeItem><TcModuleInstance><Module><CTCID>#x" + (item.ItemSubType == 131 ? "03060001" : "030A0001") + "</CTCID></Module></TcModuleInstance></TreeItem>");
            else if (item.ItemType != 48)
                return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml());
            XmlNode module = doc.SelectSingleNode("/TreeItem/TcModuleInstance/Module");
            if (module == null)
                return;
            uint classId = XmlHelper.GetCLSID(doc);
            module.AppendChild(doc.CreateElement("Name")).InnerText = "BACnet_" + (classId & 0xFFFF).ToString("X4");
            module.AppendChild(doc.CreateElement("Parameters"));
            module.AppendChild(doc.CreateElement("ParameterValues"));
            string progId = "BACnetExtensionCtrl.BACnetObjectExtension";
            switch (classId & 0xFFFF)
            {
                case 0x0001:
                    XmlHelper.AddParameterHexBin(doc, "TcIoOwnAmsNetId.netId", 0);
                    XmlHelper.WriteParameterHexData(doc, "TcIoOwnAmsNetId.netId", new byte[] { 0x7F, 0, 0, 1, 2, 1 });
                    progId = "BACnetExtensionCtrl.BACnetDeviceExtension";
                    break;
                case 0x0110:
                    AddServerOrClient(doc, "BACnetServerConfiguration");
                    XmlHelper.AddParameterHexBin(doc, "TcIoBACnetConfigurationId", 0);
                    XmlHelper.AddParameterBool(doc, "TcIoBACnetPersistSrvData", 0);
                    progId = "BACnetExtensionCtrl.BACnetServerExtension";
                    break;
                case 0x0120:
                    AddServerOrClient(doc, "BACnetClientConfiguration");
                    progId = "BACnetExtensionCtrl.BACnetClientExtension";
                    break;
                case 0x0130:
                    XmlHelper.AddParameterWord(doc, "TcIoBACnetAdsPort", 0);
                    XmlHelper.AddParameterUlong(doc, "TcIoBACnetProcessId", 0);
                    progId = "BACnetExtensionCtrl.BACnetNotificationSinkExtension";
                    break;
                default:
                    AddObject(doc, (ushort)(classId & 0xFF), (classId & 0xFF00) == 0x0300);
                    break;
            }
            item.ConsumeXml(doc.OuterXml);
            ((ITcSmExtension4)registry.CreateInstance(progId)).Init3(item, SysMan);
        }

        private static void AddServerOrClient(XmlDocument doc, string prefix)
        {
            XmlHelper.AddParameterUlong(doc, prefix + ".bacNetId", 0);
            XmlHelper.AddParameterWord(doc, prefix + ".adsPort", 0);
        }

        /// <summary>
        /// An object's class declares whether it is a client's (remote) object and a parameter per
        /// property its type supports; a server's new object has the identifier -1 (none yet).
        /// </summary>
        private static void AddObject(XmlDocument doc, ushort objType, bool remote)
        {
            XmlNode areas = doc.SelectSingleNode("//Module").AppendChild(doc.CreateElement("DataAreas"));
            foreach (string area in new[] { "Inputs", "Outputs" })
                areas.AppendChild(doc.CreateElement("DataArea")).InnerXml = "<Name>" + area + "</Name><ByteSize>0</ByteSize>";
            XmlHelper.AddParameterBool(doc, "IsRemoteObj", 0);
            XmlHelper.WriteParameterEnumValue(doc, "IsRemoteObj", remote.ToString());
            foreach (BACnetPropertyIdentifier prop in PropertyDescriptions.GetSupportedOnlineProps((BACnetObjectType)objType, false))
            {
                PropEntryDesc desc = PropertyDescriptions.GetPropDesc(prop);
                ulong ptcid = XmlHelper.GetRevCLSID(doc, 0x0100u + (uint)prop);
                switch (desc.DispType(objType))
                {
                    case DisplayType.DISPLAYTYPE_STRING:
                        XmlHelper.AddParameterString(doc, desc.xmlParaName, ptcid);
                        break;
                    case DisplayType.DISPLAYTYPE_UINT:
                    case DisplayType.DISPLAYTYPE_OBJID:
                    case DisplayType.DISPLAYTYPE_OBJTYPE:
                    case DisplayType.DISPLAYTYPE_ENUM:
                    case DisplayType.DISPLAYTYPE_BITFIELD:
                        XmlHelper.AddParameterUlong(doc, desc.xmlParaName, ptcid);
                        break;
                    case DisplayType.DISPLAYTYPE_FLOAT:
                        XmlHelper.AddParameterReal(doc, desc.xmlParaName, ptcid);
                        break;
                    case DisplayType.DISPLAYTYPE_BOOLEAN:
                        XmlHelper.AddParameterBool(doc, desc.xmlParaName, ptcid);
                        break;
                    default:
                        XmlHelper.AddParameterHexBin(doc, desc.xmlParaName, ptcid);
                        break;
                }
            }
            if (!remote)
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", -1);
        }
    }
}
