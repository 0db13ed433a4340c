using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Name column of the property grid; its cells are DataGridViewExtensibleCells.
    /// </summary>
    public class DataGridViewExtensibleColumn : DataGridViewColumn
    {
        public DataGridViewExtensibleColumn()
            : base(new DataGridViewExtensibleCell())
        {
        }
    }
}
