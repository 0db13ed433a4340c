/*
 * Holds a growable array of property values and serializes it through the shared list helper. The
 * default constructor starts with an empty array, so appending works at once, and a null array is
 * written as an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public class BACnetPropertyValueList : IListSerializable
    {
        public BACnetPropertyValue[] entries;

        public BACnetPropertyValueList()
        {
            entries = new BACnetPropertyValue[0];
        }

        public BACnetPropertyValueList(BACnetPropertyValue[] entries)
        {
            this.entries = entries;
        }

        public void AddBACnetPropertyValue(BACnetPropertyValue value)
        {
            // Replaces entries with a merged array holding the old items plus the new one, so each
            // append allocates a new array.
            entries = ArrayHelper.MergeArray(entries, new BACnetPropertyValue[] { value });
        }


        public bool SetStreamData(byte[] data)
        {
            // Decoding replaces any existing entries wholesale with what the list helper returns.
            entries = ListDeserializer<BACnetPropertyValue>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetPropertyValue>.RawSerializeList(new List<BACnetPropertyValue>());
            }
            return ListDeserializer<BACnetPropertyValue>.RawSerializeList(new List<BACnetPropertyValue>(entries));
        }
    }
}
