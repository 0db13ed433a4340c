using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetDaysOfWeek</c> enumerates the days of the week.
    /// </summary>
    public enum BACnetDaysOfWeek
    {
        /// <summary>
        /// Monday takes 0 and Sunday 6, so these values do not match System.DayOfWeek, where Sunday
        /// is 0; convert explicitly.
        /// </summary>
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
