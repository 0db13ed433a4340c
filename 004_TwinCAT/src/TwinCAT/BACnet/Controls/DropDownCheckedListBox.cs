using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// A combo box whose list is checkedListBox1: the button shows the checked items and opens or
    /// closes the list below it. Hosted inside other controls with TopLevel = false.
    /// </summary>
    public partial class DropDownCheckedListBox : Form
    {
        public DropDownCheckedListBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the checked items, comma separated, on the drop-down button.
        /// </summary>
        public void UpdateDropDownText()
        {
            UpdateDropDownText(-1, CheckState.Unchecked);
        }

        /// <summary>
        /// As above, with the item at changedIndex taken in newState.
        /// </summary>
        private void UpdateDropDownText(int changedIndex, CheckState newState)
        {
            List<string> items = new List<string>();
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                if (((i == changedIndex) ? newState : checkedListBox1.GetItemCheckState(i)) == CheckState.Checked)
                {
                    items.Add(checkedListBox1.Items[i].ToString());
                }
            }
            dropDownButton.Text = string.Join(", ", items.ToArray());
        }

        /// <summary>
        /// Opens or closes the list; the list's height is given back when it closes, since an
        /// auto sized form only grows.
        /// </summary>
        private void dropDownButton_Click(object sender, EventArgs e)
        {
            checkedListBox1.Visible = !checkedListBox1.Visible;
            if (!checkedListBox1.Visible)
            {
                Height = dropDownButton.Height;
            }
        }

        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The check state changes only after this event, so the new state is passed on.
            UpdateDropDownText(e.Index, e.NewValue);
        }
    }
}
