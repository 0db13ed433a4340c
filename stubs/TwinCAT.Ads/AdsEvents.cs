// Stand-in for TwinCAT.Ads: the event arguments and handlers of the ADS client.
using System;

namespace TwinCAT.Ads
{
    /// <summary>
    /// Delegates and argument classes of the ADS client's events; each argument object holds only
    /// what its constructor was given, in properties that callers cannot set.
    /// </summary>
    public delegate void AdsNotificationEventHandler(object sender, AdsNotificationEventArgs e);

    public delegate void AdsNotificationErrorEventHandler(object sender, AdsNotificationErrorEventArgs e);

    public delegate void AdsStateChangedEventHandler(object sender, AdsStateChangedEventArgs e);

    public delegate void AmsRouterNotificationEventHandler(object sender, AmsRouterNotificationEventArgs e);

    /// <summary>
    /// A device notification: its data stands in DataStream from Offset on, Length bytes.
    /// </summary>
    public class AdsNotificationEventArgs : EventArgs
    {
        public AdsNotificationEventArgs(long timeStamp, object userData, int notificationHandle, int length, int offset, AdsStream dataStream)
        {
            TimeStamp = timeStamp;
            UserData = userData;
            NotificationHandle = notificationHandle;
            Length = length;
            Offset = offset;
            DataStream = dataStream;
        }

        /// <summary>
        /// Time of the change as a Windows file time.
        /// </summary>
        public long TimeStamp { get; private set; }

        public object UserData { get; private set; }

        public int NotificationHandle { get; private set; }

        public int Length { get; private set; }

        public int Offset { get; private set; }

        public AdsStream DataStream { get; private set; }
    }

    public class AdsNotificationErrorEventArgs : EventArgs
    {
        public AdsNotificationErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class AdsStateChangedEventArgs : EventArgs
    {
        public AdsStateChangedEventArgs(StateInfo state)
        {
            State = state;
        }

        public StateInfo State { get; private set; }
    }

    public class AmsRouterNotificationEventArgs : EventArgs
    {
        public AmsRouterNotificationEventArgs(AmsRouterState state)
        {
            State = state;
        }

        public AmsRouterState State { get; private set; }
    }
}
