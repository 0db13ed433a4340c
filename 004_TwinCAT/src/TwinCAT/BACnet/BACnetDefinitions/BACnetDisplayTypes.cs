namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Short names of display types.
    /// </summary>
    public static class BACnetDisplayTypes
    {
        public const DisplayType Char = DisplayType.DISPLAYTYPE_CHAR;
    }

    /// <summary>
    /// Object types under their BACnet names.
    /// </summary>
    public static class BACNET_OBJECT_TYPE
    {
        public const BACnetObjectType OBJECT_ANALOG_INPUT = BACnetObjectType.AnalogInput;
    }
}
