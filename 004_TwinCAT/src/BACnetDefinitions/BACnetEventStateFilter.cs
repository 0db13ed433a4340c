/*
 * Numbers differ from BACnetEventState (offnormal is 0 here, 2 there), so never cast one enum into
 * the other.
 */
namespace BACnetDefinitions
{
    public enum BACnetEventStateFilter
    {
        offnormal = 0,
        fault = 1,
        state_normal = 2,
        all = 3,
        active = 4,
    }
}
