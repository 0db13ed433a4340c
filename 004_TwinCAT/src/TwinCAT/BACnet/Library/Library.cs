/*
 * Declares tag values for sections of backup data, plus the export language and library revision
 * choices.
 */
using TwinCAT.Ads;
using TwinCAT.TypeSystem;
#pragma warning disable 1591

namespace TwinCAT.BACnet.Library
{
    internal enum BackupDataHdrType {
        BACKUP_SERVER_VERSION = 0,
        BACKUP_SERVER_DATA = 1,
        BACKUP_OBJECT_DATA = 2,
        BACKUP_PROP_DATA = 3,
        BACKUP_SERVER_CHECKSUM = 4,
        BACKUP_SERVER_DATETIME = 5,
        BACKUP_SERVER_END = 6,
        BACKUP_OBJECT_END = 7,
        BACKUP_PROP_END = 8,
        BACKUP_SERVER_CHANGEID = 9,
        BACKUP_SERVER_CONFIGID = 10,
        BACKUP_SERVER_DATABASEREVISION = 11,
        BACKUP_SERVER_BBMDBDT = 12
    };
    #pragma warning restore 1591


    public enum ExportMode
    {
        Invalid = 0,
        ST = 1,
        CFC = 2
    };
    /// <summary>
    /// Values are not contiguous: Legacy is 6 and R9 is 9, so the enum's default zero names
    /// neither.
    /// </summary>
    public enum ExportPlcLibRevisions { Legacy=6, R9 = 9 };

 
}
