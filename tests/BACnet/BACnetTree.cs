using System;
using System.IO;
using System.Linq;
using System.Xml;
using SysManHost;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.ExtensionHelper;

namespace Tests.BACnet
{
    /// <summary>
    /// The System Manager's part for the BACnet tests: the host example's ExtensionHost, which
    /// gives each new item its module and the extension that serves it; an extension that fails
    /// fails the test.
    /// </summary>
    internal class BACnetTree
    {
        public readonly ExtensionHost Host = new ExtensionHost(typeof(BACnetDeviceExtension).Assembly);

        public TcSysManager SysMan => Host.SysMan;

        public BACnetTree()
        {
            Host.Log += message => throw new InvalidOperationException(message);
        }

        /// <summary>
        /// An IP device of revision 12 whose adapter has the MAC given; its AMS net id is
        /// 0.0.0.0.n.1, the target's for the first four bytes, so that the tests' devices stay
        /// apart in the ADS stand-in.
        /// </summary>
        public ITcSmTreeItem AddDevice(byte n = 2, string mac = "00 01 05 00 00 2A")
        {
            ITcSmTreeItem device = Host.AddBACnetDevice(false);
            device.ConsumeXml("<TreeItem><DeviceDef><AddressInfo><Pnp><DeviceData>" + mac.Replace(" ", "") + "</DeviceData></Pnp></AddressInfo></DeviceDef></TreeItem>");
            Set(device, "TcIoOwnAmsNetId.netId", "#00000000" + n.ToString("X2") + "01");
            // The host initialised the device's extension with the net id it gave the device; it
            // reads the device's settings again.
            ((ITcSmExtension4)Host.Extension(device)).Init3(device, SysMan);
            return device;
        }

        /// <summary>
        /// Sets parameters of the item's module, pairs of name and value: a value "#..." is hex
        /// data, any other the text of the parameter's value.
        /// </summary>
        public static ITcSmTreeItem Set(ITcSmTreeItem item, params string[] values)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(item.ProduceXml());
            for (int i = 0; i < values.Length; i += 2)
            {
                if (values[i + 1].StartsWith("#"))
                    doc.WriteParameterHexData(values[i], XmlHelper.StringToByteArr(values[i + 1].Substring(1)));
                else
                    doc.SelectSingleNode("//ParameterValues/Value[Name='" + values[i] + "']/*[2]").InnerText = values[i + 1];
            }
            item.ConsumeParameterValues(doc);
            return item;
        }

        /// <summary>
        /// An EtherCAT terminal of the product code given, under the coupler of the first EtherCAT
        /// master; both are added if missing.
        /// </summary>
        public TcSmTreeItem AddTerminal(int productCode)
        {
            ITcSmTreeItem io = SysMan.LookupTreeItem("TIID");
            ITcSmTreeItem master = Enumerable.Range(1, io.ChildCount).Select(i => io.get_Child(i)).FirstOrDefault(d => d.ItemSubType == ExtensionHost.EtherCATDevice)
                ?? io.CreateChild("Device " + (io.ChildCount + 1) + " (EtherCAT)", ExtensionHost.EtherCATDevice);
            ITcSmTreeItem coupler = master.ChildCount > 0 ? master.get_Child(1) : master.CreateChild("Term 1 (EK1100)", ExtensionHost.EtherCATBox);
            TcSmTreeItem terminal = (TcSmTreeItem)coupler.CreateChild("Term " + (coupler.ChildCount + 2), ExtensionHost.EtherCATBox);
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
    }
}
