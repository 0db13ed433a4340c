using System.Threading;

namespace TwinCAT.BACnet
{
	/// <summary>
	/// Abstract-Class for an asynchronous operation with progress notification 
	/// </summary>
	public abstract class AsyncOperation
	{
		/// <summary>
		/// Simple in progress status
		/// </summary>
		public enum AsyncStatus
		{
			Init,
			Processing,
			Cancel,
			Complete,
			CompleteError,
			CompleteCancel
		}

		public bool	m_bStop;
		public Thread m_thread;
		public event StatusUpdate StatusChanged;
		protected AsyncStatus m_status;				// The status for this invoke

		public abstract byte GetProgress();

		public void Stop()
		{					
			// This only records the Cancel request; the running job has to notice it and finish
			// itself.
			this.UpdateStatus(AsyncStatus.Cancel);
		}

		/// <summary>
		/// The status of the command
		/// </summary>
		public AsyncStatus Status
		{
			get { return m_status; }
		}

		/// <summary>
		/// Update the status of the invok
		/// </summary>
		/// <param name="newStatus">Invoke status</param>
		/// <returns>If the status has been updated</returns>
		protected bool UpdateStatus(AsyncStatus newStatus)
		{
			// Processing is accepted only from Init or Processing, so a late progress report
			// cannot move a cancelled or finished job back to running. Any other status always
			// overwrites, even after completion.
			if (   (newStatus == AsyncStatus.Processing)
				&& (m_status != AsyncStatus.Init)
				&& (m_status != AsyncStatus.Processing) )
				return false;
			m_status = newStatus;
			// Listeners run synchronously on the thread that changed the status, which may be the
			// worker thread.
			if (StatusChanged != null)
				StatusChanged(this);
			return true;
		}

		/// <summary>
		/// Return if the invoke is already stated
		/// </summary>
		/// <returns>Is the invoke started</returns>
		public bool IsStarted()
		{
			return m_status != AsyncStatus.Init;
		}

		/// <summary>
		/// Return if the invoke is already done
		/// </summary>
		/// <returns>Is the invoke done</returns>
		public bool IsDone()
		{
			// Cancel already counts as done, even if the worker is still running.
			return (m_status != AsyncStatus.Init) && (m_status != AsyncStatus.Processing);
		}

		/// <summary>
		/// Return if the invoke has an error
		/// </summary>
		/// <returns>Has the invoke an error</returns>
		public bool IsError()
		{
			return (   (m_status == AsyncStatus.CompleteCancel)
					|| (m_status == AsyncStatus.CompleteError) );
		}
	}
}
