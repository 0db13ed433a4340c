/*
 * Base user control for visualization widgets bound to one BACnet object property. Derived
 * controls override SetValue to show values and call OnValueChange to raise PropertyUpdate with
 * the bound objId and propId. SetStatusFlags colors the control and marks the parent's caption.
 */
using System;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using System.Drawing;

namespace TwinCAT.BACnet.VisuControls
{
    public class BACnetVisuControlBase : UserControl
    {
        public BACnetObjectIdentifier objId;
        public BACnetPropertyIdentifier propId;

        private PropertyChange cm;

        /// <summary>
        /// SetStatusFlags does not update this field.
        /// </summary>
        public bool bOutOfService = false;

        public event PropertyChange PropertyUpdate
        {
            add
            {
                cm += value;
            }
            remove
            {
                cm -= value;
            }
        }

        /// <summary>
        /// Does nothing here; derived controls override it to display a value.
        /// </summary>
        public virtual void SetValue(object newValue)
        {

        }

        public virtual void SetStatusFlags(object flagData)
        {
            // Any value that is not a byte array is ignored, and colors and caption stay
            // unchanged.
            if (flagData is byte[])
            {
                byte[] statusFlags = (byte[])flagData;
                // Bit 1 is checked before bit 0, so the control turns red whenever bit 1 is set,
                // even if bit 0 is also set.
                if (BitFieldHelper.IsBitFieldBitSet(statusFlags, 1))
                {
                    // Fault
                    this.BackColor = Color.Red;
                }
                else if (BitFieldHelper.IsBitFieldBitSet(statusFlags, 0))
                {
                    // In Alarm
                    this.BackColor = Color.Orange;
                }
                else
                {
                    // No Error or Alarm
                    this.BackColor = System.Drawing.SystemColors.Control;
                }
                if (BitFieldHelper.IsBitFieldBitSet(statusFlags, 3))
                {                    
                    // The parent caption gets at most one trailing asterisk. The control must have
                    // a parent at this point, or a NullReferenceException follows.
                    if (!this.Parent.Text.EndsWith("*"))
                    {
                        // Out of Service
                        this.Parent.Text += "*";
                    }
                }
                else
                {
                    // Clearing removes every trailing asterisk, including any the caption had
                    // before.
                    this.Parent.Text = this.Parent.Text.TrimEnd(new char[] { '*' });
                }
            }
        }

        public void OnValueChange(object newValue)
        {
            // When there are no subscribers, the change is dropped.
            if (cm != null)
            {
                cm(this.objId, this.propId, newValue);
            }
        }

    }
}
