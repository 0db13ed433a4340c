/*
 * Wraps an ADS client connected to a BACnet notification sink, through which the sink's event and
 * COV notifications are counted, read and acknowledged. The constructor takes the sink's ADS port
 * and its parent's AMS net ID from System Manager tree XML and connects once. Every later call
 * reuses that connection and its timeout, selecting the operation by index group and passing the
 * notification position, or zero, as the index offset. Dispose releases the client when the caller
 * is finished.
 */
using System;
using System.Collections.Generic;
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using System.Xml;
using TCatSysManagerLib;

namespace TwinCAT.BACnet.Ads
{
    /// <summary>
    /// Holds an open ADS connection for its whole lifetime, so callers must call Dispose when done
    /// with it.
    /// </summary>
    public class BACnetNotificationSinkConnection
    {
        /// <summary>
        /// Index groups of the sink's ADS interface; each method below sends exactly one of these.
        /// </summary>
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_CNT = 0x1;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_CNT = 0x2;
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_READ = 0x3;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_READ = 0x4;
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_DELETE = 0x5;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_DELETE = 0x6;
        private const uint ADSIGRP_BACNET_NTFSINK_EVENTNTF_INFO = 0x7;
        private const uint ADSIGRP_BACNET_NTFSINK_COVNTF_INFO = 0x8;
        private const uint ADSIGRP_WRITE_BACNET_NTFSINK_EVENTNTF_ACK = 0x9;
        private const uint ADSIGRP_BACNET_NTFSINK_W_EVENTNTF_ACK_BY_SEQUENCE = 0x0A;
        private const uint ADSIGRP_BACNET_NTFSINK_W_EVENTNTF_ACK_BY_PARAMETER = 0x0B;
        private const uint ADSIGRP_BACNET_NTFSINK_R_EVENTNTF_READ_BY_SEQUENCE = 0x0C;
        private const uint ADSIGRP_BACNET_NTFSINK_R_COVNTF_READ_BY_SEQUENCE = 0x0D;
        private const uint ADSIGRP_BACNET_NTFSINK_R_EVENTNTF_DELETE_BY_SEQUENCE = 0x0E;
        private const uint ADSIGRP_BACNET_NTFSINK_R_COVNTF_DELETE_BY_SEQUENCE = 0x0F;

        /// <summary>
        /// Set in the constructor from the parent item's own net ID, adjusted against the System
        /// Manager's target net ID.
        /// </summary>
        public AmsNetId m_deviceNetId = null;
        public int m_adsPort;

        /// <summary>
        /// One client per instance, connected in the constructor and closed by Dispose.
        /// </summary>
        protected TwinCAT.Ads.TcAdsClient m_adsClient = new TwinCAT.Ads.TcAdsClient();

        public BACnetNotificationSinkConnection(ITcSmTreeItem ipSinkItem, ITcSysManager2 ipSysMan)
        {
            XmlDocument doc = new XmlDocument();
            UInt64 netId = 0;

            // The sink item's XML yields the port; the parent item's XML, loaded afterwards into
            // the same document, yields the net ID.
            string xmlData = ipSinkItem.ProduceXml(true);
            doc.LoadXml(xmlData);

            m_adsPort = (int)XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort");

            xmlData = ipSinkItem.Parent.ProduceXml(true);
            doc.LoadXml(xmlData);
            
            netId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

            m_deviceNetId = AdsHelper.GetAdjustedNetId(netId, ipSysMan.GetTargetNetId());

            // Connect comes first; the timeout set next applies to each Read and Write made
            // afterwards.
            m_adsClient.Connect(m_deviceNetId, m_adsPort);
            m_adsClient.Timeout = BACnetDefinitions.Const.AdsBACnetTimeOut;
            
        }

