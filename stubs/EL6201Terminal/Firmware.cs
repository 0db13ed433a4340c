// Stand-in for the EL6201 AS-i master terminal's firmware: its command interface. The terminal's
// objects are the memory of the ADS stand-in's device at the terminal's EtherCAT address behind its
// master (seeded, see README). When a request is written into the ASI Command object 0x2000 or the
// ASI String Command object 0x2010 (subindex 1), this carries it out on those objects and answers
// as the terminal does: response in subindex 3 (sequence, command, address, result; bit 7 of the
// command for an error, the result then its code), status 0 (ready) in subindex 2.
using System;
using System.Collections.Generic;
using TwinCAT.Ads;

namespace EL6201Terminal
{
    public class Firmware
    {
        // CoE SDO at the terminal's port: offset index << 16 | subindex, 0x100 complete access.
        private const long ADSIGRP_CANOPEN_SDO = 0xF302;
        private const int COMPLETE_ACCESS = 0x100;
        private const int ASI_COMMAND = 0x2000;
        private const int ASI_STRING_COMMAND = 0x2010;
        private const int STRING_SIZE = 256;
        private const int STRING_DATA = 8;
        // diagnosis 0xA0n0 (CommState, status register, counters of the A and the B slave), info
        // data 0x9pp0 (IO configuration, ID, ID1, ID2, parameter from subindex 0x20, B slave 0x25)
        private const int DIAG = 0xA000;
        private const int DIAG_SIZE = 16;
        private const int INFO_DATA = 0x9000;
        private const int INFO_SIZE = 5;
        private const int ASI_SLAVE_RANGE_A = 32;
        private const byte COMM_STATE_LDS = 0x01;
        private const byte COMM_STATE_LPS = 0x04;
        private const byte ID_CODE_AB_SLAVE = 0xA;

        private const byte CMD_WRITE_PARAMETER = 4;
        private const byte CMD_ADDRESSING = 7;
        private const byte STR_READ_CTT2 = 1;
        private const byte STR_WRITE_CTT2 = 2;
        private const byte STR_READ_PARAMETER = 9;
        private const byte STR_WRITE_PARAMETER = 10;
        private const byte CMD_ERROR = 0x80;

        // result codes (ADSErrorCodes of the page)
        private const byte NOT_ALLOWED = 4;
        private const byte NO_SLAVE = 17;
        private const byte ADDRESS_EXISTS = 54;
        private const byte PARALLEL_A_NOT_AB = 131;
        private const byte NOT_AB_SLAVE = 132;
        private const byte PARALLEL_B_EXISTS = 133;

        private readonly TcAdsClient m_client = new TcAdsClient();
        // the strings the slaves were given, by read command << 8 | slave tag
        private readonly Dictionary<int, byte[]> m_strings = new Dictionary<int, byte[]>();

        private Firmware(string netId, int port)
        {
            m_client.Connect(netId, port);
        }

        /// <summary>
        /// Lets the terminal at the master's net id and its EtherCAT address answer its command
        /// objects.
        /// </summary>
        public static Firmware Attach(string netId, int port)
        {
            Firmware firmware = new Firmware(netId, port);
            AmsRouter.SetWriteHandler(netId, port, firmware.Written);
            return firmware;
        }

        private void Written(long indexGroup, long indexOffset, byte[] data)
        {
            if (indexGroup == ADSIGRP_CANOPEN_SDO && indexOffset == Sdo(ASI_COMMAND, 1, false))
                Command(data);
            else if (indexGroup == ADSIGRP_CANOPEN_SDO && indexOffset == Sdo(ASI_STRING_COMMAND, 1, false))
                StringCommand(data);
        }

        /// <summary>
        /// Request: sequence, command, slave tag (0..31 A, 33..63 B), data. The addressing call
        /// answers with the new address, write parameter with the parameter the slave took; other
        /// commands are not carried out (result 4).
        /// </summary>
        private void Command(byte[] request)
        {
            byte[] response = { request[0], request[1], request[2], 0 };
            byte result = NOT_ALLOWED;
            if (request[1] == CMD_ADDRESSING)
            {
                response[2] = request[3];
                result = ChangeAddress(request[2], request[3]);
            }
            else if (request[1] == CMD_WRITE_PARAMETER)
            {
                result = Detected(request[2]) ? (byte)0 : NO_SLAVE;
                // a slave has 4 parameter bits; the terminal keeps them in the info data
                response[3] = (byte)(request[3] & 0x0F);
                if (result == 0)
                    WriteSdo(Info(request[2]), InfoSub(request[2]) + 4, false, response[3]);
            }
            Answer(ASI_COMMAND, request, response, result);
        }

