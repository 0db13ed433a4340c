using System;
using System.Text;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Helper class for ADS Communication related to BACnet Ext
    /// </summary>
    public class ExtHelper
    {
        /// <summary>
        /// Reloads the whole BACnet Tree 
        /// </summary>
        /// <param name="_ipSysMan"></param>
        public static void ReloadDevices(TCatSysManagerLib.ITcSysManager2 _ipSysMan)
        {
            // "TIID" is the tree path of the I/O devices node that the reload XML is sent to.
            ITcSmTreeItem tiid = _ipSysMan.LookupTreeItem("TIID");
            // Failures are swallowed; the caller gets no sign that the reload did not happen.
            try
            {
                tiid.ConsumeXml("<?xml version=\"1.0\" ?><TreeItem><DeviceGrpDef><ReloadDevices>true</ReloadDevices></DeviceGrpDef></TreeItem>");
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Gets childitem count
        /// </summary>
        /// <param name="ipObj"></param>
        /// <returns></returns>
        public static int GetChildCount(TCatSysManagerLib.ITcSmTreeItem ipObj)
        {
            // Counts every descendant: the direct children plus, recursively, their children. Tree
            // children are 1-based, hence j + 1.
            int i = ipObj.ChildCount;
            for (int j = 0; j < ipObj.ChildCount; j++)
                i += GetChildCount(ipObj.get_Child(j + 1));
            return i;
        }
        /// <summary>
        /// Gets object count of the device node
        /// </summary>
        /// <param name="ipDevice"></param>
        /// <returns></returns>
        public static int GetDeviceObjectCount(TCatSysManagerLib.ITcSmTreeItem ipDevice)
        {
            // The device node's direct children are not counted themselves, only everything below
            // them.
            int i = 0;
            for (int j = 0; j < ipDevice.ChildCount; j++)
                i += GetChildCount(ipDevice.get_Child(j + 1));
            return i;
        }

        /// <summary>
        /// Disabled recalculation of the tcom module
        /// </summary>
        /// <param name="ipObj"></param>
        public static void DisableRecalc(TCatSysManagerLib.ITcSmTreeItem ipObj)
        {
            try
            {
                // The attributes ask the system manager not to compare, not to recalculate and not
                // to mark the project as modified for this call.
                ipObj.ConsumeXml("<?xml version=\"1.0\" ?><TreeItem NoCompare=\"1\" ReCalc=\"0\" SetModifiedFlag=\"0\"><DisableRecalc/></TreeItem>");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables recalculation of the tcom module
        /// </summary>
        /// <param name="ipObj"></param>
        public static void EnableRecalc(TCatSysManagerLib.ITcSmTreeItem ipObj)
        {
            try
            {
                ipObj.ConsumeXml("<?xml version=\"1.0\" ?><TreeItem NoCompare=\"1\" ReCalc=\"0\" SetModifiedFlag=\"0\"><EnableRecalc/></TreeItem>");
            }
            catch (Exception)
            {
            }
        }
    }


    /// <summary>
    /// Helper class for ADS System Service
    /// </summary>
    class AdsSysServiceHelper
    {
        /// <summary>
        /// SERVICE ID: StartProcess
        /// </summary>
        private const uint SYSTEMSERVICE_STARTPROCESS = 500;
        /// <summary>
        /// Starts a process on the target device via ADS.
        /// </summary>
        /// <param name="netId"></param>
        /// <param name="processPath"></param>
        /// <param name="directoryName"></param>
        /// <param name="commandLine"></param>
        /// <returns></returns>
        public static bool StartProcess(AmsNetId netId, string processPath, string directoryName, string commandLine)
        {
            try
            {
                TcAdsClient tcClient = new TcAdsClient();
                // The 10000 passed here is the ADS port; the timeout is set on the next line.
                tcClient.Connect(netId, 10000);
                tcClient.Timeout = Const.AdsTimeOut;
                AdsStream dataStream = new AdsStream(2000);
                AdsBinaryWriter writer = new AdsBinaryWriter(dataStream);
                // Header of three 4-byte int lengths, then each string followed by a zero byte; 12
                // + 3 terminators makes the 15 added at the send.
                writer.Write(processPath.Length);
                writer.Write(directoryName.Length);
                writer.Write(commandLine.Length);
                // Lengths are counted in characters but bytes come from the ANSI code page; both
                // must agree, so non-ANSI text breaks the layout. The 2000-byte stream caps the
                // total.
                writer.Write(Encoding.Default.GetBytes(processPath));
                writer.Write((byte)0x00);
                writer.Write(Encoding.Default.GetBytes(directoryName));
                writer.Write((byte)0x00);
                writer.Write(Encoding.Default.GetBytes(commandLine));
                writer.Write((byte)0x00);
                tcClient.Write(SYSTEMSERVICE_STARTPROCESS, 0, dataStream, 0, 15 + processPath.Length + directoryName.Length + commandLine.Length);
            }
            catch (Exception)
            {
                // Connect, encode and send errors all give false; the client is never disposed on
                // either path.
                return false;
            }
            return true;
        }
    }
}
