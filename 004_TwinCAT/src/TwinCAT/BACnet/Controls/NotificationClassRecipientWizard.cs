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
    /// an event log object below the device, which receives the events by its process id
    /// (TcIoBACnetPropCfg_PropProcessId, that BACnetObjectProperties reads of the recipient).
    /// </summary>
    public partial class NotificationClassRecipientWizard : Form
    {
        private List<ITcSmTreeItem> recipients = new List<ITcSmTreeItem>();

        public NotificationClassRecipientWizard(ITcSmTreeItem ipDevice)
        {
            InitializeComponent();

            FillRecipients(ipDevice);
        }

        private void FillRecipients(ITcSmTreeItem ipItem)
        {
            for (int i = 0; i < ipItem.ChildCount; i++)
            {
                // get_Child is 1-based.
                ITcSmTreeItem item = ipItem.get_Child(i + 1);
                XmlDocument doc = BACnetExtension.GetXml(item);
                if (BACnetExtension.IsNotificationSink(doc) ||
                    XmlHelper.ReadObjectType(doc) == (UInt16)BACnetObjectType.EventLog)
                {
                    recipientListBox.Items.Add(item.Name);
                    recipients.Add(item);
                }
                FillRecipients(item);
            }
        }

        /// <summary>
        /// The chosen sink or event log below ipDevice, or null if none was chosen.
        /// </summary>
        public ITcSmTreeItem GetSelectedNotificationClass(ITcSmTreeItem ipDevice)
        {
            return recipientListBox.SelectedIndex < 0 ? null : recipients[recipientListBox.SelectedIndex];
        }
    }
}