        /// <summary>
        /// Moves the slave with its lists, status and counters (diagnosis) and its codes and
        /// parameter (info data) to the new address; the old address keeps its projection.
        /// </summary>
        private byte ChangeAddress(int tag, int newTag)
        {
            if (!Detected(tag))
                return NO_SLAVE;
            if (Detected(newTag))
                return ADDRESS_EXISTS;
            bool bAbSlave = IdCode(tag) == ID_CODE_AB_SLAVE;
            if (newTag > ASI_SLAVE_RANGE_A && !bAbSlave)
                return NOT_AB_SLAVE;
            if (newTag > ASI_SLAVE_RANGE_A && Detected(newTag - ASI_SLAVE_RANGE_A) && IdCode(newTag - ASI_SLAVE_RANGE_A) != ID_CODE_AB_SLAVE)
                return PARALLEL_A_NOT_AB;
            if (newTag < ASI_SLAVE_RANGE_A && !bAbSlave && Detected(newTag + ASI_SLAVE_RANGE_A))
                return PARALLEL_B_EXISTS;

            byte[] slave = Diag(tag);
            byte[] left = new byte[DIAG_SIZE];
            left[0] = (byte)(slave[0] & COMM_STATE_LPS);
            slave[0] = (byte)((slave[0] & ~COMM_STATE_LPS) | (Diag(newTag)[0] & COMM_STATE_LPS));
            SetDiag(tag, left);
            SetDiag(newTag, slave);
            for (int i = 0; i < INFO_SIZE; ++i)
            {
                WriteSdo(Info(newTag), InfoSub(newTag) + i, false, ReadSdo(Info(tag), InfoSub(tag) + i, false, 1));
                WriteSdo(Info(tag), InfoSub(tag) + i, false, 0);
            }
            foreach (int command in new[] { STR_READ_CTT2, STR_READ_PARAMETER })
            {
                byte[] text;
                if (m_strings.TryGetValue(command << 8 | tag, out text))
                    m_strings[command << 8 | newTag] = text;
                m_strings.Remove(command << 8 | tag);
            }
            return 0;
        }

        /// <summary>
        /// Request: sequence, command, slave tag, length (CTT2), 4 reserved, string data. A write
        /// keeps the string of the slave (CTT2: length bytes; parameter string: up to its last
        /// nonzero byte), a read answers with it from byte 8 of the response.
        /// </summary>
        private void StringCommand(byte[] request)
        {
            byte[] response = new byte[STRING_SIZE];
            Array.Copy(request, response, 3);
            int tag = request[2];
            byte result = Detected(tag) ? (byte)0 : NO_SLAVE;
            if (result == 0 && request[1] == STR_WRITE_CTT2)
                m_strings[STR_READ_CTT2 << 8 | tag] = Data(request, request[3]);
            else if (result == 0 && request[1] == STR_WRITE_PARAMETER)
                m_strings[STR_READ_PARAMETER << 8 | tag] = Data(request, Array.FindLastIndex(request, b => b != 0) + 1 - STRING_DATA);
            else if (result == 0 && m_strings.ContainsKey(request[1] << 8 | tag))
                m_strings[request[1] << 8 | tag].CopyTo(response, STRING_DATA);
            Answer(ASI_STRING_COMMAND, request, response, result);
        }

        private static byte[] Data(byte[] request, int length)
        {
            byte[] data = new byte[Math.Max(0, Math.Min(length, STRING_SIZE - STRING_DATA))];
            Array.Copy(request, STRING_DATA, data, 0, data.Length);
            return data;
        }

        /// <summary>
        /// Writes the response and the ready status; the complete access of subindex 1 reads the
        /// request, the status byte and the response (and a spare byte).
        /// </summary>
        private void Answer(int index, byte[] request, byte[] response, byte result)
        {
            if (result != 0)
            {
                response[1] |= CMD_ERROR;
                response[3] = result;
            }
            WriteSdo(index, 3, false, response);
            WriteSdo(index, 2, false, 0);
            byte[] all = new byte[request.Length + 1 + response.Length + 1];
            request.CopyTo(all, 0);
            response.CopyTo(all, request.Length + 1);
            WriteSdo(index, 1, true, all);
        }

        private static int Info(int tag)
        {
            return INFO_DATA + tag % ASI_SLAVE_RANGE_A * 16;
        }

        private static int InfoSub(int tag)
        {
            return 0x20 + tag / ASI_SLAVE_RANGE_A * INFO_SIZE;
        }

        private int IdCode(int tag)
        {
            return ReadSdo(Info(tag), InfoSub(tag) + 1, false, 1)[0] & 0x0F;
        }

        private static int DiagIndex(int tag)
        {
            return DIAG + tag % ASI_SLAVE_RANGE_A * 16;
        }

        /// <summary>The diagnosis of the A or B slave at the tag's number.</summary>
        private byte[] Diag(int tag)
        {
            byte[] data = new byte[DIAG_SIZE];
            Array.Copy(ReadSdo(DiagIndex(tag), 1, true, 2 * DIAG_SIZE), tag / ASI_SLAVE_RANGE_A * DIAG_SIZE, data, 0, DIAG_SIZE);
            return data;
        }

        private void SetDiag(int tag, byte[] data)
        {
            byte[] both = ReadSdo(DiagIndex(tag), 1, true, 2 * DIAG_SIZE);
            data.CopyTo(both, tag / ASI_SLAVE_RANGE_A * DIAG_SIZE);
            WriteSdo(DiagIndex(tag), 1, true, both);
        }

        private bool Detected(int tag)
        {
            return (Diag(tag)[0] & COMM_STATE_LDS) != 0;
        }

        private static long Sdo(int index, int subIndex, bool completeAccess)
        {
            return (long)index << 16 | (long)subIndex | (completeAccess ? COMPLETE_ACCESS : 0);
        }

        private byte[] ReadSdo(int index, int subIndex, bool completeAccess, int length)
        {
            AdsStream stream = new AdsStream(length);
            m_client.Read(ADSIGRP_CANOPEN_SDO, Sdo(index, subIndex, completeAccess), stream);
            return stream.ToArray();
        }

        private void WriteSdo(int index, int subIndex, bool completeAccess, params byte[] data)
        {
            m_client.Write(ADSIGRP_CANOPEN_SDO, Sdo(index, subIndex, completeAccess), new AdsStream(data));
        }
    }
}
