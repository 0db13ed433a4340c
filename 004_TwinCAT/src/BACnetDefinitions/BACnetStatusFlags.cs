/*
 * Names four status flags numbered 0 to 3, in alarm through out of service.
 */
namespace BACnetDefinitions
{
   public enum BACnetStatusFlags
    {
       in_alarm = 0,
       fault = 1,
       overridden	=	2,
       out_of_service	= 3,
    }
}
