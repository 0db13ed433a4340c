/*
 * Holds a reference bitstring and status flags, both as 32-bit words.
 */
namespace BACnetDefinitions
{
   public struct Change_of_Bitstring
    {
        public uint reference_bitstring;

        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;
    }
}
