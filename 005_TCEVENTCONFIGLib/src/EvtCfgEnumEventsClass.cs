/*
 * Declares an imported COM collection of EvtCfgEvent objects with the same shape as the link
 * collection: Item is the default member through DefaultMember and DispId 0. GetEnumerator at
 * DispId -4 is the new-enum entry, and its custom marshaler wraps the COM enumerator as an
 * IEnumerator so foreach works over the events.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCEVENTCONFIGLib
{
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[DefaultMember("Item")]
	[ComImport]
	[Guid("A3C53981-3EB8-4F73-A21A-D075A67A9665")]
	public class EvtCfgEnumEventsClass : IEvtCfgEnumEvents, EvtCfgEnumEvents, IEnumerable
	{
		// Methods
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(0)]
		public virtual extern EvtCfgEvent Item([In] int Index);

		/// <summary>
		/// Add takes an EvtCfgEvent interface reference. The class has no fields, so the entries
		/// live in the COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Add([In][MarshalAs(UnmanagedType.Interface)] EvtCfgEvent pNewVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void Remove([In] int Index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();
	}
}
