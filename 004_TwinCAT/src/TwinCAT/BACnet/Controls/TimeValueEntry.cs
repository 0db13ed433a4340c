/*
 * User control for one schedule entry: a time-of-day picker plus a button that cycles a three-way
 * state, Inactive → On → Off → Inactive. Clicking the group box toggles a selected flag that
 * highlights the control and gates both events, so dateTimeUpdate and threeStateUpdate fire only
 * while the entry is selected. UpdateColor turns the current state and selection into button
 * color, picker enablement and background, and every state or selection change calls it.
 * SetBACnetValue and GetBACnetValue translate between the state and a boolean or
 * binary-enumeration BACnet value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    public class TimeValueEntry : UserControl
    {
        /// <summary>
        /// Writing this field directly skips UpdateColor; SetState changes it and refreshes the
        /// display.
        /// </summary>
        public ThreeState curState = ThreeState.Inactive;
        public bool bIsSelected = false;
        public event ThreeStateUpdate threeStateUpdate;
        public event DateTimeUpdate dateTimeUpdate;
        /// <summary>
        /// Set by SetBACnetValue from the incoming value's choice and read by GetBACnetValue to
        /// pick the output type.
        /// </summary>
        public BACnetValueChoice bacnetValueMode = BACnetValueChoice.BoolValue;
        private System.ComponentModel.IContainer components = null;
        public DateTimePicker dateTimePicker1;
        private Button stateButton;
        private GroupBox groupBox1;

        public TimeValueEntry()
        {
            InitializeComponent();
            //The flags used in SetStyle are necessary to prevent flashing.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateColor();
            // The date part is fixed at 2000-01-01 because only hours, minutes and seconds are
            // shown and read back; bIsSelected is still false here, so this assignment raises no
            // dateTimeUpdate.
            DateTime localDate = new DateTime(2000, 1, 1, 0, 0, 0);
            dateTimePicker1.Value = localDate;
            curState = ThreeState.Inactive;
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            if (bIsSelected && dateTimeUpdate != null)
            {
                dateTimeUpdate(dateTimePicker1.Value);
            }
        }

        public void UpdateColor()
        {
            switch (curState)
            {
                case ThreeState.On:
                    stateButton.BackColor = Color.Green;
                    break;
                case ThreeState.Off:
                    stateButton.BackColor = Color.Red;
                    break;
                case ThreeState.Inactive:
                    stateButton.BackColor = SystemColors.InactiveBorder;
                    break;
                default: break;
            }
            // The picker is editable only in the On and Off states.
            if (curState == ThreeState.Inactive)
            {
                dateTimePicker1.Enabled = false;
            }
            else
            {
                dateTimePicker1.Enabled = true;
            }
            if (bIsSelected)
                groupBox1.BackColor = SystemColors.Highlight;
            else
                groupBox1.BackColor = SystemColors.Control;
        }

        public void SetBACnetTime(BACnetTime time)
        {
            // An hour outside 0–23, or a minute or second outside 0–59, makes the DateTime
            // constructor throw ArgumentOutOfRangeException; a changed value raises ValueChanged
            // and so dateTimeUpdate when selected.
            dateTimePicker1.Value = new DateTime(2000, 1, 1, time.hour, time.minute, time.second);
        }

        public BACnetTime GetBACnetTime()
        {
            DateTime p = dateTimePicker1.Value;
            // Example: a picker showing 14:05:30 yields BACnetTime(14, 5, 30, 0); each field fits
            // in a byte because the largest is 59.
            byte tHour = (byte)p.Hour; 
            byte tMinute = (byte)dateTimePicker1.Value.Minute;
            byte tSecond = (byte)dateTimePicker1.Value.Second;
            byte hundredths = (byte)0; //Hardcoded for use in this file since we don't support this on the display. (We're dealing with seconds only)
            return new BACnetTime(tHour,tMinute,tSecond,hundredths);
        }

        public ThreeState GetState()
        {
            return curState;
        }

        public void SetState(ThreeState newState)
        {
            curState = newState;
            UpdateColor();
        }

        public BACnetValue GetBACnetValue()
        {
            BACnetValue retVal = new BACnetValue();

            // Inactive is exported the same as Off, as false or inactive; for any other choice
            // retVal stays the default-constructed BACnetValue.
            if (bacnetValueMode == BACnetValueChoice.BoolValue)
            {
                if (curState == ThreeState.On)
                    retVal = (new BACnetValue(true));
                else
                    retVal = (new BACnetValue(false));
            }

            if (bacnetValueMode == BACnetValueChoice.EnumerationValue)
            {
                if (curState == ThreeState.On)
                    retVal = (new BACnetValue(BACnetBinaryPV.active));
                else 
                    retVal = (new BACnetValue(BACnetBinaryPV.inactive));
            }
            return retVal;
        }

        public void SetBACnetValue(BACnetValue value)
        {
            bacnetValueMode = value.choice;
            
            // Bool and Enumeration are Binary schedule types
            if (value.choice == BACnetValueChoice.BoolValue)
            {
                if (value.boolValue == true)
                    curState = ThreeState.On;
                else
                    curState = ThreeState.Off;
            }
            if (value.choice == BACnetValueChoice.EnumerationValue)
            {
                // Any nonzero enumeration counts as On, so 1 gives On and 0 gives Off; for other
                // choices only the mode is copied and curState is left unchanged.
                if (value.enumerationValue.enumValue > 0)
                    curState = ThreeState.On;
                else
                    curState = ThreeState.Off;
            }
            UpdateColor();
        }

        private void stateButton_Click(object sender, EventArgs e)
        {
            if (curState == ThreeState.Inactive)
                curState = ThreeState.On;
            else if (curState == ThreeState.On)
                curState = ThreeState.Off;
            else if (curState == ThreeState.Off)
                curState = ThreeState.Inactive;
            UpdateColor();
            // The state cycles even when the entry is not selected, but listeners hear of it only
            // for a selected entry.
            if (bIsSelected)
            {
                if (threeStateUpdate != null)
                    threeStateUpdate(curState);
            }

        }

        private void stateButton_MouseClick(object sender, MouseEventArgs e)
        {

        }

        private void stateButton_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void groupBox1_Click(object sender, EventArgs e)
        {
            // Toggling selection repaints the highlight but raises no event.
            bIsSelected = !bIsSelected;
            UpdateColor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dateTimePicker1 = new DateTimePicker();
            this.stateButton = new Button();
            this.groupBox1 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "HH:mm:ss";
            this.dateTimePicker1.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new Point(8, 13);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ShowUpDown = true;
            this.dateTimePicker1.Size = new Size(69, 20);
            this.dateTimePicker1.TabIndex = 0;
            this.dateTimePicker1.ValueChanged += new EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // stateButton
            // 
            this.stateButton.Location = new Point(84, 13);
            this.stateButton.Name = "stateButton";
            this.stateButton.Size = new Size(20, 20);
            this.stateButton.TabIndex = 1;
            this.stateButton.UseVisualStyleBackColor = true;
            this.stateButton.Click += new EventHandler(this.stateButton_Click);
            this.stateButton.MouseClick += new MouseEventHandler(this.stateButton_MouseClick);
            this.stateButton.MouseUp += new MouseEventHandler(this.stateButton_MouseUp);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dateTimePicker1);
            this.groupBox1.Controls.Add(this.stateButton);
            this.groupBox1.Location = new Point(0, -6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(112, 40);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Click += new EventHandler(this.groupBox1_Click);
            // 
            // TimeValueEntry
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "TimeValueEntry";
            this.Size = new Size(114, 33);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
