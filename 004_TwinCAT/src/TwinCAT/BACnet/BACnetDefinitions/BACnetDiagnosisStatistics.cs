using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Frames of the real-time Ethernet driver that the BACnet stack sent and received.
    /// </summary>
    [Serializable]
    public struct BACnetDiagnosisEthStatistics
    {
        [DisplayPerSec("Frames")] public uint nFramesSent;
        [DisplayPerSec("Frames"), StatisticsWarning("0")] public uint nFramesSentFail;
        [DisplayPerSec("Frames")] public uint nFramesRecv;
        [DisplayPerSec("Frames"), StatisticsWarning("0")] public uint nFramesRecvFail;
    }

    /// <summary>
    /// Execution time of the BACnet stack per cycle in microseconds, and the cycles run.
    /// </summary>
    [Serializable]
    public struct BACnetDiagnosisPerformance
    {
        [DisplayPerSec("Cycles")] public uint nCycles;
        public uint nExecTimeLast;
        public uint nExecTimeMin;
        public uint nExecTimeMax;
    }
}
