/*
 * Three communication control modes: enable, disable, or disable initiation, 0 to 2.
 */
namespace BACnetDefinitions
{
   public enum  ComControlChoice
    {
        ComEnable		=	0,
        ComDisable		=	1,
        ComDisableInitiation	=	2
    }
}
