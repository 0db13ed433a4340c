/*
 * Overlays a float or an int scale in one 8-byte union, with choice telling which view to read.
 */
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetScale
    {
        [FieldOffset(0)]
        public BACnetScaleChoice choice;

        /// <summary>
        /// floatScale and integerScale share offset 4, so writing one overwrites the other's bits.
        /// </summary>
        [FieldOffset(4)]
        public float floatScale;

        [FieldOffset(4)]
        public int integerScale;

    }
}
