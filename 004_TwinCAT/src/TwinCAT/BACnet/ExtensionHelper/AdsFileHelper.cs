/*
 * Performs file operations on an ADS target through its system service port. Each method connects
 * its own TcAdsClient, sends each file name as bytes in the system default encoding followed by a
 * zero byte, and disposes the client when it finishes. An open request answers with a 4-byte
 * handle, which the read, write and close requests then take as their index offset. The static
 * pathMode is ORed into the offset of the open, rename and delete requests, so changing it affects
 * every later call. Most failures come back as false or null through catch blocks, but MoveFile
 * lets exceptions reach the caller.
 */
using System;
using System.IO;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.ExtensionHelper
{
    internal class AdsFileHelper
    {
        /// <summary>
        /// Index groups sent to the system service port. The handle returned by the open group is
        /// passed as the index offset to the read, write and close groups.
        /// </summary>
        private const uint SYSTEMSERVICE_FOPEN = 120;
        private const uint SYSTEMSERVICE_FCLOSE = 121;
        private const uint SYSTEMSERVICE_FREAD = 122;
        private const uint SYSTEMSERVICE_FWRITE = 123;
        private const uint SYSTEMSERVICE_FDELETE = 131;
        private const uint SYSTEMSERVICE_FRENAME = 132;
        /// <summary>
        /// Public and mutable, so any caller can change the offset used by all later open, rename
        /// and delete requests made by this class.
        /// </summary>
        public static uint pathMode = SYSTEMSERVICE_OPENBOOTPATH;    // Default - bootPath;

        /// <summary>
        /// Candidate values for pathMode. They are multiples of 65536, so ORing them with 17 or 18
        /// keeps both parts: for example, 18 | 262144 = 262162.
        /// </summary>
        public const uint SYSTEMSERVICE_OPENGENERIC = 65536;
        public const uint SYSTEMSERVICE_OPENBOOTPRJ = 131072;
        public const uint SYSTEMSERVICE_OPENBOOTDATA = 196608;
        public const uint SYSTEMSERVICE_OPENBOOTPATH = 262144;

        /// <summary>
        /// Probes for a file by opening it. A 4-byte reply counts as a handle: the handle is closed
        /// at once and true is returned. Any other reply length, or any exception, gives false.
        /// </summary>
        public static bool FileExits(AmsNetId netId, string fileName)
        {
            try
            {
                TcAdsClient tcClient = new TcAdsClient();
                tcClient.Connect(netId, AmsPort.SystemService);
                tcClient.Timeout = Const.AdsTimeOut;
                AdsStream dataStream = new AdsStream(200);
                AdsStream writeStream = new AdsStream(200);
                AdsBinaryWriter writeWriter = new AdsBinaryWriter(writeStream);
                AdsBinaryReader dataWriter = new AdsBinaryReader(dataStream);
                int bytesRead = 0;
                writeWriter.Write(System.Text.Encoding.Default.GetBytes(fileName)); // Filename
                writeWriter.Write((byte)0x00);   // null-terminated string 


                // The write length is the character count of the name plus one for the zero
                // terminator, and the reply buffer is 200 bytes.
                bytesRead = tcClient.ReadWrite(
                SYSTEMSERVICE_FOPEN,
                17 | pathMode,
                dataStream,
                0,
                200,
                writeStream,
                0,
                (int)fileName.Length + 1);

                if (bytesRead == sizeof(uint))
                {
                    // Reads the handle from the start of dataStream, which is where the open reply
                    // was placed.
                    uint rawCommandID = dataWriter.ReadUInt32();
                    tcClient.ReadWrite(SYSTEMSERVICE_FCLOSE, rawCommandID, null, 0, 0, null, 0, 0);
                    tcClient.Dispose();
                    return true;
                }

                tcClient.Dispose();
            }
            catch(Exception e)
            {
            }

            return false;

        }

        /// <summary>
        /// Renames srcFileName to dstFileName in one request whose payload holds both
        /// zero-terminated names back to back. The reply is not inspected, and there is no
        /// try/catch, so connection or request exceptions propagate to the caller.
        /// </summary>
        public static void MoveFile(AmsNetId netId, string srcFileName, string dstFileName)
        {
            TcAdsClient tcClient = new TcAdsClient();

            tcClient.Connect(netId, AmsPort.SystemService);
            tcClient.Timeout = Const.AdsTimeOut;

            AdsStream dataStream = new AdsStream(2000);
            AdsStream writeStream = new AdsStream(2000);
            AdsBinaryReader dataWriter = new AdsBinaryReader(dataStream);
            AdsBinaryWriter writeWriter = new AdsBinaryWriter(writeStream);

            writeWriter.Write(System.Text.Encoding.Default.GetBytes(srcFileName));
            writeWriter.Write((byte)0x00);  
            writeWriter.Write(System.Text.Encoding.Default.GetBytes(dstFileName));
            writeWriter.Write((byte)0x00); 

            // Counts the encoded bytes of both names plus the two terminators. For example,
            // "a.txt" and "b.txt" give 5 + 5 + 2 = 12.
            int writeLength = System.Text.Encoding.Default.GetBytes(srcFileName).Length + System.Text.Encoding.Default.GetBytes(dstFileName).Length + 2;          
            tcClient.ReadWrite(
                    SYSTEMSERVICE_FRENAME,
                    18 | pathMode,
                    dataStream,
                    0,
                    200,
                    writeStream,
                    0,
                    writeLength);

            tcClient.Dispose();
        }

        /// <summary>
        /// Reads a whole remote file into memory. It opens the file, reads chunks of up to 16384
        /// bytes until a read returns zero bytes, closes the handle, and then joins the chunks. It
        /// returns null if the open reply is not 4 bytes long or if any exception occurs.
        /// </summary>
        public static byte[] ReadFileToBuffer(AmsNetId netId, string srcFileName)
        {
            try
            {
                TcAdsClient tcClient = new TcAdsClient();
                tcClient.Connect(netId, AmsPort.SystemService);
                tcClient.Timeout = Const.AdsTimeOut;
                var buffers = new System.Collections.Generic.List<byte[]>();
                AdsStream dataStream = new AdsStream(16384);
                AdsStream writeStream = new AdsStream(200);
                AdsBinaryReader dataWriter = new AdsBinaryReader(dataStream);
                AdsBinaryWriter writeWriter = new AdsBinaryWriter(writeStream);
                int bytesRead = 0;
                int totalBytesRead = 0;

                writeWriter.Write(System.Text.Encoding.Default.GetBytes(srcFileName)); // Filename
                writeWriter.Write((byte)0x00);   // null-terminated string 

                bytesRead = tcClient.ReadWrite(
                              SYSTEMSERVICE_FOPEN,
                              17 | pathMode,
                              dataStream,
                              0,
                              200,
                              writeStream,
                              0,
                              (int)srcFileName.Length + 1);

                if (bytesRead == sizeof(uint))
                {
                    uint rawCommandID = dataWriter.ReadUInt32();

                    do
                    {
                        // Rewinds before every read so that dataWriter takes this chunk from
                        // offset 0, where the reply is placed, rather than continuing past the
                        // previous chunk.
                        dataStream.Position = 0;

                        bytesRead = tcClient.ReadWrite(
                          SYSTEMSERVICE_FREAD,
                          rawCommandID,
                          dataStream,
                          0,
                          16384,
                          writeStream,
                          0,
                          0);
                        // A read of zero bytes ends the loop and is treated as the end of the
                        // file. Each non-empty chunk is copied out immediately because dataStream
                        // is reused on the next pass.
                        if (bytesRead > 0)
                        {
                            totalBytesRead += bytesRead;
                            buffers.Add(dataWriter.ReadBytes(bytesRead));
                        }
                    } while (bytesRead > 0);

                    tcClient.ReadWrite(SYSTEMSERVICE_FCLOSE, rawCommandID, null, 0, 0, null, 0, 0);
                    tcClient.Dispose();
                    // Copies the chunks in order into one array sized by totalBytesRead. For
                    // example, reads of 16384 and 100 bytes produce a 16484-byte result, with the
                    // second chunk starting at offset 16384.
                    var arr = new byte[totalBytesRead];
                    int offsetIdx = 0;
                    foreach (var chunk in buffers)
                    {
                        Array.Copy(chunk, 0, arr, offsetIdx, chunk.Length);
                        offsetIdx += chunk.Length;
                    }
                    return arr;
                }

                tcClient.Dispose();
            }
            catch (Exception)
            { }
            return null;
        }


        /// <summary>
        /// Uploads a local file. It loads the whole file into memory, opens dstFileName on the
        /// target, sends all the content in one write, and then closes the handle. It returns false
        /// if the open reply is not a handle, if any exception occurs, or if the target reports a
        /// byte count other than the file length.
        /// </summary>
        public static bool WriteFile(AmsNetId netId, string srcFileName, string dstFileName)
        {
            try
            {
                TcAdsClient tcClient = new TcAdsClient();

                tcClient.Connect(netId, AmsPort.SystemService);
                tcClient.Timeout = Const.AdsTimeOut;

                FileStream fileStream = File.OpenRead(srcFileName);
                BinaryReader reader = new BinaryReader(fileStream);
                // The whole local file is read at once, and its length is cast to int for the
                // read.
                byte[] fileData = reader.ReadBytes((int)fileStream.Length);

                AdsStream open = new AdsStream(200);
                AdsStream write = new AdsStream(fileData.Length);
                AdsBinaryReader readBinary = new AdsBinaryReader(open);
                AdsBinaryWriter writeBinary = new AdsBinaryWriter(write);

                int bytesDone = 0;

                writeBinary.Write(System.Text.Encoding.Default.GetBytes(dstFileName)); // Filename
                writeBinary.Write((byte)0x00);   // null-terminated string 
                bytesDone = tcClient.ReadWrite(
                  SYSTEMSERVICE_FOPEN,
                  18 | pathMode,  // write file
                  open,
                  0,
                  200,
                  write,
                  0,
                  (int)dstFileName.Length + 1);

                if (bytesDone == sizeof(uint))
                {
                    uint rawCommandID = readBinary.ReadUInt32();
                    // Both streams are rewound so that the file data overwrites the name payload
                    // from offset 0 and the write reply is read from the start of open.
                    write.Position = 0;
                    open.Position = 0;

                    writeBinary.Write(fileData);

                    bytesDone = tcClient.ReadWrite(
                     SYSTEMSERVICE_FWRITE,
                     rawCommandID,
                     open,
                     0,
                     200,
                     write,
                     0,
                     fileData.Length);

                    // If the write reply is not 4 bytes long, the count check is skipped and the
                    // method still closes the handle and returns true.
                    if (bytesDone == sizeof(uint))
                    {
                        uint bytesWritten = readBinary.ReadUInt32();
                        if (bytesWritten != fileData.Length)
                            return false;
                    }

                    tcClient.ReadWrite(SYSTEMSERVICE_FCLOSE, rawCommandID, null, 0, 0, null, 0, 0);
                    tcClient.Dispose();
                    return true;
                }

                tcClient.Dispose();
            }
            catch(Exception e)
            {
                return false;
            }

            // Also reached when the open does not return a handle, so that case reports false.
            return false;
        }

        /// <summary>
        /// Follows the same open, write and close sequence as the path overload, but takes the
        /// content directly from fileData and uses a fixed timeout of 10000 instead of
        /// Const.AdsTimeOut.
        /// </summary>
        public static bool WriteFile(AmsNetId netId, byte[] fileData, string dstFileName)
        {
            try
            {
                TcAdsClient tcClient = new TcAdsClient();

                tcClient.Connect(netId, AmsPort.SystemService);
                tcClient.Timeout = 10000;

                AdsStream open = new AdsStream(200);
                AdsStream write = new AdsStream(fileData.Length);
                AdsBinaryReader readBinary = new AdsBinaryReader(open);
                AdsBinaryWriter writeBinary = new AdsBinaryWriter(write);

                int bytesDone = 0;

                writeBinary.Write(System.Text.Encoding.Default.GetBytes(dstFileName)); // Filename
                writeBinary.Write((byte)0x00);   // null-terminated string 
                bytesDone = tcClient.ReadWrite(
                  SYSTEMSERVICE_FOPEN,
                  18 | pathMode,  // write file
                  open,
                  0,
                  200,
                  write,
                  0,
                  (int)dstFileName.Length + 1);

                if (bytesDone == sizeof(uint))
                {
                    uint rawCommandID = readBinary.ReadUInt32();
                    write.Position = 0;
                    open.Position = 0;

                    writeBinary.Write(fileData);

                    bytesDone = tcClient.ReadWrite(
                     SYSTEMSERVICE_FWRITE,
                     rawCommandID,
                     open,
                     0,
                     200,
                     write,
                     0,
                     fileData.Length);

                    // Only a 4-byte reply is compared with fileData.Length. For a 1000-byte
                    // buffer, a reported count of 1000 continues to the close, while 800 returns
                    // false.
                    if (bytesDone == sizeof(uint))
                    {
                        uint bytesWritten = readBinary.ReadUInt32();
                        if (bytesWritten != fileData.Length)
                            return false;
                    }

                    tcClient.ReadWrite(SYSTEMSERVICE_FCLOSE, rawCommandID, null, 0, 0, null, 0, 0);
                    tcClient.Dispose();
                    return true;
                }

                tcClient.Dispose();
            }
            catch (Exception e)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Deletes a file with one request carrying the zero-terminated name. The reply is never
        /// read, so true means only that no exception was raised. This client's timeout is left at
        /// its default.
        /// </summary>
        public static bool DeleteFile(AmsNetId netId, string fileName)
        {
            try
            {
                TcAdsClient tcClient = new TcAdsClient();

                tcClient.Connect(netId, AmsPort.SystemService);

                AdsStream dataStream = new AdsStream(200);
                AdsStream writeStream = new AdsStream(200);
                AdsBinaryWriter writeWriter = new AdsBinaryWriter(writeStream);
                AdsBinaryReader dataWriter = new AdsBinaryReader(dataStream);

                writeWriter.Write(System.Text.Encoding.Default.GetBytes(fileName));
                writeWriter.Write((byte)0x00);

                tcClient.ReadWrite(
                    SYSTEMSERVICE_FDELETE,
                    18 | pathMode,
                    dataStream,
                    0,
                    200,
                    writeStream,
                    0,
                    (int)fileName.Length + 1);


                tcClient.Dispose();
                return true;
            }
            catch(Exception e)
            {
            }

            return false;
        }     
    }
}
