using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>MsTpCfg</c> is the TwinCAT Mapping for configuing serial PLC
    /// as a BACnet MsTp Master or Slave depending on module parameterization
    /// MsTp Master   >  MinComSet = 1
    /// MsTp Slave	 >  MinComSet = 0
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BACnetMsTpCfg
    {
        /// <summary>
        /// Object Id in process image 
        /// </summary>
        public UInt32 imgOid;

        /// <summary>
        /// offset for input status
        /// </summary>
        public UInt32 inStatOffs;
        /// <summary>
        /// offset for input process data
        /// </summary>
        public UInt32 inDataOffs;
        /// <summary>
        /// input data size
        /// </summary>
        public UInt32 inDataSize;


        /// <summary>
        /// offset for output control
        /// </summary>
        public UInt32 outCtrlOffs;
        /// <summary>
        /// offset for output process data
        /// </summary>
        public UInt32 outDataOffs;
        /// <summary>
        /// output data size
        /// </summary>
        public UInt32 outDataSize;

        /// <summary>
        /// all serial flags i.e. 1->master
        /// </summary>
        public UInt32 flags;

        /// <summary>
        /// For the serial device baudrate 
        /// </summary>
        public UInt32 baudRate;

        /// <summary>
        /// Bits of flags.
        /// </summary>
        public enum SER_ETCAT_FLAGS : uint
        {
            /// <summary>
            /// The terminal may send on the bus (MS/TP master).
            /// </summary>
            FLAG_SENDING_ENABLED = 0x0001
        }
    }
}
