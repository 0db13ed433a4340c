/*
 * Selects record-based (0) or stream-based (1) file access.
 */
namespace BACnetDefinitions
{
    public enum BACnetFileAccessMethod
    {
        record_access = 0,
        stream_access = 1
    }
}
