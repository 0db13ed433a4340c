/*
 * Checks that OnlineDataTransfer copies values the device reports into the server's configuration
 * of one Analog Input object. The test builds a device with a server and AI 1 in a BACnetTree, and
 * seeds the device's answers with BACnetTree.Seed. It then runs the transfer and reads the
 * object's properties back through BACnetObjectConfiguration.ReadProperty.
 */
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using Xunit;

namespace Tests.BACnet
{
    public class OnlineDataTests
    {
        // The values the device reports as changed (present value and description of AI 1) are
        // transferred into the server's configuration; a value it does not report (units) is not.
        [Fact]
        public void ChangedOnlineDataIsTransferredIntoTheConfiguration()
        {
            BACnetTree tree = new BACnetTree();
            ITcSmTreeItem server = BACnetDeviceConfiguration.CreateBACnetServer(tree.AddDevice(5), 45);
            ITcSmTreeItem ai = BACnetServerConfiguration.CreateObject(server, BACnetObjectType.AnalogInput, 1u);
            BACnetTree.Seed("127.0.0.1.5.1 1000 0x83C00000 1 55000000 02000000 1C000000 02000000 75000000 00000000",
                            "127.0.0.1.5.1 1000 0x80000055 1 0000AC41",
                            "127.0.0.1.5.1 1000 0x8000001C 1 526F6F6D",
                            "127.0.0.1.5.1 1000 0x80000075 1 3E000000");

            // The transfer returns the number of values it took over, 2 here: present value and
            // description.
            Assert.Equal(2u, BACnetServerConfiguration.OnlineDataTransfer(tree.SysMan, server, false, false, true));
            Assert.Equal(21.5f, BACnetObjectConfiguration.ReadProperty(ai, BACnetPropertyIdentifier.PresentValue));
            Assert.Equal("Room", BACnetObjectConfiguration.ReadProperty<string>(ai, BACnetPropertyIdentifier.Description));
            // ReadProperty without a type argument returns an object, so Units is compared after
            // Convert.ToUInt32 rather than by type.
            Assert.Equal(0u, System.Convert.ToUInt32(BACnetObjectConfiguration.ReadProperty(ai, BACnetPropertyIdentifier.Units)));
        }
    }
}
