/*
 * Indices for enabling the low (0) and high (1) limit checks.
 */
namespace BACnetDefinitions
{
    public enum BACnetLimitEnable
    {
        lowLimitEnable = 0,
        highLimitEnable = 1
    }
}
