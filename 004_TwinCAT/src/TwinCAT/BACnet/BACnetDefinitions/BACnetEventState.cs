using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetEventState</c> enumerates the event states.
    /// </summary>
    public enum BACnetEventState
    {
        /// <summary>
        /// The algorithm is operating normally. As of the last time the algorithm was evaluated, the input value was within
        /// normal operating limits and no event was present.
        /// </summary>
        state_normal,
        /// <summary>
        /// The algorithm is currently unable to assess the state of the fault condition.
        /// </summary>
        fault,
        /// <summary>
        /// The algorithm has evaluated to true and the most recent notification indicated a transition to the OFFNORMAL event state.
        /// </summary>
        offnormal,
        /// <summary>
        /// The high limit condition is true and the most recent notification indicated a transition to the HIGH_LIMIT event state.
        /// </summary>
        high_limit,
        /// <summary>
        /// The low limit condition is true and the most recent notification indicated a transition to the LOW_LIMIT event state.
        /// </summary>
        low_limit,
        /// <summary>
        /// One or more monitored binary inputs are in the lifeSafetyAlarmValues.
        /// </summary>
        life_safety_alarm
    }
}
