/*
 * Wraps an ActiveX event-viewer control so a Windows Forms form can host it, by subclassing AxHost
 * and forwarding calls to the COM interface stored in ocx. The constructor hands the class id to
 * AxHost, which creates the COM object; AttachInterfaces then casts that object to ITcEventView
 * and stores it in ocx. Every property and method first checks ocx and throws
 * InvalidActiveXStateException while it is null, then forwards unchanged, converting colors
 * between OLE and System.Drawing form. CreateSink connects an AxTcEventViewEventMulticaster to the
 * control's event interface, and DetachSink ends that connection through the saved cookie. The
 * internal Raise methods pass incoming notifications to whatever handlers subscribed through the
 * four public events.
 */
[assembly: System.Reflection.AssemblyVersionAttribute("1.0.0.0")]

namespace AxTCEVENTVIEWERLib {
    
    
    /// <summary>
    /// DesignTimeVisible lets the control appear on design surfaces, and DefaultEvent makes
    /// ConnectingMachine the event a designer wires up on double-click. The CLSID in ClsidAttribute
    /// and the string the constructor passes to AxHost name the same COM class, so a change to one
    /// needs the same change to the other.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.ComponentModel.DefaultEventAttribute("ConnectingMachine")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{ebebbb53-e9c3-11d2-9ffd-00e01890498a}")]
    public class AxTcEventView : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Assigned only in AttachInterfaces. It stays null until the host has created the ActiveX
        /// instance, and it also stays null if the cast there fails, because that exception is
        /// swallowed. Every public property and method tests this field before it uses it.
        /// </summary>
        private TCEVENTVIEWERLib.ITcEventView ocx;
        
        /// <summary>
        /// Built in CreateSink with a reference back to this wrapper, and passed as the sink object
        /// when the connection point cookie is created. Nothing else in the class reads it
        /// afterwards.
        /// </summary>
        private AxTcEventViewEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Records the event connection made in CreateSink, and DetachSink disconnects through it.
        /// It is still null if CreateSink threw before the assignment, and DetachSink's catch
        /// absorbs the resulting exception.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Each of the four delegate fields holds the combined handler list for one public event,
        /// and it is null while that event has no subscribers. The event accessors change them and
        /// the matching Raise method reads them.
        /// </summary>
        private _ITcEventViewEvents_ConnectingMachineEventHandler onConnectingMachineEvent;
        
        private _ITcEventViewEvents_MachineConnectedEventHandler onMachineConnectedEvent;
        
        private _ITcEventViewEvents_ConnectFailedEventHandler onConnectFailedEvent;
        
        /// <summary>
        /// Typed as the plain System.EventHandler, so ConnectedAll subscribers receive a
        /// System.EventArgs rather than a dedicated event-args class like the other three events.
        /// </summary>
        private System.EventHandler onConnectedAllEvent;
        
        /// <summary>
        /// AxHost uses this class id string to create the ActiveX instance. The constructor does no
        /// other setup, because the COM object does not exist yet and ocx is filled in later by
        /// AttachInterfaces.
        /// </summary>
        public AxTcEventView() : 
                base("ebebbb53-e9c3-11d2-9ffd-00e01890498a") {
        }
        
