namespace BACnetDefinitions
{
   /// <summary>
   /// Selects whether a recipient is given as a device or as a network address.
   /// </summary>
   public enum BACnetRecipientChoice
    {
       device	=	0,
       address 	= 	1,	// accepted as large as 18 bytes
    } 
}
