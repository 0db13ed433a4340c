namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Values that stand for "not given".
    /// </summary>
    public enum BACnetInvalidValue : uint
    {
        /// <summary>
        /// The instance number with all 22 bits set: no instance.
        /// </summary>
        BACNET_MAX_INSTANCE = 4194303
    }

    /// <summary>
    /// Property ids as plain numbers, for the process data configuration.
    /// </summary>
    public enum PropIds : ushort
    {
        PropertyPresentValue = 85
    }

    /// <summary>
    /// The validFields bit of FallbackRealValue and FallbackBinaryValue that marks a fall-back
    /// value as given; without it the last value is kept.
    /// </summary>
    public enum FallbackValueType : uint
    {
        FallbackValue = 1
    }
}
