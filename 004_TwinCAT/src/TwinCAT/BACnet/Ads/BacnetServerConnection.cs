/*
 * Configures a BACnet server device over ADS through the inherited m_adsClient. It sets per-object
 * lists of optional and write-protected properties, switches the persistent data mode, triggers a
 * save and reads the mode back. Each method sends a single ADS request to its own index group, and
 * per-object requests use the object's objId as the index offset.
 */
#region Using Directives
using System.Collections.Generic;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
#endregion

namespace TwinCAT.BACnet.Ads
{
    public class BacnetServerConnection : BACnetConnectionBase
    {
        /// <summary>
        /// SetPersistentDataMode and ReadPeristentDataState share PersistentDataModeGrp, so one
        /// reads back what the other writes.
        /// </summary>
        private const uint SingleDeviceOptionalCfgGrp = 0x83C00000;
        private const uint SingleDevicePropWriteCfgGrp = 0x87C00000;
        private const uint PersistentDataModeGrp = 0x88400000;
        private const uint SavePersistentDataGrp = 0x80C00000;

        public BacnetServerConnection(TCatSysManagerLib.ITcSmTreeItem ipItem, TCatSysManagerLib.ITcSysManager2 ipSysMan)
            : base(ipItem, ipSysMan)
        {
        }

        public BacnetServerConnection(AmsNetId deviceNetId, int adsPort)
            : base(deviceNetId, adsPort)
        {
        }

        public BacnetServerConnection(TcAdsClient adsClient)
            : base(adsClient)
        {
        }

        /// <summary>
        /// Writes the property entries as consecutive 2-byte values, so the request length is
        /// propCfg.Length*2; for example, 3 entries send 6 bytes. An empty array sends a
        /// zero-length write.
        /// </summary>
        public void WriteOptionalPropertyCfg(BACnetObjectIdentifier objId, ushort[] propCfg)
        {
            AdsStream adsStream = new AdsStream(propCfg.Length*2);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            for (int i = 0; i < propCfg.Length; i++)
            {
                adsBinaryWriter.Write(propCfg[i]);
            }

            m_adsClient.Write(SingleDeviceOptionalCfgGrp, objId.objId, adsStream, 0,
                              propCfg.Length*2);
        }

        /// <summary>
        /// Uses the same layout as WriteOptionalPropertyCfg but sends it to the write-protection
        /// group.
        /// </summary>
        public void WritePropertyWriteProtCfg(BACnetObjectIdentifier objId, ushort[] propCfg)
        {
            AdsStream adsStream = new AdsStream(propCfg.Length*2);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            for (int i = 0; i < propCfg.Length; i++)
            {
                adsBinaryWriter.Write(propCfg[i]);
            }

            m_adsClient.Write(SingleDevicePropWriteCfgGrp, objId.objId, adsStream, 0,
                              propCfg.Length*2);
        }

        /// <summary>
        /// The flag is written as a single byte at offset 0.
        /// </summary>
        public void SetPersistentDataMode(bool bEnable)
        {
            AdsStream adsStream = new AdsStream(1);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            adsBinaryWriter.Write(bEnable);
            m_adsClient.Write(PersistentDataModeGrp, 0, adsStream, 0, 1);
        }

        /// <summary>
        /// The value 1 is written as a 4-byte int, but the write length is 1, so only the first
        /// byte of the stream is sent.
        /// </summary>
        public void SavePeristentData()
        {
            AdsStream adsStream = new AdsStream(4);
            AdsBinaryWriter adsBinaryWriter = new AdsBinaryWriter(adsStream);
            adsStream.Position = 0;
            adsBinaryWriter.Write((int) 1);
            m_adsClient.Write(SavePersistentDataGrp, 0, adsStream, 0, 1);
        }

        public bool ReadPeristentDataState()
        {
            AdsStream adsStream = new AdsStream(4);
            AdsBinaryReader adsBinaryReader = new AdsBinaryReader(adsStream);
            adsStream.Position = 0;
            // Up to 4 bytes are read. If none arrive, the mode is reported as off; otherwise the
            // first byte is read as the boolean.
            int rdLength = m_adsClient.Read(PersistentDataModeGrp, 0, adsStream, 0, 4);
            if (rdLength <= 0)
                return false;
            return adsBinaryReader.ReadBoolean();
        }

        /// <summary>
        /// Builds the helper's object list from ipServer first, so that each object listed by the
        /// device can be looked up against a tree item; for each object that has a tree item, its
        /// ObjectName is read from the device.
        /// </summary>
        public void CheckPersistentData(TCatSysManagerLib.ITcSmTreeItem ipServer)
        {
            TreeItemHelper treeItemHelper = new TreeItemHelper();
            treeItemHelper.InitObjList(ipServer);

            #region Basic properties

            this.GetObjectList();
            BACnetObjectIdentifier[] objLis = this.GetObjectList();
            foreach (BACnetObjectIdentifier id in objLis)
            {
                BACnetObjectInfo info = treeItemHelper.GetObjectInfoByObjectId(id);
                if (info.ipItem != null)
                {
                    string name = this.ReadProperty<string>(id, BACnetPropertyIdentifier.ObjectName);
                }
            }

            #endregion
        }
    }
}
