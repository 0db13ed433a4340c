/*
 * Holds a multiplier and a modulo divisor, both unsigned 32-bit.
 */
namespace BACnetDefinitions
{
    public struct BACnetPrescale
    {
        public uint multiplier;
        public uint moduloDivide;
    }
}
