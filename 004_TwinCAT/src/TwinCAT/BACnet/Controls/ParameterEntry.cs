/*
 * Holds one named 64-bit numeric parameter with its default, bounds, an ioffs value and an
 * optional linked NumericUpDown control.
 */
using System;
using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    public class ParameterEntry
    {
        public String paramName;

        public UInt64 value;
        public UInt64 defaultValue;

        public UInt64 minValue;
        public UInt64 maxValue;

        public UInt64 ioffs;

        public NumericUpDown numControl;

        public ParameterEntry(String paramName, UInt64 defaultValue, UInt64 minValue, UInt64 maxValue, UInt64 ioffs)
        {
            this.paramName = paramName;
            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.ioffs = ioffs;

            // value starts at the default; nothing in this class clamps it to minValue..maxValue.
            this.value = defaultValue;
            this.numControl = null;
        }

        /// <summary>
        /// The control stays null until this is called, so callers must check before using
        /// numControl.
        /// </summary>
        public void SetNumericControl(NumericUpDown numControl)
        {
            this.numControl = numControl;
        }
    }
}
