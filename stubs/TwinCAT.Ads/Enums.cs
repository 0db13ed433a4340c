// Stand-in for TwinCAT.Ads: the enumerations of the ADS client library, with the members and numbers
// the add-ins rely on.
namespace TwinCAT.Ads
{
    /// <summary>
    /// ADS return codes. The client raises them in an AdsErrorException.
    /// </summary>
    public enum AdsErrorCode
    {
        NoError = 0,
        TargetPortNotFound = 0x6,
        TargetMachineNotFound = 0x7,
        DeviceInvalidOffset = 0x703,
        DeviceInvalidAccess = 0x704,
        DeviceNotFound = 0x70C,
        DeviceSymbolNotFound = 0x710,
        DeviceNotifyHandleInvalid = 0x714,
        ClientSyncTimeOut = 0x745
    }

    /// <summary>
    /// ADS state of a device; the numbers are those of TwinCAT.Ads.Wcf.AdsState.
    /// </summary>
    public enum AdsState
    {
        Invalid = 0,
        Idle = 1,
        Reset = 2,
        Init = 3,
        Start = 4,
        Run = 5,
        Stop = 6,
        SaveConfig = 7,
        LoadConfig = 8,
        PowerFailure = 9,
        PowerGood = 10,
        Error = 11,
        Shutdown = 12,
        Suspend = 13,
        Resume = 14,
        Config = 15,
        Reconfig = 16,
        Maxstates = 17
    }

    /// <summary>
    /// When a device notification is sent.
    /// </summary>
    public enum AdsTransMode
    {
        Cyclic = 3,
        OnChange = 4
    }

    /// <summary>
    /// State of the AMS router.
    /// </summary>
    public enum AmsRouterState
    {
        Stop = 0,
        Start = 1,
        Removed = 2
    }

    /// <summary>
    /// ADS ports.
    /// </summary>
    public enum AmsPort
    {
        SystemService = 10000
    }

    /// <summary>
    /// Index groups reserved for every ADS device.
    /// </summary>
    public enum AdsReservedIndexGroups
    {
        /// <summary>
        /// Value of a symbol by its variable handle (the handle is the index offset).
        /// </summary>
        SymbolValueByHandle = 0xF005
    }
}
