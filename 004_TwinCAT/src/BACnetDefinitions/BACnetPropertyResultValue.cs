/*
 * Holds one read result; choice tells whether value or accessError applies.
 */
namespace BACnetDefinitions
{
   public struct BACnetPropertyResultValue
    {
       public ReadResultsChoice choice;
       public AnyType value;
       public BACnetError accessError;
    }
}
