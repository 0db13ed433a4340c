/*
 * Holds an 8-byte session key with the peer address it belongs to.
 */
using System.Runtime.InteropServices;

namespace BACnetDefinitions
{
    public struct BACnetSessionKey
    {
        /// <summary>
        /// Marshals inline as exactly 8 bytes; the array field starts null, so assign one before
        /// marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] sessionKey;
        public BACnetAddress peerAddress;


    }
}
