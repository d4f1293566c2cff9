/*
 * Helpers that convert between byte arrays, integers and strings, and print bytes as hex. Integers
 * are read most significant byte first. Arrays are cut, joined and sliced by copying into new
 * arrays, and several of those methods catch exceptions and return an empty array. Strings map one
 * char to one byte by keeping each char's low 8 bits, so only characters up to 0xFF come back
 * unchanged.
 */
using System;

namespace CommonTools
{
    public static class ByteTools
    {
        //========================================================================
        // Conversions
        //========================================================================
        public static string ToString(this byte[] bytes, int index, int size)
        {
            string str = "";
            // Each byte becomes the char with the same code; the loop stops after size chars or at
            // the end of the array, whichever comes first.
            for (int ic = 0; (ic < size) && (index < bytes.Length); ic++)
                str += ((char)bytes[index++]).ToString();
            return str;
        }
        public static string ToString(this byte[] bytes, int index)
        {
            return ToString(bytes, index, bytes.Length - index);
        }
        public static bool IsDigit(this char aChar)
        { return ((aChar >= '0') && (aChar <= '9')); }

        public static bool IsHex(this char aChar)
        { return ("0123456789abcdefABCDEF").IndexOf(aChar) >= 0; }

        public static uint ToUInteger(this byte[] bytes, int index, int size)
        {
            uint value = 0;

            // A size reaching past the end is shortened, so index 2 and size 4 on a 5-byte array
            // read only the last 3 bytes.
            if ((index + size) > bytes.Length)
                size = bytes.Length - index;

            for (int ic = 0; ic < size; ic++)
            {
                // Bytes are read most significant first, so {0x12, 0x34} gives 0x1234; with more
                // than four bytes the earliest ones are shifted out of the 32-bit value.
                value = value << 8;
                value = value + (uint)bytes[index++];
            }

            return value;
        }

        public static int ToInteger(this byte[] bytes, int index, int size)
        {
            int value = 0;

            if ((index + size) > bytes.Length)
                size = bytes.Length - index;

            for (int ic = 0; ic < size; ic++)
            {
                value = value << 8;
                // Built the same way as ToUInteger, so four bytes whose first byte is 0x80 or more
                // give a negative int.
                value = value + (int)bytes[index++];
            }
            return value;
        }
        public static uint ToUInteger(this byte[] bytes, int size) { return ToUInteger(bytes, 0, size); }
        public static int ToInteger(this byte[] bytes, int size) { return ToInteger(bytes, 0, size); }

        public static byte[] CutHead(this byte[] bytes, int size) { return bytes.DeleteBytesAt(0, size); }

        public static byte[] CutTail(this byte[] bytes, int size) { return bytes.DeleteBytesAt(bytes.Length - size, size); }

        /// <summary>
        /// Copies the bytes before index, then the bytes after index + size, into a new array of
        /// Length - size: deleting 2 at index 1 from {A,B,C,D,E} yields {A,D,E}. A size larger than
        /// the array makes the allocation throw, and the caught exception leaves the empty array as
        /// the result.
        /// </summary>
        public static byte[] DeleteBytesAt(this byte[] bytes, int index, int size)
        {
            byte[] newBytes = new byte[0];
            try
            {
                newBytes = new byte[bytes.Length - size];

                int ic = 0, jc = 0;

                for (ic = 0; ic < index; ic++)
                    newBytes[ic] = bytes[ic];
                jc = ic;
                ic += size;

                while (ic < bytes.Length)
                {
                    newBytes[jc] = bytes[ic];
                    ic++; jc++;
                }
            }
            catch
            {
            }
            return newBytes;
        }
        /// <summary>
        /// ic continues from the end of the bytes1 copy, so bytes2 lands right after it; a null
        /// argument throws inside the try and gives an empty array.
        /// </summary>
        public static byte[] ConcatTo(this byte[] bytes1, byte[] bytes2)
        {
            try
            {
                byte[] newBytes = new byte[bytes1.Length + bytes2.Length];

                int ic = 0, jc = 0;

                for (ic = 0; ic < bytes1.Length; ic++)
                    newBytes[ic] = bytes1[ic];

                for (jc = 0; jc < bytes2.Length; jc++)
                {
                    newBytes[ic] = bytes2[jc];
                    ic++;
                }
                return newBytes;
            }
            catch
            {
                return new byte[0];
            }
        }

        public static byte[] Chunk(this byte[] bytes, int index) { return Chunk(bytes, index, bytes.Length - index); }

        public static byte[] Chunk(this byte[] bytes, int index, int size)
        {
            try
            {
                // A size past the end is cut to what remains, which is how Chunk(index) returns
                // everything from index on; an index beyond the array makes the size negative,
                // which throws and gives an empty array.
                size = ((index + size) > bytes.Length) ? bytes.Length - index : size;
                byte[] newBytes = new byte[size];
                for (int ic = 0; ic < size; ic++)
                    newBytes[ic] = bytes[index + ic];
                return newBytes;
            }
            catch
            {
                return new byte[0];
            }
        }

