using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Creates a series of objects on a client's device (BACnetClientSettings): object type, first
    /// instance, number of objects, and whether tree items are created for them.
    /// </summary>
    public partial class CreateMultipleRemteObjectsDialog : Form
    {
        public CreateMultipleRemteObjectsDialog()
        {
            InitializeComponent();

            // The types as the client page lists them: by name, without Device.
            SortedDictionary<string, BACnetObjectType> sortObjTypes = new SortedDictionary<string, BACnetObjectType>();
            foreach (BACnetObjectType value in Enum.GetValues(typeof(BACnetObjectType)))
            {
                if (value != BACnetObjectType.Device)
                    sortObjTypes[value.ToString()] = value;
            }
            foreach (BACnetObjectType value in sortObjTypes.Values)
            {
                objTypeBox.Items.Add(value);
            }
            objTypeBox.SelectedIndex = 0;
        }
    }
}
