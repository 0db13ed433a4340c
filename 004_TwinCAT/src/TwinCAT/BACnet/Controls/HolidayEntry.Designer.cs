namespace TwinCAT.BACnet.Controls
{
    partial class HolidayEntry
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.calendarBox = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.calendarBox);
            this.groupBox1.Location = new System.Drawing.Point(0, -2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 42);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Calendar";
            // 
            // calendarBox
            // 
            this.calendarBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.calendarBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.calendarBox.FormattingEnabled = true;
            this.calendarBox.Location = new System.Drawing.Point(4, 15);
            this.calendarBox.Name = "calendarBox";
            this.calendarBox.Size = new System.Drawing.Size(191, 21);
            this.calendarBox.TabIndex = 0;
            this.calendarBox.SelectedIndexChanged += new System.EventHandler(this.calendarBox_SelectedIndexChanged);
            // 
            // HolidayEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "HolidayEntry";
            this.Size = new System.Drawing.Size(200, 42);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox calendarBox;
    }
}
