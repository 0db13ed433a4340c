/*
 * Holds the exceeding value, status flags, deadband and exceeded limit of a range breach.
 */
namespace BACnetDefinitions
{
   public struct Out_of_Range
    {
        public float exceeding_value;

        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;

        public float deadband;
        public float exceeded_limit;
    }
}
