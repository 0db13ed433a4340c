using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using TwinCAT.Ads;
using TwinCAT.BACnet;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Ads
{
    /// <summary>
    /// Runs a whole device backup or restore on its own thread: puts the device into backup or
    /// restore mode with the password, moves every configuration file, then ends or aborts the
    /// mode. In parallel mode all file transfers start at once; otherwise they run one after
    /// another.
    /// </summary>
    public class AsyncBackupRestoreOperation : AsynchronousOperation
    {
        /// <summary>
        /// Holds every file operation started by the current run. It is recreated at the start of
        /// each backup or restore thread, so it is null until one of them has run.
        /// </summary>
        private List<AsyncFileOperation> m_fileStatus;
        private BACnetCharacterString m_password;
        private AmsNetId m_deviceNetId;
        private int m_AdsPort;
        private BacnetClientConnection m_connection;
        private string m_filePath;
        private bool bBackupModeOpen = false;

        private bool m_bUseParallelFileTransfer = false;

        private int curFile;
        private int cfgFileCnt;
        /// <summary>
        /// Byte total for sequential mode, worked out before any file starts so progress stays
        /// steady as files finish. Parallel mode adds up the per-file totals instead.
        /// </summary>
        private UInt32 m_nTotalBytesToTransfer;

        /// <summary>
        /// Only the file being transferred in sequential mode. In parallel mode this field is never
        /// set.
        /// </summary>
        private AsyncFileOperation fileOp;

        private bool bRestoreModeOpen = false;

        /// <summary>
        /// Get the password used for this operation
        /// </summary>
        /// <returns></returns>
        public BACnetCharacterString GetPassword()
        {
            return m_password;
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

            if (IsDone())
            {
                return 100;
            }

            // UInt32 sums wrap around once the combined files pass 4 GiB.
            UInt32 nTotalBytesToTransfer = 0;
            UInt32 nTotalBytesTransferred = 0;

            // calculate number of bytes to be transferred
            lock (m_fileStatus)
            {
               foreach (AsyncFileOperation file in m_fileStatus)
               {
                  nTotalBytesToTransfer += file.nBytesToTransfer;
                  nTotalBytesTransferred += file.nBytesTransferred;
               }
            }

            if (m_bUseParallelFileTransfer == true)
            {
               if (nTotalBytesToTransfer == 0)
               {
                  return 0;
               }
               // Byte counts are multiplied by 100 before dividing to keep integer precision.
               // Example: 300 of 1200 bytes gives 30000 / 1200 = 25.
               return (byte)((nTotalBytesTransferred * 100) / nTotalBytesToTransfer);
            }
            else
            {
               if (m_nTotalBytesToTransfer == 0)
               {
                  return 0;
               }
               // Uses the fixed total from the start, so files not yet begun still count. Example:
               // file 1 done at 500 bytes out of 2000 in total gives 25, not 100.
               return (byte)((nTotalBytesTransferred * 100) / m_nTotalBytesToTransfer);
            }
        }

        /// <summary>
        /// Get the status of each device config file during the backup
        /// </summary>
        /// <returns>List of AsyncFileOperations</returns>
        public List<AsyncFileOperation> GetBackupFileStatus()
        {
            return m_fileStatus;
        }

        /// <summary>
        /// Returns the current sequential file operation, whatever the method name suggests; it is
        /// null in parallel mode.
        /// </summary>
        public AsyncFileOperation GetBackupFileStatusParallelMode()
        {
            return fileOp;
        }

        /// <summary>
        /// Create an asynchronous event that calls top level backup/restore methods.
        /// </summary>
        /// <param name="adsClient">TwinCat ADS Client</param>
        /// <param name="password">Backup password used to start/end the operation.</param>
        ///<param name="filePath">Path where the backup files will be stored/read from.</param>
        public AsyncBackupRestoreOperation(TcAdsClient adsClient, BACnetCharacterString password, string filePath)
        {
            m_deviceNetId = new AmsNetId(adsClient.ServerNetID);
            m_AdsPort = adsClient.ServerPort;
            m_password = password;
            m_filePath = filePath;

        }

        /// <summary>
        /// Must be called before StartBackup or StartRestore, because each thread reads the flag
        /// only once when it picks its branch.
        /// </summary>
        public void ActivateParallelFileTransferMode()
        {
           m_bUseParallelFileTransfer = true;
        }

        public bool IsParallelFileTransferActive()
        {
           return m_bUseParallelFileTransfer;
        }

        /// <summary>
        /// Create a thread to start the backup.
        /// </summary>
        public void StartBackup()
        {
            // Each call overwrites m_thread, so only one run should be active per instance.
            m_thread = new Thread(new ThreadStart(this.BackupThread));
            m_thread.Start();
        }

        /// <summary>
        /// Create a thread to start the restore.
        /// </summary>
        public void StartRestore()
        {
            m_thread = new Thread(new ThreadStart(this.RestoreThread));
            m_thread.Start();
        }

        /// <summary>
        /// Start, manage, and end the backup of the device configuration files.
        /// </summary>
        public void BackupThread()
        {
            // If the connection cannot be made, the thread ends with CompleteError and never
            // touches the device.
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
                    m_fileStatus = new List<AsyncFileOperation>();
                    // start secure backup
                    try
                    {
                        // bBackupModeOpen is set only when this call succeeds, so cleanup never
                        // ends a backup mode that this run did not open.
                        m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.startbackup);
                        bBackupModeOpen = true;
                    }
                    catch (Exception)
                    {
                        // if device is already in backup mode, skip reinitialize control call
                        BACnetDeviceStatus systemStatus = m_connection.ReadProperty<BACnetDeviceStatus>(m_connection.GetDeviceObjId(), BACnetPropertyIdentifier.SystemStatus);
                        // The device refusing the start is tolerated only when it already reports
                        // BackupInProgress; the run then continues without owning the mode.
                        if(systemStatus != BACnetDeviceStatus.BackupInProgress)
                        {
                            UpdateStatus(AsyncStatus.CompleteError);
                            m_connection.Dispose();
                            return;   
                        }
                    }

                    // wait for preparation time
                    uint backupPreparationTime = 0;
                    try
                    {
                        backupPreparationTime = m_connection.ReadProperty<uint>(m_connection.GetDeviceObjId(), BACnetPropertyIdentifier.BackupPreparationTime);
                    }
                    catch (Exception)
                    {
                        // some devices don't support the backup preparation time property
                    }
                    // Waits the number of seconds the device reports; zero means no wait, as when
                    // the property cannot be read.
                    Thread.Sleep(new System.TimeSpan(0, 0, (int)backupPreparationTime));

                    // read the configuration file object ids.
                    BACnetObjectIdentifier[] fileObjIds = m_connection.ReadProperty<BACnetObjectIdentifier[]>(m_connection.GetDeviceObjId(), BACnetPropertyIdentifier.ConfigurationFiles);
                    string fileName;
                    AsyncFileOperation parallelFileOp;
                    // Parallel mode starts one read per file straight away and then polls them all
                    // until every one is done or one of them fails.
                    if (m_bUseParallelFileTransfer == true)
                    {
                       // start a read for each file 
                       foreach (BACnetObjectIdentifier fileObjId in fileObjIds)
                       {
                          // read file name from object name
                          fileName = m_connection.ReadProperty<string>(fileObjId, BACnetPropertyIdentifier.ObjectName);
                          // start asynchronous file read to file specified
                          parallelFileOp = m_connection.StartFileRead(fileObjId, Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName));
                          parallelFileOp.StatusChanged += new StatusUpdate(fileOp_StatusChanged);
                          m_fileStatus.Add(parallelFileOp);
                       }

                       // set status to processing to start updates.
                       UpdateStatus(AsyncStatus.Processing);

                       // while we are transferring wait for completion of each file.
                       while (m_status == AsyncStatus.Processing)
                       {
                           bool backupDone = true;
                           bool backupError = false;

                           foreach (AsyncFileOperation fileStatus in m_fileStatus)
                           {
                               if (!fileStatus.IsDone())
                               {
                                   backupDone = false;
                               }
                               if (fileStatus.IsError())
                               {
                                   backupError = true;
                               }
                           }
                           // One failed file marks the whole backup as failed, even while the
                           // other files are still running.
                           if (backupError == true)
                           {
                              UpdateStatus(AsyncStatus.CompleteError);
                           }
                           else if (backupDone == true)
                           {
                              UpdateStatus(AsyncStatus.Complete);
                           }
                       }
                    }
                    else // start uploading files in sequential order (just get back to a behavior similar to ADS)
                    {
                       // curFile counts from 1 and cfgFileCnt holds the file count; both describe
                       // sequential progress.
                       curFile = 1;
                       cfgFileCnt = fileObjIds.Length;

                       // determine total number of bytes to be transferred
                       m_nTotalBytesToTransfer = 0;
                       foreach (BACnetObjectIdentifier fileObjId in fileObjIds)
                       {
                          m_nTotalBytesToTransfer += (UInt32)m_connection.ReadProperty<uint>(fileObjId, BACnetPropertyIdentifier.FileSize);
                       }

                       // set status to processing to start updates.
                       UpdateStatus(AsyncStatus.Processing);

                       // loop through each config file and upload it.
                       foreach (BACnetObjectIdentifier fileObjId in fileObjIds)
                       {
                          // read file name from object name
                          fileName = m_connection.ReadProperty<string>(fileObjId, BACnetPropertyIdentifier.ObjectName);
                          // start asynchronous file read to file specified
                          fileOp = m_connection.StartFileRead(fileObjId, Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName));
                          fileOp.StatusChanged += new StatusUpdate(fileOp_StatusChanged);
                          lock (m_fileStatus) { m_fileStatus.Add(fileOp); }
                          // loop while the current operation is not done and we are
                          // still processing.
                          while (!fileOp.IsDone() && m_status == AsyncStatus.Processing)
                          {
                             Thread.Sleep(10);
                          }

                          // if we are still waiting due to a cancel 
                          if (m_status != AsyncStatus.Processing)
                          {
                             // Stops the current file so its thread stops writing after a cancel
                             // or error.
                             fileOp.Stop();
                          }

                          // if this file hit an error then flag this as an error.
                          if (fileOp.IsError())
                          {
                             UpdateStatus(AsyncStatus.CompleteError);
                          }

                          // Later files still start after an error, but their wait loop exits at
                          // once because the status is no longer Processing.
                          ++curFile;
                       }

                       // finish backup procedure
                       if (m_status == AsyncStatus.Processing)
                       {
                          UpdateStatus(AsyncStatus.Complete);
                       }
                    }

                    // Backup mode is ended even after a file error, so the device does not stay in
                    // backup mode.
                    m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.endbackup);
                    bBackupModeOpen = false;

                }
                catch (Exception)
                {
                    UpdateStatus(AsyncStatus.CompleteError);
                    if (bBackupModeOpen == true)
                    {
                        try
                        {
                            // end backup mode since the backup failed.
                            m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.endbackup);
                            bBackupModeOpen = false;
                        }
                        catch (Exception) { } // swallow cleanup errors
                    }
                }
            }
            finally
            {
                // Only a cancel gets special cleanup here: all file operations are stopped and
                // backup mode is ended if this run opened it. Cleanup failures are ignored so that
                // CompleteCancel is always reported.
                if (m_status == AsyncStatus.Cancel)
                {
                    try
                    {
                        foreach (AsyncFileOperation fileOp in m_fileStatus)
                        {
                            fileOp.Stop();
                        }
                        if (bBackupModeOpen == true)
                        {
                            // end backup mode since we canceled.
                            m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.endbackup);
                        }
                    }
                    catch (Exception) { } // swallow cleanup errors
                    UpdateStatus(AsyncStatus.CompleteCancel);
                }
                // Runs on every path after the connection is made, including the early return from
                // a refused start.
                m_connection.Dispose();
            }
        }

        /// <summary>
        /// Start, manage, and end the restore of the device configuration files.
        /// </summary>
        public void RestoreThread()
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
                    m_fileStatus = new List<AsyncFileOperation>();
                    // start secure restore
                    m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.startrestore);
                    // From here on, any end other than Complete aborts restore mode in the finally
                    // block.
                    bRestoreModeOpen = true;
                    string fileName;
                    AsyncFileOperation parallelFileOp;
                    if (m_bUseParallelFileTransfer == true)
                    {
                       // read the file object ids
                       BACnetObjectIdentifier[] fileObjIds = m_connection.ReadProperty<BACnetObjectIdentifier[]>(m_connection.GetDeviceObjId(), BACnetPropertyIdentifier.ConfigurationFiles);
                       // start a write for each file in the filesPath.
                       foreach (BACnetObjectIdentifier fileObjId in fileObjIds)
                       {
                          // read file name from object name
                          fileName = m_connection.ReadProperty<string>(fileObjId, BACnetPropertyIdentifier.ObjectName);
                          // Device files with no matching local file are skipped, so a partial
                          // backup folder restores only the files that exist.
                          if (File.Exists(Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName)))
                          {
                             // start asynchronous file write from file specified
                             parallelFileOp = m_connection.StartFileWrite(fileObjId, Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName));
                             parallelFileOp.StatusChanged += new StatusUpdate(fileOp_StatusChanged);
                             m_fileStatus.Add(parallelFileOp);
                          }
                       }

                       // set status to processing to start updates.
                       UpdateStatus(AsyncStatus.Processing);

                       // while we are transferring wait for completion of each file.
                       while (m_status == AsyncStatus.Processing)
                       {
                           bool restoreDone = true;
                           bool restoreError = false;

                           foreach (AsyncFileOperation fileStatus in m_fileStatus)
                           {
                               if (!fileStatus.IsDone())
                               {
                                   restoreDone = false;
                               }
                               if (fileStatus.IsError())
                               {
                                   restoreError = true;
                               }
                           }
                           if (restoreError == true)
                           {
                              UpdateStatus(AsyncStatus.CompleteError);
                           }
                           else if (restoreDone == true)
                           {
                              // Restore mode is ended only after every file has finished without
                              // error.
                              m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.endrestore);
                              bRestoreModeOpen = false;
                              UpdateStatus(AsyncStatus.Complete);
                           }                       
                       }
                    }
                    else // start downloading files in sequential order (just get back to a behavior similar to ADS)
                    {
                       // read the file object ids
                       BACnetObjectIdentifier[] fileObjIds = m_connection.ReadProperty<BACnetObjectIdentifier[]>(m_connection.GetDeviceObjId(), BACnetPropertyIdentifier.ConfigurationFiles);
                       curFile = 1;
                       cfgFileCnt = fileObjIds.Length;

                       // determine total number of bytes to be transferred
                       foreach (BACnetObjectIdentifier fileObjId in fileObjIds)
                       {
                          // read file name from object name
                          fileName = m_connection.ReadProperty<string>(fileObjId, BACnetPropertyIdentifier.ObjectName);
                          if (File.Exists(Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName)))
                          {
                             FileInfo fInfo = new FileInfo(Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName));
                             // Unlike the backup branch, this total is not reset to 0 first, so a
                             // second restore on the same instance adds to the old total.
                             m_nTotalBytesToTransfer += (UInt32)fInfo.Length;
                          }
                       }

                       // set status to processing to start updates.
                       UpdateStatus(AsyncStatus.Processing);

                       // loop through each config file and download it.
                       foreach (BACnetObjectIdentifier fileObjId in fileObjIds)
                       {
                          // read file name from object name
                          fileName = m_connection.ReadProperty<string>(fileObjId, BACnetPropertyIdentifier.ObjectName);
                          if (File.Exists(Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName)))
                          {
                             // start asynchronous file write from file specified
                             fileOp = m_connection.StartFileWrite(fileObjId, Path.GetFullPath(m_filePath) + Path.DirectorySeparatorChar + Path.GetFileName(fileName));
                             fileOp.StatusChanged += new StatusUpdate(fileOp_StatusChanged);
                             lock (m_fileStatus) { m_fileStatus.Add(fileOp); }
                             // loop while the current operation is not done and we are
                             // still processing.
                             while (!fileOp.IsDone() && m_status == AsyncStatus.Processing)
                             {
                                Thread.Sleep(10);
                             }

                             // if we are still waiting due to a cancel 
                             if (m_status != AsyncStatus.Processing)
                             {
                                fileOp.Stop();
                             }

                             // if this file hit an error then flag this as an error.
                             if (fileOp.IsError())
                             {
                                UpdateStatus(AsyncStatus.CompleteError);
                             }
                          }
                          // Counts skipped files too, so curFile follows the device's file list
                          // and not the number of files written.
                          ++curFile;
                       }

                       if (m_status == AsyncStatus.Processing)
                       {
                          m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.endrestore);
                          bRestoreModeOpen = false;
                          UpdateStatus(AsyncStatus.Complete);
                       }
                    }
                }
                catch (Exception)
                {
                    UpdateStatus(AsyncStatus.CompleteError);
                }
            }
            finally
            {
                try
                {
                    if (m_status == AsyncStatus.Cancel)
                    {
                        foreach (AsyncFileOperation fileOp in m_fileStatus)
                        {
                            fileOp.Stop();
                        }
                        UpdateStatus(AsyncStatus.CompleteCancel);
                    }

                    // Any restore that did not reach Complete (error or cancel) aborts restore
                    // mode instead of ending it.
                    if (m_status != AsyncStatus.Complete && bRestoreModeOpen)
                    {
                        // abort restore mode since the restore did not complete.
                        m_connection.ReinitializeControl(m_password, BACnetReinitializedStateOfDevice.abortrestore);
                    }
                }
                catch (Exception) { } // swallow cleanup errors
            }

            // Outside the finally block, so an exception escaping it would skip Dispose.
            m_connection.Dispose();
        }


        /// <summary>
        /// Passes each file's progress events on as a Processing update of the whole operation.
        /// After a final status is set, it stops doing so, so late file events cannot turn a
        /// finished operation back into Processing.
        /// </summary>
        private void fileOp_StatusChanged(AsynchronousOperation asyncOp)
        {
            if (m_status == AsyncStatus.Processing)
            {
                // update percentage complete.
                UpdateStatus(AsyncStatus.Processing);
            }
        }
    }
}
