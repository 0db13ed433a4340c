// Stand-in for the event viewer controls (TcEventViewClass, CLSID EBEBBB53-E9C3-11D2-9FFD-00E01890498A,
// and TcEventViewLightClass, CLSID 0F039458-0624-43F1-91A0-CA233EAA4104) and the event loggers they
// connect to: settings, connections and logged events are kept in
// memory, a connection succeeds when the computer name resolves, and the _ITcEventViewEvents
// notifications are raised as .NET events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TCEVENTVIEWERLib;

namespace TcEventLoggerObjects
{
    /// <summary>
    /// One event held by the logger of a computer.
    /// </summary>
    public class LoggedEvent
    {
        public string Computer;
        public int SourceId;
        public string SourceName;
        public int Id;
        public int Class;
        public string Message;
        public DateTime Time;
        public bool Confirmed;
        public int ConfirmCode;
        public bool Reset;

        public override string ToString()
        {
            string state = Reset ? "reset" : "active";
            if (Confirmed)
            {
                state += ", confirmed (code " + ConfirmCode + ")";
            }
            return string.Format("{0}: {1} ({2}) event {3}, class {4}, {5:yyyy-MM-dd HH:mm:ss}, {6}: {7}",
                Computer, SourceName, SourceId, Id, Class, Time, state, Message);
        }
    }

    public class TcEventViewObject : TcEventView
    {
        private readonly List<string> connections = new List<string>();
        private List<LoggedEvent> shown = new List<LoggedEvent>();
        private tagTCEVENTVIEW_FILTER filter;
        private object filterValue;
        private int selected = -1;
        private int connecting;

        /// <summary>
        /// The events that the loggers of all computers hold; only those of connected computers
        /// are shown.
        /// </summary>
        public readonly List<LoggedEvent> Logged = new List<LoggedEvent>();

        public string FontFace;
        public int FontSize;
        public ushort FontFlags;
        public int ListViewStyle;

        public event _ITcEventViewEvents_ConnectingMachineEventHandler ConnectingMachine;
        public event _ITcEventViewEvents_MachineConnectedEventHandler MachineConnected;
        public event _ITcEventViewEvents_ConnectFailedEventHandler ConnectFailed;
        public event _ITcEventViewEvents_ConnectedAllEventHandler ConnectedAll;

        public int LangId { get; set; }
        public int DisableMenuItems { get; set; }
        public bool DisplayComputerName { get; set; }
        public bool DisplayEventId { get; set; }
        public uint AlarmTextColor { get; set; }
        public uint WarningTextColor { get; set; }
        public uint InstructionTextColor { get; set; }
        public uint ParamErrorTextColor { get; set; }
        public uint StateInfoTextColor { get; set; }
        public uint HintTextColor { get; set; }
        public uint MessageTextColor { get; set; }
        public uint MaintenanceTextColor { get; set; }
        public uint UndefTextColor { get; set; }
        public uint BackgroundColor { get; set; }
        public int ColWidthClass { get; set; }
        public int ColWidthMustCon { get; set; }
        public int ColWidthState { get; set; }
        public int ColWidthSource { get; set; }
        public int ColWidthDate { get; set; }
        public int ColWidthTime { get; set; }
        public int ColWidthEventId { get; set; }
        public int ColWidthComputer { get; set; }
        public int ColWidthMsg { get; set; }
        public bool DisplayClass { get; set; }
        public bool DisplayMustCon { get; set; }
        public bool DisplayState { get; set; }
        public bool DisplaySource { get; set; }
        public bool DisplayDate { get; set; }
        public bool DisplayTime { get; set; }
        public bool DisplayMsg { get; set; }
        public tagTCEVENTVIEW_DISPLAYMODE Mode { get; set; }
        /// <summary>
        /// The most events shown; 0 shows all.
        /// </summary>
        public int MaxEvents { get; set; }
        public bool DisplayTitlebar { get; set; }
        public bool DisplayUserComment { get; set; }
        public bool DisableContextMenu { get; set; }
        public bool DisableScrollbars { get; set; }
        public tagTC_SORTMODE SortMode { get; set; }
        public bool UseExternalLanguageResource { get; set; }
        public bool AutoConnectLocal { get; set; }

