namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetBinaryPV</c> enumerates the states of a binary present value.
    /// </summary>
    public enum BACnetBinaryPV
    {
        /// <summary>
        /// Values are fixed explicitly, so inactive is always 0 and active is always 1.
        /// </summary>
        inactive = 0,
        active = 1
    }
}
