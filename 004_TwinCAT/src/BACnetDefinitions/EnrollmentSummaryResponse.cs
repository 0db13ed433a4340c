/*
 * Describes one summary entry: object, event state and type, priority and notification class, plus
 * validFields.
 */
namespace BACnetDefinitions
{
    public struct EnrollmentSummaryResponse
    {
        public uint validFields;

        public BACnetObjectIdentifier objectIdentifier;

        public BACnetEventState eventState;

        public BACnetEventType eventType;
        public uint priority;

        public uint notificationClass;

    }
}
