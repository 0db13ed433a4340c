/*
 * Describes one BACnet property for configuration and display. A shared table maps each BACnet
 * data type to the way it is shown. Each instance holds a property's name, identifier, data type
 * and display type, plus editing flags. Most queries take an object type because DataType first
 * asks BACnetDescription whether that object type gives the property its own data type; DispType,
 * the .NET type-name builders, the array and list tests and the process-data checks all build on
 * that answer. The .NET type of a value is found by turning an enum member name into a type name
 * and loading it by reflection. BACnetTypeToString and its wrappers then turn a decoded value into
 * display text, XML or EDE text, using two per-thread flags that are set and reset around the
 * call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{

    /// <summary>
    /// Instance state is plain public fields. BACnetTypeToString itself rewrites dataType and
    /// dispType while it formats an AnyType value, so those two fields are not fixed after
    /// construction.
    /// </summary>
    public class PropEntryDesc
    {
        /// <summary>
        /// Filled once by the static constructor. It is read by the four-argument constructor,
        /// ResolveDispType, DispType and the AnyType branch of BACnetTypeToString. Because it is
        /// public and mutable, any later Add or change affects every instance at once.
        /// </summary>
        public static Dictionary<BACnetDataTypes, DisplayType> dispTypes = new Dictionary<BACnetDataTypes, DisplayType>();
        /// <summary>
        /// Each data type may be added only once. Dictionary.Add throws on a repeated key, and an
        /// exception here would make the type initializer fail, so PropEntryDesc could not be used
        /// at all. Types left out fall back to hex bytes in ResolveDispType and DispType. The
        /// four-argument constructor, however, reads the table with the indexer and throws
        /// KeyNotFoundException for them.
        /// </summary>
        static PropEntryDesc()
        {
            // Unknown and null values have no structure to show, so they are rendered as raw hex
            // bytes.
            dispTypes.Add(BACnetDataTypes.DataTypeUnknown, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeNull, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBool, DisplayType.DISPLAYTYPE_BOOLEAN);
            dispTypes.Add(BACnetDataTypes.DataTypeCharacterStringExt, DisplayType.DISPLAYTYPE_STRING);
            dispTypes.Add(BACnetDataTypes.DataTypeUnsignedInteger, DisplayType.DISPLAYTYPE_UINT);
            // Signed integers share the unsigned display type; only GetProcessDataTmcType tells
            // the two apart (DINT versus UDINT).
            dispTypes.Add(BACnetDataTypes.DataTypeSignedInteger, DisplayType.DISPLAYTYPE_UINT);
            dispTypes.Add(BACnetDataTypes.DataTypeReal, DisplayType.DISPLAYTYPE_FLOAT);
            dispTypes.Add(BACnetDataTypes.DataTypeDouble, DisplayType.DISPLAYTYPE_FLOAT);
            dispTypes.Add(BACnetDataTypes.DataTypeOctetString, DisplayType.DISPLAYTYPE_HEXBYTES);
            // Generic enumerated values and bit strings are shown as hex. Enum and bit-field
            // display is kept for the specific BACnet enumerations and flag sets further down.
            dispTypes.Add(BACnetDataTypes.DataTypeEnumerated, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetObjectIdentifier, DisplayType.DISPLAYTYPE_OBJID);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAddressBinding, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBitString, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDate, DisplayType.DISPLAYTYPE_DATETIME);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTime, DisplayType.DISPLAYTYPE_DATETIME);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDateTime, DisplayType.DISPLAYTYPE_DATETIME);
            dispTypes.Add(BACnetDataTypes.DataTypeArrayIndex, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetCalendarEntry, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetObjectType, DisplayType.DISPLAYTYPE_ENUM);
            // BITFIELD types are printed by BACnetTypeToString as a hex value followed by the
            // names of the set bits, and they map to a WORD in process data.
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventTransitionBits, DisplayType.DISPLAYTYPE_BITFIELD);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetActionList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetStatusFlags, DisplayType.DISPLAYTYPE_BITFIELD);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventState, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetReliability, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPolarity, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEngineeringUnits, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPriorityValue, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLimitEnable, DisplayType.DISPLAYTYPE_BITFIELD);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetNotifyType, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTimeStamp, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDeviceStatus, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetServicesSupported, DisplayType.DISPLAYTYPE_BITFIELD);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetObjectTypesSupported, DisplayType.DISPLAYTYPE_BITFIELD);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSegmentation, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetVTClass, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetVTSession, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSessionKey, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetRecipient, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetCOVSubscription, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventType, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventParameter, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventParameterList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetFileAccessMethod, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetObjectPropertyReference, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSetpointReference, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDestination, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetProgramState, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetProgramRequest, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetProgramError, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDateRange, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDailySchedule, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSpecialEvent, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetClientCOV, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLogRecord, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLifeSafetyState, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLifeSafetyMode, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSilencedState, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLifeSafetyOperation, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetBinaryPV, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDaysOfWeek, DisplayType.DISPLAYTYPE_BITFIELD);
            // Most array variants (names ending in Arr) are shown as structures;
            // BACnetTypeToString then formats them element by element inside braces.
            dispTypes.Add(BACnetDataTypes.DataTypeCharacterStringExtArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetObjectIdentifierArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAddressBindingArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetCalendarEntryArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPriorityValueArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTimeStampArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetVTClassArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetVTSessionArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSessionKeyArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetRecipientArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetCOVSubscriptionArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeReadAccessSpecificationList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeReadAccessResultList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeReadAccessSpecification, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeReadAccessResult, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDestinationArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDailyScheduleList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSpecialEventArr, DisplayType.DISPLAYTYPE_STRUCT);
            // These two array types are the exceptions and are shown as raw hex bytes instead of
            // element lists.
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLogRecordArr, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLifeSafetyStateArr, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLifeSafetyStateList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetWeekNDay, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTimeValue, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTimeValueList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetValue, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTimeValueArr, DisplayType.DISPLAYTYPE_STRUCT);
            // PRESENTVALUE is used only by this entry; isExtensible treats it as extensible only
            // when the type is also an array.
            dispTypes.Add(BACnetDataTypes.DataTypePresentValue, DisplayType.DISPLAYTYPE_PRESENTVALUE);
            dispTypes.Add(BACnetDataTypes.DataTypeUnsignedIntegerArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeCharacterStringExtList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAddress, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetSpecialEventList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyIdentifier, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeEnumerationValueType, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBitFieldBit, DisplayType.DISPLAYTYPE_BOOLEAN);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLogRecordList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLogDatumList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLogDatum, DisplayType.DISPLAYTYPE_STRUCT);
            // The AnyType wrapper itself is listed as LIST so that BACnetTypeToString reaches its
            // AnyType branch, which formats the wrapped value by its own type.
            dispTypes.Add(BACnetDataTypes.DataTypeAnyType, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeAnyTypeArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeAnyTypeList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLogStatus, DisplayType.DISPLAYTYPE_BITFIELD);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetRecipientProcess, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeUnsignedIntegerList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeSubscribeCOVPropertyRequest, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyReference, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyResultList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyResult, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyReferenceList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeCOVNotificationRequestList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeEventNotificationRequestList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeCOVNotificationRequest, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeEventNotificationRequest, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetNotificationParameters, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeChange_of_Bitstring, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeChange_of_State, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeChange_of_Value, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeCommand_failure, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeFloating_limit, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeOut_of_Range, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyValueList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyValue, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeComplex_Tag, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeChange_of_life_safety, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeExtended, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBuffer_ready, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeUnsigned_range, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyResultValue, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeContextTag, DisplayType.DISPLAYTYPE_HEXBYTES);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetValueList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPrescale, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetScale, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAction, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetError, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBacnetErrorType, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeErrorClass, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeErrorCode, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetRejectReason, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAbortReason, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBDTEntry, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeIpEntry, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeMaskEntry, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEthernetAddress, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLonTalkAddress, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLonTalkNeuronId, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetNodeType, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDeviceObjectReference, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDeviceObjectReferenceArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetActionCommand, DisplayType.DISPLAYTYPE_STRUCT);

            dispTypes.Add(BACnetDataTypes.DataTypeBACnetActionListList, DisplayType.DISPLAYTYPE_LIST);
            // The small integer types all show as UINT but get their own IEC type names in
            // GetProcessDataTmcType.
            dispTypes.Add(BACnetDataTypes.DataTypeInt16, DisplayType.DISPLAYTYPE_UINT);
            dispTypes.Add(BACnetDataTypes.DataTypeUInt16, DisplayType.DISPLAYTYPE_UINT);
            dispTypes.Add(BACnetDataTypes.DataTypeUInt8, DisplayType.DISPLAYTYPE_UINT);
            dispTypes.Add(BACnetDataTypes.DataTypeInt8, DisplayType.DISPLAYTYPE_UINT);
            dispTypes.Add(BACnetDataTypes.DataTypeByte, DisplayType.DISPLAYTYPE_UINT);

            dispTypes.Add(BACnetDataTypes.DataTypeFDTEntryArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeFDTEntry, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAddress_3, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAddress_4, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAddress_5, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDiagnosisPerformance, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDiagnosisEthStatistics, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetFrameStatistics, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetInfo, DisplayType.DISPLAYTYPE_STRUCT);

            dispTypes.Add(BACnetDataTypes.DataTypeBACnetDiagnosis, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeTcIoEthStatistic, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeTcIoEthTxRxErrorCount, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeTcIoEthPortStatistic, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetServerStatistics, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypePersistentDataState, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeFallbackRealValue, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeFallbackBinaryValue, DisplayType.DISPLAYTYPE_STRUCT);

            dispTypes.Add(BACnetDataTypes.DataTypeConfirmedServiceInfo, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeUnConfirmedServiceInfo, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetConfirmedServiceStatistics, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetUnconfirmedServiceStatistics, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeClientStatistics, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeClientStatisticsArr, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeClientSTMState, DisplayType.DISPLAYTYPE_ENUM);


            dispTypes.Add(BACnetDataTypes.DataTypeBACnetRestartReason, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLoggingType, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyState, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetPropertyStateList, DisplayType.DISPLAYTYPE_LIST);
            dispTypes.Add(BACnetDataTypes.DataTypeSubStructure, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetAccumulatorRecord, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetLifeSafetyStateListEntry, DisplayType.DISPLAYTYPE_STRUCT);
            // Both character string types display as text.
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetCharacterString, DisplayType.DISPLAYTYPE_STRING);
            dispTypes.Add(BACnetDataTypes.DataTypeDataRequestModeType, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetBackupState, DisplayType.DISPLAYTYPE_ENUM);
            dispTypes.Add(BACnetDataTypes.DataTypeChange_of_ValueParameter, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeEE_Change_of_ValueParameter, DisplayType.DISPLAYTYPE_STRUCT);


            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventLogRecordList, DisplayType.DISPLAYTYPE_LIST);

            dispTypes.Add(BACnetDataTypes.DataTypeBACnetEventLogRecord, DisplayType.DISPLAYTYPE_STRUCT);
            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTrendlogMultipleRecord, DisplayType.DISPLAYTYPE_STRUCT);

            dispTypes.Add(BACnetDataTypes.DataTypeBACnetTrendlogMultipleRecordList, DisplayType.DISPLAYTYPE_LIST);

            dispTypes.Add(BACnetDataTypes.DataTypeBoolList, DisplayType.DISPLAYTYPE_LIST);
        }

        /// <summary>
        /// A type with no entry yields HEXBYTES instead of an exception; for example, a value
        /// present in BACnetDataTypes but never added to the table.
        /// </summary>
        public static DisplayType ResolveDispType(BACnetDataTypes dataType)
        {
            if (dispTypes.ContainsKey(dataType))
            {
                return dispTypes[dataType];
            }
            else
            {
                return DisplayType.DISPLAYTYPE_HEXBYTES;
            }
        }

        public string propName;
        public string typeName;

        /// <summary>
        /// Name of the XML configuration parameter; the two shorter constructors build it from the
        /// property identifier.
        /// </summary>
        public string xmlParaName;
        /// <summary>
        /// Stored display type. DispType returns it only for the All property and otherwise derives
        /// the display type from the table.
        /// </summary>
        public DisplayType dispType;
        /// <summary>
        /// Default data type. DataType prefers the type an object description assigns to this
        /// property, except for the All property and sub entries.
        /// </summary>
        public BACnetDataTypes dataType;
        public string attr;
        /// <summary>
        /// Property identifier. It keys the object-description lookups and selects the special
        /// cases in FixedListArraySize, isOfflineWriteProt and the string conversions.
        /// </summary>
        public BACnetPropertyIdentifier propType;
        public FieldInfo choiceField; // the field (in a choice-tag structure), where the selected choice is stored.
        public object choiceValue; // the selected choice-value
        public bool isOptionalField;
        public FieldInfo optionalField;
        public bool isOptionalFieldSelected;
        public uint optionalFieldMask;

        public bool isWriteProt;
        public bool isChanged;
        public bool isChangedAndNotSaved;
        public bool isNotOnlineAvail;

        public string GetCTypeName()
        {
            // Example: DataTypeBACnetTimeStampArr becomes BACnetTimeStamp. It uses the stored
            // dataType rather than the per-object type, so the result can differ from
            // TypeName(objType).
            return dataType.ToString().Replace("DataType", "").Replace("[]", "").Replace("Arr", "");
        }

        /// <summary>
        /// Builds the full .NET type name that GetDotNetType loads by reflection. The checks run in
        /// order: the action-list-list case, then any name TypeTranslator supplies, then the
        /// extended character string, then names carrying System, and finally the default namespace
        /// plus the stripped enum name. Array suffixes are removed, so an array property yields the
        /// name of its element type.
        /// </summary>
        public string GetDotNetTypeName(UInt16 objType)
        {
            // Tested before TypeTranslator, so TypeTranslator is never asked about this data type
            // here.
            if (DataType(objType) == BACnetDataTypes.DataTypeBACnetActionListList)
            {
                return "TwinCAT.BACnet.BACnetDefinitions.BACnetActionListList";
            }
            // TypeTranslator is called twice, once to test and once to return the name; a null
            // answer means it has no mapping for the type.
            if (TypeTranslator.GetDotNetTypeName(DataType(objType)) != null)
            {
                return TypeTranslator.GetDotNetTypeName(DataType(objType));
            }
            else if (DataType(objType) == BACnetDataTypes.DataTypeCharacterStringExt)
            {
                return typeof(BACnetCharacterString).ToString();
            }
            else if (DataType(objType).ToString().Contains("System"))
            {
                return DataType(objType).ToString().Replace("DataType", "").Replace("[]", "").Replace("Arr", "").Replace("System", "System.");
            }
            else
            {
                // Example: DataTypeBACnetDateRange gives
                // TwinCAT.BACnet.BACnetDefinitions.BACnetDateRange, and DataTypeBACnetTimeStampArr
                // gives the element type TwinCAT.BACnet.BACnetDefinitions.BACnetTimeStamp.
                return "TwinCAT.BACnet.BACnetDefinitions." + DataType(objType).ToString().Replace("DataType", "").Replace("[]", "").Replace("Arr", "");
            }
        }
        /// <summary>
        /// Type returned by GetDotNetType for DataTypeSubStructure, whose enum name cannot be
        /// mapped to a class. It must be set before GetDotNetType, DeserializeData or
        /// BACnetTypeToString is used for such an entry, or they get null.
        /// </summary>
        public Type subStructType;
        /// <summary>
        /// Marks an entry nested inside another structure. DataType then keeps the stored type
        /// without asking the object description, and FixedListArraySize no longer fixes the size
        /// of EventParameters.
        /// </summary>
        public bool bSubEntry;

        /// <summary>
        /// Type.GetType with a full name that is not assembly-qualified searches only the calling
        /// assembly and the core library. It returns null when no type matches, and callers such as
        /// DeserializeData receive that null.
        /// </summary>
        public Type GetDotNetType(UInt16 objType)
        {
            if (DataType(objType) == BACnetDataTypes.DataTypeSubStructure)
            {
                return subStructType;
            }

            return Type.GetType(GetDotNetTypeName(objType));
        }

        /// <summary>
        /// Unlike GetDotNetTypeName, this turns Arr into [] instead of removing it, so arrays yield
        /// array type names for XmlSerializer. For example, DataTypeBACnetTimeStampArr gives
        /// TwinCAT.BACnet.BACnetDefinitions.BACnetTimeStamp[]. The action-list and extended-string
        /// cases of GetDotNetTypeName are not applied here.
        /// </summary>
        public string GetDotNetSerializeTypeName(UInt16 objType)
        {
            if (TypeTranslator.GetDotNetTypeName(DataType(objType)) != null)
            {
                return TypeTranslator.GetDotNetTypeName(DataType(objType));
            }
            else if (DataType(objType).ToString().Contains("System"))
            {
                return DataType(objType).ToString().Replace("DataType", "").Replace("Arr", "[]").Replace("System", "System.");
            }
            else
            {
                return "TwinCAT.BACnet.BACnetDefinitions." + DataType(objType).ToString().Replace("DataType", "").Replace("Arr", "[]");
            }
        }
        public Type GetDotNetSerializeType(UInt16 objType)
        {

            // Unsigned integer arrays map directly to UInt32[]. Otherwise the name rule would
            // produce TwinCAT.BACnet.BACnetDefinitions.UnsignedInteger[].
            if (DataType(objType) == BACnetDataTypes.DataTypeUnsignedIntegerArr)
            {
                return typeof(UInt32[]);
            }
            return Type.GetType(GetDotNetSerializeTypeName(objType));

        }

        /// <summary>
        /// Relies on the enumeration placing each array type 256 above its element type and each
        /// list type 512 above it. The array test runs first, so a name that both contains Arr and
        /// ends in List is treated as an array.
        /// </summary>
        public BACnetDataTypes GetElemDatatype(UInt16 objType)
        {
            if (isArray(objType))
            {
                return (BACnetDataTypes)(DataType(objType) - 256);
            }
            else if (isList(objType))
            {
                return (BACnetDataTypes)(DataType(objType) - 512);
            }
            else
            {
                return DataType(objType);
            }
        }


        /// <summary>
        /// Returns the element type of a list property. The first six cases test the stored
        /// dataType, while the Real case and the final name rule use DataType(objType).
        /// </summary>
        public Type GetListType(UInt16 objType)
        {
            if (dataType == BACnetDataTypes.DataTypeBACnetLifeSafetyStateList)
            {
                return typeof(BACnetLifeSafetyStateListEntry);
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetActionListList)
            {
                return typeof(BACnetActionList);
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
            {
                // A daily schedule list holds whole time-value lists, one per entry.
                return typeof(BACnetTimeValueList);
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetActionList)
            {
                return typeof(BACnetActionCommand);
            }
            else if (dataType == BACnetDataTypes.DataTypeUnsignedIntegerList)
            {
                return typeof(UInt32);
            }

            else if (dataType == BACnetDataTypes.DataTypeCharacterStringExtList)
            {
                return typeof(BACnetCharacterString);
            }

            if (DataType(objType) == BACnetDataTypes.DataTypeReal)
            {
                return typeof(Single);
            }
            // Strips DataType, List and Arr and loads the class from the BACnet namespace; for
            // example, DataTypeBACnetTimeValueList gives BACnetTimeValue. A missing class yields
            // null from Type.GetType.
            return Type.GetType("TwinCAT.BACnet.BACnetDefinitions." + DataType(objType).ToString().Replace("DataType", "").Replace("List", "").Replace("Arr", ""));

        }
        public bool isArray(UInt16 objType)
        {
            // Whether a type is an array is read from the enum member name, so a new data type
            // counts as an array only if its name contains Arr.
            return ((DataType(objType).ToString().Contains("Arr")) || (dataType.ToString().Contains("[]")));
        }

        public bool isList(UInt16 objType)
        {
            // Any name ending in List counts, including DataTypeBACnetActionList and
            // DataTypeBACnetActionListList.
            return (DataType(objType).ToString().EndsWith("List"));
        }

        /// <summary>
        /// checks if the overall size of the array is fixed (it's not a dynamic array!) 
        /// </summary>
        /// <returns>true if the size is fixed.</returns>
        public bool FixedListArraySize(bool offlineViewMode)
        {
            // In offline view the state-text and action-text lists keep a fixed number of entries;
            // online these two may be resized.
            if (offlineViewMode && propType == BACnetPropertyIdentifier.StateText)
            {
                return true;
            }
            else if (offlineViewMode && propType == BACnetPropertyIdentifier.ActionText)
            {
                return true;
            }
            else if (propType == BACnetPropertyIdentifier.ScheduleDefault)
            {
                return true;
            }
            else if (dataType == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
            {
                return true;
            }
            else if (propType == BACnetPropertyIdentifier.PriorityArray)
            {
                return true;
            }
            else if (propType == BACnetPropertyIdentifier.Priority)
            {
                return true;
            }
            else if (propType == BACnetPropertyIdentifier.EventParameters && !bSubEntry)
            {
                return true;
            }
            else if (propType == BACnetPropertyIdentifier.EventMessageTexts || propType == BACnetPropertyIdentifier.EventMessageTextsConfig)
            {
                return true;
            }
            else if (propType == BACnetPropertyIdentifier.SubordinateList || propType == BACnetPropertyIdentifier.StructuredObjectList || propType == BACnetPropertyIdentifier.SubordinateAnnotations)
            {
                return true;
            }
            // Everything else, including other arrays and lists, is treated as dynamically sized.
            return false;
        }

        /// <summary>
        /// Decides whether the property belongs to input process data. Remote objects get two
        /// overrides before the object-description lookup: object type 17 with a special present
        /// value counts as input, and property identifiers above 1000 never do. Otherwise the
        /// answer is the property's bIsPdIn flag in the object type's description, and false when
        /// the description or the property is missing.
        /// </summary>
        public bool isProcessInData(UInt16 objType, bool isRemoteObj)
        {
            if (isRemoteObj)
            {
                if (objType == 17)
                {
                    if (PropertyDescriptions.IsSpecialPresentValue((uint)propType))
                    {
                        return true;
                    }
                    //Bit-Presentvalue is only in PD.
                }
                if ((uint)propType > 1000)
                {
                    return false;
                }
                // Remote Objects don't contain standard BACnet Properties in their PDO
            }
            BACnetObjectType objTypeEnum = (BACnetObjectType)objType;
            BACnetObjectDescriptionEx objDesc = BACnetDescription.GetObjDescEx(objTypeEnum);
            // The && chain short-circuits, so the dictionary indexer runs only after the
            // description is known to exist and to contain the property.
            return (objDesc != null) && (objDesc.props.ContainsKey(propType)) && (objDesc.props[propType].bIsPdIn);
        }
        /// <summary>
        /// Mirror of isProcessInData for output data, using bIsPdOut. Remote objects have no
        /// object-type-17 exception here, only the cutoff above identifier 1000.
        /// </summary>
        public bool isProcessOutData(UInt16 objType, bool isRemoteObj)
        {
            if (isRemoteObj)
            {
                if ((uint)propType > 1000)
                {
                    return false;
                }
            }
            BACnetObjectType objTypeEnum = (BACnetObjectType)objType;
            BACnetObjectDescriptionEx objDesc = BACnetDescription.GetObjDescEx(objTypeEnum);
            return (objDesc != null) && (objDesc.props.ContainsKey(propType)) && (objDesc.props[propType].bIsPdOut);
        }
        /// <summary>
        /// The propType parameter hides the field, so this can ask about any property of the given
        /// object type, not just this entry's property.
        /// </summary>
        public bool isDynamic(UInt16 objType, BACnetPropertyIdentifier propType)
        {
            BACnetObjectType objTypeEnum = (BACnetObjectType)objType;
            BACnetObjectDescriptionEx objDesc = BACnetDescription.GetObjDescEx(objTypeEnum);
            return ((objDesc != null) && (objDesc.props.ContainsKey(propType)) && (objDesc.props[propType].bIsDynamic));
        }
        /// <summary>
        /// Only the present value of the six object types listed below is commandable; every other
        /// property and object type returns false.
        /// </summary>
        public bool isCommandable(UInt16 objType, BACnetPropertyIdentifier propType)
        {

            if (propType == BACnetPropertyIdentifier.PresentValue)
            {
                BACnetObjectType objTypeEnum = (BACnetObjectType)objType;
                if ((objTypeEnum == BACnetObjectType.AnalogOutput) ||
                    (objTypeEnum == BACnetObjectType.AnalogValue) ||
                    (objTypeEnum == BACnetObjectType.BinaryOutput) ||
                    (objTypeEnum == BACnetObjectType.BinaryValue) ||
                    (objTypeEnum == BACnetObjectType.MultiStateOutput) ||
                    (objTypeEnum == BACnetObjectType.MultiStateValue))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same test, applied to this entry's own property.
        /// </summary>
        public bool isCommandable(UInt16 objType)
        {
            return isCommandable(objType, propType);
        }

        /// <summary>
        /// True only for the present value of object type 7; all other combinations return false.
        /// </summary>
        public bool SupportsEqualWrites(UInt16 objType)
        {
            if ((propType == BACnetPropertyIdentifier.PresentValue) && (objType == 7))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overload for callers that hold the enum; the cast keeps the numeric value.
        /// </summary>
        public string GetProcessDataTmcType(BACnetObjectType objType)
        {
            return GetProcessDataTmcType((UInt16)objType);
        }
        /// <summary>
        /// Maps the property to the IEC type name used for its process-data variable. Bit fields
        /// and enumerations are tested first and both become WORD, so an enum-displayed type never
        /// reaches the switch. Types the switch does not cover, including structures and strings,
        /// become BYTE. For example, DataTypeReal gives REAL and DataTypeDouble gives LREAL.
        /// </summary>
        public string GetProcessDataTmcType(UInt16 objType)
        {
            if (DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                return "WORD";
            }
            if (DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                return "WORD";
            }

            switch (DataType(objType))
            {
                // Object identifiers, single bits, dates, times and bit strings all occupy a
                // 32-bit DWORD.
                case (BACnetDataTypes.DataTypeBACnetObjectIdentifier):
                    return "DWORD";
                case (BACnetDataTypes.DataTypeBool):
                    return "BOOL";
                case (BACnetDataTypes.DataTypeReal):
                    return "REAL";
                case (BACnetDataTypes.DataTypeDouble):
                    return "LREAL";
                case (BACnetDataTypes.DataTypeSignedInteger):
                    return "DINT";
                case (BACnetDataTypes.DataTypeUnsignedInteger):
                    return "UDINT";
                case (BACnetDataTypes.DataTypeInt16):
                    return "INT";
                case (BACnetDataTypes.DataTypeUInt16):
                    return "UINT";
                case (BACnetDataTypes.DataTypeInt8):
                    return "SINT";
                case (BACnetDataTypes.DataTypeUInt8):
                    return "USINT";
                case (BACnetDataTypes.DataTypeByte):
                    return "BYTE";
                case (BACnetDataTypes.DataTypeBitFieldBit):
                    return "DWORD";
                case (BACnetDataTypes.DataTypeBACnetDate):
                    return "DWORD";
                case (BACnetDataTypes.DataTypeBACnetTime):
                    return "DWORD";
                case (BACnetDataTypes.DataTypeBitString):
                    return "DWORD";
            }

            return "BYTE";
        }

        /// <summary>
        /// The order of the tests matters. Hex-byte types are never extensible, even when they are
        /// arrays. Object identifiers, bit fields, structures, date-times and lists always are. The
        /// remaining display types are extensible only when isArray says so.
        /// </summary>
        public bool isExtensible(UInt16 objType)
        {
            if (DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
            {
                return false;
            }
            if (DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
            {
                return true;
            }
            if (DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                return true;
            }
            if (DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT ||
                DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME ||
                DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                return true;
            }
            return isArray(objType);
        }

        /// <summary>
        /// Decodes raw bytes into an instance of the type GetDotNetType resolves for this object
        /// type.
        /// </summary>
        public object DeserializeData(Byte[] bytes, UInt16 objType)
        {
            return Deserializer<object>.RawDeserialize(bytes, GetDotNetType(objType));
        }

        /// <summary>
        /// Like DeserializeData, but decodes a run of elements of that type into an Array.
        /// </summary>
        public Array DeserializeDataArr(Byte[] bytes, UInt16 objType)
        {
            return Deserializer<Object>.RawDeserializeArray(bytes, GetDotNetType(objType));
        }

        /// <summary>
        /// Linear search that returns the first entry whose propId equals the identifier, or null
        /// when props holds none.
        /// </summary>
        PropertyGridEntry GetGridPropertyEntry(BACnetPropertyIdentifier propId, List<PropertyGridEntry> props)
        {
            foreach (PropertyGridEntry p in props)
            {
                if (p.propId == (UInt32)propId)
                {
                    return p;
                }
            }
            return null;
        }
        // some strings are extraordinary long. We don't want to display them in the property grid.
        [ThreadStatic]
        private static bool bLongStrings;

        /// <summary>
        /// These settings make GetXmlString produce a compact single-line UTF-8 fragment without an
        /// XML declaration.
        /// </summary>
        XmlWriter GetXmlWriter(MemoryStream ms)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.OmitXmlDeclaration = true;
            settings.NewLineOnAttributes = false;
            settings.NewLineHandling = NewLineHandling.None;
            settings.Encoding = UTF8Encoding.UTF8;

            XmlWriter xmlMemWriter = XmlWriter.Create(ms, settings);
            return xmlMemWriter;
        }

        /// <summary>
        /// Chooses the serializer type in order: the value's runtime type when there is a value,
        /// byte[] for a null bit field, and otherwise the type from GetDotNetSerializeType.
        /// </summary>
        string GetXmlString(object o, UInt16 objType)
        {
            XmlSerializer serializer;
            if (o != null)
            { 
                serializer = new XmlSerializer(o.GetType());
            }
            else if (DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                serializer = new XmlSerializer(typeof(byte[]));
            }
            else 
            {
                serializer = new XmlSerializer(GetDotNetSerializeType(objType));
            }
            MemoryStream ms = new MemoryStream();
            XmlWriter writer = GetXmlWriter(ms);

            // An empty prefix mapped to an empty namespace stops XmlSerializer from writing its
            // default xsi and xsd declarations on the root element.
            XmlSerializerNamespaces nmSpace = new XmlSerializerNamespaces();
            nmSpace.Add("", "");
            serializer.Serialize(writer, o, nmSpace);
            // The stream is rewound to the start before the text is read back; any remaining line
            // breaks are then removed.
            StreamReader reader = new StreamReader(ms);
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            return reader.ReadToEnd().Replace("\n", "").Replace("\r", "");
        }
        /// <summary>
        /// Per-thread flag that only BACnetTypeToEdeString sets, for the duration of one
        /// conversion. While it is set, the bit-field branch leaves out the hex part. Because it is
        /// thread-static, conversions on other threads do not see it.
        /// </summary>
        [ThreadStatic]
        private static bool bEdeStrings;
        /// <summary>
        /// Sets the per-thread long-string flag for one call, so lists and struct arrays longer
        /// than 80 characters are printed in full instead of as an element count, and then clears
        /// it.
        /// </summary>
        public string BACnetTypeToString(object o, UInt16 objType, List<PropertyGridEntry> props, bool bLongStrings)
        {
            PropEntryDesc.bLongStrings = bLongStrings;
            string ret = BACnetTypeToString(o, objType, props);
            PropEntryDesc.bLongStrings = false;
            return ret;
        }
        /// <summary>
        /// For EDE text, lists and structures become compact XML, except EventMessageTexts, which
        /// takes the normal text path. Every other value goes through BACnetTypeToString with
        /// bEdeStrings set, so a bit field gives " (" followed by its set bit names, with no 0x
        /// value in front.
        /// </summary>
        public string BACnetTypeToEdeString(object o, UInt16 objType, List<PropertyGridEntry> props)
        {
            if ((DispType(objType) == DisplayType.DISPLAYTYPE_LIST) || (DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT) )
            {
                if (propType != BACnetPropertyIdentifier.EventMessageTexts)
                {
                    return GetXmlString(o, objType);
                }
            }

            bEdeStrings = true;
            string ret = BACnetTypeToString(o, objType, props);
            bEdeStrings = false;
            return ret;
        }

        /// <summary>
        /// Main text formatting. The display type picks the branch: bit field, list, client
        /// statistics array, log record, structure or date list, and hex bytes. Anything else, and
        /// any value whose branch throws, ends in o.ToString() or Null. Client statistics and log
        /// records are tested by data type after the bit-field and list tests, so they are reached
        /// only when their display type is neither.
        /// </summary>
        public string BACnetTypeToString(object o, UInt16 objType, List<PropertyGridEntry> props)
        {
            try
            {
                Type t = GetDotNetType(objType);
                BACnetDataTypes bt = DataType(objType);
                string retVal = "";

                if (DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    byte[] val = null;
                    // A bit field arrives either as a UInt32 or as a byte array. BitConverter lays
                    // out the UInt32 in machine byte order, which is little-endian on common
                    // platforms.
                    if (o.GetType() == typeof(UInt32))
                    {
                        val = BitConverter.GetBytes((UInt32)o);
                    }
                    else
                    {
                        val = (byte[])o;
                    }
                    t = GetDotNetType(objType);
                    retVal = "";

                    if (!bEdeStrings)
                    {
                        retVal += "0x";
                        // Bytes are printed from last to first, so a little-endian buffer reads
                        // most significant first; for example, {0x05, 0x00} prints as 0x0005.
                        for (int i = 0; i < val.Length; i++)
                        {
                            retVal += string.Format("{0:X2}", val[val.Length - i - 1]);
                        }
                    }
                    retVal += " (";
                    // The enum type behind the bit field supplies the bit names. Position bi in
                    // the list returned by Enum.GetValues, which is sorted by value, is taken as
                    // bit number bi.
                    Array valArr = Enum.GetValues(GetDotNetType(objType));

                    bool bAppDataSet = false;
                    for (byte bi = 0; bi < valArr.Length; bi++)
                    {
                        // Example: val {0x05, 0x00} has bits 0 and 2 set, so the first and third
                        // enum names are appended, giving "0x0005 (first;third)".
                        if (BitFieldHelper.IsBitFieldBitSet(val, bi))
                        {
                            retVal += valArr.GetValue(bi).ToString() + ";";
                            bAppDataSet = true;
                        }
                    }

                    retVal = retVal.TrimEnd(';');
                    retVal += ")";
                    // With no bit set, the empty () is removed, leaving the hex text followed by a
                    // space.
                    if (!bAppDataSet)
                    {
                        retVal = retVal.Replace("()", "");
                    }

                    return retVal;
                }
                else if (DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    // An AnyType value carries its own data type. The entry's dataType and
                    // dispType are switched to the wrapped type for the recursive call and then
                    // set back to AnyType and LIST, because the other methods read these shared
                    // fields.
                    if (DataType(objType) == BACnetDataTypes.DataTypeAnyType)
                    {
                        dataType = ((AnyType)o).dataType;
                        dispType = dispTypes[dataType];
                        string strVal = BACnetTypeToString(((AnyType)o).data, objType, props);
                        dataType = BACnetDataTypes.DataTypeAnyType;
                        dispType = DisplayType.DISPLAYTYPE_LIST;
                        return strVal;
                    }

                    Type t1 = GetDotNetType(objType);
                    // A list wrapper class is expected to hold its elements as an array in the
                    // first field that GetFields returns, public or not, and that array is read by
                    // reflection.
                    System.Reflection.FieldInfo[] f = t1.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Array l = (Array)f[0].GetValue(o);

                    // A null or empty element array prints as {}.
                    if ((l == null) || (l.Length == 0))
                    {
                        retVal = "{}";
                    }
                    else
                    {
                        retVal = StructParser.StructToString(l.GetType(), l);
                    }
                    // Without the long-string flag, text over 80 characters is replaced by a
                    // count; for example, a 30-element list prints as "30 Elements".
                    if ((retVal.Length > 80) && !bLongStrings)
                    {
                        retVal = (l.Length).ToString() + " Elements";
                    }

                    return retVal;
                }
                else if (DataType(objType) == BACnetDataTypes.DataTypeClientStatisticsArr)
                {
                        // Only the number of client entries is shown: one entry gives "1 Client"
                        // and three give "3 Clients".
                        int count = ((Array)o).Length;
                        if (count == 1)
                        {
                            retVal = (((Array)o).Length).ToString() + " Client";
                        }
                        else
                        {
                            retVal = (((Array)o).Length).ToString() + " Clients";
                        }
                        return retVal;
                }
                else if (DataType(objType) == BACnetDataTypes.DataTypeBACnetLogRecord)
                {
                    // A log record gets the compact form only when the grid entries include
                    // LogDeviceObjectProperty, which names the logged property and so decides how
                    // its datum is shown. Otherwise, or when anything in the compact path throws,
                    // the generic struct text is used.
                    if (GetGridPropertyEntry(BACnetPropertyIdentifier.LogDeviceObjectProperty, props) != null)
                    {
                        try
                        {
                            BACnetDeviceObjectPropertyReference logDevObjProp = (BACnetDeviceObjectPropertyReference)GetGridPropertyEntry(BACnetPropertyIdentifier.LogDeviceObjectProperty, props).propValue;
                            BACnetLogRecord logRecord = (BACnetLogRecord)o;

                            string statusFlags = "";
                            // Bit value 4 in validFields marks the status flags as present; only
                            // then are they appended after the value.
                            if ((logRecord.validFields & 4) > 0)
                            {
                                statusFlags = " " + StructParser.GetBitFieldString(typeof(BACnetStatusFlags), logRecord.statusFlags);
                            }
                            // Only the first datum entry is formatted, and its default text is its
                            // own ToString.
                            string value = logRecord.logDatum.entries[0].ToString();
                            PropEntryDesc Pd = PropertyDescriptions.GetPropDesc((uint)logDevObjProp.propertyIdentifier);
                            // When the logged property displays as an enumeration and the datum
                            // holds an enum value, the number is turned into a name by its
                            // position in the value list of that property's .NET type.
                            if (Pd.DispType((ushort)logDevObjProp.objectIdentifier.GetObjType()) == DisplayType.DISPLAYTYPE_ENUM && logRecord.logDatum.entries[0].choice == BACnetLogRecordChoice.enumValue)
                            {
                                
                                value = Enum.GetValues(Pd.GetDotNetType((ushort)logDevObjProp.objectIdentifier.GetObjType())).GetValue(logRecord.logDatum.entries[0].enumValue.enumValue).ToString();
                            }
                            if (logRecord.logDatum.entries[0].choice == BACnetLogRecordChoice.logStatus)
                            {
                                // Log status 5 or 6 prints as (log_enabled); any other status is
                                // spelled out as its set BACnetLogStatus bits.
                                if (logRecord.logDatum.entries[0].logStatus == 6 || logRecord.logDatum.entries[0].logStatus == 5)
                                {
                                    value = "(log_enabled)";
                                }
                                else
                                {
                                    value = StructParser.GetBitFieldString(typeof(BACnetLogStatus), logRecord.logDatum.entries[0].logStatus);
                                }
                            }
                            if (logRecord.logDatum.entries[0].choice == BACnetLogRecordChoice.timeChange)
                            {
                                // A time-change datum gets a sign and an s suffix: 12 gives
                                // Sync:+12s, and -3 gives Sync:-3s.
                                if (!value.StartsWith("-"))
                                {
                                    value = "Sync:+" + value + "s";
                                }
                                else
                                {
                                    value = "Sync:" + value + "s";
                                }
                            }
                            // The result is the timestamp text, then ": {", the value, "}", and
                            // the optional status flags; for example, a real datum 21.5 ends in ":
                            // {21.5}".
                            retVal = logRecord.timestamp.ToString() + ": {" + value + "}" + statusFlags;
                        }
                        catch (Exception)
                        {
                            retVal = StructParser.StructToString(GetDotNetType(objType), o);
                        }
                    }
                    else
                    {
                        retVal = StructParser.StructToString(GetDotNetType(objType), o);
                    }


                    return retVal;
                }
                else if (DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT ||
                        DispType(objType) == DisplayType.DISPLAYTYPE_DATELIST)
                {
                    // Arrays are printed element by element, each through StructToString with the
                    // element type that GetDotNetType resolves. The elements are joined by
                    // semicolons and wrapped in braces, so an empty array gives {}. The
                    // 80-character cap works as it does for lists.
                    if (isArray(objType))
                    {
                        retVal = "{";
                        Array arr = (Array)o;
                        for (int i = 0; i < arr.Length; i++)
                        {
                            retVal += StructParser.StructToString(GetDotNetType(objType), arr.GetValue(i));
                            if (i != (arr.Length - 1))
                            {
                                retVal += ";";
                            }
                        }
                        retVal += "}";
                        if ((retVal.Length > 80) && !bLongStrings)
                        {
                            retVal = arr.Length.ToString() + " Elements";
                        }
                    }
                    else
                    {
                        retVal = StructParser.StructToString(GetDotNetType(objType), o);
                    }

                    return retVal;
                }
                else if (DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
                {
                    // A null hex value prints as Null. A byte array prints in stored order, not
                    // reversed as for bit fields, so {0x01, 0xAB} gives 0x01AB. Any other object
                    // falls through to ToString.
                    if (o == null)
                    {
                        return "Null";
                    }
                    if (o.GetType() == typeof(Byte[]))
                    {
                        retVal = "0x";
                        for (int i = 0; i < ((Byte[])o).Length; i++)
                        {
                            retVal += string.Format("{0:X2}", ((Byte[])o)[i]);
                        }
                        return retVal;
                    }
                }
            }
            catch (Exception)
            {

            }
            // Every branch that did not return, and every exception swallowed by the catch, ends
            // here.
            if (o == null)
            {
                return "Null";
            }

            return o.ToString();

        }

        /// <summary>
        /// Takes the display type from the table, so the data type must have an entry there or the
        /// indexer throws KeyNotFoundException. The XML parameter name is TcIoBACnetPropCfg_Prop
        /// plus the identifier name; for example, PresentValue gives
        /// TcIoBACnetPropCfg_PropPresentValue.
        /// </summary>
        public PropEntryDesc(string name, string attr, BACnetDataTypes dataType, BACnetPropertyIdentifier propType)
            : this(name, attr, dataType, dispTypes[dataType], propType, "TcIoBACnetPropCfg_Prop" + propType.ToString())
        {
        }

        /// <summary>
        /// Lets the caller give the display type instead of taking it from the table; the XML
        /// parameter name is derived the same way.
        /// </summary>
        public PropEntryDesc(string name, string attr, BACnetDataTypes dataType, DisplayType dispType, BACnetPropertyIdentifier propType)
            : this(name, attr, dataType, dispType, propType, "TcIoBACnetPropCfg_Prop" + propType.ToString())
        {
        }
        /// <summary>
        /// typeName turns Arr into [], so DataTypeBACnetTimeStampArr is stored as
        /// BACnetTimeStamp[]. Fields not set here keep their default values of null, false or zero.
        /// </summary>
        public PropEntryDesc(string name, string attr, BACnetDataTypes dataType, DisplayType dispType, BACnetPropertyIdentifier propType, string xmlParaName)
        {
            this.xmlParaName = xmlParaName;

            this.propName = name;
            this.dataType = dataType;
            this.typeName = dataType.ToString().Replace("DataType", "").Replace("Arr", "[]");
            this.dispType = dispType;
            this.attr = attr;
            this.propType = propType;
        }

        /// <summary>
        /// Properties that cannot be edited offline: the object type, the subordinate and
        /// structured object lists, and the object identifier only when it is stored with the
        /// object-type data type.
        /// </summary>
        public bool isOfflineWriteProt()
        {
            if (propType == BACnetPropertyIdentifier.ObjectType)
            {
                return true;
            }
            if (propType == BACnetPropertyIdentifier.ObjectIdentifier && dataType == BACnetDataTypes.DataTypeBACnetObjectType)
            {
                return true;
            }
            if (propType == BACnetPropertyIdentifier.SubordinateList)
            {
                return true;
            }
            if (propType == BACnetPropertyIdentifier.StructuredObjectList)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Per-object form of typeName. It uses DataType(objType), so a type given by an object
        /// description wins over the stored one.
        /// </summary>
        public string TypeName(UInt16 objType)
        {
            return DataType(objType).ToString().Replace("DataType", "").Replace("Arr", "[]");
        }

        /// <summary>
        /// The All property and sub entries keep their stored type. Otherwise the object type's
        /// description is asked, and its per-property data type wins when it lists the property.
        /// With no description, or no entry for the property, the stored type is returned.
        /// </summary>
        public BACnetDataTypes DataType(UInt16 objType)
        {
            BACnetObjectType objTypeEnum = (BACnetObjectType)objType;

            if (propType == BACnetPropertyIdentifier.All || bSubEntry)
            {
                return dataType;
            }

            BACnetObjectDescriptionEx objDesc = BACnetDescription.GetObjDescEx(objTypeEnum);
            if (objDesc != null && BACnetDescription.GetObjDescEx(objTypeEnum).props.ContainsKey(propType))
            {
                return BACnetDescription.GetObjDescEx(objTypeEnum).props[propType].dataType;
            }
            return dataType;
        }

        /// <summary>
        /// Only the All property uses the stored dispType. For every other property the table entry
        /// for DataType(objType) decides, with HEXBYTES for types missing from it, so a display
        /// type passed to a constructor has no effect here except for All.
        /// </summary>
        public DisplayType DispType(UInt16 objType)
        {

            if (propType == BACnetPropertyIdentifier.All)
            {
                return dispType;
            }
            if (dispTypes.ContainsKey(DataType(objType)))
            {
                return dispTypes[DataType(objType)];
            }
            else
            {
                return DisplayType.DISPLAYTYPE_HEXBYTES;
            }
        }
    }
}
