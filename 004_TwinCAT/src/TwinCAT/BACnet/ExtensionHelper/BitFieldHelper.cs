using System;
using System.Text;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Helper class to work with bit field properties
    /// </summary>
    public class BitFieldHelper
    {
        /// <summary>
        /// Bit 0 of from left side is byte 1 Bit 7 of Byte Array
        /// </summary>
        /// <param name="bit"></param>
        /// <returns></returns>
        private static byte BitFieldBit(byte bit)
        {
            // This reduces to bit itself: (bit/8)*8 + bit%8 == bit.
            return (byte)(((byte)(bit / 8)) * 8 + bit % 8);
        }

        /// <summary>
        /// Test bit, bit 0 is first item in byte array
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static bool IsBitFieldBitSet(byte[] bytes, byte bit)
        {
            // Byte 0 is a header, so bit n is in byte n/8+1, counted from the most significant
            // bit. Bits past the array read as false.
            if (bit / 8 + 1 >= bytes.Length)
                return false;
            return (bytes[bit / 8 + 1] & (1 << 7 - bit % 8)) > 0;
        }

        /// <summary>
        /// Set Bit 
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="bit"></param>
        public static void SetBitFieldBit(ref byte[] bytes, byte bit)
        {
            // No bounds check here; a bit past the end of the array throws
            // IndexOutOfRangeException.
            bytes[bit / 8 + 1] |= (byte)(1 << 7 - bit % 8);
        }

        /// <summary>
        /// Remove Bit
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="bit"></param>
        public static void UnSetBitFieldBit(ref byte[] bytes, byte bit)
        {
            bytes[bit / 8 + 1] &= (byte)(~(1 << 7 - bit % 8));
        }


        /// <summary>
        /// Test bit
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static bool IsBitFieldBitSet(uint data, byte bit)
        {
            byte[] bytes = System.BitConverter.GetBytes(data);

            // bit must be below 24; byte index bit/8+1 must stay within the 4 bytes.
            return (bytes[bit / 8 + 1] & (1 << 7 - bit % 8)) > 0;
        }

        /// <summary>
        /// Set Bit 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bit"></param>
        public static void SetBitFieldBit(ref uint data, byte bit)
        {
            byte[] bytes = System.BitConverter.GetBytes(data);

            bytes[bit / 8 + 1] |= (byte)(1 << 7 - bit % 8);

            data = BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Remove Bit
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bit"></param>
        public static void UnSetBitFieldBit(ref uint data, byte bit)
        {
            byte[] bytes = System.BitConverter.GetBytes(data);

            bytes[bit / 8 + 1] &= (byte)(~(1 << 7 - bit % 8));

            data = BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Special Bit-field functions - see BACnet RP 135-1-1995 page  L-8
        /// for description
        /// </summary>
        /// <param name="bit0"></param>
        /// <param name="bit1"></param>
        /// <param name="bit2"></param>
        /// <param name="bit3"></param>
        /// <returns></returns>
        public static byte[] GetBitField(bool bit0, bool bit1, bool bit2, bool bit3)
        {
            byte[] bf = new byte[2];
            // Byte 0 holds the unused-bit count of the last byte: 4 bits used leaves 4 unused. The
            // 3-bit variant stores 5 and the 2-bit variant 6.
            bf[0] = 0x04;
            if (bit0)
            {
                SetBitFieldBit(ref bf, 0);
            }
            if (bit1)
            {
                SetBitFieldBit(ref bf, 1);
            }
            if (bit2)
            {
                SetBitFieldBit(ref bf, 2);
            }
            if (bit3)
            {
                SetBitFieldBit(ref bf, 3);
            }
            return bf;
        }

        /// <summary>
        /// Special Bit-field functions - see BACnet RP 135-1-1995 page  L-8
        /// for description
        /// </summary>
        /// <param name="bit0"></param>
        /// <param name="bit1"></param>
        /// <param name="bit2"></param>
        /// <returns></returns>
        public static byte[] GetBitField(bool bit0, bool bit1, bool bit2)
        {
            byte[] bf = new byte[2];
            bf[0] = 0x05;
            if (bit0)
            {
                SetBitFieldBit(ref bf, 0);
            }
            if (bit1)
            {
                SetBitFieldBit(ref bf, 1);
            }
            if (bit2)
            {
                SetBitFieldBit(ref bf, 2);
            }
            return bf;
        }

        /// <summary>
        /// Special Bit-field functions - see BACnet RP 135-1-1995 page  L-8
        /// for description
        /// </summary>
        /// <param name="bit0"></param>
        /// <param name="bit1"></param>
        /// <returns></returns>
        public static byte[] GetBitField(bool bit0, bool bit1)
        {
            byte[] bf = new byte[2];
            bf[0] = 0x06;
            if (bit0)
            {
                SetBitFieldBit(ref bf, 0);
            }
            if (bit1)
            {
                SetBitFieldBit(ref bf, 1);
            }
            return bf;
        }
    }
}
