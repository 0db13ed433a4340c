/*
 * Wraps an ActiveX editor control, identified by its class id, as a Windows Forms control. AxHost
 * calls AttachInterfaces, which stores the native interface in ocx. Each property and method then
 * forwards to ocx, and throws InvalidActiveXStateException while ocx is null. CreateSink connects
 * an AxEvtCfgEditorEventMulticaster to the control's _IEvtEditorEvents connection point. Native
 * SelChanged callbacks are then packed into a _IEvtEditorEvents_SelChangedEvent and passed through
 * RaiseOnSelChanged to the handlers added to SelChanged, until DetachSink breaks the connection.
 */
namespace AxTCEVENTCONFIGLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The class id is the same one passed to the base constructor. DefaultEvent makes SelChanged
    /// the event the designer wires up by default.
    /// </summary>
    [AxHost.ClsidAttribute("{1bf713b9-8d2d-4cdf-80fb-18acbd163672}")]
    [DefaultEvent("SelChanged")]
    [DesignTimeVisible(true)]
    public class AxEvtCfgEditor : AxHost
    {              
        /// <summary>
        /// Stays null until AttachInterfaces succeeds, and every forwarding member checks it before
        /// calling.
        /// </summary>
        private TCEVENTCONFIGLib.IEvtCfgEditor ocx;
        /// <summary>
        /// Created in CreateSink together with cookie, and receives the native callbacks.
        /// </summary>
        private AxEvtCfgEditorEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the connection point link that DetachSink disconnects.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Combined SelChanged handlers, or null when none are attached.
        /// </summary>
        private _IEvtEditorEvents_SelChangedEventHandler _IEvtEditorEvents_SelChangedEventDelegate;
        
		public AxEvtCfgEditor() : 
				base("1bf713b9-8d2d-4cdf-80fb-18acbd163672")
		{
		}
		
		/// <summary>
		/// DispId gives the dispatch id, and Hidden keeps the designer from writing this property
		/// into generated code. The native int is returned unchanged.
		/// </summary>
		[DispId(0x8)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual int CanCopy
        {
			get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CanCopy", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CanCopy;
            }
		}
		
		[DispId(0x9)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual int CanPaste
        {
			get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CanPaste", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CanPaste;
            }
		}
		
		/// <summary>
		/// Both accessors need a live ocx, so neither reading nor setting works before the native
		/// control is attached.
		/// </summary>
		[DispId(0xA)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual int Redraw
        {
			get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Redraw", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Redraw;
            }
			set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Redraw", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Redraw = value;
            }
		}
		
	    public event _IEvtEditorEvents_SelChangedEventHandler SelChanged
	    {
			// Synchronized locks on this instance, so concurrent add and remove calls cannot lose
			// a handler between reading and writing the field. Removing a handler that was never
			// added leaves the list unchanged, and removing the last one sets the field back to
			// null.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
            {
				this._IEvtEditorEvents_SelChangedEventDelegate = ((_IEvtEditorEvents_SelChangedEventHandler)(System.Delegate.Combine(this._IEvtEditorEvents_SelChangedEventDelegate, value)));
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
            {
				this._IEvtEditorEvents_SelChangedEventDelegate = ((_IEvtEditorEvents_SelChangedEventHandler)(System.Delegate.Remove(this._IEvtEditorEvents_SelChangedEventDelegate, value)));
			}
	    }
	    
		public virtual TCEVENTCONFIGLib.EvtConfiguration GetConfiguration()
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("GetConfiguration", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return this.ocx.GetConfiguration();
		}
		
		public virtual void SelectItem(object pItem)
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("SelectItem", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// This overload passes item type TYPE_NULL and language id 0 to the native call, so it is
			// the same as calling the three-argument overload with those values.
			this.ocx.SelectItem(pItem, TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES.TYPE_NULL, 0);
		}
		
		/// <summary>
		/// Passes the caller's item type and language id through to the native call unchanged.
		/// </summary>
		public virtual void SelectItem(object pItem, TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES subItem, int langId)
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("SelectItem", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SelectItem(pItem, subItem, langId);
		}
		
		/// <summary>
		/// All three results come from the native call. When ocx is null the method throws before
		/// any out value is assigned.
		/// </summary>
		public virtual void GetSelectedItem(out object ppItem, out TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES subItem, out int langId)
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("GetSelectedItem", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.GetSelectedItem(out ppItem, out subItem, out langId);
		}
		
		/// <summary>
		/// Acts on whatever item the native control currently has selected.
		/// </summary>
		public virtual void ExpandSelection()
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("ExpandSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.ExpandSelection();
		}
		
		public virtual void CollapseSelection()
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("CollapseSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.CollapseSelection();
		}
		
		/// <summary>
		/// No CanCopy check is made here, so the call goes straight to the native control.
		/// </summary>
		public virtual void Copy()
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Copy();
		}
		
		/// <summary>
		/// No CanPaste check is made here either.
		/// </summary>
		public virtual void Paste()
        {
			if ((this.ocx == null))
            {
				throw new AxHost.InvalidActiveXStateException("Paste", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Paste();
		}
		
        /// <summary>
        /// Exceptions are swallowed. A failed connection leaves cookie null, and SelChanged then
        /// never fires, with no error reported. The cookie is built from ocx, so this depends on
        /// AttachInterfaces having set it first.
        /// </summary>
        protected override void CreateSink()
        {
            try 
            {
                this.eventMulticaster = new AxEvtCfgEditorEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(TCEVENTCONFIGLib._IEvtEditorEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// If CreateSink failed, cookie is null, and the exception from Disconnect is swallowed as
        /// well.
        /// </summary>
        protected override void DetachSink()
        {
            try 
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// A failing GetOcx or a failing cast is swallowed and leaves ocx null. After that, every
        /// member throws InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((TCEVENTCONFIGLib.IEvtCfgEditor)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Called by the multicaster for each native callback. It does nothing when no handler is
        /// attached.
        /// </summary>
        internal void RaiseOnSelChanged(object sender, _IEvtEditorEvents_SelChangedEvent e)
        {
            if ((this._IEvtEditorEvents_SelChangedEventDelegate != null))
            {
                this._IEvtEditorEvents_SelChangedEventDelegate(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Carries the four callback arguments as public fields, copied in the constructor.
    /// </summary>
    public class _IEvtEditorEvents_SelChangedEvent
    {
        
        public object oldItem;
        
        public object newItem;
        
        public TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES newType;
        
        public int langId;
        
        public _IEvtEditorEvents_SelChangedEvent(object oldItem, object newItem, TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES newType, int langId)
        {
            this.oldItem = oldItem;
            this.newItem = newItem;
            this.newType = newType;
            this.langId = langId;
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None means COM sees only the implemented event interface, not an extra
    /// class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxEvtCfgEditorEventMulticaster : TCEVENTCONFIGLib._IEvtEditorEvents
    {
        
        private AxEvtCfgEditor parent;
        
        public AxEvtCfgEditorEventMulticaster(AxEvtCfgEditor parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// The sender passed on is the wrapper control, not the native object.
        /// </summary>
        public virtual void SelChanged(object oldItem, object newItem, TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES newType, int langId)
        {
            _IEvtEditorEvents_SelChangedEvent e = new _IEvtEditorEvents_SelChangedEvent(oldItem, newItem, newType, langId);
            this.parent.RaiseOnSelChanged(parent, e);
        }
    }
    
    /// <summary>
    /// Signature that every SelChanged handler must match.
    /// </summary>
    public delegate void _IEvtEditorEvents_SelChangedEventHandler(object sender, _IEvtEditorEvents_SelChangedEvent e);
}
