using System;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.ExtensionControls;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>ReadPropertyMultipleResult</c> is one property value of a read property multiple answer,
    /// a list entry laid out like the request entries: the object identifier in the 4 header
    /// bytes, then property identifier, array index, priority and a reserved word (UInt32 each),
    /// then the value bytes. On reads the priority word carries the data type of the value.
    /// </summary>
    public class ReadPropertyMultipleResult : IListSerializable, IListSerializableHdrInfo
    {
        public BACnetObjectIdentifier objId;
        public BACnetPropertyIdentifier propId;
        public UInt32 propertyArrayIndex;
        public UInt32 priority;
        public byte[] propData;

        public void SetHdrInfo(byte[] hdrInfo)
        {
            objId = new BACnetObjectIdentifier(BitConverter.ToUInt32(hdrInfo, 0));
        }

        public bool SetStreamData(byte[] data)
        {
            if (data.Length < 16)
            {
                return false;
            }
            propId = (BACnetPropertyIdentifier)BitConverter.ToUInt32(data, 0);
            propertyArrayIndex = BitConverter.ToUInt32(data, 4);
            priority = BitConverter.ToUInt32(data, 8);
            propData = ArrayHelper.CropArray(data, 16);
            return true;
        }

        public byte[] GetStreamData()
        {
            return ArrayHelper.MergeArray(new byte[][] { BitConverter.GetBytes((UInt32)propId), BitConverter.GetBytes(propertyArrayIndex),
                BitConverter.GetBytes(priority), new byte[4], (propData == null) ? new byte[0] : propData });
        }

        /// <summary>
        /// The value as the property grid shows it; empty if the property could not be read.
        /// </summary>
        public string GetPropertyText()
        {
            if (propData == null)
            {
                return "";
            }
            PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((UInt32)propId);
            UInt16 objType = (UInt16)objId.GetObjType();
            return eDesc.BACnetTypeToString(BACnetObjectProperties.FormatOnlinePropertyValue(eDesc, propData, objType), objType, null);
        }
    }
}
