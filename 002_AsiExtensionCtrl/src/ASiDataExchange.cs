/*
 * Drives a device's command interfaces through CoE SDO access and reads its diagnostic objects,
 * building on the request, status and response accessors inherited from AdsCoEAccess. Each Do
 * method first reads the interface status and writes a request only when that status is 0, giving
 * the request a sequence byte one higher than the last. The matching Check method then compares
 * the response with that request and derives an Error code. Object 0x2000 carries four-byte
 * address and parameter commands, and 0x2010 carries 256-byte string commands. The Read methods
 * decode digital input and output images and per-slave diagnostic data.
 */
using System;
using TwinCAT.Ads;
using ExtensionPP;

namespace AsiExtensionCtrl
{
    public class ASiDataExchange : AdsCoEAccess
    {
        #region constant declarations
        /// <summary>
        /// Slave tags run from 0 to 63; tags from 32 up are the B half, which ReadAsiSlaveDiagData
        /// folds back onto the index range of the A half.
        /// </summary>
        public const int ASI_MAX_SLAVE_COUNT = 64;
        public const int ASI_SLAVE_RANGE_A = 32;

        internal const int UPDATE_TIMER_REFRESH_ONLINE = 750;
        internal const int UPDATE_TIMER_REFRESH_OFFLINE = 2000;
        internal const int VALID_SLAVE_SETTINGS_AT_STARTUP_COLOR = 91;
        internal const int MODIFIED_SLAVE_SETTINGS_COLOR = 134;
        internal const int SLAVE_SETTINGS_DATA_FILTER = 15;
        /// <summary>
        /// Mask for bit 7 of the response command byte; when set, the response reports a failure
        /// and its byte 3 holds the result code, which the Check methods pass through as Error.
        /// </summary>
        private const int VALUE_ACTIVATING_FILTER = 128;

        private const int CTRL_AUTO_PROG_ENABLE = 0;
        private const int CTRL_GO_OFFLINE_MODE = 1;
        internal const int CTRL_DATA_EXCH_ACTIVE = 2;
        internal const int CTRL_GO_PROTECT_MODE = 3;
        internal const int CTRL_GO_CONFIG_MODE = 4;
        internal const int CTRL_TOGGLE_POWER24_MODE = 5;
        internal const int CTRL_TOGGLE_M4SLAVE_SUPPORT = 6;
        private const int CTRL_DATA_SIZE = 7;

        internal const int STAT_CONFIG_OK = 0;
        internal const int STAT_POWER_FAIL = 1;
        private const int STAT_AUTO_ADDR_ENABLE = 2;
        private const int STAT_AUTO_ADDR_AVAILABLE = 3;
        internal const int STAT_PROTECT_MODE_ACTIVE = 4;
        private const int STAT_SLAVE_WITH_ADDR_0 = 5;
        internal const int STAT_OFFLINE_READY = 6;
        internal const int STAT_NORMAL_OP = 7;
        private const int STAT_SYNC_ERROR = 13;
        internal const int STAT_POWER24_ENABLED = 11;
        private const int STAT_POWER24_FAIL = 12;
        internal const int STAT_M4SUPPORT_ACTIVE = 8;
        internal const int STAT_DATA_SIZE = 14;
        #endregion

        #region constructor
        public ASiDataExchange() : base() 
        {
            
        }

        /// <summary>
        /// Only stores the AMS Net ID and port; no command object is created here, so ccTcComCmd
        /// must be assigned before any method runs, because every read and write goes through it.
        /// </summary>
        public ASiDataExchange(String sSdoAmsNetId, int nSdoAmsPort): base()    
            {
	        this.sSdoAmsNetId =  sSdoAmsNetId;  
	        this.nSdoAmsPort = nSdoAmsPort;  
            }
        #endregion

        #region methods

