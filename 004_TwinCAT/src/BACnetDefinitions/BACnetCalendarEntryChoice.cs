/*
 * Selects whether a calendar entry is a date, a date range or a weekNDay pattern.
 */
namespace BACnetDefinitions
{
    public enum BACnetCalendarEntryChoice
    {
        date = 0,
        dateRange = 1,
        weekNDay = 2
    }
}
