/*
 * Declared in TwinCAT.BACnet.BACnetDefinitions rather than BACnetDefinitions, so callers need that
 * namespace; reasons run 0 to 7.
 */
namespace TwinCAT.BACnet.BACnetDefinitions
{
   public enum LastRestartReason
    {
        ReasonUnknown = 0,
        ReasonColdstart = 1,
        ReasonWarmstart = 2,
        ReasonDetectPowerLost = 3,
        ReasonDetectPowerOff = 4,
        ReasonHardwareWatchdog = 5,
        ReasonSoftwareWatchdog = 6,
        ReasonSuspended = 7
	
    }
}
