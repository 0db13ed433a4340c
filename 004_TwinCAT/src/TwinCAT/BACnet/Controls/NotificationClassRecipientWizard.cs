using System;
using System.Windows.Forms;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Picks the recipient to add to a notification class: a notification sink of the device, or
    /// another notification class object below the device. Each entry holds the path of names
    /// from the device down to its item.
    /// </summary>
    public partial class NotificationClassRecipientWizard : Form
    {
        public NotificationClassRecipientWizard(ITcSmTreeItem ipDevice)
        {
            InitializeComponent();

            FillRecipients(ipDevice, "");
        }

        private void FillRecipients(ITcSmTreeItem ipItem, string path)
        {
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // get_Child is 1-based.
                ITcSmTreeItem item = ipItem.get_Child(i + 1);
                string itemPath = path + item.Name;
                XmlDocument doc = BACnetExtension.GetXml(item);
                if (BACnetExtension.IsNotificationSink(doc) ||
                    XmlHelper.ReadObjectType(doc) == (UInt16)BACnetObjectType.NotificationClass)
                {
                    recipientListBox.Items.Add(itemPath);
                }
                FillRecipients(item, itemPath + "^");
            }
        }

        /// <summary>
        /// The chosen sink or notification class below ipDevice, or null if none was chosen.
        /// </summary>
        public ITcSmTreeItem GetSelectedNotificationClass(ITcSmTreeItem ipDevice)
        {
            if (recipientListBox.SelectedItem == null)
            {
                return null;
            }
            ITcSmTreeItem item = ipDevice;
            foreach (string name in ((string)recipientListBox.SelectedItem).Split('^'))
            {
                item = item.LookupChild(name);
            }
            return item;
        }
    }
}
