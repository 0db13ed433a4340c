using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetVTSession</c> is an open virtual terminal session: the local and the remote
    /// session id and the address of the remote device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetVTSession
    {
        public UInt32 localVtSessionID;
        public UInt32 remoteVtSessionID;
        public BACnetAddress remoteVtAddress;
    }

    /// <summary>
    /// Parameters of the event type 7 of a notification, which BACnet reserves; it carries none.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Complex_Tag
    {
    }
}
