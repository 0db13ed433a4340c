/*
 * Error status of a program; program_normal (0) means no error.
 */
namespace BACnetDefinitions
{
    public enum BACnetProgramError
    {
        program_normal = 0,
        load_failed = 1,
        progerror_internal = 2,
        program = 3,
        other = 4
    }
}
