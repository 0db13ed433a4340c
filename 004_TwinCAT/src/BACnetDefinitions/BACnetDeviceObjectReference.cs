namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// validFields records whether the optional device identifier is set.
    /// </summary>
    public struct BACnetDeviceObjectReference
    {
        // used internal to assign optional values
        public uint validFields;
        
        [Optional]
        public BACnetObjectIdentifier deviceIdentifier;
        public BACnetObjectIdentifier objectIdentifier;

        /// <summary>
        /// A reference to an object of this device: only objectIdentifier (bit 2) is valid.
        /// </summary>
        public BACnetDeviceObjectReference(BACnetObjectIdentifier objectIdentifier)
        {
            validFields = 2;
            deviceIdentifier = new BACnetObjectIdentifier();
            this.objectIdentifier = objectIdentifier;
        }
    }
}
