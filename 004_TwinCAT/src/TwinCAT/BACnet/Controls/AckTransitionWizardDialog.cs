/*
 * Shows the acknowledgment state of one event-reporting object and sends the acknowledgments the
 * user picks. The constructor finds the notification sink under the object's device and takes the
 * object identifier from its configuration. Over a client connection it then reads the device
 * identifier, the acked-transitions bit field, the event time stamps and the event state, and
 * fills the three check boxes from them. okButton_Click later uses those stored identifiers, time
 * stamps and states to send one request per box the user checked, so it depends on the constructor
 * having read them.
 */
using System;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Acknowledges transitions of an event-reporting object. AckedTransitions and EventTimeStamps
    /// are read from the device (index 0 to-offnormal, 1 to-fault, 2 to-normal); each checked
    /// transition that isn't acknowledged yet is acknowledged through the device's notification
    /// sink, with its time stamp and the acknowledgment source.
    /// </summary>
    public partial class AckTransitionWizardDialog : Form
    {
        private ITcSmTreeItem ipObj;
        private ITcSysManager2 ipSysMan;
        private ITcSmTreeItem ipSink;
        private CheckBox[] transitionBoxes;
        /// <summary>
        /// Target state per transition index. The constructor may replace index 0 with the object's
        /// current offnormal state; as an instance field, the change applies to this dialog only.
        /// </summary>
        private BACnetEventState[] transitionStates = { BACnetEventState.offnormal, BACnetEventState.fault, BACnetEventState.state_normal };
        private BACnetTimeStamp[] timeStamps;
        private BACnetObjectIdentifier objId;
        private BACnetObjectIdentifier deviceObjId;

        public AckTransitionWizardDialog(ITcSmTreeItem ipObj, ITcSysManager2 ipSysMan)
        {
            InitializeComponent();

            this.ipObj = ipObj;
            this.ipSysMan = ipSysMan;
            // The index order must match the bits of AckedTransitions and the entries of
            // EventTimeStamps and transitionStates.
            transitionBoxes = new CheckBox[] { toOffNormalBox, toFaultBox, toNormalBox };
            Text = "Acknowledge Transitions - " + XmlHelper.TrimObjectName(ipObj.Name);

            // Without a sink, the source text stays empty and OK refuses to acknowledge.
            ipSink = GetNotificationSink(BACnetExtension.GetDeviceTreeItem(ipObj));
            if (ipSink != null)
            {
                ackSourceTextBox.Text = "TwinCAT BACnet/IP " + XmlHelper.TrimObjectName(ipSink.Name);
            }

            // A transition that can't be read stays disabled, so nothing is acknowledged for it.
            try
            {
                BACnetConnectionBase conn = new BACnetConnectionBase(BACnetExtension.GetClientServerTreeItem(ipObj), ipSysMan);
                try
                {
                    objId = BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(ipObj, BACnetPropertyIdentifier.ObjectIdentifier);
                    deviceObjId = conn.GetDeviceObjId();
                    byte[] ackedTrans = conn.ReadProperty<byte[]>(objId, BACnetPropertyIdentifier.AckedTransitions);
                    timeStamps = conn.ReadProperty<BACnetTimeStamp[]>(objId, BACnetPropertyIdentifier.EventTimeStamps);
                    // A to-offnormal transition is acknowledged with the offnormal state the
                    // object is in (high limit, low limit ...), if it is in one.
                    BACnetEventState eventState = (BACnetEventState)Convert.ToUInt32(conn.ReadProperty(objId, BACnetPropertyIdentifier.EventState));
                    // Normal and fault keep the defaults; any other state becomes the target of
                    // the to-offnormal acknowledgment.
                    if (eventState != BACnetEventState.state_normal && eventState != BACnetEventState.fault)
                    {
                        transitionStates[0] = eventState;
                    }

                    for (byte i = 0; i < transitionBoxes.Length; i++)
                    {
                        transitionBoxes[i].Text += "  " + timeStamps[i];
                        // Example: if ackedTrans has only bit 1 set, the to-fault box shows
                        // checked and disabled, while the other two stay unchecked and enabled for
                        // the user to pick.
                        transitionBoxes[i].Checked = BitFieldHelper.IsBitFieldBitSet(ackedTrans, i);
                        transitionBoxes[i].Enabled = !transitionBoxes[i].Checked;
                    }
                }
                finally
                {
                    conn.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the first child of the device whose XML marks it as a notification sink, or
        /// null. get_Child counts from 1, hence i + 1.
        /// </summary>
        private static ITcSmTreeItem GetNotificationSink(ITcSmTreeItem ipDevice)
        {
            for (int i = 0; i < ipDevice.ChildCount; i++)
            {
                ITcSmTreeItem ipItem = ipDevice.get_Child(i + 1);
                if (BACnetExtension.IsNotificationSink(BACnetExtension.GetXml(ipItem)))
                {
                    return ipItem;
                }
            }
            return null;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (ipSink == null)
            {
                MessageBox.Show("A notification sink must be configured to acknowledge transitions!", "Could not acknowledge");
                return;
            }

            try
            {
                UInt32 processId = (UInt32)BACnetNotificationSinkConfiguration.GetProcessId(BACnetExtension.GetXml(ipSink));
                BACnetNotificationSinkConnection conn = new BACnetNotificationSinkConnection(ipSink, ipSysMan);
                try
                {
                    for (int i = 0; i < transitionBoxes.Length; i++)
                    {
                        // Enabled and checked means not acknowledged before and picked by the
                        // user. Already acknowledged boxes, and boxes left disabled because the
                        // reads failed, are skipped.
                        if (transitionBoxes[i].Enabled && transitionBoxes[i].Checked)
                        {
                            EventNotificationRequest req = new EventNotificationRequest();
                            req.processIdentifier = processId;
                            req.initiatingDeviceIdentifier = deviceObjId;
                            req.eventObjectIdentifier = objId;
                            req.timeStamp = timeStamps[i];
                            req.toState = transitionStates[i];
                            req.messageText = ackSourceTextBox.Text;
                            // Each request is sent on its own; if one throws, the ones before it
                            // have already been sent and the rest are not.
                            conn.AcknowledgeEventNotification(req);
                        }
                    }
                }
                finally
                {
                    conn.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The dialog stays open after an error, so the user can change the choice and
                // press OK again.
                MessageBox.Show(ex.Message, "Could not acknowledge");
                return;
            }

            // okButton has no DialogResult of its own, so the result is set here, and only after
            // every request returned.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
