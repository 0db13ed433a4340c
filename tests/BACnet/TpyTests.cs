using System.IO;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using Xunit;

namespace Tests.BACnet
{
    public class TpyTests
    {
        // Both builders write one TPY per child of the device (here the server); its routing
        // info is the device's own net id (0.0.0.0.2.1, which the target completes) and the
        // server's ADS port, and every object gets a symbol per online property, addressed by
        // property (IGroup) and object id (IOffset). The older builder names the symbols after
        // the whole tree item name.
        [Fact]
        public void TpyOfAServerHoldsItsObjects()
        {
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(new BACnetTree().AddDevice(), 12);
            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogValue, 3u);
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);

            new TwinCAT.BACnet.BACnetTpyGenerator.TpyFileBuilder().Generate(Path.Combine(dir, "new.tpy"), server.Parent);
            new TwinCAT.BACnet.BACnetTpyGeneratorOld.TpyFileBuilder().Generate(Path.Combine(dir, "old.tpy"), server.Parent);

            foreach (string file in new[] { "new_1.tpy", "old_1.tpy" })
            {
                XmlDocument tpy = new XmlDocument();
                tpy.Load(Path.Combine(dir, file));
                Assert.Equal("0.0.0.0.2.1", tpy.SelectSingleNode("//AdsInfo/NetId").InnerText);
                Assert.Equal("1000", tpy.SelectSingleNode("//AdsInfo/Port").InnerText);
                string name = file == "new_1.tpy" ? "AV_3" : "AV_3_(BACnet_Analog_Value_Object)";
                XmlNode symbol = tpy.SelectSingleNode("//Symbols/Symbol[Name='" + name + ".PresentValue']");
                Assert.Equal("REAL", symbol.SelectSingleNode("Type").InnerText);
                Assert.Equal((0x80000000u + 85).ToString(), symbol.SelectSingleNode("IGroup").InnerText);
                Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 3).objId.ToString(), symbol.SelectSingleNode("IOffset").InnerText);
                Assert.Equal("AV", symbol.SelectSingleNode("BACnetType").InnerText);
            }
            Directory.Delete(dir, true);
        }

        // The time stamp type of the TPY is as long as its members (choice and date with time),
        // a third of the array of the three event time stamps.
        [Fact]
        public void TimeStampTypeIsAsLongAsItsMembers()
        {
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(new BACnetTree().AddDevice(48), 48);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tpy");

            new TwinCAT.BACnet.BACnetTpyGenerator.TpyFileBuilder().Generate(file, server.Parent);

            XmlDocument tpy = new XmlDocument();
            tpy.Load(file.Replace(".tpy", "_1.tpy"));
            Assert.Equal("96", tpy.SelectSingleNode("//DataTypes/DataType[Name='ST_BACnet_TimeStamp']/BitSize").InnerText);
            Assert.Equal("288", tpy.SelectSingleNode("//DataTypes/DataType[Name='ARRAY [1..3] OF ST_BACnet_TimeStamp']/BitSize").InnerText);
            File.Delete(file.Replace(".tpy", "_1.tpy"));
        }
    }
}
