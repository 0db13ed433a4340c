/*
 * Builds a dialog that edits a BACnet exception schedule as rows of controls and reads them back.
 * SetExceptionSchedule turns each special event into a FlowLayoutPanel row holding a state button,
 * a calendar editor, time-value editors and a "+" button, then adds a menu panel at the end. Each
 * row's Tag holds its ExceptionScheduleState, and each button's Tag holds its row, so the click
 * handlers find their row without any other lookup. Set the value mode and the client/server tree
 * item before SetExceptionSchedule, because rows read them when built; GetExceptionSchedule then
 * collects the non-inactive rows in display order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    public class ExceptionScheduleWizard : System.Windows.Forms.Form
    {

        /// <summary>
        /// Shared by every instance and loaded once by the static constructor; UpdateButton assigns
        /// them to the state buttons.
        /// </summary>
        static private System.Drawing.Image dateImage;
        static private System.Drawing.Image dateRangeImage;
        static private System.Drawing.Image holidayImage;
        static private System.Drawing.Image weekAndDayImage;
        
        /// <summary>
        /// Each TimeValueEntry receives this mode only when it is created, so it must be set before
        /// rows are generated.
        /// </summary>
        public BACnetValueChoice bacnetValueMode = BACnetValueChoice.BoolValue;

        /// <summary>
        /// Passed to each HolidayEntry when it is constructed, so it must be set before
        /// SetExceptionSchedule or before a row is switched to Holiday.
        /// </summary>
        private TCatSysManagerLib.ITcSmTreeItem ipClientServer;

        /// <summary>
        /// Lists the rows top to bottom with the menu panel always last; addRowButton_MouseClick
        /// depends on the menu being the last child.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel mainPanel = new System.Windows.Forms.FlowLayoutPanel();

        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Loads the four state icons from embedded resources once per process; each name must
        /// match an embedded resource exactly for the images to load.
        /// </summary>
        static ExceptionScheduleWizard()
        {
            Assembly exeAssembly = Assembly.GetExecutingAssembly();
            dateImage = Image.FromStream(
                exeAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnet_Date.png"));
            dateRangeImage = Image.FromStream(
                exeAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnet_DateRange.png"));
            holidayImage = Image.FromStream(
                exeAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnet_HolidayCalendar.png"));
            weekAndDayImage = Image.FromStream(
                exeAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnet_WeekAndDay.png"));
        }

        public ExceptionScheduleWizard()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Fills an empty row in a fixed order: the state button at index 0, the calendar editor at
        /// index 1, then the time-value editors, and the "+" button last. GetSpecialEvent reads
        /// index 1 and RemovePlusButton removes the last control, so this order must hold.
        /// </summary>
        public void GenerateEntry(ExceptionScheduleState state, FlowLayoutPanel panel, BACnetSpecialEvent specialEvent, BACnetTimeValueList tvList)
        {
            {
                Button stateSelectButton = new Button();

                stateSelectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
                stateSelectButton.Location = new System.Drawing.Point(3, 3);
                stateSelectButton.Size = new System.Drawing.Size(42, 42);
                stateSelectButton.TabIndex = 0;
                stateSelectButton.Text = "";
                stateSelectButton.MouseClick += new MouseEventHandler(button_MouseClick);
                // Lets button_MouseClick find the row it belongs to.
                stateSelectButton.Tag = panel;

                // The row's Tag is the only record of its state; GetSpecialEvent and
                // button_MouseClick read it back.
                panel.Tag = state;
                UpdateButton(stateSelectButton, state);

                Control calendarEntry;

                // Without an event the calendar editor starts empty, or as the "Inactive"
                // placeholder when the state is Inactive.
                if (specialEvent == null)
                {
                    calendarEntry = GetCalendarEntryControl(state);
                } else
                {
                    calendarEntry = GetCalendarEntryControl(state, specialEvent);
                }

                panel.Controls.Add(stateSelectButton);
                panel.Controls.Add(calendarEntry);

                uint j = 0;

                if (tvList != null)
                {
                    foreach (BACnetTimeValue tv in tvList.entries)
                    {
                        TimeValueEntry timeValue = new TimeValueEntry();
                        timeValue.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
                        timeValue.bacnetValueMode = bacnetValueMode;
                        timeValue.SetBACnetTime(tv.time);
                        timeValue.SetBACnetValue(tv.value);
                        panel.Controls.Add(timeValue);
                        j++;
                    }
                }

                // Pads the row with inactive slots so at least two time-value editors appear; for
                // example one existing value gives j = 1 and one padding slot, while three values
                // add none.
                for (uint i = j; i < 2; i++)
                {
                    TimeValueEntry timeValue = new TimeValueEntry();
                    timeValue.curState = ThreeState.Inactive;
                    timeValue.bacnetValueMode = bacnetValueMode;
                    timeValue.UpdateColor();
                    timeValue.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
                    
                    panel.Controls.Add(timeValue);
                }

                AddPlusButton(panel);
            }
        }

        public void SetClientServerTreeItem(TCatSysManagerLib.ITcSmTreeItem ipItem)
        {
            ipClientServer = ipItem;
        }

        /// <summary>
        /// The "+" button gets a narrower 42-pixel width; every other menu button is 48 pixels
        /// wide.
        /// </summary>
        private Control AddMenuButton(FlowLayoutPanel flowPanel, string text)
        {
            Button button = new Button();
            button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f);
            button.Location = new System.Drawing.Point(3, 3);
            if (text == "+")
            {
                button.Size = new System.Drawing.Size(42, 26);
            }
            else
            {
                button.Size = new System.Drawing.Size(48, 26);
            }
            button.TabIndex = 0;
            button.Text = text;
            flowPanel.Controls.Add(button);

            return button;
        }

        private TextBox AddMenuTextBox(FlowLayoutPanel flowPanel, string text)
        {
            TextBox textBox = new TextBox();
            textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f);
            textBox.Location = new System.Drawing.Point(3, 3);
            textBox.Size = new System.Drawing.Size(50, 26);
            textBox.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            textBox.TextAlign = HorizontalAlignment.Center;
            textBox.TabIndex = 0;
            textBox.Text = text;
            flowPanel.Controls.Add(textBox);

            return textBox;
        }

        private void AddMenuSpace(FlowLayoutPanel flowPanel)
        {
            Panel panel = new Panel();
            panel.Location = new System.Drawing.Point(3, 3);
            panel.Size = new System.Drawing.Size(200, 152);
            flowPanel.Controls.Add(panel);
        }

        /// <summary>
        /// Builds an editor prefilled from the event field that matches the state; for Inactive or
        /// any other state the empty 200x42 panel is returned. The event must carry the field for
        /// that state, such as calendarReference for Holiday.
        /// </summary>
        private Control GetCalendarEntryControl(ExceptionScheduleState state, BACnetSpecialEvent specialEvent)
        {
            Control calendarEntry = new Panel();
            calendarEntry.Size = new System.Drawing.Size(200, 42);

            switch (state)
            {
                case ExceptionScheduleState.Holiday:
                    calendarEntry = new HolidayEntry(ipClientServer, specialEvent.calendarReference);
                    break;
                case ExceptionScheduleState.Date:
                    calendarEntry = new DateEntry(specialEvent.calendarEntry.date);
                    break;
                case ExceptionScheduleState.DateRange:
                    calendarEntry = new DateRangeEntry(specialEvent.calendarEntry.dateRange);
                    break;
                case ExceptionScheduleState.WeekNDay:
                    calendarEntry = new WeekAndDayEntry(specialEvent.calendarEntry.weekNDay);
                    break;
            }

            return calendarEntry;
        }

        /// <summary>
        /// Builds a panel with a disabled "Inactive" label; for the four active states that panel
        /// is discarded and replaced by an empty editor of the matching type.
        /// </summary>
        private Control GetCalendarEntryControl(ExceptionScheduleState state)
        {
            Control calendarEntry = new Panel();
            calendarEntry.Size = new System.Drawing.Size(200, 42);

            {
                Label inactiveLabel = new Label();
                inactiveLabel.Dock = DockStyle.Fill;
                inactiveLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                inactiveLabel.Text = "Inactive";
                inactiveLabel.TextAlign = ContentAlignment.MiddleCenter;
                inactiveLabel.Enabled = false;
                
                calendarEntry.Controls.Add(inactiveLabel);
            }

            switch (state)
            {
                case ExceptionScheduleState.Holiday:
                    calendarEntry = new HolidayEntry(ipClientServer);
                    break;
                case ExceptionScheduleState.Date:
                    calendarEntry = new DateEntry();
                    break;
                case ExceptionScheduleState.DateRange:
                    calendarEntry = new DateRangeEntry();
                    break;
                case ExceptionScheduleState.WeekNDay:
                    calendarEntry = new WeekAndDayEntry();
                    break;
            }

            return calendarEntry;
        }

        /// <summary>
        /// Sets the icon for each active state; Inactive clears the image and uses the inactive
        /// border colour so the row looks unused.
        /// </summary>
        private void UpdateButton(Button button, ExceptionScheduleState state)
        {
            switch (state)
            {
                case ExceptionScheduleState.Holiday:
                    button.Image = holidayImage;
                    break;
                case ExceptionScheduleState.Date:
                    button.Image = dateImage;
                    break;
                case ExceptionScheduleState.DateRange:
                    button.Image = dateRangeImage;
                    break;
                case ExceptionScheduleState.WeekNDay:
                    button.Image = weekAndDayImage;
                    break;
            }

            if (state == ExceptionScheduleState.Inactive)
            {
                button.Image = null;
                button.BackColor = SystemColors.InactiveBorder;
            }
            else
            {
                button.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Scans the row and keeps only TimeValueEntry controls that are not Inactive, in display
        /// order, so the state button, the calendar editor, the "+" button and padding slots are
        /// all skipped.
        /// </summary>
        private List<BACnetTimeValue> GetTimeValues(FlowLayoutPanel panel)
        {
            List<BACnetTimeValue> entries = new List<BACnetTimeValue>();

            for (int i = 0; i < panel.Controls.Count; ++i)
            {
                TimeValueEntry TVEntry = panel.Controls[i] as TimeValueEntry;

                if (TVEntry == null)
                    continue;

                if (TVEntry.curState == ThreeState.Inactive)
                    continue;

                entries.Add(new BACnetTimeValue(TVEntry.GetBACnetTime(), TVEntry.GetBACnetValue()));
            }

            return entries;
        }

        /// <summary>
        /// Returns null for a panel with no Tag, for Inactive, and for any unknown state, which
        /// makes GetExceptionSchedule leave that panel out. The cast of index 1 matches the state
        /// because GenerateEntry builds the editor from the same state it stores in the Tag.
        /// </summary>
        private BACnetSpecialEvent GetSpecialEvent(FlowLayoutPanel panel)
        {
            BACnetSpecialEvent specialEvent = new BACnetSpecialEvent();
            specialEvent.listOfTimeValues = new BACnetTimeValueList(GetTimeValues(panel).ToArray() );

            if (panel.Tag == null)
                return null;

            ExceptionScheduleState state = (ExceptionScheduleState)panel.Tag;

            Control calendarEntry = panel.Controls[1];

            switch (state)
            {
                case ExceptionScheduleState.Inactive:
                    return null;
                case ExceptionScheduleState.Date:
                    specialEvent.choice = BACnetSpecialEventChoice.calendarEntry;
                    specialEvent.calendarEntry.choice = BACnetCalendarEntryChoice.date;
                    specialEvent.calendarEntry.date = (calendarEntry as DateEntry).GetBACnetDate();
                    break;
                case ExceptionScheduleState.DateRange:
                    specialEvent.choice = BACnetSpecialEventChoice.calendarEntry;
                    specialEvent.calendarEntry.choice = BACnetCalendarEntryChoice.dateRange;
                    specialEvent.calendarEntry.dateRange = (calendarEntry as DateRangeEntry).GetBACnetDateRange();
                    break;
                case ExceptionScheduleState.WeekNDay:
                    specialEvent.choice = BACnetSpecialEventChoice.calendarEntry;
                    specialEvent.calendarEntry.choice = BACnetCalendarEntryChoice.weekNDay;
                    specialEvent.calendarEntry.weekNDay = (calendarEntry as WeekAndDayEntry).GetBACnetWeekNDayEntry();
                    break;
                case ExceptionScheduleState.Holiday:
                    specialEvent.choice = BACnetSpecialEventChoice.calendarReference;
                    specialEvent.calendarReference = (calendarEntry as HolidayEntry).GetSelectedCalendarObjId();
                    break;
                default:
                    return null;
            }

            return specialEvent;
        }

        /// <summary>
        /// Moves the row to the next state and rebuilds it. The value becomes (value + 1) modulo
        /// (WeekNDay + 1), so after WeekNDay it wraps to the state whose value is 0.
        /// </summary>
        private void button_MouseClick(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            FlowLayoutPanel panel = button.Tag as FlowLayoutPanel;

            // Layout is suspended on the main panel, the form and the row so that clearing and
            // refilling the row triggers a single relayout.
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();

            panel.SuspendLayout();

            ExceptionScheduleState state = (ExceptionScheduleState)panel.Tag;

            uint intState = (uint)state;
            intState = (intState + 1) % (uint)(ExceptionScheduleState.WeekNDay + 1);
         
            state = (ExceptionScheduleState)intState;

            panel.Tag = state;

            UpdateButton(button, state);

            // The active time values are saved before Clear and passed back in with no event, so
            // the calendar editor starts empty but the times survive; inactive slots are dropped
            // and then padded back to two.
            BACnetTimeValueList tvList = new BACnetTimeValueList(GetTimeValues(panel).ToArray());

            panel.Controls.Clear();

            GenerateEntry(state, panel, null, tvList);

            panel.ResumeLayout();

            this.ResumeLayout();

            this.mainPanel.ResumeLayout();
        }

        /// <summary>
        /// Removes the "+" button, appends a new time-value editor in its default state, then adds
        /// "+" again so it stays the last control in the row.
        /// </summary>
        private void plusButton_MouseClick(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.Button button = sender as Button;
            System.Windows.Forms.FlowLayoutPanel panel = 
                (System.Windows.Forms.FlowLayoutPanel)button.Tag;

            RemovePlusButton(panel);

            TimeValueEntry timeValue = new TimeValueEntry();
            timeValue.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            timeValue.bacnetValueMode = bacnetValueMode;
            panel.Controls.Add(timeValue);

            AddPlusButton(panel);
        }

        /// <summary>
        /// Assumes the last control in the row is the "+" button, which GenerateEntry and
        /// plusButton_MouseClick keep true.
        /// </summary>
        public void RemovePlusButton(FlowLayoutPanel panel)
        {
            panel.Controls.RemoveAt(panel.Controls.Count - 1);
        }

        public void AddPlusButton(FlowLayoutPanel panel)
        {
            System.Windows.Forms.Button plusButton = new System.Windows.Forms.Button();
            plusButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            plusButton.Margin = new System.Windows.Forms.Padding(3,15,3,3);
            plusButton.Size = new System.Drawing.Size(20, 20);
            plusButton.TabIndex = 3;
            plusButton.Text = "+";
            plusButton.Tag = panel;
            plusButton.MouseClick += new MouseEventHandler(plusButton_MouseClick);
            panel.Controls.Add(plusButton);
        }

        public void SetBacnetValueMode(BACnetValueChoice mode)
        {
            this.bacnetValueMode = mode;
        }

        /// <summary>
        /// Builds at least six rows: for example two events give two filled rows and four inactive
        /// ones, while eight events give eight rows. eventList and its entries must not be null.
        /// </summary>
        public void SetExceptionSchedule(BACnetSpecialEventList eventList)
        {
            this.mainPanel.AutoSize = true;
            this.mainPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mainPanel.Location = new System.Drawing.Point(3, 3);

            for (int listEntry = 0; listEntry < Math.Max(6, eventList.entries.Length); listEntry++)
            {
                FlowLayoutPanel panel = new FlowLayoutPanel();

                panel.AutoSize = true;
                panel.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;

                ExceptionScheduleState currentState = ExceptionScheduleState.Inactive;

                if (eventList.entries.Length > listEntry)
                {
                    BACnetSpecialEvent currentEvent = eventList.entries[listEntry];

                    // A calendar reference becomes Holiday; a calendar entry whose choice matches
                    // none of the three checks stays Inactive, and GetExceptionSchedule later
                    // drops that row.
                    if (currentEvent.choice == BACnetSpecialEventChoice.calendarReference)
                    {
                        currentState = ExceptionScheduleState.Holiday;
                    }
                    else
                    {
                        if (currentEvent.calendarEntry.choice == BACnetCalendarEntryChoice.date)
                        {
                            currentState = ExceptionScheduleState.Date;
                        }
                        if (currentEvent.calendarEntry.choice == BACnetCalendarEntryChoice.dateRange)
                        {
                            currentState = ExceptionScheduleState.DateRange;
                        }
                        if (currentEvent.calendarEntry.choice == BACnetCalendarEntryChoice.weekNDay)
                        {
                            currentState = ExceptionScheduleState.WeekNDay;
                        }
                    }

                    GenerateEntry(currentState, panel, currentEvent, currentEvent.listOfTimeValues);
                }
                else
                {
                    GenerateEntry(currentState, panel, null, null);
                }


                this.mainPanel.Controls.Add(panel);
            }


            GenerateMenuPanel(mainPanel);
            this.Controls.Add(this.mainPanel);
        }

        /// <summary>
        /// Adds the menu row: "+" adds a schedule row, "Clear" is disabled with no handler,
        /// "Cancel" also becomes the form's CancelButton, and "Ok" closes the dialog with
        /// DialogResult.OK.
        /// </summary>
        private void GenerateMenuPanel(FlowLayoutPanel mainPanel)
        {
            FlowLayoutPanel menuPanel = new FlowLayoutPanel();
            menuPanel.AutoSize = true;
            menuPanel.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;

            Control button;
            button = AddMenuButton(menuPanel, "+");
            button.MouseClick += new MouseEventHandler(addRowButton_MouseClick);

            button = AddMenuButton(menuPanel, "Clear");
            button.Enabled = false;

            button = AddMenuButton(menuPanel, "Cancel");
            button.MouseClick += new MouseEventHandler(cancelButton_MouseClick);
            this.CancelButton = button as IButtonControl;

            button = AddMenuButton(menuPanel, "Ok");
            button.MouseClick += new MouseEventHandler(okButton_MouseClick);

            mainPanel.Controls.Add(menuPanel);
        }

        private void cancelButton_MouseClick(object sender, MouseEventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void okButton_MouseClick(object sender, MouseEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Takes the menu panel off the end, appends a new inactive row, and rebuilds the menu so
        /// it stays last.
        /// </summary>
        private void addRowButton_MouseClick(object sender, MouseEventArgs e)
        {
            this.mainPanel.Controls.RemoveAt(mainPanel.Controls.Count -1);
            FlowLayoutPanel newEntry = new FlowLayoutPanel();
            newEntry.AutoSize = true;
            newEntry.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            GenerateEntry(ExceptionScheduleState.Inactive, newEntry, null, null);
            this.mainPanel.Controls.Add(newEntry);

            GenerateMenuPanel(mainPanel);
        }

        /// <summary>
        /// Every child of the main panel is cast to FlowLayoutPanel, including the menu panel. The
        /// menu panel has no Tag, so GetSpecialEvent returns null for it and it is skipped.
        /// </summary>
        public BACnetSpecialEventList GetExceptionSchedule()
        {
            List<BACnetSpecialEvent> entries = new List<BACnetSpecialEvent>();

            foreach (FlowLayoutPanel panel in mainPanel.Controls)
            {
                BACnetSpecialEvent specialEvent = GetSpecialEvent(panel);

                if (specialEvent != null)
                {
                    entries.Add(specialEvent);
                }
            }

            return new BACnetSpecialEventList(entries.ToArray());
        }

        /// <summary>
        /// Puts the schedule name in the title bar after a fixed prefix.
        /// </summary>
        public void SetScheduleName(BACnetCharacterString name)
        {
            Text = "Exception Schedule - " + name.stringData;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionScheduleWizard));
            this.SuspendLayout();
            // 
            // ExceptionScheduleWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(539, 367);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(555, 405);
            this.Name = "ExceptionScheduleWizard";
            this.Text = "ExceptionScheduleWizard";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
