namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Definition of filter for choicing specific events by their state.
    /// Used in the BACnetEventSummaryService.
    /// </summary>
    public enum BACnetEventStateFilter
    {
        /// <summary>
        /// offnormal is 0 here, while in BACnetEventState state_normal is 0, so values do not match
        /// between the two enums.
        /// </summary>
        offnormal,
        fault,
        state_normal,
        all,
        active
    };
}
