/*
 * Four silenced states: none at 0, audible, visible, and all at 3.
 */
namespace BACnetDefinitions
{
   public enum BACnetSilencedState
    {
      unsilenced	=	0,
	  audible_silenced	= 1,
	  visible_silenced	= 2,
      all_silenced = 3

    }
}
