using System;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Editor of one BACnetDate of an exception schedule: day, month and year, each of which may be
    /// "Any". The day of week follows from a full date; a date with wildcards keeps the day of week
    /// it was given (any for a new entry).
    /// </summary>
    public partial class DateEntry : UserControl
    {
        private byte dayOfWeek = 255;

        /// <summary>
        /// Initialises a DateEntry with today's date.
        /// </summary>
        public DateEntry()
        {
            InitializeComponent();

            InitComboBoxes();

            SetBACnetDate(new BACnetDate(DateTime.Today));
        }

        /// <summary>
        /// Initialises a DateEntry with the given BACnetDate.
        /// </summary>
        /// <param name="date">BACnetDate</param>
        public DateEntry(BACnetDate date)
        {
            InitializeComponent();

            InitComboBoxes();

            SetBACnetDate(date);
        }

        /// <summary>
        /// Index 0 of each box is "Any"; the index of a day (1..31, 32 last day) and of a month
        /// (1..12, 13 odd, 14 even months) is its BACnet value, the index of a year is year - 1899.
        /// </summary>
        private void InitComboBoxes()
        {
            dayBox.Items.Add("Any");
            for (int day = 1; day <= 31; day++)
            {
                dayBox.Items.Add(day.ToString());
            }
            dayBox.Items.Add("last");

            monthBox.Items.Add("Any");
            foreach (MonthNames item in Enum.GetValues(typeof(MonthNames)))
            {
                monthBox.Items.Add(item.ToString());
            }
            monthBox.Items.Add("odd month");
            monthBox.Items.Add("even month");

            yearBox.Items.Add("Any");
            for (int year = 1900; year < 1900 + 255; year++)
            {
                yearBox.Items.Add(year.ToString());
            }
        }

        private void SetBACnetDate(BACnetDate date)
        {
            dayBox.SelectedIndex = (date.day == 255) ? 0 : date.day;
            monthBox.SelectedIndex = (date.month == 255) ? 0 : date.month;
            yearBox.SelectedIndex = (date.year == 255) ? 0 : date.year + 1;
            dayOfWeek = date.dayOfWeek;
        }

        /// <summary>
        /// Holds the date for BACnet.
        /// </summary>
        /// <returns>BACnetDate</returns>
        public BACnetDate GetBACnetDate()
        {
            BACnetDate res = new BACnetDate();

            res.day = (dayBox.SelectedIndex == 0) ? (byte)255 : (byte)dayBox.SelectedIndex;
            res.month = (monthBox.SelectedIndex == 0) ? (byte)255 : (byte)monthBox.SelectedIndex;
            res.year = (yearBox.SelectedIndex == 0) ? (byte)255 : (byte)(yearBox.SelectedIndex - 1);
            res.dayOfWeek = dayOfWeek;

            // A full date gets its own day of week; a day that the month doesn't have (31 April)
            // keeps the one given.
            if (res.day <= 31 && res.month <= 12 && res.year != 255 &&
                res.day <= DateTime.DaysInMonth(res.year + 1900, res.month))
            {
                res.dayOfWeek = new BACnetDate(new DateTime(res.year + 1900, res.month, res.day)).dayOfWeek;
            }

            return res;
        }
    }
}
