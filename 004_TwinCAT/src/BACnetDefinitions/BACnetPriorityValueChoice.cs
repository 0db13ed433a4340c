/*
 * Tag for BACnetPriorityValue telling which overlaid member holds the value.
 */
namespace BACnetDefinitions
{
    public enum BACnetPriorityValueChoice
    {
        Null = 0,
        Real = 1,
        Binary = 2,
        Integer = 3
    }
}
