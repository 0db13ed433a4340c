namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Definition of filter for choicing specific events by their event-type.
    /// Used in the BACnetEventSummaryService.
    /// </summary>
    public enum BACnetEventTypeFilter
    {
        /// <summary>
        /// all is given 12 explicitly while the others count up from 0, so unsigned_range is 11 and
        /// does not collide with all.
        /// </summary>
        all = 12,
        change_of_bitstring = 0,
        change_of_state,
        change_of_value,
        command_failure,
        floating_limit,
        out_of_range,
        complex_event_type,
        deprecated,
        change_of_life_safety,
        /// <summary>
        /// enumeration sits at 9, where BACnetEventType has extended.
        /// </summary>
        enumeration,
        buffer_ready,
        unsigned_range,
    };
}
