/*
 * Chooses whether a special event uses a calendar entry or a calendar reference.
 */
namespace BACnetDefinitions
{
   public enum BACnetSpecialEventChoice
    {
        calendarEntry	=	0,
        calendarReference	=	1,
    }
}
