using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetEventTransitionBits</c> enumerates the event transition states.
    /// </summary>
    public enum BACnetEventTransitionBits
    {
        /// <summary>
        /// If the transition bit is one, event notifications with toState of OFFNORMAL will be issued.
        /// If the transition bit is zero, event notifications with toState of OFFNORMAL shall not be issued.
        /// </summary>
        to_offnormal,
        /// <summary>
        /// If the transition bit is one, event notifications with toState of FAULT will be issued.
        /// If the transition bit is zero, event notifications with toState of FAULT shall not be issued
        /// </summary>
        to_fault,
        /// <summary>
        /// If the transition bit is one, event notifications with toState of NORMAL will be issued. If the transition
        /// bit is zero, event notifications with toState of NORMAL shall not be issued.
        /// </summary>
        to_normal
    }
}
