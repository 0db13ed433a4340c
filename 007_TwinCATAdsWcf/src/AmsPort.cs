using System.Linq;
using System.Runtime.Serialization;

namespace TwinCAT.Ads.Wcf
{
    /// <summary>
    /// Represents the endpoints of the ADS connection on the TwinCAT ADS device. 
    /// </summary>
    [DataContract(Namespace = "http://privalix.com/TwinCAT/Ads/Wcf/Types")]
    public enum AmsPort
    {
        // System Services
        /// <summary>
        /// Represents the system application.
        /// </summary>
        [EnumMember]Router = 1,
        /// <summary>
        /// Represents the system debugging.
        /// </summary>
        [EnumMember]Debugger = 2,
        /// <summary>
        /// Represents the system default.
        /// </summary>
        [EnumMember]Logger = 100,
        /// <summary>
        /// Represents the service from Windows NT EventViewer.
        /// </summary>
        [EnumMember]EventLog = 110,
        /// <summary>
        /// Realtime
        /// </summary>
        [EnumMember]R0_Realtime = 200,
        /// <summary>
        /// Undocumented members keep their names as they stand. Callers use the numbers directly as
        /// ADS port numbers, so a value must not change.
        /// </summary>
        [EnumMember]R0_Trace = 290,
        /// <summary>
        /// I/O
        /// </summary>
        [EnumMember]R0_IO = 300,
        /// <summary>
        /// All NC task share port 500
        /// </summary>
        [EnumMember]R0_NC = 500,
        /// <summary>
        /// NCSAF
        /// </summary>
        [EnumMember]R0_NCSAF = 501,
        /// <summary>
        /// The NC range covers 500, 501 and 511, and ISG follows at 550. The PLC runtimes below
        /// step by 10 from 801: 801, 811, 821 and 831.
        /// </summary>
        [EnumMember]R0_NCSVB = 511,
        /// <summary>
        /// NC communication 
        /// </summary>
        [EnumMember]R0_ISG = 550,
        /// <summary>
        /// CNC
        /// </summary>
        [EnumMember]R0_CNC = 600,
        /// <summary>
        /// Continious line
        /// </summary>
        [EnumMember]R0_LINE = 700,
        /// <summary>
        /// PLC (only one port for PLC)
        /// </summary>
        [EnumMember]R0_PLC = 800,
        /// <summary>
        /// PLC runtime system 1
        /// </summary>
        [EnumMember]PlcRuntime1 = 801,
        /// <summary>
        /// PLC runtime system 2
        /// </summary>
        [EnumMember]PlcRuntime2 = 811,
        /// <summary>
        /// PLC runtime system 3
        /// </summary>
        [EnumMember]PlcRuntime3 = 821,
        /// <summary>
        /// PLC runtime system 4
        /// </summary>
        [EnumMember]PlcRuntime4 = 831,
        /// <summary>
        /// Camshaft controller
        /// </summary>
        [EnumMember]CamshaftController = 900,
        /// <summary>
        /// Windows version of the cam design tool
        /// </summary>
        [EnumMember]R0_CAMTOOL = 950,
        /// <summary>
        /// From here on, names prefixed R3_ start at 10000, above every R0_ value. Numbers in
        /// between are not defined by this enum.
        /// </summary>
        [EnumMember]R0_USER = 2000,
        [EnumMember]R3_CTRLPROG = 10000,
        /// <summary>
        /// SystemService repeats 10000 from R3_CTRLPROG. Both names share one value, so turning
        /// that value back into a name (ToString or serialization) may yield either name.
        /// </summary>
        [EnumMember]SystemService = 10000,
        [EnumMember]R3_SYSCTRL = 10001,
        [EnumMember]R3_SYSSAMPLER = 10100,
        [EnumMember]R3_TCPRAWCONN = 10200,
        [EnumMember]R3_TCPIPSERVER = 10201,
        [EnumMember]R3_SYSMANAGER = 10300,
        [EnumMember]R3_SMSSERVER = 10400,
        [EnumMember]R3_MODBUSSERVER = 10500,
        [EnumMember]R3_S7SERVER = 10600,
        [EnumMember]R3_PLCCONTROL = 10800,
        [EnumMember]R3_NCCTRL = 11000,
        [EnumMember]R3_NCINTERPRETER = 11500,
        [EnumMember]R3_STRECKECTRL = 12000,
        [EnumMember]R3_CAMCTRL = 13000,
        [EnumMember]R3_SCOPE = 14000,
        [EnumMember]R3_SINECH1 = 15000,
        [EnumMember]R3_CONTROLNET = 16000,
        /// <summary>
        /// OpcServer
        /// </summary>
        [EnumMember]R3_OPCSERVER = 17000,
        /// <summary>
        /// OpcClient
        /// </summary>
        [EnumMember]R3_OPCCLIENT = 17500,
        /// <summary>
        /// 65535 is the highest unsigned 16-bit value and sits far above every real port listed
        /// here.
        /// </summary>
        [EnumMember]USEDEFAULT = 65535
    }
}
