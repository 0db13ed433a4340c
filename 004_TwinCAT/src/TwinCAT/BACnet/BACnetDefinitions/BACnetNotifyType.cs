using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetNotifyType</c> represents the notification opportunities.
    /// </summary>
    public enum BACnetNotifyType
    {
        /// <summary>
        /// The notification is an ALARM notification.
        /// </summary>
        alarm,
        /// <summary>
        /// The notification is a EVENT notification.
        /// </summary>
        notify_event,
        /// <summary>
        /// The notification is an notification AckNotificationXEvent notification.
        /// </summary>
        ack_notification
    }
}
