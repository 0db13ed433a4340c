using System;
using System.Text;
using System.Xml.Serialization;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetCharacterString</c> is a BACnet character string with its character set.
    /// Stream form (ST_BACnet_CharacterStringExt): a zero cookie byte, the encoding byte, the
    /// byte count as UInt16 and the encoded characters. Two strings are equal when their text is.
    /// </summary>
    public class BACnetCharacterString : IListSerializable
    {
        /// <summary>
        /// The text.
        /// </summary>
        public string stringData;
        /// <summary>
        /// The character set the text is coded in on the stream.
        /// </summary>
        public StringEncodingTypes encoding;

        public BACnetCharacterString()
            : this("")
        {
        }

        public BACnetCharacterString(string stringData)
            : this(stringData, XmlHelper.DefaultEncoding)
        {
        }

        public BACnetCharacterString(string stringData, StringEncodingTypes encoding)
        {
            this.stringData = stringData;
            this.encoding = encoding;
        }

        public BACnetCharacterString Clone()
        {
            return new BACnetCharacterString(stringData, encoding);
        }

        /// <summary>
        /// UCS-2 and UCS-4 are big-endian as BACnet sends them. DBCS and JIS carry no code page
        /// here and use the default encoder.
        /// </summary>
        public static Encoding GetEncoder(StringEncodingTypes encoding)
        {
            switch (encoding)
            {
                case StringEncodingTypes.USC2:
                    return Encoding.BigEndianUnicode;
                case StringEncodingTypes.USC4:
                    return new UTF32Encoding(true, false);
                case StringEncodingTypes.ISO8859:
                    return Encoding.GetEncoding(28591);
                case StringEncodingTypes.ASCII_UTF8:
                    return Encoding.UTF8;
            }
            return XmlHelper.DefaultEncoder;
        }

        public bool SetStreamData(byte[] data)
        {
            // A stream shorter than the 4 header bytes holds an empty string.
            if (data.Length < 2 || data[0] != 0)
            {
                return false;
            }
            encoding = (StringEncodingTypes)data[1];
            int len = 0;
            if (data.Length >= 4)
            {
                len = Math.Min(BitConverter.ToUInt16(data, 2), data.Length - 4);
            }
            stringData = len > 0 ? GetEncoder(encoding).GetString(data, 4, len) : "";
            return true;
        }

        public byte[] GetStreamData()
        {
            byte[] strData = GetEncoder(encoding).GetBytes(stringData == null ? "" : stringData);
            byte[] hdr = new byte[] { 0, (byte)encoding, 0, 0 };
            Array.Copy(BitConverter.GetBytes((UInt16)strData.Length), 0, hdr, 2, 2);
            return ArrayHelper.MergeArray(new byte[][] { hdr, strData });
        }

        public override string ToString()
        {
            return stringData;
        }

        public override bool Equals(object obj)
        {
            BACnetCharacterString other = obj as BACnetCharacterString;
            return !ReferenceEquals(other, null) && (other.stringData == stringData);
        }

        public override int GetHashCode()
        {
            return (stringData == null) ? 0 : stringData.GetHashCode();
        }

        public static bool operator ==(BACnetCharacterString a, BACnetCharacterString b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(BACnetCharacterString a, BACnetCharacterString b)
        {
            return !(a == b);
        }
    }
}
