using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Choices for the Event Log Record
    /// </summary>
    public enum BACnetEventLogRecordChoice
    {
        /// <summary>
        /// Implicit values: logStatus 0, notification 1, timeChange 2.
        /// </summary>
        logStatus,
        notification,
        timeChange
    }
}
