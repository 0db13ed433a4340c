/*
 * Manages .NET subscriptions to nine COM events in three groups: new, edit and delete for sources,
 * events and links. The constructor only keeps the container, and Init runs from whichever add
 * comes first while m_ConnectionPoint is null. Each add creates a fresh _IEvtCfgEvents_SinkHelper,
 * advises it and fills exactly one of its delegate slots, so a helper serves one handler of one
 * event. Each remove searches for the first helper whose slot for that event equals the handler,
 * unadvises it, and tears everything down when it was the last one.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TCEVENTCONFIGLib
{
	/// <summary>
	/// Connects .NET event subscriptions to the connection point of the COM event source. Each
	/// handler gets its own sink helper and Advise cookie. The connection point is found on the
	/// first subscription and released when the last sink is removed or when Dispose unadvises
	/// the sinks left. Every add and remove locks this instance, so the list and the connection
	/// point always change together.
	/// </summary>
	internal sealed partial class _IEvtCfgEvents_EventProvider : _IEvtCfgEvents_Event, IDisposable
	{

		// Methods
		private void Init()
		{
			// Called only while m_ConnectionPoint is null, so it never replaces a live connection
			// point. It also creates a new empty list, which is why the list and the connection
			// point become non-null together.
			IConnectionPoint connectionPoint = null;
			// The byte array sets the id of the outgoing interface looked up on the container, and
			// all nine events share this one connection point.
			Guid guid = new Guid(new byte[] { 0x98, 0x62, 0x99, 0xde, 0x5c, 0x49, 0x2d, 0x43, 0x8f, 0xba, 61, 0x91, 0x9d, 40, 0x75, 0xdf });
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public void add_OnNewSource(_IEvtCfgEvents_OnNewSourceEventHandler handler)
		{
			// The lock also covers the lazy Init, so two first subscriptions on different threads
			// cannot each create a connection point.
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// A new helper is made for every subscription, even for a handler already added.
				// Adding the same delegate twice gives two helpers and two cookies, and each needs
				// its own remove.
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				// Advise runs before the helper is listed. If it throws, nothing is added and the
				// finally block still releases the lock.
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				// The cookie is the only key Unadvise accepts, so it is kept on the helper that
				// was advised.
				oSinkHelper.m_dwCookie = cookie;
				oSinkHelper.m_OnNewSourceDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnNewSource(_IEvtCfgEvents_OnNewSourceEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// The list is null before the first add and after the last remove or Dispose, and
				// in those states the call does nothing.
				if (this.m_aEventSinkHelpers != null)
				{
					// count is read before removal. If it was 1, the list is empty once
					// RemoveAt has run.
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Only the OnNewSource slot is compared, using delegate Equals, so a
							// helper created by another add method never matches here.
							if ((oSink.m_OnNewSourceDelegate != null) && oSink.m_OnNewSourceDelegate.Equals(handler))
							{
								// The helper leaves the list before Unadvise. The loop then breaks
								// at once, so the indexes shifted by RemoveAt are never read.
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								// Example: with count 3 and the match at index 1, that helper is
								// removed, two stay, and the connection point is kept. Only count
								// 1 falls through to release it.
								if (count > 1)
								{
									break;
								}
								// Releasing and nulling both fields returns the provider to its
								// starting state, so the next add calls Init again.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							// count was fixed before the loop and nothing is removed until a
							// match, so index stays inside the list.
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnEditSource(_IEvtCfgEvents_OnEditSourceEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// Only m_ConnectionPoint is checked, because Init and every teardown set or clear
				// the list together with it.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				// Fills only the OnEditSource slot; the helper's other slots stay null.
				oSinkHelper.m_OnEditSourceDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnEditSource(_IEvtCfgEvents_OnEditSourceEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Matches on the OnEditSource slot. A handler that was never added, or
							// was added through another event, leaves the list unchanged.
							if ((oSink.m_OnEditSourceDelegate != null) && oSink.m_OnEditSourceDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								// Unadvise uses the cookie saved by the add, which detaches this
								// helper from the connection point.
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnDeleteSource(_IEvtCfgEvents_OnDeleteSourceEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				// Each call makes a separate Advise, so the connection point holds one sink per
				// subscribed handler rather than one per provider.
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				oSinkHelper.m_OnDeleteSourceDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Compares the OnDeleteSource slot. When no helper matches, the loop ends after checking
		/// all count entries.
		/// </summary>
		public void remove_OnDeleteSource(_IEvtCfgEvents_OnDeleteSourceEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if ((oSink.m_OnDeleteSourceDelegate != null) && oSink.m_OnDeleteSourceDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								// Reached only when count was 1, so no helper is left in the list.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnNewEvent(_IEvtCfgEvents_OnNewEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				// This uses the same setup steps as the source events, and the handler goes into
				// the OnNewEvent slot.
				oSinkHelper.m_OnNewEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnNewEvent(_IEvtCfgEvents_OnNewEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// If two helpers hold the same handler, only the first in list order
							// is removed and the second stays advised.
							if ((oSink.m_OnNewEventDelegate != null) && oSink.m_OnNewEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnEditEvent(_IEvtCfgEvents_OnEditEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				// Writes the handler into the OnEditEvent slot. The other slots stay null, so only
				// remove_OnEditEvent can match this helper.
				oSinkHelper.m_OnEditEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnEditEvent(_IEvtCfgEvents_OnEditEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					// Example: a list of 1 whose helper matches gives count 1, so after RemoveAt
					// and Unadvise the code releases the connection point and nulls both fields.
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if ((oSink.m_OnEditEventDelegate != null) && oSink.m_OnEditEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnDeleteEvent(_IEvtCfgEvents_OnDeleteEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				// The helper is listed only after Advise has returned a cookie, so every listed
				// helper has one to unadvise.
				oSinkHelper.m_OnDeleteEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnDeleteEvent(_IEvtCfgEvents_OnDeleteEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Null slots are skipped before Equals is called, so helpers from
							// other add methods are passed over without comparing.
							if ((oSink.m_OnDeleteEventDelegate != null) && oSink.m_OnDeleteEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnNewLink(_IEvtCfgEvents_OnNewLinkEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				// The link events follow the same steps as the source and event ones, with the
				// handler stored in the OnNewLink slot.
				oSinkHelper.m_OnNewLinkDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnNewLink(_IEvtCfgEvents_OnNewLinkEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if ((oSink.m_OnNewLinkDelegate != null) && oSink.m_OnNewLinkDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								// m_ConnectionPoint is non-null here, because the list is only
								// non-null together with it.
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnEditLink(_IEvtCfgEvents_OnEditLinkEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				oSinkHelper.m_OnEditLinkDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnEditLink(_IEvtCfgEvents_OnEditLinkEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if ((oSink.m_OnEditLinkDelegate != null) && oSink.m_OnEditLinkDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								// Count 1 means this was the last subscription of any of the nine
								// events, not only of OnEditLink, so the shared connection point
								// is released.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_OnDeleteLink(_IEvtCfgEvents_OnDeleteLinkEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgEvents_SinkHelper oSinkHelper = new _IEvtCfgEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(oSinkHelper, out cookie);
				oSinkHelper.m_dwCookie = cookie;
				oSinkHelper.m_OnDeleteLinkDelegate = handler;
				this.m_aEventSinkHelpers.Add(oSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_OnDeleteLink(_IEvtCfgEvents_OnDeleteLinkEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IEvtCfgEvents_SinkHelper oSink = (_IEvtCfgEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Compares the OnDeleteLink slot. Once a handler added once has been
							// removed, a second remove of it finds no match and does nothing.
							if ((oSink.m_OnDeleteLinkDelegate != null) && oSink.m_OnDeleteLinkDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (count > 1)
								{
									break;
								}
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							index++;
							if (index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public _IEvtCfgEvents_EventProvider(object connectionPointContainer)
		{
			// The cast needs the COM object to support IConnectionPointContainer, or it throws
			// InvalidCastException. No connection point is looked up yet.
			this.m_ConnectionPointContainer = (IConnectionPointContainer)connectionPointContainer;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Monitor.Enter(this);
			try
			{
				// A second Dispose, or one before any add, finds m_ConnectionPoint null and does
				// nothing inside the lock.
				if (this.m_ConnectionPoint != null)
				{
					if (this.m_aEventSinkHelpers != null)
					{
						foreach (_IEvtCfgEvents_SinkHelper oSink in this.m_aEventSinkHelpers)
						{
							// Unadvises every remaining helper by its cookie, whichever event slot
							// it fills, before the connection point is released.
							this.m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
						}
					}
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
					this.m_ConnectionPoint = null;
					// After this the provider is back in its starting state, and a later add would
					// call Init and advise again.
					this.m_aEventSinkHelpers = null;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
			// Runs after the lock is released, on every call, including calls that found nothing
			// to do.
			GC.SuppressFinalize(this);
		}

		#endregion

		/// <summary>
		/// Null until the first add and again after the last remove or Dispose. m_aEventSinkHelpers
		/// follows the same lifetime.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Set only by the constructor and never released here; Init uses it each time a connection
		/// point is needed.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds the helpers in add order. The remove methods search it from index 0, so the oldest
		/// matching helper is removed first.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
	}
}
