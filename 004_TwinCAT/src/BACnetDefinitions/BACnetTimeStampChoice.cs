/*
 * Selects a time stamp form: time, sequence number, or date and time.
 */
namespace BACnetDefinitions
{
   public enum BACnetTimeStampChoice
    {
        time = 0,
        sequenceNumber = 1,
        dateTime	=	2,
    }
}
