using System;
using System.Windows.Forms;
using System.Security.AccessControl;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Type of service uses to request list 
    /// </summary>
    enum ServiceType
    {
        /// <summary>
        /// Each value names the request used to fetch the list shown.
        /// </summary>
        GetAlarmSummary=0,
        GetEventInformation = 1,
        GetEnrollmentSummary = 2
    }
}
