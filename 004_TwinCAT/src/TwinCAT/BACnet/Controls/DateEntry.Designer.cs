namespace TwinCAT.BACnet.Controls
{
    partial class DateEntry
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
            this.dayBox = new System.Windows.Forms.ComboBox();
            this.monthBox = new System.Windows.Forms.ComboBox();
            this.yearBox = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dayBox);
            this.groupBox1.Controls.Add(this.monthBox);
            this.groupBox1.Controls.Add(this.yearBox);
            this.groupBox1.Location = new System.Drawing.Point(0, -2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 42);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Date";
            // 
            // dayBox
            // 
            this.dayBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dayBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dayBox.FormattingEnabled = true;
            this.dayBox.Location = new System.Drawing.Point(4, 15);
            this.dayBox.Name = "dayBox";
            this.dayBox.Size = new System.Drawing.Size(50, 21);
            this.dayBox.TabIndex = 0;
            // 
            // monthBox
            // 
            this.monthBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.monthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthBox.FormattingEnabled = true;
            this.monthBox.Location = new System.Drawing.Point(58, 15);
            this.monthBox.Name = "monthBox";
            this.monthBox.Size = new System.Drawing.Size(76, 21);
            this.monthBox.TabIndex = 1;
            // 
            // yearBox
            // 
            this.yearBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.yearBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.yearBox.FormattingEnabled = true;
            this.yearBox.Location = new System.Drawing.Point(138, 15);
            this.yearBox.Name = "yearBox";
            this.yearBox.Size = new System.Drawing.Size(57, 21);
            this.yearBox.TabIndex = 2;
            // 
            // DateEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "DateEntry";
            this.Size = new System.Drawing.Size(200, 42);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox dayBox;
        private System.Windows.Forms.ComboBox monthBox;
        private System.Windows.Forms.ComboBox yearBox;
    }
}
