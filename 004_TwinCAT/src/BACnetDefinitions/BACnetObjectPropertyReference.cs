/*
 * Points to one property of one object and can narrow it to one array element.
 */
namespace BACnetDefinitions
{

    public struct BACnetObjectPropertyReference
    {
    
        /// <summary>
        /// Validity mask for the members; the [Optional] propertyArrayIndex counts only when this
        /// mask marks it as set.
        /// </summary>
        public uint validFields;
    
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetPropertyIdentifier propertyIdentifier;
        [Optional]
        public uint propertyArrayIndex;
    }
}
