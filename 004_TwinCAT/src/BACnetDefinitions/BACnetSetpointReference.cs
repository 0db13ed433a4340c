/*
 * Holds a setpoint reference tagged [Optional], alongside a validFields word.
 */
namespace BACnetDefinitions
{
   public struct BACnetSetpointReference
    {
        public uint validFields;

        [Optional]
        public BACnetObjectPropertyReference setpointReference;
    }
}
