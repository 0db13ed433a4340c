namespace TwinCAT.BACnet.Controls
{
    partial class ClientScanDialog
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
            this.clientGroupBox = new System.Windows.Forms.GroupBox();
            this.clientScanDataGrid = new System.Windows.Forms.DataGridView();
            this.selectColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.networkColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.locationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.firmwareColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vendorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.protocolRevColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.progressLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.timeoutCfgBox = new System.Windows.Forms.NumericUpDown();
            this.localScanCheckbox = new System.Windows.Forms.CheckBox();
            this.parallelCheckbox = new System.Windows.Forms.CheckBox();
            this.rescan = new System.Windows.Forms.Button();
            this.addClientsButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.clientGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientScanDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutCfgBox)).BeginInit();
            this.SuspendLayout();
            // 
            // clientGroupBox
            // 
            this.clientGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clientGroupBox.Controls.Add(this.clientScanDataGrid);
            this.clientGroupBox.Location = new System.Drawing.Point(8, 4);
            this.clientGroupBox.Name = "clientGroupBox";
            this.clientGroupBox.Size = new System.Drawing.Size(744, 280);
            this.clientGroupBox.TabIndex = 0;
            this.clientGroupBox.TabStop = false;
            this.clientGroupBox.Text = "Select Clients";
            // 
            // clientScanDataGrid
            // 
            this.clientScanDataGrid.AllowUserToAddRows = false;
            this.clientScanDataGrid.AllowUserToDeleteRows = false;
            this.clientScanDataGrid.AllowUserToResizeRows = false;
            this.clientScanDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.clientScanDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.selectColumn,
            this.networkColumn,
            this.deviceIdColumn,
            this.addressColumn,
            this.nameColumn,
            this.descriptionColumn,
            this.locationColumn,
            this.firmwareColumn,
            this.vendorColumn,
            this.protocolRevColumn});
            this.clientScanDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientScanDataGrid.Location = new System.Drawing.Point(3, 16);
            this.clientScanDataGrid.Name = "clientScanDataGrid";
            this.clientScanDataGrid.RowHeadersVisible = false;
            this.clientScanDataGrid.Size = new System.Drawing.Size(738, 261);
            this.clientScanDataGrid.TabIndex = 0;
            this.clientScanDataGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.clientScanDataGrid_CurrentCellDirtyStateChanged);
            // 
            // selectColumn
            // 
            this.selectColumn.HeaderText = "Add";
            this.selectColumn.Name = "selectColumn";
            this.selectColumn.Width = 40;
            // 
            // networkColumn
            // 
            this.networkColumn.HeaderText = "Network";
            this.networkColumn.Name = "networkColumn";
            this.networkColumn.ReadOnly = true;
            this.networkColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.networkColumn.Width = 60;
            // 
            // deviceIdColumn
            // 
            this.deviceIdColumn.HeaderText = "Device Id";
            this.deviceIdColumn.Name = "deviceIdColumn";
            this.deviceIdColumn.ReadOnly = true;
            this.deviceIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.deviceIdColumn.Width = 70;
            // 
            // addressColumn
            // 
            this.addressColumn.HeaderText = "Address";
            this.addressColumn.Name = "addressColumn";
            this.addressColumn.ReadOnly = true;
            this.addressColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.addressColumn.Width = 130;
            // 
            // nameColumn
            // 
            this.nameColumn.HeaderText = "Name";
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            this.nameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.HeaderText = "Description";
            this.descriptionColumn.Name = "descriptionColumn";
            this.descriptionColumn.ReadOnly = true;
            this.descriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // locationColumn
            // 
            this.locationColumn.HeaderText = "Location";
            this.locationColumn.Name = "locationColumn";
            this.locationColumn.ReadOnly = true;
            this.locationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.locationColumn.Width = 80;
            // 
            // firmwareColumn
            // 
            this.firmwareColumn.HeaderText = "Firmware";
            this.firmwareColumn.Name = "firmwareColumn";
            this.firmwareColumn.ReadOnly = true;
            this.firmwareColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.firmwareColumn.Width = 70;
            // 
            // vendorColumn
            // 
            this.vendorColumn.HeaderText = "Vendor";
            this.vendorColumn.Name = "vendorColumn";
            this.vendorColumn.ReadOnly = true;
            this.vendorColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.vendorColumn.Width = 80;
            // 
            // protocolRevColumn
            // 
            this.protocolRevColumn.HeaderText = "Rev.";
            this.protocolRevColumn.Name = "protocolRevColumn";
            this.protocolRevColumn.ReadOnly = true;
            this.protocolRevColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.protocolRevColumn.Width = 40;
            // 
            // progressLabel
            // 
            this.progressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressLabel.Location = new System.Drawing.Point(8, 290);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(744, 16);
            this.progressLabel.TabIndex = 1;
            this.progressLabel.Text = "Scanning ...";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(8, 308);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(744, 16);
            this.progressBar.TabIndex = 2;
            // 
            // timeoutLabel
            // 
            this.timeoutLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.timeoutLabel.AutoSize = true;
            this.timeoutLabel.Location = new System.Drawing.Point(8, 339);
            this.timeoutLabel.Name = "timeoutLabel";
            this.timeoutLabel.Size = new System.Drawing.Size(74, 13);
            this.timeoutLabel.TabIndex = 3;
            this.timeoutLabel.Text = "Scan time [s]:";
            // 
            // timeoutCfgBox
            // 
            this.timeoutCfgBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.timeoutCfgBox.Location = new System.Drawing.Point(88, 336);
            this.timeoutCfgBox.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.timeoutCfgBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timeoutCfgBox.Name = "timeoutCfgBox";
            this.timeoutCfgBox.Size = new System.Drawing.Size(48, 20);
            this.timeoutCfgBox.TabIndex = 4;
            this.timeoutCfgBox.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // localScanCheckbox
            // 
            this.localScanCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.localScanCheckbox.AutoSize = true;
            this.localScanCheckbox.Location = new System.Drawing.Point(152, 338);
            this.localScanCheckbox.Name = "localScanCheckbox";
            this.localScanCheckbox.Size = new System.Drawing.Size(116, 17);
            this.localScanCheckbox.TabIndex = 5;
            this.localScanCheckbox.Text = "Local network only";
            this.localScanCheckbox.UseVisualStyleBackColor = true;
            // 
            // parallelCheckbox
            // 
            this.parallelCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.parallelCheckbox.AutoSize = true;
            this.parallelCheckbox.Location = new System.Drawing.Point(284, 338);
            this.parallelCheckbox.Name = "parallelCheckbox";
            this.parallelCheckbox.Size = new System.Drawing.Size(160, 17);
            this.parallelCheckbox.TabIndex = 6;
            this.parallelCheckbox.Text = "Scan client objects in parallel";
            this.parallelCheckbox.UseVisualStyleBackColor = true;
            // 
            // rescan
            // 
            this.rescan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rescan.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.rescan.Location = new System.Drawing.Point(497, 334);
            this.rescan.Name = "rescan";
            this.rescan.Size = new System.Drawing.Size(75, 23);
            this.rescan.TabIndex = 7;
            this.rescan.Text = "Rescan";
            this.rescan.UseVisualStyleBackColor = true;
            // 
            // addClientsButton
            // 
            this.addClientsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.addClientsButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.addClientsButton.Location = new System.Drawing.Point(582, 334);
            this.addClientsButton.Name = "addClientsButton";
            this.addClientsButton.Size = new System.Drawing.Size(85, 23);
            this.addClientsButton.TabIndex = 8;
            this.addClientsButton.Text = "Add Clients";
            this.addClientsButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(677, 334);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ClientScanDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(760, 366);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.addClientsButton);
            this.Controls.Add(this.rescan);
            this.Controls.Add(this.parallelCheckbox);
            this.Controls.Add(this.localScanCheckbox);
            this.Controls.Add(this.timeoutCfgBox);
            this.Controls.Add(this.timeoutLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.clientGroupBox);
            this.MinimizeBox = false;
            this.Name = "ClientScanDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BACnet Device Scan";
            this.clientGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clientScanDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutCfgBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.GroupBox clientGroupBox;
        public System.Windows.Forms.DataGridView clientScanDataGrid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn selectColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn networkColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn addressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn locationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firmwareColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vendorColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn protocolRevColumn;
        private System.Windows.Forms.Label progressLabel;
        public System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label timeoutLabel;
        public System.Windows.Forms.NumericUpDown timeoutCfgBox;
        public System.Windows.Forms.CheckBox localScanCheckbox;
        private System.Windows.Forms.CheckBox parallelCheckbox;
        public System.Windows.Forms.Button rescan;
        public System.Windows.Forms.Button addClientsButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
