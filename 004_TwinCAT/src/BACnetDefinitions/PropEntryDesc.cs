	/*
	 * Holds the description of one BACnet property and the rules that turn it into types, display
	 * formats and process-data choices. Each instance keeps a static data type, a display type,
	 * attribute text and a property identifier. Most methods first call DataType(objType), which
	 * can swap the static type for one that depends on the object type, and then use that result
	 * or its display type from dispTypes. Type names for reflection come from the data type enum
	 * name by string rules or from TypeTranslator. BACnetTypeToString formats values for display,
	 * and for AnyType values it briefly overwrites the instance's dataType and dispType fields.
	 */
	namespace BACnetDefinitions
	{

		using System;
		using System.Collections.Generic;
		using System.Reflection;

		using TwinCAT.Ads.TypeSystem;

		/// <summary>
		/// One property entry. The same instance answers for any object type that owns the
		/// property, so callers pass objType to the per-object methods rather than reading dataType
		/// or dispType directly.
		/// </summary>
		public class PropEntryDesc
		{
			//this dictionary transalat from datatyps to displaytypes
			public static Dictionary<BACnetDataTypes, DisplayType> dispTypes = new Dictionary<BACnetDataTypes, DisplayType> {
				{ BACnetDataTypes.DataTypeNull, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBool, DisplayType.DISPLAYTYPE_BOOLEAN },
				{ BACnetDataTypes.DataTypeCharacterStringExt, DisplayType.DISPLAYTYPE_STRING },
				{ BACnetDataTypes.DataTypeUnsignedInteger, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeSignedInteger, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeReal, DisplayType.DISPLAYTYPE_FLOAT },
				{ BACnetDataTypes.DataTypeDouble, DisplayType.DISPLAYTYPE_FLOAT },
				{ BACnetDataTypes.DataTypeOctetString, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeEnumerated, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetObjectIdentifier, DisplayType.DISPLAYTYPE_OBJID },
				{ BACnetDataTypes.DataTypeBACnetAddressBinding, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBitString, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetDate, DisplayType.DISPLAYTYPE_DATETIME },
				{ BACnetDataTypes.DataTypeBACnetTime, DisplayType.DISPLAYTYPE_DATETIME },
				{ BACnetDataTypes.DataTypeBACnetDateTime, DisplayType.DISPLAYTYPE_DATETIME },
				{ BACnetDataTypes.DataTypeArrayIndex, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetCalendarEntry, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetObjectType, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetEventTransitionBits, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeBACnetActionList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetStatusFlags, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeBACnetEventState, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetReliability, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetPolarity, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetEngineeringUnits, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetPriorityValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetLimitEnable, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeBACnetNotifyType, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetTimeStamp, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDeviceStatus, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetServicesSupported, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeBACnetObjectTypesSupported, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeBACnetSegmentation, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetVTClass, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetVTSession, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetSessionKey, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetRecipient, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetCOVSubscription, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetEventType, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetEventParameter, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetFileAccessMethod, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetObjectPropertyReference, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetSetpointReference, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDestination, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetProgramState, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetProgramRequest, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetProgramError, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetDateRange, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDailySchedule, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetSpecialEvent, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetClientCOV, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetLogRecord, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetLifeSafetyState, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetLifeSafetyMode, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetSilencedState, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetLifeSafetyOperation, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetBinaryPV, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetDaysOfWeek, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeCharacterStringExtArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetObjectIdentifierArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetAddressBindingArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetCalendarEntryArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetPriorityValueArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetTimeStampArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetVTClassArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetVTSessionArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetSessionKeyArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetRecipientArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetCOVSubscriptionArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeReadAccessSpecificationList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeReadAccessResultList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeReadAccessSpecification, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeReadAccessResult, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDestinationArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDailyScheduleList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetSpecialEventArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetLogRecordArr, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetLifeSafetyStateArr, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetWeekNDay, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetTimeValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetTimeValueList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetTimeValueArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypePresentValue, DisplayType.DISPLAYTYPE_PRESENTVALUE },
				{ BACnetDataTypes.DataTypeUnsignedIntegerArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeCharacterStringExtList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetAddress, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetSpecialEventList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetPropertyIdentifier, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeEnumerationValueType, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBitFieldBit, DisplayType.DISPLAYTYPE_BOOLEAN },
				{ BACnetDataTypes.DataTypeBACnetLogRecordList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetLogDatumList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetLogDatum, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeAnyType, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetLogStatus, DisplayType.DISPLAYTYPE_BITFIELD },
				{ BACnetDataTypes.DataTypeBACnetRecipientProcess, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeUnsignedIntegerList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeSubscribeCOVPropertyRequest, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetPropertyReference, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetPropertyResultList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetPropertyResult, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetPropertyReferenceList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeCOVNotificationRequestList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeEventNotificationRequestList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeCOVNotificationRequest, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeEventNotificationRequest, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetNotificationParameters, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeChange_of_Bitstring, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeChange_of_State, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeChange_of_Value, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeCommand_failure, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeFloating_limit, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeOut_of_Range, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetPropertyValueList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetPropertyValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeComplex_Tag, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeChange_of_life_safety, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeExtended, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBuffer_ready, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeUnsigned_range, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetPropertyResultValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeContextTag, DisplayType.DISPLAYTYPE_HEXBYTES },
				{ BACnetDataTypes.DataTypeBACnetValueList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeBACnetPrescale, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetScale, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetAction, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetError, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBacnetErrorType, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeErrorClass, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeErrorCode, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetRejectReason, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetAbortReason, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBDTEntry, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeIpEntry, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeMaskEntry, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetEthernetAddress, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetLonTalkAddress, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetLonTalkNeuronId, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetNodeType, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetDeviceObjectReference, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDeviceObjectReferenceArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetActionCommand, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetActionListList, DisplayType.DISPLAYTYPE_LIST },
				{ BACnetDataTypes.DataTypeInt16, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeUInt16, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeUInt8, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeInt8, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeByte, DisplayType.DISPLAYTYPE_UINT },
				{ BACnetDataTypes.DataTypeFDTEntryArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeFDTEntry, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetAddress_3, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetAddress_4, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetAddress_5, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDiagnosisPerformance, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDiagnosisEthStatistics, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetFrameStatistics, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetInfo, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetDiagnosis, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeTcIoEthStatistic, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeTcIoEthTxRxErrorCount, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeTcIoEthPortStatistic, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetServerStatistics, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypePersistentDataState, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeFallbackRealValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeFallbackBinaryValue, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeConfirmedServiceInfo, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeUnConfirmedServiceInfo, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetConfirmedServiceStatistics, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeBACnetUnconfirmedServiceStatistics, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeClientStatistics, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeClientStatisticsArr, DisplayType.DISPLAYTYPE_STRUCT },
				{ BACnetDataTypes.DataTypeClientSTMState, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetCharacterString, DisplayType.DISPLAYTYPE_STRING },
				{ BACnetDataTypes.DataTypeLastRestartReason, DisplayType.DISPLAYTYPE_ENUM },
				{ BACnetDataTypes.DataTypeBACnetLoggingType, DisplayType.DISPLAYTYPE_ENUM },
			};

			/// <summary>
			/// Display label for the property.
			/// </summary>
			public string propName;			//this name shouldnt be to long (<40), becaus they are shown in the Excelsheet
			/// <summary>
			/// Set by the constructor from dataType, with "Arr" turned into "[]". For example,
			/// DataTypeBACnetObjectIdentifierArr gives "BACnetObjectIdentifier[]".
			/// </summary>
			public string typeName;			//the data type as string
			/// <summary>
			/// Defaults to "TcIoBACnetPropCfg_Prop" plus the propType name when a shorter
			/// constructor is used.
			/// </summary>
			public string xmlParaName;		//used for mapping to values in the xml

			/// <summary>
			/// Taken from dispTypes[dataType] in the constructor. The per-object methods use
			/// DispType(objType) instead, so this field matches only the static type.
			/// </summary>
			public DisplayType dispType;			//how should the value be displayed
			
			/// <summary>
			/// The static type, before object-specific overrides. DataType(objType) returns it only
			/// when no override rule matches.
			/// </summary>
			public BACnetDataTypes dataType;//the data type

			/// <summary>
			/// Read only by substring tests: "pi" in isProcessInData and "po" in isProcessOutData.
			/// Those tests need it to be non-null.
			/// </summary>
			public string attr;				//attributes of the BACnet property (oa,oi,...)
			/// <summary>
			/// The property identifier that DataType, the process-data checks, isCommandable and
			/// the other rules compare against.
			/// </summary>
			public BACnetPropertyIdentifier propType;

			public FieldInfo choiceField;

			public object choiceValue;

			public bool isOptionalField;
			public FieldInfo optionalField;
			public bool isOptionalFieldSelected;
			public uint optionalFieldMask;

			public bool isWriteProt;     //true if the property is write protected (e.g. for unit-conversion)
			public bool isNotOnlineAvail;    //true if the property is only in offline mappings avail (e.g. device and local objects)

			/// <summary>
			/// Gives the bare type name of the static dataType, with any array marker removed.
			/// </summary>
			public string GetCTypeName()
			{
				// The prefix is stripped, then any "[]" or "Arr". For example,
				// DataTypeBACnetTimeStampArr becomes "BACnetTimeStamp". This uses the field, not
				// DataType(objType), so object-specific overrides do not apply.
				return dataType.ToString().Replace("DataType", "").Replace("[]","").Replace("Arr","");
			}

			/// <summary>
			/// Builds a namespace-qualified .NET type name for the resolved data type. For arrays
			/// it names the element type.
			/// </summary>
			public string GetDotNetTypeName(ushort objType)
			{
				//special Types were the data type can't be found the convention
				if(DataType(objType) == BACnetDataTypes.DataTypeBACnetActionListList) return "BACnetDefinitions.BACnetActionListList";
				// A name from TypeTranslator takes priority over the naming rules below. It is
				// used only when the call returns non-null.
				if(TypeTranslator.GetDotNetTypeName(DataType(objType)) != null)
				{
					return TypeTranslator.GetDotNetTypeName(DataType(objType));
				}
				else
				{
					// By convention the enum name minus "DataType" and array markers is a class in
					// BACnetDefinitions. For example, DataTypeBACnetTimeStampArr gives
					// "BACnetDefinitions.BACnetTimeStamp". Names containing "System" get a dot
					// after it, so they point into the System namespace instead.
					if(DataType(objType).ToString().Contains("System")) return DataType(objType).ToString().Replace("DataType", "").Replace("[]","").Replace("Arr","").Replace("System","System.");
					else return "BACnetDefinitions." + DataType(objType).ToString().Replace("DataType", "").Replace("[]","").Replace("Arr","");
				}
			}

			public Type GetDotNetType(ushort objType)
			{
				// Type.GetType with a name that has no assembly part searches only the calling
				// assembly and mscorlib. It returns null when nothing matches, and that null then
				// reaches the deserializers and formatters.
				return Type.GetType(GetDotNetTypeName(objType));
			}

			/// <summary>
			/// Same lookup as GetDotNetTypeName, but array types keep their array form, and there
			/// is no special case for BACnetActionListList.
			/// </summary>
			public string GetDotNetSerializeTypeName(ushort objType)
			{
				if(TypeTranslator.GetDotNetTypeName(DataType(objType)) != null)
				{
					return TypeTranslator.GetDotNetTypeName(DataType(objType));
				}
				else
				{
					// Here "Arr" becomes "[]" instead of being dropped. For example,
					// DataTypeBACnetTimeStampArr gives "BACnetDefinitions.BACnetTimeStamp[]", an
					// array type that Type.GetType can resolve.
					if(DataType(objType).ToString().Contains("System")) return DataType(objType).ToString().Replace("DataType", "").Replace("Arr","[]").Replace("System","System.");
					else return "BACnetDefinitions." + DataType(objType).ToString().Replace("DataType", "").Replace("Arr","[]");
				}
			}

			/// <summary>
			/// Resolves the array-preserving name, so for Arr types this returns the array type
			/// rather than the element type.
			/// </summary>
			public Type GetDotNetSerializeType(ushort objType)
			{
				return Type.GetType(GetDotNetSerializeTypeName(objType));
			}

			/// <summary>
			/// Returns the element type of a list-valued property. The first five tests check the
			/// static dataType field. The float test and the fallback use DataType(objType).
			/// </summary>
			public Type GetListType(ushort objType)
			{
				if(dataType == BACnetDataTypes.DataTypeBACnetActionListList)
				{
					// Each element of an action list list is itself a BACnetActionList.
					return typeof(BACnetActionList);
				}
				else if(dataType == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
				{
					// A daily schedule list holds BACnetTimeValueList entries, one per element.
					return typeof(BACnetTimeValueList);
				}
				else if(dataType == BACnetDataTypes.DataTypeBACnetActionList)
				{
					// An action list's elements are BACnetActionCommand structs.
					return typeof(BACnetActionCommand);
				}
				else if(dataType == BACnetDataTypes.DataTypeUnsignedIntegerList)
				{
					// Unsigned integer lists hold plain uint elements.
					return typeof(uint);
				}
				else if(dataType == BACnetDataTypes.DataTypeCharacterStringExtList)
				{
					// Character string lists hold plain .NET strings.
					return typeof(string);
				}
				else if(DataType(objType) == BACnetDataTypes.DataTypeReal)
				{
					// Reached when an object-type override resolves the property to Real, for
					// example the present value of an analog object. The element type is then
					// float.
					return typeof(float);
				}
				else
				{
					// Fallback: removing "List" from the resolved name gives the element class.
					// For example, DataTypeBACnetPropertyResultList gives
					// BACnetDefinitions.BACnetPropertyResult. This is null if no such type exists.
					return Type.GetType("BACnetDefinitions."+DataType(objType).ToString().Replace("DataType", "").Replace("List", ""));
				}
			}

			public bool isArray(ushort objType)
			{
				// A substring test on the resolved enum name, so any name that contains "Arr"
				// counts as an array, for example DataTypeClientStatisticsArr.
				return DataType(objType).ToString().Contains("Arr") || dataType.ToString().Contains("[]");
			}

			public bool isList(ushort objType)
			{
				// True for names ending in "List". This includes DataTypeBACnetValueList, which a
				// Schedule's present value resolves to, and DataTypeBACnetActionListList.
				return (DataType(objType).ToString().EndsWith("List"));
			}

			/// <summary>
			/// Returns true for lists and arrays whose element count is fixed and so is not written
			/// a second time.
			/// </summary>
			public bool FixedListArraySize(bool offlineViewMode)
			{
				//some lists were the size is fixed and has not to be weitten twice
				if(offlineViewMode && propType == BACnetPropertyIdentifier.StateText) return true;
				// StateText and ActionText count as fixed only in offline view mode. Online they
				// return false unless a later rule matches.
				if(offlineViewMode && propType == BACnetPropertyIdentifier.ActionText) return true;
				// ScheduleDefault and daily schedule lists are fixed in both modes.
				if(propType == BACnetPropertyIdentifier.ScheduleDefault) return true;
				if(dataType == BACnetDataTypes.DataTypeBACnetDailyScheduleList) return true;
				return false;
			}

			/// <summary>
			/// Decides whether the property is mapped as process input for this object type. The
			/// rules are checked in order, and the first one that matches decides.
			/// </summary>
			public bool isProcessInData(ushort objType, bool isRemoteObj)
			{
				// For remote objects, identifiers above 1000 are never process data, and this
				// check wins over all others.
				if(isRemoteObj && (uint)propType > 1000) return false;
				// Loop's Action property is input even without "pi" in attr.
				if(objType == (ushort)BACnetObjectType.Loop && propType == BACnetPropertyIdentifier.Action) return true;
				// Schedule and Group present values are excluded even when attr contains "pi".
				if(objType == (ushort)BACnetObjectType.Schedule && propType == BACnetPropertyIdentifier.PresentValue) return false;
				if(objType == (ushort)BACnetObjectType.Group && propType == BACnetPropertyIdentifier.PresentValue) return false;
				// Raw I/O values of output objects count as input data. isProcessOutData does the
				// mirror image for input objects.
				if(objType == (ushort)BACnetObjectType.AnalogOutput && propType == BACnetPropertyIdentifier.RawIoAnalogSignedValue) return true;
				if(objType == (ushort)BACnetObjectType.AnalogOutput && propType == BACnetPropertyIdentifier.RawIoAnalogUnsignedValue) return true;
				if(objType == (ushort)BACnetObjectType.BinaryOutput && propType == BACnetPropertyIdentifier.RawIoBinaryBoolValue) return true;
				// Otherwise the attribute text decides. Any "pi" substring is enough.
				if(attr.Contains("pi")) return true;
				return false;
			}

			/// <summary>
			/// Mirror of isProcessInData for process output. Again the rules are checked in order
			/// and the first match decides.
			/// </summary>
			public bool isProcessOutData(ushort objType, bool isRemoteObj)
			{
				// Same remote-object exclusion as for input data.
				if(isRemoteObj && (uint)propType > 1000) return false;
				// PresentValueBool is output data only on Schedule objects.
				if(objType != (ushort)BACnetObjectType.Schedule && propType == BACnetPropertyIdentifier.PresentValueBool) return false;
				if(objType == (ushort)BACnetObjectType.Group && propType == BACnetPropertyIdentifier.PresentValue) return false;
				// Calendar objects never produce output data, whatever attr contains.
				if(objType == (ushort)BACnetObjectType.Calendar) return false;
				if(objType == (ushort)BACnetObjectType.Schedule && propType == BACnetPropertyIdentifier.PresentValue) return false;
				// Raw I/O values of AnalogInput and BinaryInput objects count as output data, the
				// reverse of the output-object rules for input.
				if(objType == (ushort)BACnetObjectType.AnalogInput && propType == BACnetPropertyIdentifier.RawIoAnalogSignedValue) return true;
				if(objType == (ushort)BACnetObjectType.AnalogInput && propType == BACnetPropertyIdentifier.RawIoAnalogUnsignedValue) return true;
				if(objType == (ushort)BACnetObjectType.BinaryInput && propType == BACnetPropertyIdentifier.RawIoBinaryBoolValue) return true;
				// Otherwise any "po" substring in attr makes the property output data.
				if(attr.Contains("po")) return true;
				return false;
			}

			//test if the Property is commandable
			public bool isCommandable(ushort objType, BACnetPropertyIdentifier propType)
			{
				// The propType parameter hides the field. Only present values can be commandable.
				if(propType == BACnetPropertyIdentifier.PresentValue)
				{
					// Only these six object kinds qualify. Every other object type falls through
					// to false.
					switch((BACnetObjectType)objType)
					{
						case BACnetObjectType.AnalogOutput:
						case BACnetObjectType.AnalogValue:
						case BACnetObjectType.BinaryOutput:
						case BACnetObjectType.BinaryValue:
						case BACnetObjectType.MultiStateOutput:
						case BACnetObjectType.MultiStateValue:
							return true;
					}
				}
				return false;
			}

			public bool isCommandable(ushort objType)
			{
				// Applies the same rule to this entry's own identifier.
				return isCommandable(objType, propType);
			}

			public bool SupportsEqualWrites(ushort objType)
			{
				// Only the present value of a Command object reports true. All other combinations
				// return false.
				if(propType == BACnetPropertyIdentifier.PresentValue && objType == (ushort)BACnetObjectType.Command) return true;
				return false;
			}

			//get the PD data Type of a BACnet obect property.
			//normally this coresponds to the present_value property
			//because ohter properties should be reed/writed trough ParaWrite/ParaRead
			public string GetProcessDataTmcType(ushort objType)
			{
				// Bitfields and enums are checked before the data-type switch, so they always map
				// to WORD. For example, a binary present value resolves to BACnetBinaryPV, whose
				// display type is ENUM, so it gets WORD.
				if(DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD) return "WORD";
				if(DispType(objType) == DisplayType.DISPLAYTYPE_ENUM) return "WORD";
				// Uses the resolved type, so an analog present value, resolved to Real, gets REAL,
				// and a multi-state present value, resolved to UnsignedInteger, gets UDINT.
				switch(DataType(objType))
				{
					case BACnetDataTypes.DataTypeBool:
						return "BOOL";
					case BACnetDataTypes.DataTypeReal:
						return "REAL";
					case BACnetDataTypes.DataTypeSignedInteger:
						return "DINT";
					case BACnetDataTypes.DataTypeUnsignedInteger:
						return "UDINT";
					case BACnetDataTypes.DataTypeInt16:
						return "INT";
					case BACnetDataTypes.DataTypeUInt16:
						return "UINT";
					case BACnetDataTypes.DataTypeInt8:
						return "SINT";
					case BACnetDataTypes.DataTypeUInt8:
						return "USINT";
					case BACnetDataTypes.DataTypeByte:
						return "BYTE";
					// The dispTypes table shows a bitfield bit as BOOLEAN, but here it is carried
					// as DWORD.
					case BACnetDataTypes.DataTypeBitFieldBit:
						return "DWORD";
				}
				// Any type not listed above falls back to BYTE.
				return "BYTE";
			}

			//can the data ref be extended with the 'A..' entry
			public bool isExtensible(ushort objType)
			{
				// Hex-byte types are rejected first. So an Arr type with HEXBYTES display, such as
				// DataTypeBACnetLogRecordArr, is not extensible even though isArray would say
				// true.
				if(DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES) return false;
				if(DispType(objType) == DisplayType.DISPLAYTYPE_OBJID) return true;
				if(DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD) return true;
				// Structured display kinds are always extensible.
				if(DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT || DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME || DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
				{
					return true;
				}
				// Scalar kinds such as BOOLEAN, UINT, FLOAT, STRING, ENUM and PRESENTVALUE are
				// extensible only when the resolved type is an array.
				return isArray(objType);
			}
			
			public object DeserializeData(byte[] bytes, ushort objType)
			{
				// Deserializes a single value into the element type from GetDotNetType.
				return BACnetExtensionCtrl.ExtentionHelper.Deserializer<object>.RawDeserialize(bytes, GetDotNetType(objType));
			}

			public Array DeserializeDataArr(byte[] bytes, ushort objType)
			{
				// Array variant. It passes the same element type, and the deserializer produces
				// the array from it.
				return BACnetExtensionCtrl.ExtentionHelper.Deserializer<object>.RawDeserializeArray(bytes, GetDotNetType(objType));
			}

			/// <summary>
			/// Linear search of the grid entries by numeric property id. It returns the first match
			/// or null.
			/// </summary>
			private PropertyGridEntry GetGridPropertyEntry(BACnetPropertyIdentifier propId, List<PropertyGridEntry> props)
			{
				foreach(PropertyGridEntry prop in props)
				if(prop.propId == (uint)propId) return prop;
				return null;
			}
			
			/// <summary>
			/// Formats a value for display according to the resolved display and data type. props
			/// supplies sibling property values that some formats need. Any exception inside the
			/// branches is swallowed and ends in the plain ToString fallback at the bottom.
			/// </summary>
			public string BACnetTypeToString(object o, ushort objType, List<PropertyGridEntry> props)
			{
				try
				{
					Type t = GetDotNetType(objType);
					DataType(objType);
					string s = "";
					// Bitfield text is the hex value followed by the names of the set bits in
					// parentheses.
					if(DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
					{
						byte[] data = null;
						// A uint is turned into bytes in machine byte order. Any other value must
						// already be a byte[], or the cast throws and the fallback is used.
						if(o.GetType() == typeof(uint)) data = BitConverter.GetBytes((uint)o);
						else data = (byte[])o;
						Type valueNameType = GetDotNetType(objType);				
						s = "0x";
						// Bytes are printed last to first. On a little-endian machine, uint 5
						// gives bytes 05 00 00 00 and the text "0x00000005".
						for(int i=0; i<data.Length; i++) s+=String.Format("{0:X2}",data[data.Length-i-1]);
						s+=" (";
						//For loop to go over the set values
						Array names = Enum.GetValues(valueNameType);
						bool found =false;
						// Bit index v picks the v-th entry of Enum.GetValues, which orders values
						// by their numeric value, so bit positions line up with that order.
						for(byte v = 0; v < names.Length; v++)
						{
							if(BACnetExtensionCtrl.ExtentionHelper.BitFieldHelper.IsBitFieldBitSet(data, v))
							{
							   s+=names.GetValue(v)+";";
								found=true;
							}
						
						}
						// Removes the separator after the last name, so two set bits give "(A;B)".
						s=s.TrimEnd(';');
						s+=")";
						// When no bit is set, the empty "()" is removed and only the hex text is
						// left.
						if(!found) s=s.Replace("()","");
						return s;
					}
					else if(DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
					{
						// For an AnyType wrapper, the instance's own fields are pointed at the
						// wrapped value's type. The recursive call then formats it, and the fields
						// are set back to AnyType and LIST. Callers therefore see the instance
						// unchanged after a normal return.
						if(DataType(objType) == BACnetDataTypes.DataTypeAnyType)
						{
							//need to unwrap the data to use it within the own BACnetTypeToString Methode
							//but backupp and restore the real dataType after the convertion 
							dataType = ((AnyType)o).dataType;
							dispType = dispTypes[dataType];
							string def = BACnetTypeToString(((AnyType)o).data, objType, props);
							this.dataType = BACnetDataTypes.DataTypeAnyType;
							this.dispType = DisplayType.DISPLAYTYPE_LIST;
							return def;
						}
						// List classes keep their elements in an array field. The first field that
						// reflection returns is taken as that array.
						Type lType = GetDotNetType(objType);
						var lField = lType.GetFields(BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance);
						Array arr = (Array)lField[0].GetValue(o);
						// A null or empty list shows as "{}".
						if(arr == null || arr.Length == 0){
							s = "{}";
						}
						else{
							s = BACnetExtensionCtrl.ExtentionHelper.StructParser.StructToString(arr.GetType(), arr);
						}
						// Text longer than 80 characters is replaced by a count, for example "12
						// Elements", to keep grid cells short.
						if(s.Length > 80)
						{
							s = arr.Length+" Elements";
						}
						return s;
					}
					else if(DataType(objType) == BACnetDataTypes.DataTypeClientStatisticsArr)
					{
						// This type is displayed as STRUCT, but this earlier branch catches it
						// first and shows only a count. For example, 1 gives "1 Client" and 3
						// gives "3 Clients".
						int count = ((Array)o).Length;
						if(count == 1) s  = ((Array)o).Length+" Client";
						else s = ((Array)o).Length+" Clients";
						return s;
					}
					else if(DataType(objType) == BACnetDataTypes.DataTypeBACnetLogRecord)
					{
						//calc a description
						if(GetGridPropertyEntry(BACnetPropertyIdentifier.LogDeviceObjectProperty,props) != null)
						{
							// Everything in this block depends on the LogDeviceObjectProperty
							// entry naming the logged property. Any failure here, such as a cast
							// or an empty entries array, drops to generic struct formatting.
							try{
								BACnetDeviceObjectPropertyReference logProp = (BACnetDeviceObjectPropertyReference)GetGridPropertyEntry(BACnetPropertyIdentifier.LogDeviceObjectProperty, props).propValue;
								BACnetLogRecord r = (BACnetLogRecord)o;
								string status = "";
								// Bit value 4 of validFields marks the status flags as present.
								// Only then are they appended after the value.
								if((r.validFields & 4u) > 0)
								{
									status = " "+BACnetExtensionCtrl.ExtentionHelper.StructParser.GetBitFieldString(typeof(BACnetStatusFlags), r.statusFlags);
								}
								// Only the first log datum entry is shown.
								string val = r.logDatum.entries[0].ToString();
								PropEntryDesc desc = PropertyDescriptions.GetPropDesc((uint)logProp.propertyIdentifier);
								
								// Enum values are shown by name. The raw number is used as an
								// index into Enum.GetValues, which only works when the enum values
								// run from 0 in order.
								if(desc.DispType((ushort)logProp.objectIdentifier.GetObjType()) == DisplayType.DISPLAYTYPE_ENUM && r.logDatum.entries[0].choice == BACnetLogRecordChoice.enumValue)
								{
									val = Enum.GetValues(desc.GetDotNetType((ushort)logProp.objectIdentifier.GetObjType())).GetValue((long)r.logDatum.entries[0].enumValue.enumValue).ToString();
								}
								// Choice 0 holds a log status. One specific value gets a fixed
								// label, and the rest are listed as bitfield names.
								if(r.logDatum.entries[0].choice == 0)
								{
									if(r.logDatum.entries[0].logStatus == 6u) val = "(log_enabled)";
									else val = BACnetExtensionCtrl.ExtentionHelper.StructParser.GetBitFieldString(typeof(BACnetLogStatus), r.logDatum.entries[0].logStatus);
								}
								if(r.logDatum.entries[0].choice == BACnetLogRecordChoice.timeChange)
								{
									// A time-change entry shows a signed offset. For example, 12
									// becomes "Sync:+12s", and -3 becomes "Sync:-3s".
									if(!val.StartsWith("-")) val = "Sync:+"+val+"s";
									else val = "Sync:"+val+"s";
								}
								
								// The result looks like "timestamp: {value}", followed by the
								// status flags when they are present.
								s = r.timestamp.ToString()+": {"+val+"}"+status;
							}catch(Exception){
								s = BACnetExtensionCtrl.ExtentionHelper.StructParser.StructToString(GetDotNetType(objType), o);
							}
						}else{
							s = BACnetExtensionCtrl.ExtentionHelper.StructParser.StructToString(GetDotNetType(objType), o);
						}
						return s;
					}
					else if(DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT || DispType(objType) == DisplayType.DISPLAYTYPE_DATELIST)
					{
						if(isArray(objType))
						{
							s = "{";
							Array arr = (Array)o;
							for(int i = 0; i < arr.Length; i++)
							{
								// GetDotNetType removes the array marker, so each element is
								// formatted with the element type.
								s += BACnetExtensionCtrl.ExtentionHelper.StructParser.StructToString(GetDotNetType(objType), arr.GetValue(i));
								if(i != arr.Length -1) s += ";";
							}
							s +="}";
							// As with lists, output over 80 characters collapses to an element
							// count.
							if(s.Length > 80) s = arr.Length+" Elements";
						}
						else
						{
							s = BACnetExtensionCtrl.ExtentionHelper.StructParser.StructToString(GetDotNetType(objType), o);
						}
						return s;
					}
					else if(DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
					{
						// Hex bytes print first to last, not reversed as in the bitfield branch.
						// For example, {0x01, 0xAB} gives "0x01AB". Values that are not byte[]
						// fall through to ToString.
						if(o == null) return "Null";
						if(o.GetType() == typeof(byte[]))
						{
							s = "0x";
							for(int i = 0; i < ((byte[])o).Length; i++)
							{
								s+=String.Format("{0:X2}",((byte[])o)[i]);
							}
							return s;
						}
					}
				}
				catch (Exception){
					
				}
				
				// Used for display kinds without a branch above, such as BOOLEAN, UINT, FLOAT,
				// STRING and ENUM, and after any swallowed exception.
				if(o == null) return "Null";
				return o.ToString();
			}

			//useful contructor to create the definitions
			public PropEntryDesc(string name, string attr, BACnetDataTypes dataType, BACnetPropertyIdentifier propType)
				:this(name, attr, dataType, dispTypes[dataType], propType, "TcIoBACnetPropCfg_Prop" + propType.ToString())
			{
				
			}

			/// <summary>
			/// Forwards with the default XML parameter name made from the propType name.
			/// </summary>
			public PropEntryDesc(string name, string attr, BACnetDataTypes dataType, DisplayType dispType, BACnetPropertyIdentifier propType)
				:this(name, attr, dataType, dispType, propType, "TcIoBACnetPropCfg_Prop" + propType.ToString())
			{
				
			}

			/// <summary>
			/// Full constructor. The other constructors end here.
			/// </summary>
			public PropEntryDesc(string name, string attr, BACnetDataTypes dataType, DisplayType dispType, BACnetPropertyIdentifier propType, string xmlParaName)
			{
				this.xmlParaName = xmlParaName;
				this.propName = name;
				this.dataType = dataType;
				// Same derivation as TypeName(objType), but from the static type only.
				this.typeName = dataType.ToString().Replace("DataType", "").Replace("Arr","[]");
				// The display type always comes from the table, so a dataType missing from
				// dispTypes throws KeyNotFoundException during construction.
				this.dispType = dispTypes[dataType];
				this.attr = attr;
				this.propType = propType;
			}

			/// <summary>
			/// Returns true for properties that cannot be edited in offline configuration.
			/// </summary>
			public bool isOfflineWriteProt()
			{
				if(propType == BACnetPropertyIdentifier.ObjectType) return true;
				// ObjectIdentifier counts only when its static type is BACnetObjectType.
				if(propType == BACnetPropertyIdentifier.ObjectIdentifier && dataType == BACnetDataTypes.DataTypeBACnetObjectType) return true;
				return false;
			}

			/// <summary>
			/// Per-object form of typeName, with arrays written with "[]".
			/// </summary>
			public string TypeName(ushort objType)
			{
				// For example, DataTypeBACnetDestinationArr gives "BACnetDestination[]".
				return DataType(objType).ToString().Replace("DataType", "").Replace("Arr","[]");
			}

			/// <summary>
			/// Resolves the effective data type of this property for an object type. The override
			/// blocks are checked in order, and the first one that matches returns. If none
			/// matches, the static dataType is returned.
			/// </summary>
			public BACnetDataTypes DataType(ushort objType)
			{
				BACnetObjectType type = (BACnetObjectType)objType;
				if(type == BACnetObjectType.AnalogInput || type == BACnetObjectType.AnalogOutput || type == BACnetObjectType.AnalogValue)
				{
					// Present value, relinquish default, feedback value, alarm value and every
					// priority slot share the present value's type. That type is Real for analog
					// objects.
					if(propType == BACnetPropertyIdentifier.PresentValue || propType == BACnetPropertyIdentifier.RelinquishDefault || propType == BACnetPropertyIdentifier.FeedbackValue || propType == BACnetPropertyIdentifier.AlarmValue || PropertyDescriptions.IsPresentValuePriority((uint)propType))
					{
						return BACnetDataTypes.DataTypeReal;
					}
				}
				if(type == BACnetObjectType.BinaryInput || type == BACnetObjectType.BinaryOutput || type == BACnetObjectType.BinaryValue)
				{
					// The same group of properties uses BACnetBinaryPV for binary objects.
					if(propType == BACnetPropertyIdentifier.PresentValue || propType == BACnetPropertyIdentifier.RelinquishDefault || propType == BACnetPropertyIdentifier.FeedbackValue || propType == BACnetPropertyIdentifier.AlarmValue || PropertyDescriptions.IsPresentValuePriority((uint)propType))
					{
						return BACnetDataTypes.DataTypeBACnetBinaryPV;
					}
				}
				if( type == BACnetObjectType.MultiStateInput || type == BACnetObjectType.MultiStateOutput || type == BACnetObjectType.MultiStateValue  || type == BACnetObjectType.Command)
				{
					// Multi-state and Command objects carry these values as unsigned integers.
					if(propType ==BACnetPropertyIdentifier.PresentValue || propType == BACnetPropertyIdentifier.RelinquishDefault || propType == BACnetPropertyIdentifier.FeedbackValue || propType == BACnetPropertyIdentifier.AlarmValue || PropertyDescriptions.IsPresentValuePriority((uint)propType))
					{
						return BACnetDataTypes.DataTypeUnsignedInteger;
					}
				}
				if( type == BACnetObjectType.Calendar)
				{
					// A Calendar's present value is a boolean.
					if(propType ==BACnetPropertyIdentifier.PresentValue)
					{
						return BACnetDataTypes.DataTypeBool;
					}
				}
				if(type == BACnetObjectType.Group)
				{
					// For Group objects, any property typed with the DataTypePresentValue
					// placeholder resolves to a read-access result list.
					if(dataType == BACnetDataTypes.DataTypePresentValue)
					{
						return BACnetDataTypes.DataTypeReadAccessResultList;
					}
				}
				if(type == BACnetObjectType.Schedule)
				{
					// A Schedule's present value resolves to a value list only when its static
					// type is the placeholder.
					if(propType ==BACnetPropertyIdentifier.PresentValue && dataType == BACnetDataTypes.DataTypePresentValue)
					{
						return BACnetDataTypes.DataTypeBACnetValueList; 
					}
				}
				if(type == BACnetObjectType.Accumulator)
				{
					// Accumulator limits, present value and maximum value are unsigned integers.
					if(propType == BACnetPropertyIdentifier.HighLimit || propType == BACnetPropertyIdentifier.LowLimit || propType == BACnetPropertyIdentifier.PresentValue || propType == BACnetPropertyIdentifier.MaxPresValue)
					{
						return BACnetDataTypes.DataTypeUnsignedInteger;
					}
				}
				if(type == BACnetObjectType.Loop)
				{
					// A Loop's present value is Real.
					if(propType == BACnetPropertyIdentifier.PresentValue) return BACnetDataTypes.DataTypeReal;
				}
				if(propType == BACnetPropertyIdentifier.Action && type == BACnetObjectType.Loop)
				{
					// Loop's Action property is shown as the BACnetAction enum.
					return BACnetDataTypes.DataTypeBACnetAction;
				}
				return dataType;
			}

			public DisplayType DispType(ushort objType)
			{
				// Display type of the resolved type. For example, a binary present value resolves
				// to BACnetBinaryPV, so it shows as ENUM whatever its static type is. A resolved
				// type missing from dispTypes throws KeyNotFoundException.
				return dispTypes[DataType(objType)];
			}
		}
		
	}
