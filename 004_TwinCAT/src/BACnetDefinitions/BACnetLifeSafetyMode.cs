/*
 * Operating modes of a life safety object, numbered 0 to 14 without gaps, with mode_default as the
 * last value.
 */
namespace BACnetDefinitions
{
    public enum BACnetLifeSafetyMode
    {
        off = 0,
        on = 1,
        test = 2,
        manned = 3,
        unmanned = 4,
        armed = 5,
        disarmed = 6,
        prearmed = 7,
        slow = 8,
        fast = 9,
        disconnected = 10,
        enabled = 11,
        disabled = 12,
        automatic_release_disabled = 13,
        mode_default = 14,
    }
}
