using System;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Editor of one BACnetDateRange of an exception schedule: first and last day of the period.
    /// </summary>
    public partial class DateRangeEntry : UserControl
    {
        /// <summary>
        /// Initialises a DateRangeEntry from today to today.
        /// </summary>
        public DateRangeEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialises a DateRangeEntry with the given BACnetDateRange. A date with wildcards,
        /// which the pickers can't show, leaves its picker at today.
        /// </summary>
        /// <param name="dateRange">BACnetDateRange</param>
        public DateRangeEntry(BACnetDateRange dateRange)
        {
            InitializeComponent();

            SetPickerDate(startDatePicker, dateRange.startDate);
            SetPickerDate(endDatePicker, dateRange.endDate);
        }

        private static void SetPickerDate(DateTimePicker picker, BACnetDate date)
        {
            if (date.day <= 31 && date.month <= 12 && date.year != 255 &&
                date.day <= DateTime.DaysInMonth(date.year + 1900, date.month))
            {
                picker.Value = new DateTime(date.year + 1900, date.month, date.day);
            }
        }

        /// <summary>
        /// Holds the date range for BACnet.
        /// </summary>
        /// <returns>BACnetDateRange</returns>
        public BACnetDateRange GetBACnetDateRange()
        {
            BACnetDateRange res = new BACnetDateRange();
            res.startDate = new BACnetDate(startDatePicker.Value.Date);
            res.endDate = new BACnetDate(endDatePicker.Value.Date);
            return res;
        }
    }
}
