/*
 * Wraps a CTcComCmd object to reach a CoE command interface through SDO reads and writes: subindex
 * 1 of the given Index holds the request, 2 a one-byte status and 3 the response. Each method
 * allocates an AdsStream of the expected size and calls the command object. It returns 0 on
 * success, the ADS error, or -1 when the byte count differs. Callers such as ASiDataExchange
 * combine these calls into a request and response handshake. Only the two-argument constructor
 * creates the command object and copies the AMS Net ID and port into it.
 */
using System;
using TwinCAT.Ads;
using TCatSysManagerLib;

namespace AsiExtensionCtrl
{
    public class AdsCoEAccess
    {
        private CTcComCmd m_cTcComCmd;
        private String m_sSdoAmsNetId;
        private int m_nSdoAmsPort;

        /// <summary>
        /// Every method calls the object held here; the parameterless constructor leaves it null,
        /// so it must be set before any read or write.
        /// </summary>
        public CTcComCmd ccTcComCmd { get { return m_cTcComCmd; } set { m_cTcComCmd = value; } }
        /// <summary>
        /// Changing these after construction does not reach the command object, which keeps the
        /// values assigned in the constructor.
        /// </summary>
        public String sSdoAmsNetId { get { return m_sSdoAmsNetId; } set { m_sSdoAmsNetId = value; } }
        public int nSdoAmsPort { get { return m_nSdoAmsPort; } set { m_nSdoAmsPort = value; } }

        #region constructor
        public AdsCoEAccess()
        {
        }

        public AdsCoEAccess(String sSdoAmsNetId, int nSdoAmsPort)
        {
            this.m_sSdoAmsNetId = sSdoAmsNetId;
            this.m_nSdoAmsPort = nSdoAmsPort;
            this.m_cTcComCmd = new CTcComCmd();
            this.m_cTcComCmd.m_sSdoAmsNetId = m_sSdoAmsNetId;
            this.m_cTcComCmd.m_nSdoAmsPort = m_nSdoAmsPort;
        }
        #endregion

        #region M E T H O D S

        #region Ads Connect and Disconnect functions

        public void AdsConnect()
        {
            m_cTcComCmd.ConnectAds();
        }
        #endregion

        #region Ads Read methods

        /// <summary>
        /// Status stays 0 when the read fails, so callers must test the return value before they
        /// rely on a Status of 0.
        /// </summary>
        public int ReadCmdItfStatus(int Index, out int Status)
        {
            int nStatus = 0;
            const int cnStatusSize = 1;
            int nAdsIoBytes = 0;
            AdsStream stream = new AdsStream(cnStatusSize);
            int nError = m_cTcComCmd.Read_CoE_SDO(Index, 2, false, ref stream, out nAdsIoBytes);
            if (nError == 0)
            {
                if (nAdsIoBytes == cnStatusSize)
                {
                    AdsBinaryReader readerStream = new AdsBinaryReader(stream);
                    nStatus = readerStream.ReadByte();
                    readerStream.Close();
                }
                else nError = -1;
            }
            Status = nStatus;
            return nError;
        }

        /// <summary>
        /// Returns whatever Write_CoE_SDO returns, which callers compare with 0 for success, or -1
        /// without writing when the array is empty.
        /// </summary>
        public int WriteCmdItfRequest(int Index, byte[] Request)
        {
            int nAdsIoBytes = 0;
            if (Request.Length > 0)
            {
                AdsStream stream = new AdsStream(Request.Length);
                AdsBinaryWriter writerStream = new AdsBinaryWriter(stream);
                writerStream.Write(Request);
                nAdsIoBytes = m_cTcComCmd.Write_CoE_SDO(Index, 1, false, stream);
                writerStream.Close();
            }
            else
                nAdsIoBytes = -1;
            return nAdsIoBytes;
        }

        /// <summary>
        /// On success the caller's array is replaced by a new one of the same length; on failure it
        /// is left as passed in.
        /// </summary>
        public int ReadCmdItfRequest(int Index, ref byte[] Request)
        {
            int nAdsIoBytes = 0;
            AdsStream stream = new AdsStream(Request.Length);
            int nError = m_cTcComCmd.Read_CoE_SDO(Index, 1, false, ref stream, out nAdsIoBytes);
            if (nError == 0)
            {
                if (nAdsIoBytes == Request.Length)
                {
                    AdsBinaryReader readerStream = new AdsBinaryReader(stream);
                    Request = readerStream.ReadBytes(Request.Length);
                    readerStream.Close();
                }
                else nError = -1;
            }
            return nError;
        }

        /// <summary>
        /// Same contract as ReadCmdItfRequest, but reads subindex 3.
        /// </summary>
        public int ReadCmdItfResponse(int Index, ref byte[] Response)
        {
            int nAdsIoBytes = 0;
            AdsStream stream = new AdsStream(Response.Length);
            int nError = m_cTcComCmd.Read_CoE_SDO(Index, 3, false, ref stream, out nAdsIoBytes);
            if (nError == 0)
            {
                if (nAdsIoBytes == Response.Length)
                {
                    AdsBinaryReader readerStream = new AdsBinaryReader(stream);
                    Response = readerStream.ReadBytes(Response.Length);
                    readerStream.Close();
                }
                else nError = -1;
            }
            return nError;
        }
        public int ReadCmdItfComplete(int Index, out int Status, ref byte[] Request, ref byte[] Response)
        {
            int nStatus = 0;
            int nAdsIoBytes = 0;
            // The buffer is both arrays plus two bytes; the reader takes the request, then one
            // status byte, then the response, e.g. 256 + 256 + 2 = 514 bytes for the string
            // interface.
            int nSize = Response.Length + Request.Length + 2;
            AdsStream stream = new AdsStream(nSize);
            int nError = m_cTcComCmd.Read_CoE_SDO(Index, 1, true, ref stream, out nAdsIoBytes);
            if (nError == 0)
            {
                if (nAdsIoBytes == nSize)
                {
                    AdsBinaryReader readerStream = new AdsBinaryReader(stream);
                    Request = readerStream.ReadBytes(Request.Length);
                    nStatus = readerStream.ReadByte();
                    Response = readerStream.ReadBytes(Response.Length);
                    readerStream.Close();
                }
                else nError = -1;
            }
            Status = nStatus;
            return nError;
        }
        #endregion
        #endregion
    }
}
