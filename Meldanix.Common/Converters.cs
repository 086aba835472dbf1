using System;
using System.Text;

namespace Meldanix.Common
{
    /// <summary>
    /// Conversions between byte arrays and their Base16 (hexadecimal) text, two digits a byte.
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Uppercase hex digits, so 0x0A becomes "0A".
        /// </summary>
        public static string ConvertToBase16String(byte[] inArray)
        {
            StringBuilder sb = new StringBuilder(inArray.Length * 2);
            for (int i = 0; i < inArray.Length; i++)
            {
                sb.Append(inArray[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Either case of hex digits is read; an odd length or a non-hex character throws.
        /// </summary>
        public static byte[] ConvertFromBase16String(string s)
        {
            if (s.Length % 2 != 0)
            {
                throw new FormatException("A Base16 string has an even number of characters.");
            }
            byte[] retVal = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
            {
                retVal[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return retVal;
        }
    }
}
