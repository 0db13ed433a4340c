/*
 * Static, process-wide settings: switches for skipping checks, and the boot file extensions, which
 * start in one layout until InitWbpStr switches them after checking a tree item's XML, so readers
 * see the defaults before it runs.
 */
using TwinCAT.Ads;
using TwinCAT.TypeSystem;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;

namespace TwinCAT.BACnet
{
    public class ExtensionCtrl
    {
        public static bool skipChecks = false;
        public static bool skipObjIdChecks = false;
        public static bool skipMaxObjCheck = false;
        public static string wbpExtStr = ".wbp";
        public static string wbpExtStrT = ".wb~";
        public static string bootprjStr = ".wbp";

        /// <summary>
        /// Sets all three extension fields on every call, so the most recently passed item decides
        /// them for all callers.
        /// </summary>
        public static void InitWbpStr(ITcSmTreeItem ipItem)
        {
            if (XmlHelper.IsTc3Object(BACnetExtension.GetXml(ipItem)))
            {
                wbpExtStr = ".bootdata";
                wbpExtStrT = ".bootdata-old";
                bootprjStr = ".bootprj";
            }
            else
            {
                wbpExtStr = ".wbp";
                bootprjStr = ".wbp";
                wbpExtStrT = ".wb~";
            }
        }

    }
}
