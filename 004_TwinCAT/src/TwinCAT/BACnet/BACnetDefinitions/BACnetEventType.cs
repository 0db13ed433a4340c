using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetEventType</c> enumerates the event types.
    /// </summary>
    public enum BACnetEventType
    {
        /// <summary>
        /// change bit to STATE_NORMAL when all bits in bitmask are cleared
        /// </summary>
        change_of_bitstring,
        /// <summary>
        /// change to new TO ALARM state
        /// </summary>
        change_of_state,
        /// <summary>
        /// (1) CHANGE_OF_BITSTRING, (2) CHANGE_OF_STATE, (3) CHANGE_OF_VALUE
        /// BITSTRING, OPERATIONAL, REAL, UNSIGNED or STATE
        /// </summary>
        change_of_value,
        /// <summary>
        /// failure to reach a state within time
        /// </summary>
        command_failure,
        /// <summary>
        /// value  exceeds a setpoint by at least a specified increment and remains exceeding that setpoint for a minimum period of time
        /// </summary>
        floating_limit,
        /// <summary>
        /// value is less than low limit + deadband or greater than high limit - deadband and remains outside the limits or within the deadband for a minimum period of time
        /// </summary>
        out_of_range,
        /// <summary>
        /// complex
        /// </summary>
        complex_event_type,
        /// <summary>
        /// deprecated holds position 7 so that change_of_life_safety stays at 8 and later codes
        /// keep their values.
        /// </summary>
        deprecated,
        change_of_life_safety,
        extended,
        buffer_ready,
        unsigned_range
    }
}
