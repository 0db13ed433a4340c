/*
 * Declares an imported COM class with no managed bodies: ComImport with extern InternalCall
 * methods makes the runtime forward each call to the COM object registered under the Guid. Callers
 * reach the members through the implemented interfaces, or late-bound through their DispId
 * numbers. GetFirstLink and GetNextLink return an int and hand back a string through a BSTR out
 * parameter.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCEVENTCONFIGLib
{
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[Guid("32C8413F-A19B-4770-B353-6A35D706DD6C")]
	public class EvtCfgDocLinkClass : IEvtCfgDocLink, EvtCfgDocLink
	{
		// Methods
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[DispId(4)]
		public virtual extern int GetFirstLink([MarshalAs(UnmanagedType.BStr)] out string pName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[DispId(5)]
		public virtual extern int GetNextLink([MarshalAs(UnmanagedType.BStr)] out string pName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void RemoveLink([In] int langId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[DispId(9)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		public virtual extern int IsParentOnlyReference();

		/// <summary>
		/// CopyTo takes no argument and gives its result back as an EvtCfgDocLink interface
		/// reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(10)]
		public virtual extern EvtCfgDocLink CopyTo();
	}
}
