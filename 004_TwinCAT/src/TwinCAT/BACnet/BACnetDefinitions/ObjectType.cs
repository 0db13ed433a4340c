namespace TwinCAT.BACnet
{
    /// <summary>
    /// Object type numbers as XmlHelper.ReadObjectType returns them.
    /// </summary>
    public static class ObjectType
    {
        public const ushort Calendar = (ushort)BACnetDefinitions.BACnetObjectType.Calendar;
    }
}
