/*
 * Matches BACnetEventType value for value, so an event type converts to a filter by a plain cast.
 */
namespace BACnetDefinitions
{
    public enum BACnetEventTypeFilter
    {
        /// <summary>
        /// Declared first but valued 12, one past unsigned_range (11), so it clashes with no event
        /// type.
        /// </summary>
        all = 12,
        change_of_bitstring = 0,
        change_of_state = 1,
        change_of_value = 2,
        command_failure = 3,
        floating_limit = 4,
        out_of_range = 5,
        complex_event_type = 6,
        deprecated = 7,
        change_of_life_safety = 8,
        enumeration = 9,
        buffer_ready = 10,
        unsigned_range = 11,
    }
}
