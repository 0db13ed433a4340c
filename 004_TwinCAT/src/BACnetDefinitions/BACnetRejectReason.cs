/*
 * Enumerates reject reasons with explicit values 0 to 9 and no gaps.
 */
namespace BACnetDefinitions
{
   public enum  BACnetRejectReason
    {
        reject_other	=	0,
	    reject_buffer_overflow	=	1,
	    reject_inconsistent_parameters	=	2,
	    reject_invalid_parameter_data_type	=	3,
	    reject_invalid_tag	=	4,
	    reject_missing_required_parameter	=	5,
	    reject_parameter_out_of_range	=	6,
	    reject_too_many_arguments	=	7,
	    reject_undefined_enumeration	=	8,
	    reject_unrecognized_service	=	9,
        /// <summary>
        /// 256 sits well outside 0 to 9, so this member can never collide with a reason code.
        /// </summary>
        reject_NoError = 256,
    }
}