        #region read and write CoE SDO commands
        /// <summary>
        /// Sends command 7 with the old address in byte 2 and the new one in byte 3. Returns -1
        /// without writing when the interface status is not 0, otherwise the first nonzero ADS
        /// error, or 0 once the request is written.
        /// </summary>
        public int DoChangeAddress(int Addr, int NewAddr)
        {  
            int nStatus = 0;
            int nError = ReadCmdItfStatus(0x2000, out nStatus);
            if (nError == 0)
            {
                if (nStatus == 0)
                {
                    byte[] cArRequest = new byte[4];
                    nError = ReadCmdItfRequest(0x2000, ref cArRequest);
                    if (nError == 0)
                    {
                        // The sequence byte is the current value plus one, wrapped by the byte
                        // cast (255 becomes 0); the Check methods require the response to echo it.
                        cArRequest[0] = (byte)(cArRequest[0] + 1);
                        cArRequest[1] = 7;
                        // The casts keep only the low eight bits of each address; the range 0 to
                        // 63 fits.
                        cArRequest[2] = (byte)Addr;
                        cArRequest[3] = (byte)NewAddr;

                        nError = WriteCmdItfRequest(0x2000, cArRequest);
                    }
                }
                else
                    nError = -1;
            }
            return nError;
        }
        /// <summary>
        /// Reads the status, current request and response and derives Error, while the return value
        /// reports only transport errors. A Status other than 0 gives Error 0x100. The checks run
        /// in this order: a sequence mismatch gives 0x101, a set error flag gives the device code
        /// from byte 3, byte 2 differing from the requested new address gives 0x106, a command
        /// mismatch gives 0x102, a nonzero byte 3 gives 0x105, and otherwise Error is 0.
        /// </summary>
        public int CheckChangeAddrResponse(out int Status, out int Error)
        {
            Status = 0;
            Error = 0;
            int nError = ReadCmdItfStatus(0x2000, out Status);
            if (nError == 0)
            {
                if (Status == 0)
                {
                    byte[] cArRequest = new byte[4];

                    nError = ReadCmdItfRequest(0x2000, ref cArRequest);
                    if (nError == 0)
                    {
                        byte[] cArResponse = new byte[4];

                        nError = ReadCmdItfResponse(0x2000, ref cArResponse);

                        // Example: request {5,7,10,12} with response {5,7,12,0} passes every test
                        // and leaves Error 0, while response {5,0x87,12,54} sets Error to 54, the
                        // duplicate-address code in ADSErrorCodes.
                        if (cArResponse[0] != cArRequest[0])
                            Error = 0x101;
                        else if ((cArResponse[1] & VALUE_ACTIVATING_FILTER) > 0)
                            Error = cArResponse[3];
                        else if (cArResponse[2] != cArRequest[3])
                            Error = 0x106;
                        else if (cArResponse[1] != cArRequest[1])
                            Error = 0x102;
                        else if (cArResponse[3] != 0)
                            Error = 0x105;
                    }
                }
                else
                    Error = 0x100;
            }
            return nError;
        }       

        /// <summary>
        /// Same handshake as DoChangeAddress, with command 4 in byte 1 and the parameter value in
        /// byte 3; -1 means the interface status was not 0.
        /// </summary>
        public int DoWriteParameter(int Addr, byte Para)
        {
            int nStatus = 0;
            int nError = ReadCmdItfStatus(0x2000, out nStatus);
            if (nError == 0)
            {
                if (nStatus == 0)
                {
                    byte[] cArRequest = new byte[4];

                    nError = ReadCmdItfRequest(0x2000, ref cArRequest);
                    if (nError == 0)
                    {
                        cArRequest[0] = (byte)(cArRequest[0] + 1);
                        cArRequest[1] = 4;
                        cArRequest[2] = (byte)Addr;
                        cArRequest[3] = Para;

                        nError = WriteCmdItfRequest(0x2000, cArRequest);
                    }
                }
                else
                    nError = -1;
            }
            return nError;
        }

