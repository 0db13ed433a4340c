/*
 * Holds an unsigned exceeding value, status flags and the exceeded limit.
 */
namespace BACnetDefinitions
{
   public struct Unsigned_range
    {
        public uint exceeding_value;

       [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;

        public uint exceeded_limit;
    }
}
