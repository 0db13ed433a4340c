namespace BACnetDefinitions
{
    /// <summary>
    /// validFields records whether the optional device identifier is set.
    /// </summary>
    public struct BACnetDeviceObjectReference
    {
        // used internal to assign optional values
        private uint validFields;
        
        [Optional]
        private BACnetObjectIdentifier deviceIdentifier;
        private BACnetObjectIdentifier objectIdentifier;
    }
}
