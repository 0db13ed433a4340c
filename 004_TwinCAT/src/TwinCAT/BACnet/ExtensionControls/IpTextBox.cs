using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Entry of a dotted IPv4 address in four octet fields. The value is an int with the first
    /// octet in the high byte, as Network.IpStringtoNumber gives it (192.168.0.1 is 0xC0A80001).
    /// TextChanged is raised once for each change of the address.
    /// </summary>
    public partial class IpTextBox : UserControl
    {
        private TextBox[] octets;
        private bool settingValue = false;

        public IpTextBox()
        {
            InitializeComponent();
            octets = new TextBox[] { octet1, octet2, octet3, octet4 };
        }

        /// <summary>
        /// The address in dotted form; an empty octet counts as 0.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                string[] parts = new string[4];
                for (int i = 0; i < 4; i++)
                {
                    parts[i] = (octets[i].Text.Length == 0) ? "0" : octets[i].Text;
                }
                return string.Join(".", parts);
            }
            set
            {
                SetIpValue(Network.IpStringtoNumber(value));
            }
        }

        public int GetIpValue()
        {
            return Network.IpStringtoNumber(this.Text);
        }

        public void SetIpValue(int ipValue)
        {
            string oldText = this.Text;
            settingValue = true;
            for (int i = 0; i < 4; i++)
            {
                octets[i].Text = ((ipValue >> (8 * (3 - i))) & 0xFF).ToString();
            }
            settingValue = false;
            if (this.Text != oldText)
            {
                OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The octets share the width the page gives the control, with the dots between them.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (octets == null)
                return;
            int dotWidth = dot1.Width;
            int octetWidth = Math.Max(1, (ClientSize.Width - 3 * dotWidth - 2) / 4);
            int x = 1;
            Label[] dots = { dot1, dot2, dot3 };
            for (int i = 0; i < 4; i++)
            {
                octets[i].SetBounds(x, (ClientSize.Height - octets[i].Height) / 2, octetWidth, octets[i].Height);
                x += octetWidth;
                if (i < 3)
                {
                    dots[i].SetBounds(x, 0, dotWidth, ClientSize.Height);
                    x += dotWidth;
                }
            }
        }

        /// <summary>
        /// Digits only; '.' (or a third digit) moves on to the next octet.
        /// </summary>
        private void octet_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox octet = (TextBox)sender;
            int index = Array.IndexOf(octets, octet);
            if (e.KeyChar == '.')
            {
                e.Handled = true;
                // Not after a third digit moved on, which leaves the next octet selected.
                if (index < 3 && octet.Text.Length > 0 && octet.SelectionLength < octet.Text.Length)
                {
                    octets[index + 1].Focus();
                    octets[index + 1].SelectAll();
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// An octet entered is selected, so that typing replaces it; posted, as the click that
        /// enters it places the caret afterwards.
        /// </summary>
        private void octet_Enter(object sender, EventArgs e)
        {
            TextBox octet = (TextBox)sender;
            BeginInvoke(new MethodInvoker(octet.SelectAll));
        }

        private void octet_TextChanged(object sender, EventArgs e)
        {
            if (settingValue)
                return;

            TextBox octet = (TextBox)sender;
            int value;
            if (octet.Text.Length > 0 && (!int.TryParse(octet.Text, out value) || value > 255))
            {
                MessageBox.Show(octet.Text + " is no valid octet of an IP address; the values range from 0 to 255.", "IP Address");
                settingValue = true;
                octet.Text = "255";
                settingValue = false;
                octet.SelectAll();
            }
            else if (octet.Text.Length == 3 && octet.Focused)
            {
                int index = Array.IndexOf(octets, octet);
                if (index < 3)
                {
                    octets[index + 1].Focus();
                    octets[index + 1].SelectAll();
                }
            }
            OnTextChanged(EventArgs.Empty);
        }
    }
}
