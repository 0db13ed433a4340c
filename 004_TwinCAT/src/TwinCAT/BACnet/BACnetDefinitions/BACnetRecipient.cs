using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetRecipient</c> is a union: choice says whether a device object or a network
    /// address names the recipient; the members follow in the order of BACnetRecipientChoice.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetRecipient
    {
        public BACnetRecipientChoice choice;
        public BACnetObjectIdentifier device;
        public BACnetAddress address;
    }

    /// <summary>
    /// <c>BACnetDestination</c> is an entry of the recipient list of a notification class: on
    /// which days (BACnetDaysOfWeek bits) and in which time window the recipient gets which
    /// transitions (BACnetEventTransitionBits), and the process that takes them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetDestination
    {
        [BitFieldType(BACnetDataTypes.DataTypeBACnetDaysOfWeek)]
        public UInt32 validDays;
        public BACnetTime fromTime;
        public BACnetTime toTime;
        public BACnetRecipient recipient;
        public UInt32 processIdentifier;
        public bool issueConfirmedNotifications;
        [BitFieldType(BACnetDataTypes.DataTypeBACnetEventTransitionBits)]
        public UInt32 transitions;

        /// <summary>
        /// A new destination takes every transition on every day at any time; the recipient is
        /// a device whose instance is still to be set. The bit fields hold the unused bit count in
        /// their first byte and the bits from the high bit of the second byte on.
        /// </summary>
        public BACnetDestination()
        {
            validDays = 0xFE01;
            fromTime = new BACnetTime(0, 0, 0, 0);
            toTime = new BACnetTime(23, 59, 59, 99);
            recipient = new BACnetRecipient();
            recipient.choice = BACnetRecipientChoice.device;
            recipient.device = new BACnetObjectIdentifier(BACnetObjectType.Device, 4194303);
            processIdentifier = 0;
            issueConfirmedNotifications = false;
            transitions = 0xE005;
        }
    }
}