        public static int HighLowToInteger(byte high, byte low) { return ((high << 8) | (low & 0xff)); }

        public static byte[] ToBytes(this uint aWord, bool indian) { return aWord.ToBytes(4, indian); }
        public static byte[] ToBytes(this int anInteger, bool indian) { return anInteger.ToBytes(4, indian); }

        /// <summary>
        /// With indian true the loop fills from the last slot, giving most significant first:
        /// 0x01020304 with size 4 gives {01,02,03,04}, and false gives {04,03,02,01}. A size under
        /// 4 keeps only the low bytes, and a larger size pads with zeros.
        /// </summary>
        public static byte[] ToBytes(this uint aWord, int aSize, bool indian)
        {
            byte[] bytes = new byte[aSize];
            if (indian)
            {
                for (int ic = aSize - 1; ic >= 0; ic--)
                {
                    bytes[ic] = (byte)(aWord & 0xff);
                    aWord >>= 8;
                }
            }
            else
            {
                for (int ic = 0; ic < aSize; ic++)
                {
                    bytes[ic] = (byte)(aWord & 0xff);
                    aWord >>= 8;
                }
            }
            return bytes;
        }
        /// <summary>
        /// Same layouts as the uint overload, but the shift is arithmetic, so a negative value with
        /// aSize above 4 fills the extra bytes with 0xFF instead of zeros.
        /// </summary>
        public static byte[] ToBytes(this int anInteger, int aSize, bool indian)
        {
            byte[] bytes = new byte[aSize];
            if (indian)
            {
                for (int ic = aSize - 1; ic >= 0; ic--)
                {
                    bytes[ic] = (byte)(anInteger & 0xff);
                    anInteger >>= 8;
                }
            }
            else
            {
                for (int ic = 0; ic < aSize; ic++)
                {
                    bytes[ic] = (byte)(anInteger & 0xff);
                    anInteger >>= 8;
                }
            }
            return bytes;
        }

        /// <summary>
        /// One byte per char plus a trailing zero, so "AB" becomes {0x41, 0x42, 0x00}.
        /// </summary>
        public static byte[] ToNullTerminatedBytes(this string aString)
        {
            byte[] bytes = new byte[aString.Length + 1];
            int ic = 0;
            for (; ic < aString.Length; ic++)
                bytes[ic] = (byte)(aString[ic]);
            bytes[ic] = 0;
            return bytes;
        }

        public static byte[] ToBytes(this string aString)
        {
            byte[] bytes = new byte[aString.Length];
            for (int ic = 0; ic < aString.Length; ic++)
                bytes[ic] = (byte)(aString[ic]);
            return bytes;
        }

        /// <summary>
        /// Prints the bytes in array order, two to a group with colons between groups: {01,02,03}
        /// gives [0102:03].
        /// </summary>
        public static string DumpBigWords(this byte[] bytes)
        {
            string str = "[";
            int ic = 0;
            while (ic < bytes.Length)
            {
                str += bytes[ic++].ToString("X2");
                if (ic < bytes.Length)
                    str += bytes[ic++].ToString("X2");
                str += (ic < bytes.Length) ? ":" : "";
            }
            str += "]";
            return str;
        }

        /// <summary>
        /// Swaps each pair before printing, so a little-endian 16-bit word reads as its value:
        /// {01,02,03} gives [0201:03], and an odd last byte is printed alone.
        /// </summary>
        public static string DumpLittleWords(this byte[] bytes)
        {
            string str = "[";
            int ic = 0;
            while (ic < bytes.Length)
            {
                if ((ic + 1) < bytes.Length)
                {
                    str += bytes[ic + 1].ToString("X2");
                    str += bytes[ic].ToString("X2");
                    ic += 2;
                }
                else
                    str += bytes[ic++].ToString("X2");
                str += (ic < bytes.Length) ? ":" : "";
            }
            str += "]";
            return str;
        }

        public static string Dump(this byte[] bytes) { return Dump(bytes, bytes.Length); }

        /// <summary>
        /// size is not checked against the array; {0A,FF} prints [0A:FF] and size 0 prints [].
        /// </summary>
        public static string Dump(this byte[] bytes, int size)
        {
            string str = "[";
            for (int ic = 0; ic < size; ic++)
                str += bytes[ic].ToString("X2") + ((ic < size - 1) ? ":" : "");
            str += "]";
            return str;
        }
        /// <summary>
        /// Characters below 30 are shown as their decimal code in brackets with spaces around it,
        /// so a tab prints as " [9] "; all others print as themselves.
        /// </summary>
        public static string Dump(this char[] chars)
        {
            string str = "";
            for (int ic = 0; ic < chars.Length; ic++)
                if (chars[ic] < 30)
                    str += " [" + ((int)chars[ic]).ToString() + "] ";
                else
                    str += chars[ic].ToString();
            return str;
        }

        public static string Dump(this string aString)
        {
            string str = "";
            for (int ic = 0; ic < aString.Length; ic++)
                if (aString[ic] < 30)
                    str += " [" + ((int)aString[ic]).ToString() + "] ";
                else
                    str += aString[ic].ToString();
            return str;
        }
    }
}
