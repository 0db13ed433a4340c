// Stand-in for the property services of a BACnet device's server or client behind its ADS port:
// a property written (index group 0x80000000 + property, offset the object identifier) is what
// later reads of the object give, the read of all its properties (0x82C00000) too; a write with
// priority p (bits 26 and up of the group) sets element p of the object's priority array, and its
// present value becomes the value of the highest priority set. An object created (0x80800000) joins
// the device's object list, with a name of the device's where it has none; the creation of one the
// device holds (on the list, or the device object) ends in an AdsErrorException (DeviceInvalidAccess),
// one of the instance 4194303 takes a free instance; one deleted (0x81000000) leaves it. A property
// read of an object on the list gives that property's value only, the read of 0x81000000 the
// device's instance. The objects' values are the memory of the ADS stand-in's device
// (seeded, see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TwinCAT.Ads;

namespace BACnetDevice
{
    public class BACnetServerFirmware
    {
        private const uint PROPERTY = 0x80000000, PROPERTY_MASK = 0x83C00000;
        private const int PRIORITY_SHIFT = 26;
        private const uint READ_ALL = 0x82C00000;
        private const uint PRESENT_VALUE = 85, PRIORITY_ARRAY = 87, RELINQUISH_DEFAULT = 104;
        private const uint OBJECT_CREATE = 0x80800000, OBJECT_DELETE = 0x81000000, OBJECT_LIST = 76;
        private const uint OBJECT_IDENTIFIER = 75, OBJECT_NAME = 77;
        // The instance of a create request that leaves the choice to the device.
        private const uint ANY_INSTANCE = 0x3FFFFF;
        // A priority array holds 16 elements of a choice (0 none, 1 real, 2 binary, 3 integer) and
        // a value of 4 bytes each.
        private const int PRIORITIES = 16, ELEMENT = 8;
        // Object types whose present value is binary or an integer; the other commandable ones
        // (analog output and value) hold reals.
        private static readonly uint[] binaryTypes = { 4, 5 }, integerTypes = { 14, 19 };

        private readonly TcAdsClient m_client = new TcAdsClient();
        private readonly uint m_device;

        private BACnetServerFirmware(string netId, int port, uint deviceId)
        {
            m_client.Connect(netId, port);
            m_device = 0x02000000u + deviceId;
        }

        /// <summary>The device behind the port is the one of the BACnet id given (its object list).</summary>
        public static BACnetServerFirmware Attach(string netId, int port, uint deviceId)
        {
            BACnetServerFirmware firmware = new BACnetServerFirmware(netId, port, deviceId);
            AmsRouter.SetWriteHandler(netId, port, firmware.Written);
            AmsRouter.SetReadHandler(netId, port, firmware.Reading);
            return firmware;
        }

        /// <summary>
        /// The read of 0x81000000 gives the device's instance (a delete request written there is
        /// another service). A property of an object the device holds (on its object list, or the
        /// device object) is what was written or seeded, else its value in the object's answer to
        /// the read of all its properties, its identifier, or no bytes where the object has none.
        /// Other reads give what the memory holds.
        /// </summary>
        private byte[] Reading(long indexGroup, long indexOffset, byte[] stored)
        {
            uint group = (uint)indexGroup, objId = (uint)indexOffset;
            if (group == OBJECT_DELETE)
                return BitConverter.GetBytes(m_device & ANY_INSTANCE);
            if (stored != null || (group & ~0x3FFFFFu) != PROPERTY || objId != m_device && !ObjectList().Contains(objId))
                return stored;
            if ((group & 0x3FFFFF) == OBJECT_IDENTIFIER)
                return BitConverter.GetBytes(objId);
            return ReadAllValue(objId, group & 0x3FFFFF) ?? new byte[0];
        }

        private void Written(long indexGroup, long indexOffset, byte[] data)
        {
            uint group = (uint)indexGroup, objId = (uint)indexOffset;
            if (group == OBJECT_CREATE || group == OBJECT_DELETE)
            {
                // The request (CreateObjectCfg): object type, object identifier, remote flag, reserved.
                ChangeObjectList(group == OBJECT_CREATE, BitConverter.ToUInt32(data, 4));
                return;
            }
            if ((group & PROPERTY_MASK) != PROPERTY)
                return;
            uint property = group & 0x3FFFFF, priority = group >> PRIORITY_SHIFT & 0x1F;
            if (priority == 0)
            {
                SetReadAll(objId, property, data);
                return;
            }
            if (property != PRESENT_VALUE || priority > PRIORITIES)
                return;
            byte[] array = Read(PRIORITY_ARRAY, objId, PRIORITIES * ELEMENT);
            uint type = objId >> 22;
            uint choice = Array.IndexOf(binaryTypes, type) >= 0 ? 2u : Array.IndexOf(integerTypes, type) >= 0 ? 3u : 1u;
            int element = (int)(priority - 1) * ELEMENT;
            Array.Copy(BitConverter.GetBytes(choice), 0, array, element, 4);
            Array.Copy(data, 0, array, element + 4, Math.Min(data.Length, 4));
            Write(PRIORITY_ARRAY, objId, array);
            byte[] value = Read(RELINQUISH_DEFAULT, objId, 4);
            for (int i = PRIORITIES - 1; i >= 0; i--)
                if (BitConverter.ToUInt32(array, i * ELEMENT) != 0)
                    Array.Copy(array, i * ELEMENT + 4, value, 0, 4);
            Write(PRESENT_VALUE, objId, value);
        }

