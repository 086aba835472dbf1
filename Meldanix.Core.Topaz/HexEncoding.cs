using System;
using System.Text;

namespace Meldanix.Core.Topaz
{
    /// <summary>
    /// Signature pad data sent as hex text: every two hex digits are one character of the
    /// signature data.
    /// </summary>
    internal static class HexEncoding
    {
        /// <summary>
        /// Turns "3130" into "10". Throws FormatException for an odd length or a non-hex digit.
        /// </summary>
        public static string HexStringToString(string hex)
        {
            if (hex == null)
            {
                throw new ArgumentNullException("hex");
            }
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("A hex string must have an even number of digits.");
            }
            StringBuilder result = new StringBuilder(hex.Length / 2);
            for (int i = 0; i < hex.Length; i += 2)
            {
                result.Append((char)Convert.ToByte(hex.Substring(i, 2), 16));
            }
            return result.ToString();
        }
    }
}
