/*
 * Exposes the BACnet object property page to COM as a separate class whose constructor switches on
 * the inherited offline view mode flag.
 */
using System;
using System.Windows.Forms;

using TCatSysManagerLib;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// COM clients find this class by its ProgId and Guid, so changing either breaks existing
    /// registrations.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("BACnetObjectOfflineProperties.ExtensionPP")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("FDB4054E-50F0-49d8-A85F-294AEB429E31")]
    public class BACnetOfflineObjectProperties : BACnetObjectProperties
    {
        public BACnetOfflineObjectProperties()
        {
            this.offlineViewMode = true;
        }
    }
}
