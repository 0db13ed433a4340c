/*
 * Kind of notification: alarm (0), event (1), or acknowledgement notification (2).
 */
namespace BACnetDefinitions
{
    public enum BACnetNotifyType
    {
        alarm = 0,
        notify_event = 1,
        ack_notification = 2
    }
}
