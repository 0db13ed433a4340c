using System;
using System.Linq;
using System.Windows.Forms;
using SysManHost;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionControls;
using TwinCAT.BACnet.ExtensionHelper;
using Xunit;
using static Tests.Helpers;

namespace Tests.BACnet
{
    public class WizardsTests
    {
        // The class ids of the server, the notification sink and the objects (plus the object type).
        const uint Server = 0x03060110, Sink = 0x03060130, Objects = 50725376;

        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets a host and a
        /// tree of its own.
        /// </summary>
        readonly ExtensionHost host = new ExtensionHost();

        /// <summary>
        /// The object id packs type and instance into one number; it is returned as a decimal
        /// string because BACnetTree.Set takes its values as strings.
        /// </summary>
        static string ObjId(BACnetObjectType type, uint instance)
        {
            return new BACnetObjectIdentifier(type, instance).objId.ToString();
        }

        // A BACnet item of the device's revision with the module parameters the host gives its
        // class, and the values given (pairs of name and value, as BACnetTree.Set takes them).
        static ITcSmTreeItem Item(ITcSmTreeItem parent, string name, uint classId, params string[] values)
        {
            // Set returns the item it was given, so Item calls can be nested to build a server and
            // its objects in one expression.
            return BACnetTree.Set(parent.CreateChild(name, 48, "", XmlHelper.GetRevCLSID(parent, classId)), values);
        }

        // A BACnet/IP device that the host describes, 127.0.0.1.2.1 of the target 127.0.0.1.1.1
        // (without the extensions: the wizards are tried alone); the ADS devices of the given
        // ports are added to the stand-in router.
        ITcSmTreeItem Device(params int[] ports)
        {
            // Each port becomes one seed string of net id and port; with no ports, Seed gets an
            // empty array.
            BACnetTree.Seed(ports.Select(port => "127.0.0.1.2.1 " + port).ToArray());
            // The device is created below the root item "TIID"; its name "Device 1" is what the
            // recipient wizard's path shows further down.
            return host.SysMan.LookupTreeItem("TIID").CreateChild("Device 1", ExtensionHost.BACnetDeviceIp);
        }

        /// <summary>
        /// Prints each special event in brackets: first its calendar reference or calendar entry,
        /// then each time as " time=value". An event with no times prints only its date part, as in
        /// "[Calendar:3]".
        /// </summary>
        static string Text(BACnetSpecialEventList events)
        {
            return string.Join(" ", events.entries.Select(e => "[" + (e.choice == BACnetSpecialEventChoice.calendarReference ?
                e.calendarReference.ToString() : e.calendarEntry.ToString()) + string.Concat(e.listOfTimeValues.entries.Select(t => " " + t.time + "=" + t.value)) + "]"));
        }

