using System.Xml.Serialization;
namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetFileAccessMethod</c> has two choices of FileAccessMethods.
    /// </summary>
    public enum BACnetFileAccessMethod
    {
        /// <summary>
        /// record access
        /// </summary>
        record_access,
        /// <summary>
        /// stream access
        /// </summary>
        stream_access
    }
}
