using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetAddressBinding</c> contains the Object Identifier and the address
    /// of the device as an internal address.
    /// It's used in the Service I-Am_Ack and I-Am
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BACnetAddressBinding
    {
        /// <summary>
        /// The BACnet Object Identifier
        /// </summary>
        public BACnetObjectIdentifier deviceObjectIdentifier;
        /// <summary>
        /// Network Address.
        /// </summary>
        public BACnetAddress deviceAddress;
    }
}
