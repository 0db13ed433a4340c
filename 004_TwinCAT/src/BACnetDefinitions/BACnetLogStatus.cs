/*
 * Log status entries: log_disabled as 0 and buffer_purged as 1.
 */
namespace BACnetDefinitions
{
    public enum BACnetLogStatus
    {
        log_disabled = 0,
        buffer_purged = 1
    }
}
