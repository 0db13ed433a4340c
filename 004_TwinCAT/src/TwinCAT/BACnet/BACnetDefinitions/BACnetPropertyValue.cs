/*
 * Converts one BACnet property value between an object and a flat byte layout. The layout is four
 * 32-bit header words (validity mask, property identifier, array index, priority) followed by a
 * typed value. Decoding looks up the property's description to decide how the value bytes are
 * read. Encoding writes the same four words ahead of the value's own stream, so the two methods
 * mirror each other.
 */
using System;
using System.Linq;
using System.Text;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public class BACnetPropertyValue : IListSerializable
    {
        /// <summary>
        /// Bitmask of which fields carry valid data; it is copied through as-is and never tested in
        /// this class.
        /// </summary>
        public UInt32 validFields;

        public BACnetPropertyIdentifier propertyIdentifier;

        [Optional]
        public UInt32 propertyArrayIndex;

        [Optional]
        public UInt32 priority;

        /// <summary>
        /// Typed value taken from the bytes after the 16-byte header; stays null until
        /// SetStreamData runs, and ToString and GetStreamData both dereference it.
        /// </summary>
        public AnyType value;

        public override string ToString()
        {
            return "(" + propertyIdentifier.ToString() + ";" + value.ToString() + ")";
        }

        public bool SetStreamData(byte[] data)
        {
            //Reads out validFilelds manually, since validFields is a bitmask used to differ between valid an invalid data
            //Not every PropertyValue-Element has all the fields in the same order (e.g.: ReadOut-Response: Object-Identifier, Object-Type)! (->so can't use GetFieldOffset-Funktions)
            validFields = System.BitConverter.ToUInt32(data, 0);
            // Header words sit at fixed offsets 0, 4, 8 and 12; the optional index and priority
            // are read even when the mask marks them invalid.
            propertyIdentifier = (BACnetPropertyIdentifier)System.BitConverter.ToUInt32(data, 4);
            propertyArrayIndex = System.BitConverter.ToUInt32(data, 8);
            priority = System.BitConverter.ToUInt32(data, 12);

            //--offset validParameters ----------
            data = ArrayHelper.CropArray(data, 16);


            //Read propType from enum

            PropEntryDesc propDesc = null;

            // The property description decides how AnyType interprets the bytes that remain after
            // the header.
            propDesc  = PropertyDescriptions.GetPropDesc(this.propertyIdentifier);
                   
            value = new AnyType();

            // Decoding also uses whatever object type COVNotificationRequest.objType holds at call
            // time, so that must match the object this value belongs to.
            value.SetStreamDataTyped(data, propDesc, COVNotificationRequest.objType);

            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] tmpValidFields = System.BitConverter.GetBytes(validFields);
            byte[] tmppropertyIdentifier = System.BitConverter.GetBytes((UInt32)propertyIdentifier);
            byte[] tmppropertyArrayIndex = System.BitConverter.GetBytes(propertyArrayIndex);
            byte[] tmppriority = System.BitConverter.GetBytes(priority);
            byte[] tmpValue = value.GetStreamData();
            
            // Order matches SetStreamData: 16 header bytes, then the value stream, so output
            // written here reads back with the same layout.
            return ArrayHelper.MergeArray(tmpValidFields, tmppropertyIdentifier, tmppropertyArrayIndex,
                                tmppriority, tmpValue);

        }

    }
}
