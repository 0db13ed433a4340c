/*
 * Selects which Change_of_Value view holds data: 0 for bits, 1 for value.
 */
namespace BACnetDefinitions
{
    public enum Change_of_Value_Choice
    {
        changedBits = 0,
        changedValue = 1
    }
}
