/*
 * Two-byte LonTalk address stored byte by byte.
 */
using System.Runtime.InteropServices;

namespace BACnetDefinitions
{
    /// <summary>
    /// Explicit offsets make the struct exactly two bytes, with lon1 first.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BACnetLonTalkAddress
    {
        [FieldOffset(0)]
        public byte lon1;
        [FieldOffset(1)]
        public byte lon2;
    }
}
