namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Choices for a calendar entry.
    /// </summary>
    public enum BACnetCalendarEntryChoice
    {
        /// <summary>
        /// Explicit values 0 to 2 select the calendar entry form; keep them unchanged when adding
        /// choices.
        /// </summary>
        date = 0,
        dateRange = 1,
        weekNDay = 2
    }
}
