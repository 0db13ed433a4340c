using System;
using System.Threading;
using System.Runtime.CompilerServices;

namespace TwinCAT.BACnet.Ads
{
	/// <summary>
	/// Base class of an asynchronous operation.
	/// </summary>
	public abstract class AsyncOperation
	{
		public bool m_bStop;
		/// <summary>
		/// Type of status of the operation
		/// </summary>
		public enum AsyncStatus
		{
            /// <summary>
            /// Init
            /// </summary>
			Init,
            /// <summary>
            /// Processing
            /// </summary>
			Processing,
            /// <summary>
            /// Cancel
            /// </summary>
			Cancel,
            /// <summary>
            /// Complete
            /// </summary>
			Complete,
            /// <summary>
            /// Completed with error
            /// </summary>
			CompleteError,
            /// <summary>
            /// Cancelled
            /// </summary>		
			CompleteCancel
		}/// <summary>
        /// Bind to the event to be informed of status change
        /// </summary>
		public event StatusUpdate StatusChanged
		{
			// Adding and removing handlers lock on this instance, so concurrent subscribers do not
			// lose each other.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				au += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				au -= value;
			}
		}
        /// <summary>
        /// Get progress percentage
        /// </summary>
        /// <returns>percent</returns>
		public abstract byte GetProgress();
        /// <summary>
        /// Asyn thread for task
        /// </summary>
		public Thread m_thread;
        /// <summary>
        /// Request to stop
        /// </summary>
		public void Stop()
		{
			// Stop only sets Cancel and raises the event; the worker is expected to notice it and
			// report CompleteCancel itself. Because Cancel is neither Init nor Processing, a later
			// attempt to set Processing is refused.
			this.UpdateStatus(AsyncStatus.Cancel);
		}
        /// <summary>
        /// Call back function of state change
        /// </summary>
		StatusUpdate au;/// <summary>
        /// Status of the task
        /// </summary>
		protected AsyncStatus m_status;
        /// <summary>
        /// Property to get the status of the task
        /// </summary>
		public AsyncStatus Status
		{
			get
			{
				return m_status;
			}
		}/// <summary>
        /// Update the status of the task
        /// </summary>
        /// <param name="newStatus">specify the status</param>
        /// <returns>success</returns>
		protected bool UpdateStatus(AsyncStatus newStatus)
		{
			// Only the move into Processing is guarded: it is allowed from Init or Processing, so
			// a job already cancelled or completed is not restarted. Every other status is
			// accepted from any state.
			if(newStatus == AsyncStatus.Processing)
			{
				if(m_status != AsyncStatus.Init && m_status != AsyncStatus.Processing)
				{
					return false;
				}
			}
			m_status = newStatus;

			// Listeners run synchronously on the thread that changed the status, after m_status is
			// already updated, so they read the new value.
			if(au != null)
			{
				au(this);
			}
			return true;
		}
		/// <summary>
        /// whether it is started 
        /// </summary>
        /// <returns></returns>
		public bool IsStarted()
		{
			return m_status != AsyncStatus.Init;
		}
		/// <summary>
        /// whether it is finished
        /// </summary>
        /// <returns></returns>
		public bool IsDone()
		{
			// Cancel also counts as done, though the worker may still be running until it reports
			// CompleteCancel.
			return (m_status != AsyncStatus.Init) && (m_status != AsyncStatus.Processing);
		}
		/// <summary>
        /// whether it ended with an error or by user cancel
        /// </summary>
        /// <returns></returns>
		public bool IsError()
		{
			// Cancel alone is not an error; only the completed states CompleteCancel and
			// CompleteError are.
			return (m_status == AsyncStatus.CompleteCancel) || (m_status == AsyncStatus.CompleteError);
		}
	}
}
