using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionControls;
using TwinCAT.BACnet.ExtensionHelper;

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

        // The description of the target's adapter (seed.txt) that the host gives the IP device.
        public const string AdapterDesc = "Stand-in Ethernet Adapter";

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
            SysMan.TreeItemDeleted += OnTreeItemDeleted;
            SysMan.DevicesReloaded += OnDevicesReloaded;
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
        public ITcSmTreeItem AddAsiMaster() => AddTerminal(EtherCATMaster(), "EL6201-0000");

        /// <summary>Adds an EL6861 terminal (BACnet MS/TP over RS-485) to the first EtherCAT master.</summary>
        public ITcSmTreeItem AddMsTpTerminal() => AddTerminal(EtherCATMaster(), "EL6861-0000");

        /// <summary>
        /// Adds EtherCAT I/O to the first EtherCAT master: a coupler with a terminal each of digital
        /// inputs, digital outputs, analog inputs and analog outputs.
        /// </summary>
        public ITcSmTreeItem AddEtherCATIo()
        {
            ITcSmTreeItem coupler = AddTerminal(EtherCATMaster(), "EK1100-0000");
            foreach (string type in new[] { "EL1002-0000", "EL2002-0000", "EL3102-0000", "EL4102-0000" })
                AddTerminal(coupler, type);
            return coupler;
        }

        private ITcSmTreeItem EtherCATMaster()
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            for (int i = 1; i <= io.ChildCount; i++)
                if (io.get_Child(i).ItemSubType == EtherCATDevice)
                    return io.get_Child(i);
            return io.CreateChild("Device " + (io.ChildCount + 1) + " (EtherCAT)", EtherCATDevice);
        }

        private ITcSmTreeItem AddTerminal(ITcSmTreeItem parent, string type)
        {
            newBoxType = type;
            return parent.CreateChild("Term " + (parent.ChildCount + 1) + " (" + type.Split('-')[0] + ")", EtherCATBox);
        }

        /// <summary>
        /// Adds a PLC project (of TwinCAT 2) whose project path is the TPY file given, with the
        /// variables the System Manager reads from it: the symbols of the PLC's inputs (index group
        /// 0xF020) and outputs (0xF030).
        /// </summary>
        public ITcSmTreeItem AddPlcProject(string tpy)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(tpy);
            TcSmTreeItem plc = (TcSmTreeItem)SysMan.LookupTreeItem("TIPC").CreateChild(Path.GetFileNameWithoutExtension(tpy), (int)TREEITEMTYPES.TREEITEMTYPE_IECLZS);
            plc.ConsumeXml("<TreeItem><PlcDef><ProjectPath>" + SecurityElement.Escape(tpy) + "</ProjectPath></PlcDef></TreeItem>");
            foreach (XmlNode symbol in doc.SelectNodes("//Symbols/Symbol[IGroup=61472 or IGroup=61488]"))
                plc.AddVar(symbol["IGroup"].InnerText == "61472" ? 0 : 1, symbol["Name"].InnerText).ConsumeXml("<TreeItem><VarDef><VarType>" +
                    symbol["Type"].InnerText + "</VarType><VarBitSize>" + symbol["BitSize"].InnerText + "</VarBitSize></VarDef></TreeItem>");
            return plc;
        }

        /// <summary>The object types of the revision of the BACnet server or client given, none for another item.</summary>
        public static IEnumerable<BACnetObjectType> ObjectTypes(ITcSmTreeItem item) =>
            item != null && (ExtensionProgId(item) == BACnetServerExtension || ExtensionProgId(item) == BACnetClientExtension) ? Description(item).objs.Keys : Enumerable.Empty<BACnetObjectType>();

        /// <summary>The driver's description of the item's revision.</summary>
        private static BACnetDescription Description(ITcSmTreeItem item)
        {
            // The first use of PropertyDescriptions fills the revisions' descriptions.
            PropertyDescriptions.GetPropDesc(BACnetPropertyIdentifier.ObjectName);
            return BACnetRevisionVendorTable.onlineDescs[(415UL << 32) + BACnetDescription.GetRevision(item)];
        }

        /// <summary>
        /// Adds an object of the type given: under a server a local one (class 02tt of the server's
        /// revision), which its extension names and numbers, under a client a remote one (03tt).
        /// </summary>
        public ITcSmTreeItem AddBACnetObject(ITcSmTreeItem parent, BACnetObjectType type)
        {
            uint local = ExtensionProgId(parent) == BACnetServerExtension ? 0x03060200u : 0x03060300u;
            return parent.CreateChild("", (int)TreeItemType.TREEITEMTYPE__BOX, "", XmlHelper.GetRevCLSID(parent, local + (uint)type));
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

        /// <summary>A deleted BACnet device's task (AsyncTaskId) goes with it.</summary>
        private void OnTreeItemDeleted(ITcSmTreeItem item)
        {
            if (ExtensionProgId(item) != BACnetDeviceExtension)
                return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml());
            string taskId = doc.SelectSingleNode("//ParameterValues/Value[Name='AsyncTaskId']/Value")?.InnerText;
            ITcSmTreeItem tasks = SysMan.LookupTreeItem("TIRT");
            for (int i = tasks.ChildCount; i >= 1; i--)
                if (((TcSmTreeItem)tasks.get_Child(i)).ItemId.ToString() == taskId)
                    tasks.DeleteChild(tasks.get_Child(i).Name);
        }

        /// <summary>
        /// A reload of the devices gives each BACnet device its configuration: the device runs each
        /// client at the client's ADS port, where the stand-in device serves the client that it
        /// answers for the client's device id (BACnetDeviceConnection.GetAdsPortByBACnetId). A device or
        /// port that the stand-in has not stays as it is.
        /// </summary>
        private void OnDevicesReloaded()
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            for (int i = 1; i <= io.ChildCount; i++)
            {
                ITcSmTreeItem device = io.get_Child(i);
                if (ExtensionProgId(device) != BACnetDeviceExtension)
                    continue;
                AmsNetId netId = BACnetDeviceConfiguration.GetAbsoluteTargetAmsNetId(BACnetExtension.GetXml(device), SysMan);
                BACnetDeviceConnection connection = new BACnetDeviceConnection(netId);
                for (int j = 1; j <= device.ChildCount; j++)
                {
                    if (ExtensionProgId(device.get_Child(j)) != BACnetClientExtension)
                        continue;
                    XmlDocument client = BACnetExtension.GetXml(device.get_Child(j));
                    try
                    {
                        AmsRouter.AddPort(netId.ToString(), connection.GetAdsPortByBACnetId(BACnetClientConfiguration.GetBACnetId(client)), BACnetClientConfiguration.GetAdsPort(client));
                    }
                    catch (AdsErrorException)
                    {
                    }
                }
                connection.Dispose();
            }
        }

        /// <summary>True for the failure to create a class whose ProgId no part registers.</summary>
        public static bool IsMissing(Exception ex) => ex is COMException com && com.ErrorCode == unchecked((int)0x800401F3);

        /// <summary>
        /// What the System Manager takes from the descriptions of devices, terminals and modules: the
        /// module of a BACnet device (its class by sub type, its own net id), its task, net id and adapter,
        /// and the modules of the BACnet items; a device's net id is the target's with the device
        /// number + 1 in the fifth byte (as BACnetDeviceConnection counts devices), given the BACnet
        /// device as a relative one (0.0.0.0.n.1) and the EtherCAT master as its AmsNetId; the
        /// EtherCAT address of a terminal (1000 + its position) and, for the EL6201, the variables
        /// of its control PDO, bits of the target's process image; the EL6201 answers its command
        /// objects (stubs/EL6201Terminal); the other terminals' product codes, variables and CoE
        /// init commands; the server's IoBusState outputs and the raw I/O value of a local object.
        /// </summary>
        private void Describe(TcSmTreeItem item)
        {
            ITcSmTreeItem parent = item.Parent;
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && deviceClasses.TryGetValue(item.ItemSubType, out uint classId) && ClassId(item) == 0)
            {
                int n = parent.ChildCount + 1;
                // The device gets a task of its own, which it names by the task's ItemId (AsyncTaskId), with a
                // plain default cycle time as the System Manager gives a new task (10 ms, in 100 ns units).
                TcSmTreeItem task = (TcSmTreeItem)SysMan.LookupTreeItem("TIRT").CreateChild(item.Name + " Task", 1);
                task.ConsumeXml("<TreeItem><TaskDef><CycleTime>100000</CycleTime></TaskDef></TreeItem>");
                item.ConsumeXml(Module(classId, classId == 0x030A0002 ? "BACnet MS/TP Device" : "BACnet Device",
                    new[] { ("TcIoOwnAmsNetId.netId", "Data", "00000000" + n.ToString("X2") + "01") }.Concat(parameters[0x0001]
                        .Select(p => p.name == "AsyncTaskId" ? (p.name, p.kind, task.ItemId.ToString()) : p))));
                // The MS/TP device's bus is an EtherCAT terminal, the IP device's an adapter: the
                // target's adapter of the seed, whose MAC gives the device's server the id 5.
                item.ConsumeXml("<TreeItem><DeviceDef><AmsNetId>0.0.0.0." + n + ".1</AmsNetId><AddressInfo>" + (classId == 0x030A0002 ?
                    "<Ecat><EtherCATDeviceId>0</EtherCATDeviceId></Ecat>" : "<Pnp><DeviceDesc>" + AdapterDesc + "</DeviceDesc><DeviceName></DeviceName><DeviceData>000105000005</DeviceData></Pnp>") +
                    "</AddressInfo></DeviceDef></TreeItem>");
            }
            uint moduleClass = item.ItemType == (int)TreeItemType.TREEITEMTYPE__BOX ? ClassId(item) : 0;
            if (moduleClass != 0)
                item.ConsumeXml(BACnetModule(item, moduleClass));
            if ((moduleClass & 0xFFFF) == 0x0110)
                item.ConsumeXml(ioBusState);
            // A local object whose type has a raw I/O value (analog and binary inputs and outputs)
            // has it as its first process data, which the I/O automapping links with a channel
            // (BACnetServerSettings.CreateMappingObj).
            BACnetObjectType type = (BACnetObjectType)(moduleClass & 0xFF);
            BACnetObjectDescriptionEx objDesc = null;
            if ((moduleClass & 0xFF00) == 0x0200)
                Description(item).objs.TryGetValue(type, out objDesc);
            BACnetPropertyDescriptionEx raw = objDesc?.props.Values.FirstOrDefault(p => p.propId.ToString().StartsWith("RawIo") && p.propId.ToString().EndsWith("Value"));
            if (raw != null || (moduleClass & 0xFF00) == 0x0300)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(item.ProduceXml());
                // A remote object is its type's instance 0 until it is given its identifier.
                if (raw == null)
                    XmlHelper.WriteParameterValue(doc, "TcIoBACnetPropCfg_PropObjectIdentifier", (uint)type << 22);
                else if (raw.bIsPdOut)
                    ProcessDataServerCfg.AddOutputSymbol(doc, (ushort)raw.propId, (ushort)type, false);
                else
                    ProcessDataServerCfg.AddInputSymbol(doc, (ushort)raw.propId, (ushort)type, false);
                item.ConsumeXml(doc.OuterXml);
            }
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE && item.ItemSubType == EtherCATDevice)
            {
                string[] netId = SysMan.GetTargetNetId().Split('.');
                netId[4] = (parent.ChildCount + 1).ToString();
                item.ConsumeXml("<TreeItem><DeviceDef><AmsNetId>" + string.Join(".", netId) + "</AmsNetId></DeviceDef></TreeItem>");
            }
            if (item.ItemType != (int)TREEITEMTYPES.TREEITEMTYPE_BOX || (parent.ItemSubType != EtherCATDevice && parent.ItemSubType != EtherCATBox))
                return;
            item.ConsumeXml("<TreeItem><EtherCAT><Slave><Info><PhysAddr>" + (1000 + parent.ChildCount) + "</PhysAddr></Info></Slave></EtherCAT></TreeItem>");
            if (newBoxType == null)
                return;
            item.ItemSubTypeName = newBoxType;
            newBoxType = null;
            if (terminals.TryGetValue(item.ItemSubTypeName, out (int productCode, string inputs, string outputs) terminal))
            {
                // Its process data in the target's process image (port 300, index groups 0xF021
                // inputs and 0xF031 outputs), two bytes a variable from 256 * its item id.
                item.ProductCode = terminal.productCode;
                item.ConsumeXml("<TreeItem><EtherCAT><Slave><Mailbox><CoE><InitCmds /></CoE></Mailbox></Slave></EtherCAT></TreeItem>");
                string[][] vars = { terminal.inputs.Split(';'), terminal.outputs.Split(';') };
                for (int x = 0; x < 2; x++)
                    for (int i = 0; i < vars[x].Length && vars[x][i] != ""; i++)
                        item.AddVar(x, vars[x][i].Split(':')[0]).ConsumeXml("<TreeItem><VarDef><VarType>" + vars[x][i].Split(':')[1] + "</VarType><AdsInfo><NetId>" + SysMan.GetTargetNetId() +
                            "</NetId><Port>300</Port><IndexGroup>" + (0xF021 + 16 * x) + "</IndexGroup><IndexOffset>" + (256 * item.ItemId + 2 * i) + "</IndexOffset></AdsInfo></VarDef></TreeItem>");
            }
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

        // The parameters of the BACnet modules as the driver's class descriptions declare them, by
        // the low word of the class id (0x0200 for every local object, 0x0300 for every remote
        // one): name, kind of value (Value a number, EnumText a BOOL, Data bytes in hex) and
        // default. They are those that the extensions and pages read and write as given; those
        // that they add where missing (queues, MS/TP, routing, UDP port, sink client, optional
        // properties, ...) are optional and left out.
        private static readonly Dictionary<uint, (string name, string kind, string value)[]> parameters = new Dictionary<uint, (string, string, string)[]>
        {
            // Devices (IP and MS/TP), besides their own net id: their task (given when described,
            // priority 0 as the task's), IP settings and time of the OS; BBMD settings: no BBMD,
            // tables of 16 entries, TTL 1200 s, UDP port 47808, no BDT entries.
            { 0x0001, new[] { ("IoCaller", "Value", "0"), ("AsyncTaskId", "Value", "0"), ("AsyncTaskPrio", "Value", "0"),
                ("TcIoIpSettings.IpAddress", "Value", "0"), ("TcIoIpSettings.SubnetMask", "Value", "0"), ("TcIoIpSettings.Gateway", "Value", "0"),
                ("TcIoIpSettings.ManualSettings", "EnumText", "FALSE"), ("TcIoBACnetUseOsTimeCfg", "EnumText", "TRUE"),
                ("TcIoBACnetDaySavingsState", "EnumText", "FALSE"), ("TcIoBACnetUtcOffset", "Value", "0"),
                ("TcIoBACnetBBMDSettings", "Data", "000000000000000000000000100000001000000000000000B004C0BA") } },
            // Server: id and ADS port (given by its extension), configuration id, password, no
            // persistence of online data.
            { 0x0110, new[] { ("BACnetServerConfiguration.bacNetId", "Value", "0"), ("BACnetServerConfiguration.adsPort", "Value", "0"),
                ("TcIoBACnetConfigurationId", "Data", "00000000000000000000000000000000"), ("TcIoBACnetPassword", "Data", ""),
                ("TcIoBACnetPersistSrvData", "EnumText", "FALSE"), ("TcIoBACnetUseUSV", "EnumText", "FALSE"), ("TcIoBACnetPersistInterval", "Value", "0") } },
            // Client: the remote device's id and IP address, ADS port (given when created).
            { 0x0120, new[] { ("BACnetClientConfiguration.bacNetId", "Value", "0"), ("BACnetClientConfiguration.adsPort", "Value", "0"),
                ("BACnetClientConfiguration.ipAddr", "Value", "0") } },
            // Notification sink: ADS port and process id (given by its extension), queues of 16
            // notifications, no automatic acknowledgement, no COV subscriptions.
            { 0x0130, new[] { ("TcIoBACnetAdsPort", "Value", "0"), ("TcIoBACnetProcessId", "Value", "0"),
                ("EventNotificatonListSize", "Value", "16"), ("CovNotificatonListSize", "Value", "16"),
                ("TcIoBACnetEventAutoAck", "EnumText", "FALSE"), ("TcIoBACnetCovAutoAck", "EnumText", "FALSE"), ("CovSubsscriptions", "Data", "") } },
            // Dynamic objects (created online, found by a scan): identifier and type (given by
            // the server's page or extension).
            { 0x02FE, new[] { ("IsRemoteObj", "EnumText", "FALSE"), ("TcIoBACnetIsDynamicObj", "EnumText", "TRUE"),
                ("TcIoBACnetPropCfg_PropObjectIdentifier", "Value", "0"), ("TcIoBACnetPropCfg_PropObjectType", "Value", "0") } },
            // Objects: the configuration of their process data (none), besides their properties.
            { 0x0200, new[] { ("IsRemoteObj", "EnumText", "FALSE"), ("TcIoBACnetPdInCfg", "Data", ""), ("TcIoBACnetPdOutCfg", "Data", "") } },
            { 0x0300, new[] { ("IsRemoteObj", "EnumText", "TRUE"), ("TcIoBACnetPropCfg_PropObjectIdentifier", "Value", "0"),
                ("TcIoBACnetClientPdInCfg", "Data", ""), ("TcIoBACnetClientPdOutCfg", "Data", "") } },
        };

        // The server's outputs: the states of the I/O buses that its automappings map (8 at most,
        // BACnetServerSettings.GetFreeIoBusId), each its coupler's and its box's state, which the
        // mappings link (LinkCouplerState, LinkBoxState), after two bytes.
        private const string ioBusState = "<TreeItem><TcModuleInstance><Module><DataTypes>" +
            "<DataType><Name>IoBusStateEntry</Name><BitSize>32</BitSize><SubItem><Name>couplerState</Name><Type>UINT</Type><BitSize>16</BitSize><BitOffs>0</BitOffs></SubItem>" +
            "<SubItem><Name>boxState</Name><Type>UINT</Type><BitSize>16</BitSize><BitOffs>16</BitOffs></SubItem></DataType>" +
            "<DataType><Name GUID=\"{5A1C3E0B-2F44-4C59-9B0E-6D1F0A7E2C11}\">IoBusStateArr</Name><BitSize>256</BitSize><BaseType>IoBusStateEntry</BaseType><ArrayInfo><LBound>0</LBound><Elements>8</Elements></ArrayInfo></DataType>" +
            "</DataTypes><DataAreas><DataArea><Name>Inputs</Name><ByteSize>0</ByteSize></DataArea><DataArea><Name>Outputs</Name><ByteSize>34</ByteSize>" +
            "<Symbol><Name>IoBusState</Name><BaseType GUID=\"{5A1C3E0B-2F44-4C59-9B0E-6D1F0A7E2C11}\">IoBusStateArr</BaseType><BitSize>256</BitSize><BitOffs>16</BitOffs></Symbol>" +
            "</DataArea></DataAreas></Module></TcModuleInstance></TreeItem>";

        // The EtherCAT terminals that the host adds: product code (its high word the terminal's
        // number, whose thousands the I/O automapping takes for the kind of its channels:
        // 1 digital inputs, 2 digital outputs, 3 analog inputs, 4 analog outputs; a coupler by its
        // code), inputs and outputs (name:type, separated by ';'), with each terminal's working
        // counter and state.
        private static readonly Dictionary<string, (int productCode, string inputs, string outputs)> terminals = new Dictionary<string, (int, string, string)>
        {
            { "EK1100-0000", (0x04602C22, "State:UINT;WcState:BIT;InfoData:UINT;EcatState:UINT", "") },
            { "EL1002-0000", (0x03EA3052, "Input 1:BIT;Input 2:BIT;WcState:BIT;State:UINT", "") },
            { "EL2002-0000", (0x07D23052, "WcState:BIT;State:UINT", "Output 1:BIT;Output 2:BIT") },
            { "EL3102-0000", (0x0C1E3052, "Status 1:USINT;Value 1:INT16;Status 2:USINT;Value 2:INT16;WcState:BIT;State:UINT", "") },
            { "EL4102-0000", (0x10063052, "WcState:BIT;State:UINT", "Value 1:INT16;Value 2:INT16") },
            { "EL6861-0000", (0x1ACD3052, "Status:UINT;WcState:BIT;State:UINT", "Ctrl:UINT") },
        };

        /// <summary>
        /// The module of a BACnet class: server (0110), client (0120), notification sink (0130), local
        /// objects (02tt, tt the object type) with a parameter per property of the type in the
        /// driver's description of the item's revision, dynamic objects (02FE) and remote objects
        /// (03tt, FFFF) with their identifier and type.
        /// </summary>
        private static string BACnetModule(ITcSmTreeItem item, uint classId)
        {
            uint cls = classId & 0xFFFF;
            if (cls == 0x0110 || cls == 0x0120 || cls == 0x0130)
                return Module(classId, cls == 0x0110 ? "BACnet Server" : cls == 0x0120 ? "BACnet Client" : "BACnet Notification Sink", parameters[cls]);
            if (cls == 0x02FE)
                return Module(classId, "Dynamic Object", parameters[cls]);
            BACnetObjectType type = (BACnetObjectType)(cls & 0xFF);
            BACnetDescription desc = Description(item);
            if (cls >> 8 != 2 || !desc.objs.ContainsKey(type))
                return Module(classId, cls == 0xFFFF ? "Remote Object" : "Remote" + type, parameters[0x0300].Append(("TcIoBACnetPropCfg_PropObjectType", "Value", ((uint)type).ToString())));
            var properties = new List<(string, string, string)>(parameters[0x0200]);
            foreach (BACnetPropertyDescriptionEx prop in desc.objs[type].props.Values)
            {
                PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc(prop.propId);
                string kind = "Data", value = "";
                switch (propDesc.DispType((ushort)type))
                {
                    case DisplayType.DISPLAYTYPE_STRING:
                        kind = "String";
                        break;
                    case DisplayType.DISPLAYTYPE_BOOLEAN:
                        kind = "EnumText";
                        value = "FALSE";
                        break;
                    case DisplayType.DISPLAYTYPE_OBJID:
                    case DisplayType.DISPLAYTYPE_OBJTYPE:
                    case DisplayType.DISPLAYTYPE_UINT:
                    case DisplayType.DISPLAYTYPE_FLOAT:
                    case DisplayType.DISPLAYTYPE_ENUM:
                    case DisplayType.DISPLAYTYPE_BITFIELD:
                        kind = "Value";
                        value = "0";
                        break;
                    case DisplayType.DISPLAYTYPE_DATETIME:
                    case DisplayType.DISPLAYTYPE_STRUCT:
                        // A date, time or structure holds the bytes of its type, zeros.
                        Type data = propDesc.GetDotNetType((ushort)type);
                        if (data.IsValueType && !propDesc.isArray((ushort)type))
                            value = new string('0', 2 * Marshal.SizeOf(data));
                        break;
                    case DisplayType.DISPLAYTYPE_LIST:
                        // A weekly schedule holds seven empty days, as the code builds it; other lists none.
                        if (propDesc.GetDotNetType((ushort)type) == typeof(BACnetDailyScheduleList))
                            value = BitConverter.ToString(new BACnetDailyScheduleList().GetStreamData()).Replace("-", "");
                        break;
                }
                // A new object has the identifier -1, which its extension replaces, and the type of its class.
                if (prop.propId == BACnetPropertyIdentifier.ObjectIdentifier)
                    value = "-1";
                else if (prop.propId == BACnetPropertyIdentifier.ObjectType)
                    value = ((uint)type).ToString();
                properties.Add(("TcIoBACnetPropCfg_Prop" + prop.propId, kind, value));
            }
            return Module(classId, type.ToString(), properties);
        }

        /// <summary>
        /// The module instance: name, class, the parameters' declarations (PTCIDs from 0x0100 in the
        /// class's revision; a Data parameter is a byte array) and values, and empty Inputs and
        /// Outputs data areas.
        /// </summary>
        private static string Module(uint classId, string name, IEnumerable<(string name, string kind, string value)> parameters)
        {
            string declarations = "", values = "";
            uint ptcid = (classId & 0xFFFF0000) + 0x0100;
            foreach ((string para, string kind, string value) in parameters)
            {
                string type = kind == "String" ? "STRING(0)" : kind == "EnumText" ? "BOOL" : kind == "Data" ? "BYTE" : "UDINT";
                declarations += "<Parameter><Name>" + para + "</Name><BaseType>" + type + "</BaseType><PTCID>#x" + (ptcid++).ToString("X8") + "</PTCID>" +
                    (kind == "Data" ? "<ArrayInfo><LBound>0</LBound><Elements>" + value.Length / 2 + "</Elements></ArrayInfo><BitSize>" + value.Length * 4 + "</BitSize>" : "") + "</Parameter>";
                values += "<Value><Name>" + para + "</Name><" + kind + ">" + value + "</" + kind + "></Value>";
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
