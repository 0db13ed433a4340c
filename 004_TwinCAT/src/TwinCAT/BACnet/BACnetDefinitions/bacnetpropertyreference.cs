using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Bit 0 of validFields marks propertyIdentifier and bit 1 the optional array index, so 1 means
    /// identifier only and 3 means both.
    /// </summary>
    public struct BACnetPropertyReference : IListSerializable
    {
        public UInt32 validFields;
        public BACnetPropertyIdentifier propertyIdentifier;
        [Optional]
        public UInt32 propertyArrayIndex;

        /// <summary>
        /// Standard Constructor for expected initialization calls
        /// only initializes the propertyIdentifer field
        /// </summary>
        /// <param name="propertyIdentifier">the property identifier to be set in struct</param>
        public BACnetPropertyReference(BACnetPropertyIdentifier propertyIdentifier)
        {
            validFields = 1;
            this.propertyIdentifier = propertyIdentifier;
            this.propertyArrayIndex = 0;
        }

        /// <summary>
        /// Extended Constructor for complete initialization
        /// </summary>
        /// <param name="propertyIdentifier">the property identifier to be set in struct</param>
        /// <param name="propertyArrayIndex">the property array index to be set in struct</param>
        public BACnetPropertyReference(BACnetPropertyIdentifier propertyIdentifier, UInt32 propertyArrayIndex)
        {
            validFields = 3;
            this.propertyIdentifier = propertyIdentifier;
            this.propertyArrayIndex = propertyArrayIndex;
        }

        /// <summary>
        /// Resets the mask to identifier only; the array index keeps whatever value it had.
        /// </summary>
        public void DefaultInit(System.Collections.Generic.List<PropertyGridEntry> props)
        {
            validFields = 1;
        }

        public bool SetStreamData(Byte[] data)
        {
            // Replaces the whole struct, mask included, with the raw image of data.
            this = Deserializer<BACnetPropertyReference>.RawDeserialize(data);
            return (true);
        }

        public Byte[] GetStreamData()
        {
            return (Deserializer<BACnetPropertyReference>.RawSerialize(this));
        }
    }
}
