using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetDeviceObjectPropertyReference</c> names a property of an object, optionally an
    /// element of it and the device that holds the object. Bit i-1 of validFields marks field i
    /// as present (see BACnetDeviceObjectPropertyReferenceValidField).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetDeviceObjectPropertyReference
    {
        public UInt32 validFields;
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetPropertyIdentifier propertyIdentifier;
        [Optional]
        public UInt32 propertyArrayIndex;
        [Optional]
        public BACnetObjectIdentifier deviceIdentifier;

        public BACnetDeviceObjectPropertyReference(BACnetObjectIdentifier objectIdentifier, BACnetPropertyIdentifier propertyIdentifier)
        {
            validFields = (UInt32)(BACnetDeviceObjectPropertyReferenceValidField.OBJECT_IDENTIFIER_PRESENT |
                BACnetDeviceObjectPropertyReferenceValidField.PROPERTY_IDENTIFIER_PRESENT);
            this.objectIdentifier = objectIdentifier;
            this.propertyIdentifier = propertyIdentifier;
            propertyArrayIndex = 0;
            deviceIdentifier = new BACnetObjectIdentifier(BACnetObjectType.Device, 4194303);
        }

        public BACnetDeviceObjectPropertyReference(BACnetObjectIdentifier objectIdentifier, BACnetPropertyIdentifier propertyIdentifier, UInt32 deviceInstance)
            : this(objectIdentifier, propertyIdentifier)
        {
            validFields |= (UInt32)BACnetDeviceObjectPropertyReferenceValidField.DEVICE_IDENTIFIER_PRESENT;
            deviceIdentifier.SetInstanceId(deviceInstance);
        }

        public BACnetDeviceObjectPropertyReference(BACnetObjectIdentifier objectIdentifier, BACnetPropertyIdentifier propertyIdentifier, UInt32 propertyArrayIndex, UInt32 deviceInstance)
            : this(objectIdentifier, propertyIdentifier, deviceInstance)
        {
            validFields |= (UInt32)BACnetDeviceObjectPropertyReferenceValidField.PROPERTY_ARRAY_INDEX_PRESENT;
            this.propertyArrayIndex = propertyArrayIndex;
        }
    }

    /// <summary>
    /// The validFields bits of BACnetDeviceObjectPropertyReference, in field order.
    /// </summary>
    public enum BACnetDeviceObjectPropertyReferenceValidField
    {
        OBJECT_IDENTIFIER_PRESENT = 1,
        PROPERTY_IDENTIFIER_PRESENT = 2,
        PROPERTY_ARRAY_INDEX_PRESENT = 4,
        DEVICE_IDENTIFIER_PRESENT = 8
    }

    /// <summary>
    /// The validFields bits of the fields of BACnetObjectPropertyReference.
    /// </summary>
    public enum OptionalBACnetObjectPropertyReferenceFields
    {
        ObjectIdentifier = 1,
        PropertyIdentifier = 2
    }

    /// <summary>
    /// The validFields bits of the fields of BACnetDeviceObjectPropertyReference that the text
    /// form "undefined" sets.
    /// </summary>
    public enum OptionalBACnetDeviceObjectPropertyReferenceFields
    {
        ObjectIdentifier = 1,
        PropertyIdentifier = 2
    }
}
