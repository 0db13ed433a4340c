using System;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.ExtensionControls;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>AnyType</c> holds a value of any BACnet data type: data is the value and dataType its
    /// type. Read untyped (SetStreamData) the value stays the raw bytes, as an octet string, until
    /// a caller types it; read typed, the bytes are decoded as the property description says,
    /// the way online property values are. For XML the data type and the .NET type of the value
    /// are written before the value.
    /// </summary>
    public class AnyType : IListSerializable, IXmlSerializable
    {
        public object data;
        public BACnetDataTypes dataType;
        [XmlIgnore]
        public PropEntryDesc eDesc;
        public UInt32 nSize;
        public BACnetObjectType objType;

        public bool SetStreamData(byte[] data)
        {
            this.data = data;
            this.nSize = (UInt32)data.Length;
            this.dataType = BACnetDataTypes.DataTypeOctetString;
            this.eDesc = null;
            return true;
        }

        public bool SetStreamDataTyped(byte[] data, PropEntryDesc eDesc)
        {
            return SetStreamDataTyped(data, eDesc, objType);
        }

        public bool SetStreamDataTyped(byte[] data, PropEntryDesc eDesc, BACnetObjectType objType)
        {
            this.eDesc = eDesc;
            this.objType = objType;
            this.nSize = (UInt32)data.Length;
            this.dataType = eDesc.DataType((UInt16)objType);
            this.data = BACnetObjectProperties.FormatOnlinePropertyValue(eDesc, data, (UInt16)objType);
            return true;
        }

        public byte[] GetStreamData()
        {
            if (data == null)
            {
                return new byte[0];
            }
            if (eDesc == null && data is byte[])
            {
                return (byte[])data;
            }
            return BACnetObjectProperties.SerializeOnlineData(GetDesc(), data, (UInt16)objType);
        }

        PropEntryDesc GetDesc()
        {
            if (eDesc != null)
            {
                return eDesc;
            }
            return new PropEntryDesc("", "", dataType, PropEntryDesc.ResolveDispType(dataType), BACnetPropertyIdentifier.All);
        }

        public override string ToString()
        {
            return GetDesc().BACnetTypeToString(data, (UInt16)objType, null);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.ReadStartElement();
            dataType = (BACnetDataTypes)Enum.Parse(typeof(BACnetDataTypes), reader.ReadElementString("dataType"));
            objType = (BACnetObjectType)Enum.Parse(typeof(BACnetObjectType), reader.ReadElementString("objType"));
            data = null;
            if (reader.IsStartElement("type"))
            {
                Type t = Type.GetType(reader.ReadElementString("type"));
                data = new XmlSerializer(t).Deserialize(reader);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteElementString("dataType", dataType.ToString());
            writer.WriteElementString("objType", objType.ToString());
            if (data != null)
            {
                writer.WriteElementString("type", data.GetType().FullName);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", ""); // removes unnecessary namespaces definition
                new XmlSerializer(data.GetType()).Serialize(writer, data, ns);
            }
        }
    }
}
