using System.Runtime.InteropServices;
using AsiExtensionCtrl;
using TCatSysManagerLib;
using Xunit;

namespace Tests.SysMan
{
    public class ExtensionInitTests
    {
        // The host initialises the AS-i extension for the master's EtherCAT box; any other item
        // is refused with E_INVALIDARG.
        [Fact]
        public void AsiExtensionServesBoxesOnly()
        {
            TcSysManager sysMan = new TcSysManager();
            ITcSmTreeItem device = sysMan.LookupTreeItem("TIID").CreateChild("Device 1 (EtherCAT)", 111);
            ITcSmTreeItem box = device.CreateChild("Term 1 (EL6201)");

            new AsiExtension().Init(box);
            COMException e = Assert.Throws<COMException>(() => new AsiExtension().Init(device));
            Assert.Equal(unchecked((int)0x80070057), e.ErrorCode);
        }
    }
}
