/*
 * Requests to a program: load, run, halt, restart or unload, with ready as 0.
 */
namespace BACnetDefinitions
{
    public enum BACnetProgramRequest
    {
        ready = 0,
        load = 1,
        run = 2,
        halt = 3,
        restart = 4,
        unload = 5
    }
}
