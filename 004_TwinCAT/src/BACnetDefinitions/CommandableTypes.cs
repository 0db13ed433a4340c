/*
 * Four commandable value kinds, Null to BACnetBinaryPV, numbered 0 to 3 implicitly.
 */
namespace BACnetDefinitions
{
   public enum CommandableTypes
    {
        Null,
        Real,
        Integer,
        BACnetBinaryPV
    }
}
