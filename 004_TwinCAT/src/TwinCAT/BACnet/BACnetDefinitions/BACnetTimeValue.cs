using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetTimeValue</c> is a value that a schedule sets at a time of day. Stream form: the
    /// time (4 bytes), then the value in its stream form.
    /// </summary>
    public struct BACnetTimeValue : IListSerializable
    {
        public BACnetTime time;
        public BACnetValue value;

        public BACnetTimeValue(BACnetTime time, BACnetValue value)
        {
            this.time = time;
            this.value = value;
        }

        /// <summary>
        /// Midnight, with a value of the kind of the schedule default found in props (NULL when
        /// props holds none).
        /// </summary>
        public void DefaultInit(List<PropertyGridEntry> props)
        {
            time = new BACnetTime(0, 0, 0, 0);
            value = new BACnetValue();
            if (props == null)
            {
                return;
            }
            foreach (PropertyGridEntry entry in props)
            {
                if (entry.propId != (UInt32)BACnetPropertyIdentifier.ScheduleDefault)
                {
                    continue;
                }
                if (entry.propValue is BACnetValue)
                {
                    value = (BACnetValue)entry.propValue;
                }
                else if (entry.propValue is BACnetValueList && ((BACnetValueList)entry.propValue).entries.Length > 0)
                {
                    value = ((BACnetValueList)entry.propValue).entries[0];
                }
            }
        }

        public bool SetStreamData(byte[] data)
        {
            time = Deserializer<BACnetTime>.RawDeserialize(data);
            value = new BACnetValue();
            return value.SetStreamData(ArrayHelper.CropArray(data, 4));
        }

        public byte[] GetStreamData()
        {
            return ArrayHelper.MergeArray(new byte[][] { Deserializer<BACnetTime>.RawSerialize(time), value.GetStreamData() });
        }
    }

    /// <summary>
    /// <c>BACnetTimeValueList</c> is the list of the time values of one day.
    /// </summary>
    public class BACnetTimeValueList : IListSerializable
    {
        public BACnetTimeValue[] entries;

        public BACnetTimeValueList()
        {
            entries = new BACnetTimeValue[0];
        }

        public BACnetTimeValueList(BACnetTimeValue[] entries)
        {
            this.entries = entries;
        }

        public bool ContainsTimeValue(BACnetTimeValue timeValue)
        {
            return Array.IndexOf(entries, timeValue) >= 0;
        }

        public void AddBACnetTimeValue(BACnetTimeValue timeValue)
        {
            entries = ArrayHelper.MergeArray<BACnetTimeValue>(new BACnetTimeValue[][] { entries, new BACnetTimeValue[] { timeValue } });
        }

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetTimeValue>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetTimeValue>.RawSerializeList(new List<BACnetTimeValue>());
            }
            return ListDeserializer<BACnetTimeValue>.RawSerializeList(new List<BACnetTimeValue>(entries));
        }
    }

    /// <summary>
    /// <c>BACnetDailyScheduleList</c> is a weekly schedule: one time value list per day, Monday
    /// first (indexed by BACnetDaysOfWeek). Stream form: the seven lists as list entries.
    /// </summary>
    public class BACnetDailyScheduleList : IListSerializable
    {
        public BACnetTimeValueList[] days;

        public BACnetDailyScheduleList()
        {
            days = new BACnetTimeValueList[7];
            for (int i = 0; i < days.Length; i++)
            {
                days[i] = new BACnetTimeValueList();
            }
        }

        public BACnetDailyScheduleList(BACnetTimeValueList[] days)
        {
            this.days = days;
        }

        public bool SetStreamData(byte[] data)
        {
            days = ListDeserializer<BACnetTimeValueList>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            return ListDeserializer<BACnetTimeValueList>.RawSerializeList(new List<BACnetTimeValueList>(days));
        }
    }
}
