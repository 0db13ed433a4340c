/*
 * One-way callback operations that carry ADS events: state and router changes, notification data
 * and errors, symbol version changes and a heartbeat. Being one-way, none of them waits for a
 * reply, so a sender learns nothing about how the receiver handled the call.
 */
using System;
using System.ServiceModel;
using TwinCAT.Ads;

namespace TwinCAT.Ads.Wcf
{
    public interface ITcAdsServiceCallbacks
    {
        [OperationContract(IsOneWay = true)]
        void AdsStateChanged(string netId, int port, StateInfo state);

        [OperationContract(IsOneWay = true)]
        void AmsRouterNotification(string netId, int port, AmsRouterState state);


        /// <summary>
        /// asynchronously send ADS notification
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AdsNotification(string netId, int port, byte[] buffer, int length,
                                    int notificationHandle, int offset, long timeStamp, object userData);

        [OperationContract(IsOneWay = true)]
        void AdsNotificationError(string netId, int port, Exception error);

        [OperationContract(IsOneWay = true)]
        void AdsSymbolVersionChanged(string netId, int port);

        [OperationContract(IsOneWay = true)]
        void HeartBeat();
    }
}