        /// <summary>
        /// The object's answer to the read of all its properties gets the property's new value: its
        /// entry (size word, bit 31 when another follows; object identifier; property, array index,
        /// data type, reserved; the value, filled up to 4 bytes) is replaced, or one is added after
        /// the last. An object without an answer is left without one.
        /// </summary>
        private void SetReadAll(uint objId, uint property, byte[] data)
        {
            byte[] answer = ReadAnswer(READ_ALL, objId, out int length);
            if (length < 8 || BitConverter.ToUInt32(answer, 0) == 0)
                return;
            List<byte> result = new List<byte>();
            bool found = false;
            foreach (int pos in Entries(answer, length))
            {
                uint size = BitConverter.ToUInt32(answer, pos);
                int entry = Math.Min(8 + ((int)(size & 0x3FFFFFFF) + 3 & ~3), length - pos);
                bool more = (size & 0x80000000) != 0;
                if (BitConverter.ToUInt32(answer, pos + 8) == property)
                {
                    found = true;
                    AddEntry(result, size & 0x80000000, objId, property, BitConverter.ToUInt32(answer, pos + 16), data);
                }
                else
                {
                    byte[] bytes = new byte[entry];
                    Array.Copy(answer, pos, bytes, 0, entry);
                    if (!more && !found)
                        bytes[3] |= 0x80;
                    result.AddRange(bytes);
                }
            }
            if (!found)
                AddEntry(result, 0, objId, property, 0, data);
            m_client.Write(READ_ALL, objId, new AdsStream(result.ToArray()));
        }

        /// <summary>
        /// A created object is added to the device's object list (one of the instance 4194303 gets
        /// the first instance of its type that is free); the creation of one the device holds (on
        /// the list, or the device object) is refused with an ADS error, as a device answers it
        /// (object identifier already exists). A deleted object is taken out. A created
        /// object without a name gets one of the device's, "Object_<type>_<instance>", unique on
        /// the device as its identifier is.
        /// </summary>
        private void ChangeObjectList(bool create, uint objId)
        {
            List<uint> list = ObjectList();
            if (create && (objId & ANY_INSTANCE) == ANY_INSTANCE)
                for (objId &= ~ANY_INSTANCE; list.Contains(objId); objId++) ;
            else if (create && (objId == m_device || list.Contains(objId)))
                throw new AdsErrorException(AdsErrorCode.DeviceInvalidAccess);
            if (!create)
                list.Remove(objId);
            else
                list.Add(objId);
            Write(OBJECT_LIST, m_device, list.SelectMany(BitConverter.GetBytes).ToArray());
            if (!create)
                return;
            ReadAnswer(PROPERTY + OBJECT_NAME, objId, out int length);
            if (length == 0)
                Write(OBJECT_NAME, objId, Encoding.ASCII.GetBytes("Object_" + (objId >> 22) + "_" + (objId & ANY_INSTANCE)));
        }

        private List<uint> ObjectList()
        {
            byte[] answer = ReadAnswer(PROPERTY + OBJECT_LIST, m_device, out int length);
            List<uint> list = new List<uint>();
            for (int pos = 0; pos + 4 <= length; pos += 4)
                list.Add(BitConverter.ToUInt32(answer, pos));
            return list;
        }

        /// <summary>
        /// The value of the property's entry (see SetReadAll) in the object's answer to the read
        /// of all its properties, as long as its size word less 16 (property, array index, data
        /// type, reserved); null where the object has no answer or the answer no entry of the property.
        /// </summary>
        private byte[] ReadAllValue(uint objId, uint property)
        {
            byte[] answer = ReadAnswer(READ_ALL, objId, out int length);
            foreach (int pos in Entries(answer, length))
                if (BitConverter.ToUInt32(answer, pos + 8) == property)
                    return answer.Skip(pos + 24).Take((int)(BitConverter.ToUInt32(answer, pos) & 0x3FFFFFFF) - 16).ToArray();
            return null;
        }

        /// <summary>
        /// The positions of the entries (see SetReadAll) in an answer to the read of all of an
        /// object's properties, up to the one without bit 31; none where the answer is empty.
        /// </summary>
        private static IEnumerable<int> Entries(byte[] answer, int length)
        {
            bool more = length >= 8 && BitConverter.ToUInt32(answer, 0) != 0;
            for (int pos = 0; more && pos + 24 <= length; pos += 8 + ((int)(BitConverter.ToUInt32(answer, pos) & 0x3FFFFFFF) + 3 & ~3))
            {
                more = (BitConverter.ToUInt32(answer, pos) & 0x80000000) != 0;
                yield return pos;
            }
        }

        /// <summary>What the device answers at the address, and the answer's length.</summary>
        private byte[] ReadAnswer(uint group, uint offset, out int length)
        {
            AdsStream stream = new AdsStream(200000);
            length = m_client.Read(group, offset, stream);
            return stream.ToArray();
        }

        private static void AddEntry(List<byte> answer, uint more, uint objId, uint property, uint type, byte[] data)
        {
            foreach (uint word in new[] { (uint)(16 + data.Length) | more, objId, property, 0xFFFFFFFF, type, 0u })
                answer.AddRange(BitConverter.GetBytes(word));
            answer.AddRange(data);
            answer.AddRange(new byte[(4 - data.Length % 4) % 4]);
        }

        private byte[] Read(uint property, uint objId, int length)
        {
            AdsStream stream = new AdsStream(length);
            m_client.Read(PROPERTY + property, objId, stream);
            return stream.ToArray();
        }

        private void Write(uint property, uint objId, byte[] data)
        {
            m_client.Write(PROPERTY + property, objId, new AdsStream(data));
        }
    }
}
