/*
 * Bundles summary filters: acknowledgment, recipient process, event state and type, a priority
 * range and notification class.
 */
namespace BACnetDefinitions
{
   public    struct EnrollementSummaryCriteria
    {
        public uint validFields;

        public BACnetAckFilter acknowledgment;
        public BACnetRecipientProcess recipientProcess;

        public BACnetEventStateFilter eventStateFilter;

        public BACnetEventTypeFilter eventTypeFilter;

        /// <summary>
        /// minPriority and maxPriority bound a range, each an unsigned 32-bit value.
        /// </summary>
        public uint minPriority;
        public uint maxPriority;

        public uint notificationClassFilter;
    }
}
