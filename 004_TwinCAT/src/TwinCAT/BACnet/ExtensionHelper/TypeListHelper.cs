using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// A type that implements this interface is able to serialize and deserialize itself
    /// to and from a byte array
    /// </summary>
    public interface IListSerializable
    {
        /// <summary>
        /// Sets the object members from the serialized byte array (reverse serialization) 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool SetStreamData(byte[] data);

        /// <summary>
        /// Gets the serialized byte array of the object members
        /// </summary>
        /// <returns></returns>
        byte[] GetStreamData();
    }
    /// <summary>
    /// For ListSerializable objects that need header Information
    /// </summary>
    public interface IListSerializableHdrInfo
    {
        /// <summary>
        /// Gets the 4 header bytes found at offset 4 of each list entry.
        /// </summary>
        void SetHdrInfo(byte[] data);
    }
    /// <summary>
    /// Provides functions to serialize and deserialize dynamic lists 
    /// that can contain variabel amount of bytes per entry (ENTRYSIZE may vary).
    /// Used for ListSerializable objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListDeserializer<T> where T : IListSerializable, new()
    {
        /// <summary>
        /// Aligns the size to a 4byte boundary
        /// </summary>
        /// <param name="nSize"></param>
        /// <returns></returns>
        private static uint AlignedSize(uint nSize)
        {
            // Rounds up to a multiple of 4: 5 becomes 8, 8 stays 8, 0 stays 0.
            return 4 * ((nSize + 3) / 4);
        }
        /// <summary>
        /// Aligns the size to a 4byte boundary
        /// </summary>
        /// <param name="nSize"></param>
        /// <returns></returns>
        private static uint AlignedSize(int nSize)
        {
            return (uint)(4 * ((nSize + 3) / 4));
        }
        /// <summary>
        /// Raw deserialization of the dynamic list
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<T> RawDeserializeList(byte[] data)
        {
            // Each entry is a 4-byte size word, 4 header bytes, then the data padded to 4 bytes.
            // Bit 31 of the size means another entry follows; the two top bits are not part of the
            // length.
            List<T> retVal = new List<T>();
            uint nSize = 0;
            do
            {
                // Fewer than 8 bytes cannot hold an entry header, so an empty list comes back.
                if (data.Length < 8)
                {
                    break;
                }
                nSize = BitConverter.ToUInt32(data, 0);
                byte[] arrData = new byte[nSize & 0x3FFFFFFF];
                // A size larger than the remaining bytes throws here.
                System.Array.Copy(data, 8, arrData, 0, arrData.Length);
                // A zero-size entry adds no item, but its 8 bytes are still skipped.
                if (nSize > 0)
                {
                    T item = new T();
                    if (item is IListSerializableHdrInfo)
                    {
                        byte[] hdrInfo = new byte[4];
                        System.Array.Copy(data, 4, hdrInfo, 0, 4);
                        (item as IListSerializableHdrInfo).SetHdrInfo(hdrInfo);
                    }
                    // Items whose SetStreamData returns false are dropped silently.
                    if (item.SetStreamData(arrData))
                        retVal.Add(item);
                }
                // Cut data array
                byte[] newData = new byte[(int)(data.Length - 8 - AlignedSize(arrData.Length))];
                // Example: size 5 drops 8 + 8 = 16 bytes, reaching the next entry.
                System.Array.Copy(data, (int)(8 + AlignedSize(arrData.Length)), newData, 0, newData.Length);
                data = newData;
            }
            while (((nSize & 0x80000000) > 0) && (data.Length >= 8));
            return retVal;
        }
        /// <summary>
        /// Serializes the dynamic list
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static byte[] RawSerializeList(List<T> list)
        {
            // The buffer is rebuilt and copied once per item, so the cost grows with the square of
            // the list length.
            byte[] retBuffer = new byte[0];
            for (int i = 0; i < list.Count; i++)
            {
                // Get item data
                byte[] arrBuffer = list[i].GetStreamData();
                uint nSize = (uint)arrBuffer.Length;
                // Every entry but the last gets the "more follows" bit 31; the header bytes stay
                // zero.
                if (i != (list.Count - 1))
                    nSize |= 0x80000000;
                // Create new buffer
                byte[] newBuffer = new byte[retBuffer.Length + AlignedSize(arrBuffer.Length) + 8];
                // Write data into buffer
                System.Array.Copy(BitConverter.GetBytes(nSize), 0, newBuffer, retBuffer.Length, 4);
                // The old contents are copied in after the size word was written; this is fine
                // because the two ranges do not overlap.
                System.Array.Copy(retBuffer, 0, newBuffer, 0, retBuffer.Length);
                System.Array.Copy(arrBuffer, 0, newBuffer, retBuffer.Length + 8, arrBuffer.Length);
                retBuffer = newBuffer;
            }
            // An empty list is written as one 8-byte zero entry, which the reader reads as a
            // single entry with no item.
            if (list.Count == 0)
            {
                // Add the EnverList Entry
                return new byte[8];
            }
            return retBuffer;
        }
    }
    /// <summary>
    /// Helper class for array handling
    /// </summary>
    public class ArrayHelper
    {
        /// <summary>
        /// Crops the array by shrinking it from the front
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] CropArray(byte[] arr, int len)
        {
            // len must be between 0 and arr.Length or this throws.
            byte[] retVal = new byte[arr.Length - len];
            System.Array.Copy(arr, len, retVal, 0, retVal.Length);
            return retVal;
        }
        /// <summary>
        /// Crops the array by shrinking it from the front
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static T[] CropArray<T>(T[] arr, int len)
        {
            T[] retVal = new T[arr.Length - len];
            System.Array.Copy(arr, len, retVal, 0, retVal.Length);
            return retVal;
        }
        /// <summary>
        /// Gets the tail array from the passed array
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] GetArrayTail(byte[] arr, int len)
        {
            // len must not be larger than arr.Length; for example length 10 and len 3 returns
            // bytes 7 to 9.
            byte[] retVal = new byte[len];
            System.Array.Copy(arr, arr.Length - len, retVal, 0, retVal.Length);
            return retVal;
        }
        /// <summary>
        /// Gets the head array from the passed array
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] GetArrayHead(byte[] arr, int len)
        {
            byte[] retVal = new byte[len];
            System.Array.Copy(arr, 0, retVal, 0, retVal.Length);
            return retVal;
        }
        /// <summary>
        /// Merges passed arrays together
        /// </summary>
        /// <param name="arrArr"></param>
        /// <returns></returns>
        public static byte[] MergeArray(params byte[][] arrArr)
        {
            // Any null inner array throws; empty inner arrays add nothing.
            int len = 0;
            for (int i = 0; i < arrArr.Length; i++)
                len += arrArr[i].Length;
            byte[] retVal = new byte[len];
            int pos = 0;
            for (int i = 0; i < arrArr.Length; i++)
            {
                System.Array.Copy(arrArr[i], 0, retVal, pos, arrArr[i].Length);
                pos += arrArr[i].Length;
            }
            return retVal;
        }
        /// <summary>
        /// Merges passed arrays together of type T
        /// </summary>
        /// <param name="arrArr"></param>
        /// <returns></returns>
        public static T[] MergeArray<T>(params T[][] arrArr)
        {
            int len = 0;
            for (int i = 0; i < arrArr.Length; i++)
                len += arrArr[i].Length;
            T[] retVal = new T[len];
            int pos = 0;
            for (int i = 0; i < arrArr.Length; i++)
            {
                System.Array.Copy(arrArr[i], 0, retVal, pos, arrArr[i].Length);
                pos += arrArr[i].Length;
            }
            return retVal;
        }
    }
    /// <summary>
    /// Serializer and deserializer class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Deserializer<T>
    {
        /// <summary>
        /// Gets the objectsize in Bytes
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static int GetObjectSize(object o)
        {
            // Enums are counted as 4 bytes whatever their underlying type; strings count
            // characters, not encoded bytes.
            if (o.GetType().IsEnum)
                return 4;
            if (o is string)
                return ((string)o).Length;
            return Marshal.SizeOf(o.GetType());
        }
        /// <summary>
        /// Gets the typesize in bytes
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static int GetTypeSize(Type t)
        {
            if (t.IsEnum)
                return 4;
            return Marshal.SizeOf(t);
        }
        /// <summary>
        /// Deserializes an byte array into an array of type T
        /// </summary>
        /// <param name="byteArr"></param>
        /// <returns></returns>
        public static T[] RawDeserializeArray(byte[] byteArr)
        {
            // An empty buffer gives an empty array before the size check, which would otherwise
            // divide by a zero-sized type.
            if (byteArr.Length == 0)
                return new T[0];
            int typeSize = GetTypeSize(typeof(T));
            // The buffer must be a whole multiple of the element size; for a 6-byte struct, 18
            // bytes give 3 elements and 20 bytes throw.
            if ((byteArr.Length % typeSize) != 0)
                throw new Exception("Incompatible array length for type " + typeof(T).ToString() + ".");
            T[] retVal = new T[byteArr.Length / typeSize];
            for (int i = 0, j = 0; i < (byteArr.Length / typeSize); i++)
            {
                byte[] arrItem = new byte[typeSize];
                Array.Copy(byteArr, j, arrItem, 0, typeSize);
                j += typeSize;
                retVal[i] = RawDeserialize(arrItem);
            }
            return retVal;
        }
        /// <summary>
        /// Serializes an array of type T
        /// </summary>
        /// <param name="objArr"></param>
        /// <returns></returns>
        public static byte[] RawSerializeArray(T[] objArr)
        {
            // The buffer size uses GetTypeSize but each copy uses Marshal.SizeOf; these match only
            // for non-enum types.
            int bufLen = objArr.Length * GetTypeSize(typeof(T));
            byte[] buf = new byte[bufLen];
            for (int i = 0, j = 0; i < objArr.Length; i++)
            {
                Array.Copy(RawSerialize(objArr[i]), 0, buf, j, Marshal.SizeOf(typeof(T)));
                j += Marshal.SizeOf(typeof(T));
            }
            return buf;
        }
        /// <summary>
        /// Serializes a structure of type T 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] RawSerialize(T obj)
        {
            // Determine the structure size.
            int len = Marshal.SizeOf(obj);
            // Allocate a byte pointer at the size of the structure.
            IntPtr buffer = Marshal.AllocHGlobal(len);
            // Copy the structure's contents into the byte pointer.
            Marshal.StructureToPtr(obj, buffer, false);
            // Create a new byte array for the return value.
            byte[] retval = new byte[len];
            // Copy the data from the pointer into the return byte array.
            Marshal.Copy(buffer, retval, 0, len);
            // If StructureToPtr throws, this free is skipped and the native buffer leaks.
            Marshal.FreeHGlobal(buffer);
            return retval;
        }
        /// <summary>
        /// Deserializes a byte array into a structure of type T
        /// </summary>
        /// <param name="byteArr"></param>
        /// <returns></returns>
        public static T RawDeserialize(byte[] byteArr)
        {
            int len = GetTypeSize(typeof(T));
            // Longer input is accepted; only the first len bytes are read.
            if (len > byteArr.Length)
                throw new Exception("Byte array lenght does not match size of type " + typeof(T).ToString());
            IntPtr vBuffer = Marshal.AllocHGlobal(len);
            Marshal.Copy(byteArr, 0, vBuffer, len);
            T retVal = (T)Marshal.PtrToStructure(vBuffer, typeof(T));
            Marshal.FreeHGlobal(vBuffer);
            return retVal;
        }
        /// <summary>
        /// Deserializes an byte buffer into a structure of type t
        /// </summary>
        /// <param name="byteArr"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static object RawDeserialize(byte[] byteArr, Type t)
        {
            int len = GetTypeSize(t);
            if (len > byteArr.Length)
                throw new Exception("Byte array lenght does not match size of type " + typeof(T).ToString());
            IntPtr vBuffer = Marshal.AllocHGlobal(len);
            Marshal.Copy(byteArr, 0, vBuffer, len);
            object retVal = Marshal.PtrToStructure(vBuffer, t);
            Marshal.FreeHGlobal(vBuffer);
            return retVal;
        }
        /// <summary>
        /// Serializes an array of type t into an byte array
        /// </summary>
        /// <param name="objArr"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static byte[] RawSerializeArray(System.Array objArr, Type t)
        {
            int bufLen = objArr.Length * GetTypeSize(t);
            byte[] buf = new byte[bufLen];
            for (int i = 0, j = 0; i < objArr.Length; i++)
            {
                Array.Copy(RawSerialize(objArr.GetValue(i), t), 0, buf, j, Marshal.SizeOf(t));
                j += Marshal.SizeOf(t);
            }
            return buf;
        }
        /// <summary>
        /// Serializes an structure into an byte array
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static byte[] RawSerialize(object obj, Type t)
        {
            // Determine the structure size.
            int len = GetTypeSize(t);
            // Allocate a byte pointer at the size of the structure.
            IntPtr buffer = Marshal.AllocHGlobal(len);
            // Copy the structure's contents into the byte pointer.
            Marshal.StructureToPtr(obj, buffer, false);
            // Create a new byte array for the return value.
            byte[] retval = new byte[len];
            // Copy the data from the pointer into the return byte array.
            Marshal.Copy(buffer, retval, 0, len);
            Marshal.FreeHGlobal(buffer);
            return retval;
        }
        /// <summary>
        /// Deserializes an byte array into an array of type t
        /// </summary>
        /// <param name="byteArr"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static System.Array RawDeserializeArray(byte[] byteArr, Type t)
        {
            int typeSize = GetTypeSize(t);
            // Unlike the generic overload there is no check for an empty buffer first, though an
            // empty buffer still passes when typeSize is not zero.
            if ((byteArr.Length % typeSize) != 0)
                throw new Exception("Incompatible array length for type " + typeof(T).ToString() + ".");
            System.Array retVal = Array.CreateInstance(t, (byteArr.Length / typeSize));
            for (int i = 0, j = 0; i < (byteArr.Length / typeSize); i++)
            {
                byte[] arrItem = new byte[typeSize];
                Array.Copy(byteArr, j, arrItem, 0, typeSize);
                j += typeSize;
                retVal.SetValue(RawDeserialize(arrItem, t), i);
            }
            return retVal;
        }
    }
}
