/*
 * Pairs a communication control mode with a time duration value.
 */
namespace BACnetDefinitions
{
    public struct ComControlStatus
    {
        public ComControlChoice comControl;
        public uint timeDuration;
    }
}
