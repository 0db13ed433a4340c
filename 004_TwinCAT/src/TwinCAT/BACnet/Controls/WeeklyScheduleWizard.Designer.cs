using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;
namespace TwinCAT.BACnet.Controls
{
    public class WeeklyScheduleWizard : Form
    {
        private System.ComponentModel.IContainer components = null;

        private WeekDaysShort[] mosuArr = { WeekDaysShort.Mo, WeekDaysShort.Tu, WeekDaysShort.We, WeekDaysShort.Th, WeekDaysShort.Fr, WeekDaysShort.Sa, WeekDaysShort.Su };
        private WeekDaysShort[] mofrArr = { WeekDaysShort.Mo, WeekDaysShort.Tu, WeekDaysShort.We, WeekDaysShort.Th, WeekDaysShort.Fr };
        private WeekDaysShort[] susoArr = { WeekDaysShort.Sa, WeekDaysShort.Su };
        private WeekDaysShort[] noneArr = { };
        private WeekDaysShort[] curDayArr = { };

        private Dictionary<WeekDaysShort, FlowLayoutPanel> daysPanels = new Dictionary<WeekDaysShort, FlowLayoutPanel>();
        private TextBox colTextBox = new TextBox();

        //Contains the BACnetValueType of the TextBoxes
        public BACnetValueChoice bacnetValueMode = BACnetValueChoice.BoolValue;

        public WeeklyScheduleWizard()
        {
            InitializeComponent();
        }

        public void GenerateGui()
        {
            FlowLayoutPanel tabControlBase_FlowLayoutPanel = new FlowLayoutPanel();
            tabControlBase_FlowLayoutPanel.AutoSize = true;
            tabControlBase_FlowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            tabControlBase_FlowLayoutPanel.FlowDirection = FlowDirection.LeftToRight;

            FlowLayoutPanel tabControl_FlowLayoutPanel = new FlowLayoutPanel();
            tabControl_FlowLayoutPanel.AutoSize = true;
            tabControl_FlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            tabControl_FlowLayoutPanel.MouseClick += WeeklyScheduleWizard_MouseClick;

            //Add a FlowPanel for each weekDayObject
            foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
            {
                FlowLayoutPanel column_Panel = new FlowLayoutPanel();
                column_Panel.AutoSize = true;
                column_Panel.MouseClick += WeeklyScheduleWizard_MouseClick;

                //Add the button with day-short name
                Button buttonColumn = new System.Windows.Forms.Button();
                buttonColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
                buttonColumn.Location = new System.Drawing.Point(3, 0);
                buttonColumn.Name = "Button_" + item.ToString();
                buttonColumn.Size = new System.Drawing.Size(47, 36);
                buttonColumn.TabIndex = 0;
                buttonColumn.Text = item.ToString();
                column_Panel.Controls.Add(buttonColumn);

                //Add the panel to panel-dictionary and add it to the this flowpanel
                daysPanels.Add(item, column_Panel);
                tabControl_FlowLayoutPanel.Controls.Add(column_Panel);
            }

            //Add a final layer of controls (days-selection-buttons, 
            FlowLayoutPanel selection_FlowLayoutPanel = new FlowLayoutPanel();
            selection_FlowLayoutPanel.AutoSize = true;
            selection_FlowLayoutPanel.FlowDirection = FlowDirection.LeftToRight;

            AddMenuButton(selection_FlowLayoutPanel, "None").MouseClick += noneButton_MouseClick;
            AddMenuButton(selection_FlowLayoutPanel, "Mo-Su").MouseClick += mosuButton_MouseClick;
            AddMenuButton(selection_FlowLayoutPanel, "Mo-Fr").MouseClick += mofrButton_MouseClick;
            AddMenuButton(selection_FlowLayoutPanel, "Sa-Su").MouseClick += sasuButton_MouseClick;
            AddMenuButton(selection_FlowLayoutPanel, "<").MouseClick += colLeftButton_MouseClick;
            colTextBox = AddMenuTextBox(selection_FlowLayoutPanel, "1");
            AddMenuButton(selection_FlowLayoutPanel, ">").MouseClick += colRightButton_MouseClick;
            AddMenuButton(selection_FlowLayoutPanel, "+").MouseClick += plusAllButton_MouseClick;
            Control cancelButton = AddMenuButton(selection_FlowLayoutPanel, "Cancel");
            cancelButton.MouseClick += cancelButton_MouseClick;
            this.CancelButton = cancelButton as IButtonControl;
            AddMenuButton(selection_FlowLayoutPanel, "OK").MouseClick += okButton_MouseClick;

            //Finally add all layers together
            tabControl_FlowLayoutPanel.Controls.Add(selection_FlowLayoutPanel);
            tabControlBase_FlowLayoutPanel.Controls.Add(tabControl_FlowLayoutPanel);
            this.Controls.Add(tabControlBase_FlowLayoutPanel);
            this.MouseClick += WeeklyScheduleWizard_MouseClick;

        }

        private void WeeklyScheduleWizard_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
            {
                DeleteSelection(item);
            }
        }

