/*
 * Fixes a 24-byte input configuration with explicit offsets and no gaps between fields.
 */
using System.Runtime.InteropServices;

namespace BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct ClientPDInCfg
    {
        [FieldOffset(0)]
        public ushort propId;
        [FieldOffset(2)]
        public ushort flags;
        [FieldOffset(4)]
        public uint timeDataCOV;
        [FieldOffset(8)]
        public uint timeDataPoll;
        [FieldOffset(12)]
        public uint bitOffs;
        [FieldOffset(16)]
        public uint bitLen;
        /// <summary>
        /// covInc closes the block at offset 20, so the struct ends at byte 24; changing any offset
        /// shifts the packed layout.
        /// </summary>
        [FieldOffset(20)]
        public float covInc;

    }
}
