using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetActionCommand</c> is one write of a command object's action: which value to write
    /// to which property, at which priority, then how long to wait. Bit i-1 of validFields marks
    /// field i as present. Stream form: the nine fields before and after the value as UInt32 each,
    /// then the value as the property's data type codes it.
    /// </summary>
    public class BACnetActionCommand : IListSerializable
    {
        public UInt32 validFields;
        [Optional]
        public BACnetObjectIdentifier deviceIdentifier;
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetPropertyIdentifier propertyIdentifier;
        [Optional]
        public UInt32 propertyArrayIndex;
        public AnyType propertyValue;
        [Optional]
        public UInt32 priority;
        [Optional]
        public UInt32 postDelay;
        public bool quitOnFailure;
        public bool writeSuccessful;

        public BACnetActionCommand()
        {
            propertyValue = new AnyType();
        }

        /// <summary>
        /// Gives propertyValue a default value of the data type the addressed property has, unless
        /// it already holds a value of that type or a NULL set for this property. Returns true if
        /// the value was replaced.
        /// </summary>
        public bool UpdatePropertyValue(List<PropertyGridEntry> props)
        {
            UInt16 objType = (UInt16)objectIdentifier.GetObjType();
            PropEntryDesc desc = PropertyDescriptions.GetPropDesc((UInt32)propertyIdentifier);
            BACnetDataTypes dataType = desc.DataType(objType);
            if (propertyValue == null)
            {
                propertyValue = new AnyType();
            }
            propertyValue.objType = objectIdentifier.GetObjType();
            if (propertyValue.dataType == dataType ||
                (propertyValue.dataType == BACnetDataTypes.DataTypeNull && propertyValue.eDesc != null && propertyValue.eDesc.propType == desc.propType))
            {
                return false;
            }
            Type t = desc.GetDotNetType(objType);
            propertyValue.eDesc = desc;
            propertyValue.dataType = dataType;
            if (t == null)
            {
                propertyValue.dataType = BACnetDataTypes.DataTypeNull;
                propertyValue.data = null;
            }
            else if (t == typeof(string))
            {
                propertyValue.data = "";
            }
            else if (desc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                // First byte: the unused bits of the last byte.
                propertyValue.data = new byte[] { (byte)(8 - Enum.GetValues(t).Length % 8), 0 };
            }
            else if (desc.isArray(objType))
            {
                propertyValue.data = Array.CreateInstance(t, 0);
            }
            else
            {
                propertyValue.data = Activator.CreateInstance(t);
                MethodInfo mInit = t.GetMethod("DefaultInit");
                if (mInit != null)
                {
                    mInit.Invoke(propertyValue.data, new object[] { props });
                }
            }
            return true;
        }

        public bool SetStreamData(byte[] data)
        {
            UInt32[] words = new UInt32[9];
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = BitConverter.ToUInt32(data, 4 * i);
            }
            validFields = words[0];
            deviceIdentifier = new BACnetObjectIdentifier(words[1]);
            objectIdentifier = new BACnetObjectIdentifier(words[2]);
            propertyIdentifier = (BACnetPropertyIdentifier)words[3];
            propertyArrayIndex = words[4];
            priority = words[5];
            postDelay = words[6];
            quitOnFailure = (words[7] != 0);
            writeSuccessful = (words[8] != 0);
            data = ArrayHelper.CropArray(data, 36);
            propertyValue = new AnyType();
            if (data.Length > 0)
            {
                propertyValue.SetStreamDataTyped(data, PropertyDescriptions.GetPropDesc((UInt32)propertyIdentifier), objectIdentifier.GetObjType());
            }
            return true;
        }

        public byte[] GetStreamData()
        {
            UInt32[] words = new UInt32[] { validFields, deviceIdentifier.objId, objectIdentifier.objId, (UInt32)propertyIdentifier,
                propertyArrayIndex, priority, postDelay, quitOnFailure ? 1u : 0u, writeSuccessful ? 1u : 0u };
            byte[][] parts = new byte[words.Length + 1][];
            for (int i = 0; i < words.Length; i++)
            {
                parts[i] = BitConverter.GetBytes(words[i]);
            }
            parts[words.Length] = (propertyValue == null) ? new byte[0] : propertyValue.GetStreamData();
            return ArrayHelper.MergeArray(parts);
        }
    }

    /// <summary>
    /// <c>BACnetActionList</c> is the list of commands of one action.
    /// </summary>
    public class BACnetActionList : IListSerializable
    {
        public BACnetActionCommand[] entries;

        public BACnetActionList()
        {
            entries = new BACnetActionCommand[0];
        }

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetActionCommand>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetActionCommand>.RawSerializeList(new List<BACnetActionCommand>());
            }
            return ListDeserializer<BACnetActionCommand>.RawSerializeList(new List<BACnetActionCommand>(entries));
        }
    }

    /// <summary>
    /// <c>BACnetActionListList</c> holds the actions of a command object (property Action).
    /// </summary>
    public class BACnetActionListList : IListSerializable
    {
        public BACnetActionList[] entries;

        public BACnetActionListList()
        {
            entries = new BACnetActionList[0];
        }

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetActionList>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetActionList>.RawSerializeList(new List<BACnetActionList>());
            }
            return ListDeserializer<BACnetActionList>.RawSerializeList(new List<BACnetActionList>(entries));
        }
    }
}
