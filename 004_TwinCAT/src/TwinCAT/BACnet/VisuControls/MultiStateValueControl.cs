/*
 * Visualisation control that shows a multi-state value as a combo box of state texts. Status maps
 * the 1-based value to the 0-based list index, and each selection change is reported through
 * OnValueChange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.VisuControls
{
    public class MultiStateValueControl : BACnetVisuControlBase
    {

        public BACnetCharacterString[] m_stateText;
        private System.ComponentModel.IContainer components = null;
        private ComboBox comboBox;

        public MultiStateValueControl()
        {
            InitializeComponent();
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnValueChange(Status);
        }

        override public void SetValue(object newValue)
        {
            // Values of any other type are ignored.
            if (newValue is UInt32)
            {
                this.Status = (UInt32)newValue;
            }
        }
        public BACnetCharacterString[] StateText
        {
            set
            {
                m_stateText = value;
                // Items are appended without clearing, so assigning twice lists every text again.
                foreach (BACnetCharacterString f in m_stateText) comboBox.Items.Add(f.stringData);
            }
        }

        public UInt32 Status
        {
            get
            {
                // Index 0 maps to status 1; with nothing selected, SelectedIndex is -1 and Status
                // reads 0.
                return ((UInt32)(comboBox.SelectedIndex+1));
            }
            set
            {
                // Status 0 clears the selection; a value beyond the item count makes the combo box
                // throw ArgumentOutOfRangeException.
                comboBox.SelectedIndex = (int)value - 1;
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

        private void InitializeComponent()
        {
            this.comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new Point(0, 4);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new Size(174, 21);
            this.comboBox.TabIndex = 0;
            this.comboBox.SelectedIndexChanged += new EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // MultiStateValueControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.comboBox);
            this.Name = "MultiStateValueControl";
            this.Size = new Size(174, 29);
            this.ResumeLayout(false);
        }
    }
}
