/*
 * Two-state value, inactive as 0 and active as 1, also stored in BACnetPriorityValue.Binary.
 */
namespace BACnetDefinitions
{
    public enum BACnetBinaryPV
    {
        inactive = 0,
        active = 1
    }
}
