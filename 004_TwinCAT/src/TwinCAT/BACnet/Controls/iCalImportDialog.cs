/*
 * Collects an .ics file name and a target calendar for an import. The caller either fills the
 * combo box from the system manager tree with FillCalendarObjects, keeping the leading "New
 * Calendar" entry, or pins a single calendar with SetDirectMode, which also enables the browse
 * button. After the dialog closes with OK, the caller reads the public fileNameBox text and
 * selectedItem. selectedItem is null when the "New Calendar" string or nothing was chosen.
 */
namespace TwinCAT.BACnet.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TCatSysManagerLib;
    using TwinCAT.BACnet.Extension;

    public class iCalImportDialog : Form
    {
        public ITcSmTreeItem selectedItem;
        private IContainer components;
        private Label label1;
        public TextBox fileNameBox;
        private Label label2;
        public ComboBox calendarComboBox;
        private Button cancelButton;
        private Button button2;
        private Button fileSelectButton;

        public iCalImportDialog()
        {
            this.InitializeComponent();
            this.calendarComboBox.Items.Add("New Calendar");
            // The browse button stays off until SetDirectMode is called, but the file name can
            // still be typed into the box.
            this.fileSelectButton.Enabled = false;
        }

        /// <summary>
        /// Walks the tree depth first, adding each node whose XML reports object type Calendar
        /// before descending into it. With children A (a calendar that has a calendar child C) and
        /// B, the list becomes New Calendar, A, C.
        /// </summary>
        public void FillCalendarObjects(ITcSmTreeItem ipItem)
        {
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // Child indices are one-based, so loop index 0 reads the first child.
                ITcSmTreeItem item = ipItem.get_Child(i + 1);
                var xml = BACnetExtension.GetXml(item);
                if (TwinCAT.BACnet.ExtensionHelper.XmlHelper.ReadObjectType(xml) == TwinCAT.BACnet.ObjectType.Calendar)
                {
                    this.calendarComboBox.Items.Add(new CalendarItem(item));
                }

                this.FillCalendarObjects(item);
            }
        }

        public void SetDirectMode(ITcSmTreeItem ipItem)
        {
            this.calendarComboBox.Items.Clear();
            this.calendarComboBox.Items.Add(new CalendarItem(ipItem));
            this.calendarComboBox.SelectedIndex = 0;
            this.calendarComboBox.Enabled = false;
            this.fileSelectButton.Enabled = true;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (this.calendarComboBox.SelectedItem is CalendarItem)
            {
                this.selectedItem = ((CalendarItem)this.calendarComboBox.SelectedItem).ipItem;
            }
            else
            {
                this.selectedItem = null;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void fileSelectButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "iCal files (*.ics)|*.ics";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                this.fileNameBox.Text = fileDialog.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.fileNameBox = new TextBox();
            this.label2 = new Label();
            this.calendarComboBox = new ComboBox();
            this.cancelButton = new Button();
            this.button2 = new Button();
            this.fileSelectButton = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x33, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "FileName";
            this.fileNameBox.Location = new System.Drawing.Point(0x49, 15);
            this.fileNameBox.Name = "fileNameBox";
            this.fileNameBox.Size = new System.Drawing.Size(0x100, 20);
            this.fileNameBox.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x31, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Calendar";
            this.calendarComboBox.FormattingEnabled = true;
            this.calendarComboBox.Location = new System.Drawing.Point(0x49, 50);
            this.calendarComboBox.Name = "calendarComboBox";
            this.calendarComboBox.Size = new System.Drawing.Size(0x100, 0x15);
            this.calendarComboBox.TabIndex = 3;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(0x49, 0x58);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(0x4b, 0x17);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new System.Drawing.Point(0xfe, 0x58);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(0x4b, 0x17);
            this.button2.TabIndex = 5;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.fileSelectButton.Location = new System.Drawing.Point(0x152, 13);
            this.fileSelectButton.Name = "fileSelectButton";
            this.fileSelectButton.Size = new System.Drawing.Size(0x16, 0x17);
            this.fileSelectButton.TabIndex = 6;
            this.fileSelectButton.Text = "...";
            this.fileSelectButton.UseVisualStyleBackColor = true;
            this.fileSelectButton.Click += new EventHandler(this.fileSelectButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            base.ClientSize = new System.Drawing.Size(0x171, 0x77);
            base.Controls.Add(this.fileSelectButton);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.calendarComboBox);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.fileNameBox);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "iCalImportDialog";
            this.Text = "iCalImportDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
