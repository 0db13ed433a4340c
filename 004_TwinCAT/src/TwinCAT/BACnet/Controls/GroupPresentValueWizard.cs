using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Shows the present value of a Group object: one row per property value of its members.
    /// </summary>
    public partial class GroupPresentValueWizard : Form
    {
        public GroupPresentValueWizard(ITcSmTreeItem ipObj, ITcSysManager2 ipSysMan)
        {
            InitializeComponent();

            Text = "Group Present Value - " + XmlHelper.TrimObjectName(ipObj.Name);
        }

        public void SetPresentValue(ReadAccessResultList presentValue)
        {
            listView.Items.Clear();
            foreach (ReadPropertyMultipleResult result in presentValue.entries)
            {
                listView.Items.Add(new ListViewItem(new string[] { result.objId.ToString(), result.propId.ToString(), result.GetPropertyText() }));
            }
        }
    }
}
