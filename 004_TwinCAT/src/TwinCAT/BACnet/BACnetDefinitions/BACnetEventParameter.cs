/*
 * Keeps one BACnet event-parameter choice plus a ready object for each possible representation,
 * and converts the selected one to and from a flat byte stream. The stream layout is a 4-byte
 * choice code, 4 bytes of padding, then the selected representation's payload, and SetStreamData
 * and GetStreamData mirror each other on that layout. UpdatePropertyValue uses the property grid's
 * ObjectPropertyReference entry to reset bitmask values whose data type no longer matches the
 * referenced property. Only the field named by choice carries meaning; the others keep whatever
 * they last held.
 */
using TwinCAT.BACnet.Controls;
using System;
using System.Collections.Generic;
using System.Text;
using TwinCAT.BACnet.BACnetDefinitions;
using System.Reflection;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public class BACnetEventParameter : IListSerializable
    {
        #region core, data
        /// <summary>
        /// A new instance starts as change_of_bitstring, so it serializes that representation until
        /// choice is set or SetStreamData runs.
        /// </summary>
        public BACnetEventParameterChoice choice = BACnetEventParameterChoice.eventEnroll_change_of_bitstring;


        //each of them is a possible representation of the respective choice if set
        public EE_Change_of_Bitstring eventEnroll_change_of_bitstring = new EE_Change_of_Bitstring();
        public EE_Change_of_State eventEnroll_change_of_state = new EE_Change_of_State();
        public EE_Change_of_Value eventEnroll_change_of_value = new EE_Change_of_Value();
        public EE_Command_Failure eventEnroll_command_failure = new EE_Command_Failure();
        public EE_Floating_Limit eventEnroll_floating_limit = new EE_Floating_Limit();
        public EE_Out_of_Range eventEnroll_out_of_range = new EE_Out_of_Range();
        public uint eventEnroll_complex_event_type = 0;
        public uint eventEnroll_complex_tag = 0;
        public EE_Change_of_Life_Safety eventEnroll_change_of_life_safety = new EE_Change_of_Life_Safety();
        public EE_extended eventEnroll_extended = new EE_extended();
        public EE_buffer_ready eventEnroll_buffer_ready = new EE_buffer_ready();
        public EE_unsigned_range eventEnroll_unsigned_range = new EE_unsigned_range();

        #endregion

        #region public functions

        //helper function for obtaining work prop entries
        private PropertyGridEntry GetGridPropertyEntry(List<PropertyGridEntry> props, BACnetPropertyIdentifier propId)
        {
            // A linear scan where the first entry with a matching id wins; if none matches, null
            // is returned.
            foreach (PropertyGridEntry entry in props)
            {
                if (entry.propId == (uint)propId)
                    return entry;
            }

            return null;
        }

        private bool CheckPropertyValue(List<PropertyGridEntry> props, ref AnyType anyValue, PropertyGridEntry objPropRefEntry, BACnetPropertyIdentifier propId, ushort objType)
        {
            // propertyIdentifier and objType decide the data type the value must now have.
            BACnetDeviceObjectPropertyReference objPropRef = (BACnetDeviceObjectPropertyReference)objPropRefEntry.Value;

            //we have a new property reference here
            PropEntryDesc currPropDesc = PropertyDescriptions.GetPropDesc((uint)objPropRef.propertyIdentifier);

            // If the type already matches, nothing changes and false is returned, so existing user
            // data survives.
            if (anyValue.dataType != currPropDesc.DataType(objType))
            {
                //and we have to call the default constructor for the dummy properly
                Type typeofValue = currPropDesc.GetDotNetType(objType);


                // Descriptor and data type are set before the value is built, so they stay changed
                // even when the null-type branch below returns false.
                anyValue.eDesc = currPropDesc;
                anyValue.dataType = currPropDesc.DataType(objType);


                if (typeofValue == typeof(string))
                {
                    anyValue.data = "";
                }
                else if (currPropDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    // propId is the referenced property's identifier; these two bitfields get 6
                    // bytes and every other bitfield gets 2.
                    if (propId == BACnetPropertyIdentifier.ProtocolObjectTypesSupported || propId == BACnetPropertyIdentifier.ProtocolServicesSupported)
                        anyValue.data = new byte[6] { 0, 0, 0, 0, 0, 0 };
                    else
                        anyValue.data = new byte[2] { 0, 0 };

                    // Byte 0 holds the count of unused bits in the last byte, taken from the
                    // enum's member count; for example 10 members gives 10 % 8 = 2, so 8 - 2 = 6.
                    byte numBitsNeeded = (byte)Enum.GetValues(typeofValue).Length;

                    ((byte[])anyValue.data)[0] = (byte)(8 - (numBitsNeeded % 8));
                }
                else if (currPropDesc.isArray(objType))
                {
                    // Arrays start empty, with the element type of the referenced property.
                    anyValue.data = Array.CreateInstance(typeofValue, 0);
                }
                else
                {
                    //if we got a nullobject, don't advance
                    if (typeofValue == null) return false;

                    //otherwise, do the works
                    anyValue.data = Activator.CreateInstance(typeofValue);

                    //provide the dynamic list in case a parameter list is needed to derive the default value
                    MethodInfo mInfo = anyValue.data.GetType().GetMethod("DefaultInit");

                    // A type that has a DefaultInit method gets the whole property list, so its
                    // default can depend on other grid entries.
                    if (mInfo != null)
                        mInfo.Invoke(anyValue.data, new Object[1] { props });
                }

                // True means the value was replaced with a fresh default.
                return true;
            }

            return false;
        }

        /// <summary>
        /// props must contain an ObjectPropertyReference entry holding a
        /// BACnetDeviceObjectPropertyReference, because the lookup result is used without a null
        /// check.
        /// </summary>
        public bool UpdatePropertyValue(List<PropertyGridEntry> props)
        {
            PropertyGridEntry objPropRefEntry = GetGridPropertyEntry(props, BACnetPropertyIdentifier.ObjectPropertyReference);
            BACnetDeviceObjectPropertyReference objPropRef = (BACnetDeviceObjectPropertyReference)objPropRefEntry.Value;

            // The object type part of the referenced object's identifier; data type, display type
            // and array shape are looked up per object type.
            ushort objType = (ushort)objPropRef.objectIdentifier.GetObjType();

            bool bRet = false;

            // Only the two choices that carry bitmask values are checked; every other choice
            // returns false.
            if (choice == BACnetEventParameterChoice.eventEnroll_change_of_bitstring)
            {
                // |= accumulates, so the result is true if any checked value was reset.
                bRet |= CheckPropertyValue(props, ref eventEnroll_change_of_bitstring.bitmask, objPropRefEntry, objPropRef.propertyIdentifier, objType);

                //check also our list of bitstring values, going with the list of entries
                for (int n = 0; n < eventEnroll_change_of_bitstring.listOfBitStringValues.entries.Length; ++n)
                {
                    // Each bitstring entry is passed by reference, so a reset lands directly in
                    // the array.
                    bRet |= CheckPropertyValue(props, ref eventEnroll_change_of_bitstring.listOfBitStringValues.entries[n], objPropRefEntry, objPropRef.propertyIdentifier, objType);
                }
            }

            if (choice == BACnetEventParameterChoice.eventEnroll_change_of_value)
            {
                bRet |= CheckPropertyValue(props, ref eventEnroll_change_of_value.prm.bitmask, objPropRefEntry, objPropRef.propertyIdentifier, objType);
            }

            return bRet;
        }

        /// <summary>
        /// data must hold at least the 8-byte header. The choice code is read from its first 4
        /// bytes.
        /// </summary>
        public bool SetStreamData(byte[] data)
        {
            choice = (BACnetEventParameterChoice)BitConverter.ToUInt32(data, 0);

            data = ArrayHelper.CropArray(data, 8); //skip the choice and its padding

            switch (choice)
            {
                // These four choices are rebuilt through their own SetStreamData, and the new
                // instance replaces the old one.
                case BACnetEventParameterChoice.eventEnroll_change_of_value:
                    eventEnroll_change_of_value = new EE_Change_of_Value();
                    eventEnroll_change_of_value.SetStreamData(data);
                    break;
                case BACnetEventParameterChoice.eventEnroll_change_of_bitstring:
                    eventEnroll_change_of_bitstring = new EE_Change_of_Bitstring();
                    eventEnroll_change_of_bitstring.SetStreamData(data);
                    break;
                case BACnetEventParameterChoice.eventEnroll_change_of_state:
                    eventEnroll_change_of_state = new EE_Change_of_State();
                    eventEnroll_change_of_state.SetStreamData(data);
                    break;
                case BACnetEventParameterChoice.eventEnroll_change_of_life_safety:
                    eventEnroll_change_of_life_safety = new EE_Change_of_Life_Safety();
                    eventEnroll_change_of_life_safety.SetStreamData(data);
                    break;

                // All other choices are raw-deserialized straight into the field at position
                // choice + 1; for example, a choice code of 0 would select index 1, the first
                // representation field.
                default:
                    //grab our field info
                    FieldInfo fInfo = typeof(BACnetEventParameter).GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue((uint)choice + 1) as FieldInfo; //offset start, first value is choice

                    object rawStruct = Deserializer<object>.RawDeserialize(data, fInfo.FieldType);
                    fInfo.SetValue(this, rawStruct);
                    break;
            }

            // Always true; parse failures surface as exceptions from the calls above, not as a
            // false result.
            return true;
        }

        public byte[] GetStreamData()
        {
            // The header mirrors SetStreamData: 4 bytes of choice, then 4 zero bytes.
            byte[] rawChoice = BitConverter.GetBytes((int)choice);
            byte[] rawPadding = new byte[4];

            byte[] eeVT = null;

            switch (choice)
            {
                case BACnetEventParameterChoice.eventEnroll_change_of_value:
                    eeVT = eventEnroll_change_of_value.GetStreamData();
                    break;
                case BACnetEventParameterChoice.eventEnroll_change_of_bitstring:
                    eeVT = eventEnroll_change_of_bitstring.GetStreamData();
                    break;
                case BACnetEventParameterChoice.eventEnroll_change_of_life_safety:
                    eeVT = eventEnroll_change_of_life_safety.GetStreamData();
                    break;
                case BACnetEventParameterChoice.eventEnroll_change_of_state:
                    eeVT = eventEnroll_change_of_state.GetStreamData();
                    break;

                // Same positional field lookup as in SetStreamData, so both directions agree on
                // which field a choice uses.
                default:
                    FieldInfo fInfo = typeof(BACnetEventParameter).GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue((uint)choice + 1) as FieldInfo; //offset start, first value is choice

                    eeVT = Deserializer<object>.RawSerialize(fInfo.GetValue(this), fInfo.FieldType);
                    break;
            }

            return ArrayHelper.MergeArray(new byte[][] { rawChoice, rawPadding, eeVT });
        }

        #endregion
    }
}
