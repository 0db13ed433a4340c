/*
 * COM-visible property page that reuses BACnetObjectOverview, constructed with true, and relabels
 * its process data wizard item.
 */
using System;
using TCatSysManagerLib;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Summary for BACnetObjectOverviewClient.
    /// </summary>
    [System.Runtime.InteropServices.Guid("EEAB8F2D-19D0-42B6-895F-86EEA453423A"),
    System.Runtime.InteropServices.ProgId("BACnetObjectOverviewClient.ExtensionPP"),
    System.Runtime.InteropServices.ComVisible(true)]
    public class BACnetObjectOverviewClient : BACnetObjectOverview
    {
        /// <summary>
        /// Passes true to the base constructor, where BACnetOfflineObjectsOverview passes false.
        /// </summary>
        public BACnetObjectOverviewClient()
            : base(true)
        {
            this.processDataWizardItem.Text = "Process Data Wizard";
        }
    }
}
