/*
 * Converts BACnet trend-log, event-log and related values between raw byte streams and objects,
 * and between XML and objects for two of the choice types. Each choice type reads a leading 4-byte
 * choice number, stores the matching enum, then decodes the rest of the stream into the one field
 * that choice selects. Reflection finds that field at index choice+1 in declaration order, so
 * field order in these classes is part of the wire and XML format. The list classes wrap arrays
 * and hand each element to ListDeserializer. Typify then turns the raw bytes of trend-log-multiple
 * entries into typed values using the logged property references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Reflection.Emit;

using TCatSysManagerLib;
using TwinCAT.Ads;

using System.Timers;
using TwinCAT.BACnet.ExtensionHelper;
using System.Xml;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Tagged union for one logged value: only the field selected by choice carries meaning, and
    /// the fields after choice must keep their order because reflection looks them up by position.
    /// </summary>
    public class BACnetLogDatum : IListSerializable, IXmlSerializable
    {
        /// <summary>
        /// The choice's numeric value k selects the field at reflection index k+1. For example, a
        /// value of 2 maps to index 3, realValue, counting choice as index 0.
        /// </summary>
        public BACnetLogRecordChoice choice;
        [BitFieldType(BACnetDataTypes.DataTypeBACnetLogStatus)]
        public uint logStatus;
        public bool booleanValue;
        public float realValue;
        public EnumerationValueType enumValue;
        public uint unsignedValue;
        public int signedValue;
        public byte[] bitstringValue;
        public Null nullValue;
        public BACnetError failure;
        public float timeChange;
        public AnyType anyValue;

        /// <summary>
        /// anyValue is created up front so that SetStreamData can call anyValue.SetStreamData
        /// directly for the anyValue choice.
        /// </summary>
        public BACnetLogDatum()
        {
            anyValue = new AnyType();
        }

        public override string ToString()
        {
            // A bit string is held as raw bytes, so it is formatted through a bit-string property
            // descriptor rather than with the byte array's own ToString.
            if (choice == BACnetLogRecordChoice.bitstringValue)
            {
                PropEntryDesc pd = new PropEntryDesc("", "", BACnetDataTypes.DataTypeBitString, BACnetPropertyIdentifier.All);
                return pd.BACnetTypeToString(bitstringValue, 0, null);
            }
            else
            {
                FieldInfo[] infoOfFields = typeof(BACnetLogDatum).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                // The index relies on GetFields returning fields in declaration order; inserting
                // or reordering fields shifts every choice onto a different field.
                FieldInfo fieldThatHoldsDatum = infoOfFields[(uint)choice + 1];
                // This throws if the selected field is a reference type that is still null, for
                // example failure when it was never set.
                return fieldThatHoldsDatum.GetValue(this).ToString();
            }
        }

        /// <summary>
        /// Stream layout is a 4-byte choice number followed by the payload of the selected field.
        /// The method always returns true, and malformed input surfaces as an exception instead.
        /// </summary>
        public bool SetStreamData(byte[] data)
        {
            int choiceNumber = BitConverter.ToInt32(data, 0);
            // The choice is taken by position in Enum.GetValues, which is sorted by value, while
            // the generic branch below indexes fields by the raw number. Both agree only while the
            // enum values run 0, 1, 2, and so on; a number past the last value throws
            // IndexOutOfRangeException.
            choice = (BACnetLogRecordChoice)Enum.GetValues(typeof(BACnetLogRecordChoice)).GetValue((int)choiceNumber);
            data = ArrayHelper.CropArray(data, 4);

            // anyValue and bitstringValue take the whole remaining payload, whose length varies,
            // so they bypass the generic raw deserializer.
            if (choice == BACnetLogRecordChoice.anyValue)
            {
                anyValue.SetStreamData(data);
            }
            else if (choice == BACnetLogRecordChoice.bitstringValue)
            {
                bitstringValue = data;
            }
            else if (choice == BACnetLogRecordChoice.booleanValue)
            {
                // Any nonzero first byte means true; only 0 gives false.
                if (data[0] > 0)
                {
                    booleanValue = true;
                }
                else
                {
                    booleanValue = false;
                }
            }
            else if (choice == BACnetLogRecordChoice.unsignedValue)
            {
                // A 2-byte payload is widened from UInt16, and any other length is read as UInt32
                // from the first 4 bytes. On a little-endian host, payload 0x34 0x12 gives 0x1234.
                if (data.Length == 2)
                {
                    unsignedValue = BitConverter.ToUInt16(data, 0);
                }
                else
                {
                    unsignedValue = BitConverter.ToUInt32(data, 0);
                }
            }
            else
            {
                FieldInfo[] infoOfFields = typeof(BACnetLogDatum).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                // Uses the raw choice number, not the enum value, to pick the target field. The
                // field's declared type tells RawDeserialize how to read the payload.
                FieldInfo fieldThatHoldsDatum = infoOfFields[choiceNumber + 1];
                object res = Deserializer<object>.RawDeserialize(data, fieldThatHoldsDatum.FieldType);
                fieldThatHoldsDatum.SetValue(this, res);
            }
            return true;
        }

        /// <summary>
        /// Mirrors SetStreamData by writing the 4-byte choice followed by the raw form of the
        /// selected field. Fields not selected by choice are not written.
        /// </summary>
        public byte[] GetStreamData()
        {
            byte[] ChoiceData = BitConverter.GetBytes((int)choice);
            FieldInfo[] infoOfFields = typeof(BACnetLogDatum).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo fieldThatHoldsDatum = infoOfFields[(uint)choice + 1];
            byte[] ValueData = null;
            ValueData = Deserializer<object>.RawSerialize(fieldThatHoldsDatum.GetValue(this), fieldThatHoldsDatum.FieldType);
            return ArrayHelper.MergeArray(ChoiceData, ValueData);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the layout WriteXml produces: a choice element holding the enum name, then one
        /// element for the selected field's type, all inside the wrapper element. The initial Read
        /// steps into the wrapper, and the final ReadEndElement leaves it.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            reader.Read();
            reader.ReadStartElement("choice");
            // The choice is parsed by enum name, not by number, so renaming an enum member breaks
            // XML written earlier.
            Enum choice = (Enum)Enum.Parse(fields[0].FieldType, reader.ReadContentAsString());
            fields[0].SetValue(this, choice);

            int valType = Convert.ToInt32(choice);
            reader.ReadEndElement();

            FieldInfo valueField = fields[valType + 1];
            // The element is read with the selected field's declared type, so it must match the
            // type that WriteXml used for the same choice.
            XmlSerializer deserializer = new XmlSerializer(valueField.FieldType);
            object value = deserializer.Deserialize(reader);
            valueField.SetValue(this, value);
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // fields[0] is the choice field. Its numeric value plus one locates the field to
            // write, the same mapping the stream methods use.
            Enum valType = (Enum)fields[0].GetValue(this);
            int index = Convert.ToInt32(valType);
            FieldInfo valueField = fields[index + 1];
            writer.WriteStartElement("choice");
            writer.WriteString(valType.ToString());
            writer.WriteEndElement();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", ""); // removes unnecessary namespaces definition
            // XmlSerializer writes the value as its own element named after the field type, and
            // ReadXml expects that element right after the choice element.
            XmlSerializer serializer = new XmlSerializer(valueField.FieldType);
            serializer.Serialize(writer, valueField.GetValue(this), ns);
        }
    }

    /// <summary>
    /// A null entries array serializes as an empty list, so callers need not allocate before
    /// calling GetStreamData.
    /// </summary>
    public class BACnetLogDatumList : IListSerializable
    {
        public BACnetLogDatum[] entries;

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetLogDatum>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetLogDatum>.RawSerializeList(new List<BACnetLogDatum>());
            }
            return ListDeserializer<BACnetLogDatum>.RawSerializeList(new List<BACnetLogDatum>(entries));
        }
    }

    /// <summary>
    /// One trend-log record. Stream layout is validFields (4 bytes), timestamp (8 bytes), a 4-byte
    /// statusFlags slot, then the datum list.
    /// </summary>
    public class BACnetLogRecord : IListSerializable
    {
        /// <summary>
        /// Bit mask of which optional parts are valid; bit 4u marks statusFlags as present.
        /// </summary>
        public UInt32 validFields;
        public BACnetDateTime timestamp;
        public BACnetLogDatumList logDatum;
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        [Optional]
        public UInt32 statusFlags;

        public bool SetStreamData(byte[] data)
        {
            // An empty stream is rejected with false before any offset is read. Shorter but
            // nonempty data still throws.
            if (data.Length == 0)
            {
                return false;
            }
            validFields = BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            timestamp = Deserializer<BACnetDateTime>.RawDeserialize(ArrayHelper.GetArrayHead(data, 8));
            data = ArrayHelper.CropArray(data, 8);
            // The 4-byte statusFlags slot is consumed in both branches, so the datum list always
            // starts 16 bytes into the record. Only whether the value is stored depends on bit 4u;
            // when the bit is clear, statusFlags keeps its previous value.
            if ((validFields & 4u) > 0)
            {
                statusFlags = BitConverter.ToUInt32(data, 0);
                data = ArrayHelper.CropArray(data, 4);
            }
            else
            {
                data = ArrayHelper.CropArray(data, 4);
            }
            logDatum = new BACnetLogDatumList();
            logDatum.SetStreamData(data);
            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] ValidFieldsData = BitConverter.GetBytes(validFields);
            byte[] TimestampData = Deserializer<BACnetDateTime>.RawSerialize(timestamp);

            // logDatum must be set before this call.
            byte[] logDatumData = logDatum.GetStreamData();

            byte[] statusFlagsData = BitConverter.GetBytes(statusFlags);

            // Writes in the same order SetStreamData reads, including statusFlags even when bit 4u
            // of validFields is clear, so the slot is always 4 bytes wide.
            return ArrayHelper.MergeArray(ValidFieldsData, TimestampData, statusFlagsData, logDatumData);
        }
    }

    public class BACnetLogRecordList : IListSerializable
    {
        public BACnetLogRecord[] entries;

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetLogRecord>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetLogRecord>.RawSerializeList(new List<BACnetLogRecord>());
            }
            return ListDeserializer<BACnetLogRecord>.RawSerializeList(new List<BACnetLogRecord>(entries));
        }

    }

    /// <summary>
    /// Event-log record: a timestamp plus one of a log-status value, an event notification, or a
    /// time change, selected by choice. Fields after choice are positional: choice value k maps to
    /// reflection index k+1.
    /// </summary>
    public class BACnetEventLogRecord : IListSerializable
    {
        public BACnetEventLogRecordChoice choice;

        [BitFieldType(BACnetDataTypes.DataTypeBACnetLogStatus)]
        public uint logStatus;

        public EventNotificationRequest notification;
        public float timeChange;

        public BACnetDateTime timestamp;

        public override string ToString()
        {
            if(choice == BACnetEventLogRecordChoice.notification)
            {
                return timestamp.ToString() + " " + notification.ToEventLogString();
            }
            else if(choice == BACnetEventLogRecordChoice.logStatus)
            {
                string logStatusString;
                // Status values 5 and 6 are shown as the fixed text "(log_enabled)", and every
                // other value is spelled out bit by bit from the BACnetLogStatus bit field.
                if (logStatus == 6u || logStatus == 5u)
                {
                    logStatusString = "(log_enabled)";
                }
                else
                {
                    logStatusString = StructParser.GetBitFieldString(typeof(BACnetLogStatus), logStatus);
                }
                return timestamp.ToString() + " {" + logStatusString + "}";
            }
            else
            {
                // Positive changes get an explicit plus sign; zero and negatives print as-is. For
                // example, 2.5 gives " Sync:+2.5s" and -1 gives " Sync:-1s".
                if (timeChange > 0)
                {
                    return timestamp.ToString() + " Sync:+" + timeChange + "s";
                }
                else
                {
                    return timestamp.ToString() + " Sync:" + timeChange + "s";
                }
            }
        }

        /// <summary>
        /// Stream layout is a 4-byte choice, an 8-byte timestamp, then the payload. The timestamp
        /// deserializer receives all remaining bytes, but only 8 are cropped afterwards.
        /// </summary>
        public bool SetStreamData(byte[] data)
        {
            int choiceNumber = BitConverter.ToInt32(data, 0);
            choice = (BACnetEventLogRecordChoice)Enum.GetValues(typeof(BACnetEventLogRecordChoice)).GetValue((int)choiceNumber);
            data = ArrayHelper.CropArray(data, 4);
            timestamp = Deserializer<BACnetDateTime>.RawDeserialize(data);
            data = ArrayHelper.CropArray(data, 8);
            if (choice == BACnetEventLogRecordChoice.notification)
            {
                // A notification has its own variable-length stream format, so it is decoded by
                // EventNotificationRequest instead of by field type.
                notification = new EventNotificationRequest();
                notification.SetStreamData(data);
            }
            else
            {
                FieldInfo[] infoOfFields = typeof(BACnetEventLogRecord).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                // The field index is choiceNumber+1. With timestamp declared last, a choice number
                // reaching it would overwrite the timestamp, so only choice numbers that point at
                // logStatus, notification or timeChange fit this layout.
                FieldInfo fieldThatHoldsDatum = infoOfFields[choiceNumber + 1];
                object res = Deserializer<object>.RawDeserialize(data, fieldThatHoldsDatum.FieldType);
                fieldThatHoldsDatum.SetValue(this, res);
            }
            return true;
        }

        public byte[] GetStreamData()
        {
            return null;
        }
    }

    /// <summary>
    /// A null entries array serializes as an empty list.
    /// </summary>
    public class BACnetEventLogRecordList : IListSerializable
    {
        public BACnetEventLogRecord[] entries;

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetEventLogRecord>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetEventLogRecord>.RawSerializeList(new List<BACnetEventLogRecord>());
            }
            return ListDeserializer<BACnetEventLogRecord>.RawSerializeList(new List<BACnetEventLogRecord>(entries));
        }

    }

    /// <summary>
    /// Record of a trend log that samples several properties at once: either a list of sampled
    /// entries, a log status or a time change, plus a timestamp. Field positions after choice
    /// follow the same choice+1 rule as the other record types.
    /// </summary>
    public class BACnetTrendlogMultipleRecord : IListSerializable
    {
        public BACnetTrendlogMultipleRecordChoice choice;

        [BitFieldType(BACnetDataTypes.DataTypeBACnetLogStatus)]
        public uint logStatus;

        public AnyType[] entries;
        public float timeChange;

        public BACnetDateTime timestamp;

        public override string ToString()
        {
            // Entries formatted through a property descriptor (eDesc, set by Typify) use
            // BACnetTypeToString; all others fall back to AnyType.ToString.
            if (choice == BACnetTrendlogMultipleRecordChoice.entries)
            {
                string toString = "";
                for (int i = 0; i < entries.Length; ++i)
                {
                    if (entries[i].eDesc != null)
                    {
                        toString += entries[i].eDesc.BACnetTypeToString(entries[i].data, (ushort)entries[i].objType, null);
                    }
                    else
                    {
                        toString += entries[i].ToString() + ";";
                    }
                    toString += ";";
                }

                // TrimEnd drops every trailing separator, so the last entry does not end with ';'.
                toString = toString.TrimEnd(new char[] { ';' });

                return timestamp.ToString() + " {" + toString + "}";
            }
            else if (choice == BACnetTrendlogMultipleRecordChoice.logStatus)
            {
                string logStatusString;
                if (logStatus == 6u || logStatus == 5u)
                {
                    logStatusString = "(log_enabled)";
                }
                else
                {
                    logStatusString = StructParser.GetBitFieldString(typeof(BACnetLogStatus), logStatus);
                }
                return timestamp.ToString() + " {" + logStatusString + "}";
            }
            else
            {
                if (timeChange > 0)
                {
                    return timestamp.ToString() + " Sync:+" + timeChange + "s";
                }
                else
                {
                    return timestamp.ToString() + " Sync:" + timeChange + "s";
                }
            }
        }

        public bool SetStreamData(byte[] data)
        {
            int choiceNumber = BitConverter.ToInt32(data, 0);
            choice = (BACnetTrendlogMultipleRecordChoice)Enum.GetValues(typeof(BACnetTrendlogMultipleRecordChoice)).GetValue((int)choiceNumber);
            data = ArrayHelper.CropArray(data, 4);
            // As in the event-log record, the timestamp is read from the front of the remaining
            // data and exactly 8 bytes are then cropped.
            timestamp = Deserializer<BACnetDateTime>.RawDeserialize(data);
            data = ArrayHelper.CropArray(data, 8);
            if (choice == BACnetTrendlogMultipleRecordChoice.entries)
            {
                List<AnyType> entryList = new List<AnyType>();
                // Each entry begins with a header byte: the high nibble indexes
                // BACnetTrendLogMultipleEntryChoice and the low nibble is a length or error class.
                // Every branch consumes at least one byte, so the loop ends once the data is used
                // up.
                while (data.Length > 0)
                {
                    AnyType entry = new AnyType();
                    byte headerLength = (byte)(data[0] & 0x0f);
                    // The kind is chosen by position in Enum.GetValues, so a header of 0x24
                    // selects the third enum value with low nibble 4.
                    BACnetTrendLogMultipleEntryChoice entryChoice = (BACnetTrendLogMultipleEntryChoice)Enum.GetValues(typeof(BACnetTrendLogMultipleEntryChoice)).GetValue((int)(data[0] >> 4));
                    if (entryChoice == BACnetTrendLogMultipleEntryChoice.tlogm_entry_failure)
                    {
                        BACnetError err = new BACnetError();
                        // For failures, the error class is taken from the low nibble of the
                        // header byte, and the error code from the second byte. The entry
                        // consumes 2 bytes.
                        err.errorClass = (ErrorClass)Enum.GetValues(typeof(ErrorClass)).GetValue((int)(data[0] & 0x0f));
                        err.errorCode = (ErrorCode)Enum.GetValues(typeof(ErrorCode)).GetValue((int)data[1]);
                        entry.data = err;
                        entry.dataType = BACnetDataTypes.DataTypeBACnetError;
                        data = ArrayHelper.CropArray(data, 2);
                    }
                    else
                    {
                        // Drops the header byte; the branches below consume only payload.
                        data = ArrayHelper.CropArray(data, 1);
                        // A null entry occupies just its header byte and carries no data.
                        if (entryChoice == BACnetTrendLogMultipleEntryChoice.tlogm_entry_null)
                        {
                            entry.nSize = 0;
                            entry.data = null;
                            entry.dataType = BACnetDataTypes.DataTypeNull;
                        }
                        else if (entryChoice == BACnetTrendLogMultipleEntryChoice.tlogm_entry_any)
                        {
                            // The 4-byte length field includes its own 4 bytes. The code then
                            // skips 8 bytes before the payload, so an entry with length field 12
                            // carries 8 payload bytes and consumes 1+8+8 = 17 bytes in all.
                            entry.nSize = (UInt32)BitConverter.ToUInt32(data, 0) - 4;

                            data = ArrayHelper.CropArray(data, 8);
                            entry.data = ArrayHelper.GetArrayHead(data, (int)entry.nSize);
                            data = ArrayHelper.CropArray(data, (int)entry.nSize);
                        }
                        else
                        {
                            // For plain values, the low nibble of the header is the payload
                            // length. Header 0x24 yields 4 data bytes and consumes 5 bytes with
                            // the header.
                            entry.data = ArrayHelper.GetArrayHead(data, (int)(headerLength));
                            entry.nSize = (uint)headerLength;
                            data = ArrayHelper.CropArray(data, headerLength);
                        }
                    }
                    entryList.Add(entry);
                }
                entries = entryList.ToArray();
            }
            else
            {
                FieldInfo[] infoOfFields = typeof(BACnetTrendlogMultipleRecord).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                // Only logStatus and timeChange fit this path; entries is handled above and
                // timestamp is read separately.
                FieldInfo fieldThatHoldsDatum = infoOfFields[choiceNumber + 1];
                object res = Deserializer<object>.RawDeserialize(data, fieldThatHoldsDatum.FieldType);
                fieldThatHoldsDatum.SetValue(this, res);
            }
            return true;
        }

        public byte[] GetStreamData()
        {
            return null;
        }
    }

    /// <summary>
    /// A null entries array serializes as an empty list. Typify below needs entries set.
    /// </summary>
    public class BACnetTrendlogMultipleRecordList : IListSerializable
    {
        public BACnetTrendlogMultipleRecord[] entries;

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetTrendlogMultipleRecord>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetTrendlogMultipleRecord>.RawSerializeList(new List<BACnetTrendlogMultipleRecord>());
            }
            return ListDeserializer<BACnetTrendlogMultipleRecord>.RawSerializeList(new List<BACnetTrendlogMultipleRecord>(entries));
        }

        /// <summary>
        /// Turns the raw byte entries of each record into typed values, using the property
        /// reference list from the LogDeviceObjectProperty grid entry. Entry i of a record is
        /// interpreted with reference i, so each record's entries must be at least as long as the
        /// reference list.
        /// </summary>
        public void Typify(List<PropertyGridEntry> m_properties)
        {
            BACnetDeviceObjectPropertyReference[] propRef = null;
            foreach (PropertyGridEntry pge in m_properties)
            {
                // If several grid entries match, the last one wins. Without one, nothing is
                // converted.
                if (pge.eDesc.propType == BACnetPropertyIdentifier.LogDeviceObjectProperty)
                {
                    propRef = (BACnetDeviceObjectPropertyReference[])pge.propValue;
                }
            }
            
            if (propRef != null)
            {
                foreach (BACnetTrendlogMultipleRecord rec in entries)
                {
                    if (rec.choice == BACnetTrendlogMultipleRecordChoice.entries)
                    {
                        for (int i = 0; i < propRef.Length; ++i)
                        {
                            AnyType entry = rec.entries[i];
                            // Only entries still holding raw bytes are converted. Failures hold a
                            // BACnetError and null entries hold null, so they are skipped, and an
                            // entry already typed by an earlier call is not converted again.
                            if (entry.data is byte[])
                            {
                                PropEntryDesc pd = PropertyDescriptions.GetPropDesc((uint)propRef[i].propertyIdentifier);
                                // With bit 4u of the reference's validFields set, the entry is
                                // decoded with a single-element descriptor instead of the
                                // property's own descriptor.
                                if ((propRef[i].validFields & 4u) > 0)
                                {
                                    if (propRef[i].propertyIdentifier == BACnetPropertyIdentifier.PriorityArray)
                                    {
                                        BACnetDataTypes tagtype = BACnetDataTypes.DataTypeNull;
                                        // When the high nibble of the first payload byte is 6, the
                                        // type stays Null; otherwise it follows the object type.
                                        // Object types not listed in the switch also stay Null.
                                        if (((byte[])entry.data)[0] >> 4 != 0x06)
                                        {
                                            switch ((propRef[i].objectIdentifier.GetObjType()))
                                            {
                                                case BACnetObjectType.AnalogInput:
                                                case BACnetObjectType.AnalogOutput:
                                                case BACnetObjectType.AnalogValue:
                                                    tagtype = BACnetDataTypes.DataTypeReal;
                                                    break;
                                                case BACnetObjectType.BinaryInput:
                                                case BACnetObjectType.BinaryOutput:
                                                case BACnetObjectType.BinaryValue:
                                                    tagtype = BACnetDataTypes.DataTypeBACnetBinaryPV;
                                                    break;
                                                case BACnetObjectType.MultiStateInput:
                                                case BACnetObjectType.MultiStateOutput:
                                                case BACnetObjectType.MultiStateValue:
                                                    tagtype = BACnetDataTypes.DataTypeUnsignedInteger;
                                                    break;
                                            }
                                        }

                                        // Bare descriptor with empty name strings whose only
                                        // purpose is to carry the chosen element data type.
                                        pd = new PropEntryDesc("", "", tagtype, BACnetPropertyIdentifier.All);
                                    }
                                    else
                                        pd = new PropEntryDesc("", "", pd.GetElemDatatype((ushort)entry.objType), BACnetPropertyIdentifier.All);
                                }

                                // objType is taken from the referenced object, so the formatting
                                // and the data type lookup below use that object's type.
                                entry.objType = propRef[i].objectIdentifier.GetObjType();

                                // Converts the raw bytes into the displayed value. eDesc and
                                // dataType are then set so that ToString can format the entry with
                                // BACnetTypeToString.
                                entry.data = ExtensionControls.BACnetObjectProperties.FormatOnlinePropertyValue(pd, (byte[])entry.data, (ushort)entry.objType);
                                entry.eDesc = pd;
                                entry.dataType = pd.DataType((ushort)entry.objType);
                            }
                        }
                    }
                }
            }
        }
    }
}


namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Wraps a single uint so ListDeserializer, which works on IListSerializable elements, can
    /// serialize unsigned lists. The stream form is 4 bytes in the host's byte order.
    /// </summary>
    public class UnsignedIntegerInternal : IListSerializable
    {
        public uint value;

        public UnsignedIntegerInternal()
        {
            value = 0;
        }

        public UnsignedIntegerInternal(uint value)
        {
            this.value = value;
        }

        public bool SetStreamData(byte[] data)
        {
            // Reads only the first 4 bytes; a shorter stream throws.
            value = BitConverter.ToUInt32(data, 0);
            return true;
        }

        public byte[] GetStreamData()
        {
            return BitConverter.GetBytes(value);
        }
    }

    public class UnsignedIntegerList : IListSerializable
    {
        /// <summary>
        /// Starts as an empty array in the default constructor, so AddValue works right away.
        /// </summary>
        public uint[] entries;

        public UnsignedIntegerList()
        {
            entries = new uint[0];
        }

        public UnsignedIntegerList(uint[] entries)
        {
            this.entries = entries;
        }

        public void AddValue(uint value)
        {
            // Each call allocates a merged array, so adding n values one at a time copies O(n²)
            // elements.
            entries = ArrayHelper.MergeArray<uint>(entries, new uint[] { value });
        }

        public bool SetStreamData(byte[] data)
        {
            // Deserializes through the wrapper type, then copies the plain values out so callers
            // see a uint array.
            UnsignedIntegerInternal[] uiInternalArray = ListDeserializer<UnsignedIntegerInternal>.RawDeserializeList(data).ToArray();
            entries = new uint[uiInternalArray.Length];
            for (int i = 0; i < entries.Length; ++i)
            {
                entries[i] = uiInternalArray[i].value;
            }
            return true;
        }

        
        public byte[] GetStreamData()
        {
            // A null array serializes as an empty list, the same as an empty array.
            if (entries == null)
            {
                return ListDeserializer<UnsignedIntegerInternal>.RawSerializeList(new List<UnsignedIntegerInternal>());
            }
            UnsignedIntegerInternal[] uiInternalArray = new UnsignedIntegerInternal[entries.Length];
            for (int i = 0; i < uiInternalArray.Length; ++i)
            {
                uiInternalArray[i] = new UnsignedIntegerInternal();
                uiInternalArray[i].value = entries[i];
            }
            return ListDeserializer<UnsignedIntegerInternal>.RawSerializeList(new List<UnsignedIntegerInternal>(uiInternalArray));
        }
    }

    public class CharacterStringExt : IListSerializable
    {
        /// <summary>
        /// Must be set before GetStreamData or ToString is called; both read it without a null
        /// check.
        /// </summary>
        public BACnetCharacterString theString;

        public bool SetStreamData(byte[] data)
        {
            // A single zero byte is the stream form of an empty string; it becomes an empty string
            // with the default encoding instead of going through the general decoder.
            if(data.Length == 1 && data[0] == 0)
            {
                theString = new BACnetCharacterString();
                theString.encoding = XmlHelper.DefaultEncoding;
                theString.stringData = "";
            }
            else
            {
                theString = XmlHelper.DecodeCharacterString(data);
            }
            return true;
        }

        public byte[] GetStreamData()
        {
            // Mirrors the special case in SetStreamData: an empty string with the default encoding
            // is written as one zero byte, so it round-trips to the same value.
            if(theString.encoding == XmlHelper.DefaultEncoding && theString.stringData == "")
            {
                return new byte[1];
            }
            return theString.GetStreamData(); 
        }

        public override string ToString()
        {
            return theString.stringData;
        }
    }

    public class CharacterStringExtList : IListSerializable
    {
        public BACnetCharacterString[] entries;

        public CharacterStringExtList()
        {
            entries = new BACnetCharacterString[0];
        }

        public CharacterStringExtList(BACnetCharacterString[] entries)
        {
            this.entries = entries;
        }

        /// <summary>
        /// Each plain string is wrapped with the BACnetCharacterString string constructor.
        /// </summary>
        public CharacterStringExtList(string[] entries)
        {
            BACnetCharacterString[] newArray = new BACnetCharacterString[entries.Length];
            for (int i = 0; i < entries.Length; ++i)
            {
                newArray[i] = new BACnetCharacterString(entries[i]);
            }
            this.entries = newArray;
        }

        public void AddCharacterString(BACnetCharacterString characterString)
        {
            entries = ArrayHelper.MergeArray<BACnetCharacterString>(entries, new BACnetCharacterString[] { characterString });
        }

        public void AddCharacterString(string str)
        {
            BACnetCharacterString newEntry = new BACnetCharacterString(str);
            entries = ArrayHelper.MergeArray<BACnetCharacterString>(entries, new BACnetCharacterString[] { newEntry });
        }

        public void RemoveLastString()
        {
            entries = ArrayHelper.CropArray<BACnetCharacterString>(entries, 1);
        }

        /// <summary>
        /// Rounds a size up to a multiple of 4 with integer division. For example, 5 gives 8, 8
        /// stays 8 and 0 stays 0.
        /// </summary>
        static uint AlignedSize(int nSize)
        {
            return (uint)(4 * ((nSize + 3) / 4));
        }

        public bool SetStreamData(byte[] data)
        {
            // Each element is decoded by CharacterStringExt, so single zero bytes come back as
            // empty strings, and only the inner strings are kept.
            CharacterStringExt[] bcsArray = ListDeserializer<CharacterStringExt>.RawDeserializeList(data).ToArray();
            entries = new BACnetCharacterString[bcsArray.Length];
            for (int i = 0; i < bcsArray.Length; ++i)
            {
                entries[i] = bcsArray[i].theString;
            }
            return true;
        }


        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<CharacterStringExt>.RawSerializeList(new List<CharacterStringExt>());
            }
            // Wraps every string so the empty-string case is encoded as a single zero byte; a null
            // entry here would throw inside CharacterStringExt.GetStreamData.
            CharacterStringExt[] bcsArray = new CharacterStringExt[entries.Length];
            for (int i = 0; i < bcsArray.Length; ++i)
            {
                bcsArray[i] = new CharacterStringExt();
                bcsArray[i].theString = entries[i];
            }
            return ListDeserializer<CharacterStringExt>.RawSerializeList(new List<CharacterStringExt>(bcsArray));
        }
    }

    /// <summary>
    /// COV increment that is either Null or a real value. nullValue and real_increment share offset
    /// 4, so only the field named by choice has meaning.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public class BACnetClientCOV
    {
        [FieldOffset(0)]
        public BACnetClientCOVChoice choice;
        [FieldOffset(4)]
        public Null nullValue;
        [FieldOffset(4)]
        public float real_increment;

        /// <summary>
        /// Writing real_increment also clears the shared bytes at offset 4.
        /// </summary>
        public BACnetClientCOV()
        {
            choice = BACnetClientCOVChoice.Null;
            real_increment = 0;
        }

        /// <summary>
        /// Because the two value fields overlap, the field written last decides the shared bytes,
        /// so nullValue is assigned after real_increment.
        /// </summary>
        public BACnetClientCOV(Null nullValue)
        {
            choice = BACnetClientCOVChoice.Null;
            real_increment = 0;
            this.nullValue = nullValue;
        }

        /// <summary>
        /// Here the float is written last so that it is the value left in the shared bytes.
        /// </summary>
        public BACnetClientCOV(float real_increment)
        {
            choice = BACnetClientCOVChoice.Real_Increment;
            nullValue = new Null();
            this.real_increment = real_increment;
        }

        public override string ToString()
        {
            if (choice == BACnetClientCOVChoice.Null)
            {
                return "Null";
            }
            return real_increment.ToString();
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Same XML scheme as BACnetLogDatum: fields[0] is choice, and the choice value plus one
        /// selects nullValue or real_increment. The element following the choice element must match
        /// that field's type.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            reader.Read();
            reader.ReadStartElement("choice");
            Enum choice = (Enum)Enum.Parse(fields[0].FieldType, reader.ReadContentAsString());
            fields[0].SetValue(this, choice);

            int valType = Convert.ToInt32(choice);
            reader.ReadEndElement();

            FieldInfo valueField = fields[valType + 1];
            XmlSerializer deserializer = new XmlSerializer(valueField.FieldType);
            object value = deserializer.Deserialize(reader);
            valueField.SetValue(this, value);
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the choice by enum name, then only the selected value element. The overlapped
        /// field is not written.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            Enum valType = (Enum)fields[0].GetValue(this);
            int index = Convert.ToInt32(valType);
            FieldInfo valueField = fields[index + 1];
            writer.WriteStartElement("choice");
            writer.WriteString(valType.ToString());
            writer.WriteEndElement();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", ""); // removes unnecessary namespaces definition
            XmlSerializer serializer = new XmlSerializer(valueField.FieldType);
            serializer.Serialize(writer, valueField.GetValue(this), ns);
        }
    }

    /// <summary>
    /// Fixed 24-byte configuration record with explicit offsets. propId and flags take 2 bytes
    /// each, and the remaining five fields take 4 bytes each.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct ClientPDInCfg
    {
        [FieldOffset(0)]
        public ushort propId;
        [FieldOffset(2)]
        public ushort flags;
        [FieldOffset(4)]
        public uint timeDataCOV;
        [FieldOffset(8)]
        public uint timeDataPoll;
        [FieldOffset(12)]
        public uint bitOffs;
        [FieldOffset(16)]
        public uint bitLen;
        [FieldOffset(20)]
        public float covInc;

        /// <summary>
        /// Checks flag bits in priority order, all within the low byte. Bit 0 combined with bit 2
        /// wins over bit 0 combined with bit 1, and bit 1 wins over bits 3, 4 and 5. For example,
        /// flags 0x0007 gives ConfirmedCov, flags 0x000A gives ReadProperty, and a value with none
        /// of bits 0 to 5 set gives Invalid.
        /// </summary>
        public PdReadMode GetReadMode()
        {
            if ((this.flags & 1) > 0 && (this.flags & 4) > 0)
                return PdReadMode.ConfirmedCov;
            else if ((this.flags & 1) > 0 && (this.flags & 2) > 0)
                return PdReadMode.CovAndPolling;
            else if ((this.flags & 1) > 0)
                return PdReadMode.UnconfirmedCov;
            else if ((this.flags & 2) > 0)
                return PdReadMode.ReadProperty;
            else if ((this.flags & 8) > 0)
                return PdReadMode.RpmO;
            else if ((this.flags & 16) > 0)
                return PdReadMode.RpmC;
            else if ((this.flags & 32) > 0)
                return PdReadMode.UnsolicitedCov;
            else
                return PdReadMode.Invalid;
        }

        /// <summary>
        /// The tick modulo is the high byte of flags, which GetReadMode never inspects. For
        /// example, flags 0x0302 gives tick modulo 3 and read mode ReadProperty.
        /// </summary>
        public byte GetTickModulo()
        {
            return (byte)(this.flags >> 8);
        }
    }
}
