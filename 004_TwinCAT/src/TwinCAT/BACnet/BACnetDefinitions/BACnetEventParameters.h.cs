/*
 * Definitions shared by event parameters and error reporting: an enum of parameter value kinds,
 * the change-of-life-safety parameter struct, a change-of-value choice and the full error code
 * list. All enums are int based. Each member is identified by its numeric value, not by its
 * position in the declaration, so the values must stay fixed.
 */
namespace TwinCAT.BACnet.BACnetDefinitions
{
	using System;
	using U32 = System.UInt32;

	/// <summary>
	/// The values are explicit and not in declaration order. 3 and 7 are skipped and
	/// Para_propertyValue jumps to 81, so any new member needs its own explicit value, and no code
	/// should assume the members are contiguous.
	/// </summary>
	public enum EnumParameters : int
	{
		Para_null = 0,
		Para_real = 4,
		Para_integer = 2,
		Para_boolean = 1,
		Para_double = 5,
		Para_octet = 6,
		Para_bitstring = 8,
		Para_enum = 9,
		Para_propertyValue = 81
	}

	public struct Change_of_life_safety
	{
		public BACnetLifeSafetyState				newState;
		public BACnetLifeSafetyMode					newMode;
		/// <summary>
		/// status_flags is a plain U32. The BitFieldType attribute ties it to the status-flags data
		/// type, whose members BACnetStatusFlags numbers from in_alarm 0 to out_of_service 3.
		/// </summary>
		[BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
		public U32									status_flags;
		public BACnetLifeSafetyOperation			operation_expected;
	}

	public enum Change_of_Value_Choice : int
	{
		changedBits = 0,
		changedValue
	}

	/// <summary>
	/// Values count up by one from Other = 0, so inserting or removing a member renumbers
	/// everything after it. The placeholders hold their slots: reserved_33 keeps 33,
	/// Communication_disabled is 83, ErrorCodeReserved_84 to ErrorCodeReserved_121 fill 84 to 121,
	/// Unknown_file_size comes out at 122 and Out_Of_Memory at 133.
	/// </summary>
	public enum ErrorCode : int
	{
		Other = 0,
		Authentication_failed,
		Configuration_in_progress,
		Device_busy,
		Dynamic_creation_not_supported,
		File_access_denied,
		Incompatible_security_levels,
		Inconsistent_parameters,
		Inconsistent_selection_criterion,
		Invalid_data_type,
		Invalid_file_access_method,
		Invalid_file_start_position,
		Invalid_operator_name,
		Invalid_parameter_data_type,
		Invalid_time_stamp,
		Key_generation_error,
		Missing_required_parameter,
		No_objects_of_specified_type,
		No_space_for_object,
		No_space_to_add_list_element,
		No_space_to_write_property,
		No_vt_sessions_available,
		Property_is_not_a_list,
		Object_deletion_not_permitted,
		Object_identifier_already_exists,
		Operational_problem,
		Password_failure,
		Read_access_denied,
		Security_not_supported,
		Service_request_denied,
		Timeout,
		Unknown_object,
		Unknown_property,
		reserved_33,
		Unknown_vt_class,
		Unknown_vt_session,
		Unsupported_object_type,
		Value_out_of_range,
		Vt_session_already_closed,
		Vt_session_termination_failure,
		Write_access_denied,
		Character_set_not_supported,
		Invalid_array_index,
		Cov_subscription_failed,
		Not_cov_property,
		Optional_functionality_not_supported,
		Invalid_configuration_data,
		Datatype_not_supported,
		Duplicate_name,
		Duplicate_object_id,
		Property_is_not_an_array,
		Abort_buffer_overflow,
		Abort_invalid_apdu_in_this_state,
		Abort_preempted_by_higher_priority_task,
		Abort_segmentation_not_supported,
		Abort_proprietary,
		Abort_other,
		Invalid_tag,
		Network_down,
		Reject_buffer_overflow,
		Reject_inconsistent_parameters,
		Reject_invalid_parameter_data_type,
		Reject_invalid_tag,
		Reject_missing_required_parameter,
		Reject_parameter_out_of_range,
		Reject_too_many_arguments,
		Reject_undefined_enumeration,
		Reject_unrecognized_service,
		Reject_proprietary,
		Reject_other,
		Unknown_device,
		Unknown_route,
		Value_not_initialized,
		Invalid_event_state,
		No_alarm_configured,
		Log_buffer_full,
		Logged_value_purged,
		No_property_specified,
		Not_configured_for_triggered_logging,
		Unknown_subscription,
		Parameter_out_of_range,
		List_element_not_found,
		Busy,
		Communication_disabled,
		ErrorCodeReserved_84,
		ErrorCodeReserved_85,
		ErrorCodeReserved_86,
		ErrorCodeReserved_87,
		ErrorCodeReserved_88,
		ErrorCodeReserved_89,
		ErrorCodeReserved_90,
		ErrorCodeReserved_91,
		ErrorCodeReserved_92,
		ErrorCodeReserved_93,
		ErrorCodeReserved_94,
		ErrorCodeReserved_95,
		ErrorCodeReserved_96,
		ErrorCodeReserved_97,
		ErrorCodeReserved_98,
		ErrorCodeReserved_99,
		ErrorCodeReserved_100,
		ErrorCodeReserved_101,
		ErrorCodeReserved_102,
		ErrorCodeReserved_103,
		ErrorCodeReserved_104,
		ErrorCodeReserved_105,
		ErrorCodeReserved_106,
		ErrorCodeReserved_107,
		ErrorCodeReserved_108,
		ErrorCodeReserved_109,
		ErrorCodeReserved_110,
		ErrorCodeReserved_111,
		ErrorCodeReserved_112,
		ErrorCodeReserved_113,
		ErrorCodeReserved_114,
		ErrorCodeReserved_115,
		ErrorCodeReserved_116,
		ErrorCodeReserved_117,
		ErrorCodeReserved_118,
		ErrorCodeReserved_119,
		ErrorCodeReserved_120,
		ErrorCodeReserved_121,
		Unknown_file_size,
		Abort_Apdu_Too_Long,
		Abort_Application_Exceeded_Reply_Time,
		Abort_Out_Of_Resources,
		Abort_Tsm_Timeout,
		Abort_Window_Size_Out_Of_Range,
		File_Full,
		Inconsistent_Configuration,
		Inconsistent_object_type,
		Internal_Error,
		Not_Configured,
		Out_Of_Memory,
		/// <summary>
		/// Set apart at 256, above every counted code, so it cannot collide with them as long as
		/// the counted list stays below that value.
		/// </summary>
		ErrorCodeNoError = 256
	}
}
