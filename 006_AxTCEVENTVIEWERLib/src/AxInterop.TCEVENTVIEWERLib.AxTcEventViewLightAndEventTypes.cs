/*
 * Wraps an ActiveX event-viewer control so Windows Forms code can host it, and turns that
 * control's outgoing COM callbacks into .NET calls. AxTcEventViewLight creates the control through
 * the class id it passes to AxHost. AttachInterfaces then fills the ocx field with the control's
 * interface, and every property and method forwards to ocx, throwing InvalidActiveXStateException
 * while ocx is null. The three event data classes and their delegates carry callback arguments.
 * AxTcEventViewEventMulticaster receives the callbacks, wraps the arguments in those classes and
 * hands them to the RaiseOn methods of the AxTcEventView it was built with.
 */
namespace AxTCEVENTVIEWERLib {
    
    
    /// <summary>
    /// Handler signature for the connecting notification: the sender plus a
    /// _ITcEventViewEvents_ConnectingMachineEvent holding the computer name.
    /// </summary>
    public delegate void _ITcEventViewEvents_ConnectingMachineEventHandler(object sender, _ITcEventViewEvents_ConnectingMachineEvent e);
    
    /// <summary>
    /// Handler signature for the connected notification, taking the sender and a
    /// _ITcEventViewEvents_MachineConnectedEvent with the computer name.
    /// </summary>
    public delegate void _ITcEventViewEvents_MachineConnectedEventHandler(object sender, _ITcEventViewEvents_MachineConnectedEvent e);
    
    /// <summary>
    /// Handler signature for a failed connection, taking the sender and a
    /// _ITcEventViewEvents_ConnectFailedEvent that carries both the computer name and the error
    /// number.
    /// </summary>
    public delegate void _ITcEventViewEvents_ConnectFailedEventHandler(object sender, _ITcEventViewEvents_ConnectFailedEvent e);
    
