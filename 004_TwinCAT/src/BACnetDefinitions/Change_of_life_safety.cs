/*
 * Reports a new life safety state and mode, status flags, and the operation expected next.
 */
namespace BACnetDefinitions
{
   public struct Change_of_life_safety
    {
        public BACnetLifeSafetyState newState;
        public BACnetLifeSafetyMode newMode;

        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;

        public BACnetLifeSafetyOperation operation_expected;
    }
}
