namespace TwinCAT.BACnet.Controls
{
    partial class CreateMultipleRemteObjectsDialog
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
            this.objTypeBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.instIdBox = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nrOfObjectsBox = new System.Windows.Forms.NumericUpDown();
            this.createTreeItemsCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.instIdBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrOfObjectsBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Object type:";
            // 
            // objTypeBox
            // 
            this.objTypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.objTypeBox.Location = new System.Drawing.Point(110, 12);
            this.objTypeBox.Name = "objTypeBox";
            this.objTypeBox.Size = new System.Drawing.Size(180, 21);
            this.objTypeBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "First instance:";
            // 
            // instIdBox
            // 
            this.instIdBox.Location = new System.Drawing.Point(110, 40);
            this.instIdBox.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.instIdBox.Name = "instIdBox";
            this.instIdBox.Size = new System.Drawing.Size(100, 20);
            this.instIdBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Number of objects:";
            // 
            // nrOfObjectsBox
            // 
            this.nrOfObjectsBox.Location = new System.Drawing.Point(110, 66);
            this.nrOfObjectsBox.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nrOfObjectsBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nrOfObjectsBox.Name = "nrOfObjectsBox";
            this.nrOfObjectsBox.Size = new System.Drawing.Size(100, 20);
            this.nrOfObjectsBox.TabIndex = 5;
            this.nrOfObjectsBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // createTreeItemsCheckBox
            // 
            this.createTreeItemsCheckBox.AutoSize = true;
            this.createTreeItemsCheckBox.Checked = true;
            this.createTreeItemsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.createTreeItemsCheckBox.Location = new System.Drawing.Point(12, 96);
            this.createTreeItemsCheckBox.Name = "createTreeItemsCheckBox";
            this.createTreeItemsCheckBox.Size = new System.Drawing.Size(108, 17);
            this.createTreeItemsCheckBox.TabIndex = 6;
            this.createTreeItemsCheckBox.Text = "Create tree items";
            this.createTreeItemsCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(134, 124);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 7;
            this.okButton.Text = "Create";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(215, 124);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CreateMultipleRemteObjectsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(302, 157);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.createTreeItemsCheckBox);
            this.Controls.Add(this.nrOfObjectsBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.instIdBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.objTypeBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CreateMultipleRemteObjectsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Objects";
            ((System.ComponentModel.ISupportInitialize)(this.instIdBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrOfObjectsBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox objTypeBox;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.NumericUpDown instIdBox;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.NumericUpDown nrOfObjectsBox;
        public System.Windows.Forms.CheckBox createTreeItemsCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
