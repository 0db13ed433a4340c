/*
 * Lists the choices for an event parameter as an enum with no explicit values, so each member's
 * number is its position, starting at zero.
 */
using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Choices for the Event Parameter
    /// </summary>
    public enum BACnetEventParameterChoice
    {
        /// <summary>
        /// This member is 0 and the last is 11, so inserting or reordering members renumbers every
        /// later one.
        /// </summary>
        eventEnroll_change_of_bitstring,
        eventEnroll_change_of_state,
        eventEnroll_change_of_value,
        eventEnroll_command_failure,
        eventEnroll_floating_limit,
        eventEnroll_out_of_range,
        eventEnroll_complex_event_type,
        eventEnroll_complex_tag,
        eventEnroll_change_of_life_safety,
        eventEnroll_extended,
        eventEnroll_buffer_ready,
        eventEnroll_unsigned_range
    }
}