        // The exception schedule wizard edits each kind of special event with its entry editor,
        // and what it gives back is written to the schedule object's XML.
        [Fact]
        public void ExceptionScheduleComesBackFromTheEntriesIntoTheXml()
        {
            // The calendar with instance 3 is the object that the fourth special event refers to.
            ITcSmTreeItem server = Item(Device(), "Server", Server);
            Item(server, "Holidays", Objects + (uint)BACnetObjectType.Calendar, "TcIoBACnetPropCfg_PropObjectIdentifier", ObjId(BACnetObjectType.Calendar, 3));
            ITcSmTreeItem schedule = Item(server, "Schedule", Objects + (uint)BACnetObjectType.Schedule,
                "TcIoBACnetPropCfg_PropObjectIdentifier", ObjId(BACnetObjectType.Schedule, 1));

            // Four events, one of each kind the wizard edits: a date with times, a date range, a
            // week-and-day entry and a calendar reference. All four are given the same value 16.
            BACnetSpecialEventList events = new BACnetSpecialEventList();
            BACnetTimeValueList day = new BACnetTimeValueList();
            day.AddBACnetTimeValue(new BACnetTimeValue(new BACnetTime(8, 0, 0, 0), new BACnetValue(true)));
            day.AddBACnetTimeValue(new BACnetTimeValue(new BACnetTime(12, 30, 0, 0), new BACnetValue(false)));
            events.AddBACnetSpecialEvent(new BACnetSpecialEvent(new BACnetCalendarEntry(new BACnetDate(new DateTime(2025, 12, 24))), 16, day));
            events.AddBACnetSpecialEvent(new BACnetSpecialEvent(new BACnetCalendarEntry(new BACnetDate(new DateTime(2025, 7, 1)),
                new BACnetDate(new DateTime(2025, 8, 15))), 16, new BACnetTimeValueList()));
            // The entry prints as (dayOfWeek;weekOfMonth;month), so day 1, week 6 and month 5 give
            // "(01;06;05)" in the expected text.
            BACnetCalendarEntry lastMondaysOfMay = new BACnetCalendarEntry();
            lastMondaysOfMay.choice = BACnetCalendarEntryChoice.weekNDay;
            lastMondaysOfMay.weekNDay.month = 5;
            lastMondaysOfMay.weekNDay.weekOfMonth = 6;
            lastMondaysOfMay.weekNDay.dayOfWeek = 1;
            events.AddBACnetSpecialEvent(new BACnetSpecialEvent(lastMondaysOfMay, 16, new BACnetTimeValueList()));
            events.AddBACnetSpecialEvent(new BACnetSpecialEvent(new BACnetObjectIdentifier(BACnetObjectType.Calendar, 3), 16, new BACnetTimeValueList()));

            using (ExceptionScheduleWizard wizard = new ExceptionScheduleWizard())
            {
                wizard.SetClientServerTreeItem(server);
                wizard.SetExceptionSchedule(events);
                // The property is written while the wizard is still alive, because
                // GetExceptionSchedule is called on the undisposed wizard.
                BACnetObjectConfiguration.WriteProperty(schedule, BACnetPropertyIdentifier.ExceptionSchedule, wizard.GetExceptionSchedule());
            }

            // The list is read back from the schedule's XML, so the assertion covers the wizard
            // and the property's write and read together.
            BACnetSpecialEventList written = BACnetObjectConfiguration.ReadProperty<BACnetSpecialEventList>(schedule, BACnetPropertyIdentifier.ExceptionSchedule);
            // A date range prints as start-end, and events with empty time lists add nothing after
            // their date part.
            Assert.Equal("[24.12.2025 08:00:00.00=true 12:30:00.00=false] [01.07.2025-15.08.2025] [(01;06;05)] [Calendar:3]", Text(written));
        }

        // The weekly schedule wizard takes the week of a new schedule (seven days without times).
        [Fact]
        public void WeeklyScheduleWizardTakesANewSchedule()
        {
            ITcSmTreeItem schedule = Item(Item(Device(), "Server", Server), "Schedule", Objects + (uint)BACnetObjectType.Schedule,
                "TcIoBACnetPropCfg_PropObjectIdentifier", ObjId(BACnetObjectType.Schedule, 2));

            using (WeeklyScheduleWizard wizard = new WeeklyScheduleWizard())
            {
                // The schedule was just created, so its weekly schedule holds seven days without
                // times.
                wizard.SetWeeklySchedule(BACnetObjectConfiguration.ReadProperty<BACnetDailyScheduleList>(schedule, BACnetPropertyIdentifier.WeeklySchedule));
                Assert.Equal(7, wizard.GetWeeklySchedule().days.Length);
            }
        }

