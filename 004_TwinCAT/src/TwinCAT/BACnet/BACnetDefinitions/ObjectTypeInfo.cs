/*
 * Decides whether a BACnet object type may be created or deleted dynamically; both checks reject
 * just Device and Program and accept every other type.
 */
namespace TwinCAT.BACnet.BACnetDefinitions
    {
    public class ObjectTypeInfo
        {
        public static bool isDynCreateable(BACnetObjectType objType)
            {
            return (objType != BACnetObjectType.Device) && (objType != BACnetObjectType.Program);
            }
        public static bool isDynDeleteable(BACnetObjectType objType)
            {
            // Same test as creation, so a type is deletable exactly when it is creatable.
            return (objType != BACnetObjectType.Device) && (objType != BACnetObjectType.Program);
            }
       }
    }
