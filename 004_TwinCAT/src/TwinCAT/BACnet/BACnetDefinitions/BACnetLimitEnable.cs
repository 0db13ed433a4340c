using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetLimitEnable</c> represents the bit string indicating whether notifications are enabled for 
    /// TO-OFFNORMAL and/or TO-NORMAL conditions.
    /// </summary>
    public enum BACnetLimitEnable
    {
        /// <summary>
        /// A TRUE value indicates that TO-NORMAL event notifications are enabled.
        /// </summary>
        lowLimitEnable,
        /// <summary>
        /// A TRUE value indicates that TO-OFFNORMAL event notifications are enabled.
        /// </summary>
        highLimitEnable
    }
}
