/*
 * Lists seven device reinitialization states with fixed numbers 0 to 6, so member order doesn't
 * change stored values.
 */
namespace BACnetDefinitions
{
   public enum BACnetReinitializedStateOfDevice
    {
       coldstart	= 	0,
       warmstart	= 	1,
       startbackup	=	2,
       endbackup	=	3,
       startrestore 	= 	4,
       endrestore	=	5,
       abortrestore = 	6,
    }
}
