// Stand-in for TwinCAT.Ads: the AMS net id, six bytes written as dotted text.
using System;

namespace TwinCAT.Ads
{
    public class AmsNetId
    {
        private readonly byte[] m_bytes = new byte[6];

        public AmsNetId()
        {
        }

        /// <summary>
        /// Parses six dotted numbers, e.g. "127.0.0.1.1.1".
        /// </summary>
        public AmsNetId(string netId)
        {
            string[] parts = netId.Trim().Split('.');
            if (parts.Length != m_bytes.Length)
                throw new FormatException("An AMS net id has six parts: " + netId);
            for (int i = 0; i < parts.Length; i++)
                m_bytes[i] = byte.Parse(parts[i]);
        }

        public AmsNetId(byte[] netId)
        {
            Array.Copy(netId, m_bytes, m_bytes.Length);
        }

        /// <summary>
        /// The net id of this machine.
        /// </summary>
        public static AmsNetId Local
        {
            get { return new AmsNetId("127.0.0.1.1.1"); }
        }

        public byte[] ToBytes()
        {
            return (byte[])m_bytes.Clone();
        }

        public override string ToString()
        {
            return string.Join(".", m_bytes);
        }

        public override bool Equals(object obj)
        {
            AmsNetId other = obj as AmsNetId;
            return other != null && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
