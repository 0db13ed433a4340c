using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetCalendarEntry</c> is a union: choice at offset 0 says which of the members
    /// overlaid at offset 4 holds the entry (12 bytes). The members follow in the order of
    /// BACnetCalendarEntryChoice.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetCalendarEntry
    {
        [FieldOffset(0)] public BACnetCalendarEntryChoice choice;
        [FieldOffset(4)] public BACnetDate date;
        [FieldOffset(4)] public BACnetDateRange dateRange;
        [FieldOffset(4)] public BACnetWeekNDay weekNDay;

        public BACnetCalendarEntry(BACnetDate date)
            : this()
        {
            choice = BACnetCalendarEntryChoice.date;
            this.date = date;
        }

        public BACnetCalendarEntry(BACnetDate startDate, BACnetDate endDate)
            : this()
        {
            choice = BACnetCalendarEntryChoice.dateRange;
            dateRange.startDate = startDate;
            dateRange.endDate = endDate;
        }

        /// <summary>
        /// Written as the text of the chosen member, which ParseHelper tells apart by its form
        /// (a range holds "-", a week and day ";").
        /// </summary>
        public override string ToString()
        {
            switch (choice)
            {
                case BACnetCalendarEntryChoice.dateRange:
                    return dateRange.ToString();
                case BACnetCalendarEntryChoice.weekNDay:
                    return weekNDay.ToString();
            }
            return date.ToString();
        }
    }

    /// <summary>
    /// <c>BACnetTimeStamp</c> is a union: choice at offset 0 says which of the members overlaid at
    /// offset 4 holds the time stamp (12 bytes). The members follow in the order of
    /// BACnetTimeStampChoice.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetTimeStamp
    {
        [FieldOffset(0)] public BACnetTimeStampChoice choice;
        [FieldOffset(4)] public BACnetTime time;
        [FieldOffset(4)] public UInt32 sequenceNumber;
        [FieldOffset(4)] public BACnetDateTime dateTime;

        /// <summary>
        /// Written as the text of the chosen member: the time, the sequence number or the date and
        /// time.
        /// </summary>
        public override string ToString()
        {
            switch (choice)
            {
                case BACnetTimeStampChoice.time:
                    return time.ToString();
                case BACnetTimeStampChoice.sequenceNumber:
                    return sequenceNumber.ToString();
            }
            return dateTime.ToString();
        }
    }
}
