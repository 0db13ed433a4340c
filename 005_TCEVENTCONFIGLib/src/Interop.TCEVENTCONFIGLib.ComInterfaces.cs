/*
 * Describes an event configuration COM library to .NET: coclass interfaces that `new` turns into
 * their classes, incoming interfaces whose member order fixes the vtable slots, outgoing
 * dispinterfaces that the COM objects call by DispId, and the plumbing that turns those calls into
 * .NET events. A handler added to an event of a coclass interface, such as
 * EvtCfgEditor.SelChanged, goes through the _Event interface to its event provider. The provider's
 * explicit event forwards it to the provider's add_ or remove_ method. The partial classes
 * EvtCfgEditorClass and EvtCfgEcpxParserClass add the events and properties that the classes
 * expose under the same DispIds.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCEVENTCONFIGLib
{
	// Interface IDs: only the three outgoing interfaces below carry the IDs that the event
	// providers ask for. The sources name no ID for the incoming interfaces, so theirs are
	// placeholders; a coclass interface carries the ID of its default interface.

	[ComImport]
	[Guid("8193A79C-F3B1-45AD-97AC-6E70473B73A9")]
	[CoClass(typeof(EvtCfgDocLinkClass))]
	public interface EvtCfgDocLink : IEvtCfgDocLink
	{
	}

	/// <summary>
	/// Joins the parser's calls and its events in one type, so a single reference can both call
	/// Import or Export and subscribe to LoadComplete and the other notifications. Because the Guid
	/// is that of IEvtCfgParser, a cast of a COM object to this type asks QueryInterface for
	/// IEvtCfgParser.
	/// </summary>
	[ComImport]
	[Guid("5DC3503C-863B-4228-96B1-B745AD7D7F71")]
	[CoClass(typeof(EvtCfgEcpxParserClass))]
	public interface EvtCfgEcpxParser : IEvtCfgParser, _IEvtCfgParserEvents_Event
	{
	}

	/// <summary>
	/// `new EvtCfgEditor()` creates EvtCfgEditorClass through the CoClass attribute. The result
	/// offers the IEvtCfgEditor calls and the SelChanged event through _IEvtEditorEvents_Event.
	/// </summary>
	[ComImport]
	[Guid("84B89D1A-F282-443B-826C-DA2D0CC2E963")]
	[CoClass(typeof(EvtCfgEditorClass))]
	public interface EvtCfgEditor : IEvtCfgEditor, _IEvtEditorEvents_Event
	{
	}

	/// <summary>
	/// The enumerator coclass interfaces raise no events; they add nothing to their collection
	/// interface, whose IEnumerable base lets foreach walk the items.
	/// </summary>
	[ComImport]
	[Guid("F40990A3-0B2C-4D6D-87EA-F90289461310")]
	[CoClass(typeof(EvtCfgEnumDocLinksClass))]
	public interface EvtCfgEnumDocLinks : IEvtCfgEnumDocLinks
	{
	}

	[ComImport]
	[Guid("E6280F37-E8EE-4138-8520-C4FD47415529")]
	[CoClass(typeof(EvtCfgEnumEventsClass))]
	public interface EvtCfgEnumEvents : IEvtCfgEnumEvents
	{
	}

	/// <summary>
	/// The configuration that the editor shows and the parser imports and exports. Its class is
	/// not in this assembly; it is the source of the _IEvtCfgEvents notifications.
	/// </summary>
	[ComImport]
	[Guid("2295799E-A353-46CA-8F2F-BCDE8DA07ACB")]
	public interface EvtConfiguration : _IEvtCfgEvents_Event
	{
	}

	/// <summary>
	/// One event of a configuration, the item type of EvtCfgEnumEvents. Its class is not in this
	/// assembly.
	/// </summary>
	[ComImport]
	[Guid("50106760-B694-41A4-9E90-F08FB7573ED7")]
	public interface EvtCfgEvent
	{
	}

	/// <summary>
	/// No InterfaceType is given, so the runtime treats this as a dual interface. Early-bound calls
	/// go through vtable slots in declaration order, and only late-bound callers use the DispIds,
	/// so reordering the members breaks early-bound calls even where the DispIds stay the same.
	/// </summary>
	[ComImport]
	[Guid("8193A79C-F3B1-45AD-97AC-6E70473B73A9")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IEvtCfgDocLink
	{
		/// <summary>
		/// Without PreserveSig the native method returns an HRESULT, which the runtime turns into a
		/// COMException when it fails. The int seen here is the trailing retval parameter, which
		/// comes after the BSTR out parameter pName.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[DispId(4)]
		int GetFirstLink([MarshalAs(UnmanagedType.BStr)] out string pName);

		/// <summary>
		/// Same marshaling as GetFirstLink: pName is filled as a managed string from the BSTR, and
		/// the int is the retval.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[DispId(5)]
		int GetNextLink([MarshalAs(UnmanagedType.BStr)] out string pName);

		/// <summary>
		/// The language identifier goes in by value; the method has no retval, so only its HRESULT
		/// is checked.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void RemoveLink([In] int langId);

		/// <summary>
		/// FHidden only hides the method from type library browsers; it stays in its vtable slot
		/// and can be called like the others.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[DispId(9)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		int IsParentOnlyReference();

		/// <summary>
		/// The interface pointer that comes back is wrapped in a runtime callable wrapper typed as
		/// the coclass interface EvtCfgDocLink, so the result can be passed straight to
		/// IEvtCfgEnumDocLinks.Add.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(10)]
		EvtCfgDocLink CopyTo();
	}

	/// <summary>
	/// A plain vtable interface: EvtCfgEcpxParserClass gives its methods no DispIds.
	/// </summary>
	[ComImport]
	[Guid("5DC3503C-863B-4228-96B1-B745AD7D7F71")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEvtCfgParser
	{
		/// <summary>
		/// Each call goes through the vtable slot that matches the member's position, counted after
		/// the three IUnknown methods. Adding or moving a member here shifts every later slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OpenConfiguration([In][MarshalAs(UnmanagedType.BStr)] string Name);

		/// <summary>
		/// The argument is marshaled as an interface pointer for the IID of EvtConfiguration. A
		/// managed object passed here must therefore be a COM object, or COM-visible and
		/// implementing that interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Import([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Export([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void CloseConfiguration();

		/// <summary>
		/// The file name goes to the COM object as a BSTR; a failing HRESULT surfaces as a
		/// COMException, as for every member of this interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CreateConfiguration([In][MarshalAs(UnmanagedType.BStr)] string filename);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ActivateConfiguration();

		/// <summary>
		/// The three counts come back through out parameters in the order sources, events, links,
		/// because the method has no retval.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetConfigSize(out int nSources, out int nEvents, out int nLinks);

		/// <summary>
		/// Same argument rules as Import. The call returns after the native method returns, and any
		/// outcome it reports later would come through the parser's events, not through this call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AsyncImport([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void AsyncExport([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);
	}

	/// <summary>
	/// Implemented by EvtCfgEcpxParserClass beside IEvtCfgParser. The sources show no members of
	/// its own.
	/// </summary>
	[ComImport]
	[Guid("825366B3-AE0B-44A3-826D-5407188C836D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEvtCfgEcpxParser
	{
	}

	[ComImport]
	[Guid("84B89D1A-F282-443B-826C-DA2D0CC2E963")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IEvtCfgEditor
	{
		/// <summary>
		/// EvtConfiguration extends _IEvtCfgEvents_Event, so the returned reference can be
		/// subscribed to OnNewSource and the other configuration events directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(1)]
		EvtConfiguration GetConfiguration();

		/// <summary>
		/// pItem is marshaled as IDispatch, so it must be a COM object or a COM-visible managed
		/// object. The defaults TYPE_NULL and 0 are compiled into each call site, so
		/// SelectItem(item) passes exactly those two values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void SelectItem([In][MarshalAs(UnmanagedType.IDispatch)] object pItem, [In][ComAliasName("TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES")] EVTCFGEDITOR_ITEMTYPES subItem = EVTCFGEDITOR_ITEMTYPES.TYPE_NULL, [In] int langId = 0);

		/// <summary>
		/// All three results come back through out parameters. ppItem is an IDispatch wrapped as
		/// object, and the language is marshaled as a 32-bit integer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void GetSelectedItem([MarshalAs(UnmanagedType.IDispatch)] out object ppItem, [ComAliasName("TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES")] out EVTCFGEDITOR_ITEMTYPES subItem, [MarshalAs(UnmanagedType.I4)] out int langId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void ExpandSelection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void CollapseSelection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void Copy();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void Paste();

		/// <summary>
		/// Nonzero when the selection can be copied.
		/// </summary>
		[DispId(8)]
		int CanCopy { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// Nonzero when something copied can be pasted at the selection.
		/// </summary>
		[DispId(9)]
		int CanPaste { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// The getter and the setter each take their own vtable slot, getter first, in the position
		/// of the property's declaration.
		/// </summary>
		[DispId(10)]
		int Redraw { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
	}

	/// <summary>
	/// The IEnumerable base is what lets C# foreach and LINQ's Cast work on the collection; the COM
	/// enumerator is reached through GetEnumerator below.
	/// </summary>
	[ComImport]
	[Guid("F40990A3-0B2C-4D6D-87EA-F90289461310")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IEvtCfgEnumDocLinks : IEnumerable
	{
		/// <summary>
		/// DispId 0 makes Item the default member, so late-bound callers can index the collection
		/// without naming the method.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(0)]
		EvtCfgDocLink Item([In] int Index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void Add([In][MarshalAs(UnmanagedType.Interface)] EvtCfgDocLink pNewVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void Remove([In] int Index);

		/// <summary>
		/// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the IEnumVARIANT
		/// that comes back in a managed IEnumerator, and `new` hides IEnumerable.GetEnumerator so
		/// that foreach reaches this COM call. The marshaler's assembly, named in the type string,
		/// must load at run time. FRestricted keeps the method from scripting clients.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}

	[ComImport]
	[Guid("E6280F37-E8EE-4138-8520-C4FD47415529")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IEvtCfgEnumEvents : IEnumerable
	{
		/// <summary>
		/// Same pattern as IEvtCfgEnumDocLinks.Item: DispId 0 is the default member, and each
		/// element is wrapped as EvtCfgEvent.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(0)]
		EvtCfgEvent Item([In] int Index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void Add([In][MarshalAs(UnmanagedType.Interface)] EvtCfgEvent pNewVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void Remove([In] int Index);

		/// <summary>
		/// Same marshaling as IEvtCfgEnumDocLinks.GetEnumerator, yielding EvtCfgEvent items.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Outgoing dispinterfaces: the COM object calls these by DispId on the advised sinks. The
	/// sources give the IDs and signatures but not the DispIds, which follow the declaration order.
	/// </summary>
	[ComImport]
	[Guid("DE996298-495C-432D-8FBA-3D919D2875E0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IEvtEditorEvents
	{
		/// <summary>
		/// The editor invokes DispId 1 on each advised sink. The sink matches by DispId, not by
		/// name, so the number must stay the same as the one the editor raises.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void SelChanged([In][MarshalAs(UnmanagedType.IDispatch)] object pSource, [In][MarshalAs(UnmanagedType.IDispatch)] object pWatch, [In] EVTCFGEDITOR_ITEMTYPES eItemType, [In] int hItem);
	}

	/// <summary>
	/// Each of the ten notifications is delivered by its DispId, 1 to 10. Renumbering one would
	/// route the editor's calls to the wrong handler.
	/// </summary>
	[ComImport]
	[Guid("EB996298-495C-432D-8FBA-3D919D2875EB")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IEvtCfgParserEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void SourceLoaded([In] int lSourceId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void SourceSaved([In] int lSourceId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void EventLoaded([In] int lEventId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void EventSaved([In] int lEventId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void LinkLoaded([In] int lLinkId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void LinkSaved([In] int lLinkId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void LoadStarted();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void SaveStarted();

		/// <summary>
		/// err is passed through untouched to the LoadComplete handlers; its meaning comes from the
		/// parser.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void LoadComplete([In] int err);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		void SaveComplete([In] int err);
	}

	/// <summary>
	/// All nine notifications carry the affected source, event or link as an IDispatch object,
	/// which the handler receives as a plain object.
	/// </summary>
	[ComImport]
	[Guid("DE996298-495C-432D-8FBA-3D919D2875DF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IEvtCfgEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnNewSource([In][MarshalAs(UnmanagedType.IDispatch)] object pSource);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void OnEditSource([In][MarshalAs(UnmanagedType.IDispatch)] object pSource);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void OnDeleteSource([In][MarshalAs(UnmanagedType.IDispatch)] object pSource);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void OnNewEvent([In][MarshalAs(UnmanagedType.IDispatch)] object pEvent);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void OnEditEvent([In][MarshalAs(UnmanagedType.IDispatch)] object pEvent);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void OnDeleteEvent([In][MarshalAs(UnmanagedType.IDispatch)] object pEvent);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void OnNewLink([In][MarshalAs(UnmanagedType.IDispatch)] object pLink);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void OnEditLink([In][MarshalAs(UnmanagedType.IDispatch)] object pLink);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void OnDeleteLink([In][MarshalAs(UnmanagedType.IDispatch)] object pLink);
	}

	/// <summary>
	/// ComEventInterface ties this event interface to its source dispinterface and its provider.
	/// When code first adds a handler on a runtime callable wrapper, the runtime creates the
	/// provider to connect a sink to the COM object. ComVisible(false) keeps the type out of any
	/// exported type library.
	/// </summary>
	[ComEventInterface(typeof(_IEvtEditorEvents), typeof(_IEvtEditorEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IEvtEditorEvents_Event
	{
		event _IEvtEditorEvents_SelChangedEventHandler SelChanged;
	}

	/// <summary>
	/// Same mechanism for the parser's ten notifications. Each event is connected through
	/// _IEvtCfgParserEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_IEvtCfgParserEvents), typeof(_IEvtCfgParserEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IEvtCfgParserEvents_Event
	{
		event _IEvtCfgParserEvents_SourceLoadedEventHandler SourceLoaded;

		event _IEvtCfgParserEvents_SourceSavedEventHandler SourceSaved;

		event _IEvtCfgParserEvents_EventLoadedEventHandler EventLoaded;

		event _IEvtCfgParserEvents_EventSavedEventHandler EventSaved;

		event _IEvtCfgParserEvents_LinkLoadedEventHandler LinkLoaded;

		event _IEvtCfgParserEvents_LinkSavedEventHandler LinkSaved;

		event _IEvtCfgParserEvents_LoadStartedEventHandler LoadStarted;

		event _IEvtCfgParserEvents_SaveStartedEventHandler SaveStarted;

		event _IEvtCfgParserEvents_LoadCompleteEventHandler LoadComplete;

		event _IEvtCfgParserEvents_SaveCompleteEventHandler SaveComplete;
	}

	/// <summary>
	/// Same mechanism for the configuration's nine notifications. Each event is connected through
	/// _IEvtCfgEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_IEvtCfgEvents), typeof(_IEvtCfgEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IEvtCfgEvents_Event
	{
		event _IEvtCfgEvents_OnNewSourceEventHandler OnNewSource;

		event _IEvtCfgEvents_OnEditSourceEventHandler OnEditSource;

		event _IEvtCfgEvents_OnDeleteSourceEventHandler OnDeleteSource;

		event _IEvtCfgEvents_OnNewEventEventHandler OnNewEvent;

		event _IEvtCfgEvents_OnEditEventEventHandler OnEditEvent;

		event _IEvtCfgEvents_OnDeleteEventEventHandler OnDeleteEvent;

		event _IEvtCfgEvents_OnNewLinkEventHandler OnNewLink;

		event _IEvtCfgEvents_OnEditLinkEventHandler OnEditLink;

		event _IEvtCfgEvents_OnDeleteLinkEventHandler OnDeleteLink;
	}

	/// <summary>
	/// The sink calls the handlers with the arguments of the dispatch call, so each delegate's
	/// parameters must match its source method in count, order and marshaling.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IEvtEditorEvents_SelChangedEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pSource, [In][MarshalAs(UnmanagedType.IDispatch)] object pWatch, [In] EVTCFGEDITOR_ITEMTYPES eItemType, [In] int hItem);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_SourceLoadedEventHandler([In] int lSourceId);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_SourceSavedEventHandler([In] int lSourceId);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_EventLoadedEventHandler([In] int lEventId);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_EventSavedEventHandler([In] int lEventId);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_LinkLoadedEventHandler([In] int lLinkId);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_LinkSavedEventHandler([In] int lLinkId);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_LoadStartedEventHandler();

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_SaveStartedEventHandler();

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_LoadCompleteEventHandler([In] int err);

	[ComVisible(false)]
	public delegate void _IEvtCfgParserEvents_SaveCompleteEventHandler([In] int err);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnNewSourceEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pSource);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnEditSourceEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pSource);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnDeleteSourceEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pSource);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnNewEventEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pEvent);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnEditEventEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pEvent);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnDeleteEventEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pEvent);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnNewLinkEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pLink);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnEditLinkEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pLink);

	[ComVisible(false)]
	public delegate void _IEvtCfgEvents_OnDeleteLinkEventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object pLink);

	public partial class EvtCfgEditorClass
	{
		/// <summary>
		/// virtual extern with no body lets the runtime bind the event to the COM object. Adding a
		/// handler is routed through the editor's event provider like the interface event.
		/// </summary>
		public virtual extern event _IEvtEditorEvents_SelChangedEventHandler SelChanged;

		/// <summary>
		/// The DispIds repeat those of IEvtCfgEditor, so the class property and the interface
		/// property reach the same member of the COM object.
		/// </summary>
		[DispId(8)]
		public virtual extern int CanCopy { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(9)]
		public virtual extern int CanPaste { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(10)]
		public virtual extern int Redraw { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
	}

	public partial class EvtCfgEcpxParserClass
	{
		/// <summary>
		/// Each of the ten extern events binds through the parser's event provider in the same way
		/// as SelChanged on the editor class.
		/// </summary>
		public virtual extern event _IEvtCfgParserEvents_SourceLoadedEventHandler SourceLoaded;

		public virtual extern event _IEvtCfgParserEvents_SourceSavedEventHandler SourceSaved;

		public virtual extern event _IEvtCfgParserEvents_EventLoadedEventHandler EventLoaded;

		public virtual extern event _IEvtCfgParserEvents_EventSavedEventHandler EventSaved;

		public virtual extern event _IEvtCfgParserEvents_LinkLoadedEventHandler LinkLoaded;

		public virtual extern event _IEvtCfgParserEvents_LinkSavedEventHandler LinkSaved;

		public virtual extern event _IEvtCfgParserEvents_LoadStartedEventHandler LoadStarted;

		public virtual extern event _IEvtCfgParserEvents_SaveStartedEventHandler SaveStarted;

		public virtual extern event _IEvtCfgParserEvents_LoadCompleteEventHandler LoadComplete;

		public virtual extern event _IEvtCfgParserEvents_SaveCompleteEventHandler SaveComplete;
	}

	// The providers' add_ and remove_ methods bound to the events of the _Event interfaces, which
	// C# does not take as event accessors by name.

	internal sealed partial class _IEvtEditorEvents_EventProvider
	{
		/// <summary>
		/// The explicit implementation is what connects the interface event to the provider.
		/// Without it, a handler added through _IEvtEditorEvents_Event would never reach
		/// add_SelChanged.
		/// </summary>
		event _IEvtEditorEvents_SelChangedEventHandler _IEvtEditorEvents_Event.SelChanged
		{
			add
			{
				this.add_SelChanged(value);
			}
			remove
			{
				this.remove_SelChanged(value);
			}
		}
	}

	internal sealed partial class _IEvtCfgParserEvents_EventProvider
	{
		/// <summary>
		/// Each event below forwards add and remove in pairs, so a handler removed through the
		/// interface is removed from the same provider that added it.
		/// </summary>
		event _IEvtCfgParserEvents_SourceLoadedEventHandler _IEvtCfgParserEvents_Event.SourceLoaded
		{
			add
			{
				this.add_SourceLoaded(value);
			}
			remove
			{
				this.remove_SourceLoaded(value);
			}
		}

		event _IEvtCfgParserEvents_SourceSavedEventHandler _IEvtCfgParserEvents_Event.SourceSaved
		{
			add
			{
				this.add_SourceSaved(value);
			}
			remove
			{
				this.remove_SourceSaved(value);
			}
		}

		event _IEvtCfgParserEvents_EventLoadedEventHandler _IEvtCfgParserEvents_Event.EventLoaded
		{
			add
			{
				this.add_EventLoaded(value);
			}
			remove
			{
				this.remove_EventLoaded(value);
			}
		}

		event _IEvtCfgParserEvents_EventSavedEventHandler _IEvtCfgParserEvents_Event.EventSaved
		{
			add
			{
				this.add_EventSaved(value);
			}
			remove
			{
				this.remove_EventSaved(value);
			}
		}

		event _IEvtCfgParserEvents_LinkLoadedEventHandler _IEvtCfgParserEvents_Event.LinkLoaded
		{
			add
			{
				this.add_LinkLoaded(value);
			}
			remove
			{
				this.remove_LinkLoaded(value);
			}
		}

		event _IEvtCfgParserEvents_LinkSavedEventHandler _IEvtCfgParserEvents_Event.LinkSaved
		{
			add
			{
				this.add_LinkSaved(value);
			}
			remove
			{
				this.remove_LinkSaved(value);
			}
		}

		event _IEvtCfgParserEvents_LoadStartedEventHandler _IEvtCfgParserEvents_Event.LoadStarted
		{
			add
			{
				this.add_LoadStarted(value);
			}
			remove
			{
				this.remove_LoadStarted(value);
			}
		}

		event _IEvtCfgParserEvents_SaveStartedEventHandler _IEvtCfgParserEvents_Event.SaveStarted
		{
			add
			{
				this.add_SaveStarted(value);
			}
			remove
			{
				this.remove_SaveStarted(value);
			}
		}

		event _IEvtCfgParserEvents_LoadCompleteEventHandler _IEvtCfgParserEvents_Event.LoadComplete
		{
			add
			{
				this.add_LoadComplete(value);
			}
			remove
			{
				this.remove_LoadComplete(value);
			}
		}

		event _IEvtCfgParserEvents_SaveCompleteEventHandler _IEvtCfgParserEvents_Event.SaveComplete
		{
			add
			{
				this.add_SaveComplete(value);
			}
			remove
			{
				this.remove_SaveComplete(value);
			}
		}
	}

	internal sealed partial class _IEvtCfgEvents_EventProvider
	{
		/// <summary>
		/// Same forwarding for the configuration events. Each accessor calls the provider's add_ or
		/// remove_ method of the same name.
		/// </summary>
		event _IEvtCfgEvents_OnNewSourceEventHandler _IEvtCfgEvents_Event.OnNewSource
		{
			add
			{
				this.add_OnNewSource(value);
			}
			remove
			{
				this.remove_OnNewSource(value);
			}
		}

		event _IEvtCfgEvents_OnEditSourceEventHandler _IEvtCfgEvents_Event.OnEditSource
		{
			add
			{
				this.add_OnEditSource(value);
			}
			remove
			{
				this.remove_OnEditSource(value);
			}
		}

		event _IEvtCfgEvents_OnDeleteSourceEventHandler _IEvtCfgEvents_Event.OnDeleteSource
		{
			add
			{
				this.add_OnDeleteSource(value);
			}
			remove
			{
				this.remove_OnDeleteSource(value);
			}
		}

		event _IEvtCfgEvents_OnNewEventEventHandler _IEvtCfgEvents_Event.OnNewEvent
		{
			add
			{
				this.add_OnNewEvent(value);
			}
			remove
			{
				this.remove_OnNewEvent(value);
			}
		}

		event _IEvtCfgEvents_OnEditEventEventHandler _IEvtCfgEvents_Event.OnEditEvent
		{
			add
			{
				this.add_OnEditEvent(value);
			}
			remove
			{
				this.remove_OnEditEvent(value);
			}
		}

		event _IEvtCfgEvents_OnDeleteEventEventHandler _IEvtCfgEvents_Event.OnDeleteEvent
		{
			add
			{
				this.add_OnDeleteEvent(value);
			}
			remove
			{
				this.remove_OnDeleteEvent(value);
			}
		}

		event _IEvtCfgEvents_OnNewLinkEventHandler _IEvtCfgEvents_Event.OnNewLink
		{
			add
			{
				this.add_OnNewLink(value);
			}
			remove
			{
				this.remove_OnNewLink(value);
			}
		}

		event _IEvtCfgEvents_OnEditLinkEventHandler _IEvtCfgEvents_Event.OnEditLink
		{
			add
			{
				this.add_OnEditLink(value);
			}
			remove
			{
				this.remove_OnEditLink(value);
			}
		}

		event _IEvtCfgEvents_OnDeleteLinkEventHandler _IEvtCfgEvents_Event.OnDeleteLink
		{
			add
			{
				this.add_OnDeleteLink(value);
			}
			remove
			{
				this.remove_OnDeleteLink(value);
			}
		}
	}
}
