/*
 * Selects which content a log record holds: the log status, a typed value, a failure, a time
 * change or any value.
 */
namespace BACnetDefinitions
{
    public enum BACnetLogRecordChoice
    {
        logStatus = 0,
        booleanValue = 1,
        realValue = 2,
        enumValue = 3,
        unsignedValue = 4,
        signedValue = 5,
        bitstringValue = 6,
        nullValue = 7,
        failure = 8,
        timeChange = 9,
        anyValue = 10
    }
}
