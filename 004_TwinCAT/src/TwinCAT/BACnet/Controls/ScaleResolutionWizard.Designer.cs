namespace TwinCAT.BACnet.Controls
{
    partial class ScaleResolutionWizard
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.resultLabel = new System.Windows.Forms.Label();
            this.raw1Box = new System.Windows.Forms.NumericUpDown();
            this.value1Box = new System.Windows.Forms.NumericUpDown();
            this.raw2Box = new System.Windows.Forms.NumericUpDown();
            this.value2Box = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.raw1Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.value1Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.raw2Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.value2Box)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(100, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Raw value";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(210, 12);
            this.label2.Name = "label2";
            this.label2.TabIndex = 1;
            this.label2.Text = "Present value";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 34);
            this.label3.Name = "label3";
            this.label3.TabIndex = 2;
            this.label3.Text = "Point 1";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 60);
            this.label4.Name = "label4";
            this.label4.TabIndex = 3;
            this.label4.Text = "Point 2";
            // 
            // resultLabel
            // 
            this.resultLabel.AutoSize = true;
            this.resultLabel.Location = new System.Drawing.Point(12, 90);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.TabIndex = 4;
            this.resultLabel.Text = "";
            // 
            // raw1Box
            // 
            this.raw1Box.DecimalPlaces = 0;
            this.raw1Box.Location = new System.Drawing.Point(100, 32);
            this.raw1Box.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.raw1Box.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.raw1Box.Name = "raw1Box";
            this.raw1Box.Size = new System.Drawing.Size(100, 20);
            this.raw1Box.TabIndex = 5;
            this.raw1Box.ValueChanged += new System.EventHandler(this.box_ValueChanged);
            // 
            // value1Box
            // 
            this.value1Box.DecimalPlaces = 3;
            this.value1Box.Location = new System.Drawing.Point(210, 32);
            this.value1Box.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.value1Box.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.value1Box.Name = "value1Box";
            this.value1Box.Size = new System.Drawing.Size(100, 20);
            this.value1Box.TabIndex = 6;
            this.value1Box.ValueChanged += new System.EventHandler(this.box_ValueChanged);
            // 
            // raw2Box
            // 
            this.raw2Box.DecimalPlaces = 0;
            this.raw2Box.Location = new System.Drawing.Point(100, 58);
            this.raw2Box.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.raw2Box.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.raw2Box.Name = "raw2Box";
            this.raw2Box.Size = new System.Drawing.Size(100, 20);
            this.raw2Box.TabIndex = 7;
            this.raw2Box.Value = new decimal(new int[] { 32767, 0, 0, 0 });
            this.raw2Box.ValueChanged += new System.EventHandler(this.box_ValueChanged);
            // 
            // value2Box
            // 
            this.value2Box.DecimalPlaces = 3;
            this.value2Box.Location = new System.Drawing.Point(210, 58);
            this.value2Box.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.value2Box.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.value2Box.Name = "value2Box";
            this.value2Box.Size = new System.Drawing.Size(100, 20);
            this.value2Box.TabIndex = 8;
            this.value2Box.ValueChanged += new System.EventHandler(this.box_ValueChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(12, 116);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 9;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(235, 116);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ScaleResolutionWizard
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(325, 151);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.raw1Box);
            this.Controls.Add(this.value1Box);
            this.Controls.Add(this.raw2Box);
            this.Controls.Add(this.value2Box);
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ScaleResolutionWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scale and Resolution";
            ((System.ComponentModel.ISupportInitialize)(this.raw1Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.value1Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.raw2Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.value2Box)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label resultLabel;
        private System.Windows.Forms.NumericUpDown raw1Box;
        private System.Windows.Forms.NumericUpDown value1Box;
        private System.Windows.Forms.NumericUpDown raw2Box;
        private System.Windows.Forms.NumericUpDown value2Box;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
