/*
 * Exposes the device statistics page to COM under its own identity, differing from its base only
 * by turning the inherited client-mode flag on.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace TwinCAT.BACnet.ExtensionControls
{
    [Guid("BDBFB3EE-BA7B-4ac7-A9F1-08711F2F11EB")]
    [ComVisible(true)]
    [ProgId("BACnetClientSettings.StatisticsPP")]
    public class BACnetDeviceClientStatistics : BACnetDeviceStatistics 
    {
        public BACnetDeviceClientStatistics()
        {
            bClientMode = true;
        }
    }
}
