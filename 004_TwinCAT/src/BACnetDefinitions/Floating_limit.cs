/*
 * Holds reference value, status flags, setpoint and error limit for a floating limit.
 */
namespace BACnetDefinitions
{
   public struct Floating_limit
    {
        public float reference_value;

        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;

        public float setpoint_value;
        public float error_limit;
    }
}
