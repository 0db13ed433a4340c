/*
 * Pairs a receive time with an acknowledged flag for one notification.
 */
namespace BACnetDefinitions
{
    public struct NotificationStatus
    {
        public BACnetDateTime recvTime;
        public bool isAcknowlegded;
    }
}
