/*
 * Holds a BACnet reference to one property of one object, with an optional array index.
 * validFields records which members were supplied: 1|2 (value 3) is set with the two identifiers,
 * and bit 4 is added only when propertyArrayIndex is given.
 */
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
	/// <remarks>
	/// New WritePropertyMultiple-Service parameter to identifiy properties.
	/// </remarks>
	public struct BACnetObjectPropertyReference
	{
		public uint validFields;

		public BACnetObjectIdentifier objectIdentifier;
		public BACnetPropertyIdentifier propertyIdentifier;
		[Optional]
		public uint propertyArrayIndex;
		
		
		public BACnetObjectPropertyReference(BACnetObjectIdentifier objectIdentifier, BACnetPropertyIdentifier propertyIdentifier)
		{
			validFields = 1 | 2;
			
			this.objectIdentifier = objectIdentifier;
			// Without an array index the field is zeroed, and bit 4 stays clear in validFields.
			propertyArrayIndex = 0;
			this.propertyIdentifier = propertyIdentifier;
		}
		public BACnetObjectPropertyReference(BACnetObjectIdentifier objectIdentifier, BACnetPropertyIdentifier propertyIdentifier, uint propertyArrayIndex)
		{
			validFields = 1 | 2 | 4;
			
			this.objectIdentifier = objectIdentifier;
			this.propertyArrayIndex = propertyArrayIndex;
			this.propertyIdentifier = propertyIdentifier;
		}
	}
}
