/*
 * Describes a property change subscription: subscriber, monitored object and property, with
 * optional confirmation, lifetime and increment.
 */
namespace BACnetDefinitions
{
    public struct SubscribeCOVPropertyRequest
    {
        public uint validFields;

        public uint subscriberProcessIdentifier;
        public BACnetObjectIdentifier monitoredObjectIdentifier;

        /// <summary>
        /// The fields tagged [Optional] sit between required ones, so field order differs from
        /// grouping by need.
        /// </summary>
        [Optional]
        public bool issueConfirmedNotifications;
        [Optional]
        public uint lifetime;

        public BACnetPropertyReference monitoredPropertyIdentifier;

        [Optional]
        public float     covIncrement;

    }
}
