/*
 * Names five request fields with implicit values 0 to 4; inserting one shifts every later value.
 */
namespace BACnetDefinitions
{
    public enum COVNotificationRequestChoice
    {
        subscriberProcessIdentifier,
        initiatingDeviceIdentifier,
        monitoredObjectIdentifier,
        timeRemaining,
        listOfValues
    }
}
