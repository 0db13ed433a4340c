/*
 * Tags which value kind is carried, from null at 0 to enumeration at 9, with explicit values.
 */
namespace BACnetDefinitions
{
    public enum BACnetValueChoice
    {
        NullValue	=	0,
        BoolValue	=	1,
	    UnsignedValue	=	2,
	    SignedValue	=	3,
	    RealValue	=	4,
	    DoubleValue	=	5,
	    OctedStringValue	=	6,
	    CharStringValue	=	7,
	    ObjectIdentifierValue	=	8,
        EnumerationValue = 9,
    }
}
