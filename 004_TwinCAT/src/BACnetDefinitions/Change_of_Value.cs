/*
 * Carries either changed bits or a changed float, picked by choice, plus status flags.
 */
using System.Runtime.InteropServices;

namespace BACnetDefinitions
{
    [StructLayout(LayoutKind.Explicit)]
    public struct Change_of_Value
    {
        [FieldOffset(0)]
        public Change_of_Value_Choice choice;

        /// <summary>
        /// changed_bits and changed_value share offset 4, so only the one choice names is
        /// meaningful; status_flags follows at 8.
        /// </summary>
        [FieldOffset(4)]
        public uint changed_bits;
        [FieldOffset(4)]
        public float changed_value;

        [FieldOffset(8)]
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public uint status_flags;

    }
}
