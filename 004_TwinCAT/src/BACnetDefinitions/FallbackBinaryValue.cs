/*
 * Holds an [Optional] binary fallback value next to a validFields word.
 */
namespace BACnetDefinitions
{
   public struct FallbackBinaryValue
    {
        public uint validFields;

        [Optional]
        public BACnetBinaryPV fallbackValue;
    }
}
