/*
 * Holds an [Optional] float fallback value next to a validFields word.
 */
namespace BACnetDefinitions
{
   public struct FallbackRealValue
    {
        public uint validFields;

        [Optional]
        public  float fallbackValue;
    }
}
