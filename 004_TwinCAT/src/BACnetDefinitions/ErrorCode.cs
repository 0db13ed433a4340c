/*
 * Enumerates error codes with explicit, consecutive values 0 through 50, plus one member at 256.
 * Because every value is explicit, a stored number keeps naming the same member even if lines are
 * moved or reordered.
 */
namespace BACnetDefinitions
{
    public enum ErrorCode
    {
        Other = 0,
        Authentication_failed = 1,
        Configuration_in_progress = 2,
        Device_busy = 3,
        Dynamic_creation_not_supported = 4,
        File_access_denied = 5,
        Incompatible_security_levels = 6,
        Inconsistent_parameters = 7,
        Inconsistent_selection_criterion = 8,
        Invalid_data_type = 9,
        Invalid_file_access_method = 10,
        Invalid_file_start_position = 11,
        Invalid_operator_name = 12,
        Invalid_parameter_data_type = 13,
        Invalid_time_stamp = 14,
        Key_generation_error = 15,
        Missing_required_parameter = 16,
        No_objects_of_specified_type = 17,
        No_space_for_object = 18,
        No_space_to_add_list_element = 19,
        No_space_to_write_property = 20,
        No_vt_sessions_available = 21,
        Property_is_not_a_list = 22,
        Object_deletion_not_permitted = 23,
        Object_identifier_already_exists = 24,
        Operational_problem = 25,
        Password_failure = 26,
        Read_access_denied = 27,
        Security_not_supported = 28,
        Service_request_denied = 29,
        Timeout = 30,
        Unknown_object = 31,
        Unknown_property = 32,
        /// <summary>
        /// reserved_33 fills value 33 so the run stays gap-free; Unknown_vt_class keeps 34 from its
        /// own explicit number, and removing this member would only leave 33 unnamed.
        /// </summary>
        reserved_33 = 33,
        Unknown_vt_class = 34,
        Unknown_vt_session = 35,
        Unsupported_object_type = 36,
        Value_out_of_range = 37,
        Vt_session_already_closed = 38,
        Vt_session_termination_failure = 39,
        Write_access_denied = 40,
        Character_set_not_supported = 41,
        Invalid_array_index = 42,
        Cov_subscription_failed = 43,
        Not_cov_property = 44,
        Optional_functionality_not_supported = 45,
        Invalid_configuration_data = 46,
        Datatype_not_supported = 47,
        Duplicate_name = 48,
        Duplicate_object_id = 49,
        Property_is_not_an_array = 50,
        /// <summary>
        /// 256 lies beyond 0 to 50, so it cannot collide with any code; C# still allows casting any
        /// other int to this enum, even one with no member.
        /// </summary>
        ErrorCodeNoError = 256
    }
}
