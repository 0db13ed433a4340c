/*
 * Chooses an enumeration kind: plain enum, binary present value, or engineering units.
 */
namespace BACnetDefinitions
{
   public enum EnumerationValueChoice
    {
        BACnet_Enum = 0,
        BACnetBinaryPV = 1,
        BACnetEngineeringUnits = 2
    }
}
