namespace BACnetExtensionCtrl
{
    partial class ProcessDataWrite
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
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
            this.propName = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.checkPeriodicWrite = new System.Windows.Forms.CheckBox();
            this.labelCycleTime = new System.Windows.Forms.LinkLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cycleTimeBox = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.checkWriteOnChange = new System.Windows.Forms.CheckBox();
            this.labelPriorityBox = new System.Windows.Forms.LinkLabel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.priorityBox = new System.Windows.Forms.ComboBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.checkEnable = new System.Windows.Forms.CheckBox();
            this.propName.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // propName
            // 
            this.propName.AutoSize = true;
            this.propName.Controls.Add(this.panel1);
            this.propName.Location = new System.Drawing.Point(28, 8);
            this.propName.Name = "propName";
            this.propName.Size = new System.Drawing.Size(388, 71);
            this.propName.TabIndex = 2;
            this.propName.TabStop = false;
            this.propName.Text = "Present Value";
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.panel13);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(382, 52);
            this.panel1.TabIndex = 0;
            // 
            // panel13
            // 
            this.panel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel13.Location = new System.Drawing.Point(0, 48);
            this.panel13.Margin = new System.Windows.Forms.Padding(2);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(382, 4);
            this.panel13.TabIndex = 17;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.linkLabel3);
            this.panel3.Controls.Add(this.checkPeriodicWrite);
            this.panel3.Controls.Add(this.labelCycleTime);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.cycleTimeBox);
            this.panel3.Controls.Add(this.panel7);
            this.panel3.Controls.Add(this.panel8);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 28);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(382, 20);
            this.panel3.TabIndex = 14;
            // 
            // linkLabel3
            // 
            this.linkLabel3.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel3.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.linkLabel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.linkLabel3.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel3.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel3.Location = new System.Drawing.Point(19, 0);
            this.linkLabel3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(128, 20);
            this.linkLabel3.TabIndex = 28;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "Periodic Write";
            this.linkLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel3.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // checkPeriodicWrite
            // 
            this.checkPeriodicWrite.AutoSize = true;
            this.checkPeriodicWrite.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkPeriodicWrite.Location = new System.Drawing.Point(4, 0);
            this.checkPeriodicWrite.Name = "checkPeriodicWrite";
            this.checkPeriodicWrite.Size = new System.Drawing.Size(15, 20);
            this.checkPeriodicWrite.TabIndex = 27;
            this.checkPeriodicWrite.UseVisualStyleBackColor = true;
            this.checkPeriodicWrite.Click += new System.EventHandler(this.checkPeriodicWrite_Click);
            // 
            // labelCycleTime
            // 
            this.labelCycleTime.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.labelCycleTime.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.labelCycleTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelCycleTime.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.labelCycleTime.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelCycleTime.Location = new System.Drawing.Point(207, 0);
            this.labelCycleTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCycleTime.Name = "labelCycleTime";
            this.labelCycleTime.Size = new System.Drawing.Size(110, 20);
            this.labelCycleTime.TabIndex = 26;
            this.labelCycleTime.TabStop = true;
            this.labelCycleTime.Text = "Cycle time (ms)";
            this.labelCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelCycleTime.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(317, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(4, 20);
            this.panel4.TabIndex = 25;
            // 
            // cycleTimeBox
            // 
            this.cycleTimeBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.cycleTimeBox.Location = new System.Drawing.Point(321, 0);
            this.cycleTimeBox.Name = "cycleTimeBox";
            this.cycleTimeBox.Size = new System.Drawing.Size(57, 20);
            this.cycleTimeBox.TabIndex = 24;
            this.cycleTimeBox.Text = "1000";
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(378, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(4, 20);
            this.panel7.TabIndex = 13;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(4, 20);
            this.panel8.TabIndex = 9;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 20);
            this.panel5.Margin = new System.Windows.Forms.Padding(2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(382, 8);
            this.panel5.TabIndex = 13;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.linkLabel4);
            this.panel2.Controls.Add(this.checkWriteOnChange);
            this.panel2.Controls.Add(this.labelPriorityBox);
            this.panel2.Controls.Add(this.panel14);
            this.panel2.Controls.Add(this.priorityBox);
            this.panel2.Controls.Add(this.panel9);
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(382, 20);
            this.panel2.TabIndex = 10;
            // 
            // linkLabel4
            // 
            this.linkLabel4.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel4.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.linkLabel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.linkLabel4.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel4.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel4.Location = new System.Drawing.Point(19, 0);
            this.linkLabel4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(128, 20);
            this.linkLabel4.TabIndex = 22;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "Write on Change";
            this.linkLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel4.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // checkWriteOnChange
            // 
            this.checkWriteOnChange.AutoSize = true;
            this.checkWriteOnChange.Checked = true;
            this.checkWriteOnChange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkWriteOnChange.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkWriteOnChange.Location = new System.Drawing.Point(4, 0);
            this.checkWriteOnChange.Name = "checkWriteOnChange";
            this.checkWriteOnChange.Size = new System.Drawing.Size(15, 20);
            this.checkWriteOnChange.TabIndex = 21;
            this.checkWriteOnChange.UseVisualStyleBackColor = true;
            this.checkWriteOnChange.Click += new System.EventHandler(this.checkWriteOnChange_Click);
            // 
            // labelPriorityBox
            // 
            this.labelPriorityBox.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.labelPriorityBox.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.labelPriorityBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelPriorityBox.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.labelPriorityBox.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelPriorityBox.Location = new System.Drawing.Point(152, 0);
            this.labelPriorityBox.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPriorityBox.Name = "labelPriorityBox";
            this.labelPriorityBox.Size = new System.Drawing.Size(74, 20);
            this.labelPriorityBox.TabIndex = 20;
            this.labelPriorityBox.TabStop = true;
            this.labelPriorityBox.Text = "Priority";
            this.labelPriorityBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelPriorityBox.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel14
            // 
            this.panel14.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel14.Location = new System.Drawing.Point(226, 0);
            this.panel14.Margin = new System.Windows.Forms.Padding(2);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(4, 20);
            this.panel14.TabIndex = 19;
            // 
            // priorityBox
            // 
            this.priorityBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.priorityBox.FormattingEnabled = true;
            this.priorityBox.Location = new System.Drawing.Point(230, 0);
            this.priorityBox.Name = "priorityBox";
            this.priorityBox.Size = new System.Drawing.Size(148, 21);
            this.priorityBox.TabIndex = 18;
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel9.Location = new System.Drawing.Point(378, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(2);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(4, 20);
            this.panel9.TabIndex = 13;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(4, 20);
            this.panel6.TabIndex = 9;
            // 
            // panel17
            // 
            this.panel17.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel17.Location = new System.Drawing.Point(0, 0);
            this.panel17.Margin = new System.Windows.Forms.Padding(2);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(8, 82);
            this.panel17.TabIndex = 13;
            // 
            // checkEnable
            // 
            this.checkEnable.AutoSize = true;
            this.checkEnable.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkEnable.Location = new System.Drawing.Point(8, 0);
            this.checkEnable.Name = "checkEnable";
            this.checkEnable.Size = new System.Drawing.Size(15, 82);
            this.checkEnable.TabIndex = 14;
            this.checkEnable.UseVisualStyleBackColor = true;
            this.checkEnable.Click += new System.EventHandler(this.checkEnable_CheckStateChanged);
            // 
            // ProcessDataWrite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.checkEnable);
            this.Controls.Add(this.panel17);
            this.Controls.Add(this.propName);
            this.Name = "ProcessDataWrite";
            this.Size = new System.Drawing.Size(419, 82);
            this.propName.ResumeLayout(false);
            this.propName.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.LinkLabel labelPriorityBox;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.ComboBox priorityBox;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.LinkLabel linkLabel3;
        public System.Windows.Forms.CheckBox checkPeriodicWrite;
        private System.Windows.Forms.LinkLabel labelCycleTime;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox cycleTimeBox;
        private System.Windows.Forms.LinkLabel linkLabel4;
        public System.Windows.Forms.CheckBox checkWriteOnChange;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel17;
        public System.Windows.Forms.CheckBox checkEnable;
    }
}
