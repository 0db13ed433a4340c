using System;
using TwinCAT.Ads;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// ADS access to the terminal through its EtherCAT master: CoE SDO read and write, the EtherCAT
    /// state of the terminal and writes of the control PDO. m_sSdoAmsNetId is the master's AmsNetId,
    /// m_nSdoAmsPort the terminal's EtherCAT address, which is its ADS port at the master.
    /// </summary>
    public class CTcComCmd
    {
        /// <summary>
        /// EtherCAT states, as the master takes and gives them in the ADS state of the terminal's port.
        /// </summary>
        public enum E_EcSlaveState
        {
            INIT = 1,
            PREOP = 2,
            BOOT = 3,
            SAFEOP = 4,
            OP = 8
        }

        /// <summary>
        /// The control bits of the terminal (0xF200 sub 1..7), in the order of the control PDO's
        /// variables; the same numbers index the page's control array (CTRL_* in ASiDataExchange).
        /// </summary>
        public enum E_AsiCoE_CtrlStatPdoIndex
        {
            EL6002AutoProgControl,
            EL6002OfflineModeControl,
            EL6002DataExchControl,
            EL6002ProtModeControl,
            EL6002ConfigModeControl,
            EL6002Power24Control,
            EL6002M4SupportControl,
            EL6002ControlCount
        }

        /// <summary>
        /// The ADS address of a PDO variable of the terminal, from the variable's AdsInfo. A variable
        /// that is linked (sLinkedWith) belongs to its task and is not written by the page.
        /// </summary>
        public class T_AdsPdoAddress
        {
            public string sLinkedWith = string.Empty;
            public bool Valid;
            public string sNetId;
            public int nPort;
            public long nIndexGroup;
            public long nIndexOffset;
        }

        // CoE SDO access of the EtherCAT master: index group, index and subindex in the offset,
        // complete access flagged in the offset.
        private const int ADSIGRP_CANOPEN_SDO = 0xF302;
        private const int SDO_COMPLETE_ACCESS = 0x100;

        public string m_sSdoAmsNetId;
        public int m_nSdoAmsPort;
        private TcAdsClient m_AdsClient;

        public int ConnectAds()
        {
            try
            {
                if (m_AdsClient == null)
                    m_AdsClient = new TcAdsClient();
                m_AdsClient.Connect(m_sSdoAmsNetId, m_nSdoAmsPort);
                return 0;
            }
            catch (AdsErrorException ex)
            {
                return (int)ex.ErrorCode;
            }
        }

        public void DisconnectAds()
        {
            if (m_AdsClient != null)
                m_AdsClient.Dispose();
            m_AdsClient = null;
        }

        /// <summary>
        /// Reads the object into the stream from its start and leaves the stream at position 0.
        /// Returns 0 or the ADS error.
        /// </summary>
        public int Read_CoE_SDO(int index, int subIndex, bool completeAccess, ref AdsStream stream, out int bytesRead)
        {
            bytesRead = 0;
            try
            {
                if (m_AdsClient == null)
                    ConnectAds();
                stream.Position = 0;
                bytesRead = m_AdsClient.Read(ADSIGRP_CANOPEN_SDO, SdoOffset(index, subIndex, completeAccess), stream);
                return 0;
            }
            catch (AdsErrorException ex)
            {
                return (int)ex.ErrorCode;
            }
        }

        public int Write_CoE_SDO(int index, int subIndex, bool completeAccess, AdsStream stream)
        {
            try
            {
                if (m_AdsClient == null)
                    ConnectAds();
                m_AdsClient.Write(ADSIGRP_CANOPEN_SDO, SdoOffset(index, subIndex, completeAccess), stream);
                return 0;
            }
            catch (AdsErrorException ex)
            {
                return (int)ex.ErrorCode;
            }
        }

        private static long SdoOffset(int index, int subIndex, bool completeAccess)
        {
            return ((uint)index << 16) | (uint)subIndex | (completeAccess ? (uint)SDO_COMPLETE_ACCESS : 0u);
        }

        /// <summary>
        /// Requests the EtherCAT state of the terminal from the master. Returns 0 or the ADS error.
        /// </summary>
        public int SetEcState(E_EcSlaveState state)
        {
            try
            {
                if (m_AdsClient == null)
                    ConnectAds();
                m_AdsClient.WriteControl(new StateInfo((AdsState)state, 0));
                return 0;
            }
            catch (AdsErrorException ex)
            {
                return (int)ex.ErrorCode;
            }
        }

        /// <summary>
        /// Writes a control bit (one byte, 0 or 1) at the variable's ADS address.
        /// </summary>
        public int WriteControlPdo(T_AdsPdoAddress address, bool value)
        {
            try
            {
                using (TcAdsClient client = new TcAdsClient())
                {
                    client.Connect(address.sNetId, address.nPort);
                    client.Write(address.nIndexGroup, address.nIndexOffset, new AdsStream(new byte[] { (byte)(value ? 1 : 0) }));
                }
                return 0;
            }
            catch (AdsErrorException ex)
            {
                return (int)ex.ErrorCode;
            }
        }

        /// <summary>
        /// The control bit at the variable's ADS address; false when it can't be read.
        /// </summary>
        public bool ReadControlPdo(T_AdsPdoAddress address)
        {
            try
            {
                using (TcAdsClient client = new TcAdsClient())
                {
                    client.Connect(address.sNetId, address.nPort);
                    AdsStream stream = new AdsStream(1);
                    return client.Read(address.nIndexGroup, address.nIndexOffset, stream) == 1 && stream.GetBuffer()[0] != 0;
                }
            }
            catch (AdsErrorException)
            {
                return false;
            }
        }
    }
}
