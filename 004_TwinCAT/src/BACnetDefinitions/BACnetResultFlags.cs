/*
 * Names three result flags with explicit values 0, 1 and 2.
 */
namespace BACnetDefinitions
{
   public enum BACnetResultFlags
    {
       firstitem	=	0,
       lastitem	=	1,
       moreitems	= 	2,
    }
}
