/*
 * Runs three demonstrations one after another on the main thread, each on its own fresh control
 * and backing object. Each one binds the control with AxSite.Attach before it subscribes to events
 * or calls members, because the control's members act on the object attached to it. The view and
 * the light view first get three logged events from Log. The editor gets a configuration of three
 * items, whose indexes the later SelectItem calls rely on.
 */
using System;
using System.Threading;
using AxTCEVENTCONFIGLib;
using AxTCEVENTVIEWERLib;
using TCEVENTCONFIGLib;
using TCEVENTVIEWERLib;
using TcEventLoggerObjects;

namespace EventViewerExample
{
    /// <summary>
    /// Creates AxTcEventView, AxTcEventViewLight and AxEvtCfgEditor, attaches the stand-in objects
    /// where the COM runtime would attach the controls, calls their main members and prints what
    /// comes back and the events that arrive.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The ActiveX wrappers and the COM objects behind them need a single-threaded apartment,
        /// so the thread must be STA before the first control is created.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            ShowEventView();
            ShowEventViewLight();
            EditConfiguration();
        }

        private static void ShowEventView()
        {
            Console.WriteLine("AxTcEventView");
            AxTcEventView view = new AxTcEventView();
            TcEventViewObject viewObject = new TcEventViewObject();
            AxSite.Attach(view, viewObject);
            // The wait has no timeout, so each WaitOne returns only after ConnectedAll is raised.
            // Because an AutoResetEvent resets after it releases one wait, the second WaitOne
            // needs a new ConnectedAll and is not released by the first one.
            AutoResetEvent connectedAll = new AutoResetEvent(false);
            view.ConnectingMachine += (sender, e) => Console.WriteLine("  event ConnectingMachine " + e.strComputer);
            view.MachineConnected += (sender, e) => Console.WriteLine("  event MachineConnected " + e.strComputer);
            view.ConnectFailed += (sender, e) => Console.WriteLine("  event ConnectFailed " + e.strComputer + ", error " + e.nError);
            view.ConnectedAll += (sender, e) => { Console.WriteLine("  event ConnectedAll"); connectedAll.Set(); };
            Log(viewObject);

            Console.WriteLine("AddConnection(localhost)");
            view.AddConnection("localhost");
            connectedAll.WaitOne();
            Console.WriteLine("AsyncAddConnection(plc.invalid)");
            // Names under .invalid are reserved and never resolve, so a real lookup of this host
            // cannot succeed.
            view.AsyncAddConnection("plc.invalid");
            connectedAll.WaitOne();

            view.LangId = 1031;
            view.MaxEvents = 100;
            view.DisplayComputerName = true;
            view.DisplayEventId = true;
            view.ColWidthMsg = 300;
            view.SortMode = tagTC_SORTMODE.SORT_BY_DATE_DESCENDING;
            // DisableMenuItems is an int, so the flag is cast, and several flags could be joined
            // with | into one value.
            view.DisableMenuItems = (int)TCEVENTVIEW_CONTEXTMENUFLAGS.TCEVENTVIEW_DISABLECOMMENT;
            view.putFont("Arial", 9, 0);
            Console.WriteLine("LangId {0}, MaxEvents {1}, DisplayComputerName {2}, ColWidthMsg {3}, SortMode {4}, DisableMenuItems {5}",
                view.LangId, view.MaxEvents, view.DisplayComputerName, view.ColWidthMsg, view.SortMode, view.DisableMenuItems);

            Console.WriteLine("ShowActiveEvents()");
            view.ShowActiveEvents();
            // The count is read from the rows the backing object holds after the last Show or
            // filter call. Print then asks getExtendedInfo for each index from 0 to count - 1.
            Print(view, viewObject.Shown.Count);
            Console.WriteLine("SetFilter(CLASS, 1)");
            view.SetFilter(tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_CLASS, 1);
            Print(view, viewObject.Shown.Count);
            view.SelectEvent(0);
            Console.WriteLine("SelectEvent(0): GetSelectedEvent() = " + view.GetSelectedEvent());
            // GetSelectedEvent is read again for ConfirmEvent and for ResetEvent, so both act on
            // whatever SelectEvent(0) left selected.
            view.ConfirmEvent(view.GetSelectedEvent(), 1);
            view.ResetEvent(view.GetSelectedEvent());
            Console.WriteLine("ConfirmEvent(0, 1), ResetEvent(0): " + view.getExtendedInfo(0));
            // With the NONE filter, null is passed as the filter value, which the object parameter
            // accepts.
            view.SetFilter(tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_NONE, null);
            Console.WriteLine("SetFilter(NONE), ShowActiveEvents()");
            view.ShowActiveEvents();
            Print(view, viewObject.Shown.Count);
            view.ShowLoggedEvents();
            Console.WriteLine("ShowLoggedEvents(): Mode " + view.Mode);
            Print(view, viewObject.Shown.Count);
        }

        private static void ShowEventViewLight()
        {
            Console.WriteLine("AxTcEventViewLight");
            AxTcEventViewLight light = new AxTcEventViewLight();
            TcEventViewLightObject lightObject = new TcEventViewLightObject();
            AxSite.Attach(light, lightObject);
            Log(lightObject);
            light.AddConnection("localhost");
            light.DisplayTitlebar = false;
            light.DisplayMsg = true;
            light.ColWidthSource = 120;
            Console.WriteLine("DisplayTitlebar {0}, DisplayMsg {1}, ColWidthSource {2}", light.DisplayTitlebar, light.DisplayMsg, light.ColWidthSource);
            Console.WriteLine("ShowActiveEvents()");
            light.ShowActiveEvents();
            // The light view is printed from lightObject.Shown directly instead of through
            // getExtendedInfo.
            for (int i = 0; i < lightObject.Shown.Count; i++)
            {
                Console.WriteLine("  " + lightObject.Shown[i]);
            }
            light.SelectEvent(1);
            Console.WriteLine("SelectEvent(1): GetSelectedEvent() = " + light.GetSelectedEvent());
            light.ConfirmEvent(1, 7);
            // Shown[1] needs at least two shown rows; with Log's three events, ShowActiveEvents is
            // expected to provide them.
            Console.WriteLine("ConfirmEvent(1, 7): " + lightObject.Shown[1]);
        }

        private static void EditConfiguration()
        {
            Console.WriteLine("AxEvtCfgEditor");
            EvtConfigurationObject configuration = new EvtConfigurationObject();
            // The item order fixes the indexes used below: Items[1] is the event and Items[2] is
            // the link.
            configuration.Items.AddRange(new object[] { "source PLC", "event 1 Overtemperature", "link help.html" });
            AxEvtCfgEditor editor = new AxEvtCfgEditor();
            EvtCfgEditorObject editorObject = new EvtCfgEditorObject(configuration);
            AxSite.Attach(editor, editorObject);
            // oldItem is null on the first selection change, which the ?? replaces with "(none)".
            editor.SelChanged += (sender, e) => Console.WriteLine("  event SelChanged {0} -> {1}, {2}, language {3}",
                e.oldItem ?? "(none)", e.newItem, e.newType, e.langId);

            // GetConfiguration returns object, and the cast throws InvalidCastException if the
            // editor hands back another type. Printing shown.Items again after Paste shows what
            // the editor changed.
            EvtConfigurationObject shown = (EvtConfigurationObject)editor.GetConfiguration();
            Console.WriteLine("GetConfiguration(): " + string.Join(", ", shown.Items));
            Console.WriteLine("CanCopy {0}, CanPaste {1}", editor.CanCopy, editor.CanPaste);
            Console.WriteLine("SelectItem(event 1 Overtemperature, TYPE_EVT, 1033)");
            editor.SelectItem(configuration.Items[1], EVTCFGEDITOR_ITEMTYPES.TYPE_EVT, 1033);
            editor.ExpandSelection();
            Console.WriteLine("ExpandSelection(): expanded " + string.Join(", ", editorObject.Expanded));
            Console.WriteLine("Copy()");
            editor.Copy();
            Console.WriteLine("CanCopy {0}, CanPaste {1}", editor.CanCopy, editor.CanPaste);
            Console.WriteLine("SelectItem(link help.html)");
            // Only the item is passed, so the item type and the language are left to the method's
            // defaults.
            editor.SelectItem(configuration.Items[2]);
            Console.WriteLine("Paste()");
            editor.Paste();
            object item;
            EVTCFGEDITOR_ITEMTYPES type;
            int langId;
            editor.GetSelectedItem(out item, out type, out langId);
            Console.WriteLine("GetSelectedItem(): {0}, {1}, language {2}", item, type, langId);
            Console.WriteLine("GetConfiguration(): " + string.Join(", ", shown.Items));
            editor.Redraw = 0;
            Console.WriteLine("Redraw " + editor.Redraw);
        }

        /// <summary>
        /// What the event loggers hold: two events of this computer and one of another.
        /// </summary>
        private static void Log(TcEventViewObject view)
        {
            // now is read once, so the times are 5 minutes back, 2 minutes back and now from the
            // same instant. By date the order is Overtemperature, Fan speed low, Not reachable,
            // and SORT_BY_DATE_DESCENDING lists them the other way round.
            DateTime now = DateTime.Now;
            view.Logged.Add(new LoggedEvent { Computer = "localhost", SourceId = 100, SourceName = "PLC", Id = 1, Class = 1, Message = "Overtemperature", Time = now.AddMinutes(-5) });
            view.Logged.Add(new LoggedEvent { Computer = "localhost", SourceId = 200, SourceName = "Drive", Id = 7, Class = 2, Message = "Fan speed low", Time = now.AddMinutes(-2) });
            view.Logged.Add(new LoggedEvent { Computer = "plc.invalid", SourceId = 100, SourceName = "PLC", Id = 3, Class = 1, Message = "Not reachable", Time = now });
        }

        private static void Print(AxTcEventView view, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Console.WriteLine("  getExtendedInfo({0}): {1}", i, view.getExtendedInfo(i));
            }
        }
    }
}
