using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetSpecialEvent</c> is an exception of a schedule: the days, given by a calendar entry
    /// or by a calendar object, the time values on them and the priority of the event (1 = highest
    /// .. 16). A union: choice says which of the two members after it names the days; the members
    /// follow in the order of BACnetSpecialEventChoice. Stream form: choice, the chosen member
    /// (12 or 4 bytes), the priority as UInt32, then the time value list.
    /// </summary>
    public class BACnetSpecialEvent : IListSerializable
    {
        public BACnetSpecialEventChoice choice;
        public BACnetCalendarEntry calendarEntry;
        public BACnetObjectIdentifier calendarReference;
        public BACnetTimeValueList listOfTimeValues;
        public UInt32 eventPriority;

        public BACnetSpecialEvent()
        {
            DefaultInit(null);
        }

        public BACnetSpecialEvent(BACnetCalendarEntry calendarEntry, UInt32 eventPriority, BACnetTimeValueList listOfTimeValues)
        {
            this.choice = BACnetSpecialEventChoice.calendarEntry;
            this.calendarEntry = calendarEntry;
            this.eventPriority = eventPriority;
            this.listOfTimeValues = listOfTimeValues;
        }

        public BACnetSpecialEvent(BACnetObjectIdentifier calendarReference, UInt32 eventPriority, BACnetTimeValueList listOfTimeValues)
        {
            this.choice = BACnetSpecialEventChoice.calendarReference;
            this.calendarReference = calendarReference;
            this.eventPriority = eventPriority;
            this.listOfTimeValues = listOfTimeValues;
        }

        /// <summary>
        /// Any date, lowest priority, no time values.
        /// </summary>
        public void DefaultInit(List<PropertyGridEntry> props)
        {
            choice = BACnetSpecialEventChoice.calendarEntry;
            BACnetDate anyDate = new BACnetDate();
            anyDate.year = anyDate.month = anyDate.day = anyDate.dayOfWeek = 0xFF;
            calendarEntry = new BACnetCalendarEntry(anyDate);
            calendarReference = new BACnetObjectIdentifier(BACnetObjectType.Calendar, 4194303);
            eventPriority = 16;
            listOfTimeValues = new BACnetTimeValueList();
        }

        public bool SetStreamData(byte[] data)
        {
            choice = (BACnetSpecialEventChoice)BitConverter.ToUInt32(data, 0);
            data = ArrayHelper.CropArray(data, 4);
            if (choice == BACnetSpecialEventChoice.calendarEntry)
            {
                calendarEntry = Deserializer<BACnetCalendarEntry>.RawDeserialize(data);
                data = ArrayHelper.CropArray(data, Deserializer<BACnetCalendarEntry>.GetTypeSize(typeof(BACnetCalendarEntry)));
            }
            else
            {
                calendarReference = new BACnetObjectIdentifier(BitConverter.ToUInt32(data, 0));
                data = ArrayHelper.CropArray(data, 4);
            }
            eventPriority = BitConverter.ToUInt32(data, 0);
            listOfTimeValues = new BACnetTimeValueList();
            return listOfTimeValues.SetStreamData(ArrayHelper.CropArray(data, 4));
        }

        public byte[] GetStreamData()
        {
            byte[] days;
            if (choice == BACnetSpecialEventChoice.calendarEntry)
            {
                days = Deserializer<BACnetCalendarEntry>.RawSerialize(calendarEntry);
            }
            else
            {
                days = BitConverter.GetBytes(calendarReference.objId);
            }
            return ArrayHelper.MergeArray(new byte[][] { BitConverter.GetBytes((UInt32)choice), days,
                BitConverter.GetBytes(eventPriority), listOfTimeValues.GetStreamData() });
        }
    }

    /// <summary>
    /// <c>BACnetSpecialEventList</c> is the exception schedule of a schedule object.
    /// </summary>
    public class BACnetSpecialEventList : IListSerializable
    {
        public BACnetSpecialEvent[] entries;

        public BACnetSpecialEventList()
        {
            entries = new BACnetSpecialEvent[0];
        }

        public BACnetSpecialEventList(BACnetSpecialEvent[] entries)
        {
            this.entries = entries;
        }

        public void AddBACnetSpecialEvent(BACnetSpecialEvent specialEvent)
        {
            entries = ArrayHelper.MergeArray<BACnetSpecialEvent>(new BACnetSpecialEvent[][] { entries, new BACnetSpecialEvent[] { specialEvent } });
        }

        /// <summary>
        /// The event for exactly these days and this priority, or null if there is none.
        /// </summary>
        public BACnetSpecialEvent GetSpecialEvent(BACnetCalendarEntry calendarEntry, UInt32 eventPriority)
        {
            foreach (BACnetSpecialEvent specialEvent in entries)
            {
                if (specialEvent.choice == BACnetSpecialEventChoice.calendarEntry &&
                    specialEvent.calendarEntry.Equals(calendarEntry) &&
                    specialEvent.eventPriority == eventPriority)
                {
                    return specialEvent;
                }
            }
            return null;
        }

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetSpecialEvent>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<BACnetSpecialEvent>.RawSerializeList(new List<BACnetSpecialEvent>());
            }
            return ListDeserializer<BACnetSpecialEvent>.RawSerializeList(new List<BACnetSpecialEvent>(entries));
        }
    }

    /// <summary>
    /// Priorities of special events (1 = highest .. 16 = lowest) the program sets.
    /// </summary>
    public enum BACnetSpecialEventPriority
    {
        /// <summary>
        /// Events entered by hand or imported from a calendar file.
        /// </summary>
        Manual = 1
    }
}
