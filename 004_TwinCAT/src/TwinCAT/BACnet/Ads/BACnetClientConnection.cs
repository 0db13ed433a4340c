/*
 * Drives a BACnet client device over ADS: it restarts the device, switches its communication on or
 * off, reads diagnostics and communication parameters, moves file data in chunks, starts
 * asynchronous file and backup/restore operations, and copies device capabilities into a
 * configuration tree item. Every request goes through the inherited m_adsClient, and each kind of
 * operation has its own index group constant; per-file requests use the file object's objId as the
 * index offset. Control requests serialize a request structure to bytes and write exactly those
 * bytes. Diagnostic reads fill a buffer of up to MaxReadLength bytes and deserialize only the
 * bytes actually returned.
 */
#region Using Directives
using System;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

#endregion

namespace TwinCAT.BACnet.Ads
{
    public class BacnetClientConnection : BACnetConnectionBase
    {
        /// <summary>
        /// ADS index groups, one per operation below; the index offset then picks a sub-item, such
        /// as 0 or 1 for diagnostics or the object id for file access.
        /// </summary>
        private const uint ReinitializeDeviceGrp = 0x81800000;
        private const uint DeviceCommunicationControlGrp = 0x81400000;
        private const uint DiagParaGrp = 0x84400000;
        private const uint ComParaGrp = 0x84000000;
        private const uint FileReadGrp = 0x82000000;
        private const uint FileWriteGrp = 0x81C00000;
        /// <summary>
        /// Capacity of the receive buffer for diagnosis, client statistics and communication
        /// parameters, so a response longer than this does not fit.
        /// </summary>
        private const int MaxReadLength = 200000;

        #region Constructors

        /// <summary>
        /// The constructors only forward to the base class, which provides m_adsClient, m_bacnetId
        /// and ReadProperty used below.
        /// </summary>
        public BacnetClientConnection(TCatSysManagerLib.ITcSmTreeItem ipItem, TCatSysManagerLib.ITcSysManager2 ipSysMan)
            : base(ipItem, ipSysMan)
        {
        }

        public BacnetClientConnection(AmsNetId deviceNetId, int adsPort)
            : base(deviceNetId, adsPort)
        {
        }

        public BacnetClientConnection(AmsNetId deviceNetId, int adsPort, UInt32 deviceId)
            : base(deviceNetId, adsPort, deviceId)
        {
        }

