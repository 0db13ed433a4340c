/*
 * Bridges COM connection-point events to .NET delegates for three event interfaces. Each
 * SinkHelper implements one event interface, holds the delegate slots plus the cookie returned by
 * Advise, and forwards each incoming COM call to its delegate when that slot is set. Each
 * EventProvider wraps a COM object cast to IConnectionPointContainer. On the first add it looks up
 * the connection point by a fixed interface id, and every add then creates a fresh sink, advises
 * it and stores it in a list. Remove unadvises the first matching sink and releases the connection
 * point once the list empties, while Dispose or the finalizer unadvises whatever sinks remain.
 */
using System;
using System.Runtime.InteropServices;

namespace TCEVENTCONFIGLib
{
	/// <summary>
	/// FHidden hides the class in type library browsers, and ClassInterfaceType.None gives COM no
	/// class interface, so COM reaches it only through _IEvtEditorEvents. add_SelChanged creates
	/// one instance per registration, each carrying a single handler.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IEvtEditorEvents_SinkHelper : _IEvtEditorEvents
	{
		/// <summary>
		/// Handler for this registration. It stays null until add_SelChanged assigns it after
		/// Advise, and remove_SelChanged compares it with Equals to find the sink to drop.
		/// </summary>
		public _IEvtEditorEvents_SelChangedEventHandler m_SelChangedDelegate;

		/// <summary>
		/// Cookie from IConnectionPoint.Advise for this sink. Unadvise needs this same value in
		/// remove_SelChanged and in Cleanup to detach the sink.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Passes all four arguments to the handler unchanged. The null check also covers an event
		/// that arrives between Advise and the handler assignment in add_SelChanged.
		/// </summary>
		public void SelChanged(object pSource, object pWatch, EVTCFGEDITOR_ITEMTYPES eItemType, int hItem)
		{
			if (this.m_SelChangedDelegate != null)
			{
				this.m_SelChangedDelegate(pSource, pWatch, eItemType, hItem);
			}
		}

		/// <summary>
		/// Starts with a zero cookie and no handler; the provider fills in both after a successful
		/// Advise.
		/// </summary>
		internal _IEvtEditorEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_SelChangedDelegate = null;
		}
	}
	internal sealed partial class _IEvtEditorEvents_EventProvider : _IEvtEditorEvents_Event, IDisposable
	{
		/// <summary>
		/// Set from the constructor argument and used only by Init to look up the event connection
		/// point.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds every advised sink in add order. It is null until Init runs and is set back to
		/// null when remove takes out the last sink; Cleanup empties it but keeps the object.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null before the first add and again after the last sink is removed or Cleanup runs. add
		/// treats null here as the cue to call Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			// Fixed 16-byte interface id for the event interface whose connection point is
			// requested below.
			Guid guid = new Guid(new byte[16]
			{
				152,
				98,
				153,
				222,
				92,
				73,
				45,
				67,
				143,
				186,
				61,
				145,
				157,
				40,
				117,
				224
			});
			// If FindConnectionPoint fails, interop throws before either field is assigned, and
			// the exception leaves add through its finally block.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			// The list is created here rather than in the constructor, so it is set together with
			// the connection point here and nulled together with it in remove.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each call advises a new sink, so adding the same handler twice costs two Advise calls
		/// and two cookies. The whole sequence runs under a lock on this provider, which keeps it
		/// from interleaving with other add and remove calls.
		/// </summary>
		public void add_SelChanged(_IEvtEditorEvents_SelChangedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Runs on the first add and again on the first add after the list was emptied,
				// recreating both the connection point and the list.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtEditorEvents_SinkHelper sinkHelper = new _IEvtEditorEvents_SinkHelper();
				int pdwCookie = 0;
				// If Advise throws, the sink is never stored and the finally block still releases
				// the lock. The connection point that Init obtained is kept for the next attempt.
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				// A null handler still gets an advised sink, and that sink ignores every SelChanged
				// call.
				sinkHelper.m_SelChangedDelegate = handler;
				// List order is add order, so remove finds the earliest matching registration
				// first.
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Does nothing before the first add, because the list is still null then. Otherwise it
		/// scans in add order using Delegate.Equals, so a new delegate for the same target and
		/// method also matches.
		/// </summary>
		public void remove_SelChanged(_IEvtEditorEvents_SelChangedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					// count is read before any removal, so count <= 1 below means this removal
					// empties the list.
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtEditorEvents_SinkHelper sinkHelper = (_IEvtEditorEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SelChangedDelegate != null && sinkHelper.m_SelChangedDelegate.Equals(handler))
							{
								// The loop breaks right after RemoveAt, so the shifted indices of
								// later entries never matter.
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// Example: with sinks for h1 and h2, removing h1 sees count 2 and
								// keeps the point. Removing h2 then sees count 1, releases the
								// point and nulls the list, so the next add runs Init again.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								// Only the first sink whose delegate equals handler is removed, so a
								// handler added twice needs two removes. A handler never added, or
								// a null handler, matches nothing and changes nothing.
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Detaches every remaining sink by its cookie, then empties the list and releases the
		/// connection point. A second call finds an empty list and a null point and does nothing.
		/// </summary>
		private void Cleanup()
		{
			if (this.m_aEventSinkHelpers != null)
			{
				int count = this.m_aEventSinkHelpers.Count;
				int index = 0;
				if (0 < count)
				{
					do
					{
						// Every stored sink was advised on this same connection point, so each
						// cookie is valid for Unadvise here.
						this.m_ConnectionPoint.Unadvise(((_IEvtEditorEvents_SinkHelper)this.m_aEventSinkHelpers[index]).m_dwCookie);
						index++;
					}
					while (index < count);
				}
				// The list object is kept and only emptied. A later add still calls Init because
				// the point is nulled below, and Init replaces the list.
				this.m_aEventSinkHelpers.Clear();
			}
			// Null when Init never ran or when an earlier Cleanup or final remove already released
			// it.
			if (this.m_ConnectionPoint != null)
			{
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
			}
		}

		/// <summary>
		/// Runs only when Dispose was never called, because Dispose suppresses finalization. In
		/// that case the sinks are unadvised from the finalizer thread.
		/// </summary>
		~_IEvtEditorEvents_EventProvider()
		{
			this.Cleanup();
		}

		/// <summary>
		/// Only casts the container and makes no other COM call until the first add. An object
		/// without IConnectionPointContainer makes this cast throw InvalidCastException.
		/// </summary>
		public _IEvtEditorEvents_EventProvider(object pContainer)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Detaches and releases right away, then suppresses the finalizer so Cleanup does not run
		/// again during collection.
		/// </summary>
		public void Dispose()
		{
			this.Cleanup();
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Has ten delegate slots, but each instance made by the parser provider has at most one slot
	/// filled: the one for the add method that created it. Calls for the other nine events are
	/// dropped by their null checks.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IEvtCfgParserEvents_SinkHelper : _IEvtCfgParserEvents
	{
		/// <summary>
		/// Each slot is set by its own add_ method and compared only by its own remove_ method.
		/// </summary>
		public _IEvtCfgParserEvents_SourceLoadedEventHandler m_SourceLoadedDelegate;

		public _IEvtCfgParserEvents_SourceSavedEventHandler m_SourceSavedDelegate;

		public _IEvtCfgParserEvents_EventLoadedEventHandler m_EventLoadedDelegate;

		public _IEvtCfgParserEvents_EventSavedEventHandler m_EventSavedDelegate;

		public _IEvtCfgParserEvents_LinkLoadedEventHandler m_LinkLoadedDelegate;

		public _IEvtCfgParserEvents_LinkSavedEventHandler m_LinkSavedDelegate;

		public _IEvtCfgParserEvents_LoadStartedEventHandler m_LoadStartedDelegate;

		public _IEvtCfgParserEvents_SaveStartedEventHandler m_SaveStartedDelegate;

		public _IEvtCfgParserEvents_LoadCompleteEventHandler m_LoadCompleteDelegate;

		public _IEvtCfgParserEvents_SaveCompleteEventHandler m_SaveCompleteDelegate;

		/// <summary>
		/// Cookie from Advise; Unadvise in remove and in Cleanup needs this same value.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Forwards the id unchanged. Nothing happens unless add_SourceLoaded created this sink
		/// with a non-null handler.
		/// </summary>
		public void SourceLoaded(int lSourceId)
		{
			if (this.m_SourceLoadedDelegate != null)
			{
				this.m_SourceLoadedDelegate(lSourceId);
			}
		}

		/// <summary>
		/// Same pass-through for the source id, reaching only a handler set by add_SourceSaved.
		/// </summary>
		public void SourceSaved(int lSourceId)
		{
			if (this.m_SourceSavedDelegate != null)
			{
				this.m_SourceSavedDelegate(lSourceId);
			}
		}

		/// <summary>
		/// Only a sink created by add_EventLoaded reacts here; the event id is passed as received.
		/// </summary>
		public void EventLoaded(int lEventId)
		{
			if (this.m_EventLoadedDelegate != null)
			{
				this.m_EventLoadedDelegate(lEventId);
			}
		}

		public void EventSaved(int lEventId)
		{
			if (this.m_EventSavedDelegate != null)
			{
				this.m_EventSavedDelegate(lEventId);
			}
		}

		/// <summary>
		/// The link id goes straight to the handler without any check of its value.
		/// </summary>
		public void LinkLoaded(int lLinkId)
		{
			if (this.m_LinkLoadedDelegate != null)
			{
				this.m_LinkLoadedDelegate(lLinkId);
			}
		}

		public void LinkSaved(int lLinkId)
		{
			if (this.m_LinkSavedDelegate != null)
			{
				this.m_LinkSavedDelegate(lLinkId);
			}
		}

		/// <summary>
		/// Carries no data, so the handler learns only that the call happened.
		/// </summary>
		public void LoadStarted()
		{
			if (this.m_LoadStartedDelegate != null)
			{
				this.m_LoadStartedDelegate();
			}
		}

		public void SaveStarted()
		{
			if (this.m_SaveStartedDelegate != null)
			{
				this.m_SaveStartedDelegate();
			}
		}

		/// <summary>
		/// err is passed through as received, and this class does not interpret it.
		/// </summary>
		public void LoadComplete(int err)
		{
			if (this.m_LoadCompleteDelegate != null)
			{
				this.m_LoadCompleteDelegate(err);
			}
		}

		/// <summary>
		/// Like LoadComplete, the error code reaches a SaveComplete handler unchanged.
		/// </summary>
		public void SaveComplete(int err)
		{
			if (this.m_SaveCompleteDelegate != null)
			{
				this.m_SaveCompleteDelegate(err);
			}
		}

		/// <summary>
		/// Every slot starts null. The provider then assigns one slot and the cookie after Advise.
		/// </summary>
		internal _IEvtCfgParserEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_SourceLoadedDelegate = null;
			this.m_SourceSavedDelegate = null;
			this.m_EventLoadedDelegate = null;
			this.m_EventSavedDelegate = null;
			this.m_LinkLoadedDelegate = null;
			this.m_LinkSavedDelegate = null;
			this.m_LoadStartedDelegate = null;
			this.m_SaveStartedDelegate = null;
			this.m_LoadCompleteDelegate = null;
			this.m_SaveCompleteDelegate = null;
		}
	}
	internal sealed partial class _IEvtCfgParserEvents_EventProvider : _IEvtCfgParserEvents_Event, IDisposable
	{
		/// <summary>
		/// One container, connection point and sink list serve all ten event kinds.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Sinks of every kind are mixed in this one list, so the count that decides release covers
		/// all kinds.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Works like the editor provider's Init but passes a different fixed id, so it attaches to
		/// the parser event connection point.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			Guid guid = new Guid(new byte[16]
			{
				152,
				98,
				153,
				235,
				92,
				73,
				45,
				67,
				143,
				186,
				61,
				145,
				157,
				40,
				117,
				235
			});
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// The ten add methods differ only in which slot of the new sink receives the handler.
		/// </summary>
		public void add_SourceLoaded(_IEvtCfgParserEvents_SourceLoadedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_SourceLoadedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Compares only the SourceLoaded slot. A sink made for another event has this slot null
		/// and never matches.
		/// </summary>
		public void remove_SourceLoaded(_IEvtCfgParserEvents_SourceLoadedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SourceLoadedDelegate != null && sinkHelper.m_SourceLoadedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// Example: one SourceLoaded and one LoadComplete sink are
								// registered. remove_SourceLoaded sees count 2 and keeps the
								// point; remove_LoadComplete then sees count 1 and releases it,
								// even though the two calls concern different events.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// A handler added here is called with the id passed to SourceSaved.
		/// </summary>
		public void add_SourceSaved(_IEvtCfgParserEvents_SourceSavedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_SourceSavedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes only the earliest SourceSaved registration equal to handler. A null or unknown
		/// handler leaves the list and point as they are.
		/// </summary>
		public void remove_SourceSaved(_IEvtCfgParserEvents_SourceSavedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SourceSavedDelegate != null && sinkHelper.m_SourceSavedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// If Init succeeds but Advise then throws, the list exists but stays empty, so a later
		/// remove finds nothing and the point stays held until Cleanup.
		/// </summary>
		public void add_EventLoaded(_IEvtCfgParserEvents_EventLoadedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_EventLoadedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The lock taken here is the same monitor used by all ten add methods, so removal never
		/// overlaps an add of any kind.
		/// </summary>
		public void remove_EventLoaded(_IEvtCfgParserEvents_EventLoadedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_EventLoadedDelegate != null && sinkHelper.m_EventLoadedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers for EventSaved; a second add with the same delegate yields a separate sink and
		/// a separate callback per event.
		/// </summary>
		public void add_EventSaved(_IEvtCfgParserEvents_EventSavedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_EventSavedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// After the last sink of any kind is removed here, both fields are null, and a later
		/// remove of any kind returns at the null-list check.
		/// </summary>
		public void remove_EventSaved(_IEvtCfgParserEvents_EventSavedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_EventSavedDelegate != null && sinkHelper.m_EventSavedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The LinkLoaded handler gets the link id through the sink's LinkLoaded method.
		/// </summary>
		public void add_LinkLoaded(_IEvtCfgParserEvents_LinkLoadedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_LinkLoadedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The do-while runs only when count is positive, which the enclosing check guarantees.
		/// </summary>
		public void remove_LinkLoaded(_IEvtCfgParserEvents_LinkLoadedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_LinkLoadedDelegate != null && sinkHelper.m_LinkLoadedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// As with the other adds, Init runs here only when the connection point is null.
		/// </summary>
		public void add_LinkSaved(_IEvtCfgParserEvents_LinkSavedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_LinkSavedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Equality uses Delegate.Equals, so a delegate built again for the same method and target
		/// still removes the earlier registration.
		/// </summary>
		public void remove_LinkSaved(_IEvtCfgParserEvents_LinkSavedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_LinkSavedDelegate != null && sinkHelper.m_LinkSavedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// LoadStarted carries no arguments, so the handler is invoked with none.
		/// </summary>
		public void add_LoadStarted(_IEvtCfgParserEvents_LoadStartedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_LoadStartedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matching looks only at the LoadStarted slot of each sink.
		/// </summary>
		public void remove_LoadStarted(_IEvtCfgParserEvents_LoadStartedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_LoadStartedDelegate != null && sinkHelper.m_LoadStartedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a parameterless SaveStarted handler through its own advised sink.
		/// </summary>
		public void add_SaveStarted(_IEvtCfgParserEvents_SaveStartedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_SaveStartedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Breaks after the first match, so one registration is removed per call.
		/// </summary>
		public void remove_SaveStarted(_IEvtCfgParserEvents_SaveStartedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SaveStartedDelegate != null && sinkHelper.m_SaveStartedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The handler receives the err value passed to LoadComplete.
		/// </summary>
		public void add_LoadComplete(_IEvtCfgParserEvents_LoadCompleteEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_LoadCompleteDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The list size read before the scan decides release, just as in the other remove methods.
		/// </summary>
		public void remove_LoadComplete(_IEvtCfgParserEvents_LoadCompleteEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_LoadCompleteDelegate != null && sinkHelper.m_LoadCompleteDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Last of the ten add methods; it fills only the SaveComplete slot.
		/// </summary>
		public void add_SaveComplete(_IEvtCfgParserEvents_SaveCompleteEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IEvtCfgParserEvents_SinkHelper sinkHelper = new _IEvtCfgParserEvents_SinkHelper();
				int pdwCookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
				sinkHelper.m_dwCookie = pdwCookie;
				sinkHelper.m_SaveCompleteDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removing the only remaining sink here also releases the shared connection point for all
		/// parser events.
		/// </summary>
		public void remove_SaveComplete(_IEvtCfgParserEvents_SaveCompleteEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_IEvtCfgParserEvents_SinkHelper sinkHelper = (_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SaveCompleteDelegate != null && sinkHelper.m_SaveCompleteDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Unadvises sinks of all ten kinds in one pass using their stored cookies.
		/// </summary>
		private void Cleanup()
		{
			if (this.m_aEventSinkHelpers != null)
			{
				int count = this.m_aEventSinkHelpers.Count;
				int index = 0;
				if (0 < count)
				{
					do
					{
						this.m_ConnectionPoint.Unadvise(((_IEvtCfgParserEvents_SinkHelper)this.m_aEventSinkHelpers[index]).m_dwCookie);
						index++;
					}
					while (index < count);
				}
				this.m_aEventSinkHelpers.Clear();
			}
			if (this.m_ConnectionPoint != null)
			{
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
			}
		}

		/// <summary>
		/// Runs only if Dispose was not called and detaches every parser sink still registered.
		/// </summary>
		~_IEvtCfgParserEvents_EventProvider()
		{
			this.Cleanup();
		}

		/// <summary>
		/// No parser connection point is requested until one of the add methods runs.
		/// </summary>
		public _IEvtCfgParserEvents_EventProvider(object pContainer)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// After this, a further add still works, because the null connection point makes it run
		/// Init again.
		/// </summary>
		public void Dispose()
		{
			this.Cleanup();
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Nine slots cover new, edit and delete notifications for sources, events and links. Each slot
	/// forwards the COM object argument untouched.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IEvtCfgEvents_SinkHelper : _IEvtCfgEvents
	{
		/// <summary>
		/// Each slot is called only through the matching On method below.
		/// </summary>
		public _IEvtCfgEvents_OnNewSourceEventHandler m_OnNewSourceDelegate;

		public _IEvtCfgEvents_OnEditSourceEventHandler m_OnEditSourceDelegate;

		public _IEvtCfgEvents_OnDeleteSourceEventHandler m_OnDeleteSourceDelegate;

		public _IEvtCfgEvents_OnNewEventEventHandler m_OnNewEventDelegate;

		public _IEvtCfgEvents_OnEditEventEventHandler m_OnEditEventDelegate;

		public _IEvtCfgEvents_OnDeleteEventEventHandler m_OnDeleteEventDelegate;

		public _IEvtCfgEvents_OnNewLinkEventHandler m_OnNewLinkDelegate;

		public _IEvtCfgEvents_OnEditLinkEventHandler m_OnEditLinkDelegate;

		public _IEvtCfgEvents_OnDeleteLinkEventHandler m_OnDeleteLinkDelegate;

		/// <summary>
		/// Cookie from Advise, needed later to Unadvise this sink.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// pSource arrives as object, and the handler receives the same reference without
		/// conversion.
		/// </summary>
		public void OnNewSource(object pSource)
		{
			if (this.m_OnNewSourceDelegate != null)
			{
				this.m_OnNewSourceDelegate(pSource);
			}
		}

		public void OnEditSource(object pSource)
		{
			if (this.m_OnEditSourceDelegate != null)
			{
				this.m_OnEditSourceDelegate(pSource);
			}
		}

		public void OnDeleteSource(object pSource)
		{
			if (this.m_OnDeleteSourceDelegate != null)
			{
				this.m_OnDeleteSourceDelegate(pSource);
			}
		}

		/// <summary>
		/// The event object is passed on unchanged, just as for sources.
		/// </summary>
		public void OnNewEvent(object pEvent)
		{
			if (this.m_OnNewEventDelegate != null)
			{
				this.m_OnNewEventDelegate(pEvent);
			}
		}

		public void OnEditEvent(object pEvent)
		{
			if (this.m_OnEditEventDelegate != null)
			{
				this.m_OnEditEventDelegate(pEvent);
			}
		}

		public void OnDeleteEvent(object pEvent)
		{
			if (this.m_OnDeleteEventDelegate != null)
			{
				this.m_OnDeleteEventDelegate(pEvent);
			}
		}

		/// <summary>
		/// Link notifications follow the same pattern; the handler receives pLink as given.
		/// </summary>
		public void OnNewLink(object pLink)
		{
			if (this.m_OnNewLinkDelegate != null)
			{
				this.m_OnNewLinkDelegate(pLink);
			}
		}

		public void OnEditLink(object pLink)
		{
			if (this.m_OnEditLinkDelegate != null)
			{
				this.m_OnEditLinkDelegate(pLink);
			}
		}

		public void OnDeleteLink(object pLink)
		{
			if (this.m_OnDeleteLinkDelegate != null)
			{
				this.m_OnDeleteLinkDelegate(pLink);
			}
		}

		/// <summary>
		/// All nine slots and the cookie start empty until whoever advises this sink fills them in.
		/// </summary>
		internal _IEvtCfgEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnNewSourceDelegate = null;
			this.m_OnEditSourceDelegate = null;
			this.m_OnDeleteSourceDelegate = null;
			this.m_OnNewEventDelegate = null;
			this.m_OnEditEventDelegate = null;
			this.m_OnDeleteEventDelegate = null;
			this.m_OnNewLinkDelegate = null;
			this.m_OnEditLinkDelegate = null;
			this.m_OnDeleteLinkDelegate = null;
		}
	}
}
