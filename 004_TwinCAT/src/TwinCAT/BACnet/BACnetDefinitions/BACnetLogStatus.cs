using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// The <c>BACnetLogStatus</c> enumerates different behaivours that the logging should adapt.
    /// </summary>
    public enum BACnetLogStatus
    {
        /// <summary>
        /// These explicit values, 0 to 2, also serve as bit positions in a log status bit string.
        /// </summary>
        log_disabled	= 0,
        buffer_purged	= 1,
        log_interrupted	= 2
    }
}