        public BacnetClientConnection(TcAdsClient adsClient)
            : base(adsClient)
        {
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Returns a writer over a new 200-byte stream; the caller owns both the writer and the
        /// stream.
        /// </summary>
        private AdsBinaryWriter GetBinaryWriter()
        {
            AdsStream adsStream = new AdsStream(200);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            return adsBinaryWriter;
        }

        #endregion

        #region Control Functionalities

        /// <summary>
        /// Serializes the password and target state with GetStreamData and writes exactly that many
        /// bytes to ReinitializeDeviceGrp at offset 0; the stream is sized to the payload, so
        /// nothing extra is sent.
        /// </summary>
        public void ReinitializeControl(BACnetCharacterString password, BACnetReinitializedStateOfDevice state)
        {
            ReinitializeDev rdev = new ReinitializeDev();
            rdev.password = password;
            rdev.reinitializeState = state;

            byte[] rawData = rdev.GetStreamData();
            AdsStream adsStream = new AdsStream(rawData.Length);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            adsBinaryWriter.Write(rawData, 0, rawData.Length);
            m_adsClient.Write(ReinitializeDeviceGrp, 0, adsStream, 0, rawData.Length);
        }

        /// <summary>
        /// Shortcut for a warm restart; ColdStart below differs only in the state passed.
        /// </summary>
        public void WarmStart(BACnetCharacterString password)
        {
            ReinitializeControl(password, BACnetReinitializedStateOfDevice.warmstart);
        }

        public void ColdStart(BACnetCharacterString password)
        {
            ReinitializeControl(password, BACnetReinitializedStateOfDevice.coldstart);
        }

        #endregion

        #region Device Communication COntrol

        /// <summary>
        /// Follows the same pattern as ReinitializeControl: the password, command and duration are
        /// serialized together and written to DeviceCommunicationControlGrp at offset 0.
        /// </summary>
        public void DeviceCommunicationControl(BACnetCharacterString password, ComControlChoice cmd,
                                               UInt32 timeDuration)
        {
            ComControl ctrl = new ComControl();
            ctrl.password = password;
            ctrl.comControl = cmd;
            ctrl.timeDuration = timeDuration;
            byte[] rawData = ctrl.GetStreamData();
            AdsStream adsStream = new AdsStream(rawData.Length);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            adsBinaryWriter.Write(rawData, 0, rawData.Length);
            m_adsClient.Write(DeviceCommunicationControlGrp, 0, adsStream, 0, rawData.Length);
        }

        public void EnableCommuniation(BACnetCharacterString password)
        {
            // Enabling carries no duration, so 0 is passed.
            DeviceCommunicationControl(password, ComControlChoice.ComEnable, (UInt32) 0);
        }

        public void DisableCommunication(BACnetCharacterString password, UInt32 timeDuration)
        {
            DeviceCommunicationControl(password, ComControlChoice.ComDisable, timeDuration);
        }

        public void DisableInitiation(BACnetCharacterString password, UInt32 timeDuration)
        {
            DeviceCommunicationControl(password, ComControlChoice.ComDisableInitiation, timeDuration);
        }

        /// <summary>
        /// This overload has no duration parameter and sends 0, as does the matching
        /// DisableInitiation overload below.
        /// </summary>
        public void DisableCommunication(BACnetCharacterString password)
        {
            DeviceCommunicationControl(password, ComControlChoice.ComDisable, (UInt32) 0);
        }

        public void DisableInitiation(BACnetCharacterString password)
        {
            DeviceCommunicationControl(password, ComControlChoice.ComDisableInitiation, (UInt32) 0);
        }

        #endregion

        #region Read Adjustment a bServer Parameter

        /// <summary>
        /// Reads MaxApduLengthAccepted as a UInt32 from the Device object whose instance number is
        /// m_bacnetId, through the inherited ReadProperty.
        /// </summary>
        public uint GetApuSize()
        {
            BACnetObjectIdentifier devObjId = new BACnetObjectIdentifier(BACnetObjectType.Device, (uint) m_bacnetId);
            return this.ReadProperty<UInt32>(devObjId, BACnetPropertyIdentifier.MaxApduLengthAccepted);
        }

        /// <summary>
        /// Builds a new identifier on each call; ReadAndStoreClientInfos calls this once for each
        /// property it reads.
        /// </summary>
        public BACnetObjectIdentifier GetDeviceObjId()
        {
            return new BACnetObjectIdentifier(BACnetObjectType.Device, (uint) m_bacnetId);
        }

        #endregion

        #region diagnosis

        /// <summary>
        /// diagnose
        /// </summary>
        public BACnetDiagnosis ReadDiagnosis()
        {
            AdsStream adsStream = new AdsStream(MaxReadLength);
            AdsBinaryReader adsBinaryReader = new AdsBinaryReader(adsStream);
            adsStream.Position = 0;
            // Read returns the number of bytes the device delivered, and only that many are handed
            // to the deserializer, so the unused part of the buffer is ignored.
            Int32 readLength = m_adsClient.Read(DiagParaGrp, 0, adsStream);
            BACnetDiagnosis diag = Deserializer<BACnetDiagnosis>.RawDeserialize(adsBinaryReader.ReadBytes(readLength));
            return diag;
        }

        public ClientStatistics[] ReadClientStatistics()
        {
            AdsStream adsStream = new AdsStream(MaxReadLength);
            AdsBinaryReader adsBinaryReader = new AdsBinaryReader(adsStream);
            // Offset 1 of the diagnosis group selects client statistics, which are deserialized as
            // an array of records instead of the single structure used in ReadDiagnosis.
            Int32 readLength = m_adsClient.Read(DiagParaGrp, 1, adsStream);
            ClientStatistics[] diag =
                Deserializer<ClientStatistics>.RawDeserializeArray(adsBinaryReader.ReadBytes(readLength));
            return diag;
        }

        #endregion

        #region Communication Parameters

        public BACnetDevComData GetComParameter()
        {
            AdsStream adsStream = new AdsStream(MaxReadLength);
            AdsBinaryReader adsBinaryReader = new AdsBinaryReader(adsStream);
            adsStream.Position = 0;
            int readLength = 0;
            // Offset 0 of ComParaGrp; the result is deserialized from exactly readLength bytes.
            readLength = m_adsClient.Read(ComParaGrp, 0, adsStream);
            BACnetDevComData data =
                Deserializer<BACnetDevComData>.RawDeserialize(adsBinaryReader.ReadBytes(readLength));
            return data;
        }

        #endregion

        #region File Access

        /// <summary>
        /// Requests nLength bytes starting at offset. The 8-byte request holds offset and then
        /// nLength, the index offset is the file object's objId, and the response buffer allows
        /// nLength+10 bytes. The first 4 response bytes are read as a UInt32 end-of-file flag, and
        /// any nonzero value sets bEof. bEof is only ever set to true here and is never reset, so
        /// the caller must start it as false. For example, offset 0 with nLength 512 sends 8 bytes
        /// and accepts up to 522 bytes back.
        /// </summary>
        public Byte[] ReadFileChunk(BACnetObjectIdentifier fileObjId, UInt32 offset, UInt32 nLength, ref bool bEof)
        {
            AdsStream adsStreamRead = new AdsStream((int) nLength + 10);
            AdsStream adsStream = new AdsStream(8);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            AdsBinaryReader adsBinaryReader = new AdsBinaryReader(adsStreamRead);
            adsStreamRead.Position = 0;

            adsStream.Position = 0;
            adsBinaryWriter.Write(offset);
            adsBinaryWriter.Write(nLength);
            int nRead = m_adsClient.ReadWrite(FileReadGrp, fileObjId.objId, adsStreamRead, 0,
                                              (int) nLength + 10, adsStream, 0, 8);
            Byte[] fileData = adsBinaryReader.ReadBytes(nRead);
            byte[] eofData = ArrayHelper.GetArrayHead(fileData, 4);

            if (BitConverter.ToUInt32(eofData, 0) > 0)
            {
                bEof = true;
            }

            return ArrayHelper.CropArray(fileData, 8);
        }

        /// <summary>
        /// Sends offset followed by the raw chunk to FileWriteGrp, with the file object's objId as
        /// the index offset. The request is fileData.Length+4 bytes long, so 100 data bytes give
        /// 104. Up to 4 response bytes are read into adsStreamRead, and their count is kept in
        /// nWrite.
        /// </summary>
        public void WriteFileChunk(BACnetObjectIdentifier fileObjId, UInt32 offset, byte[] fileData)
        {
            AdsStream adsStreamRead = new AdsStream(4);
            AdsStream adsStream = new AdsStream(fileData.Length + 4);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            AdsBinaryReader adsBinaryReader = new AdsBinaryReader(adsStreamRead);
            adsStreamRead.Position = 0;

            adsStream.Position = 0;
            adsBinaryWriter.Write(offset);
            adsBinaryWriter.Write(fileData);

            int nWrite = m_adsClient.ReadWrite(FileWriteGrp, fileObjId.objId, adsStreamRead, 0, 4,
                                               adsStream, 0, fileData.Length + 4);
        }

        ~BacnetClientConnection()
        {
        }

        /// <summary>
        /// Creates the operation on the shared m_adsClient, starts it at once and returns it so the
        /// caller can follow its progress; StartFileWrite does the same for writing.
        /// </summary>
        public AsyncFileOperation StartFileRead(BACnetObjectIdentifier objId, string fileName)
        {
            AsyncFileOperation asyncFileOperation = new AsyncFileOperation(m_adsClient, objId, fileName);
            asyncFileOperation.StartReadFile();
            return asyncFileOperation;
        }

        public AsyncFileOperation StartFileWrite(BACnetObjectIdentifier objId, string fileName)
        {
            AsyncFileOperation asyncFileOperation = new AsyncFileOperation(m_adsClient, objId, fileName);
            asyncFileOperation.StartWriteFile();
            return asyncFileOperation;
        }

        /// <summary>
        /// Backup and restore take a password and a file path, and the operation returned is
        /// already running.
        /// </summary>
        public AsyncBackupRestoreOperation StartBackup(BACnetCharacterString password, string filePath)
        {
            AsyncBackupRestoreOperation
                asyncBackupRestoreFunc = new AsyncBackupRestoreOperation(m_adsClient, password, filePath);

            asyncBackupRestoreFunc.StartBackup();
            return asyncBackupRestoreFunc;
        }

        public AsyncBackupRestoreOperation StartRestore(BACnetCharacterString password, string filePath)
        {
            AsyncBackupRestoreOperation
                asyncBackupRestoreFunc = new AsyncBackupRestoreOperation(m_adsClient, password, filePath);

            asyncBackupRestoreFunc.StartRestore();
            return asyncBackupRestoreFunc;
        }

        /// <summary>
        /// Parallel file transfer mode is switched on before StartBackup is called, so the
        /// operation begins in that mode; StartRestoreParallel keeps the same order.
        /// </summary>
        public AsyncBackupRestoreOperation StartBackupParallel(BACnetCharacterString password, string filePath)
        {
            AsyncBackupRestoreOperation
                asyncBackupRestoreFunc = new AsyncBackupRestoreOperation(m_adsClient, password, filePath);
            asyncBackupRestoreFunc.ActivateParallelFileTransferMode();
            asyncBackupRestoreFunc.StartBackup();
            return asyncBackupRestoreFunc;
        }

        public AsyncBackupRestoreOperation StartRestoreParallel(BACnetCharacterString password, string filePath)
        {
            AsyncBackupRestoreOperation
                asyncBackupRestoreFunc = new AsyncBackupRestoreOperation(m_adsClient, password, filePath);
            asyncBackupRestoreFunc.ActivateParallelFileTransferMode();
            asyncBackupRestoreFunc.StartRestore();
            return asyncBackupRestoreFunc;
        }

        #endregion

        /// <summary>
        /// Reads the vendor id, protocol revision and the supported object-type and service
        /// bitfields from the device object, using a separate ReadProperty request for each. It
        /// writes them as extension parameters into XML produced from clientItem, then passes the
        /// edited XML back with ConsumeExtensionXml. clientItem is cast to ITcSmExtensionOwner with
        /// as, so an item that is not an owner is passed on as null.
        /// </summary>
        public void ReadAndStoreClientInfos(TCatSysManagerLib.ITcSmTreeItem clientItem)
        {
            UInt32 vendorId = this.ReadProperty<UInt32>(GetDeviceObjId(), BACnetPropertyIdentifier.VendorIdentifier);
            UInt32 revId = this.ReadProperty<UInt32>(GetDeviceObjId(), BACnetPropertyIdentifier.ProtocolRevision);
            System.Xml.XmlDocument xmlDoc =
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.ProduceExtensionXml(null,
                                                                             clientItem as TCatSysManagerLib.ITcSmExtensionOwner);
            TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "VENDORID",
                                                                        vendorId);
            TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "REVISION",
                                                                        revId);

