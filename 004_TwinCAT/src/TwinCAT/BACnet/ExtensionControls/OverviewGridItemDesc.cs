/*
 * Pairs a displayed value with the property value, property entry description, BACnet object
 * identifier and tree item it came from, and shows itself as the displayed value's text.
 */
using System.Windows.Forms;

using TwinCAT.BACnet.BACnetDefinitions;
using TCatSysManagerLib;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Assigning this struct copies its five fields, but the objects they reference stay shared.
    /// </summary>
    public struct OverviewGridItemDesc
    {
        public object gridValue;
        public object propValue;

        public PropEntryDesc eDesc;
        public BACnetObjectIdentifier objId;
        public ITcSmTreeItem ipItem;

        public OverviewGridItemDesc(object gridValue, object propValue, PropEntryDesc eDesc, BACnetObjectIdentifier objId, ITcSmTreeItem ipItem)
        {
            this.gridValue = gridValue;
            this.propValue = propValue;
            this.eDesc = eDesc;
            this.objId = objId;
            this.ipItem = ipItem;
        }

        public override string ToString()
        {
            // A null gridValue gives an empty string instead of throwing.
            if (gridValue == null)
                return "";
            return gridValue.ToString();
        }
    }
}
