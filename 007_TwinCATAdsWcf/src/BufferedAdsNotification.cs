/*
 * Groups an ADS client and notification handle with a value limit and a list of timestamped data
 * samples.
 */
using System;
using System.Collections.Generic;
using TwinCAT.Ads;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace TwinCAT.Ads.Wcf
{
    struct BufferedAdsNotification
    {
        public TcAdsClient AdsClient;
        public int NotificationHandle;
        public int MaxValues;
        /// <summary>
        /// Copies of the struct share this one list.
        /// </summary>
        public List<BufferedData> BufferedData;
    }

    struct BufferedData
    {
        public Int64 TimeStamp;
        public byte[] Data;
    }
}
