/*
 * Fixes a 20-byte output configuration at explicit offsets, sharing its first two fields with
 * ClientPDInCfg.
 */
using System.Runtime.InteropServices;

namespace BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct ClientPDOutCfg
    {
        [FieldOffset(0)]
        public ushort propId;
        [FieldOffset(2)]
        public ushort flags;
        /// <summary>
        /// priority and cycleTime take the offsets that timeDataCOV and timeDataPoll hold in the
        /// input layout.
        /// </summary>
        [FieldOffset(4)]
        public uint priority;
        [FieldOffset(8)]
        public uint cycleTime;
        [FieldOffset(12)]
        public uint bitOffs;
        [FieldOffset(16)]
        public uint bitLen;

    }
}
