using System;
using System.Collections.Generic;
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
    /// another notification class object below the device. Each entry keeps the path of names
    /// from the device down to its item.
    /// </summary>
    public partial class NotificationClassRecipientWizard : Form
    {
        private List<string[]> recipientPaths = new List<string[]>();

        public NotificationClassRecipientWizard(ITcSmTreeItem ipDevice)
        {
            InitializeComponent();

            FillRecipients(ipDevice, new List<string>());
        }

        private void FillRecipients(ITcSmTreeItem ipItem, List<string> path)
        {
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // get_Child is 1-based.
                ITcSmTreeItem item = ipItem.get_Child(i + 1);
                List<string> itemPath = new List<string>(path);
                itemPath.Add(item.Name);
                XmlDocument doc = BACnetExtension.GetXml(item);
                if (BACnetExtension.IsNotificationSink(doc) ||
                    XmlHelper.ReadObjectType(doc) == (UInt16)BACnetObjectType.NotificationClass)
                {
                    recipientListBox.Items.Add(item.Name);
                    recipientPaths.Add(itemPath.ToArray());
                }
                FillRecipients(item, itemPath);
            }
        }

        /// <summary>
        /// The chosen sink or notification class below ipDevice, or null if none was chosen.
        /// </summary>
        public ITcSmTreeItem GetSelectedNotificationClass(ITcSmTreeItem ipDevice)
        {
            if (recipientListBox.SelectedIndex < 0)
            {
                return null;
            }
            ITcSmTreeItem item = ipDevice;
            foreach (string name in recipientPaths[recipientListBox.SelectedIndex])
            {
                item = item.LookupChild(name);
            }
            return item;
        }
    }
}
