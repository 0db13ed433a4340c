/*
 * Event states an object can be in, with state_normal as 0.
 */
namespace BACnetDefinitions
{
    public enum BACnetEventState
    {
        state_normal = 0,
        fault = 1,
        offnormal = 2,
        high_limit = 3,
        low_limit = 4,
        life_safety_alarm = 5,
    }
}
