using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>Null</c> is the BACnet NULL value. It carries no data; as a member of a union it only
    /// marks the NULL choice.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Null
    {
    }
}