        private void AddMenuSpace(FlowLayoutPanel flowPanel)
        {
            //A MenuSpace is just an empty Panel, like a Button without an action attached to it
            Panel button = new System.Windows.Forms.Panel();
            button.Location = new System.Drawing.Point(3, 3);
            button.Size = new System.Drawing.Size(47, 52);
            flowPanel.Controls.Add(button);
        }

        private Control AddMenuButton(FlowLayoutPanel flowPanel, string text)
        {
            Button button = new System.Windows.Forms.Button();
            button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            button.Location = new System.Drawing.Point(3, 3);
            button.Size = new System.Drawing.Size(47, 26);
            button.TabIndex = 0;
            button.Text = text;
            flowPanel.Controls.Add(button);
            return button;
        }

        private TextBox AddMenuTextBox(FlowLayoutPanel flowPanel, string text)
        {
            TextBox textBox = new System.Windows.Forms.TextBox();
            textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            textBox.Location = new System.Drawing.Point(3, 3);
            textBox.Size = new System.Drawing.Size(47, 26);
            textBox.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            textBox.TextAlign = HorizontalAlignment.Center;
            textBox.TabIndex = 0;
            textBox.Text = text;
            flowPanel.Controls.Add(textBox);
            return textBox;
        }

        private void plusAllButton_MouseClick(object sender, MouseEventArgs e)
        {
            //For all days..
            foreach (WeekDaysShort day in Enum.GetValues(typeof(WeekDaysShort)))
            {
                TimeValueEntry tv = new TimeValueEntry();
                tv.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
                new BACnetTimeValue(new BACnetTime(0, 0, 0, 0), new BACnetValue(false));
                tv.curState = ThreeState.Inactive;
                tv.threeStateUpdate += tvEntry_threeStateUpdate;
                tv.dateTimeUpdate += tvEntry_dateTimeUpdate;
                tv.bacnetValueMode = bacnetValueMode;

                //..add a new timeevaluator with inactive state-value
                daysPanels[day].Controls.Add(tv);
            }
        }

        public BACnetDailyScheduleList GetWeeklySchedule()
        {
            List<BACnetTimeValueList> listOfDays = new List<BACnetTimeValueList>();

            //for each day in a week create a BACnetTimeValueList and add it to the list of arrays
            foreach (WeekDaysShort day in Enum.GetValues(typeof(WeekDaysShort)))
            {
                List<BACnetTimeValue> timeValueArray = new List<BACnetTimeValue>();
                foreach (Control item in daysPanels[day].Controls)
                {
                    TimeValueEntry tvEntry = item as TimeValueEntry;

                    if (tvEntry != null && tvEntry.curState != ThreeState.Inactive)
                        timeValueArray.Add(new BACnetTimeValue(tvEntry.GetBACnetTime(), tvEntry.GetBACnetValue()));
                        
                }
                listOfDays.Add(new BACnetTimeValueList(timeValueArray.ToArray()));
            }

            BACnetDailyScheduleList list = new BACnetDailyScheduleList(listOfDays.ToArray());
            return list;
        }

        public void SetBacnetValueMode(BACnetValueChoice mode)
        {
            bacnetValueMode = mode;
        }

        public void SetWeeklySchedule(BACnetDailyScheduleList list)
        {
            //generate the matching gui
            GenerateGui();

            //get max timeValue-rows
            int maxTimeValueRows = 4;
            foreach (WeekDaysShort day in Enum.GetValues(typeof(WeekDaysShort)))
            {
                BACnetTimeValueList dayList = (BACnetTimeValueList)list.days.GetValue((int)day);
                if (dayList.entries.Length > maxTimeValueRows)
                    maxTimeValueRows = dayList.entries.Length;

                //get valueType
                foreach (BACnetTimeValue item in dayList.entries)
                {
                    BACnetTimeValue tv = item;
                    if (tv.value.choice != BACnetValueChoice.NullValue)
                        bacnetValueMode = tv.value.choice;
                }
            }

            //fill days matching to maxTimeValueRows with blank (and inactive) controls
            foreach (WeekDaysShort day in Enum.GetValues(typeof(WeekDaysShort)))
            {
                BACnetTimeValueList dayList = (BACnetTimeValueList)list.days.GetValue((int)day);

                for (int i = 0; i < maxTimeValueRows; i++)
                {
                    TimeValueEntry tvEntry = new TimeValueEntry();
                    tvEntry.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
                    BACnetTimeValue tv = new BACnetTimeValue(new BACnetTime(0, 0, 0, 0), new BACnetValue(false));
                    if (i < dayList.entries.Length)
                    {
                        tv = dayList.entries[i];
                        tvEntry.SetBACnetTime(tv.time);
                        tvEntry.SetBACnetValue(tv.value);
                    }
                    else
                    {
                        tvEntry.curState = ThreeState.Inactive;
                        tvEntry.bacnetValueMode = bacnetValueMode;
                    }
                    
                    tvEntry.threeStateUpdate += tvEntry_threeStateUpdate;
                    tvEntry.dateTimeUpdate += tvEntry_dateTimeUpdate;

                    //..add the timeevaluator to the day-panel
                    daysPanels[day].Controls.Add(tvEntry);
                }                
            }
        }

