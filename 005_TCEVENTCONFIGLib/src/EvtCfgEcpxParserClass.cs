/*
 * Declares the COM parser class as an imported type, so each extern method runs in the COM object
 * registered under the Guid rather than in managed code. ComSourceInterfaces names
 * _IEvtCfgParserEvents as its outgoing interface, and implementing _IEvtCfgParserEvents_Event is
 * how .NET code subscribes to those events. Import, Export and their Async forms all take an
 * EvtConfiguration.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TCEVENTCONFIGLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("TCEVENTCONFIGLib._IEvtCfgParserEvents\0\0")]
	[ComImport]
	[Guid("C8D97BE4-EB0A-4415-A68E-5BB94E37FBB3")]
	public partial class EvtCfgEcpxParserClass : IEvtCfgParser, EvtCfgEcpxParser, _IEvtCfgParserEvents_Event, IEvtCfgEcpxParser
	{
		// Methods
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OpenConfiguration([In][MarshalAs(UnmanagedType.BStr)] string Name);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Import([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Export([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CloseConfiguration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CreateConfiguration([In][MarshalAs(UnmanagedType.BStr)] string filename);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ActivateConfiguration();

		/// <summary>
		/// The three counts come back only through out parameters, as the method has no return
		/// value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetConfigSize(out int nSources, out int nEvents, out int nLinks);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AsyncImport([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AsyncExport([In][MarshalAs(UnmanagedType.Interface)] EvtConfiguration pConfig);
	}
}
