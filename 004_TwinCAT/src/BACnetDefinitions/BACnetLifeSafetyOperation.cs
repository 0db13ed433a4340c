/*
 * Operator requests for life safety objects, from none (0) through reset_fault (6).
 */
namespace BACnetDefinitions
{
    public enum BACnetLifeSafetyOperation
    {
        none = 0,
        silence = 1,
        silence_audible = 2,
        silence_visual = 3,
        reset = 4,
        reset_alarm = 5,
        reset_fault = 6,
    }
}
