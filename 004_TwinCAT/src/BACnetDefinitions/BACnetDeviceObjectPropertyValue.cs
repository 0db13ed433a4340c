/*
 * Names one property of one object on a given device, with an array index, and carries that
 * property's value.
 */
namespace BACnetDefinitions
{
    public struct BACnetDeviceObjectPropertyValue
    {
        public BACnetObjectIdentifier deviceIdentifier;
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetPropertyIdentifier propertyIdentifier;
        public uint propertyArrayIndex;
        public BACnetValue value;
    }
}
