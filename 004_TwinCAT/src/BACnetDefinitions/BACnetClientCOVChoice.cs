/*
 * Selects between no client increment (Null, 0) and a real-valued increment (1).
 */
namespace BACnetDefinitions
{
    public enum BACnetClientCOVChoice
    {
        Null = 0,
        Real_Increment = 1
    }
}