        /// <summary>
        /// Validates like CheckChangeAddrResponse, except that byte 2 must echo the slave address
        /// and byte 3 the written parameter, giving 0x106 or 0x105 on a difference. Data receives
        /// the four response bytes, or null when the status read failed or Status was not 0. When
        /// only the request read fails, the response is still read into Data and Error stays 0, so
        /// callers must check the return value.
        /// </summary>
        public int CheckWriteParaResponse(out int Status, out int Error, ref byte[] Data)
        {
            byte[] cArRequest = null;
            byte[] cArResponse = null;
            Status = 0;
            Error = 0;
            int nError = ReadCmdItfStatus(0x2000, out Status);
            if (nError == 0)
            {
                if (Status == 0)
                {
                    cArRequest = new byte[4];
                    nError = ReadCmdItfRequest(0x2000, ref cArRequest);
                    if (nError == 0)
                    {
                        cArResponse = new byte[4];
                        nError = ReadCmdItfResponse(0x2000, ref cArResponse);
                        if (cArResponse[0] != cArRequest[0])
                            Error = 0x101;
                        else if ((cArResponse[1] & VALUE_ACTIVATING_FILTER) > 0)
                            Error = cArResponse[3];
                        else if (cArResponse[2] != cArRequest[2])
                            Error = 0x106;
                        else if (cArResponse[1] != cArRequest[1])
                            Error = 0x102;
                        else if (cArResponse[3] != cArRequest[3])
                            Error = 0x105;
                    }
                    else
                    {
                        cArResponse = new byte[4];
                        ReadCmdItfResponse(0x2000, ref cArResponse);
                    }
                }
                else
                    Error = 0x100;
            }
            Data = cArResponse;
            return nError;
        }

        /// <summary>
        /// Starts a string command on 0x2010, with the command code in byte 1 and the slave address
        /// in byte 2; the other request bytes keep the values read back from the interface. Unlike
        /// the 0x2000 methods, a busy interface does not give -1: the method returns 0 with a
        /// nonzero Status, so the caller must check Status as well.
        /// </summary>
        public int DoReadStringCommand(ASI_StringCmd Command, int Addr, out int Status)
        {
            Status = 0;
            int nError = ReadCmdItfStatus(0x2010, out Status);
            if (nError == 0 && Status == 0)
            {
                byte[] cArRequest = new byte[256];
                nError = ReadCmdItfRequest(0x2010, ref cArRequest);
                if (nError == 0)
                {
                    cArRequest[0] = (byte)(cArRequest[0] + 1);
                    cArRequest[1] = (byte)Command;
                    cArRequest[2] = (byte)Addr;

                    nError = WriteCmdItfRequest(0x2010, cArRequest);
                }
            }
            return nError;
        }

        public int DoWriteStringParameter(int Addr, byte[] Para, out int Status)
        {
            Status = 0;
            int nError = ReadCmdItfStatus(0x2010, out Status);
            if (nError == 0 && Status == 0)
            {
                byte[] cArRequest = new byte[256];
                nError = ReadCmdItfRequest(0x2010, ref cArRequest);
                if (nError == 0)
                {
                    cArRequest[0] = (byte)(cArRequest[0] + 1);
                    cArRequest[1] = (byte)ASI_StringCmd.WriteParameterString;
                    cArRequest[2] = (byte)Addr;
                    // The payload starts at request byte 8; the loop stops at the end of Para or
                    // of the 256-byte buffer, so at most 248 bytes are sent and longer input is
                    // cut off.
                    for (int i = 8; (i - 8) < Para.Length && i < cArRequest.Length; i++)
                        cArRequest[i] = Para[i - 8];
                    nError = WriteCmdItfRequest(0x2010, cArRequest);
                }
            }
            return nError;
        }

