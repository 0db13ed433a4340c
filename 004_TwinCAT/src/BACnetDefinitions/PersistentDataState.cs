/*
 * Has no modifier, so it is internal; six states take values 0 to 5.
 */
namespace BACnetDefinitions
{
    enum PersistentDataState
    {
        Disabled,
        Initialize,
        NoChange,
        Ready,
        Write,
        Writing
    }
}
