/*
 * Numbers the object types from AnalogInput (0) to StructuredView (29) without gaps.
 * BACnetObjectTypeShort and BACnetObjectTypesSupported use the same numbers in the same order, so
 * values convert between the three enums by cast, and any new type must get the same value in all
 * three.
 */
namespace BACnetDefinitions
{
    public enum BACnetObjectType
    {
        AnalogInput = 0,
        AnalogOutput = 1,
        AnalogValue = 2,
        BinaryInput = 3,
        BinaryOutput = 4,
        BinaryValue = 5,
        Calendar = 6,
        Command = 7,
        Device = 8,
        EventEnrollment = 9,
        File = 10,
        Group = 11,
        Loop = 12,
        MultiStateInput = 13,
        MultiStateOutput = 14,
        NotificationClass = 15,
        Program = 16,
        Schedule = 17,
        Averaging = 18,
        MultiStateValue = 19,
        TrendLog = 20,
        LifeSafetyPoint = 21,
        LifeSafetyZone = 22,
        Accumulator = 23,
        PulseConverter = 24,
        EventLog = 25,
        GlobalGroup = 26,
        TrendlogMultiple = 27,
        LoadControl = 28,
        StructuredView = 29,
    }
}
