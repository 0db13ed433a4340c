using System.Runtime.InteropServices;
using AsiExtensionCtrl;
using SysManHost;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using Xunit;

namespace Tests.SysMan
{
    public class ExtensionInitTests
    {
        // The AS-i extension refuses any item but a box (the master's EtherCAT device here) with
        // E_INVALIDARG; the host's tests show it accepting the EL6201 box.
        [Fact]
        public void AsiExtensionServesBoxesOnly()
        {
            ITcSmTreeItem device = new TcSysManager().LookupTreeItem("TIID").CreateChild("Device 1 (EtherCAT)", ExtensionHost.EtherCATDevice);

            COMException e = Assert.Throws<COMException>(() => new AsiExtension().Init(device));
            Assert.Equal(unchecked((int)0x80070057), e.ErrorCode);
        }

        // The BACnet notification sink's Init gives a new sink (ADS port 0) its ADS port and
        // process id, writing them into the item's parameters, and names it; the item's next
        // ProduceXml holds them.
        [Fact]
        public void NotificationSinkInitWritesItsItem()
        {
            // The host gives the sink its module (ADS port and process id 0) but, joined by no
            // part, no extension: the test initialises one.
            ExtensionHost host = new ExtensionHost();
            ITcSmTreeItem sink = host.AddBACnetDevice(false).CreateChild("NotificationSink", 48, "", 0x030A0130);

            new BACnetNotificationSinkExtension().Init3(sink, host.SysMan);

            string xml = sink.ProduceXml();
            Assert.Contains("<ItemName>NSINK_10000 (Notification Sink)</ItemName>", xml);
            Assert.Contains("<Value><Name>TcIoBACnetAdsPort</Name><Value>1000</Value></Value>", xml);
            Assert.Contains("<Value><Name>TcIoBACnetProcessId</Name><Value>10000</Value></Value>", xml);
        }
    }
}