        private void tvEntry_dateTimeUpdate(DateTime state)
        {
            //Update all selected dateTimePickers
            foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
            {
                foreach (Control tv in daysPanels[item].Controls)
                {
                    TimeValueEntry TVEntry = tv as TimeValueEntry;
                    if ((TVEntry != null) && (TVEntry.bIsSelected))
                    {
                        TVEntry.dateTimePicker1.Value = state;
                        TVEntry.UpdateColor();
                    }
                }
            }
        }

        private void tvEntry_threeStateUpdate(ThreeState state)
        {
            //Update all selected threeStateChonfigs
            foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
            {
                foreach (Control tv in daysPanels[item].Controls)
                {
                    TimeValueEntry TVEntry = tv as TimeValueEntry;
                    if ((TVEntry != null) && (TVEntry.bIsSelected))
                    {
                        TVEntry.SetState(state);
                    }
                }
            }
        }

        private void WeeklyScheduleWizard_Load(object sender, EventArgs e)
        {
        }

        private void SelectDays()
        {

            //First deselect all...
            foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
            {
                DeleteSelection(item);
            }

            //..then select the columns
            int colNr;
            if (!Int32.TryParse(colTextBox.Text, out colNr))
                return;
            foreach (WeekDaysShort item in curDayArr)
            {
                SelectRow(item, colNr);
            }

        }

        private bool IsRowSelected(WeekDaysShort day)
        {
            foreach (Control item in daysPanels[day].Controls)
            {
                TimeValueEntry tvEntry = item as TimeValueEntry;
                if (tvEntry != null && tvEntry.bIsSelected)
                    return true;
            }
            return false;
        }

        private void SelectRow(WeekDaysShort day, int colNr)
        {
            int maxColumns = 0;
            foreach (Control item in daysPanels[day].Controls)
            {
                TimeValueEntry tvEntry = item as TimeValueEntry;
                if (tvEntry != null)
                {
                    maxColumns++;
                    if (maxColumns == colNr)
                    {
                        tvEntry.bIsSelected = true;
                    }
                    else
                    {
                        tvEntry.bIsSelected = false;
                    }
                    tvEntry.UpdateColor();
                }
            }
        }

        private void DeleteSelection(WeekDaysShort day)
        {
            //For all items in flow-layout-panels delete selection
            foreach (Control item in daysPanels[day].Controls)
            {
                TimeValueEntry tvEntry = item as TimeValueEntry;
                if (tvEntry != null)
                {
                    tvEntry.bIsSelected = false;
                    tvEntry.UpdateColor();
                }
            }
        }

        private int GetMaxEntries()
        {
            //For all items in flow-layout-panels... 
            int maxColumns = 0;
            foreach (WeekDaysShort day in Enum.GetValues(typeof(WeekDaysShort)))
            {
                //...find the one with the most controls...
                if (daysPanels[day].Controls.Count > maxColumns)
                    maxColumns = daysPanels[day].Controls.Count;
            }

            //return it minus the default panel
            return maxColumns - 1;
        }

        private void mosuButton_MouseClick(object sender, EventArgs e)
        {
            curDayArr = mosuArr;
            SelectDays();
        }

        private void noneButton_MouseClick(object sender, EventArgs e)
        {
            curDayArr = noneArr;
            SelectDays();
        }

        private void mofrButton_MouseClick(object sender, EventArgs e)
        {
            curDayArr = mofrArr;
            SelectDays();
        }

        private void sasuButton_MouseClick(object sender, EventArgs e)
        {
            curDayArr = susoArr;
            SelectDays();
        }

        private void colLeftButton_MouseClick(object sender, EventArgs e)
        {
            int colNr;
            if (!Int32.TryParse(colTextBox.Text, out colNr))
                return;
            if (colNr > 1)
            {
                //Lower Column-Number...
                colNr--;
                colTextBox.Text = colNr.ToString();
                
                //...and update Selection
                foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
                {
                    //But only update Days that are selected
                    if (IsRowSelected(item))
                        SelectRow(item, colNr);
                }
            }
        }

        private void colRightButton_MouseClick(object sender, EventArgs e)
        {
            int colNr;
            if (!Int32.TryParse(colTextBox.Text, out colNr))
                return;
            if (colNr < GetMaxEntries())
            {
                //Raise Column-Number...
                colNr++;
                colTextBox.Text = colNr.ToString();

                //...and update Selection
                foreach (WeekDaysShort item in Enum.GetValues(typeof(WeekDaysShort)))
                {
                    //But only update Days that are selected
                    if (IsRowSelected(item))
                        SelectRow(item, colNr);
                }
            }
        }

        private void cancelButton_MouseClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void okButton_MouseClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public void SetScheduleName(BACnetCharacterString name)
        {
            this.Text = "Weekly Schedule - " + name.stringData;
        }
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WeeklyScheduleWizard));
            this.SuspendLayout();
            // 
            // WeeklyScheduleWizard
            // 
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(554, 392);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(570, 430);
            this.Name = "WeeklyScheduleWizard";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
