/*
 * Declares the COM editor class as an imported type: every extern method runs in the COM object
 * registered under the Guid, and _IEvtEditorEvents is its outgoing event interface, reached from
 * .NET through _IEvtEditorEvents_Event. A selection goes in through SelectItem and comes back
 * through GetSelectedItem in the same three parts: an IDispatch item, an EVTCFGEDITOR_ITEMTYPES
 * sub-item and a language id.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCEVENTCONFIGLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("TCEVENTCONFIGLib._IEvtEditorEvents\0\0")]
	[ComImport]
	[Guid("1BF713B9-8D2D-4CDF-80FB-18ACBD163672")]
	public partial class EvtCfgEditorClass : IEvtCfgEditor, EvtCfgEditor, _IEvtEditorEvents_Event
	{
		// Methods
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(1)]
		public virtual extern EvtConfiguration GetConfiguration();

		/// <summary>
		/// Callers may pass only the item, in which case the sub-item defaults to TYPE_NULL (0) and
		/// langId to 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void SelectItem([In][MarshalAs(UnmanagedType.IDispatch)] object pItem, [In][ComAliasName("TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES")] EVTCFGEDITOR_ITEMTYPES subItem = EVTCFGEDITOR_ITEMTYPES.TYPE_NULL, [In] int langId = 0);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void GetSelectedItem([MarshalAs(UnmanagedType.IDispatch)] out object ppItem, [ComAliasName("TCEVENTCONFIGLib.EVTCFGEDITOR_ITEMTYPES")] out EVTCFGEDITOR_ITEMTYPES subItem, [MarshalAs(UnmanagedType.I4)] out int langId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern void ExpandSelection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void CollapseSelection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void Copy();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void Paste();
	}
}