            byte[] GenericObjTypes =
                this.ReadProperty<byte[]>(GetDeviceObjId(),
                                          BACnetPropertyIdentifier.ProtocolObjectTypesSupported);
            TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPOBJS", GenericObjTypes);

            byte[] GenericSvcs =
                this.ReadProperty<byte[]>(GetDeviceObjId(), BACnetPropertyIdentifier.ProtocolServicesSupported);
            TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPSVRS", GenericSvcs);

            // ReadProperty support is set to true unconditionally, unlike the three flags below,
            // which come from bits of GenericSvcs.
            TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPRP", true);

            // Each flag is true only when IsBitFieldBitSet reports the service's bit set in the
            // services-supported bitfield, with the enum value passed as a byte to select the bit.
            if (BitFieldHelper.IsBitFieldBitSet(GenericSvcs, (byte) BACnetServicesSupported.SuppReadPropertyMultiple))
            {
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPRPM", true);
            }
            else
            {
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPRPM", false);
            }

            if (BitFieldHelper.IsBitFieldBitSet(GenericSvcs,
                                                (byte) BACnetServicesSupported.SuppSubscribeCOV))
            {
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPCOV", true);
            }
            else
            {
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPCOV", false);
            }

            if (BitFieldHelper.IsBitFieldBitSet(GenericSvcs,
                    (byte)BACnetServicesSupported.SuppSubscribeCOVProperty))
            {
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPCOVP", true);
            }
            else
            {
                TwinCAT.BACnet.ExtensionHelper.XmlHelper.WriteExtensionPara(xmlDoc, "SUPPCOVP", false);
            }

            // The parameters written above are applied to clientItem by passing the edited
            // document back.
            TwinCAT.BACnet.ExtensionHelper.XmlHelper.ConsumeExtensionXml(null,
                                                                         clientItem as
                                                                         TCatSysManagerLib.ITcSmExtensionOwner,
                                                                         xmlDoc);
        }
    }
}