        /// <summary>
        /// The events of the current view, in the order logged.
        /// </summary>
        public IList<LoggedEvent> Shown
        {
            get { return shown; }
        }

        public void AddConnection(string strComputerName)
        {
            Interlocked.Increment(ref connecting);
            Connect(strComputerName);
        }

        public void AsyncAddConnection(string strComputerName)
        {
            Interlocked.Increment(ref connecting);
            // In this stub the notifications of an asynchronous connection come from a thread-pool
            // thread, unlike the ActiveX control, which raises its events on the thread that owns
            // it.
            ThreadPool.QueueUserWorkItem(state => Connect(strComputerName));
        }

        private void Connect(string computer)
        {
            ConnectingMachine?.Invoke(computer);
            try
            {
                Dns.GetHostAddresses(computer);
                lock (connections)
                {
                    if (!connections.Contains(computer))
                    {
                        connections.Add(computer);
                    }
                }
                MachineConnected?.Invoke(computer);
            }
            catch (SocketException e)
            {
                ConnectFailed?.Invoke(computer, e.ErrorCode);
            }
            if (Interlocked.Decrement(ref connecting) == 0)
            {
                ConnectedAll?.Invoke();
            }
        }

        public void DeleteConnection(string strComputerName)
        {
            lock (connections)
            {
                connections.Remove(strComputerName);
            }
            Refresh();
        }

        public void ShowActiveEvents()
        {
            Mode = tagTCEVENTVIEW_DISPLAYMODE.TCEVENTVIEW_MODE_ACTVIVE;
            Refresh();
        }

        public void ShowLoggedEvents()
        {
            Mode = tagTCEVENTVIEW_DISPLAYMODE.TCEVENTVIEW_MODE_LOGGEGED;
            Refresh();
        }

        public void SetFilter(tagTCEVENTVIEW_FILTER Filter, object Value)
        {
            filter = Filter;
            filterValue = Value;
            Refresh();
        }

        private bool Passes(LoggedEvent e)
        {
            switch (filter)
            {
                case tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_CLASS: return e.Class == Convert.ToInt32(filterValue);
                case tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_SOURCEID: return e.SourceId == Convert.ToInt32(filterValue);
                case tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_SOURCENAME: return e.SourceName == Convert.ToString(filterValue);
                case tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_ID: return e.Id == Convert.ToInt32(filterValue);
                default: return true;
            }
        }

        /// <summary>
        /// Rebuilds the view: the events of connected computers that pass the filter, in the
        /// active view only those not reset. The selection is cleared.
        /// </summary>
        private void Refresh()
        {
            bool active = Mode == tagTCEVENTVIEW_DISPLAYMODE.TCEVENTVIEW_MODE_ACTVIVE;
            lock (connections)
            {
                IEnumerable<LoggedEvent> view = Logged.Where(e => connections.Contains(e.Computer) && !(active && e.Reset) && Passes(e));
                shown = (MaxEvents > 0 ? view.Take(MaxEvents) : view).ToList();
            }
            selected = -1;
        }

        public void SelectEvent(int nEventIndex)
        {
            selected = nEventIndex;
        }

        public int GetSelectedEvent()
        {
            return selected;
        }

        public void ConfirmEvent(int nIndex, int nCode)
        {
            shown[nIndex].Confirmed = true;
            shown[nIndex].ConfirmCode = nCode;
        }

        public void ResetEvent(int nIndex)
        {
            shown[nIndex].Reset = true;
        }

        public string getExtendedInfo(int item)
        {
            return shown[item].ToString();
        }

        public void putFont(string faceName, int size, ushort flags)
        {
            FontFace = faceName;
            FontSize = size;
            FontFlags = flags;
        }

        public void ModifyLVStyle(int dwRemove, int dwAdd)
        {
            ListViewStyle = (ListViewStyle & ~dwRemove) | dwAdd;
        }
    }

    /// <summary>
    /// The light view: the same view with fewer settings, whose wrapper takes no notifications.
    /// </summary>
    public class TcEventViewLightObject : TcEventViewObject, TcEventViewLight
    {
    }
}