        public uint ReadCovNotificationCount()
        {
            // Four bytes hold the UInt32 count returned for index offset 0.
            TwinCAT.Ads.AdsStream writeStrem = new TwinCAT.Ads.AdsStream(4);
            TwinCAT.Ads.AdsBinaryReader writer = new TwinCAT.Ads.AdsBinaryReader(writeStrem);
            uint retVal = 0;

            writeStrem.Position = 0;
            m_adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_CNT, 0x0, writeStrem);

            retVal = writer.ReadUInt32();

            return retVal;
        }

        public uint ReadEventNotificationCount()
        {
            TwinCAT.Ads.AdsStream writeStrem = new TwinCAT.Ads.AdsStream(4);
            TwinCAT.Ads.AdsBinaryReader writer = new TwinCAT.Ads.AdsBinaryReader(writeStrem);
            uint retVal = 0;

            writeStrem.Position = 0;
            m_adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_CNT, 0x0, writeStrem);

            retVal = writer.ReadUInt32();

            return retVal;
        }

        public EventNotificationRequest ReadEventNotification(int pos)
        {
            // The reply must fit in this 5000-byte buffer; only the rdbytes actually returned are
            // passed on for deserializing.
            TwinCAT.Ads.AdsStream writeStrem = new TwinCAT.Ads.AdsStream(5000);
            TwinCAT.Ads.AdsBinaryReader writer = new TwinCAT.Ads.AdsBinaryReader(writeStrem);
            int rdbytes = m_adsClient.Read(ADSIGRP_BACNET_NTFSINK_EVENTNTF_READ, (long)pos, writeStrem);
            byte[] data = writer.ReadBytes(rdbytes);
            List<EventNotificationRequest> ntfyList = ListDeserializer<EventNotificationRequest>.RawDeserializeList(data);

            // Only the first deserialized entry is returned; an empty list makes this indexer
            // throw.
            return ntfyList[0];
        }

        public EventNotificationRequest ReadLatestEventNotification()
        {
            // Positions are zero-based, so a count of 3 reads position 2; a count of 0 passes
            // position -1.
            return ReadEventNotification((int)ReadEventNotificationCount() - 1);
        }

        public COVNotificationRequest ReadCovNotification(int pos)
        {
            // Same read pattern as ReadEventNotification, using the COV read group instead.
            TwinCAT.Ads.AdsStream writeStrem = new TwinCAT.Ads.AdsStream(5000);
            TwinCAT.Ads.AdsBinaryReader writer = new TwinCAT.Ads.AdsBinaryReader(writeStrem);
            int rdbytes = m_adsClient.Read(ADSIGRP_BACNET_NTFSINK_COVNTF_READ, (long)pos, writeStrem);
            byte[] data = writer.ReadBytes(rdbytes);
            List<COVNotificationRequest> ntfyList = ListDeserializer<COVNotificationRequest>.RawDeserializeList(data);

            return ntfyList[0];
        }

        public COVNotificationRequest ReadLatestCovNotification()
        {
            // Count minus one selects the newest COV entry, as in ReadLatestEventNotification.
            return ReadCovNotification((int)ReadCovNotificationCount() - 1);
        }

        public void AcknowledgeEventNotification(EventNotificationRequest req)
        {
            // The acknowledgement payload is the request's own serialized bytes, sent to the
            // acknowledge-by-parameter group.
            byte[] data = req.GetStreamData();
            TwinCAT.Ads.AdsStream writeStrem = new TwinCAT.Ads.AdsStream(data);
            TwinCAT.Ads.AdsBinaryWriter writer = new TwinCAT.Ads.AdsBinaryWriter(writeStrem);

            // The stream already wraps data, so rewinding and writing the same bytes leaves its
            // content equal to data; all data.Length bytes from offset 0 are then sent.
            writeStrem.Position = 0;

            writer.Write(data);

            m_adsClient.Write(ADSIGRP_BACNET_NTFSINK_W_EVENTNTF_ACK_BY_PARAMETER, 0, writeStrem, 0, data.Length);
        }

        public void Dispose()
        {
            // Closes the connection opened in the constructor; make no further reads or writes
            // afterwards.
            m_adsClient.Dispose();
        }
    }
}
