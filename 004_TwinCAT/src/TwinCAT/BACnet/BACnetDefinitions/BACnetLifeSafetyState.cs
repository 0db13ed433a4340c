using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// BACnetLifeSafetyState is an enumerated data type that denotes the current state of
    /// an object that models the state of a fire, life, or safety system.
    /// </summary>
    public enum BACnetLifeSafetyState
    {
        /// <summary>
        /// Values run from quiet at 0 to test_supervisory at 23 in declaration order, including
        /// across the wrapped lines.
        /// </summary>
        quiet, pre_alarm, alarm, state_fault, fault_pre_alarm, fault_alarm, not_ready, active, tamper, test_alarm, 
        /// <summary>
        /// holdup is 13 and emergency_power is 17.
        /// </summary>
        test_active, test_fault, test_fault_alarm, holdup, duress, tamper_alarm, abnormal, emergency_power,         
        delayed, blocked, local_alarm, general_alarm, supervisory, test_supervisory
    }
}
