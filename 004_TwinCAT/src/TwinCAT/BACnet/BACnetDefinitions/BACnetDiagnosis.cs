using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Object holds informations about the current environment of BACnet.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BACnetDiagnosis
    {
        /// <summary>
        /// Shows informations about the real-time ethernet-driver.
        /// </summary>
        [Hide]
        public BACnetDiagnosisEthStatistics EthernetDevice;
        /// <summary>
        /// informations about the execution-time of the BACnet-stack
        /// </summary>
        public BACnetDiagnosisPerformance ExecutionTime;
        /// <summary>
        /// informations about communicatino with bacnet-server
        /// </summary>
        public BACnetConfirmedServiceStatistics ConfirmedServices;
        /// <summary>
        /// informations about unconfirmed service usage
        /// </summary>
        public BACnetUnconfirmedServiceStatistics UnconfirmedServices;
        /// <summary>
        /// informations about the received/sent mac-layer frames. Used protocol to identify BACnet.
        /// </summary>
        public BACnetFrameStatistics FrameStatistic;
        /// <summary>
        /// informations about resource-usage
        /// </summary>
        public BACnetInfo MemoryInfo;
        /// <summary>
        /// server apdu statistics information
        /// </summary>
        public BACnetServerStatistics ServerInfo;
        /// <summary>
        /// last update time and date
        /// </summary>
        public BACnetDateTime LastUpdate;
    }

}
