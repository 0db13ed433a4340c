/*
 * Decodes BACnet event notifications from a fixed-layout byte stream and formats them for display
 * and for the event log. EventNotificationRequest reads the header, timestamp, 256-byte message
 * text and states, then hands the trailing bytes to BACnetNotificationParameters. That class uses
 * the event-type choice to pick the Change_of_*, Command_failure or Extended parser, or a
 * reflection-selected field for other choices. Each parser reads its leading status or choice
 * words, crops them off and passes the rest onward. Only the outer request has a populated
 * GetStreamData; the parameter types return empty arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// Change-of-bitstring payload: a 32-bit status-flags word followed by the reference bitstring
    /// as an AnyType stream.
    /// </summary>
    public class Change_of_Bitstring : IListSerializable
    {
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public UInt32 status_flags;
        public AnyType reference_bitstring = new AnyType();

        public bool SetStreamData(byte[] data)
        {
            
            // Status flags come from bytes 0-3; everything after them goes to the AnyType untyped.
            this.status_flags = System.BitConverter.ToUInt32(data, 0);
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 4);
            reference_bitstring = new AnyType();
            reference_bitstring.SetStreamData(data);
            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }



    }

    /// <summary>
    /// Change-of-state payload: status flags, a 32-bit choice selecting the BACnet type of the new
    /// state, then the state value itself.
    /// </summary>
    public class Change_of_State : IListSerializable
    {
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public UInt32 status_flags;
        public AnyType new_State;

        public bool SetStreamData(byte[] data)
        {  
            this.status_flags = System.BitConverter.ToUInt32(data, 0);
            // The choice word at offset 4 selects the type used below; the value starts at offset
            // 8.
            UInt32 choice = System.BitConverter.ToUInt32(data, 4);
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 8);
            new_State = new AnyType();

            // Choices 0 to 13 each map to one data type, e.g. 1 decodes the value as
            // BACnetBinaryPV and 11 as an unsigned integer; any other choice leaves new_State as
            // an empty AnyType while the method still returns true.
            switch (choice)
            {
                case 0:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBool, BACnetPropertyIdentifier.All));//Boolean
                        break;
                case 1:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetBinaryPV, BACnetPropertyIdentifier.All));
                        break;
                case 2:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetEventType, BACnetPropertyIdentifier.All));
                        break;
                case 3:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetPolarity, BACnetPropertyIdentifier.All));
                        break;
                case 4:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetProgramRequest, BACnetPropertyIdentifier.All));
                        break;
                case 5:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetProgramState, BACnetPropertyIdentifier.All));
                        break;
                case 6:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetProgramError, BACnetPropertyIdentifier.All));
                        break;
                case 7:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetReliability, BACnetPropertyIdentifier.All));
                        break;
                case 8:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetEventState, BACnetPropertyIdentifier.All));
                        break;
                case 9:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetDeviceStatus, BACnetPropertyIdentifier.All));
                        break;
                case 10:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetEngineeringUnits, BACnetPropertyIdentifier.All));
                        break;
                case 11:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeUnsignedInteger, BACnetPropertyIdentifier.All));
                        break;
                case 12:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetLifeSafetyMode, BACnetPropertyIdentifier.All));
                        break;
                case 13:
                        this.new_State.SetStreamDataTyped(data, new PropEntryDesc("", "", BACnetDataTypes.DataTypeBACnetLifeSafetyState, BACnetPropertyIdentifier.All));
                        break;

            }
            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }

    }

    /// <summary>
    /// Change-of-value parameter: a 32-bit choice index followed by either a changed bitstring or a
    /// float changed value.
    /// </summary>
    public struct Change_of_ValueParameter : IListSerializable
    {
        public Change_of_Value_Choice choice;
        public AnyType changed_bits;
        public Single changed_value;

        public bool SetStreamData(byte[] data)
        {
            int tmpValueType = System.BitConverter.ToInt32(data, 0);
            // The wire value is an index into the enum's values, which Enum.GetValues sorts by
            // underlying value; it is not the enum value itself. A negative or too-large index
            // returns false before anything else is read.
            Array choices = Enum.GetValues(typeof(Change_of_Value_Choice));
            if (tmpValueType < 0 || tmpValueType >= choices.Length)
            {
                return false;
            }
            this.choice = (Change_of_Value_Choice)choices.GetValue(tmpValueType);
            
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 4);
            changed_bits = new AnyType();

            switch (choice)
            {
                case Change_of_Value_Choice.changedBits:
                        this.changed_bits.SetStreamData(data);
                        break;
                case Change_of_Value_Choice.changedValue:
                        // The float occupies the first four bytes after the choice; changed_bits
                        // still holds an empty AnyType in this case.
                        this.changed_value = System.BitConverter.ToSingle(data, 0);
                        break;

            }
            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }

    }

    /// <summary>
    /// Change-of-value payload: status flags followed by a Change_of_ValueParameter.
    /// </summary>
    public struct Change_of_Value : IListSerializable
    {
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public UInt32 status_flags;
        public Change_of_ValueParameter prm;
        
        public bool SetStreamData(byte[] data)
        {
            this.status_flags = System.BitConverter.ToUInt32(data, 0);
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 4);
            prm = new Change_of_ValueParameter();

            // A false result from the parameter for a bad choice is not passed on; this method
            // returns true either way.
            prm.SetStreamData(data);
            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }


    }

    /// <summary>
    /// Command-failure payload: status flags, then two length-prefixed AnyType blobs, each padded
    /// to a four-byte boundary.
    /// </summary>
    public struct Command_failure : IListSerializable
    {
        [BitFieldType(BACnetDataTypes.DataTypeBACnetStatusFlags)]
        public UInt32 status_flags;
        public AnyType commandFailure;
        public AnyType feedbackValue;

        /// <summary>
        /// Rounds a size up to a multiple of four: 5 gives 8, 8 stays 8, 0 stays 0.
        /// </summary>
        private int AlignedSize(int nSize)
        {
            //Since the buggy community Part implements Optional as Structs, By BACnet Standard optional data has to be aligned also within structs.
            return 4 * ((nSize + 3) / 4) ;
        }


        public bool SetStreamData(byte[] data)
        {  
            this.status_flags = System.BitConverter.ToUInt32(data, 0);
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 4);

            // Each blob starts with a 32-bit payload length; the check keeps prefix plus payload
            // inside the buffer, e.g. a length of 6 needs at least 10 bytes.
            int tmpSize = System.BitConverter.ToInt32(data, 0);
            if (tmpSize < 0 || tmpSize > data.Length - 4)
            {
                return false;
            }

            // The head given to AnyType includes the four-byte length word, so AnyType sees the
            // prefixed form.
            byte[] tmpData = ArrayHelper.GetArrayHead(data, tmpSize + 4);
            this.commandFailure = new AnyType();
            commandFailure.SetStreamData(tmpData);

            // The skip is the padded payload plus the prefix: a 6-byte payload advances 4 + 8 = 12
            // bytes to reach the feedback value. A false return here leaves commandFailure already
            // set.
            if (AlignedSize(tmpSize) + 4 > data.Length)
            {
                return false;
            }
            data = ArrayHelper.CropArray(data,AlignedSize(tmpSize) + 4);

            // Same bounds check for the second blob; no padding is skipped after it because
            // nothing else is read.
            tmpSize = System.BitConverter.ToInt32(data, 0);
            if (tmpSize < 0 || tmpSize > data.Length - 4)
            {
                return false;
            }

            tmpData = ArrayHelper.GetArrayHead(data, tmpSize + 4);
            this.feedbackValue = new AnyType();
            feedbackValue.SetStreamData(tmpData);

            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }



    }

    /// <summary>
    /// Plain value holder for a device, object, property, array index and value; it has no stream
    /// methods.
    /// </summary>
    public struct BACnetDeviceObjectPropertyValue
    {
        public BACnetObjectIdentifier deviceIdentifier;
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetPropertyIdentifier propertyIdentifier;
        public UInt32 propertyArrayIndex;
        public BACnetValue value;

        public BACnetDeviceObjectPropertyValue(BACnetObjectIdentifier deviceIdentifier, BACnetObjectIdentifier objectIdentifier, BACnetPropertyIdentifier propertyIdentifier, UInt32 propertyArrayIndex, BACnetValue value)
        {
            this.deviceIdentifier = deviceIdentifier;
            this.objectIdentifier = objectIdentifier;
            this.propertyIdentifier = propertyIdentifier;
            this.propertyArrayIndex = propertyArrayIndex;
            this.value = value;
        }
    }

    /// <summary>
    /// Extended payload: vendor id and extended event type as two 32-bit words, then an AnyTypeList
    /// starting at offset 8.
    /// </summary>
    public struct Extended : IListSerializable
    {
        public UInt32 vendorId;
        public UInt32 extendedEventType;
        public AnyTypeList parameterList;

        public bool SetStreamData(byte[] data)
        {
            this.vendorId = System.BitConverter.ToUInt32(data, 0);
            this.extendedEventType = System.BitConverter.ToUInt32(data, 4);
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 8);
            parameterList = new AnyTypeList();
            parameterList.SetStreamData(data);
            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }

    }


    //=====================================
    public class BACnetNotificationParameters : IListSerializable
    {
        /// <summary>
        /// The choice decides which one of the following fields a decode fills; the others keep
        /// their defaults.
        /// </summary>
        public BACnetEventType choice; //UInt32 

        /// <summary>
        /// Declaration order of these fields matters: the default branch of SetStreamData picks a
        /// field by position, so the field at position i+1 serves the i-th BACnetEventType value.
        /// </summary>
        public Change_of_Bitstring changeOfBitstring;
        public Change_of_State changeOfState;
        public Change_of_Value changeOfValue;
        public Command_failure commandFailure;
        public Floating_limit floatingLimit;
        public Out_of_Range outOfRange;
        public BACnetPropertyValueList complexEventType;
        public Complex_Tag complexTag;
        public Change_of_life_safety changeOfLifeSafety;
        public Extended extended;
        public Buffer_ready bufferReady;
        public Unsigned_range unsignedRange;

        public bool SetStreamData(byte[] data)
        {
            // The first word is an index into BACnetEventType's values; a negative or too-large
            // index returns false with nothing set.
            int tmpValueType = System.BitConverter.ToInt32(data, 0);

            Array eventTypes = Enum.GetValues(typeof(BACnetEventType));
            if (tmpValueType < 0 || tmpValueType >= eventTypes.Length)
            {
                return (false);
            }

// Fill choice var for easy switching:
            this.choice = (BACnetEventType)eventTypes.GetValue(tmpValueType);

            //--offset validParameters ------------- 
            data = ArrayHelper.CropArray(data, 8);
            //-----------------------------
            if (data.Length == 0)      /* In HMI data.len can be zero */
            {
                // Eight bytes precede the payload: the choice word and a second word skipped here,
                // which EventNotificationRequest reads as sequenceId. If nothing follows them,
                // decoding fails with choice already set.
                return (false);
            }


            // These five types have hand-written parsers that read variable-length AnyType
            // content; their own return values are not checked.
            switch (choice)
            {
                case BACnetEventType.change_of_state:
                    this.changeOfState = new Change_of_State();
                    this.changeOfState.SetStreamData(data);
                    break;
                case BACnetEventType.command_failure:
                    this.commandFailure = new Command_failure();
                    this.commandFailure.SetStreamData(data);
                    break;
                case BACnetEventType.change_of_value:
                    this.changeOfValue = new Change_of_Value();
                    this.changeOfValue.SetStreamData(data);
                    break;
                case BACnetEventType.change_of_bitstring:
                    this.changeOfBitstring = new Change_of_Bitstring();
                    this.changeOfBitstring.SetStreamData(data);
                    break;
                case BACnetEventType.extended:
                    this.extended = new Extended();
                    this.extended.SetStreamData(data);
                    break;

                default:
                    // Reflection is expected to list fields in declaration order with choice at
                    // index 0, so index i maps to fields[i+1]; e.g. index 5 selects fields[6],
                    // outOfRange. Adding, removing or reordering fields in this class shifts the
                    // mapping.
                    System.Reflection.FieldInfo[] fields = typeof(BACnetNotificationParameters).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                    if (tmpValueType + 1 >= fields.Length)
                    {
                        return (false);
                    }
                    System.Reflection.FieldInfo fInfo = fields[tmpValueType + 1];
                    // The chosen field's declared type is handed to the raw deserializer with the
                    // whole remaining buffer, and the boxed result is stored back through
                    // reflection.
                    object success = Deserializer<object>.RawDeserialize(data, fInfo.FieldType);
                    fInfo.SetValue(this, success);
                    break;

            }
            
            return true;
        }

        public byte[] GetStreamData()
        {
            return new byte[0];
        }

    }
    /// <summary>
    /// List wrapper over notification parameters; entries is private, set only by SetStreamData,
    /// and a null array is written as an empty list.
    /// </summary>
    public class BACnetNotificationParameterList : IListSerializable
    {
        BACnetNotificationParameters[] entries;


        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetNotificationParameters>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetNotificationParameters>.RawSerializeList(new List<BACnetNotificationParameters>());
            }
            return ListDeserializer<BACnetNotificationParameters>.RawSerializeList(new List<BACnetNotificationParameters>(entries));
        }
    }




    public class EventNotificationRequest : IListSerializable
    {
        /// <summary>
        /// Only bit 12 (4096) of this mask is tested here, and it gates decoding of eventValues.
        /// </summary>
        public UInt32 validFields;
        public UInt32 processIdentifier;
        public BACnetObjectIdentifier initiatingDeviceIdentifier;
        public BACnetObjectIdentifier eventObjectIdentifier;
        public BACnetTimeStamp timeStamp;
        public UInt32 notificationClass;
        public UInt32 priority;
        public BACnetEventType eventType;
        /// <summary>
        /// Held on the wire in a fixed 256-byte, zero-padded field.
        /// </summary>
        [Optional]
        public String messageText;
        public BACnetNotifyType notifyType;
        [Optional]
        public bool ackRequired;
        [Optional]
        public BACnetEventState fromState;
        public BACnetEventState toState;
        [Optional]
        public BACnetNotificationParameters eventValues;

        /// <summary>
        /// Read from the word right after the toState block; GetStreamData does not write it.
        /// </summary>
        [Hide]
        public UInt32 sequenceId;

        public bool SetStreamData(byte[] data)
        {
            validFields = System.BitConverter.ToUInt32(data, 0);
            processIdentifier = System.BitConverter.ToUInt32(data, 4);

            // Only the 32-bit objId of each identifier is read, at offsets 8 and 12.
            initiatingDeviceIdentifier.objId = System.BitConverter.ToUInt32(data, 8);
            eventObjectIdentifier.objId = System.BitConverter.ToUInt32(data, 12);

            
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 16);

            // The timestamp spans exactly its marshalled struct size, which is both the head taken
            // and the amount cropped afterwards.
            byte[] tmpData = ArrayHelper.GetArrayHead(data, System.Runtime.InteropServices.Marshal.SizeOf(typeof(BACnetTimeStamp)));
            this.timeStamp = Deserializer<BACnetTimeStamp>.RawDeserialize(tmpData);

            data = ArrayHelper.CropArray(data, System.Runtime.InteropServices.Marshal.SizeOf(typeof(BACnetTimeStamp)));

            notificationClass = System.BitConverter.ToUInt32(data, 0);
            priority = System.BitConverter.ToUInt32(data, 4);
            eventType = (BACnetEventType)System.BitConverter.ToUInt32(data, 8);

            data = ArrayHelper.CropArray(data, 12);

            // The message text is a fixed 256-byte field; a first byte of zero means no text.
            tmpData = ArrayHelper.GetArrayHead(data, 256);

            if (tmpData[0] == 0x00) //prolem is that there is a differnce between STRUCT version 1.0.0.9 and 1.0.0.11
            {
                messageText = "";
            }
            else
            {
                // Truncates at the first zero byte: the bytes of "Hi" followed by zeros give a
                // 2-byte array, and the shortened length ends the loop. Only the bytes before the
                // zero reach XmlHelper.DefaultEncoder.
                for (int iter = 0; iter < tmpData.Length; iter++)
                {
                    if (tmpData[iter] == 0x00)
                    {
                        tmpData = ArrayHelper.GetArrayHead(tmpData, iter);
                    }
                }
                messageText = XmlHelper.DefaultEncoder.GetString(tmpData);
            }
            // Always skips the full 256 bytes, whatever the text length.
            data = ArrayHelper.CropArray(data, 256);


            notifyType = (BACnetNotifyType)System.BitConverter.ToUInt32(data, 0);


            // Any nonzero 32-bit value counts as true.
            UInt32 tmpackRequired = System.BitConverter.ToUInt32(data, 4);

            if (tmpackRequired > 0)
            {
                ackRequired = true;
            }
            else
            {
                ackRequired = false;
            }

            fromState = (BACnetEventState)System.BitConverter.ToUInt32(data, 8);
            toState = (BACnetEventState)System.BitConverter.ToUInt32(data, 12);
            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 16);

            // The remainder starts with the parameters' choice word at offset 0 and sequenceId at
            // offset 4. Fewer than eight bytes leave both sequenceId and eventValues untouched.
            // eventValues is parsed only when bit 12 is set, and its false result is not checked.
            if (data.Length >= 8 && (validFields & 4096) > 0)
            {
                sequenceId = System.BitConverter.ToUInt32(data, 4);
                this.eventValues = new BACnetNotificationParameters();
                this.eventValues.SetStreamData(data);
            }  else if(data.Length >= 8)
            {
                sequenceId = System.BitConverter.ToUInt32(data, 4);
            }
            return true;

        }

        /// <summary>
        /// Writes the fields in the order SetStreamData reads them, ending at toState; eventValues
        /// and sequenceId are not written.
        /// </summary>
        public byte[] GetStreamData()
        {

            byte[] tmpValidFields = System.BitConverter.GetBytes(validFields);
            byte[] tmpProcessIdentifier = System.BitConverter.GetBytes(processIdentifier);
            byte[] tmpInitiatingDeviceIdentifier = System.BitConverter.GetBytes(initiatingDeviceIdentifier.objId);
            byte[] tmpEventObjectIdentifier = System.BitConverter.GetBytes(eventObjectIdentifier.objId);
            byte[] tmpTimeStamp = Deserializer<BACnetTimeStamp>.RawSerialize(timeStamp);
            byte[] tmpNotificationClass = System.BitConverter.GetBytes(notificationClass);
            byte[] tmpPriority = System.BitConverter.GetBytes(priority);
            byte[] tmpEventType = System.BitConverter.GetBytes((UInt32)eventType);
            // The text is copied into a zeroed 256-byte buffer; Array.Copy throws if the encoded
            // text is longer than 256 bytes, so that is an upper bound on messageText.
            byte[] tmpMessageText = new byte[256];
            byte[] array = XmlHelper.DefaultEncoder.GetBytes(this.messageText);
            Array.Copy(array, tmpMessageText, array.Length);
            byte[] tmpNotifyType = System.BitConverter.GetBytes((UInt32)notifyType);
            byte[] tmpAckRequired = Deserializer<bool>.RawSerialize(ackRequired);
            byte[] tmpFromState = System.BitConverter.GetBytes((UInt32)fromState);
            byte[] tmpToState = System.BitConverter.GetBytes((UInt32)toState);

            return ArrayHelper.MergeArray(tmpValidFields, tmpProcessIdentifier, tmpInitiatingDeviceIdentifier, tmpEventObjectIdentifier,
                tmpTimeStamp, tmpNotificationClass, tmpPriority, tmpEventType, tmpMessageText, tmpNotifyType, tmpAckRequired,
                tmpFromState, tmpToState);
            
        }

        /// <summary>
        /// Produces "device - object : message"; each name lookup falls back to the identifier's
        /// own string if the device tree helper throws, and empty text is replaced by the event
        /// type and target state.
        /// </summary>
        public override string ToString()
        {
            string info   = initiatingDeviceIdentifier.ToString();
            string obj    = eventObjectIdentifier.ToString();

            try
            {
                info = ExtensionControls.NotificationSinkOnlineView.deviceTreeHelper.GetClientServerName(initiatingDeviceIdentifier.GetInstanceId());
            }
            catch (Exception)
            {
            }
            try
            {
                // The object name is looked up under the initiating device's instance id together
                // with the event object's identifier.
                obj = ExtensionControls.NotificationSinkOnlineView.deviceTreeHelper.GetObjectName(initiatingDeviceIdentifier.GetInstanceId(), eventObjectIdentifier);
            }
            catch (Exception)
            {
            }

            string eventMessage = messageText;
            if (eventMessage == "")
                eventMessage = eventType.ToString() + " " + toState.ToString();
            
            return info + " - " + obj + " : " + eventMessage;
        }

        /// <summary>
        /// Builds the object name plus the message, or the event type when the message is empty.
        /// Unless the notification is an acknowledgement, it is prefixed with a short state tag
        /// such as "HIGH - "; states not listed get no tag.
        /// </summary>
        public string ToEventLogString()
        {

            string obj = eventObjectIdentifier.ToString();
            try
            {
                obj = ExtensionControls.NotificationSinkOnlineView.deviceTreeHelper.GetObjectName(initiatingDeviceIdentifier.GetInstanceId(), eventObjectIdentifier);
            }
            catch (Exception)
            {
            }

            string eventMessage = messageText;
            if (eventMessage == "")
                eventMessage = eventType.ToString();

            eventMessage = obj + " - " + eventMessage;

            if (notifyType != BACnetNotifyType.ack_notification)
            {
                switch (toState)
                {
                    case BACnetEventState.state_normal:
                        eventMessage = "NORMAL - " + eventMessage;
                        break;
                    case BACnetEventState.offnormal:
                        eventMessage = "OFFN. - " + eventMessage;
                        break;
                    case BACnetEventState.high_limit:
                        eventMessage = "HIGH - " + eventMessage;
                        break;
                    case BACnetEventState.low_limit:
                        eventMessage = "LOW - " + eventMessage;
                        break;
                    case BACnetEventState.fault:
                        eventMessage = "FAULT - " + eventMessage;
                        break;
                    case BACnetEventState.life_safety_alarm:
                        eventMessage = "SAFETY - " + eventMessage;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Acknowledgements take this check-mark form instead of a state tag.
                eventMessage = eventMessage + "☑ : " + eventMessage;
            }

            return eventMessage;
        }


    }
    /// <summary>
    /// List wrapper of event notifications; entries is private, set only by SetStreamData, and a
    /// null array is written as an empty list.
    /// </summary>
    public class EventNotificationRequestList : IListSerializable
    {
        EventNotificationRequest[] entries;


        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<EventNotificationRequest>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<EventNotificationRequest>.RawSerializeList(new List<EventNotificationRequest>());
            }
            return ListDeserializer<EventNotificationRequest>.RawSerializeList(new List<EventNotificationRequest>(entries));
        }
    }


}
