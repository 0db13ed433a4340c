using System;
using System.IO;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.Library;
using Xunit;

namespace Tests.BACnet
{
    public class WbpTests
    {
        private static readonly Guid configId = new Guid("5d624bf3-e0e5-4648-9c6d-ff5beaa8775f");

        // A server's online data file in the format WbpReader reads: 4-byte tokens with their
        // data (version, config id, change set, database revision, the server's objects with
        // their properties), the byte sum of all before the checksum's value, and the end.
        private static byte[] WbpFile(uint objId, float presentValue)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(0u); w.Write(2u);
            w.Write(10u); w.Write(configId.ToByteArray());
            w.Write(9u); w.Write(7u);
            w.Write(11u); w.Write(5u);
            w.Write(1u); w.Write(12u);
            w.Write(2u); w.Write(objId); w.Write((byte)0);
            w.Write(3u); w.Write(85u); w.Write((uint)BACnetDataTypes.DataTypeReal); w.Write(1u); w.Write(4u); w.Write(1u); w.Write(presentValue);
            w.Write(8u);
            w.Write(7u);
            w.Write(4u);
            uint sum = 0;
            foreach (byte b in stream.ToArray())
                sum += b;
            w.Write(sum);
            w.Write(6u);
            return stream.ToArray();
        }

        // A .wbp file read back prints its header and its objects, named after the server's
        // objects, with their property values.
        [Fact]
        public void WbpFileReadBackPrintsItsEntries()
        {
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(new BACnetTree().AddDevice(), 12);
            BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogValue, 3u);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, WbpFile(new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 3).objId, 21.5f));
            TreeItemHelper objects = new TreeItemHelper();
            objects.InitObjList(server);

            WbpReader reader = new WbpReader();
            string text = reader.PrintWbpData(reader.Read(File.ReadAllBytes(file)), objects);

            Assert.Equal("File size     : 109\nInstance Id   : 12\nDatabase Rev. : 5\nData version  : 2\nChangeSet Id  : 7\n" +
                "Config Id     : " + configId + "\nObject Count  : 1\n\n   AnalogValue:3 (AV_3)\n         PresentValue : 21.5\n\n", text);
            File.Delete(file);
        }

        // A changed byte fails the checksum: what was read is still printed, marked invalid.
        [Fact]
        public void WrongChecksumMarksTheDataInvalid()
        {
            byte[] data = WbpFile(new BACnetObjectIdentifier(BACnetObjectType.AnalogValue, 3).objId, 21.5f);
            data[4] = 3;

            WbpServerData read = new WbpReader().Read(data);

            Assert.Equal(3u, read.version);
            Assert.Single(read.objList);
            Assert.Contains("INVALID DATA  : Error processing wbp file (invalid data)", new WbpReader().PrintWbpData(read, null));
        }
    }
}
