namespace ExtensionPP
{
    /// <summary>
    /// Diagnostic data of the A and the B slave of one number (object 0xA0n0): per slave a byte of
    /// list flags (CommState), the status register, then counters of 16 bits.
    /// </summary>
    public class T_AsiSlaveDataEx
    {
        public const int COMM_STATE_LDS = 0x01;     // detected
        public const int COMM_STATE_LAS = 0x02;     // activated
        public const int COMM_STATE_LPS = 0x04;     // projected
        public const int COMM_STATE_LPF = 0x08;     // peripheral fault

        public uint SlaveTag;
        public ushort[] Data_A;
        public ushort[] Data_B;
        public bool Valid;

        public T_AsiSlaveDataEx(uint slaveTag, int dataLength)
        {
            SlaveTag = slaveTag;
            Data_A = new ushort[dataLength];
            Data_B = new ushort[dataLength];
        }
    }

    /// <summary>
    /// Commands of the string command object 0x2010 (byte 1 of the request).
    /// </summary>
    public enum ASI_StringCmd
    {
        ReadCTT2String = 1,
        WriteCTT2String = 2,
        ReadIdString = 7,
        ReadDiagnosisString = 8,
        ReadParameterString = 9,
        WriteParameterString = 10
    }
}