        // A date with wildcards keeps the day of week it was given; a full date gets its own.
        [Fact]
        public void DateEntryGivesTheDayOfWeekOfAFullDate()
        {
            // 0xFF in year, month and day makes the date a wildcard; DateEntry must then give back
            // the day of week unchanged.
            BACnetDate everyFriday = new BACnetDate();
            everyFriday.year = everyFriday.month = everyFriday.day = 0xFF;
            everyFriday.dayOfWeek = 5;
            Assert.Equal(everyFriday, new DateEntry(everyFriday).GetBACnetDate());

            // The day of week is cleared to 0xFF; DateEntry works it out from the full date. The
            // expected 4 follows BACnet's numbering with Monday as 1.
            BACnetDate christmas = new BACnetDate(new DateTime(2025, 12, 25));
            christmas.dayOfWeek = 0xFF;
            Assert.Equal(4, new DateEntry(christmas).GetBACnetDate().dayOfWeek);
        }

        // The radio buttons choose the editor that makes a calendar entry.
        [Fact]
        public void DateSelectionGivesTheChosenCalendarEntry()
        {
            using (DateSelectionDialog dialog = new DateSelectionDialog())
            {
                // The dialog opens on the single-date editor with today's date.
                Assert.Equal(BACnetCalendarEntryChoice.date, dialog.GetSelectedCalendarEntry().choice);
                Assert.Equal(new BACnetDate(DateTime.Today), dialog.GetSelectedCalendarEntry().date);
                Find<RadioButton>(dialog, "dateRangeButton").Checked = true;
                // With the range button checked, the calendar entry carries the same range as the
                // range editor.
                Assert.Equal(dialog.GetSelectedDateRange(), dialog.GetSelectedCalendarEntry().dateRange);
                Find<RadioButton>(dialog, "weekNDayButton").Checked = true;
                BACnetCalendarEntry anyDay = dialog.GetSelectedCalendarEntry();
                Assert.Equal(BACnetCalendarEntryChoice.weekNDay, anyDay.choice);
                // A fresh week-and-day entry has every field as a wildcard, which prints as "*".
                Assert.Equal("(*;*;*)", anyDay.ToString());
            }
        }

        // A transition not acknowledged yet is acknowledged through the device's notification
        // sink with its time stamp; the acknowledged ones can't be chosen.
        [Fact]
        public void AckTransitionAcknowledgesThroughTheSink()
        {
            // One port serves the server's object data, the other receives what the sink is sent.
            ITcSmTreeItem device = Device(0x7A01, 0x7A02);
            // The BACnet id 1234 becomes the initiating device identifier in the acknowledgement
            // checked at the end.
            ITcSmTreeItem server = Item(device, "Server", Server, "BACnetServerConfiguration.adsPort", 0x7A01.ToString(), "BACnetServerConfiguration.bacNetId", "1234");
            ITcSmTreeItem input = Item(server, "AI_3", Objects + (uint)BACnetObjectType.AnalogInput, "TcIoBACnetPropCfg_PropObjectIdentifier", ObjId(BACnetObjectType.AnalogInput, 3));
            Item(device, "Sink", Sink, "TcIoBACnetAdsPort", 0x7A02.ToString(), "TcIoBACnetProcessId", "77");

            // Three stamps that differ only in their day; the acknowledgement must carry the one
            // at index 1, the to-fault stamp in BACnet's order of event time stamps.
            BACnetTimeStamp[] stamps = new BACnetTimeStamp[3];
            for (int i = 0; i < 3; i++)
            {
                stamps[i].choice = BACnetTimeStampChoice.dateTime;
                stamps[i].dateTime = new BACnetDateTime(new BACnetDate(new DateTime(2025, 3, 10 + i)), new BACnetTime(9, 15, 0, 0));
            }
            TcAdsClient ads = new TcAdsClient();
            ads.Connect("127.0.0.1.2.1", 0x7A01);
            uint objId = new BACnetObjectIdentifier(BACnetObjectType.AnalogInput, 3).objId;
            // Properties are addressed with index group 0x80000000 plus the property id and with
            // the object id as offset, the same addressing the TPY symbols use. These
            // acked-transition bytes leave only the to-fault box enabled, as the asserts below
            // show.
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.AckedTransitions, objId, new AdsStream(new byte[] { 5, 0xA0 }));
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.EventTimeStamps, objId, new AdsStream(BACnetObjectProperties.SerializeOnlineData(
                PropertyDescriptions.GetPropDesc((uint)BACnetPropertyIdentifier.EventTimeStamps), stamps, 0)));
            // The event state is fault, which is the toState that the acknowledgement must carry.
            ads.Write(0x80000000 + (uint)BACnetPropertyIdentifier.EventState, objId, new AdsStream(BitConverter.GetBytes((uint)BACnetEventState.fault)));

