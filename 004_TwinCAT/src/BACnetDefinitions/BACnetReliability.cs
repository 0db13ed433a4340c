/*
 * Enumerates reliability states with explicit, gap-free values 0 through 12, so 13 is the next
 * free value.
 */
namespace BACnetDefinitions
{
    public enum  BACnetReliability
    {
        no_fault_detected	=	0,
	    no_sensor	=	1,
	    over_range	=	2,
	    under_range	=	3,
	    open_loop	=	4,
	    shorted_loop	=	5,
	    no_output	=	6,
	    unreliable_other =	7,
	    process_error	= 	8,
	    multi_state_fault = 9,
	    configuration_error =   10,
        member_fault = 11,
        communication_error = 12,
    }
}
