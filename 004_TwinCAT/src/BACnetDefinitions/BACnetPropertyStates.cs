namespace BACnetDefinitions
{
   /// <summary>
   /// Values are not in ascending order, so match members by name or explicit value, never by
   /// position.
   /// </summary>
   public enum  BACnetPropertyStates
    {
       // Generic boolean states
        boolean_value	= 1,

	// Generic state
	    // Success or FAILURE
        binary_value	= 9,

	    // ACTIVE_EVENT/FAULT_EVENT/CLEARED_EVENT
	    event_type	= 42,

	    // Normal or Reverse
	    polarity	= 23,

        // Program change state type
        program_change	= 51,

        // IDLE/READY/LOADING/RUNNING/HALTED/
        // HALTING/UNLOADING
        program_state	= 50,

	    // BACnet significant reason
	    reason_for_halt	= 52,

	    // BACnet reliability state
	    reliability	=	22,

	    // NULL - No state
	    state	= 21,

	    // BACnet System Status type
	    system_status	= 32,

	    // UNITS_
	    units	= 25,

	    // Generic unsigned numeric state
	    unsigned_value = 	2,

	    // BACnet Life Safety Modes
	    life_safety_mode = 59,

	    // BACnet Life Safety States
	    life_safety_state = 58,
    }
}