            using (AckTransitionWizardDialog dialog = new AckTransitionWizardDialog(input, host.SysMan))
            {
                Assert.False(Find<CheckBox>(dialog, "toOffNormalBox").Enabled);
                Assert.False(Find<CheckBox>(dialog, "toNormalBox").Enabled);
                Assert.True(Find<CheckBox>(dialog, "toFaultBox").Enabled);
                // The dialog is shown before the clicks, because Button.PerformClick raises Click
                // only when the button can be selected, which requires it to be visible.
                dialog.Show();
                Find<CheckBox>(dialog, "toFaultBox").Checked = true;
                Find<TextBox>(dialog, "ackSourceTextBox").Text = "Operator";
                Find<Button>(dialog, "okButton").PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            // A new client reads what the sink's port was sent.
            ads = new TcAdsClient();
            ads.Connect("127.0.0.1.2.1", 0x7A02);
            AdsStream stream = new AdsStream(1000);
            // The buffer holds 1000 bytes, but only the number of bytes actually read is passed
            // on, so trailing zeros are not parsed.
            int length = ads.Read(0x0B, 0, stream);
            EventNotificationRequest ack = new EventNotificationRequest();
            ack.SetStreamData(stream.ToArray().Take(length).ToArray());
            // The process id 77 comes from the sink item's TcIoBACnetProcessId.
            Assert.Equal(77u, ack.processIdentifier);
            Assert.Equal(new BACnetObjectIdentifier(BACnetObjectType.Device, 1234), ack.initiatingDeviceIdentifier);
            Assert.Equal(objId, ack.eventObjectIdentifier.objId);
            Assert.Equal(BACnetEventState.fault, ack.toState);
            // The time stamps are compared through their 100 ms value rather than as whole
            // structs.
            Assert.Equal(stamps[1].dateTime.Get100msValue(), ack.timeStamp.dateTime.Get100msValue());
            Assert.Equal("Operator", ack.messageText);
        }

        // Notification sinks and event logs anywhere below the device can be chosen, not the
        // notification classes, which have no process id to receive events by.
        [Fact]
        public void RecipientWizardGivesTheChosenSinkOrEventLog()
        {
            ITcSmTreeItem device = Device();
            ITcSmTreeItem server = Item(device, "Server", Server);
            // NC_1, Log and AI_1 have no values; only their object type decides whether they are
            // listed.
            Item(server, "NC_1", Objects + (uint)BACnetObjectType.NotificationClass);
            Item(server, "Log", Objects + (uint)BACnetObjectType.EventLog);
            Item(server, "AI_1", Objects + (uint)BACnetObjectType.AnalogInput);
            ITcSmTreeItem sink = Item(device, "Sink", Sink);

            using (NotificationClassRecipientWizard wizard = new NotificationClassRecipientWizard(device))
            {
                ListBox recipients = Find<ListBox>(wizard, "recipientListBox");
                // Only the event log and the sink are offered, in this order. The notification
                // class and the analog input are left out, although both sit below the device.
                Assert.Equal(new[] { "Log", "Sink" }, recipients.Items.Cast<string>());
                // With nothing selected the wizard returns null.
                Assert.Null(wizard.GetSelectedNotificationClass(device));
                recipients.SelectedIndex = 0;
                // The event log is found below the server; its path joins the item names with '^'.
                Assert.Equal("TIID^Device 1^Server^Log", wizard.GetSelectedNotificationClass(device).PathName);
                recipients.SelectedIndex = 1;
                // The sink comes back as the same tree item object that was created.
                Assert.Same(sink, wizard.GetSelectedNotificationClass(device));
            }
        }

