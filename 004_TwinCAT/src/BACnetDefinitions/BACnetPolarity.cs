/*
 * Signal polarity: normal as 0, reverse as 1.
 */
namespace BACnetDefinitions
{
    public enum BACnetPolarity
    {
        normal = 0,
        reverse = 1,
    }
}
