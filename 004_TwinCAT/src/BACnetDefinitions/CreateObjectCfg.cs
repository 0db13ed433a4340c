namespace BACnetDefinitions
{
   /// <summary>
   /// reserved keeps room for the runtime; leave it in place.
   /// </summary>
   public struct CreateObjectCfg
    {

        public BACnetObjectType objType;
        public BACnetObjectIdentifier objId;

        public bool isRemoteObj; /* Transfer from Create Object here */
        public uint reserved; /* reserved */
  
    }
}
