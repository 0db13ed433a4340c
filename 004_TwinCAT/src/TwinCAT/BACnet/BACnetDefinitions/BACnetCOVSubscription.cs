using System;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetCOVSubscription</c> describes an active change of value subscription.
    /// </summary>
    public struct BACnetCOVSubscription
    {
        /// <summary>
        /// flags of the valid fields
        /// </summary>
        public UInt32 validFields;
        /// <summary>
        /// recipient of the notifications
        /// </summary>
        public BACnetRecipientProcess recipient;
        /// <summary>
        /// monitored property
        /// </summary>
        public BACnetObjectPropertyReference monitoredPropertyReference;
        /// <summary>
        /// true if confirmed notifications are issued
        /// </summary>
        public bool issueConfirmedNotifications;
        /// <summary>
        /// remaining lifetime of the subscription
        /// </summary>
        public UInt32 TimeRemaining;
        /// <summary>
        /// change of value increment
        /// </summary>
        [Optional]
        public float COVIncrement;
    }
}
