/*
 * Operating state a device reports, from Operational (0) to BackupInProgress (5).
 */
namespace BACnetDefinitions
{
    public enum BACnetDeviceStatus
    {
        Operational = 0,
        OperationalReadOnly = 1,
        DownloadRequired = 2,
        DownloadInProgress = 3,
        NonOperational = 4,
        BackupInProgress = 5
    }
}