        /// <summary>
        /// Byte 3 carries the payload length, found by trimming trailing zero bytes from Para:
        /// {3,5,0,0} gives 2, and an all-zero or empty Para gives 0. The whole Para, up to 248
        /// bytes, is still copied from byte 8 on.
        /// </summary>
        public int DoWriteCTT2String(int Addr, byte[] Para, out int Status,ref byte[] response)
        {
            int nError = ReadCmdItfStatus(0x2010, out Status);
            if (nError == 0 && Status == 0)
            {
                byte[] cArRequest = new byte[256];
                byte[] cArResponse = new byte[256];
                Array.Resize<byte>(ref cArRequest, 256);
                Array.Resize<byte>(ref cArResponse, 256);
                int length = 0;
                for (int i = (Para.Length-1); i>=0; i--)
                {
                    if (Para[i] != 0)
                    {
                        length = i+1;
                        break;
                    }
                }
                nError = ReadCmdItfRequest(0x2010, ref cArRequest);
                    cArRequest[0] = (byte)(cArRequest[0] + 1);        
                    cArRequest[1] = (byte)ASI_StringCmd.WriteCTT2String;
                    cArRequest[2] = (byte)Addr;
                    cArRequest[3] = (byte)length;
                    for (int i = 8; (i - 8) < Para.Length && i < cArRequest.Length; i++)
                        cArRequest[i] = Para[i - 8];
                    nError = WriteCmdItfRequest(0x2010,cArRequest);

            }
            return nError;
        }

        /// <summary>
        /// Reads the request, status and response in one complete-access read instead of three
        /// separate reads. The checks mirror the other Check methods, but a nonzero byte 3 is
        /// passed through as Error instead of 0x105. Only when Error stays 0 are the response bytes
        /// from offset 8 copied into Data. Data must be allocated by the caller, and at most
        /// Data.Length or 248 bytes are copied.
        /// </summary>
        public int CheckStringCommandResponse(out int Status, out int Error, ref byte[] Data)
        {
            Status = 0;
            Error = 0;
            byte[] cArRequest = new byte[256];
            byte[] cArResponse = new byte[256];
            int nError = ReadCmdItfComplete(0x2010, out Status, ref cArRequest, ref cArResponse);
            if (nError == 0)
            {
                if (Status == 0)
                {
                    if (cArResponse[0] != cArRequest[0])
                        Error = 0x101;
                    else if ((cArResponse[1] & VALUE_ACTIVATING_FILTER) > 0)
                        Error = cArResponse[3];
                    else if (cArResponse[2] != cArRequest[2])
                        Error = 0x106;
                    else if (cArResponse[1] != cArRequest[1])
                        Error = 0x102;
                    else if (cArResponse[3] != 0)
                        Error = cArResponse[3];
                    else
                        for (int i = 8; (i - 8) < Data.Length && i < cArResponse.Length; i++)
                            Data[i - 8] = cArResponse[i];
                }
                else
                    Error = 0x100;
            }
            return nError;
        }
        #endregion

        #region diagnostic object access
        /// <summary>
        /// Reads object 0xF600 with complete access into 33 bytes, skips the first two and unpacks
        /// the other 31 bytes, low bit first, into 248 flags, with bit j of byte i going to index
        /// i*8+j. Example: byte 1 equal to 0x05 sets indices 8 and 10. Returns null on an ADS error
        /// or when a different number of bytes arrives.
        /// </summary>
        public bool[] ReadAllAsiDigitalInputs()
        {
            const int DIGITAL_INPUT_DATA_SIZE = 33;
            AdsStream DigInputStream = new AdsStream(DIGITAL_INPUT_DATA_SIZE);
            int bytesRead;
            bool[] recData = new bool[(DIGITAL_INPUT_DATA_SIZE - 2) * 8];
            // now read
            if( ccTcComCmd.Read_CoE_SDO(0xF600,0,true, ref DigInputStream, out bytesRead) == 0 )
            {
                if (bytesRead == DIGITAL_INPUT_DATA_SIZE) 
                {
                    // Rewind so decoding starts at byte 0, wherever the read left the stream
                    // position.
                    DigInputStream.Position = 0;
                    AdsBinaryReader binReader = new AdsBinaryReader(DigInputStream);
                    // Skips the two leading bytes; only the 31 bytes after them are decoded as
                    // flags.
                    binReader.ReadInt16();
                    for (int i = 0; i < DIGITAL_INPUT_DATA_SIZE - 2; i++)
                    {
                        short bitmask = binReader.ReadByte();
                        for (int j = 0; j < 8; j++)
                        {
                            recData[i*8+j] = ((bitmask >> j) & 1) == 1 ? true: false;
                        }
                    }
                    binReader.Close();
                }
                else
                {
                    recData = null;
                }
            }
            else
            {
                recData = null;
            }
            
            return recData;
        }

