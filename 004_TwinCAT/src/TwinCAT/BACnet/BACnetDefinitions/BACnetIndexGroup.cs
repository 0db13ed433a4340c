namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// ADS index groups of the BACnet services of a device that take no property id. The groups
    /// step by 0x00400000 from the property services at 0x80000000.
    /// </summary>
    public enum BACnetIndexGroup : uint
    {
        /// <summary>
        /// Read the properties of several objects in one call (entries of object identifier and
        /// property identifier).
        /// </summary>
        AdsIGrpReadMultiplePropsEx = 0x80400000,
        /// <summary>
        /// Create or delete an object, given as CreateObjectCfg.
        /// </summary>
        AdsIGrpObjectCreate = 0x80800000,
        AdsIGrpObjectDelete = 0x81000000,
        /// <summary>
        /// Read the alarm summary (AlarmSummaryResponse entries).
        /// </summary>
        AdsIGrpGetAlarmSummary = 0x82400000,
        /// <summary>
        /// Read the event information (EventInformationResponse entries), continued from the
        /// object identifier written.
        /// </summary>
        AdsIGrpGetEventInformation = 0x83000000
    }
}