        /// <summary>
        /// Hidden serialization keeps the designer from writing this property into generated
        /// initialisation code. That matters here because reading it throws while ocx is null, as
        /// it is before the control is created. The same attribute is on every forwarded property
        /// below.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual int LangId {
            // Throws rather than returning a default, so code that reads the property too early
            // fails at once and does not get a value the control never reported.
            get {
                if ((this.ocx == null)) {
                    // The exception carries the member name and PropertyGet, so the message shows
                    // which member was used and how it was accessed. Setters pass PropertySet and
                    // methods pass MethodInvoke in the same way.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LangId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LangId;
            }
            // No range check is done here, so any int, including zero or a negative number,
            // reaches the control unchanged.
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LangId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LangId = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int DisableMenuItems {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableMenuItems", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisableMenuItems;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableMenuItems", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisableMenuItems = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayComputerName {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayComputerName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayComputerName;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayComputerName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayComputerName = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual bool DisplayEventId {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayEventId;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayEventId = value;
            }
        }
        
        /// <summary>
        /// ComAliasName records that the COM-side type is an unsigned 32-bit color value, even
        /// though callers see a System.Drawing.Color. The conversion happens in both accessors, on
        /// every call.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color AlarmTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AlarmTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // GetColorFromOleColor is the AxHost helper that turns an OLE color into a Color.
                // In an OLE RGB value red sits in the lowest byte, so 0x000000FF becomes a color
                // with R=255, G=0, B=0.
                return GetColorFromOleColor(this.ocx.AlarmTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AlarmTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // GetOleColorFromColor packs the color into OLE form. Color.FromArgb(0, 128, 255)
                // becomes 0x00FF8000, which is 16744448 (blue 0xFF in the third byte, green 0x80
                // in the second, red 0 in the lowest). Alpha is not carried across, so a
                // semi-transparent color does not keep its transparency on the control.
                this.ocx.AlarmTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual System.Drawing.Color WarningTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WarningTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.WarningTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WarningTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WarningTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color InstructionTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InstructionTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.InstructionTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InstructionTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InstructionTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color ParamErrorTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParamErrorTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.ParamErrorTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParamErrorTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ParamErrorTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color StateInfoTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StateInfoTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.StateInfoTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StateInfoTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StateInfoTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color HintTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HintTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.HintTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HintTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HintTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color MessageTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MessageTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.MessageTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MessageTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MessageTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color MaintenanceTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaintenanceTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.MaintenanceTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaintenanceTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaintenanceTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color UndefTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UndefTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.UndefTextColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UndefTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UndefTextColor = GetOleColorFromColor(value);
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthClass {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthClass;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthClass = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthMustCon {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthMustCon;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthMustCon = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthState {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthState;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthState = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthSource {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthSource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthSource;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthSource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthSource = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthDate {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthDate;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthDate = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual int ColWidthTime {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthTime;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthTime = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthEventId {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthEventId;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthEventId", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthEventId = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthComputer {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthComputer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthComputer;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthComputer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthComputer = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ColWidthMsg {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColWidthMsg;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColWidthMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColWidthMsg = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        public virtual bool DisplayClass {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayClass;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayClass = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual bool DisplayMustCon {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayMustCon;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMustCon", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayMustCon = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayState {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayState;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayState = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplaySource {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplaySource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplaySource;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplaySource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplaySource = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayDate {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayDate;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayDate", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayDate = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayTime {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayTime;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayTime = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayMsg {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayMsg;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayMsg = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual TCEVENTVIEWERLib.tagTCEVENTVIEW_DISPLAYMODE Mode {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Mode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Mode = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual int MaxEvents {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaxEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxEvents;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MaxEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxEvents = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayTitlebar {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTitlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayTitlebar;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayTitlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayTitlebar = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayUserComment {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayUserComment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayUserComment;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisplayUserComment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayUserComment = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        public virtual bool DisableContextMenu {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableContextMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisableContextMenu;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableContextMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisableContextMenu = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual bool DisableScrollbars {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableScrollbars", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisableScrollbars;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableScrollbars", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisableScrollbars = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual TCEVENTVIEWERLib.tagTC_SORTMODE SortMode {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SortMode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SortMode = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(47)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool UseExternalLanguageResource {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UseExternalLanguageResource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UseExternalLanguageResource;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UseExternalLanguageResource", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UseExternalLanguageResource = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        [System.Runtime.InteropServices.DispIdAttribute(48)]
        public virtual System.Drawing.Color BackgroundColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BackgroundColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.BackgroundColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BackgroundColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BackgroundColor = GetOleColorFromColor(value);
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoConnectLocal {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoConnectLocal", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoConnectLocal;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoConnectLocal", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoConnectLocal = value;
            }
        }
        
        /// <summary>
        /// Custom accessors store handlers in a private field rather than a compiler-generated one,
        /// so the Raise methods can invoke them directly.
        /// </summary>
        public event _ITcEventViewEvents_ConnectingMachineEventHandler ConnectingMachine {
            // Synchronized makes the runtime lock this instance around the accessor, so concurrent
            // add and remove calls cannot lose each other's updates.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Delegate.Combine with a null first argument returns the new handler itself, so
                // the first subscription simply stores it. Adding the same handler twice lists it
                // twice, and it then runs twice.
                this.onConnectingMachineEvent = ((_ITcEventViewEvents_ConnectingMachineEventHandler)(System.Delegate.Combine(this.onConnectingMachineEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Delegate.Remove drops the last occurrence of the handler, leaves the list
                // unchanged if the handler is absent, and returns null once the last handler is
                // gone. The Raise methods check for that null.
                this.onConnectingMachineEvent = ((_ITcEventViewEvents_ConnectingMachineEventHandler)(System.Delegate.Remove(this.onConnectingMachineEvent, value)));
            }
        }
        
        /// <summary>
        /// Same synchronized combine and remove pattern, backed by onMachineConnectedEvent.
        /// </summary>
        public event _ITcEventViewEvents_MachineConnectedEventHandler MachineConnected {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onMachineConnectedEvent = ((_ITcEventViewEvents_MachineConnectedEventHandler)(System.Delegate.Combine(this.onMachineConnectedEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onMachineConnectedEvent = ((_ITcEventViewEvents_MachineConnectedEventHandler)(System.Delegate.Remove(this.onMachineConnectedEvent, value)));
            }
        }
        
        /// <summary>
        /// Same synchronized combine and remove pattern, backed by onConnectFailedEvent.
        /// </summary>
        public event _ITcEventViewEvents_ConnectFailedEventHandler ConnectFailed {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onConnectFailedEvent = ((_ITcEventViewEvents_ConnectFailedEventHandler)(System.Delegate.Combine(this.onConnectFailedEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onConnectFailedEvent = ((_ITcEventViewEvents_ConnectFailedEventHandler)(System.Delegate.Remove(this.onConnectFailedEvent, value)));
            }
        }
        
        /// <summary>
        /// Same pattern, using the plain EventHandler type for its delegate field.
        /// </summary>
        public event System.EventHandler ConnectedAll {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onConnectedAllEvent = ((System.EventHandler)(System.Delegate.Combine(this.onConnectedAllEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onConnectedAllEvent = ((System.EventHandler)(System.Delegate.Remove(this.onConnectedAllEvent, value)));
            }
        }
        
        /// <summary>
        /// Returns the control's int result unchanged, with no mapping. Like every method below, it
        /// throws InvalidActiveXStateException with MethodInvoke while ocx is null.
        /// </summary>
        public virtual int GetSelectedEvent() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetSelectedEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetSelectedEvent();
        }
        
        /// <summary>
        /// The three arguments are passed in the same order and types. The face name is not checked
        /// for null or empty before the call.
        /// </summary>
        public virtual void putFont(string faceName, int size, ushort flags) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("putFont", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.putFont(faceName, size, flags);
        }
        
        /// <summary>
        /// The item argument is not validated and the string is returned as the control produces
        /// it.
        /// </summary>
        public virtual string getExtendedInfo(int item) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("getExtendedInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.getExtendedInfo(item);
        }
        
        /// <summary>
        /// The two ints are forwarded in their declared order, dwRemove first and then dwAdd.
        /// Swapping them at a call site would reverse the effect.
        /// </summary>
        public virtual void ModifyLVStyle(int dwRemove, int dwAdd) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ModifyLVStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ModifyLVStyle(dwRemove, dwAdd);
        }
        
        /// <summary>
        /// The value parameter is typed object, which COM interop marshals as a VARIANT. The
        /// runtime type the caller passes therefore decides what the control receives.
        /// </summary>
        public virtual void SetFilter(TCEVENTVIEWERLib.tagTCEVENTVIEW_FILTER filter, object value) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetFilter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetFilter(filter, value);
        }
        
        /// <summary>
        /// The computer name is passed unchanged, and this wrapper does not wait for or report any
        /// outcome.
        /// </summary>
        public virtual void AsyncAddConnection(string strComputerName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AsyncAddConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AsyncAddConnection(strComputerName);
        }
        
        /// <summary>
        /// Forwarded with no arguments once the null guard passes.
        /// </summary>
        public virtual void ShowLoggedEvents() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowLoggedEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowLoggedEvents();
        }
        
        /// <summary>
        /// Forwarded with no arguments once the null guard passes.
        /// </summary>
        public virtual void ShowActiveEvents() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowActiveEvents", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowActiveEvents();
        }
        
        /// <summary>
        /// Both ints are passed in order without range checks, so an index that matches no event is
        /// left for the control to handle.
        /// </summary>
        public virtual void ConfirmEvent(int nIndex, int nCode) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ConfirmEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ConfirmEvent(nIndex, nCode);
        }
        
        /// <summary>
        /// The index is forwarded without a range check.
        /// </summary>
        public virtual void ResetEvent(int nIndex) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ResetEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ResetEvent(nIndex);
        }
        
        /// <summary>
        /// The index is forwarded without a range check.
        /// </summary>
        public virtual void SelectEvent(int nEventIndex) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SelectEvent(nEventIndex);
        }
        
        /// <summary>
        /// The computer name is passed unchanged. This wrapper adds no bookkeeping of open
        /// connections.
        /// </summary>
        public virtual void AddConnection(string strComputerName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AddConnection(strComputerName);
        }
        
        /// <summary>
        /// The computer name is forwarded as given. The wrapper does not check whether a matching
        /// connection exists.
        /// </summary>
        public virtual void DeleteConnection(string strComputerName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteConnection(strComputerName);
        }
        
        /// <summary>
        /// AxHost calls this override to hook up COM events. It relies on ocx already being set: if
        /// ocx is null or offers no matching connection point, the cookie constructor throws and
        /// the empty catch leaves the control working but raising no events.
        /// </summary>
        protected override void CreateSink() {
            try {
                // The multicaster gets a reference to this wrapper so that notifications it
                // receives can reach this instance's handlers.
                this.eventMulticaster = new AxTcEventViewEventMulticaster(this);
                // The cookie advises the multicaster on the control's _ITcEventViewEvents
                // connection point. It is kept so that DetachSink can undo exactly this
                // connection.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(TCEVENTVIEWERLib._ITcEventViewEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// AxHost calls this override to tear down event hookup. Any exception is swallowed,
        /// including the one thrown when cookie is still null because CreateSink failed.
        /// </summary>
        protected override void DetachSink() {
            try {
                // Disconnect ends the advise made in CreateSink, after which the multicaster stops
                // receiving the control's events.
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// AxHost calls this override once the COM object exists. Everything else in the class
        /// depends on the field it sets.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                // GetOcx returns the underlying COM object, and the cast asks it for the
                // ITcEventView interface. If that fails, the catch leaves ocx as it was, so later
                // calls throw InvalidActiveXStateException instead of this cast error.
                this.ocx = ((TCEVENTVIEWERLib.ITcEventView)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Checks the field before invoking it, so nothing happens when there are no subscribers.
        /// An exception thrown by a handler propagates to whoever called this method.
        /// </summary>
        internal void RaiseOnConnectingMachine(object sender, _ITcEventViewEvents_ConnectingMachineEvent e) {
            if ((this.onConnectingMachineEvent != null)) {
                this.onConnectingMachineEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same null check and direct invoke, passing the caller's sender and event object on
        /// unchanged.
        /// </summary>
        internal void RaiseOnMachineConnected(object sender, _ITcEventViewEvents_MachineConnectedEvent e) {
            if ((this.onMachineConnectedEvent != null)) {
                this.onMachineConnectedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same null check and direct invoke for connection failures. Handlers receive the event
        /// object exactly as supplied.
        /// </summary>
        internal void RaiseOnConnectFailed(object sender, _ITcEventViewEvents_ConnectFailedEvent e) {
            if ((this.onConnectFailedEvent != null)) {
                this.onConnectFailedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same null check and invoke, with a plain EventArgs payload passed through as given.
        /// </summary>
        internal void RaiseOnConnectedAll(object sender, System.EventArgs e) {
            if ((this.onConnectedAllEvent != null)) {
                this.onConnectedAllEvent(sender, e);
            }
        }
    }
}
