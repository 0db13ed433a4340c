using System;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Picks a date, a date range or a calendar entry for a property value. The caller takes the
    /// part its property needs; the radio buttons choose which editor makes the calendar entry.
    /// </summary>
    public partial class DateSelectionDialog : Form
    {
        public DateSelectionDialog()
        {
            InitializeComponent();
        }

        public BACnetDate GetSelectedDate()
        {
            return dateEntry.GetBACnetDate();
        }

        public BACnetDateRange GetSelectedDateRange()
        {
            return dateRangeEntry.GetBACnetDateRange();
        }

        public BACnetCalendarEntry GetSelectedCalendarEntry()
        {
            BACnetCalendarEntry entry = new BACnetCalendarEntry(GetSelectedDate());
            if (dateRangeButton.Checked)
            {
                BACnetDateRange range = GetSelectedDateRange();
                entry = new BACnetCalendarEntry(range.startDate, range.endDate);
            }
            else if (weekNDayButton.Checked)
            {
                entry = new BACnetCalendarEntry();
                entry.choice = BACnetCalendarEntryChoice.weekNDay;
                entry.weekNDay = weekAndDayEntry.GetBACnetWeekNDayEntry();
            }
            return entry;
        }
    }
}
