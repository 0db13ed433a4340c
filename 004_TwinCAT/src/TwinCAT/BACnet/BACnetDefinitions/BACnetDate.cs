using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetDate</c> is a date as ST_BACnet_Date: year minus 1900, month (1..12, 13 odd,
    /// 14 even months), day of month (1..31, 32 last day) and day of week (1 = Monday ..
    /// 7 = Sunday). 0xFF in any byte means "any".
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetDate
    {
        public byte year;
        public byte month;
        public byte day;
        public byte dayOfWeek;

        public BACnetDate(DateTime date)
        {
            year = (byte)(date.Year - 1900);
            month = (byte)date.Month;
            day = (byte)date.Day;
            dayOfWeek = (byte)((date.DayOfWeek == DayOfWeek.Sunday) ? 7 : (int)date.DayOfWeek);
        }

        /// <summary>
        /// Written as day.month.year ("24.12.2024", "*" for any), the form ParseHelper reads; the
        /// day of week follows as fourth part only when the date has wildcards.
        /// </summary>
        public override string ToString()
        {
            string s = ParseHelper.GetByteString(day) + "." + ParseHelper.GetByteString(month) + "." +
                ((year == 0xFF) ? "*" : (year + 1900).ToString());
            if (day == 0xFF || month == 0xFF || year == 0xFF)
            {
                s += "." + ParseHelper.GetByteString(dayOfWeek);
            }
            return s;
        }
    }

    /// <summary>
    /// <c>BACnetTime</c> is a time of day as ST_BACnet_Time; 0xFF in any byte means "any".
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetTime
    {
        public byte hour;
        public byte minute;
        public byte second;
        public byte hundredths;

        public BACnetTime(DateTime time)
            : this((byte)time.Hour, (byte)time.Minute, (byte)time.Second, (byte)(time.Millisecond / 10))
        {
        }

        public BACnetTime(byte hour, byte minute, byte second, byte hundredths)
        {
            this.hour = hour;
            this.minute = minute;
            this.second = second;
            this.hundredths = hundredths;
        }

        public bool ContainsWildCards()
        {
            return (hour == 0xFF || minute == 0xFF || second == 0xFF || hundredths == 0xFF);
        }

        /// <summary>
        /// Written as hour:minute:second.hundredths ("08:30:00.00", "*" for any).
        /// </summary>
        public override string ToString()
        {
            return ParseHelper.GetByteString(hour) + ":" + ParseHelper.GetByteString(minute) + ":" +
                ParseHelper.GetByteString(second) + "." + ParseHelper.GetByteString(hundredths);
        }
    }

    /// <summary>
    /// <c>BACnetDateTime</c> is a date and a time as ST_BACnet_DateTime (8 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetDateTime
    {
        public BACnetDate date;
        public BACnetTime time;

        public BACnetDateTime(BACnetDate date, BACnetTime time)
        {
            this.date = date;
            this.time = time;
        }

        /// <summary>
        /// Counts 100 ms steps since 1.1.1900; the count wraps around UInt32, so only differences
        /// and equality of two values are meaningful. A date that is no real day (a wildcard month or
        /// day) counts as day 0.
        /// </summary>
        public UInt32 Get100msValue()
        {
            UInt64 days = 0;
            try
            {
                days = (UInt64)(new DateTime(date.year + 1900, date.month, date.day) - new DateTime(1900, 1, 1)).Days;
            }
            catch (Exception)
            {
            }
            UInt64 secs = (UInt64)(time.hour % 24) * 3600 + (UInt64)(time.minute % 60) * 60 + (UInt64)(time.second % 60);
            return unchecked((UInt32)((days * 86400 + secs) * 10 + (UInt64)((time.hundredths % 100) / 10)));
        }

        /// <summary>
        /// Date and time separated by one space, the form ParseHelper reads.
        /// </summary>
        public override string ToString()
        {
            return date.ToString() + " " + time.ToString();
        }
    }

    /// <summary>
    /// <c>BACnetDateRange</c> is a period from startDate to endDate as ST_BACnet_DateRange.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetDateRange
    {
        public BACnetDate startDate;
        public BACnetDate endDate;

        /// <summary>
        /// Written as start-end ("24.12.2024-26.12.2024"), the form ParseHelper reads.
        /// </summary>
        public override string ToString()
        {
            return startDate.ToString() + "-" + endDate.ToString();
        }
    }

    /// <summary>
    /// <c>BACnetWeekNDay</c> selects days by month, week of month (1 = days 1..7 .. 5 = days
    /// 29..31, 6 = last 7 days) and day of week (1 = Monday); 0xFF means "any".
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetWeekNDay
    {
        public byte month;
        public byte weekOfMonth;
        public byte dayOfWeek;

        /// <summary>
        /// Written as (dayOfWeek;weekOfMonth;month), the order ParseHelper reads.
        /// </summary>
        public override string ToString()
        {
            return "(" + ParseHelper.GetByteString(dayOfWeek) + ";" + ParseHelper.GetByteString(weekOfMonth) + ";" +
                ParseHelper.GetByteString(month) + ")";
        }
    }

    /// <summary>
    /// Names of the months 1 to 12, as BACnetWeekNDay and BACnetDate number them.
    /// </summary>
    public enum MonthNames
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
