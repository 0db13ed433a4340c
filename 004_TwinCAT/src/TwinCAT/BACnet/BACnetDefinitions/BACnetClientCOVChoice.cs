namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Choices for the client change of value increment.
    /// </summary>
    public enum BACnetClientCOVChoice
    {
        /// <summary>
        /// Null is 0, so a zero-initialised choice means no real increment.
        /// </summary>
        Null = 0,
        Real_Increment = 1
    }
}
