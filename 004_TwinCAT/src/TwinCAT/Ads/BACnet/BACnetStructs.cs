/*
 * Plain data classes form a serializable BACnet configuration tree: a configuration holds servers
 * and clients, each of these holds objects, and each object holds named properties whose values
 * are untyped. Every collection field is created with its instance, so a new node starts with
 * empty lists rather than null and can be filled with Add directly. The XmlInclude list on
 * BACnetProperty lets XmlSerializer write and read the concrete types that may sit behind its
 * object-typed Value.
 */
namespace TwinCAT.Ads.BACnet {

    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System;
    using BACnetDefinitions;

    /// <summary>
    /// Root of the tree; servers and clients are kept in separate lists that start empty.
    /// </summary>
    public class BACnetConfiguration
    {
        public List<BACnetServer> server = new List<BACnetServer>();
        public List<BACnetClient> clients = new List<BACnetClient>();
    }

    /// <summary>
    /// Unlike a client, a server entry also carries an IP address and device id, both stored as
    /// plain ints.
    /// </summary>
    public class BACnetServer
    {
        public string objName;
        public int ipAddr;
        public int devId;
        public List<BACnetObject> objects = new List<BACnetObject>();
    }

    /// <summary>
    /// A client entry has only a name and its objects, with no address or device id.
    /// </summary>
    public class BACnetClient
    {
        public string objName;
        public List<BACnetObject> objects = new List<BACnetObject>();
    }

    public class BACnetObject
    {
        /// <summary>
        /// Raw numeric object type, limited by UInt16 to 0 through 65535.
        /// </summary>
        public UInt16 objType;
        public String objName;
        public List<BACnetProperty> properties = new List<BACnetProperty>();
    }

    // XmlSerializer only accepts runtime types it knows about for an object-typed member, so each
    // type that Value may hold must be listed here; array types count as distinct types and need
    // their own entries. A Value of an unlisted custom type makes serialization throw an
    // InvalidOperationException.
    [XmlInclude(typeof(BACnetDeviceObjectPropertyReference[]))]
    [XmlInclude(typeof(BACnetValueList))]
    [XmlInclude(typeof(BACnetSetpointReference))]
    [XmlInclude(typeof(BACnetReliability))]
    [XmlInclude(typeof(BACnetSegmentation))]
    [XmlInclude(typeof(BACnetDestination[]))]
    [XmlInclude(typeof(BACnetProgramRequest))]
    [XmlInclude(typeof(BACnetProgramState))]
    [XmlInclude(typeof(BACnetEventParameter))]
    [XmlInclude(typeof(BACnetEventTransitionBits))]
    [XmlInclude(typeof(BACnetVTSession))]
    [XmlInclude(typeof(UnsignedIntegerList))]
    [XmlInclude(typeof(Null))]
    [XmlInclude(typeof(BACnetDateTime))]
    [XmlInclude(typeof(BACnetObjectPropertyReference))]
    [XmlInclude(typeof(BACnetEngineeringUnits))]
    [XmlInclude(typeof(BACnetCalendarEntry))]
    [XmlInclude(typeof(BACnetCalendarEntry[]))]
    [XmlInclude(typeof(BACnetAddressBinding))]
    [XmlInclude(typeof(BACnetDateRange))]
    [XmlInclude(typeof(BACnetEventState))]
    [XmlInclude(typeof(BACnetEventType))]
    [XmlInclude(typeof(BACnetSpecialEventList))]
    [XmlInclude(typeof(BACnetFileAccessMethod))]
    [XmlInclude(typeof(BACnetLimitEnable))]
    [XmlInclude(typeof(ReadAccessSpecificationList))]
    [XmlInclude(typeof(BACnetDeviceObjectPropertyReference))]
    [XmlInclude(typeof(BACnetSessionKey))]
    [XmlInclude(typeof(BACnetDate))]
    [XmlInclude(typeof(BACnetTime))]
    [XmlInclude(typeof(BACnetNotifyType))]
    [XmlInclude(typeof(BACnetObjectIdentifier))]
    [XmlInclude(typeof(BACnetObjectIdentifier[]))]
    [XmlInclude(typeof(BACnetDeviceObjectPropertyReference))]
    [XmlInclude(typeof(BACnetObjectType))]
    [XmlInclude(typeof(BACnetDailyScheduleList))]
    [XmlInclude(typeof(BACnetObjectType))]
    [XmlInclude(typeof(BACnetPriorityValue))]
    [XmlInclude(typeof(BACnetObjectIdentifier))]
    [XmlInclude(typeof(BACnetObjectTypesSupported))]
    [XmlInclude(typeof(BACnetServicesSupported))]
    [XmlInclude(typeof(BACnetProgramError))]
    [XmlInclude(typeof(BACnetRecipient))]
    [XmlInclude(typeof(BACnetDestination))]
    [XmlInclude(typeof(CharacterStringExtList))]
    [XmlInclude(typeof(BACnetStatusFlags))]
    [XmlInclude(typeof(BACnetDeviceStatus))]
    [XmlInclude(typeof(BACnetRecipient))]
    [XmlInclude(typeof(BACnetVTClass))]
    [XmlInclude(typeof(BACnetPolarity))]
    [XmlInclude(typeof(BACnetClientCOV))]
    [XmlInclude(typeof(BACnetTimeStamp))]
    [XmlInclude(typeof(BACnetLogRecordList))]
    [XmlInclude(typeof(BACnetCOVSubscription))]
    [XmlInclude(typeof(BACnetLifeSafetyMode))]
    [XmlInclude(typeof(BACnetLifeSafetyOperation))]
    [XmlInclude(typeof(BACnetSilencedState))]
    [XmlInclude(typeof(BACnetLifeSafetyState))]
    [XmlInclude(typeof(BACnetPropertyReferenceList))]
    [XmlInclude(typeof(BACnetActionList))]
    [XmlInclude(typeof(BACnetActionListList))]
    public class BACnetProperty {
        public string Name;
        public uint Id;
        // Serialized with an xsi:type attribute naming its runtime type, which is how
        // deserialization recreates the matching included type instead of a plain object.
        public object Value;
    }
}
