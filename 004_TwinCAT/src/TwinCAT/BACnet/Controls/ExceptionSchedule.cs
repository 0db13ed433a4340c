/*
 * Defines enums for exception schedule entries: the kind of entry, weekday abbreviations numbered
 * from Monday as zero, and week-of-month day ranges.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Inactive is 0, so a default-initialized value means no exception entry.
    /// </summary>
    public enum ExceptionScheduleState{
        Inactive = 0,
        Holiday =1,
        Date =2,
        DateRange =3,
        WeekNDay =4
    }


    public enum WeekDaysShort{
        Mo = 0,
        Tu = 1,
        We = 2,
        Th = 3,
        Fr = 4,
        Sa = 5,
        Su = 6
    }

    public enum WeekOfMonth{
        days_1_7 = 0,
        days_2_14 = 1,
        days_15_21 = 2,
        days_22_28 = 3,
        days_29_31 = 4,
        last_7_days = 5
    }
}