        // The wizard opens on the object's scaling and works it out from two points.
        [Fact]
        public void ScaleResolutionFromTwoPoints()
        {
            // The analog input starts with a resolution of 0.5 and an offset of 2.
            ITcSmTreeItem input = Item(Item(Device(), "Server", Server), "AI_1", Objects + (uint)BACnetObjectType.AnalogInput,
                "TcIoBACnetPropCfg_PropResolution", "0.5", "TcIoBACnetPropCfg_PropScaleOffset", "2");
            using (ScaleResolutionWizard wizard = new ScaleResolutionWizard(BACnetObjectType.AnalogInput, input))
            {
                Assert.Equal(0.5f, wizard.m_resolution);
                Assert.Equal(2f, wizard.m_scale);
                // The second point shows the value at raw 32767: 2 + 0.5 × 32767 = 16385.5. The
                // wizard reads the offset as m_scale.
                Assert.Equal(16385.5m, Find<NumericUpDown>(wizard, "value2Box").Value);

                Find<NumericUpDown>(wizard, "value1Box").Value = 4;
                Find<NumericUpDown>(wizard, "value2Box").Value = 20;
                // From the points 4 and 20, the resolution is (20 − 4) / 32767 and the offset is
                // the first point, 4.
                Assert.Equal(16f / 32767, wizard.m_resolution, 6);
                Assert.Equal(4f, wizard.m_scale, 4);
            }
        }

