using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using TCatSysManagerLib;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// The advanced parameters of the device's BACnet stack: DWORD parameters of the device item,
    /// named as the stack names them, like MAX_OBJECTS. A parameter the device XML does not hold
    /// has its default and is added once it is written. CheckConfig reads and writes them by name
    /// without showing the dialog.
    /// </summary>
    public partial class AdvancedSettingsDialog : Form
    {
        private ITcSmTreeItem m_ipDevice;

        /// <summary>
        /// Name, default, minimum, maximum and the parameter's id (PTCID, taken into the device's
        /// class revision as GetRevCLSID does).
        /// </summary>
        private List<ParameterEntry> m_parameters = new List<ParameterEntry>
        {
            new ParameterEntry("ARCHIVE_BUFFER_SIZE", 65536, 4096, UInt32.MaxValue, 0x0306002F),
            new ParameterEntry("DYN_TRENDLOG_BUFFERSIZE", 100, 0, 1000000, 0x03060030),
            new ParameterEntry("DYN_TLM_BUFFERSIZE", 100, 0, 1000000, 0x03060031),
            new ParameterEntry("MAX_TRENDLOG_ENTRYSIZE", 64, 16, 65535, 0x03060032),
            new ParameterEntry("MAX_TLM_RECORDSIZE", 256, 16, 65535, 0x03060033),
            new ParameterEntry("MAX_PROPERTY_ARRAYELEMENTS", 1000, 1, 1000000, 0x0306003A),
            new ParameterEntry("LIST_ALLOC_MEM_BYTES", 65536, 1024, UInt32.MaxValue, 0x0306003B),
            new ParameterEntry("MAX_PARALLEL_COV_SUBS", 20, 1, 10000, 0x0306003C),
            new ParameterEntry("PROPOSED_WINDOW_SIZE", 16, 1, 127, 0x0306003D),
        };

        public AdvancedSettingsDialog(ITcSmTreeItem ipDevice)
        {
            InitializeComponent();

            m_ipDevice = ipDevice;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ipDevice.ProduceXml(true));

            foreach (ParameterEntry entry in m_parameters)
            {
                if (XmlHelper.ValueParameterExists(doc, entry.paramName))
                {
                    entry.value = XmlHelper.ReadParameterValueUInt32(doc, entry.paramName);
                }

                NumericUpDown numControl = new NumericUpDown();
                numControl.Minimum = entry.minValue;
                numControl.Maximum = entry.maxValue;
                // A stored value outside the bounds is shown at the nearest bound.
                numControl.Value = Math.Min(Math.Max(entry.value, entry.minValue), entry.maxValue);
                numControl.Width = 100;
                entry.SetNumericControl(numControl);

                Label label = new Label();
                label.Text = entry.paramName;
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                parameterTable.Controls.Add(label);
                parameterTable.Controls.Add(numControl);
            }
        }

        public ulong ReadAdvancedParameter(string paramName)
        {
            return GetEntry(paramName).value;
        }

        /// <summary>
        /// Writes into the device document only; the caller consumes it into the device.
        /// </summary>
        public void WriteAdvancedParameter(XmlDocument doc, string paramName, ulong value)
        {
            ParameterEntry entry = GetEntry(paramName);
            // WriteParameterValue changes nothing when the parameter is missing.
            if (!XmlHelper.ValueParameterExists(doc, paramName))
            {
                XmlHelper.AddParameterUlong(doc, paramName, XmlHelper.GetRevCLSID(doc, (uint)entry.ioffs));
            }
            XmlHelper.WriteParameterValue(doc, paramName, value);
            entry.value = value;
        }

        private ParameterEntry GetEntry(string paramName)
        {
            return m_parameters.Find(p => p.paramName == paramName);
        }

        /// <summary>
        /// Writes the parameters that were changed and consumes the device XML once.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(m_ipDevice.ProduceXml(true));
            bool changed = false;

            foreach (ParameterEntry entry in m_parameters)
            {
                ulong value = (ulong)entry.numControl.Value;
                if (value != entry.value)
                {
                    WriteAdvancedParameter(doc, entry.paramName, value);
                    changed = true;
                }
            }

            if (changed)
            {
                XmlHelper.ConsumeParameters(m_ipDevice, doc);
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
