/*
 * States a life safety object can report, numbered 0 to 23 without gaps; test_alarm, test_active,
 * test_fault, test_fault_alarm and test_supervisory are the test-mode counterparts of the plain
 * states.
 */
namespace BACnetDefinitions
{
    public enum BACnetLifeSafetyState
    {
        quiet = 0,
        pre_alarm = 1,
        alarm = 2,
        state_fault = 3,
        fault_pre_alarm = 4,
        fault_alarm = 5,
        not_ready = 6,
        active = 7,
        tamper = 8,
        test_alarm = 9,
        test_active = 10,
        test_fault = 11,
        test_fault_alarm = 12,
        holdup = 13,
        duress = 14,
        tamper_alarm = 15,
        abnormal = 16,
        emergency_power = 17,
        delayed = 18,
        blocked = 19,
        local_alarm = 20,
        general_alarm = 21,
        supervisory = 22,
        test_supervisory = 23,
    }
}
