/*
 * Packs an 8-byte record: bit offset at 0, property id at 4, priority at 6.
 */
using System.Runtime.InteropServices;

namespace BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct ProcessDataCfg
    {
        [FieldOffset(0)]
        public uint         bitOffs;
        [FieldOffset(4)]
        public ushort       propId;	 
        [FieldOffset(6)]
	    public ushort       priority;	
    }
}
