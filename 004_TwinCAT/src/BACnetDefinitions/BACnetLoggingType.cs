/*
 * How records are logged: polled (0), on change of value (1), or triggered (2).
 */
namespace BACnetDefinitions
{
    public enum BACnetLoggingType
    {
        polled = 0,
        cov = 1,
        triggered = 2
    }
}
