/*
 * Extension methods that convert between strings and the Base64 form of their UTF-8 bytes, for
 * example "hi" encodes to "aGk=".
 */
namespace Meldanix.Authentication.Utility
{
    using System;
    using System.Text;

    public static class Base64Encoder
    {
        public static string Base64Encode(this string rawString)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(rawString);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Throws FormatException on text that is not valid Base64.
        /// </summary>
        public static string Base64Decode(this string base64Encoded)
        {
            byte[] bytes = Convert.FromBase64String(base64Encoded);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Any failure, including null input, returns false with an empty string instead of
        /// throwing.
        /// </summary>
        public static bool TryBase64Decode(this string base64Encoded, out string base64Decoded)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(base64Encoded);
                base64Decoded = Encoding.UTF8.GetString(bytes);
                return true;
            }
            catch
            {
                base64Decoded = string.Empty;
                return false;
            }
        }
    }
}
