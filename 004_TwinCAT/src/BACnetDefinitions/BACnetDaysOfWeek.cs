/*
 * Numbers weekdays with Monday as 0, unlike System.DayOfWeek, where Sunday is 0.
 */
namespace BACnetDefinitions
{
    public enum BACnetDaysOfWeek
    {
        Monday = 0,
        Tuesday = 1,
        Wednesday = 2,
        Thursday = 3,
        Friday = 4,
        Saturday = 5,
        Sunday = 6
    }
}
