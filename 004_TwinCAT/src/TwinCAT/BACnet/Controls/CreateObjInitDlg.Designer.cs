namespace TwinCAT.BACnet.Controls
{
    partial class CreateObjInitDlg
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
            this.objProp = new TwinCAT.BACnet.ExtensionControls.BACnetObjectProperties();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // objProp
            // 
            this.objProp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.objProp.Location = new System.Drawing.Point(4, 4);
            this.objProp.Name = "objProp";
            this.objProp.Size = new System.Drawing.Size(576, 392);
            this.objProp.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(505, 402);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // CreateObjInitDlg
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(584, 433);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.objProp);
            this.MinimizeBox = false;
            this.Name = "CreateObjInitDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Initial Property Values";
            this.ResumeLayout(false);

        }

        #endregion

        public TwinCAT.BACnet.ExtensionControls.BACnetObjectProperties objProp;
        private System.Windows.Forms.Button okButton;
    }
}
