/*
 * Holds one BACnet property as a name, a numeric id and a value of any type, in a form that
 * XmlSerializer can write and read. Because the value is typed as object, the serializer must be
 * told in advance which runtime types may appear there; the attribute list on the class does this.
 */
using System.Xml.Serialization;
using TwinCAT.BACnet.BACnetDefinitions;

namespace TwinCAT.BACnet.Serialization
{
	// XmlSerializer only accepts a runtime type in the object field if the type is known
	// beforehand. It records that type in an xsi:type attribute so it can rebuild it on read. A
	// type missing from this list makes serialization throw InvalidOperationException. Array types
	// such as BACnetCalendarEntry[] are listed on their own because listing the element type does
	// not cover its array.
	[XmlInclude(typeof(CharacterStringExtList))]
	[XmlInclude(typeof(BACnetSegmentation))]
	[XmlInclude(typeof(BACnetSetpointReference))]
	[XmlInclude(typeof(BACnetServicesSupported))]
	[XmlInclude(typeof(BACnetProgramError))]
	[XmlInclude(typeof(PropertyDesc))]
	[XmlInclude(typeof(BACnetEventTransitionBits))]
	[XmlInclude(typeof(BACnetVTSession))]
	[XmlInclude(typeof(UnsignedIntegerList))]
	[XmlInclude(typeof(Null))]
	[XmlInclude(typeof(BACnetDateTime))]
	[XmlInclude(typeof(BACnetObjectPropertyReference))]
	[XmlInclude(typeof(BACnetEngineeringUnits))]
	[XmlInclude(typeof(BACnetCalendarEntry))]
	[XmlInclude(typeof(BACnetCalendarEntry[]))]
	[XmlInclude(typeof(BACnetAddressBinding))]
	[XmlInclude(typeof(BACnetDateRange))]
	[XmlInclude(typeof(BACnetEventState))]
	[XmlInclude(typeof(BACnetEventType))]
	[XmlInclude(typeof(BACnetSpecialEventList))]
	[XmlInclude(typeof(BACnetFileAccessMethod))]
	[XmlInclude(typeof(BACnetLimitEnable))]
	[XmlInclude(typeof(ReadAccessSpecificationList))]
	[XmlInclude(typeof(BACnetDeviceObjectPropertyReference))]
	[XmlInclude(typeof(BACnetSessionKey))]
	[XmlInclude(typeof(BACnetDate))]
	[XmlInclude(typeof(BACnetTime))]
	[XmlInclude(typeof(BACnetNotifyType))]
	[XmlInclude(typeof(BACnetObjectIdentifier))]
	[XmlInclude(typeof(BACnetObjectIdentifier[]))]
	[XmlInclude(typeof(BACnetDeviceObjectPropertyReference))]
	[XmlInclude(typeof(BACnetObjectType))]
	[XmlInclude(typeof(BACnetEventParameter))]
	[XmlInclude(typeof(BACnetPolarity))]
	[XmlInclude(typeof(BACnetPriorityValue))]
	[XmlInclude(typeof(BACnetProgramRequest))]
	[XmlInclude(typeof(BACnetProgramState))]
	[XmlInclude(typeof(BACnetObjectTypesSupported))]
	[XmlInclude(typeof(BACnetObjectIdentifier))]
	[XmlInclude(typeof(BACnetRecipient))]
	[XmlInclude(typeof(BACnetDestination))]
	[XmlInclude(typeof(BACnetDestination[]))]
	[XmlInclude(typeof(BACnetReliability))]
	[XmlInclude(typeof(BACnetStatusFlags))]
	[XmlInclude(typeof(BACnetDeviceStatus))]
	[XmlInclude(typeof(BACnetRecipient))]
	[XmlInclude(typeof(BACnetRecipient[]))]
	[XmlInclude(typeof(BACnetVTClass))]
	[XmlInclude(typeof(BACnetDailyScheduleList))]
	[XmlInclude(typeof(BACnetClientCOV))]
	[XmlInclude(typeof(BACnetTimeStamp))]
	[XmlInclude(typeof(BACnetLogRecordList))]
	[XmlInclude(typeof(BACnetCOVSubscription))]
	[XmlInclude(typeof(BACnetLifeSafetyMode))]
	[XmlInclude(typeof(BACnetLifeSafetyOperation))]
	[XmlInclude(typeof(BACnetSilencedState))]
	[XmlInclude(typeof(BACnetLifeSafetyState))]
	[XmlInclude(typeof(BACnetPropertyReferenceList))]
	[XmlInclude(typeof(BACnetValueList))]
	[XmlInclude(typeof(BACnetActionList))]
	[XmlInclude(typeof(BACnetActionListList))]
	[XmlInclude(typeof(BACnetDeviceObjectPropertyReference[]))]
	[XmlInclude(typeof(FallbackRealValue))]
	[XmlInclude(typeof(BACnetObjectType))]
	[XmlInclude(typeof(BACnetDeviceObjectReference))]
	[XmlInclude(typeof(BACnetDeviceObjectReference[]))]
	[XmlInclude(typeof(BACnetScale))]
	[XmlInclude(typeof(BACnetPrescale))]
	[XmlInclude(typeof(FallbackBinaryValue))]
	[XmlInclude(typeof(BACnetEventParameterList))]
	public class BACnetProperty
	{
		// Human-readable property name. It is written as a plain XML element.
		public string Name;
		// Numeric property identifier. Nothing here checks that it matches Name.
		public uint Id;
		// The property's payload. Its runtime type must be one of the included types or a type
		// XmlSerializer already handles, such as a primitive or string.
		public object Value;
	}
}
