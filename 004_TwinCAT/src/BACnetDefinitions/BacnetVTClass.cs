/*
 * Lists seven terminal classes with explicit values, default at 0 through 6.
 */
namespace BACnetDefinitions
{
  public  enum BACnetVTClass
    {
        default_terminal	=	0,
        ansi_x3_64	=	1,
        dec_vt52	=	2,
        dec_vt100	=	3,
        dec_vt220	=	4,
        hp_700_94	=	5,
        ibm_3130	=	6
    }
}
