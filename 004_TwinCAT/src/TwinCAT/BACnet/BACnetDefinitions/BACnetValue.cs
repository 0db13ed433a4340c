/*
 * Converts BACnet application values between their field form, a byte stream, text and XML.
 * BACnetValue holds one value beside a choice tag: SetStreamData reads a four-byte choice and then
 * the chosen member, and GetStreamData writes them in that same order, so the two round-trip.
 * BACnetValueList passes each entry through the list serializer. EnumerationValueType lays several
 * enum views over one UInt32 and finds the field to print or serialize by reflection, at position
 * choice + 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetValue</c> is a union: choice says which member holds the value; the members follow
    /// in the order of BACnetValueChoice. The members do not overlap, since two of them are
    /// references. Stream form: the choice as UInt32, then the chosen member (nothing for NULL,
    /// one byte for a boolean, the character string in its stream form).
    /// </summary>
    public struct BACnetValue : IListSerializable
    {
        public BACnetValueChoice choice;
        public Null nullValue;
        public bool boolValue;
        public UInt32 unsignedValue;
        public Int32 signedValue;
        public float realValue;
        public double doubleValue;
        public byte[] octetStringValue;
        public BACnetCharacterString charStringValue;
        public BACnetObjectIdentifier objectIdentifierValue;
        public EnumerationValueType enumerationValue;

        /// <summary>
        /// this() zeroes every member first, so the members the choice does not select hold their
        /// defaults.
        /// </summary>
        public BACnetValue(bool value)
            : this()
        {
            choice = BACnetValueChoice.BoolValue;
            boolValue = value;
        }

        public BACnetValue(BACnetBinaryPV value)
            : this()
        {
            choice = BACnetValueChoice.EnumerationValue;
            // binaryPv shares offset 4 with enumValue and engineeringUnits, so they all see the
            // same number.
            enumerationValue.choice = EnumerationValueChoice.BACnetBinaryPV;
            enumerationValue.binaryPv = value;
        }

        /// <summary>
        /// Written in the forms ParseHelper tells apart: "null", "true", "active", a real with a
        /// decimal point, a signed value with its sign, an unsigned value as plain number.
        /// </summary>
        public override string ToString()
        {
            // NullValue and any choice not listed fall through to "null".
            switch (choice)
            {
                case BACnetValueChoice.BoolValue:
                    return boolValue.ToString().ToLower();
                case BACnetValueChoice.UnsignedValue:
                    return unsignedValue.ToString();
                case BACnetValueChoice.SignedValue:
                    // The format always puts a sign in front, so the text is told apart from an
                    // unsigned value: 5 gives "+5", -5 gives "-5" and 0 gives "+0".
                    return signedValue.ToString("+0;-0", CultureInfo.InvariantCulture);
                case BACnetValueChoice.RealValue:
                    // At least one decimal place is always written, with the invariant culture's
                    // point, so the text reads as real: 3 gives "3.0" and 2.5 gives "2.5".
                    return realValue.ToString("0.0######", CultureInfo.InvariantCulture);
                case BACnetValueChoice.DoubleValue:
                    return doubleValue.ToString("0.0##############", CultureInfo.InvariantCulture);
                case BACnetValueChoice.OctedStringValue:
                    // Bytes 0x1A, 0x2B give "0x1A2B"; a null array gives an empty string.
                    return (octetStringValue == null) ? "" : "0x" + BitConverter.ToString(octetStringValue).Replace("-", "");
                case BACnetValueChoice.CharStringValue:
                    return (charStringValue == null) ? "" : charStringValue.stringData;
                case BACnetValueChoice.ObjectIdentifierValue:
                    return objectIdentifierValue.ToString();
                case BACnetValueChoice.EnumerationValue:
                    return enumerationValue.ToString();
            }
            return "null";
        }

        public bool SetStreamData(byte[] data)
        {
            // Reset the whole struct so members left over from an earlier choice do not survive
            // beside the new one.
            this = new BACnetValue();
            choice = (BACnetValueChoice)BitConverter.ToUInt32(data, 0);
            // Each member is read from offset 0 of the bytes that follow the four choice bytes.
            data = ArrayHelper.CropArray(data, 4);
            switch (choice)
            {
                case BACnetValueChoice.NullValue:
                    break;
                case BACnetValueChoice.BoolValue:
                    // One byte; any non-zero value counts as true.
                    boolValue = (data[0] > 0);
                    break;
                case BACnetValueChoice.UnsignedValue:
                    unsignedValue = BitConverter.ToUInt32(data, 0);
                    break;
                case BACnetValueChoice.SignedValue:
                    signedValue = BitConverter.ToInt32(data, 0);
                    break;
                case BACnetValueChoice.RealValue:
                    realValue = BitConverter.ToSingle(data, 0);
                    break;
                case BACnetValueChoice.DoubleValue:
                    doubleValue = BitConverter.ToDouble(data, 0);
                    break;
                case BACnetValueChoice.OctedStringValue:
                    // Takes every byte left as the string, so its length comes from the length of
                    // data alone.
                    octetStringValue = data;
                    break;
                case BACnetValueChoice.CharStringValue:
                    charStringValue = XmlHelper.DecodeCharacterString(data);
                    break;
                case BACnetValueChoice.ObjectIdentifierValue:
                    objectIdentifierValue = new BACnetObjectIdentifier(BitConverter.ToUInt32(data, 0));
                    break;
                case BACnetValueChoice.EnumerationValue:
                    enumerationValue = Deserializer<EnumerationValueType>.RawDeserialize(data);
                    break;
                // An unknown choice gives false; the choice field keeps the unknown number.
                default:
                    return false;
            }
            return true;
        }

        public byte[] GetStreamData()
        {
            // NullValue and unknown choices keep this empty array, so only the four choice bytes
            // are written.
            byte[] value = new byte[0];
            switch (choice)
            {
                case BACnetValueChoice.BoolValue:
                    // GetBytes(bool) yields one byte, 1 or 0, which is the single byte
                    // SetStreamData reads back.
                    value = BitConverter.GetBytes(boolValue);
                    break;
                case BACnetValueChoice.UnsignedValue:
                    value = BitConverter.GetBytes(unsignedValue);
                    break;
                case BACnetValueChoice.SignedValue:
                    value = BitConverter.GetBytes(signedValue);
                    break;
                case BACnetValueChoice.RealValue:
                    value = BitConverter.GetBytes(realValue);
                    break;
                case BACnetValueChoice.DoubleValue:
                    value = BitConverter.GetBytes(doubleValue);
                    break;
                case BACnetValueChoice.OctedStringValue:
                    value = (octetStringValue == null) ? new byte[0] : octetStringValue;
                    break;
                case BACnetValueChoice.CharStringValue:
                    // A missing string is written as the stream form of an empty one, so a reader
                    // still finds a string after the choice.
                    value = (charStringValue == null) ? new BACnetCharacterString().GetStreamData() : charStringValue.GetStreamData();
                    break;
                case BACnetValueChoice.ObjectIdentifierValue:
                    value = BitConverter.GetBytes(objectIdentifierValue.objId);
                    break;
                case BACnetValueChoice.EnumerationValue:
                    value = Deserializer<EnumerationValueType>.RawSerialize(enumerationValue);
                    break;
            }
            // The choice comes first, as SetStreamData expects.
            return ArrayHelper.MergeArray(new byte[][] { BitConverter.GetBytes((UInt32)choice), value });
        }
    }

    /// <summary>
    /// <c>EnumerationValueType</c> is a union: choice at offset 0 says how the enumerated value
    /// overlaid at offset 4 is to be read; the members follow in the order of
    /// EnumerationValueChoice. For XML only the chosen member is written, since the others may
    /// hold numbers their enum does not name.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct EnumerationValueType : IXmlSerializable
    {
        /// <summary>
        /// The choice takes bytes 0..3; the overlaid enum views all start at byte 4.
        /// </summary>
        [FieldOffset(0)] public EnumerationValueChoice choice;
        [FieldOffset(4)] public UInt32 enumValue;
        [FieldOffset(4)] public BACnetBinaryPV binaryPv;
        [FieldOffset(4)] public BACnetEngineeringUnits engineeringUnits;

        public override string ToString()
        {
            FieldInfo[] fields = typeof(EnumerationValueType).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
            // Index 0 is choice, so choice + 1 skips it. A choice numbered 1 reads fields[2],
            // binaryPv. EnumerationValueChoice must therefore count from 0 in the order the
            // overlaid fields are declared.
            return fields[(int)choice + 1].GetValue(this).ToString();
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // Steps past the start tag of the element that wraps this struct, onto the choice
            // element.
            reader.Read();
            reader.ReadStartElement("choice");
            choice = (EnumerationValueChoice)Enum.Parse(typeof(EnumerationValueChoice), reader.ReadContentAsString());
            reader.ReadEndElement();
            // The chosen member sits at choice + 1, as in BACnetLogDatum.
            FieldInfo valueField = fields[(int)choice + 1];
            // Deserializes the value element as the chosen field's own type, so the number is read
            // as that enum.
            XmlSerializer deserializer = new XmlSerializer(valueField.FieldType);
            object value = deserializer.Deserialize(reader);
            // SetValue on a struct changes only a boxed copy. The value is set on the box and then
            // unboxed back into this.
            object box = this;
            valueField.SetValue(box, value);
            this = (EnumerationValueType)box;
            // Consumes the end tag of the wrapping element. This matches the Read at the start and
            // leaves the reader after this struct.
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // Same choice + 1 rule as ReadXml, so the written element is the one ReadXml expects
            // to read back.
            FieldInfo valueField = fields[(int)choice + 1];
            writer.WriteStartElement("choice");
            writer.WriteString(choice.ToString());
            writer.WriteEndElement();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", ""); // removes unnecessary namespaces definition
            XmlSerializer serializer = new XmlSerializer(valueField.FieldType);
            // Writes only the chosen field. The other views of the same four bytes may hold
            // numbers their enum does not name.
            serializer.Serialize(writer, valueField.GetValue(this), ns);
        }
    }

    /// <summary>
    /// <c>BACnetValueList</c> is a list of BACnetValue entries in the list stream form.
    /// </summary>
    public class BACnetValueList : IListSerializable
    {
        public BACnetValue[] entries;

        public BACnetValueList()
        {
            entries = new BACnetValue[0];
        }

        public bool SetStreamData(byte[] data)
        {
            // Replaces the whole array with the entries the list serializer decodes.
            entries = ListDeserializer<BACnetValue>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            // A null array is written as an empty list, so the stream always carries a list.
            if (entries == null)
            {
                return ListDeserializer<BACnetValue>.RawSerializeList(new List<BACnetValue>());
            }
            return ListDeserializer<BACnetValue>.RawSerializeList(new List<BACnetValue>(entries));
        }
    }
}
