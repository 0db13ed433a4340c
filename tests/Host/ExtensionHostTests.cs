using AsiExtensionCtrl;
using SysManHost;
using TCatSysManagerLib;
using Xunit;

namespace Tests.Host
{
    public class ExtensionHostTests
    {
        // The host creates the AS-i master's box through the extension that serves it (the EL6201
        // terminal), which accepts it, asks it for its page and creates the page by its ProgId.
        [Fact]
        public void AsiMasterBoxJoinsThroughItsExtension()
        {
            ExtensionHost host = new ExtensionHost(typeof(AsiExtension).Assembly);
            ITcSmTreeItem box = host.AddAsiMaster();

            Assert.IsType<AsiExtension>(host.Extension(box));
            Assert.Equal(new[] { "AsiExtension.ExtensionPP" }, host.PageProgIds(box));
            Assert.IsType<AsiExtensionCtrl.ExtensionPP>(host.CreatePage(box, "AsiExtension.ExtensionPP"));
        }
    }
}
