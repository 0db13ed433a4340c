using ExtensionPP;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// What the page knows of one AS-i slave, by its tag (1..31 the A slaves 1A..31A, 33..63 the B
    /// slaves 1B..31B): its state in the terminal's lists, its actual ID codes, its process data and
    /// its settings (the nominal configuration of the terminal).
    /// </summary>
    public class SlaveData
    {
        /// <summary>
        /// IO configuration and ID codes of a slave, 4 bits each (profile S-IO.ID.ID2, ID1).
        /// </summary>
        public struct SlaveIDCode
        {
            public uint sIOConfig;
            public uint sIdCode;
            public uint sExtIdCode1;
            public uint sExtIdCode2;

            public static bool operator ==(SlaveIDCode a, SlaveIDCode b) { return a.Equals(b); }
            public static bool operator !=(SlaveIDCode a, SlaveIDCode b) { return !a.Equals(b); }
            public override bool Equals(object obj) { return base.Equals(obj); }
            public override int GetHashCode() { return base.GetHashCode(); }
        }

        /// <summary>
        /// The settings of the slave in the terminal's object 0x8pp0 (pp = slave number 0..31, the A
        /// and the B slave of a number share it).
        /// </summary>
        public struct T_SlaveSettings
        {
            /// <summary>Sub 1: bits 0-4 the address, bit 12 the A slave projected, bit 13 the B slave projected.</summary>
            public ushort _ASI_Address;
            /// <summary>Subs 0x20-0x23 (A) or 0x25-0x28 (B): the projected codes.</summary>
            public SlaveIDCode _IDCode;
        }

        public bool Detected;
        public bool Active;
        public bool Projected;
        public bool PeripheralFault;
        public bool ProjectedAsStartup;
        public bool SettingsModified;
        public SlaveIDCode IDCode;
        public T_SlaveSettings SlaveSettings;
        public SlaveProcessDataControl2.IO_Type IoType = SlaveProcessDataControl2.IO_Type.DIGITAL;
        public bool[] Inputs = new bool[4];
        public bool[] Outputs = new bool[4];
        public int[] AnalogInputs = new int[4];
        public int[] AnalogOutputs = new int[4];
        public T_AsiSlaveDataEx DiagData;
    }
}
