/*
 * Groups a device's runtime diagnostics, including execution time, confirmed and unconfirmed
 * service counters, frame statistics, memory and server info, with LastUpdate as a date-time
 * stamp.
 */
namespace BACnetDefinitions
{
    public struct BACnetDiagnosis
    {
        /// <summary>
        /// Only this group carries the [Hide] attribute.
        /// </summary>
        [Hide]
        public BACnetDiagnosisEthStatistics EthernetDevice;

        public BACnetDiagnosisPerformance ExecutionTime;
        public BACnetConfirmedServiceStatistics ConfirmedServices;
        public BACnetUnconfirmedServiceStatistics UnconfirmedServices;
        public BACnetFrameStatistics FrameStatistic;
        public BACnetInfo MemoryInfo;
        public BACnetServerStatistics ServerInfo;

        public BACnetDateTime LastUpdate;
    }
}
