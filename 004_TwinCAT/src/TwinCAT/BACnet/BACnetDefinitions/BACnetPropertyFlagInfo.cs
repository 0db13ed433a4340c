using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetPropertyFlagInfo</c> is the state of one property of an object as the device
    /// reports it: bit 0 of flags = write protected, bit 1 = changed, bit 2 = changed and not yet
    /// saved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetPropertyFlagInfo
    {
        public BACnetPropertyIdentifier propType;
        public UInt32 flags;

        public bool IsWriteProt()
        {
            return (flags & 1) > 0;
        }

        public bool IsChanged()
        {
            return (flags & 2) > 0;
        }

        public bool IsChangedAndNotSaved()
        {
            return (flags & 4) > 0;
        }
    }
}
