using System;
using System.IO;
using System.Threading;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Ads
{
    /// <summary>
    /// Moves a single BACnet file object to or from a local file in chunks, on its own thread and
    /// over its own connection.
    /// </summary>
    public class AsyncFileOperation : AsynchronousOperation
    {
        public UInt32 nBytesToTransfer;
        public UInt32 nBytesTransferred;

        private AmsNetId m_deviceNetId;
        private int m_AdsPort;
        private BACnetObjectIdentifier m_fileObjId;
        private BacnetClientConnection m_connection;
        private string m_fileName;

        /// <summary>
        /// Get the associated filename.
        /// </summary>
        /// <returns>File or file path.</returns>
        public string GetFileName()
        {
            return m_fileName;
        }

        /// <summary>
        /// Get the percentage complete for the file upload/download
        /// </summary>
        /// <returns>Progress from 0 - 100%</returns>
        public override byte GetProgress()
        {
            if (m_status == AsynchronousOperation.AsyncStatus.Idle)
            {
                return 0;
            }

            if (IsDone() == true)
            {
               return 100;
            }

            // Also covers an empty file: 0 of 0 bytes returns 100 before the division, so there is
            // no divide by zero.
            if (nBytesTransferred == nBytesToTransfer)
            {
               return 100;
            }

            // The product is a UInt32 and wraps for files above about 42 MB.
            return (byte) ((byte)((nBytesTransferred * 100) / nBytesToTransfer));
        }

        /// <summary>
        /// Create an async processor for a device file transfer.
        /// </summary>
        /// <param name="adsClient">Ads client connection for the BACnet TwinCAT device.</param>
        /// <param name="fileObjId">BACnet object identifier that specifies the file object.</param>
        /// <param name="fileName">File path to read/write to depending on the function called.</param>
        public AsyncFileOperation(TcAdsClient adsClient, BACnetObjectIdentifier fileObjId, string fileName)
        {

            m_deviceNetId = new AmsNetId(adsClient.ServerNetID);
            m_AdsPort = adsClient.ServerPort;
            m_fileName = fileName;
            m_fileObjId = fileObjId;
        }

        /// <summary>
        /// Starts a file read to a new thread.
        /// </summary>
        public void StartReadFile()
        {
            m_thread = new Thread(new ThreadStart(this.ReadFileThread));
            m_thread.Start();
        }

        /// <summary>
        /// Starts a file write to a new thread.
        /// </summary>
        public void StartWriteFile()
        {
            m_thread = new Thread(new ThreadStart(this.WriteFileThread));
            m_thread.Start();
        }

        /// <summary>
        /// Performs the file write.
        /// </summary>
        public void WriteFileThread()
        {
            try
            {
                m_connection = new BacnetClientConnection(m_deviceNetId, m_AdsPort);
            }
            catch (Exception)
            {
                // If the connection fails, the status is set to an error so a caller waiting for
                // IsDone is released.
                UpdateStatus(AsyncStatus.CompleteError);
                return;
            }
            try
            {
                try
                {
                    FileInfo fInfo = new FileInfo(m_fileName);
                    nBytesToTransfer = (uint)fInfo.Length;
                    nBytesTransferred = 0;
                    uint chunkSize = GetOptimalChunkSize();

                    // start at the top of the file
                    m_connection.WriteProperty(m_fileObjId, BACnetPropertyIdentifier.FileSize, (uint)0);

                    // set the status
                    UpdateStatus(AsyncStatus.Processing);

                    // Read file in chunk sizes and write.
                    BinaryReader rdr = new BinaryReader(File.Open(m_fileName, FileMode.Open));
                    // A chunk error sets CompleteError, and that ends this loop on its next check.
                    while (m_status == AsyncStatus.Processing && nBytesTransferred < nBytesToTransfer)
                    {
                        int bytesToWrite = (int)chunkSize;

                        //only retrieve what needs to be read at the end of the file.
                        if (nBytesToTransfer - nBytesTransferred < chunkSize)
                        {
                            bytesToWrite = (int)(nBytesToTransfer - nBytesTransferred);
                        }
                        try
                        {
                            byte[] readByteBuffer = rdr.ReadBytes(bytesToWrite);
                            m_connection.WriteFileChunk(m_fileObjId, nBytesTransferred, readByteBuffer);
                            // Moves forward by the bytes actually read, which keeps the next
                            // offset right if the reader returns fewer bytes.
                            nBytesTransferred += (uint)readByteBuffer.Length;
                            UpdateStatus(AsyncStatus.Processing);
                        }
                        catch (Exception)
                        {
                            UpdateStatus(AsyncStatus.CompleteError);
                        }
                    }
                    rdr.Close();

                    // if we didn't read the whole file
                    if (nBytesTransferred < nBytesToTransfer)
                    {
                        // set the file size back to 0 to cancel the write in progress.
                        m_connection.WriteProperty(m_fileObjId, BACnetPropertyIdentifier.FileSize, (uint)0);
                    }
                    else
                    {
                        if (m_status == AsyncStatus.Processing)
                        {
                            UpdateStatus(AsyncStatus.Complete);
                        }
                    }

                }
                catch (Exception)
                {
                    if (m_status == AsyncStatus.Processing)
                    {
                        UpdateStatus(AsyncStatus.CompleteError);
                    }
                }
            }
            finally
            {
                if (m_status == AsyncStatus.Cancel)
                {
                    UpdateStatus(AsyncStatus.CompleteCancel);
                }
                m_connection.Dispose();
            }
        }

        /// <summary>
        /// Perform the actual file read.
        /// </summary>
        public void ReadFileThread()
        {
            try
            {
                m_connection = new BacnetClientConnection(m_deviceNetId, m_AdsPort);
            }
            catch (Exception)
            {
                UpdateStatus(AsyncStatus.CompleteError);
                return;
            }
            try
            {
                try
                {
                    uint chunkSize = GetOptimalChunkSize();
                    // The size is read once at the start; the loop below stops there even if the
                    // device file grows.
                    nBytesToTransfer = m_connection.ReadProperty<uint>(m_fileObjId, BACnetPropertyIdentifier.FileSize);
                    nBytesTransferred = 0;
                    UpdateStatus(AsyncStatus.Processing);

                    // Create path for file if it doesn't exist.
                    if (!String.IsNullOrEmpty(Path.GetDirectoryName(m_fileName)) && !Directory.Exists(Path.GetDirectoryName(m_fileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(m_fileName));
                    }

                    // create/open file, delete existing file
                    BinaryWriter wr = new BinaryWriter(File.Open(m_fileName, FileMode.Create));
                    // close file
                    wr.Close();

                    bool endOfFile = false;
                    // download file contents
                    while (m_status == AsyncStatus.Processing && nBytesTransferred < nBytesToTransfer)
                    {
                        try
                        {
                            uint bytesToRead = chunkSize;
                            // only retrieve what needs to be read at the end of the file.
                            if (chunkSize > nBytesToTransfer - nBytesTransferred)
                            {
                                bytesToRead = nBytesToTransfer - nBytesTransferred;
                            }
                            byte[] readByteBuffer = m_connection.ReadFileChunk(m_fileObjId, nBytesTransferred, bytesToRead, ref endOfFile);
                            nBytesTransferred += (uint)readByteBuffer.Length;
                            UpdateStatus(AsyncStatus.Processing);
                            // The device reported end of file early, so the loop is forced to stop
                            // even when fewer bytes than the reported size arrived.
                            if (endOfFile)
                            {
                                nBytesTransferred = nBytesToTransfer;
                            }
                            // open file
                            wr = new BinaryWriter(File.Open(m_fileName, FileMode.Append));
                            wr.Write(readByteBuffer);
                            // close file
                            wr.Close();

                        }
                        catch (Exception)
                        {
                            UpdateStatus(AsyncStatus.CompleteError);
                        }
                    }
                    // if we didn't read the whole file, or it stopped on an error or cancel,
                    if (nBytesTransferred < nBytesToTransfer || m_status != AsyncStatus.Processing)
                    {
                        // delete the partial file.
                        File.Delete(m_fileName);
                    }
                    else
                    {
                        // Reached only on a clean finish, so a chunk error or cancel is never
                        // overwritten with Complete.
                        UpdateStatus(AsyncStatus.Complete);
                    }

                }
                catch (Exception)
                {
                    UpdateStatus(AsyncStatus.CompleteError);
                }
            }
            finally
            {
                if (m_status == AsyncStatus.Cancel)
                {
                    UpdateStatus(AsyncStatus.CompleteCancel);
                }
                m_connection.Dispose();
            }
        }

        /// <summary>
        /// Get the optimal chunk size based upon the BACnet device's networking properties.
        /// </summary>
        /// <returns>Chunk size in bytes.</returns>
        private uint GetOptimalChunkSize()
        {
            // Read Remote Network Parameters.
            BACnetDevComData remoteDeviceAddress = m_connection.GetComParameter();

            // Calculate Max Segments
            uint apduHeaderSize = 16;
            // A non-zero network number means the device is reached through a router, so 30 bytes
            // are added for the network layer header.
            if (remoteDeviceAddress.netAddress.network_number > 0)
            {
                apduHeaderSize += 30;
                // local network packet routed through the Net Layer.
            }
            uint maxSegments = 1;
            if ((BACnetSegmentation)remoteDeviceAddress.segmentsSupported == BACnetSegmentation.segmented_both ||
                (BACnetSegmentation)remoteDeviceAddress.segmentsSupported == BACnetSegmentation.segmented_transmit)
            {
                maxSegments = remoteDeviceAddress.maxSegments;
                // reasonable max segments limit
                if (maxSegments > 32)
                {
                    maxSegments = 32;
                }
                else if (maxSegments == 0)
                {
                    maxSegments = 1;
                }
            }
            // Calculate Max APDU size
            uint maxApduSize = remoteDeviceAddress.maxApdu;
            if (maxApduSize == 0)
            {
                // 480 is used when the device reports no maximum.
                maxApduSize = 480;
                //default
            }
            else if (maxApduSize > 1436)
            {
                // Capped at 1436 to stay within a single UDP transaction.
                maxApduSize = 1436;
                // maximum UDP transaction limit
            }

            // Calculate file chunk size.
            uint fileChunkSize = (uint)(maxApduSize - apduHeaderSize) * maxSegments;

            return fileChunkSize;
        }
    }
}
