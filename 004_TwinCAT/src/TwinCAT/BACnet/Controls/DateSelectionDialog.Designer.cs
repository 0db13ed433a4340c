namespace TwinCAT.BACnet.Controls
{
    partial class DateSelectionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dateButton = new System.Windows.Forms.RadioButton();
            this.dateRangeButton = new System.Windows.Forms.RadioButton();
            this.weekNDayButton = new System.Windows.Forms.RadioButton();
            this.dateEntry = new TwinCAT.BACnet.Controls.DateEntry();
            this.dateRangeEntry = new TwinCAT.BACnet.Controls.DateRangeEntry();
            this.weekAndDayEntry = new TwinCAT.BACnet.Controls.WeekAndDayEntry();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dateButton
            // 
            this.dateButton.Checked = true;
            this.dateButton.Location = new System.Drawing.Point(12, 24);
            this.dateButton.Name = "dateButton";
            this.dateButton.Size = new System.Drawing.Size(18, 18);
            this.dateButton.TabIndex = 0;
            this.dateButton.TabStop = true;
            // 
            // dateEntry
            // 
            this.dateEntry.Location = new System.Drawing.Point(36, 12);
            this.dateEntry.Name = "dateEntry";
            this.dateEntry.TabIndex = 1;
            // 
            // dateRangeButton
            // 
            this.dateRangeButton.Location = new System.Drawing.Point(12, 72);
            this.dateRangeButton.Name = "dateRangeButton";
            this.dateRangeButton.Size = new System.Drawing.Size(18, 18);
            this.dateRangeButton.TabIndex = 2;
            // 
            // dateRangeEntry
            // 
            this.dateRangeEntry.Location = new System.Drawing.Point(36, 60);
            this.dateRangeEntry.Name = "dateRangeEntry";
            this.dateRangeEntry.TabIndex = 3;
            // 
            // weekNDayButton
            // 
            this.weekNDayButton.Location = new System.Drawing.Point(12, 120);
            this.weekNDayButton.Name = "weekNDayButton";
            this.weekNDayButton.Size = new System.Drawing.Size(18, 18);
            this.weekNDayButton.TabIndex = 4;
            // 
            // weekAndDayEntry
            // 
            this.weekAndDayEntry.Location = new System.Drawing.Point(36, 108);
            this.weekAndDayEntry.Name = "weekAndDayEntry";
            this.weekAndDayEntry.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(36, 162);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(161, 162);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // DateSelectionDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(250, 197);
            this.Controls.Add(this.dateButton);
            this.Controls.Add(this.dateEntry);
            this.Controls.Add(this.dateRangeButton);
            this.Controls.Add(this.dateRangeEntry);
            this.Controls.Add(this.weekNDayButton);
            this.Controls.Add(this.weekAndDayEntry);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DateSelectionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Date Selection";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton dateButton;
        private System.Windows.Forms.RadioButton dateRangeButton;
        private System.Windows.Forms.RadioButton weekNDayButton;
        private DateEntry dateEntry;
        private DateRangeEntry dateRangeEntry;
        private WeekAndDayEntry weekAndDayEntry;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
