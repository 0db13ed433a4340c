/*
 * Declares an imported COM collection of EvtCfgDocLink objects with indexed access, Add, and
 * Remove by index. DefaultMember("Item") and DispId 0 make Item the default member. GetEnumerator
 * sits at DispId -4, the standard new-enum entry, and its custom marshaler wraps the COM
 * enumerator as an IEnumerator so foreach works.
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
	[ComImport]
	[Guid("8B3A03F6-553F-4714-8338-7AD082D7865C")]
	[DefaultMember("Item")]
	public class EvtCfgEnumDocLinksClass : IEvtCfgEnumDocLinks, EvtCfgEnumDocLinks, IEnumerable
	{
		// Methods
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(0)]
		public virtual extern EvtCfgDocLink Item([In] int Index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Add([In][MarshalAs(UnmanagedType.Interface)] EvtCfgDocLink pNewVal);

		/// <summary>
		/// Remove takes a position, not an object; Item with the same index shows the entry it
		/// refers to.
		/// </summary>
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
