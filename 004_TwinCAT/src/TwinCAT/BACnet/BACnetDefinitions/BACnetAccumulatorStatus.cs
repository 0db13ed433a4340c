namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetAccumulatorStatus</c> enumerates the states of the value of an accumulator object.
    /// </summary>
    public enum BACnetAccumulatorStatus
    {
        normal = 0,
        starting = 1,
        recovered = 2,
        abnormal = 3,
        failed = 4
    }
}
