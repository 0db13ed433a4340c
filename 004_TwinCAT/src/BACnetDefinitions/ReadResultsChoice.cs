/*
 * Selects Value at 0 or AccessError at 1 for a read result.
 */
namespace BACnetDefinitions
{
   public enum ReadResultsChoice
    {
       Value,
       AccessError
    }
}
