/*
 * Int-based enums and small structs covering BACnet object types, command priorities, program and
 * device states, reliability, reject reasons, supported services and value choices. The structs
 * cover property results, prescaling, recipients, setpoint references, broadcast table entries and
 * communication control. Most enums number their members implicitly from 0, so a member's value is
 * its position. A few fix values explicitly or reserve a slot with a placeholder so that later
 * members keep their numbers.
 */
namespace TwinCAT.BACnet.BACnetDefinitions
{
	using System;
	using System.Runtime.InteropServices;
	using U32 = System.UInt32;
	using U16 = System.UInt16;

	/// <summary>
	/// Abbreviated names in the same order as the first 30 members of BACnetObjectTypesSupported.
	/// AI and SuppAnalogInput are both 0, and VIEW and SuppStructuredView are both 29. The
	/// supported list goes on to SuppCredentialDataInput at 37, which has no short form.
	/// </summary>
	public enum BACnetObjectTypeShort : int
	{
		AI = 0,
		AO,
		AV,
		BI,
		BO,
		BV,
		CAL,
		CMD,
		DEV,
		EE,
		FILE,
		GROUP,
		LOOP,
		MI,
		MO,
		NC,
		PROG,
		SCHED,
		AVG,
		MV,
		TLOG,
		LSP,
		LSZ,
		ACC,
		PC,
		ELOG,
		GGROUP,
		TLM,
		LOAD,
		VIEW
	}
	public enum BACnetObjectTypesSupported : int
	{
		SuppAnalogInput = 0,
		SuppAnalogOutput,
		SuppAnalogValue,
		SuppBinaryInput,
		SuppBinaryOutput,
		SuppBinaryValue,
		SuppCalendar,
		SuppCommand,
		SuppDevice,
		SuppEventEnrollment,
		SuppFile,
		SuppGroup,
		SuppLoop,
		SuppMultiStateInput,
		SuppMultiStateOutput,
		SuppNotificationClass,
		SuppProgram,
		SuppSchedule,
		SuppAveraging,
		SuppMultiStateValue,
		SuppTrendLog,
		SuppLifeSafetyPoint,
		SuppLifeSafetyZone,
		SuppAccumulator,
		SuppPulseConverter,
		SuppEventLog,
		SuppGlobalGroup,
		SuppTrendlogMultiple,
		SuppLoadControl,
		SuppStructuredView,
		SuppAccessDoor,
		SuppLightingOutput,
		SuppAccessCredential,
		SuppAccessPoint,
		SuppAccessRights,
		SuppAccessUser,
		SuppAccessZone,
		SuppCredentialDataInput
	}
	public enum BACnetPolarity : int
	{
		normal = 0,
		reverse
	}
	public enum BACnetPriorities : int
	{
		/// <summary>
		/// Zero based, so each member's value is its priority number minus one: ManualLife_Safety_1
		/// is 0, ManualOperator_8 is 7 and Available_16 is 15.
		/// </summary>
		ManualLife_Safety_1 = 0,
		AutomaticLife_Safety_2,
		Available_3,
		Available_4,
		CriticalEquipCtrl_5,
		MinimunOnOff_6,
		Available_7,
		ManualOperator_8,
		Available_9,
		Available_10,
		Available_11,
		Available_12,
		Available_13,
		Available_14,
		Available_15,
		Available_16
	}
	public enum BACnetPriorityValueChoice : int
	{
		Null = 0,
		Real,
		Binary,
		Integer
	}
	public enum BACnetProgramError : int
	{
		program_normal = 0,
		load_failed,
		progerror_internal,
		program,
		other
	}
	public enum BACnetProgramRequest : int
	{
		ready = 0,
		load,
		run,
		halt,
		restart,
		unload
	}
	public enum BACnetProgramState : int
	{
		idle = 0,
		loading,
		running,
		waiting,
		halted,
		unloading
	}
	public enum BACnetPropertyStateChoice : int
	{
		booleanvalue = 0,
		binaryvalue,
		eventtype,
		polarity,
		programchange,
		programstate,
		reasonforhalt,
		reliability,
		state,
		systemstatus,
		units,
		unsignedvalue,
		lifesafetymode,
		lifesafetystate,
		restartreasion,
		dooralarmstate,
		action,
		doorsecuredstatus,
		doorstatus,
		doorvalue,
		fileaccessmethod,
		lockstatus,
		lifesafetyoperation,
		maintenance,
		nodetype,
		notifytype,
		securitylevel,
		shedstate,
		silencedstate,
		/// <summary>
		/// This placeholder keeps slot 29 taken, so accessevent stays at 30 and every later choice
		/// keeps its number.
		/// </summary>
		reserved_ctx29,
		accessevent,
		zoneoccupancystate,
		accesscredentialdisablereason,
		accesscredentialdisable,
		authennticationstatus,
		backupstate
	}
	public enum BACnetReinitializedStateOfDevice : int
	{
		coldstart = 0,
		warmstart,
		startbackup,
		endbackup,
		startrestore,
		endrestore,
		abortrestore
	}
	public enum BACnetRejectReason : int
	{
		reject_other = 0,
		reject_buffer_overflow,
		reject_inconsistent_parameters,
		reject_invalid_parameter_data_type,
		reject_invalid_tag,
		reject_missing_required_parameter,
		reject_parameter_out_of_range,
		reject_too_many_arguments,
		reject_undefined_enumeration,
		reject_unrecognized_service,
		/// <summary>
		/// Kept at 256, well clear of the reasons 0 to 9, just as ErrorCodeNoError is in ErrorCode.
		/// </summary>
		reject_NoError = 256
	}
	public enum BACnetReliability : int
	{
		no_fault_detected = 0,
		no_sensor,
		over_range,
		under_range,
		open_loop,
		shorted_loop,
		no_output,
		unreliable_other,
		process_error,
		multi_state_fault,
		configuration_error,
		member_fault,
		communication_error
	}
	public enum BACnetRestartReason : int
	{
		ReasonUnknown = 0,
		ReasonColdstart = 1,
		ReasonWarmstart = 2,
		ReasonDetectPowerLost = 3,
		ReasonDetectPowerOff = 4,
		ReasonHardwareWatchdog = 5,
		ReasonSoftwareWatchdog = 6,
		ReasonSuspended = 7
	}
	public enum BACnetResultFlags : int
	{
		firstitem = 0,
		lastitem,
		moreitems
	}
	public enum BACnetScaleChoice : int
	{
		floatScale = 0,
		integerScale
	}
	/// <summary>
	/// no_segmentation is 3, not 0, so a zero-initialised value reads as segmented_both.
	/// </summary>
	public enum BACnetSegmentation : int
	{
		segmented_both = 0,
		segmented_transmit,
		segmented_receive,
		no_segmentation
	}
	public enum BACnetServicesSupported : int
	{
		/// <summary>
		/// Counted from 0 in declaration order up to SuppGetEventInformation at 39, so the order of
		/// these 40 members is their identity.
		/// </summary>
		SuppAcknowledgeAlarm = 0,
		SuppConfirmedCOVNotification,
		SuppConfirmedEventNotification,
		SuppGetAlarmSummary,
		SuppGetEnrollmentSummary,
		SuppSubscribeCOV,
		SuppAtomicReadFile,
		SuppAtomicWriteFile,
		SuppAddListElement,
		SuppRemoveListElement,
		SuppCreateObject,
		SuppDeleteObject,
		SuppReadProperty,
		SuppReadPropertyConditional,
		SuppReadPropertyMultiple,
		SuppWriteProperty,
		SuppWritePropertyMultiple,
		SuppDeviceCommunicationControl,
		SuppConfirmedPrivateTransfer,
		SuppConfirmedTextMessage,
		SuppReinitializeDevice,
		SuppVtOpen,
		SuppVtClose,
		SuppVtData,
		SuppAuthenticate,
		SuppRequestKey,
		SuppIAm,
		SuppIHave,
		SuppUnconfirmedCOVNotification,
		SuppUnconfirmedEventNotification,
		SuppUnconfirmedPrivateTransfer,
		SuppUnconfirmedTextMessage,
		SuppTimeSynchronization,
		SuppWhoHas,
		SuppWhoIs,
		SuppReadRange,
		SuppUtcTimeSynchronization,
		SuppLifeSafetyOperation,
		SuppSubscribeCOVProperty,
		SuppGetEventInformation
	}
	public enum BACnetSilencedState : int
	{
		unsilenced = 0,
		audible_silenced,
		visible_silenced,
		all_silenced
	}
	public enum BACnetSpecialEventChoice : int
	{
		calendarEntry = 0,
		calendarReference
	}
	public enum BACnetStatusFlags : int
	{
		in_alarm = 0,
		fault,
		overridden,
		out_of_service
	}
	public enum BACnetTimeStampChoice : int
	{
		time = 0,
		sequenceNumber,
		dateTime
	}
	public enum BACnetTrendLogMultipleEntryChoice : int
	{
		tlogm_entry_boolean = 0,
		tlogm_entry_real,
		tlogm_entry_enum,
		tlogm_entry_unsigned,
		tlogm_entry_signed,
		tlogm_entry_bitstring,
		tlogm_entry_null,
		tlogm_entry_failure,
		tlogm_entry_any
	}
	public enum BACnetTrendlogMultipleRecordChoice : int
	{
		logStatus = 0,
		entries,
		timeChange
	}
	public enum BACnetVTClass : int
	{
		default_terminal = 0,
		ansi_x3_64,
		dec_vt52,
		dec_vt100,
		dec_vt220,
		hp_700_94,
		ibm_3130
	}
	public enum BACnetValueChoice : int
	{
		NullValue = 0,
		BoolValue,
		UnsignedValue,
		SignedValue,
		RealValue,
		DoubleValue,
		OctedStringValue,
		CharStringValue,
		ObjectIdentifierValue,
		EnumerationValue
	}
	public enum EnumerationValueChoice : int
	{
		BACnet_Enum = 0,
		BACnetBinaryPV,
		BACnetEngineeringUnits
	}
	public enum BACnetRecipientChoice : int
	{
		device = 0,
		address
	}
	/// <summary>
	/// value and accessError are separate fields, not overlaid, so the struct always holds room for
	/// both next to choice.
	/// </summary>
	public struct BACnetPropertyResultValue
	{
		public ReadResultsChoice choice;
		public AnyType value;
		public BACnetError accessError;
	}
	public struct BACnetPrescale
	{
		public U32			multiplier;
		public U32			moduloDivide;
	};
	public struct BACnetRecipientProcess
	{
		public BACnetRecipient		recipient;
		public U32					processIdentifier;
	}
	public struct BACnetSetpointReference
	{
		public U32						validFields;
		[Optional]
		public BACnetObjectPropertyReference	setpointReference;
	};
	/// <summary>
	/// Identical to BDTEntryNoAlign except that udpPort is a U32 here and a U16 there. That changes
	/// the struct size, so use whichever matches the layout the data is exchanged with.
	/// </summary>
	public struct BDTEntry
	{
		public IpEntry				ipAddr;
		public MaskEntry			mask;
		public U32					udpPort;
	}
	public struct BDTEntryNoAlign
	{
		public IpEntry				ipAddr;
		public MaskEntry			mask;
		public U16					udpPort;
	}
	public enum BacnetErrorType : int
	{
		TypeError = 0,
		TypeReject,
		TypeAbort
	}
	public enum ComControlChoice : int
	{
		ComEnable = 0,
		ComDisable,
		ComDisableInitiation
	}
	/// <summary>
	/// A default ComControlStatus has comControl set to ComEnable, since that member is 0, and
	/// timeDuration set to 0.
	/// </summary>
	public struct ComControlStatus
	{
		public ComControlChoice		comControl;
		public U32					timeDuration;
	}
	public enum COVNotificationRequestChoice : int
	{
		subscriberProcessIdentifier = 0,
		initiatingDeviceIdentifier,
		monitoredObjectIdentifier,
		timeRemaining,
		listOfValues
	}
	/// <summary>
	/// Shares Null = 0 and Real = 1 with BACnetPriorityValueChoice but then differs: Integer is 2
	/// here and 3 there, and BACnetBinaryPV here is 3 where Binary there is 2. Casting one enum to
	/// the other therefore mismatches those two choices.
	/// </summary>
	public enum CommandableTypes : int
	{
		Null = 0,
		Real,
		Integer,
		BACnetBinaryPV
	}
}
