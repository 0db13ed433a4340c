/*
 * One entry per supported object type, numbered exactly as in BACnetObjectType, so SuppTrendLog is
 * 20 just as TrendLog is.
 */
namespace BACnetDefinitions
{
    public enum BACnetObjectTypesSupported
    {
        SuppAnalogInput = 0,
        SuppAnalogOutput = 1,
        SuppAnalogValue = 2,
        SuppBinaryInput = 3,
        SuppBinaryOutput = 4,
        SuppBinaryValue = 5,
        SuppCalendar = 6,
        SuppCommand = 7,
        SuppDevice = 8,
        SuppEventEnrollment = 9,
        SuppFile = 10,
        SuppGroup = 11,
        SuppLoop = 12,
        SuppMultiStateInput = 13,
        SuppMultiStateOutput = 14,
        SuppNotificationClass = 15,
        SuppProgram = 16,
        SuppSchedule = 17,
        SuppAveraging = 18,
        SuppMultiStateValue = 19,
        SuppTrendLog = 20,
        SuppLifeSafetyPoint = 21,
        SuppLifeSafetyZone = 22,
        SuppAccumulator = 23,
        SuppPulseConverter = 24,
        SuppEventLog = 25,
        SuppGlobalGroup = 26,
        SuppTrendlogMultiple = 27,
        SuppLoadControl = 28,
        /// <summary>
        /// This is the last entry (29), and it must stay in step with StructuredView in
        /// BACnetObjectType and with VIEW in BACnetObjectTypeShort.
        /// </summary>
        SuppStructuredView = 29,
    }
}
