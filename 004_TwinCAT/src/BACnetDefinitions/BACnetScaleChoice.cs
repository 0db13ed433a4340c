/*
 * Selects the scale view: 0 goes with floatScale and 1 with integerScale.
 */
namespace BACnetDefinitions
{
   public enum BACnetScaleChoice
    {
       floatScale = 0,
       integerScale	= 	1,
    }
}
