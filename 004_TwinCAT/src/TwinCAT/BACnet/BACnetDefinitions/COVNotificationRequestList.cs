/*
 * Wraps an array of COV notification requests for list serialization; as a struct its entries
 * start null, which GetStreamData writes as an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public struct COVNotificationRequestList : IListSerializable
    {
        public COVNotificationRequest[] entries;

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<COVNotificationRequest>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<COVNotificationRequest>.RawSerializeList(new List<COVNotificationRequest>());
            }
            return ListDeserializer<COVNotificationRequest>.RawSerializeList(new List<COVNotificationRequest>(entries));
        }
    }
}
