using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetError</c> is the class and the code of an error a BACnet service reports.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetError
    {
        public ErrorClass errorClass;
        public ErrorCode errorCode;
    }

    /// <summary>
    /// <c>ErrorClass</c> enumerates the error classes; the values count up from 0 without gaps,
    /// since the code picks a class by its position.
    /// </summary>
    public enum ErrorClass
    {
        device = 0,
        @object,
        property,
        resources,
        security,
        services,
        vt,
        communication
    }
}
