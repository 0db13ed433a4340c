using System;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Editor of the calendar reference of an exception schedule: one of the calendar objects of
    /// the schedule's client or server.
    /// </summary>
    public partial class HolidayEntry : UserControl
    {
        // The undefined calendar, as a new special event has it, until a calendar is chosen.
        private BACnetObjectIdentifier calendarObjId = new BACnetObjectIdentifier(BACnetObjectType.Calendar, 4194303);

        /// <summary>
        /// Initialises a HolidayEntry with the calendars of the client or server.
        /// </summary>
        /// <param name="ipClientServer">client or server item that holds the calendars</param>
        public HolidayEntry(ITcSmTreeItem ipClientServer)
        {
            InitializeComponent();

            FillCalendarObjects(ipClientServer);
        }

        /// <summary>
        /// Initialises a HolidayEntry with the calendars of the client or server and selects the
        /// given one. A calendar that isn't among them is kept as it is.
        /// </summary>
        public HolidayEntry(ITcSmTreeItem ipClientServer, BACnetObjectIdentifier calendarObjId)
        {
            InitializeComponent();

            this.calendarObjId = calendarObjId;
            FillCalendarObjects(ipClientServer);

            for (int i = 0; i < calendarBox.Items.Count; i++)
            {
                if (GetCalendarObjId((CalendarItem)calendarBox.Items[i]).objId == calendarObjId.objId)
                {
                    calendarBox.SelectedIndex = i;
                }
            }
        }

        private void FillCalendarObjects(ITcSmTreeItem ipItem)
        {
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // get_Child is 1-based.
                ITcSmTreeItem item = ipItem.get_Child(i + 1);
                if (TwinCAT.BACnet.ExtensionHelper.XmlHelper.ReadObjectType(BACnetExtension.GetXml(item)) == (UInt16)BACnetObjectType.Calendar)
                {
                    calendarBox.Items.Add(new CalendarItem(item));
                }
                FillCalendarObjects(item);
            }
        }

        private static BACnetObjectIdentifier GetCalendarObjId(CalendarItem calendar)
        {
            return BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(calendar.ipItem, BACnetPropertyIdentifier.ObjectIdentifier);
        }

        private void calendarBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            calendarObjId = GetCalendarObjId((CalendarItem)calendarBox.SelectedItem);
        }

        /// <summary>
        /// Holds the object identifier of the chosen calendar.
        /// </summary>
        /// <returns>BACnetObjectIdentifier</returns>
        public BACnetObjectIdentifier GetSelectedCalendarObjId()
        {
            return calendarObjId;
        }
    }
}
