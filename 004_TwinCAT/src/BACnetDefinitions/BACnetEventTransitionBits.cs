/*
 * Index of each event transition: to_offnormal 0, to_fault 1, to_normal 2.
 */
namespace BACnetDefinitions
{
    public enum BACnetEventTransitionBits
    {
        to_offnormal = 0,
        to_fault = 1,
        to_normal = 2,
    }
}
