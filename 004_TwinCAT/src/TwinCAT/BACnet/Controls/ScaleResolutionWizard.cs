using System;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Works out Resolution and ScaleOffset of an analog I/O object from two points of its raw
    /// value and present value, for present value = raw value * Resolution + ScaleOffset. It opens
    /// with the two ends of the 16 bit raw range at the object's stored scaling.
    /// </summary>
    public partial class ScaleResolutionWizard : Form
    {
        public float m_resolution = 1.0f;
        public float m_scale = 0.0f;
        // The wizard changes nothing behind the page, which therefore needn't read its data again.
        public bool bUpdateData = false;

        public ScaleResolutionWizard(BACnetObjectType objType, ITcSmTreeItem ipObj)
        {
            InitializeComponent();

            Text = "Scale and Resolution - " + objType.ToString() + " " + XmlHelper.TrimObjectName(ipObj.Name);

            // An object without the properties keeps resolution 1 and no offset.
            try
            {
                m_resolution = BACnetObjectConfiguration.ReadProperty<Single>(ipObj, BACnetPropertyIdentifier.Resolution);
                m_scale = BACnetObjectConfiguration.ReadProperty<Single>(ipObj, BACnetPropertyIdentifier.ScaleOffset);
            }
            catch (Exception)
            {
            }

            // Both points are worked out first, as each new value is calculated with at once.
            decimal value1 = raw1Box.Value * (decimal)m_resolution + (decimal)m_scale;
            decimal value2 = raw2Box.Value * (decimal)m_resolution + (decimal)m_scale;
            value1Box.Value = value1;
            value2Box.Value = value2;
            Calculate();
        }

        /// <summary>
        /// False if the two raw values are the same, which gives no scaling.
        /// </summary>
        private bool Calculate()
        {
            if (raw1Box.Value == raw2Box.Value)
            {
                resultLabel.Text = "";
                return false;
            }
            m_resolution = (float)((value2Box.Value - value1Box.Value) / (raw2Box.Value - raw1Box.Value));
            m_scale = (float)(value1Box.Value - raw1Box.Value * (decimal)m_resolution);
            resultLabel.Text = "Resolution: " + m_resolution.ToString() + "    Scale offset: " + m_scale.ToString();
            return true;
        }

        private void box_ValueChanged(object sender, EventArgs e)
        {
            Calculate();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!Calculate())
            {
                MessageBox.Show("The two raw values must differ!", Text);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
