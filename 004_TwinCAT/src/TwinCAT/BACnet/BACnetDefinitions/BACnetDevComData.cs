using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Field order and sizes define the sequential marshalled layout, so reordering or resizing any
    /// field moves every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BACnetDevComData
    {
        /// <summary>
        /// device object identifier
        /// </summary>
        public BACnetObjectIdentifier deviceObjIdentifier;
        /// <summary>
        /// network address
        /// </summary>
        public BACnetAddress netAddress;
        /// <summary>
        /// UDP port
        /// </summary>
        public UInt16 udpPort;
        /// <summary>
        /// IP address
        /// </summary>
        public UInt32 iPadress;
        /// <summary>
        /// maximum apdu size
        /// </summary>
        public UInt16 maxApdu;
        /// <summary>
        /// device object vendor id
        /// </summary>
        public UInt16 vendorId;
        /// <summary>
        /// max segments supported
        /// </summary>
        public UInt32 maxSegments;
        /// <summary>
        /// segmentation timeout
        /// </summary>
        public UInt32 segmentTimeout;
        /// <summary>
        /// apdu timeout
        /// </summary>
        public UInt32 apduTimeout;
        /// <summary>
        /// number of retries for an apdu.
        /// </summary>
        public UInt32 nApduRetries;
        /// <summary>
        /// mac address of ethernet
        /// </summary>
        public BACnetEthernetAddress ethernetMacAddr;
        /// <summary>
        /// segmentsSupported and reserved take one byte each and follow the Ethernet MAC address.
        /// </summary>
        public Byte segmentsSupported;
        public Byte reserved;
  
    }
}
