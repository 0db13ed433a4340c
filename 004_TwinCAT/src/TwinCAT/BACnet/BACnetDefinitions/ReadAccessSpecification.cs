/*
 * Converts BACnet read-access data between objects and the byte streams of IListSerializable. The
 * three list classes hand their whole stream to ListDeserializer for their element type and keep
 * the entries in a public array. ReadAccessSpecification writes its object identifier as four
 * bytes ahead of its property reference list, and reads them back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetPropertyReferenceList</c> is a list of property references.
    /// </summary>
    public class BACnetPropertyReferenceList : IListSerializable
    {
        public BACnetPropertyReference[] entries;

        /// <summary>
        /// Starts with an empty array rather than null, so GetStreamData can be called before any
        /// SetStreamData.
        /// </summary>
        public BACnetPropertyReferenceList()
        {
            entries = new BACnetPropertyReference[0];
        }

        /// <summary>
        /// Replaces all entries with those ListDeserializer reads from data. It returns true
        /// whenever the deserializer returns, so the return value can't tell an empty list from a
        /// full one.
        /// </summary>
        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<BACnetPropertyReference>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            // A null array, which a caller can set because the field is public, is written as an
            // empty list. Without this check, the List constructor would throw on null.
            if (entries == null)
            {
                return ListDeserializer<BACnetPropertyReference>.RawSerializeList(new List<BACnetPropertyReference>());
            }
            return ListDeserializer<BACnetPropertyReference>.RawSerializeList(new List<BACnetPropertyReference>(entries));
        }
    }

    /// <summary>
    /// <c>ReadAccessSpecification</c> names properties of one object to be read together. Stream
    /// form: the object identifier, then the property reference list.
    /// </summary>
    public class ReadAccessSpecification : IListSerializable
    {
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetPropertyReferenceList propertyReferenceList;

        public ReadAccessSpecification()
        {
            propertyReferenceList = new BACnetPropertyReferenceList();
        }

        /// <summary>
        /// Reads the identifier from the first four bytes with BitConverter, so data needs at least
        /// four bytes. The result is that of the nested list, which is true whenever it returns.
        /// </summary>
        public bool SetStreamData(byte[] data)
        {
            objectIdentifier = new BACnetObjectIdentifier(BitConverter.ToUInt32(data, 0));
            propertyReferenceList = new BACnetPropertyReferenceList();
            return propertyReferenceList.SetStreamData(ArrayHelper.CropArray(data, 4));
        }

        public byte[] GetStreamData()
        {
            // Uses the order SetStreamData reads, e.g. one object with two property references
            // gives four identifier bytes, then the bytes ListDeserializer writes for those two
            // references.
            return ArrayHelper.MergeArray(new byte[][] { BitConverter.GetBytes(objectIdentifier.objId), propertyReferenceList.GetStreamData() });
        }
    }

    /// <summary>
    /// <c>ReadAccessSpecificationList</c> is a list of read access specifications, e.g. the
    /// members of a group object.
    /// </summary>
    public class ReadAccessSpecificationList : IListSerializable
    {
        public ReadAccessSpecification[] entries;

        public ReadAccessSpecificationList()
        {
            entries = new ReadAccessSpecification[0];
        }

        public bool SetStreamData(byte[] data)
        {
            // Each element is a ReadAccessSpecification, so every element's stream carries its own
            // nested property reference list.
            entries = ListDeserializer<ReadAccessSpecification>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<ReadAccessSpecification>.RawSerializeList(new List<ReadAccessSpecification>());
            }
            return ListDeserializer<ReadAccessSpecification>.RawSerializeList(new List<ReadAccessSpecification>(entries));
        }
    }

    /// <summary>
    /// <c>ReadAccessResultList</c> holds the values read for read access specifications, e.g. the
    /// present value of a group object, as results of a read property multiple.
    /// </summary>
    public class ReadAccessResultList : IListSerializable
    {
        public ReadPropertyMultipleResult[] entries;

        public ReadAccessResultList()
        {
            entries = new ReadPropertyMultipleResult[0];
        }

        public bool SetStreamData(byte[] data)
        {
            entries = ListDeserializer<ReadPropertyMultipleResult>.RawDeserializeList(data).ToArray();
            return true;
        }

        public byte[] GetStreamData()
        {
            if (entries == null)
            {
                return ListDeserializer<ReadPropertyMultipleResult>.RawSerializeList(new List<ReadPropertyMultipleResult>());
            }
            return ListDeserializer<ReadPropertyMultipleResult>.RawSerializeList(new List<ReadPropertyMultipleResult>(entries));
        }
    }
}
