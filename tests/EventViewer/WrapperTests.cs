/*
 * Checks that the AxHost wrappers forward method calls and property writes to the control attached
 * through AxSite.Attach, and raise the control's events as their own. Each test builds a wrapper
 * and its control, attaches them, drives the wrapper, then asserts on the control's recorded state
 * and on the events the handlers collected. Handlers are subscribed before any call so that no
 * event is missed.
 */
using System.Collections.Generic;
using AxTCEVENTCONFIGLib;
using AxTCEVENTVIEWERLib;
using TCEVENTCONFIGLib;
using TCEVENTVIEWERLib;
using TcEventLoggerObjects;
using Xunit;

namespace Tests.EventViewer
{
    // The AxHost wrappers over the stand-in controls, attached as the COM runtime would attach them.
    public class WrapperTests
    {
        [Fact]
        public void EventViewForwardsCallsPropertiesAndConnectionEvents()
        {
            AxTcEventView view = new AxTcEventView();
            TcEventViewObject control = new TcEventViewObject();
            AxSite.Attach(view, control);
            List<string> seen = new List<string>();
            // Each handler appends a tagged line, so the seen list records the order in which the
            // events fire.
            view.ConnectingMachine += (sender, e) => seen.Add("connecting " + e.strComputer);
            view.MachineConnected += (sender, e) => seen.Add("connected " + e.strComputer);
            view.ConnectFailed += (sender, e) => seen.Add("failed " + e.strComputer + " " + e.nError);
            // Checks that ConnectedAll reaches the handler with the wrapper itself as the sender.
            view.ConnectedAll += (sender, e) => seen.Add(sender == view ? "all" : "all from another sender");
            // There are two logged events, of classes 1 and 2, so the class filter set below has
            // an event to drop.
            control.Logged.Add(new LoggedEvent { Computer = "localhost", Id = 1, Class = 1 });
            control.Logged.Add(new LoggedEvent { Computer = "localhost", Id = 2, Class = 2 });

            view.AddConnection("localhost");
            view.AddConnection("plc.invalid");
            view.SetFilter(tagTCEVENTVIEW_FILTER.TCEVENTVIEW_FILTER_CLASS, 2);
            view.ShowActiveEvents();
            view.MaxEvents = 50;
            view.SortMode = tagTC_SORTMODE.SORT_BY_TIME_DESCENDING;

            // Each AddConnection fires connecting, then either connected or failed (here with
            // error 11001), then ConnectedAll.
            Assert.Equal(new[] { "connecting localhost", "connected localhost", "all", "connecting plc.invalid", "failed plc.invalid 11001", "all" }, seen);
            // Only the class 2 event, Id 2, passes the class filter, so exactly one event is
            // shown.
            Assert.Equal(2, Assert.Single(control.Shown).Id);
            Assert.Equal(50, view.MaxEvents);
            Assert.Equal(tagTC_SORTMODE.SORT_BY_TIME_DESCENDING, view.SortMode);
        }

        [Fact]
        public void EventViewLightForwardsCallsAndProperties()
        {
            AxTcEventViewLight light = new AxTcEventViewLight();
            TcEventViewLightObject control = new TcEventViewLightObject();
            AxSite.Attach(light, control);

            light.AddConnection("localhost");
            light.ShowLoggedEvents();
            light.DisplayTitlebar = true;

            Assert.Equal(tagTCEVENTVIEW_DISPLAYMODE.TCEVENTVIEW_MODE_LOGGEGED, control.Mode);
            Assert.True(light.DisplayTitlebar);
        }

        [Fact]
        public void EditorForwardsCallsPropertiesAndSelectionChanges()
        {
            EvtConfigurationObject configuration = new EvtConfigurationObject();
            configuration.Items.AddRange(new object[] { "source", "event" });
            AxEvtCfgEditor editor = new AxEvtCfgEditor();
            // The editor's control holds this configuration, so GetConfiguration must return this
            // same instance.
            AxSite.Attach(editor, new EvtCfgEditorObject(configuration));
            List<_IEvtEditorEvents_SelChangedEvent> seen = new List<_IEvtEditorEvents_SelChangedEvent>();
            editor.SelChanged += (sender, e) => seen.Add(e);

            editor.SelectItem("event", EVTCFGEDITOR_ITEMTYPES.TYPE_EVT, 1033);
            editor.Copy();
            editor.SelectItem("source");
            editor.Paste();
            editor.Redraw = 0;

            Assert.Same(configuration, editor.GetConfiguration());
            // Paste adds a second "event" after the copied one instead of replacing the selected
            // "source".
            Assert.Equal(new object[] { "source", "event", "event" }, configuration.Items);
            Assert.Equal(3, seen.Count);
            // The third change has "source" as its old item, so it comes after the second
            // SelectItem, and it carries the type and language of the copied item.
            Assert.Equal("source", seen[2].oldItem);
            Assert.Equal(EVTCFGEDITOR_ITEMTYPES.TYPE_EVT, seen[2].newType);
            Assert.Equal(1033, seen[2].langId);
            Assert.Equal(0, editor.Redraw);
        }
    }
}
