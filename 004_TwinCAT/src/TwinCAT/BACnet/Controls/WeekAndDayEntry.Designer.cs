using System;
using System.Windows.Forms;
using TwinCAT.BACnet.BACnetDefinitions;
namespace TwinCAT.BACnet.Controls
{
    public class WeekAndDayEntry : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private ComboBox dayBox;
        private ComboBox weekBox;
        private ComboBox monthBox;

        public void InitComboBoxes()
        {
            //Bulid up combobox for months
            monthBox.Items.Add("Any");
            monthBox.SelectedIndex = 0;
            foreach (MonthNames item in Enum.GetValues(typeof(MonthNames)))
            {
                monthBox.Items.Add(item.ToString());
            }
            monthBox.Items.Add("odd month");
            monthBox.Items.Add("event month");

            //Bulid up combobox for daysOfWeek
            dayBox.Items.Add("Any");
            dayBox.SelectedIndex = 0;
            foreach (BACnetDaysOfWeek item in Enum.GetValues(typeof(BACnetDaysOfWeek)))
            {
                dayBox.Items.Add(item.ToString());
            }

            //Bulid up combobox for weeksOfMonth
            weekBox.Items.Add("Any");
            weekBox.SelectedIndex = 0;
            foreach (WeekOfMonth item in Enum.GetValues(typeof(WeekOfMonth)))
            {
                weekBox.Items.Add(item.ToString());
            }
        }

        /// <summary>
        /// Initialisiert eine neue WeekAndDayEntry Instanz mit Default-Werten.
        /// </summary>
        public WeekAndDayEntry()
        {
            InitializeComponent();

            InitComboBoxes();
        }

        /// <summary>
        /// Initialisiert eine neue WeekAndDayEntry Instanz mit übergebenen BACnetWeekNDay.
        /// </summary>
        /// <param name="weekNDay">BACnetWeekNDay</param>
        public WeekAndDayEntry(BACnetWeekNDay weekNDay)
        {
            InitializeComponent();

            InitComboBoxes();

            if( (weekNDay.month != (byte)255)) monthBox.SelectedIndex = weekNDay.month;
            if( (weekNDay.dayOfWeek != (byte)255)) dayBox.SelectedIndex = weekNDay.dayOfWeek;
            if( (weekNDay.weekOfMonth != (byte)255)) weekBox.SelectedIndex = weekNDay.weekOfMonth;
        }

        /// <summary>
        /// Holt einen BACnetWeekNDay Eintrag für BACnet.
        /// </summary>
        /// <returns>BACnetWeekNDay</returns>
        public BACnetWeekNDay GetBACnetWeekNDayEntry()
        {
            BACnetWeekNDay res = new BACnetWeekNDay();

            if (monthBox.SelectedIndex == 0)
                res.month = (byte)255;
            else
                res.month = (byte)monthBox.SelectedIndex;

            if (weekBox.SelectedIndex == 0)
                res.weekOfMonth = (byte)255;
            else
                res.weekOfMonth = (byte)weekBox.SelectedIndex;

            if (dayBox.SelectedIndex == 0)
                res.dayOfWeek = (byte)255;
            else
                res.dayOfWeek = (byte)dayBox.SelectedIndex;

            return res;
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dayBox = new System.Windows.Forms.ComboBox();
            this.weekBox = new System.Windows.Forms.ComboBox();
            this.monthBox = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dayBox);
            this.groupBox1.Controls.Add(this.weekBox);
            this.groupBox1.Controls.Add(this.monthBox);
            this.groupBox1.Location = new System.Drawing.Point(0, -2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 42);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "WeekNDay";
            // 
            // dayBox
            // 
            this.dayBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dayBox.FormattingEnabled = true;
            this.dayBox.Location = new System.Drawing.Point(135, 15);
            this.dayBox.Name = "dayBox";
            this.dayBox.Size = new System.Drawing.Size(60, 21);
            this.dayBox.TabIndex = 2;
            // 
            // weekBox
            // 
            this.weekBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.weekBox.FormattingEnabled = true;
            this.weekBox.Location = new System.Drawing.Point(70, 15);
            this.weekBox.Name = "weekBox";
            this.weekBox.Size = new System.Drawing.Size(60, 21);
            this.weekBox.TabIndex = 1;
            // 
            // monthBox
            // 
            this.monthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthBox.FormattingEnabled = true;
            this.monthBox.Location = new System.Drawing.Point(4, 15);
            this.monthBox.Name = "monthBox";
            this.monthBox.Size = new System.Drawing.Size(60, 21);
            this.monthBox.TabIndex = 0;
            // 
            // WeekAndDayEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "WeekAndDayEntry";
            this.Size = new System.Drawing.Size(200, 42);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
