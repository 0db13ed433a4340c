using System.Xml.Serialization;
using System.Runtime.InteropServices;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Represents the state of a device.
    /// </summary>
    public enum BACnetDeviceStatus
    {
        /// <summary>
        /// Implicit values 0 to 5 follow declaration order, with Operational as 0 and the default.
        /// </summary>
        Operational,
        OperationalReadOnly,
        DownloadRequired,
        DownloadInProgress,
        NonOperational,
        BackupInProgress
    }

    /// <summary>
    /// Represents the current backup state
    /// In the time between preparing and acual performing
    /// the device is not operational anymore
    /// </summary>
    public enum BACnetBackupState
    {
        /// <summary>
        /// Idle is 0, so a zero-initialised value means no backup or restore is in progress.
        /// </summary>
        Idle,
        PreparingForBackup,
        PreparingForRestore,
        PerformingABackup,
        PerformingARestore,
        BackupFailure,
        RestoreFailure
    }
}
