/*
 * Declares the events and properties of the TcEventView and TcEventViewLight COM views for .NET
 * callers. The interfaces fix each property's DispId and type, and the classes declare the same
 * members as virtual extern, with bodies that the runtime supplies. The coclass interfaces let
 * "new" on an interface create the matching class. A handler added through
 * _ITcEventViewEvents_Event goes to _ITcEventViewEvents_EventProvider, which passes it to its add_
 * method; -= goes the same way to remove_. A property keeps one DispId in its interface and in its
 * class, and the two views differ at DispIds 44 and 45.
 */
namespace TCEVENTVIEWERLib {

    using System.Runtime.InteropServices;
    using System;

    /// <summary>
    /// The .NET form of the outgoing interface _ITcEventViewEvents. ComEventInterface names the
    /// provider that turns += and -= on these events into Advise and Unadvise on the COM object.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_ITcEventViewEvents), typeof(_ITcEventViewEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface _ITcEventViewEvents_Event {
        /// <summary>
        /// A += on this event made through a TcEventView reference is turned by ComEventInterface
        /// into a call of the provider's explicit ConnectingMachine accessor, which passes it on to
        /// add_ConnectingMachine.
        /// </summary>
        event _ITcEventViewEvents_ConnectingMachineEventHandler ConnectingMachine;

        /// <summary>
        /// A -= hands the given delegate to remove_MachineConnected, so keep the delegate that was
        /// added in order to remove it later.
        /// </summary>
        event _ITcEventViewEvents_MachineConnectedEventHandler MachineConnected;

        /// <summary>
        /// A handler must match _ITcEventViewEvents_ConnectFailedEventHandler exactly, because the
        /// delegate type is fixed by the source interface.
        /// </summary>
        event _ITcEventViewEvents_ConnectFailedEventHandler ConnectFailed;

