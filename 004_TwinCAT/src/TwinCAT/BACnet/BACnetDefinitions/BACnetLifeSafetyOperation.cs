using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetLifeSafetyOperation</c> has seven choices on life safety operations.
    /// </summary>
    public enum BACnetLifeSafetyOperation
    {
        /// <summary>
        /// (READ ONLY) no operation is in progress.
        /// </summary>
        none,
        /// <summary>
        /// place the machine in silenced mode.
        /// </summary>
        silence,
        /// <summary>
        /// place the machine in silenced mode for audible signals.
        /// </summary>
        silence_audible,
        /// <summary>
        /// place the machine in silenced mode for visual signals.
        /// </summary>
        silence_visual,
        /// <summary>
        /// return the machine to unsilenced state.
        /// </summary>
        reset,
        /// <summary>
        /// return the machine to unsilenced state for the alarm.
        /// </summary>
        reset_alarm,
        /// <summary>
        /// return the machine to unsilenced state for faults.
        /// </summary>
        reset_fault,
    }
}
