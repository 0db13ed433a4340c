using System.Xml.Serialization;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetLoggingType</c> has three different choices for the different logging types.
    /// </summary>
    public enum BACnetLoggingType
    {
        /// <summary>
        /// polled 0, cov 1 and triggered 2 are fixed explicitly.
        /// </summary>
        polled		= 0,
        cov			= 1,
        triggered	= 2
    }
}
