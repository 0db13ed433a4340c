using System.Collections.Generic;

namespace TwinCAT.BACnet.Serialization
{
    /// <summary>
    /// Holds the complete configuration of the PLCs acting as BACnet servers and also
    /// any PLCs running a BACnet client
    /// </summary>
    public class BACnetConfiguration
    {
        /// <summary>
        /// List of all PLCs acting as BACnet server. It starts empty rather than null, so a
        /// configuration with no servers can still be iterated.
        /// </summary>
        public List<BACnetServer> server = new List<BACnetServer>();

        /// <summary>
        /// List of all PLCs running BACnet client
        /// </summary>
        public List<BACnetClient> clients = new List<BACnetClient>();
    }

    /// <summary>
    /// Holds the configuration of a PLC acting as BACnet server.
    /// </summary>
    public class BACnetServer
    {
        /// <summary>
        /// Name of the PLC containing BACnet Server
        /// </summary>
        public string objName;

        /// <summary>
        /// IPv4 address of the PLC containing BACnet Server
        /// </summary>
        public int ipAddr;

        /// <summary>
        /// Device ID of the PLC containing BACnet Server
        /// </summary>
        public int devId;

        /// <summary>
        /// A list of all BACnet objects being hosted by the BACnet server
        /// </summary>
        public List<BACnetObject> objects = new List<BACnetObject>();
    }

    /// <summary>
    /// Holds the configuration of a PLC containing BACnet Client
    /// </summary>
    public class BACnetClient
    {
        /// <summary>
        /// Name of the PLC containing BACnet Client, the counterpart of the server's objName.
        /// </summary>
        public string objName;

        /// <summary>
        /// A list of all objects being used by BACnet client
        /// </summary>
        public List<BACnetObject> objects = new List<BACnetObject>();
    }

    /// <summary>
    /// Holds one BACnet object of a server or client with its properties
    /// </summary>
    public class BACnetObject
    {
        /// <summary>
        /// BACnet object type, a 16-bit type code
        /// </summary>
        public ushort objType;

        /// <summary>
        /// Name of the BACnet object
        /// </summary>
        public string objName;

        /// <summary>
        /// The properties of the object
        /// </summary>
        public List<BACnetProperty> properties = new List<BACnetProperty>();
    }
}
