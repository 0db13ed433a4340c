namespace TwinCAT.BACnet.ExtensionControls
{
    partial class IpTextBox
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.octet1 = new System.Windows.Forms.TextBox();
            this.octet2 = new System.Windows.Forms.TextBox();
            this.octet3 = new System.Windows.Forms.TextBox();
            this.octet4 = new System.Windows.Forms.TextBox();
            this.dot1 = new System.Windows.Forms.Label();
            this.dot2 = new System.Windows.Forms.Label();
            this.dot3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // octet1
            // 
            this.octet1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.octet1.Location = new System.Drawing.Point(3, 3);
            this.octet1.MaxLength = 3;
            this.octet1.Name = "octet1";
            this.octet1.Size = new System.Drawing.Size(30, 13);
            this.octet1.TabIndex = 0;
            this.octet1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.octet1.TextChanged += new System.EventHandler(this.octet_TextChanged);
            this.octet1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.octet_KeyPress);
            this.octet1.Enter += new System.EventHandler(this.octet_Enter);
            // 
            // dot1
            // 
            this.dot1.BackColor = System.Drawing.SystemColors.Window;
            this.dot1.Location = new System.Drawing.Point(33, 3);
            this.dot1.Name = "dot1";
            this.dot1.Size = new System.Drawing.Size(10, 13);
            this.dot1.TabIndex = 1;
            this.dot1.Text = ".";
            this.dot1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // octet2
            // 
            this.octet2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.octet2.Location = new System.Drawing.Point(43, 3);
            this.octet2.MaxLength = 3;
            this.octet2.Name = "octet2";
            this.octet2.Size = new System.Drawing.Size(30, 13);
            this.octet2.TabIndex = 2;
            this.octet2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.octet2.TextChanged += new System.EventHandler(this.octet_TextChanged);
            this.octet2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.octet_KeyPress);
            this.octet2.Enter += new System.EventHandler(this.octet_Enter);
            // 
            // dot2
            // 
            this.dot2.BackColor = System.Drawing.SystemColors.Window;
            this.dot2.Location = new System.Drawing.Point(73, 3);
            this.dot2.Name = "dot2";
            this.dot2.Size = new System.Drawing.Size(10, 13);
            this.dot2.TabIndex = 3;
            this.dot2.Text = ".";
            this.dot2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // octet3
            // 
            this.octet3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.octet3.Location = new System.Drawing.Point(83, 3);
            this.octet3.MaxLength = 3;
            this.octet3.Name = "octet3";
            this.octet3.Size = new System.Drawing.Size(30, 13);
            this.octet3.TabIndex = 4;
            this.octet3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.octet3.TextChanged += new System.EventHandler(this.octet_TextChanged);
            this.octet3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.octet_KeyPress);
            this.octet3.Enter += new System.EventHandler(this.octet_Enter);
            // 
            // dot3
            // 
            this.dot3.BackColor = System.Drawing.SystemColors.Window;
            this.dot3.Location = new System.Drawing.Point(113, 3);
            this.dot3.Name = "dot3";
            this.dot3.Size = new System.Drawing.Size(10, 13);
            this.dot3.TabIndex = 5;
            this.dot3.Text = ".";
            this.dot3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // octet4
            // 
            this.octet4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.octet4.Location = new System.Drawing.Point(123, 3);
            this.octet4.MaxLength = 3;
            this.octet4.Name = "octet4";
            this.octet4.Size = new System.Drawing.Size(30, 13);
            this.octet4.TabIndex = 6;
            this.octet4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.octet4.TextChanged += new System.EventHandler(this.octet_TextChanged);
            this.octet4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.octet_KeyPress);
            this.octet4.Enter += new System.EventHandler(this.octet_Enter);
            // 
            // IpTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.octet4);
            this.Controls.Add(this.dot3);
            this.Controls.Add(this.octet3);
            this.Controls.Add(this.dot2);
            this.Controls.Add(this.octet2);
            this.Controls.Add(this.dot1);
            this.Controls.Add(this.octet1);
            this.Name = "IpTextBox";
            this.Size = new System.Drawing.Size(167, 23);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox octet1;
        private System.Windows.Forms.TextBox octet2;
        private System.Windows.Forms.TextBox octet3;
        private System.Windows.Forms.TextBox octet4;
        private System.Windows.Forms.Label dot1;
        private System.Windows.Forms.Label dot2;
        private System.Windows.Forms.Label dot3;
    }
}