    /// <summary>
    /// ClsidAttribute records the same class id that the constructor passes to AxHost, and
    /// DesignTimeVisible(true) lets the control appear in the Windows Forms designer toolbox.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{0f039458-0624-43f1-91a0-ca233eaa4104}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxTcEventViewLight : System.Windows.Forms.AxHost {
        /// <summary>
        /// Stays null until AttachInterfaces casts the created control to ITcEventViewLight, and
        /// stays null for good if that cast fails. Each member tests this field first, so a null
        /// here always surfaces as InvalidActiveXStateException rather than NullReferenceException.
        /// </summary>
        private TCEVENTVIEWERLib.ITcEventViewLight ocx;
        /// <summary>
        /// AxHost uses this class id string to create the ActiveX instance. It must match the
        /// ClsidAttribute value, or the designer and the runtime would refer to different controls.
        /// </summary>
        public AxTcEventViewLight() : 
                base("0f039458-0624-43f1-91a0-ca233eaa4104") {
        }
        /// <summary>
        /// Hidden stops the Windows Forms designer from writing this property into the form's
        /// initialization code. The value therefore has to be set in code at run time, after the
        /// control exists.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual int LangId {
            // Reading the property before the control is attached throws
            // InvalidActiveXStateException, tagged with the name "LangId" and PropertyGet so the
            // caller can tell which access failed.
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LangId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LangId;
            }
            // The setter hands the int straight to the control with no range check. Which language
            // ids are accepted, and what happens with one that is not, is decided entirely by the
            // control.
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LangId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LangId = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual int DisableMenuItems {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableMenuItems", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisableMenuItems;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableMenuItems", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisableMenuItems = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual bool DisplayComputerName {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayComputerName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayComputerName;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayComputerName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayComputerName = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual bool DisplayEventId {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayEventId;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayEventId = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        public virtual int ColWidthClass {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthClass;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthClass = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        public virtual int ColWidthMustCon {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthMustCon;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthMustCon = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual int ColWidthState {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthState;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthState = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual int ColWidthSource {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthSource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthSource;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthSource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthSource = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        public virtual int ColWidthDate {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthDate;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthDate = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual int ColWidthTime {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthTime;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthTime = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        public virtual int ColWidthEventId {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthEventId;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthEventId = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        public virtual int ColWidthComputer {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthComputer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthComputer;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthComputer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthComputer = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        public virtual int ColWidthMsg {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ColWidthMsg;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColWidthMsg = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        public virtual bool DisplayClass {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayClass;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayClass = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual bool DisplayMustCon {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayMustCon;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayMustCon = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        public virtual bool DisplayState {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayState;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayState = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        public virtual bool DisplaySource {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplaySource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplaySource;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplaySource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplaySource = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        public virtual bool DisplayDate {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayDate;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayDate = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        public virtual bool DisplayTime {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayTime;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayTime = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual bool DisplayMsg {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayMsg;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayMsg = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        public virtual TCEVENTVIEWERLib.tagTCEVENTVIEW_DISPLAYMODE Mode {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Mode;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Mode = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual int MaxEvents {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaxEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.MaxEvents;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaxEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.MaxEvents = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        public virtual bool DisableContextMenu {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableContextMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisableContextMenu;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableContextMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisableContextMenu = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual bool DisableScrollbars {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableScrollbars", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisableScrollbars;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableScrollbars", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisableScrollbars = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        public virtual bool DisplayTitlebar {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTitlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayTitlebar;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTitlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayTitlebar = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        public virtual bool AutoConnectLocal {
            get {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoConnectLocal", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.AutoConnectLocal;
            }
            set {
                if ((ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoConnectLocal", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.AutoConnectLocal = value;
            }
        }
        
        /// <summary>
        /// The methods below use ActiveXInvokeKind.MethodInvoke in their guard, which separates a
        /// failed call from a failed property access. Otherwise they forward straight to ocx.
        /// </summary>
        public virtual void ShowLoggedEvents() {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowLoggedEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ShowLoggedEvents();
        }
        
        /// <summary>
        /// Parameterless call forwarded to the control once the guard passes.
        /// </summary>
        public virtual void ShowActiveEvents() {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowActiveEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ShowActiveEvents();
        }
        
        /// <summary>
        /// Both ints are passed through unchanged. Whether nIndex names an existing entry, and what
        /// nCode may be, is checked only by the control, if at all.
        /// </summary>
        public virtual void ConfirmEvent(int nIndex, int nCode) {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ConfirmEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ConfirmEvent(nIndex, nCode);
        }
        
        /// <summary>
        /// Forwards nIndex unchanged, with no range check in this wrapper.
        /// </summary>
        public virtual void ResetEvent(int nIndex) {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ResetEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ResetEvent(nIndex);
        }
        
        /// <summary>
        /// Forwards nEventIndex unchanged. GetSelectedEvent reads the selection back through the
        /// same ocx.
        /// </summary>
        public virtual void SelectEvent(int nEventIndex) {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SelectEvent(nEventIndex);
        }
        
        /// <summary>
        /// The computer name string is forwarded as given. Null, empty or duplicate names are not
        /// filtered here, so the control alone decides how to treat them.
        /// </summary>
        public virtual void AddConnection(string strComputerName) {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AddConnection(strComputerName);
        }
        
        /// <summary>
        /// Forwards the name as given; deleting a name that was never added is handled, or not, by
        /// the control.
        /// </summary>
        public virtual void DeleteConnection(string strComputerName) {
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.DeleteConnection(strComputerName);
        }
        
        /// <summary>
        /// What it returns when nothing is selected is up to the control.
        /// </summary>
        public virtual int GetSelectedEvent() {
            // Same MethodInvoke guard as the other methods; if the control is attached, its return
            // value is passed back unchanged.
            if ((ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetSelectedEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetSelectedEvent();
        }
        
        /// <summary>
        /// AxHost calls this override once the ActiveX instance exists, and it is the only place
        /// ocx is assigned. Any exception is swallowed, so a control that lacks the interface
        /// leaves ocx null, and the failure shows up later as InvalidActiveXStateException on first
        /// use.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                // An object that does not implement ITcEventViewLight makes the cast throw, which
                // the empty catch absorbs. A null from GetOcx casts to null without throwing, and
                // the result is the same unattached state.
                this.ocx = ((TCEVENTVIEWERLib.ITcEventViewLight)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }
    }
    
    /// <summary>
    /// Argument holder for the connecting callback. strComputer is a public mutable field set once
    /// by the constructor, with no null check.
    /// </summary>
    public class _ITcEventViewEvents_ConnectingMachineEvent {
        public string strComputer;
        public _ITcEventViewEvents_ConnectingMachineEvent(string strComputer) {
            this.strComputer = strComputer;
        }
    }
    
    /// <summary>
    /// Argument holder for the connected callback, shaped exactly like the connecting one so each
    /// can keep its own handler type.
    /// </summary>
    public class _ITcEventViewEvents_MachineConnectedEvent {
        public string strComputer;
        public _ITcEventViewEvents_MachineConnectedEvent(string strComputer) {
            this.strComputer = strComputer;
        }
    }
    
    /// <summary>
    /// Carries the computer name and the error number exactly as the callback supplied them; nError
    /// is not mapped or interpreted here.
    /// </summary>
    public class _ITcEventViewEvents_ConnectFailedEvent {
        public string strComputer;
        public int nError;
        public _ITcEventViewEvents_ConnectFailedEvent(string strComputer, int nError) {
            this.strComputer = strComputer;
            this.nError = nError;
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None gives the class no COM class interface, so COM clients reach it only
    /// through the interfaces it implements, here the events interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxTcEventViewEventMulticaster : TCEVENTVIEWERLib._ITcEventViewEvents {
        /// <summary>
        /// Set once by the constructor and never changed. A null parent would only fail at the
        /// first callback, with NullReferenceException.
        /// </summary>
        private AxTcEventView parent;
        public AxTcEventViewEventMulticaster(AxTcEventView parent) {
            this.parent = parent;
        }
        /// <summary>
        /// Builds a new event object per callback, so handlers never share argument instances
        /// between notifications.
        /// </summary>
        public virtual void ConnectingMachine(string strComputer) {
            _ITcEventViewEvents_ConnectingMachineEvent e = new _ITcEventViewEvents_ConnectingMachineEvent(strComputer);
            this.parent.RaiseOnConnectingMachine(parent, e);
        }
        
        /// <summary>
        /// Same wrapping as ConnectingMachine, but routed to RaiseOnMachineConnected.
        /// </summary>
        public virtual void MachineConnected(string strComputer) {
            _ITcEventViewEvents_MachineConnectedEvent e = new _ITcEventViewEvents_MachineConnectedEvent(strComputer);
            this.parent.RaiseOnMachineConnected(parent, e);
        }
        
        /// <summary>
        /// Both callback arguments go into one event object, so a handler reads the computer name
        /// and nError together.
        /// </summary>
        public virtual void ConnectFailed(string strComputer, int nError) {
            _ITcEventViewEvents_ConnectFailedEvent e = new _ITcEventViewEvents_ConnectFailedEvent(strComputer, nError);
            this.parent.RaiseOnConnectFailed(parent, e);
        }
        
        /// <summary>
        /// The callback has no arguments, so a plain EventArgs, newly created each time, stands in
        /// for event data before RaiseOnConnectedAll is called.
        /// </summary>
        public virtual void ConnectedAll() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnConnectedAll(parent, e);
        }
    }
}
