/*
 * Holds a vendor id, an extended event type and a parameter kind.
 */
namespace BACnetDefinitions
{
   public struct Extended
    {
        public uint vendorId;
        public uint extendedEventType;
        public EnumParameters parameters;
    }
}
