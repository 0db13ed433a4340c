/*
 * Describes one process-data output configuration as a fixed 20-byte explicit layout and decodes
 * its flags word. Bit 0 or bit 1 selects the write mode, bit 2 says whether the priority field
 * applies, and the high byte holds a tick modulo.
 */
using System;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct ClientPDOutCfg
    {
        [FieldOffset(0)]
        public UInt16 propId;

        [FieldOffset(2)]
        public UInt16 flags;

        [FieldOffset(4)]
        public UInt32 priority;

        [FieldOffset(8)]
        public UInt32 cycleTime;

        [FieldOffset(12)]
        public UInt32 bitOffs;

        [FieldOffset(16)]
        public UInt32 bitLen;

        public PdWriteMode GetWriteMode()
        {
            // Bit 0 takes precedence over bit 1: flags 3 gives OnChange, and neither bit gives
            // Invalid.
            if ((this.flags & 1) > 0) return PdWriteMode.OnChange;
            if ((this.flags & 2) > 0) return PdWriteMode.Periodic;

            return PdWriteMode.Invalid;
	        
        }

        public byte GetTickModulo()
        {
            // For example, flags 0x0502 gives a modulo of 5.
            return (byte)(flags >> 8);
        }

        public UInt32 GetPriority()
        {
		    // Without bit 2 the stored priority is ignored and 16 is returned.
		    if ((flags & 4) > 0)
			    return (priority);
		
		    return (16);
        }
    }
}