        /// <summary>
        /// TcEventViewLight does not extend _ITcEventViewEvents_Event, so ConnectedAll and the
        /// other three events are reachable only on TcEventView.
        /// </summary>
        event _ITcEventViewEvents_ConnectedAllEventHandler ConnectedAll;
    }

    /// <summary>
    /// Coclass interface: it carries the GUID of the default interface ITcEventView, and CoClass
    /// lets "new TcEventView()" create a TcEventViewClass.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EBEBBB52-E9C3-11D2-9FFD-00E01890498A")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(TcEventViewClass))]
    public interface TcEventView : ITcEventView, _ITcEventViewEvents_Event {
    }

    /// <summary>
    /// Coclass interface of TcEventViewLightClass, with the GUID of ITcEventViewLight. The light
    /// view has no outgoing interface, so there are no events here.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("516BD11D-7E04-4422-ACD2-3A45DCBFBF9F")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(TcEventViewLightClass))]
    public interface TcEventViewLight : ITcEventViewLight {
    }

    /// <summary>
    /// The properties of ITcEventView, read and written by AxTcEventView with these DispIds. The
    /// colours are OLE_COLOR values (0x00BBGGRR). Their vtable slots among the methods are not
    /// known, which matters only when the interface is called through its vtable.
    /// </summary>
    public partial interface ITcEventView {

        /// <summary>
        /// DispId 5 is the same in ITcEventViewLight and in both classes, so a call by this number
        /// reaches LangId on either view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int LangId {
            // No range check happens on the .NET side; the int goes to the COM object as it is.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableMenuItems is an int, unlike the bool properties DisableContextMenu (42) and
        /// DisableScrollbars (43), so it can carry more than two values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int DisableMenuItems {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayComputerName (10) and DisplayEventId (11) sit apart from the column flags 30 to
        /// 36, although their widths, ColWidthComputer and ColWidthEventId, sit among the widths at
        /// 28 and 27.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        bool DisplayComputerName {
            // Under default COM interop marshaling a bool crosses as VARIANT_BOOL, where true is
            // -1 rather than 1.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DispId 11 is the same in both interfaces and both classes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        bool DisplayEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Pure red is 0x000000FF and pure blue is 0x00FF0000. ColorTranslator.ToOle gives this
        /// layout from a System.Drawing.Color, cast to uint, but for a system colour it returns a
        /// value with the top bit set instead of RGB bytes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint AlarmTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Orange (R 255, G 165, B 0) becomes 0x0000A5FF, with red in the lowest byte.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint WarningTextColor {
            // ComAliasName does not change the marshaling; it only records the alias name of the
            // type for tools that read the metadata, and the value still travels as a 32-bit
            // unsigned int.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// The colours take one DispId each, from 12 to 20, all uint.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint InstructionTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Color.FromArgb(0x12, 0x34, 0x56) becomes 0x00563412: red moves to the lowest byte and
        /// blue to the third.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint ParamErrorTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// StateInfoTextColor has DispId 16 in the colour block.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint StateInfoTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// HintTextColor has DispId 17.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint HintTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MessageTextColor has DispId 18.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint MessageTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MaintenanceTextColor has DispId 19.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint MaintenanceTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// UndefTextColor, at 20, closes the colour block. ITcEventViewLight has none of DispIds 12
        /// to 20, so these colours can be set only on the full view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint UndefTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// For Class to Time, column width n pairs with display flag n+9: ColWidthClass 21 with
        /// DisplayClass 30 and ColWidthTime 26 with DisplayTime 35. ColWidthMsg 29 pairs with
        /// DisplayMsg 36 and breaks that step.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        int ColWidthClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMustCon 22 pairs with DisplayMustCon 31.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        int ColWidthMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthState 23 pairs with DisplayState 32.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        int ColWidthState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthSource 24 pairs with DisplaySource 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        int ColWidthSource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthDate 25 pairs with DisplayDate 34.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        int ColWidthDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthTime 26 pairs with DisplayTime 35.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        int ColWidthTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthEventId 27 pairs with DisplayEventId, which sits at DispId 11 outside the flag
        /// block.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        int ColWidthEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthComputer 28 pairs with DisplayComputerName at DispId 10.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        int ColWidthComputer {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMsg 29 is the last width; the next number, 30, starts the flags.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        int ColWidthMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Flags 30 to 36 follow the order of widths 21 to 29, without EventId and Computer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        bool DisplayClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMustCon has DispId 31.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        bool DisplayMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayState has DispId 32.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        bool DisplayState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplaySource has DispId 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        bool DisplaySource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayDate has DispId 34.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        bool DisplayDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTime has DispId 35.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        bool DisplayTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMsg, at 36, is the last flag of the block; DispId 37 is not given to any property
        /// here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        bool DisplayMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// An enum crosses as its underlying integer, so an int cast to tagTCEVENTVIEW_DISPLAYMODE
        /// that is not one of its members still reaches the COM object unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        tagTCEVENTVIEW_DISPLAYMODE Mode {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MaxEvents keeps DispId 39 in both interfaces; it is an int with no check on the .NET
        /// side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        int MaxEvents {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTitlebar is 40 here but 44 in ITcEventViewLight, so code that calls it by number
        /// has to pick the number by view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        bool DisplayTitlebar {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayUserComment (41) exists only on the full view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        bool DisplayUserComment {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableContextMenu keeps DispId 42, and DisableScrollbars 43, in the light interface
        /// too.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        bool DisableContextMenu {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(43)]
        bool DisableScrollbars {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ITcEventViewLight gives DispId 44 to DisplayTitlebar, so a call by 44 reaches a sort
        /// mode here and a bool on the light view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        tagTC_SORTMODE SortMode {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// UseExternalLanguageResource (47) has no counterpart in ITcEventViewLight.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(47)]
        bool UseExternalLanguageResource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// BackgroundColor uses the same 0x00BBGGRR layout as the text colours: white is 0x00FFFFFF
        /// and black is 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(48)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        uint BackgroundColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// AutoConnectLocal is 51 here and 45 in ITcEventViewLight.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        bool AutoConnectLocal {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }

    /// <summary>
    /// The properties and events that TcEventViewClass forwards to the COM object.
    /// </summary>
    public partial class TcEventViewClass {

        /// <summary>
        /// A virtual extern event has no C# body, so the runtime supplies its add and remove. The
        /// delegate type is the one in _ITcEventViewEvents_Event, so a handler fits both.
        /// </summary>
        public virtual extern event _ITcEventViewEvents_ConnectingMachineEventHandler ConnectingMachine;

        /// <summary>
        /// MachineConnected uses the same delegate type as the interface event of that name.
        /// </summary>
        public virtual extern event _ITcEventViewEvents_MachineConnectedEventHandler MachineConnected;

        /// <summary>
        /// ConnectFailed uses the same delegate type as the interface event of that name.
        /// </summary>
        public virtual extern event _ITcEventViewEvents_ConnectFailedEventHandler ConnectFailed;

        /// <summary>
        /// ConnectedAll uses the same delegate type as the interface event of that name.
        /// </summary>
        public virtual extern event _ITcEventViewEvents_ConnectedAllEventHandler ConnectedAll;

        /// <summary>
        /// Each class property is virtual extern with accessors marked InternalCall, so its body
        /// comes from the runtime and a derived class may override it. Its DispId must stay equal
        /// to the one in ITcEventView.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern int LangId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DispId 6 matches ITcEventView.DisableMenuItems.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern int DisableMenuItems {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DispId 10 matches the interface; change both together.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern bool DisplayComputerName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DispId 11 matches the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern bool DisplayEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// The colour properties of the class keep the interface's DispIds 12 to 20 and its
        /// ComAliasName.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint AlarmTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// WarningTextColor has DispId 13, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint WarningTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// InstructionTextColor has DispId 14, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint InstructionTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ParamErrorTextColor has DispId 15, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint ParamErrorTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// StateInfoTextColor has DispId 16, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint StateInfoTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// HintTextColor has DispId 17, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint HintTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MessageTextColor has DispId 18, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint MessageTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MaintenanceTextColor has DispId 19, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint MaintenanceTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// UndefTextColor has DispId 20, as in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint UndefTextColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// The widths keep DispIds 21 to 29, the same as ITcEventView and ITcEventViewLight.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        public virtual extern int ColWidthClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMustCon has DispId 22.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        public virtual extern int ColWidthMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthState has DispId 23.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual extern int ColWidthState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthSource has DispId 24.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual extern int ColWidthSource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthDate has DispId 25.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        public virtual extern int ColWidthDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthTime has DispId 26.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual extern int ColWidthTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthEventId has DispId 27.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        public virtual extern int ColWidthEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthComputer has DispId 28.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        public virtual extern int ColWidthComputer {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMsg has DispId 29.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        public virtual extern int ColWidthMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// The flags keep DispIds 30 to 36.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        public virtual extern bool DisplayClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMustCon has DispId 31.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual extern bool DisplayMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayState has DispId 32.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        public virtual extern bool DisplayState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplaySource has DispId 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        public virtual extern bool DisplaySource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayDate has DispId 34.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        public virtual extern bool DisplayDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTime has DispId 35.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        public virtual extern bool DisplayTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMsg has DispId 36.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual extern bool DisplayMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Mode uses the same enum type and DispId 38 as the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        public virtual extern tagTCEVENTVIEW_DISPLAYMODE Mode {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MaxEvents has DispId 39.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual extern int MaxEvents {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DispId 40 is the full view's number for DisplayTitlebar; TcEventViewLightClass uses 44.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        public virtual extern bool DisplayTitlebar {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayUserComment has DispId 41 and exists only on this class and its interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        public virtual extern bool DisplayUserComment {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableContextMenu has DispId 42.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        public virtual extern bool DisableContextMenu {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableScrollbars has DispId 43.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual extern bool DisableScrollbars {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// SortMode has DispId 44, the number that the light class gives DisplayTitlebar.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        public virtual extern tagTC_SORTMODE SortMode {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// UseExternalLanguageResource has DispId 47.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(47)]
        public virtual extern bool UseExternalLanguageResource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// BackgroundColor has DispId 48 and carries the same ComAliasName as the text colours.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(48)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual extern uint BackgroundColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// AutoConnectLocal has DispId 51 here and 45 on the light class.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        public virtual extern bool AutoConnectLocal {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }

    /// <summary>
    /// The properties of ITcEventViewLight, read and written by AxTcEventViewLight. DisplayTitlebar
    /// and AutoConnectLocal have other DispIds here (44, 45) than in ITcEventView.
    /// </summary>
    public partial interface ITcEventViewLight {

        /// <summary>
        /// The light interface keeps the full view's DispId for every property it shares except
        /// DisplayTitlebar and AutoConnectLocal.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int LangId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableMenuItems has DispId 6 on both views.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int DisableMenuItems {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayComputerName has DispId 10 on both views.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        bool DisplayComputerName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayEventId has DispId 11 on both views.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        bool DisplayEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// The light interface has no colour properties, so after the two display flags at 10 and
        /// 11 it goes straight to the widths at 21.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        int ColWidthClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMustCon has DispId 22.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        int ColWidthMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthState has DispId 23.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        int ColWidthState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthSource has DispId 24.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        int ColWidthSource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthDate has DispId 25.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        int ColWidthDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthTime has DispId 26.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        int ColWidthTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthEventId has DispId 27.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        int ColWidthEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthComputer has DispId 28.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        int ColWidthComputer {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMsg has DispId 29.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        int ColWidthMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayClass has DispId 30, the same as on the full view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        bool DisplayClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMustCon has DispId 31.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        bool DisplayMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayState has DispId 32.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        bool DisplayState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplaySource has DispId 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        bool DisplaySource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayDate has DispId 34.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        bool DisplayDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTime has DispId 35.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        bool DisplayTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMsg has DispId 36.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        bool DisplayMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Mode uses the same enum and DispId 38 as the full view.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        tagTCEVENTVIEW_DISPLAYMODE Mode {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MaxEvents has DispId 39.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        int MaxEvents {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableContextMenu has DispId 42.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        bool DisableContextMenu {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableScrollbars has DispId 43.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        bool DisableScrollbars {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTitlebar takes 44 here, the number that ITcEventView gives SortMode; the light
        /// interface has no SortMode.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        bool DisplayTitlebar {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// AutoConnectLocal takes 45 here; ITcEventView gives that number to no property and uses
        /// 51 for AutoConnectLocal.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        bool AutoConnectLocal {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }

    public partial class TcEventViewLightClass {

        /// <summary>
        /// Each member of the light class is virtual extern, with a runtime-supplied body, and
        /// carries the DispId of the same member in ITcEventViewLight.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern int LangId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableMenuItems has DispId 6.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern int DisableMenuItems {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayComputerName has DispId 10.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern bool DisplayComputerName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayEventId has DispId 11.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern bool DisplayEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthClass has DispId 21.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        public virtual extern int ColWidthClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMustCon has DispId 22.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        public virtual extern int ColWidthMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthState has DispId 23.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual extern int ColWidthState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthSource has DispId 24.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual extern int ColWidthSource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthDate has DispId 25.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        public virtual extern int ColWidthDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthTime has DispId 26.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual extern int ColWidthTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthEventId has DispId 27.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        public virtual extern int ColWidthEventId {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthComputer has DispId 28.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        public virtual extern int ColWidthComputer {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// ColWidthMsg has DispId 29.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        public virtual extern int ColWidthMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayClass has DispId 30.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        public virtual extern bool DisplayClass {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMustCon has DispId 31.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual extern bool DisplayMustCon {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayState has DispId 32.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        public virtual extern bool DisplayState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplaySource has DispId 33.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        public virtual extern bool DisplaySource {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayDate has DispId 34.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        public virtual extern bool DisplayDate {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTime has DispId 35.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        public virtual extern bool DisplayTime {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayMsg has DispId 36.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual extern bool DisplayMsg {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// Mode has DispId 38.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        public virtual extern tagTCEVENTVIEW_DISPLAYMODE Mode {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// MaxEvents has DispId 39.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual extern int MaxEvents {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableContextMenu has DispId 42.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        public virtual extern bool DisableContextMenu {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisableScrollbars has DispId 43.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual extern bool DisableScrollbars {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// DisplayTitlebar has DispId 44, as in ITcEventViewLight, not 40 as on TcEventViewClass.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        public virtual extern bool DisplayTitlebar {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }

        /// <summary>
        /// AutoConnectLocal has DispId 45, as in ITcEventViewLight, not 51 as on TcEventViewClass.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        public virtual extern bool AutoConnectLocal {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }

    /// <summary>
    /// Binds the events of _ITcEventViewEvents_Event to the add_ and remove_ methods above, which
    /// C# cannot take as event accessors by name.
    /// </summary>
    internal sealed partial class _ITcEventViewEvents_EventProvider {

        /// <summary>
        /// This is an explicit implementation, so the event is reachable only through an
        /// _ITcEventViewEvents_Event reference, which is the form the ComEventInterface mapping
        /// calls.
        /// </summary>
        event _ITcEventViewEvents_ConnectingMachineEventHandler _ITcEventViewEvents_Event.ConnectingMachine {
            add {
                // The caller's delegate is passed to add_ConnectingMachine unchanged.
                add_ConnectingMachine(value);
            }
            remove {
                // The same delegate goes to remove_ConnectingMachine.
                remove_ConnectingMachine(value);
            }
        }

        /// <summary>
        /// MachineConnected follows the same add and remove route as ConnectingMachine.
        /// </summary>
        event _ITcEventViewEvents_MachineConnectedEventHandler _ITcEventViewEvents_Event.MachineConnected {
            add {
                // The caller's delegate is passed to add_MachineConnected unchanged.
                add_MachineConnected(value);
            }
            remove {
                // The same delegate goes to remove_MachineConnected.
                remove_MachineConnected(value);
            }
        }

        /// <summary>
        /// ConnectFailed follows the same add and remove route.
        /// </summary>
        event _ITcEventViewEvents_ConnectFailedEventHandler _ITcEventViewEvents_Event.ConnectFailed {
            add {
                // The caller's delegate is passed to add_ConnectFailed unchanged.
                add_ConnectFailed(value);
            }
            remove {
                // The same delegate goes to remove_ConnectFailed.
                remove_ConnectFailed(value);
            }
        }

        /// <summary>
        /// ConnectedAll follows the same add and remove route.
        /// </summary>
        event _ITcEventViewEvents_ConnectedAllEventHandler _ITcEventViewEvents_Event.ConnectedAll {
            add {
                // The caller's delegate is passed to add_ConnectedAll unchanged.
                add_ConnectedAll(value);
            }
            remove {
                // The same delegate goes to remove_ConnectedAll.
                remove_ConnectedAll(value);
            }
        }
    }
}
