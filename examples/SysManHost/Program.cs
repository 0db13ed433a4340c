using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TwinCAT.Ads;

namespace SysManHost
{
    /// <summary>
    /// Starts the host: the parts' extensions and pages join by their ProgIds, the target is the
    /// net id of the settings, its stand-in devices get their memory from the seed files (the
    /// seeded BACnet server and client their property services) and its files are those of the
    /// folder FileRoot.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            foreach (string seedFile in ConfigurationManager.AppSettings["SeedFile"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                AmsRouter.LoadSeedFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, seedFile));

            // The server (id 5) and the client of device 0 of the seed's BACnet device answer property writes
            // and reads, object creation and deletion as theirs do.
            BACnetDevice.BACnetServerFirmware.Attach("127.0.0.1.2.1", 1000, 5);
            BACnetDevice.BACnetServerFirmware.Attach("127.0.0.1.2.1", 1002, 0);

            AmsRouter.SetFileRoot(ConfigurationManager.AppSettings["TargetNetId"], Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["FileRoot"]));

            ExtensionHost host = new ExtensionHost(Assembly.Load("TwinCAT.BACnet"), Assembly.Load("AsiExtensionCtrl"));
            host.SysMan.SetTargetNetId(ConfigurationManager.AppSettings["TargetNetId"]);

            Application.EnableVisualStyles();
            // As on .NET by default, an exception that a page's handler leaves shows its dialog and the host goes on.
            Application.ThreadException += (sender, e) => new ThreadExceptionDialog(e.Exception).ShowDialog();
            Application.Run(new HostForm(host));
        }
    }
}
