using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetNodeType</c> represents the location of the object.
    /// </summary>
    public enum BACnetNodeType
    {
        /// <summary>
        /// NodeType not known.
        /// </summary>
        unknown,
        /// <summary>
        /// NodeType applies to the entire system.
        /// </summary>
        system,
        /// <summary>
        /// NodeType applies to a network.
        /// </summary>
        network,
        /// <summary>
        /// NodeType applies to this device.
        /// </summary>
        device,
        /// <summary>
        /// NodeType organizational.
        /// </summary>
        organizational,
        /// <summary>
        /// NodeType represents a physical area.
        /// </summary>
        area,
        /// <summary>
        /// NodeType represents equipment.
        /// </summary>
        equipment,
        /// <summary>
        /// NodeType represents a point.
        /// </summary>
        point,
        /// <summary>
        /// NodeType contains a collection of nodes.
        /// </summary>
        collection,
        /// <summary>
        /// NodeType applies to a property of another object.
        /// </summary>
        property,
        /// <summary>
        /// NodeType applies to a functional block.
        /// </summary>
        functional,
        /// <summary>
        /// NodeType other.
        /// </summary>
        other
    }
}
