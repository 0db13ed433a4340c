/*
 * Tracks a background operation's lifecycle in one AsyncStatus value and notifies subscribers on
 * each change. Derived classes move it through the protected UpdateStatus, Stop requests
 * cancellation the same way, and IsStarted, IsDone and IsError only read it.
 */
namespace TwinCAT.BACnet.Ads
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public abstract class AsynchronousOperation
    {
        public bool m_bStop;
        public Thread m_thread;
        private StatusUpdate statusChanged;
        protected AsyncStatus m_status;

        public event StatusUpdate StatusChanged
        {
            // Synchronized locks on the instance, so concurrent subscribes and unsubscribes do not
            // lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.statusChanged = (StatusUpdate) Delegate.Combine(this.statusChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.statusChanged = (StatusUpdate) Delegate.Remove(this.statusChanged, value);
            }
        }

        protected AsynchronousOperation()
        {
        }

        public abstract byte GetProgress();
        /// <summary>
        /// Cancel counts as done, so after Stop this is true before the worker finishes.
        /// </summary>
        public bool IsDone() => 
            ((this.m_status != AsyncStatus.Init) && (this.m_status != AsyncStatus.Processing));

        public bool IsError() => 
            ((this.m_status == AsyncStatus.CompleteCancel) || (this.m_status == AsyncStatus.CompleteError));

        public bool IsStarted() => 
            (this.m_status != AsyncStatus.Init);

        public void Stop()
        {
            this.UpdateStatus(AsyncStatus.Cancel);
        }

        protected bool UpdateStatus(AsyncStatus newStatus)
        {
            // Only a return to Processing from Cancel or a completed state is refused; every other
            // change, even leaving a completed state, is accepted.
            if ((newStatus == AsyncStatus.Processing) && ((this.m_status != AsyncStatus.Init) && (this.m_status != AsyncStatus.Processing)))
            {
                return false;
            }
            this.m_status = newStatus;
            if (this.statusChanged != null)
            {
                // Handlers run synchronously on the calling thread.
                this.statusChanged(this);
            }
            return true;
        }

        public AsyncStatus Status =>
            this.m_status;

        public enum AsyncStatus
        {
            Init,
            Processing,
            Cancel,
            Complete,
            CompleteError,
            CompleteCancel,
            // Not started yet, under the names the GetProgress overrides read.
            Idle = Init,
            Waiting = Init
        }
    }
}