        // One row a member value, as the device answers the Group's present value.
        [Fact]
        public void GroupPresentValueListsTheMembers()
        {
            byte[] name = new BACnetCharacterString("Boiler").GetStreamData();
            // Each entry starts with a word, then the object id, property id, a zero word, the
            // data type, four zero bytes and the value. The second entry's first word is 16 plus
            // the encoded name's length; the first entry's is 20, that is 16 plus the float's four
            // bytes, with the top bit set.
            byte[] entries = ArrayHelper.MergeArray(new byte[][] {
                BitConverter.GetBytes(0x80000000 | 20u), BitConverter.GetBytes(new BACnetObjectIdentifier(BACnetObjectType.AnalogInput, 7).objId),
                BitConverter.GetBytes(85), BitConverter.GetBytes(0), BitConverter.GetBytes((int)BACnetDataTypes.DataTypeReal), new byte[4], BitConverter.GetBytes(21.5f),
                BitConverter.GetBytes(16 + name.Length), BitConverter.GetBytes(new BACnetObjectIdentifier(BACnetObjectType.Device, 9).objId),
                BitConverter.GetBytes(77), BitConverter.GetBytes(0), BitConverter.GetBytes((int)BACnetDataTypes.DataTypeCharacterStringExt), new byte[4], name, new byte[2] });
            ReadAccessResultList presentValue = new ReadAccessResultList();
            // The entries are parsed from bytes, as if the device had sent them.
            presentValue.SetStreamData(entries);

            // The root tree item and null are enough here; the wizard only lists the present value
            // it is given.
            using (GroupPresentValueWizard wizard = new GroupPresentValueWizard(new TcSysManager().LookupTreeItem("TIID"), null))
            {
                wizard.SetPresentValue(presentValue);
                // The priority word of a read's entry carries the data type of its value.
                Assert.Equal(BACnetDataTypes.DataTypeReal, (BACnetDataTypes)presentValue.entries[0].priority);
                Assert.Equal(BACnetDataTypes.DataTypeCharacterStringExt, (BACnetDataTypes)presentValue.entries[1].priority);
                // Each row joins object, property and value, so both the real and the character
                // string value are decoded.
                Assert.Equal(new[] { "AnalogInput:7 PresentValue 21.5", "Device:9 ObjectName Boiler" },
                    Find<ListView>(wizard, "listView").Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            }
        }

        // One row a log record: its time, its values and, where it has them, its status flags.
        [Fact]
        public void TrendLogBufferListsTheRecords()
        {
            BACnetLogRecordList log = new BACnetLogRecordList();
            log.entries = new BACnetLogRecord[2];
            for (int i = 0; i < 2; i++)
            {
                BACnetLogDatum datum = new BACnetLogDatum();
                datum.choice = BACnetLogRecordChoice.realValue;
                datum.realValue = 20.5f + i;
                log.entries[i] = new BACnetLogRecord();
                // The first record gets valid fields 0 and the second 4. Both have the same status
                // flags, but only the second shows "(fault)", so the flags are printed only when
                // the valid fields allow it.
                log.entries[i].validFields = 4u * (uint)i;
                log.entries[i].statusFlags = 0x4000;
                // The records are 15 minutes apart, at 08:00 and 08:15.
                log.entries[i].timestamp = new BACnetDateTime(new BACnetDate(new DateTime(2025, 3, 10)), new BACnetTime(8, (byte)(15 * i), 0, 0));
                log.entries[i].logDatum = new BACnetLogDatumList();
                log.entries[i].logDatum.entries = new[] { datum };
            }
            BACnetLogRecordList read = new BACnetLogRecordList();
            // The list is round-tripped through its stream form, so the wizard gets a decoded
            // record, as it would from a device.
            read.SetStreamData(log.GetStreamData());

            using (TrendLogBufferWizard wizard = new TrendLogBufferWizard(new TcSysManager().LookupTreeItem("TIID"), null))
            {
                wizard.SetLogBuffer(read);
                Assert.Equal(new[] { "10.03.2025 08:00:00.00|20.5|", "10.03.2025 08:15:00.00|21.5|(fault)" },
                    Find<ListView>(wizard, "listView").Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            }
        }

        // The drop-down shows the checked priorities, also while a check is changing.
        [Fact]
        public void PriorityDropDownShowsTheCheckedItems()
        {
            using (DropDownCheckedListBox priorities = new DropDownCheckedListBox())
            {
                for (int i = 1; i <= 16; i++)
                {
                    priorities.checkedListBox1.Items.Add("Priority " + i);
                }
                Button dropDown = Find<Button>(priorities, "dropDownButton");
                // Indices are zero-based, so items 2 and 15 are "Priority 3" and "Priority 16".
                priorities.checkedListBox1.SetItemCheckState(2, CheckState.Checked);
                priorities.checkedListBox1.SetItemCheckState(15, CheckState.Checked);
                Assert.Equal("Priority 3, Priority 16", dropDown.Text);
                // CheckedListBox raises ItemCheck before the state changes. The text must
                // therefore account for the pending uncheck to drop "Priority 3" at once.
                priorities.checkedListBox1.SetItemCheckState(2, CheckState.Unchecked);
                Assert.Equal("Priority 16", dropDown.Text);
            }
        }

        /// <summary>
        /// Grid exposes the base's dataGridView1 to the test and builds the base's designer
        /// controls in its constructor.
        /// </summary>
        class Grid : BACnetDataGridBase
        {
            public Grid()
            {
                InitializeComponent();
            }

            public DataGridView View
            {
                get { return dataGridView1; }
            }
        }

        // The page replaces the name cell by a tree cell; the row keeps one cell a column (Mono
        // inserts the new cell beside the old one).
        [Fact]
        public void PropertyGridRowsKeepOneCellAColumn()
        {
            using (Grid grid = new Grid())
            {
                // The row has four cells, one for each column.
                grid.View.Rows.Add(new object[] { "ObjectName", "77", "Boiler", "CharacterString" });
                grid.View[0, 0] = new DataGridViewExtensibleCell(true, false, 1);
                Assert.Equal(4, grid.View.Rows[0].Cells.Count);
                Assert.IsType<DataGridViewExtensibleCell>(grid.View[0, 0]);
                // If the new cell had been inserted beside the old one, the row would have five
                // cells and "77" would have moved to the third column.
                Assert.Equal("77", grid.View[1, 0].Value);
            }
        }
    }
}
