/*
 * Pairs a buffer property reference with previous and current notification numbers.
 */
namespace BACnetDefinitions
{
   public struct Buffer_ready
    {
        public BACnetDeviceObjectPropertyReference buffer_property;
        public uint previous_notificaction;
        public uint current_notificaction;
    }
}
