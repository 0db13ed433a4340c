/*
 * Tagged union for a priority value, where choice says which overlaid member is meaningful.
 */
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Null, Real, Binary and Integer all start at offset 4, so writing one overwrites the others;
    /// read only the one choice names.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetPriorityValue
    {
        [FieldOffset(0)]
        public BACnetPriorityValueChoice choice;
        [FieldOffset(4)]
        public Null Null;
        [FieldOffset(4)]
        public float Real;
        [FieldOffset(4)]
        public BACnetBinaryPV Binary;
        [FieldOffset(4)]
        public int Integer;
    }
}
