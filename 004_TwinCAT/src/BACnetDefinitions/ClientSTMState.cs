/*
 * Five client states, Init through Complete, valued 0 to 4 by declaration order.
 */
namespace BACnetDefinitions
{
   public enum ClientSTMState
    {
        Init,
        Connecting,
        WaitingForConnection,
        RequestDeviceInformation,
        Complete
    }
}
