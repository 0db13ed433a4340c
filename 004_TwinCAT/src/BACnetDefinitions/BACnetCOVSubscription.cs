/*
 * Describes one change-of-value subscription: the recipient, the watched property reference,
 * whether notifications are confirmed, and the time left.
 */
namespace BACnetDefinitions
{
    public struct BACnetCOVSubscription
    {

        /// <summary>
        /// Validity mask for the members, which matters here for the [Optional] COVIncrement.
        /// </summary>
        public uint validFields;
        public BACnetRecipientProcess recipient;
        public BACnetObjectPropertyReference monitoredPropertyReference;
        public bool issueConfirmedNotifications;

        public uint TimeRemaining;

        [Optional]
        public float COVIncrement;
    }
}
