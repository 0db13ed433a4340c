/*
 * Collects per-client reachability, state and request counters.
 */
namespace BACnetDefinitions
{
    public struct ClientStatistics
    {
        public uint instanceNumber;
        public uint isReachable;
        /// <summary>
        /// Has no access modifier, so it is private, yet it still sits between isReachable and
        /// nOpenRequests in field order.
        /// </summary>
        ClientSTMState clientState;
        public uint nOpenRequests;
        public uint nFreeOpenRequestData;
        public uint nRequestRetries;
        public uint nRequestTimeOuts;
    }
}
