using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetObjectIdentifier</c> identifies a BACnet object: the object type is held in the
    /// bits 31..22 and the instance number in the bits 21..0 of objId. The instance 4194303
    /// (all 22 bits set) stands for an undefined instance.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BACnetObjectIdentifier
    {
        /// <summary>
        /// Object type and instance number, coded as (type &lt;&lt; 22) + instance.
        /// </summary>
        public UInt32 objId;

        public BACnetObjectIdentifier(UInt32 objId)
        {
            this.objId = objId;
        }

        public BACnetObjectIdentifier(BACnetObjectType objType, UInt32 instanceId)
            : this((UInt16)objType, instanceId)
        {
        }

        /// <summary>
        /// Object types that BACnetObjectType does not name (e.g. 1023) are given as number.
        /// </summary>
        public BACnetObjectIdentifier(UInt16 objType, UInt32 instanceId)
        {
            objId = ((UInt32)objType << 22) | (instanceId & 0x3FFFFF);
        }

        public BACnetObjectType GetObjType()
        {
            return (BACnetObjectType)(objId >> 22);
        }

        public UInt32 GetInstanceId()
        {
            return objId & 0x3FFFFF;
        }

        public void SetObjType(BACnetObjectType objType)
        {
            objId = (objId & 0x3FFFFF) | ((UInt32)objType << 22);
        }

        public void SetInstanceId(UInt32 instanceId)
        {
            objId = (objId & 0xFFC00000) | (instanceId & 0x3FFFFF);
        }

        /// <summary>
        /// Written as "type:instance", e.g. "AnalogInput:5", the form ParseHelper reads back.
        /// </summary>
        public override string ToString()
        {
            return GetObjType().ToString() + ":" + GetInstanceId().ToString();
        }
    }
}
