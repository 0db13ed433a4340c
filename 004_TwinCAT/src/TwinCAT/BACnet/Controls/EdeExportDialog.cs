/*
 * Modal form that collects options for an EDE export: a target file path, which child of a device
 * tree item to export, and a set of checkboxes that some handlers enable or clear as a group.
 * SetDevice stores the device, lists its children's names in the combo box and preselects the
 * first. Changing the selection or the online-data checkbox calls UpdateCheckBoxes, which finds
 * the selected child again by name and parses the XML it produces. Ok and Cancel set DialogResult
 * and close the form, leaving the public controls for other code to read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml; 

namespace TwinCAT.BACnet.Controls
{
    public class EdeExportDialog : Form
    {
        /// <summary>
        /// Device tree item whose children fill the combo box. It stays null until SetDevice runs,
        /// and UpdateCheckBoxes dereferences it through GetSelectectClientServer, so SetDevice has
        /// to come before either event that triggers UpdateCheckBoxes fires.
        /// </summary>
        TCatSysManagerLib.ITcSmTreeItem m_ipDevice;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Public, so code outside the form can read or set the state of these controls.
        /// </summary>
        public TextBox targetDirTextBox;
        public Button targetSelectButton;
        private Label label1;
        public CheckBox useOnlineDataCheckBox;
        private Label label2;
        public ComboBox clientServerSelectionComboBox;
        private Button okButton;
        private Button cancelButton;
        public CheckBox useOptionalColsCheckBox;
        public CheckBox writeLimitsCheckbox;
        public CheckBox linkInfoCheckBox;
        public CheckBox includeAllCheckbox;
        public CheckBox excludePlcLinks;
        public CheckBox structKeynamesCheckbox;
        public CheckBox inclStructViewCheckbox;

        public EdeExportDialog()
        {
            InitializeComponent();

            // The designer leaves linkInfoCheckBox unchecked, so excludePlcLinks starts disabled;
            // this matches linkInfoCheckBox_CheckedChanged for the initial state.
            if (linkInfoCheckBox.Checked == true)
            {
                excludePlcLinks.Enabled = true;
            }
            else
            {
                excludePlcLinks.Enabled = false;
            }
        }
        void UpdateCheckBoxes()
        {
            TCatSysManagerLib.ITcSmTreeItem iClientServer = GetSelectectClientServer(m_ipDevice);
            if (iClientServer != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the parser fetches no external resources such as DTDs
                // referenced in the produced XML.
                xmlDoc.XmlResolver = null;
                string xml = iClientServer.ProduceXml(true);
                xmlDoc.LoadXml(xml);
            }
        }
        public void SetDevice(TCatSysManagerLib.ITcSmTreeItem ipDevice)
        {
            // Stored before the loop because setting SelectedIndex raises SelectedIndexChanged,
            // whose handler reads this field.
            m_ipDevice = ipDevice;

            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                // Children are indexed from 1, so loop index 0 reads child 1.
                TCatSysManagerLib.ITcSmTreeItem clientServer = ipDevice.get_Child(i + 1);
                if (clientServer != null)
                    clientServerSelectionComboBox.Items.Add(clientServer.Name);
                if (i == 0)
                {
                    clientServerSelectionComboBox.SelectedIndex = 0;
                }
            }
            UpdateCheckBoxes();
        }

        public TCatSysManagerLib.ITcSmTreeItem GetSelectectClientServer(TCatSysManagerLib.ITcSmTreeItem ipDevice)
        {
            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                TCatSysManagerLib.ITcSmTreeItem clientServer = ipDevice.get_Child(i + 1);
                // Matching is by name only, so if names repeat the first such child wins; returns
                // null when no child's name equals the selected item.
                if (clientServer != null && (string)clientServerSelectionComboBox.SelectedItem == clientServer.Name)
                    return clientServer;
            }
            return null;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCheckBoxes();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void targetSelectButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                targetDirTextBox.Text = saveFileDialog1.FileName;
            }
        }

        private void useOptionalColsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (useOptionalColsCheckBox.Checked == true)
            {
                writeLimitsCheckbox.Enabled = true;
                includeAllCheckbox.Enabled = true;
            }
            else
            {
                writeLimitsCheckbox.Enabled = false;
                // Disabled sub-options are also unchecked, so their Checked value never reports an
                // option the parent excludes; excludePlcLinks, by contrast, keeps its Checked
                // value when it is disabled.
                writeLimitsCheckbox.Checked = false;
                includeAllCheckbox.Enabled = false;
                includeAllCheckbox.Checked = false;
            }
        }

        private void clientServerSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCheckBoxes();
        }

        private void linkInfoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (linkInfoCheckBox.Checked == true)
            {
                excludePlcLinks.Enabled = true;
            }
            else
            {
                excludePlcLinks.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton map Enter to okButton and Esc to cancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.targetDirTextBox = new TextBox();
            this.targetSelectButton = new Button();
            this.label1 = new Label();
            this.useOnlineDataCheckBox = new CheckBox();
            this.label2 = new Label();
            this.clientServerSelectionComboBox = new ComboBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.useOptionalColsCheckBox = new CheckBox();
            this.writeLimitsCheckbox = new CheckBox();
            this.linkInfoCheckBox = new CheckBox();
            this.includeAllCheckbox = new CheckBox();
            this.excludePlcLinks = new CheckBox();
            this.structKeynamesCheckbox = new CheckBox();
            this.inclStructViewCheckbox = new CheckBox();
            this.SuspendLayout();
            // 
            // targetDirTextBox
            // 
            this.targetDirTextBox.Location = new Point(62, 41);
            this.targetDirTextBox.Name = "targetDirTextBox";
            this.targetDirTextBox.Size = new Size(229, 20);
            this.targetDirTextBox.TabIndex = 0;
            // 
            // targetSelectButton
            // 
            this.targetSelectButton.Location = new Point(297, 39);
            this.targetSelectButton.Name = "targetSelectButton";
            this.targetSelectButton.Size = new Size(28, 23);
            this.targetSelectButton.TabIndex = 1;
            this.targetSelectButton.Text = "...";
            this.targetSelectButton.UseVisualStyleBackColor = true;
            this.targetSelectButton.Click += new EventHandler(this.targetSelectButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 45);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Target:";
            // 
            // useOnlineDataCheckBox
            // 
            this.useOnlineDataCheckBox.AutoSize = true;
            this.useOnlineDataCheckBox.Location = new Point(62, 71);
            this.useOnlineDataCheckBox.Name = "useOnlineDataCheckBox";
            this.useOnlineDataCheckBox.Size = new Size(104, 17);
            this.useOnlineDataCheckBox.TabIndex = 3;
            this.useOnlineDataCheckBox.Text = "Use Online Data";
            this.useOnlineDataCheckBox.UseVisualStyleBackColor = true;
            this.useOnlineDataCheckBox.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 15);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Export:";
            // 
            // clientServerSelectionComboBox
            // 
            this.clientServerSelectionComboBox.FormattingEnabled = true;
            this.clientServerSelectionComboBox.Location = new Point(62, 13);
            this.clientServerSelectionComboBox.Name = "clientServerSelectionComboBox";
            this.clientServerSelectionComboBox.Size = new Size(229, 21);
            this.clientServerSelectionComboBox.TabIndex = 5;
            this.clientServerSelectionComboBox.SelectedIndexChanged += new EventHandler(this.clientServerSelectionComboBox_SelectedIndexChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new Point(250, 274);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(12, 274);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // 
            // useOptionalColsCheckBox
            // 
            this.useOptionalColsCheckBox.AutoSize = true;
            this.useOptionalColsCheckBox.Checked = true;
            this.useOptionalColsCheckBox.CheckState = CheckState.Checked;
            this.useOptionalColsCheckBox.Location = new Point(62, 95);
            this.useOptionalColsCheckBox.Name = "useOptionalColsCheckBox";
            this.useOptionalColsCheckBox.Size = new Size(143, 17);
            this.useOptionalColsCheckBox.TabIndex = 8;
            this.useOptionalColsCheckBox.Text = "Include optional columns";
            this.useOptionalColsCheckBox.UseVisualStyleBackColor = true;
            this.useOptionalColsCheckBox.CheckedChanged += new EventHandler(this.useOptionalColsCheckBox_CheckedChanged);
            // 
            // writeLimitsCheckbox
            // 
            this.writeLimitsCheckbox.AutoSize = true;
            this.writeLimitsCheckbox.Checked = true;
            this.writeLimitsCheckbox.CheckState = CheckState.Checked;
            this.writeLimitsCheckbox.Location = new Point(82, 118);
            this.writeLimitsCheckbox.Name = "writeLimitsCheckbox";
            this.writeLimitsCheckbox.Size = new Size(182, 17);
            this.writeLimitsCheckbox.TabIndex = 9;
            this.writeLimitsCheckbox.Text = "Write Limits & Min-/Max PresValue";
            this.writeLimitsCheckbox.UseVisualStyleBackColor = true;
            // 
            // linkInfoCheckBox
            // 
            this.linkInfoCheckBox.AutoSize = true;
            this.linkInfoCheckBox.Location = new Point(62, 164);
            this.linkInfoCheckBox.Name = "linkInfoCheckBox";
            this.linkInfoCheckBox.Size = new Size(180, 17);
            this.linkInfoCheckBox.TabIndex = 10;
            this.linkInfoCheckBox.Text = "Include Variable Link Information";
            this.linkInfoCheckBox.UseVisualStyleBackColor = true;
            this.linkInfoCheckBox.CheckedChanged += new EventHandler(this.linkInfoCheckBox_CheckedChanged);
            // 
            // includeAllCheckbox
            // 
            this.includeAllCheckbox.AutoSize = true;
            this.includeAllCheckbox.Location = new Point(82, 141);
            this.includeAllCheckbox.Name = "includeAllCheckbox";
            this.includeAllCheckbox.Size = new Size(213, 17);
            this.includeAllCheckbox.TabIndex = 11;
            this.includeAllCheckbox.Text = "Include all properties (not EDE conform)";
            this.includeAllCheckbox.UseVisualStyleBackColor = true;
            // 
            // excludePlcLinks
            // 
            this.excludePlcLinks.AutoSize = true;
            this.excludePlcLinks.Location = new Point(82, 188);
            this.excludePlcLinks.Name = "excludePlcLinks";
            this.excludePlcLinks.Size = new Size(165, 17);
            this.excludePlcLinks.TabIndex = 12;
            this.excludePlcLinks.Text = "Exclude PLC Link Information";
            this.excludePlcLinks.UseVisualStyleBackColor = true;
            // 
            // structKeynamesCheckbox
            // 
            this.structKeynamesCheckbox.AutoSize = true;
            this.structKeynamesCheckbox.Location = new Point(62, 216);
            this.structKeynamesCheckbox.Name = "structKeynamesCheckbox";
            this.structKeynamesCheckbox.Size = new Size(223, 17);
            this.structKeynamesCheckbox.TabIndex = 13;
            this.structKeynamesCheckbox.Text = "Create Structured Keynames (MAIN^BV1)";
            this.structKeynamesCheckbox.UseVisualStyleBackColor = true;
            // 
            // inclStructViewCheckbox
            // 
            this.inclStructViewCheckbox.AutoSize = true;
            this.inclStructViewCheckbox.Location = new Point(62, 245);
            this.inclStructViewCheckbox.Name = "inclStructViewCheckbox";
            this.inclStructViewCheckbox.Size = new Size(178, 17);
            this.inclStructViewCheckbox.TabIndex = 14;
            this.inclStructViewCheckbox.Text = "Include Structured View Objects";
            this.inclStructViewCheckbox.UseVisualStyleBackColor = true;
            // 
            // EdeExportDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(335, 309);
            this.Controls.Add(this.inclStructViewCheckbox);
            this.Controls.Add(this.structKeynamesCheckbox);
            this.Controls.Add(this.excludePlcLinks);
            this.Controls.Add(this.includeAllCheckbox);
            this.Controls.Add(this.linkInfoCheckBox);
            this.Controls.Add(this.writeLimitsCheckbox);
            this.Controls.Add(this.useOptionalColsCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.clientServerSelectionComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.useOnlineDataCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.targetSelectButton);
            this.Controls.Add(this.targetDirTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "EdeExportDialog";
            this.Text = "Export EDE";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
