/*
 * Declares managed views of a COM event-viewer component, plus the code that turns its
 * connection-point callbacks into .NET delegates. The event provider wraps the COM object's
 * IConnectionPointContainer. Each handler added for one of the four events gets a fresh sink
 * helper, advised on one shared connection point, and the cookie Advise returns is kept so the
 * matching remove or Dispose can Unadvise it. When the COM source calls a sink, the sink forwards
 * to its one delegate and ignores the other three. The interfaces and classes bind calls to the
 * component by DispId, and the enums name numeric values for flags, display mode, filter and sort.
 */
namespace TCEVENTVIEWERLib {

    using System.Runtime.InteropServices;
    using System;

    /// <summary>
    /// Receives the calls the COM source makes on _ITcEventViewEvents. Every sink is advised on the
    /// same connection point, so each raised event reaches every sink. Each add method sets exactly
    /// one of the four delegate fields, so only sinks made for that event forward the call and the
    /// rest do nothing. FHidden keeps the type out of type-library browsing.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ITcEventViewEvents_SinkHelper : _ITcEventViewEvents {
        /// <summary>
        /// Set by add_ConnectingMachine after Advise returns; remove_ConnectingMachine finds a sink
        /// by comparing this field with Delegate.Equals.
        /// </summary>
        public _ITcEventViewEvents_ConnectingMachineEventHandler m_ConnectingMachineDelegate;

        public _ITcEventViewEvents_MachineConnectedEventHandler m_MachineConnectedDelegate;

        public _ITcEventViewEvents_ConnectFailedEventHandler m_ConnectFailedDelegate;

        public _ITcEventViewEvents_ConnectedAllEventHandler m_ConnectedAllDelegate;

        /// <summary>
        /// Cookie Advise returned for this sink. Unadvise needs it to detach exactly this sink, so
        /// the add methods store it before the sink enters the provider's list.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The COM source passes the computer name. A null delegate means this sink was made for
        /// another event, and the call is dropped.
        /// </summary>
        public void ConnectingMachine(string strComputer) {
            if ((m_ConnectingMachineDelegate != null)) {
                m_ConnectingMachineDelegate(strComputer);
                return;
            }
        }

        public void MachineConnected(string strComputer) {
            if ((m_MachineConnectedDelegate != null)) {
                m_MachineConnectedDelegate(strComputer);
                return;
            }
        }

        /// <summary>
        /// nError is passed through unchanged; its meaning comes from the COM source.
        /// </summary>
        public void ConnectFailed(string strComputer, int nError) {
            if ((m_ConnectFailedDelegate != null)) {
                m_ConnectFailedDelegate(strComputer, nError);
                return;
            }
        }

        /// <summary>
        /// Takes no arguments; like the other three methods it forwards only when its own delegate
        /// was set by the matching add.
        /// </summary>
        public void ConnectedAll() {
            if ((m_ConnectedAllDelegate != null)) {
                m_ConnectedAllDelegate();
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the event provider, creates sinks. All
        /// four delegates start null and the cookie starts at 0 until Advise fills it in.
        /// </summary>
        internal _ITcEventViewEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ConnectingMachineDelegate = null;
            m_MachineConnectedDelegate = null;
            m_ConnectFailedDelegate = null;
            m_ConnectedAllDelegate = null;
        }
    }

