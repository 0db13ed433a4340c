using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Values that SysManSettingsDialog sets at every analog input of the servers: average filter
    /// cycles, fault deadband and PT1 damping factor (0 removes the parameter). The caller parses
    /// the texts ('.' as decimal point).
    /// </summary>
    public partial class FilterFaultdeadbandSettingsDialog : Form
    {
        public FilterFaultdeadbandSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
