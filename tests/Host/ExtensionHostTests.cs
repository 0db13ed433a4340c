using AsiExtensionCtrl;
using SysManHost;
using TCatSysManagerLib;
using TwinCAT.BACnet;
using Xunit;

namespace Tests.Host
{
    public class ExtensionHostTests
    {
        // The host creates the AS-i master's box through the extension that serves it (the EL6201
        // terminal), which accepts it, and asks it for its page.
        [Fact]
        public void AsiMasterBoxJoinsThroughItsExtension()
        {
            ExtensionHost host = new ExtensionHost(typeof(AsiExtension).Assembly);
            ITcSmTreeItem box = host.AddAsiMaster();

            Assert.IsType<AsiExtension>(host.Extension(box));
            Assert.Equal(new[] { "AsiExtension.ExtensionPP" }, host.PageProgIds(box));
        }

        // An MS/TP device gets the module class of an MS/TP device, by which its extension names
        // the MS/TP page first.
        [Fact]
        public void MsTpDeviceJoinsThroughItsExtension()
        {
            ExtensionHost host = new ExtensionHost(typeof(BACnetDeviceExtension).Assembly);
            ITcSmTreeItem device = host.AddBACnetDevice(true);

            Assert.True(((BACnetDeviceExtension)host.Extension(device)).m_bIsMsTpDevice);
            Assert.Equal(new[] { "BACnetDeviceSettings.MsTpSettingsPP", "BACnetDeviceSettings.ExtensionPP", "BACnetDeviceSettings.StatisticsPP" },
                         host.PageProgIds(device));
        }
    }
}
