/*
 * Names thirteen notification request fields with explicit values 0 to 12, in listed order.
 */
namespace BACnetDefinitions
{
    public enum EventNotificationRequestFields
    {
        notify_processIdentifier = 0,
        notify_initiatingDeviceIdentifier = 1,
        notify_eventObjectIdentifier = 2,
        notify_timeStamp = 3,
        notify_notificationClass = 4,
        notify_priority = 5,
        notify_eventType = 6,
        notify_messageText = 7,
        notify_notifyType = 8,
        notify_ackRequired = 9,
        notify_fromState = 10,
        notify_toState = 11,
        /// <summary>
        /// notify_eventValues is last at 12, so a new field would take 13.
        /// </summary>
        notify_eventValues = 12
    }
}
