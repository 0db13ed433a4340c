/*
 * Holds an ADS client together with a notification handle number.
 */
using TwinCAT.Ads;

namespace TwinCAT.Ads.Wcf
{
    struct AdsNotification
    {
        public TcAdsClient AdsClient;
        public int NotificationHandle;
    }
}
