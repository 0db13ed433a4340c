// Stand-in for TwinCAT.Ads: the stream, reader and writer that carry ADS data.
using System.IO;

namespace TwinCAT.Ads
{
    /// <summary>
    /// A memory stream whose buffer the client reads from and writes into.
    /// </summary>
    public class AdsStream : MemoryStream
    {
        public AdsStream()
        {
        }

        /// <summary>
        /// A stream of length bytes, all zero, that grows when written past its end.
        /// </summary>
        public AdsStream(int length) : base(length)
        {
            SetLength(length);
        }

        /// <summary>
        /// A stream over the caller's array: reads and writes go through it, and GetBuffer returns it.
        /// </summary>
        public AdsStream(byte[] buffer) : base(buffer, 0, buffer.Length, true, true)
        {
        }
    }

    public class AdsBinaryReader : BinaryReader
    {
        public AdsBinaryReader(AdsStream stream) : base(stream)
        {
        }
    }

    public class AdsBinaryWriter : BinaryWriter
    {
        public AdsBinaryWriter(AdsStream stream) : base(stream)
        {
        }
    }
}
