/*
 * Classes an error as a plain error, a reject, or an abort, 0 to 2.
 */
namespace BACnetDefinitions
{
    public enum BacnetErrorType
    {
        TypeError		=	0,
        TypeReject		=	1,
        TypeAbort		=	2,
    }
}