        /// <summary>
        /// Same decoding as ReadAllAsiDigitalInputs, applied to object 0xF700.
        /// </summary>
        public bool[] ReadAllAsiDigitalOutputs()
        {
            const int DIGITAL_OUTPUT_DATA_SIZE = 33;
            AdsStream DigOutputStream = new AdsStream(DIGITAL_OUTPUT_DATA_SIZE);
            int bytesRead;
            bool[] recData = new bool[(DIGITAL_OUTPUT_DATA_SIZE - 2) * 8];
            // now read
            if( ccTcComCmd.Read_CoE_SDO(0xF700,0,true, ref DigOutputStream, out bytesRead) == 0 )
            {
                if (bytesRead == DIGITAL_OUTPUT_DATA_SIZE) 
                {
                    DigOutputStream.Position = 0;
                    AdsBinaryReader binReader = new AdsBinaryReader(DigOutputStream);
                    binReader.ReadInt16();
                    for (int i = 0; i < DIGITAL_OUTPUT_DATA_SIZE - 2; i++)
                    {
                        short bitmask = binReader.ReadByte();
                        for (int j = 0; j < 8; j++)
                        {
                            recData[i*8+j] = ((bitmask >> j) & 1) == 1 ? true: false;
                        }
                    }
                    binReader.Close();
                }
                else
                {
                    recData = null;
                }
            }
            else
            {
                recData = null;
            }
            
            return recData;
        }

        /// <summary>
        /// Tags 0–31 and 32–63 map to the same index 0xA000 + (tag mod 32)*16, so 5 and 37 both
        /// give 0xA050; subindex 1 of that index is read with complete access as 32 bytes. Both
        /// halves are decoded from that one read: Data_A gets two bytes and then 16-bit words,
        /// followed by Data_B in the same pattern. Returns the ADS error, -2 when the byte count
        /// differs, or 0 on success.
        /// </summary>
        public int ReadAsiSlaveDiagData( int SlaveTag, out T_AsiSlaveDataEx AsiSlaveData ) 
        {
            const int SLAVE_DIAG_DATALENGTH = ASI_SLAVE_RANGE_A;
            int length = SLAVE_DIAG_DATALENGTH;
            
            int index;
            if (SlaveTag < ASI_SLAVE_RANGE_A)
            {
                index = 0x00A000 + SlaveTag * 16;
            }
            else
            {
                index = 0x00A000 + (SlaveTag - ASI_SLAVE_RANGE_A) * 16;
            }
            // allocate data structure
            AsiSlaveData = new T_AsiSlaveDataEx(0, 9);

            AdsStream dataStream = new AdsStream(length);
            int bytesRead;
            int adsErrCode = ccTcComCmd.Read_CoE_SDO(index, 1, true, ref dataStream, out bytesRead);
            if (adsErrCode == 0)
            {
                if (bytesRead == length) 
                {
                    dataStream.Position = 0;
                    AdsBinaryReader binReader = new AdsBinaryReader(dataStream);
                    for (int i = 0; i < 2; i++)
                    {
                        AsiSlaveData.Data_A[i] = binReader.ReadByte();
                    }
                    for (int i = 2; i < AsiSlaveData.Data_A.Length; i++)
                    {
                        AsiSlaveData.Data_A[i] = binReader.ReadUInt16();
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        AsiSlaveData.Data_B[i] = binReader.ReadByte();
                    }
                    for (int i = 2; i < AsiSlaveData.Data_B.Length; i++)
                    {
                        AsiSlaveData.Data_B[i] = binReader.ReadUInt16();
                    }
                    // Valid is set only after a full decode, so a caller can tell filled data from
                    // a freshly allocated structure.
                    AsiSlaveData.Valid = true;
                    binReader.Close();
                }
                else
                {
                    // -2 marks a size mismatch here, distinct from the -1 used by the base-class
                    // reads.
                    adsErrCode = -2;
                }
            }

            return adsErrCode;
        }
        #endregion // diagnostic object access

        #endregion // methods
    }
}
