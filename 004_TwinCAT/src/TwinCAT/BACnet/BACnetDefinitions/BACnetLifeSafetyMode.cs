using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// BACnetLifeSafetyMode is an enumerated data type that denotes the current state of
    /// an object that models the mode of a fire, life, or safety system.
    /// </summary>
    public enum BACnetLifeSafetyMode
    {

        /// <summary>
        /// Values follow declaration order from 0 (off), so reordering changes stored modes.
        /// </summary>
        off, 
        on,
        test,
        manned, /*occupied*/
        unmanned, /*unoccupied*/
        armed, /*secured*/
        /// <summary>
        /// Position 6 follows armed at 5.
        /// </summary>
        disarmed, /*unsercured*/
        prearmed,
        slow, 
        fast,
        disconnected,
        enabled,
        disabled,
        automatic_release_disabled,
        /// <summary>
        /// mode_default is the last entry, at value 14.
        /// </summary>
        mode_default
    }
}
