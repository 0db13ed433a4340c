/*
 * Current state of a program, from idle (0) to unloading (5).
 */
namespace BACnetDefinitions
{
    public enum BACnetProgramState
    {
        idle = 0,
        loading = 1,
        running = 2,
        waiting = 3,
        halted = 4,
        unloading = 5
    }
}
