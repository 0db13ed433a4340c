namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Enumerated type representing device and object maintenance requirements.
    /// </summary>
    public enum BACnetMaintenance
    {
        /// <summary>
        /// Explicit values 0 to 3; maintencance_none is 0, so an unset value reads as none.
        /// </summary>
        maintencance_none		= 0,
        periodic_test 			= 1,
        need_service_operational= 2,
        need_service_inoperative= 3 
    }
}
