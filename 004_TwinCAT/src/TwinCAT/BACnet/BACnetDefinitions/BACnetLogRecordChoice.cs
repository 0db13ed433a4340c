using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetLogRecordChoice</c> has different choices for the different logging types.
    /// </summary>
    public enum BACnetLogRecordChoice
    {
        /// <summary>
        /// The logstatus.
        /// </summary>
        logStatus,
        /// <summary>
        /// The status flag.
        /// </summary>
        booleanValue,
        /// <summary>
        /// The float value.
        /// </summary>
        realValue,
        /// <summary>
        /// The enumerated value.
        /// </summary>
        enumValue,
        /// <summary>
        /// The unsigned value.
        /// </summary>
        unsignedValue,
        /// <summary>
        /// The signed value.
        /// </summary>
        signedValue,
        /// <summary>
        /// The bitstring value.
        /// </summary>
        bitstringValue,
        /// <summary>
        /// The NULL value.
        /// </summary>
        nullValue,
        /// <summary>
        /// The failure.
        /// </summary>
        failure,
        /// <summary>
        /// The time change.
        /// </summary>
        timeChange,
        /// <summary>
        /// Any value.
        /// </summary>
        anyValue
    }
}