    /// <summary>
    /// Maps .NET event add and remove onto connection-point Advise and Unadvise. Each added handler
    /// gets its own sink and its own Advise. The connection point is looked up on the first add and
    /// released when the last sink of any event type is removed or when Dispose unadvises the sinks
    /// left.
    /// </summary>
    internal sealed partial class _ITcEventViewEvents_EventProvider : _ITcEventViewEvents_Event, System.IDisposable {
        /// <summary>
        /// Set once by the constructor and never released here. Init asks it for the connection
        /// point each time that point is null.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// One entry per Advise still in force, across all four event types. It is null before the
        /// first add, and null again after the last sink is removed or Dispose runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means no sinks are advised. Each add method checks this to decide whether Init must
        /// run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the GUID built below and starts an empty sink list. It
        /// runs only with the lock held and m_ConnectionPoint null, and the list is null at that
        /// moment too, so replacing it loses no sinks. If the container is null or
        /// FindConnectionPoint fails, the exception leaves both fields unchanged and the calling
        /// add advises nothing.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // The sixteen bytes are taken in the order the Guid(byte[]) constructor reads them.
            // FindConnectionPoint fails unless they name an outgoing interface the COM object
            // exposes.
            System.Guid tempGuid = new System.Guid(new byte[] {
                        133,
                        210,
                        91,
                        190,
                        87,
                        234,
                        136,
                        77,
                        128,
                        242,
                        198,
                        78,
                        189,
                        201,
                        183,
                        131});
            // The GUID is passed by ref to match the ComTypes signature; the out value is stored
            // only after the call returns normally.
            m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call makes a new sink with its own Advise, even for a handler already added, so
        /// adding the same delegate twice makes it run twice per event. Advise runs before the sink
        /// is recorded, so if Advise throws, the list gains nothing.
        /// </summary>
        public void add_ConnectingMachine(_ITcEventViewEvents_ConnectingMachineEventHandler handler) {
            lock (this) {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                // A separate sink per add ties each cookie to one handler. That lets a remove
                // Unadvise one handler without touching the others.
                _ITcEventViewEvents_SinkHelper sinkHelper = new _ITcEventViewEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ConnectingMachineDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Removes at most one sink: the first in list order whose ConnectingMachine delegate
        /// equals handler, so a handler added twice needs two removes. With sinks A, B, C and a
        /// match at index 1, count is 3, B is unadvised and the connection point stays. With one
        /// sink left, count is 1, so the point is released and both fields are reset to null; the
        /// next add then calls Init again. A handler that is not found, or a call before any add,
        /// changes nothing.
        /// </summary>
        public void remove_ConnectingMachine(_ITcEventViewEvents_ConnectingMachineEventHandler handler) {
            lock (this) {
                if ((m_aEventSinkHelpers != null)) {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do {
                            _ITcEventViewEvents_SinkHelper sinkHelper = ((_ITcEventViewEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Sinks made for other events have null here and are skipped.
                            // Delegates compare by target and method, so a new delegate for the
                            // same method on the same object still matches.
                            if (((sinkHelper.m_ConnectingMachineDelegate != null) 
                                        && (sinkHelper.m_ConnectingMachineDelegate.Equals(handler) != false))) {
                                // The loop breaks right after this RemoveAt on both paths, so the
                                // indices shifted by the removal are never read.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count still holds the size before RemoveAt, so 1 < count means
                                // sinks of some event type remain on the shared point and it must
                                // stay.
                                if ((1 < count)) {
                                    break;
                                }
                                // Drops the runtime wrapper's reference to the connection point.
                                // The container field is kept, so a later Init can look the point
                                // up again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_ConnectingMachine, but the handler goes into
        /// m_MachineConnectedDelegate, so only MachineConnected calls reach it.
        /// </summary>
        public void add_MachineConnected(_ITcEventViewEvents_MachineConnectedEventHandler handler) {
            lock (this) {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ITcEventViewEvents_SinkHelper sinkHelper = new _ITcEventViewEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MachineConnectedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same search and release rules as remove_ConnectingMachine, matching on
        /// m_MachineConnectedDelegate. The last-sink check still counts sinks of every event type.
        /// </summary>
        public void remove_MachineConnected(_ITcEventViewEvents_MachineConnectedEventHandler handler) {
            lock (this) {
                if ((m_aEventSinkHelpers != null)) {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do {
                            _ITcEventViewEvents_SinkHelper sinkHelper = ((_ITcEventViewEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MachineConnectedDelegate != null) 
                                        && (sinkHelper.m_MachineConnectedDelegate.Equals(handler) != false))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((1 < count)) {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_ConnectingMachine, storing the handler in m_ConnectFailedDelegate; the
        /// handler receives both the computer name and nError.
        /// </summary>
        public void add_ConnectFailed(_ITcEventViewEvents_ConnectFailedEventHandler handler) {
            lock (this) {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ITcEventViewEvents_SinkHelper sinkHelper = new _ITcEventViewEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ConnectFailedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_ConnectingMachine, matching on m_ConnectFailedDelegate: one sink
        /// per call, and the connection point is released only when the list had a single entry.
        /// </summary>
        public void remove_ConnectFailed(_ITcEventViewEvents_ConnectFailedEventHandler handler) {
            lock (this) {
                if ((m_aEventSinkHelpers != null)) {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do {
                            _ITcEventViewEvents_SinkHelper sinkHelper = ((_ITcEventViewEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ConnectFailedDelegate != null) 
                                        && (sinkHelper.m_ConnectFailedDelegate.Equals(handler) != false))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((1 < count)) {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_ConnectingMachine, storing the parameterless handler in
        /// m_ConnectedAllDelegate.
        /// </summary>
        public void add_ConnectedAll(_ITcEventViewEvents_ConnectedAllEventHandler handler) {
            lock (this) {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ITcEventViewEvents_SinkHelper sinkHelper = new _ITcEventViewEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ConnectedAllDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_ConnectingMachine, matching on m_ConnectedAllDelegate.
        /// </summary>
        public void remove_ConnectedAll(_ITcEventViewEvents_ConnectedAllEventHandler handler) {
            lock (this) {
                if ((m_aEventSinkHelpers != null)) {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do {
                            _ITcEventViewEvents_SinkHelper sinkHelper = ((_ITcEventViewEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ConnectedAllDelegate != null) 
                                        && (sinkHelper.m_ConnectedAllDelegate.Equals(handler) != false))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((1 < count)) {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }

        /// <summary>
        /// The cast queries the object for IConnectionPointContainer and throws
        /// InvalidCastException if it lacks it. A null container passes the cast and only fails at
        /// the first add, inside Init.
        /// </summary>
        public _ITcEventViewEvents_EventProvider(object container) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Unadvises every sink still in the list, whatever its event, then releases the connection
        /// point. If no add has run, or every sink was already removed, m_ConnectionPoint is null
        /// and only SuppressFinalize runs, so a second Dispose has no effect. An add after Dispose
        /// calls Init and starts over.
        /// </summary>
        public void Dispose() {
            lock (this) {
                if ((m_ConnectionPoint != null)) {
                    foreach (_ITcEventViewEvents_SinkHelper sinkHelper in m_aEventSinkHelpers) {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Bit flags: each single value is its own power of two, so values combine with bitwise OR. For
    /// example, DISABLECONFIRM | DISABLEDETAILS is 1 | 4 = 5. DISABLEALL, 0xFFFF, sets the low
    /// sixteen bits and so covers all eight single flags. The enum lacks [Flags], so ToString on a
    /// combined value such as 5 prints the number.
    /// </summary>
    public enum __MIDL___MIDL_itf_TcEventViewer_0210_0001 {
        TCEVENTVIEW_NOTHINGDISABLED = 0,
        TCEVENTVIEW_DISABLECONFIRM = 1,
        TCEVENTVIEW_DISABLERESET = 2,
        TCEVENTVIEW_DISABLEDETAILS = 4,
        TCEVENTVIEW_DISABLEDOCLINKS = 8,
        TCEVENTVIEW_DISABLECLEARACTIVEALL = 0x10,
        TCEVENTVIEW_DISABLECLEARLOGGEDALL = 0x20,
        TCEVENTVIEW_DISABLECOMMENT = 0x40,
        TCEVENTVIEW_DISABLEFILTER = 0x80,
        TCEVENTVIEW_DISABLEALL = 0xFFFF,
    }

    /// <summary>
    /// Four modes numbered 0 to 3 with no flag bits, so one value is chosen at a time; the names
    /// are used as spelled.
    /// </summary>
    public enum tagTCEVENTVIEW_DISPLAYMODE {
        TCEVENTVIEW_MODE_ACTVIVE = 0,
        TCEVENTVIEW_MODE_LOGGEGED = 1,
        TCEVENTVIEW_MODE_SNAPSHOT = 2,
        TCEVENTVIEW_MODE_TRACE = 3,
    }

    /// <summary>
    /// Same names and values as the enum above, so casting a value from one to the other through
    /// int keeps its bits unchanged.
    /// </summary>
    public enum TCEVENTVIEW_CONTEXTMENUFLAGS {
        TCEVENTVIEW_NOTHINGDISABLED = 0,
        TCEVENTVIEW_DISABLECONFIRM = 1,
        TCEVENTVIEW_DISABLERESET = 2,
        TCEVENTVIEW_DISABLEDETAILS = 4,
        TCEVENTVIEW_DISABLEDOCLINKS = 8,
        TCEVENTVIEW_DISABLECLEARACTIVEALL = 0x10,
        TCEVENTVIEW_DISABLECLEARLOGGEDALL = 0x20,
        TCEVENTVIEW_DISABLECOMMENT = 0x40,
        TCEVENTVIEW_DISABLEFILTER = 0x80,
        TCEVENTVIEW_DISABLEALL = 0xFFFF,
    }

    /// <summary>
    /// Passed as the first argument of SetFilter on ITcEventView and TcEventViewClass. The values
    /// run 0 to 4, one kind per call, and are not bit flags.
    /// </summary>
    public enum tagTCEVENTVIEW_FILTER {
        TCEVENTVIEW_FILTER_NONE = 0,
        TCEVENTVIEW_FILTER_CLASS = 1,
        TCEVENTVIEW_FILTER_SOURCEID = 2,
        TCEVENTVIEW_FILTER_SOURCENAME = 3,
        TCEVENTVIEW_FILTER_ID = 4,
    }

    /// <summary>
    /// Each sort key has two adjacent values, ascending even and descending odd, so value / 2 gives
    /// the key and value ^ 1 flips the direction. For example, SORT_BY_DATE_ASCENDING 4 ^ 1 = 5,
    /// which is SORT_BY_DATE_DESCENDING.
    /// </summary>
    public enum tagTC_SORTMODE {
        SORT_BY_CLASS_ASCENDING = 0,
        SORT_BY_CLASS_DESCENDING = 1,
        SORT_BY_SOURCE_ASCENDING = 2,
        SORT_BY_SOURCE_DESCENDING = 3,
        SORT_BY_DATE_ASCENDING = 4,
        SORT_BY_DATE_DESCENDING = 5,
        SORT_BY_TIME_ASCENDING = 6,
        SORT_BY_TIME_DESCENDING = 7,
        SORT_BY_EVT_ID_ASCENDING = 8,
        SORT_BY_EVT_ID_DESCENDING = 9,
        SORT_BY_COMPUTER_ASCENDING = 10,
        SORT_BY_COMPUTER_DESCENDING = 11,
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EBEBBB52-E9C3-11D2-9FFD-00E01890498A")]
    [System.Runtime.InteropServices.TypeLibType(4160)]
    public partial interface ITcEventView {

        /// <summary>
        /// ITcEventView has TypeLibType 4160, which is FDual plus FDispatchable, so the runtime
        /// calls its members through vtable slots in declaration order. Adding, removing or
        /// reordering members shifts every later slot even though each DispId stays the same.
        /// DispIds here skip 5, 6 and 10 to 36 and must match the component's.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowLoggedEvents();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowActiveEvents();

        /// <summary>
        /// nIndex and nCode go to the component unchanged; nothing on the managed side checks their
        /// range.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConfirmEvent(int nIndex, int nCode);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetEvent(int nIndex);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SelectEvent(int nEventIndex);

        /// <summary>
        /// The computer name is marshalled as a BSTR; AsyncAddConnection and DeleteConnection take
        /// the same single BSTR argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetSelectedEvent();

        /// <summary>
        /// Three [In] arguments: a BSTR face name, an int size and a 16-bit flags value, each
        /// passed as given.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void putFont([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string faceName, [System.Runtime.InteropServices.In()] int size, [System.Runtime.InteropServices.In()] ushort flags);

        /// <summary>
        /// The marshaller turns the returned BSTR into a managed string and frees the native one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(46)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string getExtendedInfo([System.Runtime.InteropServices.In()] int item);

        /// <summary>
        /// Both int masks are passed unchanged to the component in the order dwRemove, then dwAdd.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(49)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ModifyLVStyle([System.Runtime.InteropServices.In()] int dwRemove, [System.Runtime.InteropServices.In()] int dwAdd);

        /// <summary>
        /// UnmanagedType.Struct marshals Value as a VARIANT, so it may be any object that converts
        /// to one, such as a string or an int. Filter goes as its int value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetFilter(tagTCEVENTVIEW_FILTER Filter, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Value);

        [System.Runtime.InteropServices.DispIdAttribute(52)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AsyncAddConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);
    }

    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("TCEVENTVIEWERLib._ITcEventViewEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("EBEBBB53-E9C3-11D2-9FFD-00E01890498A")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(2)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class TcEventViewClass : ITcEventView, TcEventView, _ITcEventViewEvents_Event {

        /// <summary>
        /// TcEventViewClass is a ComImport class, so new TcEventViewClass() creates the COM object
        /// from the CLSID in its Guid attribute, and each extern member forwards to that object.
        /// ClassInterfaceType.None adds no class interface, and TypeLibType 2 is FCanCreate. The
        /// ComSourceInterfaces string lists _ITcEventViewEvents and ends with two null characters
        /// as the list terminator. The DispIds repeat ITcEventView's.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ShowLoggedEvents();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ShowActiveEvents();

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ConfirmEvent(int nIndex, int nCode);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ResetEvent(int nIndex);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SelectEvent(int nEventIndex);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AddConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DeleteConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetSelectedEvent();

        [System.Runtime.InteropServices.DispIdAttribute(45)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void putFont([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string faceName, [System.Runtime.InteropServices.In()] int size, [System.Runtime.InteropServices.In()] ushort flags);

        [System.Runtime.InteropServices.DispIdAttribute(46)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string getExtendedInfo([System.Runtime.InteropServices.In()] int item);

        [System.Runtime.InteropServices.DispIdAttribute(49)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ModifyLVStyle([System.Runtime.InteropServices.In()] int dwRemove, [System.Runtime.InteropServices.In()] int dwAdd);

        [System.Runtime.InteropServices.DispIdAttribute(50)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetFilter(tagTCEVENTVIEW_FILTER Filter, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Value);

        [System.Runtime.InteropServices.DispIdAttribute(52)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AsyncAddConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("516BD11D-7E04-4422-ACD2-3A45DCBFBF9F")]
    [System.Runtime.InteropServices.TypeLibType(4160)]
    public partial interface ITcEventViewLight {

        /// <summary>
        /// ITcEventViewLight is a shorter interface with its own GUID. It repeats the first eight
        /// members of ITcEventView with the same DispIds. Because it is a separate COM interface, a
        /// cast to it works only if the object answers QueryInterface for this GUID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowLoggedEvents();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowActiveEvents();

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConfirmEvent(int nIndex, int nCode);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetEvent(int nIndex);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SelectEvent(int nEventIndex);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetSelectedEvent();
    }

    [System.Runtime.InteropServices.GuidAttribute("0F039458-0624-43F1-91A0-CA233EAA4104")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(2)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class TcEventViewLightClass : ITcEventViewLight, TcEventViewLight {

        /// <summary>
        /// TcEventViewLightClass is created the same way as TcEventViewClass but from a different
        /// CLSID. It names no source interface, so it declares no events.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ShowLoggedEvents();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ShowActiveEvents();

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ConfirmEvent(int nIndex, int nCode);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ResetEvent(int nIndex);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SelectEvent(int nEventIndex);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AddConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DeleteConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputerName);

        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetSelectedEvent();
    }

    /// <summary>
    /// InterfaceType 2 is InterfaceIsIDispatch, so the source calls these members through
    /// IDispatch::Invoke by DispId; DispIds 1 to 4 must match what the source raises, while member
    /// order does not matter. TypeLibType 4096 is FDispatchable.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(2)]
    [System.Runtime.InteropServices.GuidAttribute("BE5BD285-EA57-4D88-80F2-C64EBDC9B783")]
    [System.Runtime.InteropServices.TypeLibType(4096)]
    public interface _ITcEventViewEvents {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConnectingMachine([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputer);

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MachineConnected([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputer);

        /// <summary>
        /// nError arrives as an [In] int and reaches the ConnectFailed delegate unchanged through
        /// the sink helper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConnectFailed([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputer, [System.Runtime.InteropServices.In()] int nError);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConnectedAll();
    }

    /// <summary>
    /// ComVisible(false) keeps these delegate types out of COM. Their parameters mirror
    /// _ITcEventViewEvents so the sink helper can pass arguments straight through.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITcEventViewEvents_ConnectingMachineEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputer);

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITcEventViewEvents_MachineConnectedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputer);

    /// <summary>
    /// Two parameters, in the same order as ConnectFailed on the events interface: computer name
    /// first, then nError.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITcEventViewEvents_ConnectFailedEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strComputer, [System.Runtime.InteropServices.In()] int nError);

    /// <summary>
    /// No parameters, matching ConnectedAll on the events interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITcEventViewEvents_ConnectedAllEventHandler();
}
