using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Meldanix
{
    /// <summary>
    /// String helpers shared by every part. Byte counts and byte limits use UTF-8.
    /// </summary>
    public static class StringUtils
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhitespace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotNullOrWhiteSpace(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Whether value occurs in source under the given comparison; false when either is null.
        /// </summary>
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            if (source == null || value == null)
            {
                return false;
            }
            return source.IndexOf(value, comparison) >= 0;
        }

        public static bool EqualsIgnoreCulture(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.Ordinal);
        }

        public static bool EqualsIgnoreCultureIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EqualsCurrentCulture(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.CurrentCulture);
        }

        public static bool EqualsCurrentCultureIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// The first length characters of the value, or the whole value when it is shorter.
        /// </summary>
        public static string Left(this string value, int length)
        {
            if (value == null || value.Length <= length)
                return value;
            return value.Substring(0, length);
        }

        public static string ToLowerCurrentCulture(this string value)
        {
            return value.ToLower(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The characters of value in reverse order; null stays null.
        /// </summary>
        public static string Reverse(string value)
        {
            if (value == null)
            {
                return null;
            }
            char[] chars = value.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>
        /// The number of bytes value takes in UTF-8; 0 for null.
        /// </summary>
        public static int GetByteCount(string value)
        {
            return value == null ? 0 : Encoding.UTF8.GetByteCount(value);
        }

        /// <summary>
        /// The number of bytes value takes in encoding; a null encoding is set to UTF-8.
        /// </summary>
        public static int GetByteCountAndEncoding(string value, ref Encoding encoding)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            return value == null ? 0 : encoding.GetByteCount(value);
        }

        /// <summary>
        /// The longest leading part of value whose UTF-8 form fits in byteSize bytes, never
        /// splitting a character or surrogate pair.
        /// </summary>
        public static string SubstringOfByteSize(this string value, int byteSize)
        {
            if (value == null)
            {
                return null;
            }
            return value.Substring(0, CharsFittingBytes(value, 0, byteSize));
        }

        /// <summary>
        /// Cuts value into pieces whose UTF-8 form each fits in maxBytes bytes. With trimEnd,
        /// a piece cut short by the limit loses its trailing whitespace, which then begins the
        /// next piece; a piece of whitespace only is kept whole.
        /// </summary>
        public static IEnumerable<string> SliceByBytes(string value, int maxBytes, bool trimEnd)
        {
            var result = new List<string>();
            if (value == null)
            {
                return result;
            }
            int start = 0;
            while (start < value.Length)
            {
                int length = CharsFittingBytes(value, start, maxBytes);
                if (length == 0)
                {
                    // One character larger than the limit still has to move the loop on.
                    length = char.IsHighSurrogate(value[start]) && start + 1 < value.Length ? 2 : 1;
                }
                string piece = value.Substring(start, length);
                if (trimEnd && start + length < value.Length)
                {
                    string trimmed = piece.TrimEnd();
                    if (trimmed.Length > 0)
                    {
                        piece = trimmed;
                    }
                }
                result.Add(piece);
                start += piece.Length;
            }
            return result;
        }

        /// <summary>
        /// Guards delimited output against formula injection: when sanitize is set and value
        /// starts with a character a spreadsheet reads as a formula (=, +, -, @, tab or carriage
        /// return), escapeCharacter is put before it.
        /// </summary>
        public static string SanitizeCsvString(this string value, char escapeCharacter = '\'', bool sanitize = true)
        {
            bool altered = false;
            return SanitizeCsvString(value, ref altered, escapeCharacter, sanitize);
        }

        /// <summary>
        /// As <see cref="SanitizeCsvString(string, char, bool)"/>; valueAltered is set when the
        /// value was changed.
        /// </summary>
        public static string SanitizeCsvString(this string value, ref bool valueAltered, char escapeCharacter = '\'', bool sanitize = true)
        {
            if (!sanitize || string.IsNullOrEmpty(value))
            {
                return value;
            }
            switch (value[0])
            {
                case '=':
                case '+':
                case '-':
                case '@':
                case '\t':
                case '\r':
                    valueAltered = true;
                    return escapeCharacter + value;
                default:
                    return value;
            }
        }

        /// <summary>
        /// The bytes as base64 text.
        /// </summary>
        public static string ConvertToBase64String(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// The UTF-8 bytes of the text as URL-safe base64: '-' and '_' for '+' and '/', with no '='
        /// padding, so the result can stand in a URL unescaped.
        /// </summary>
        public static string UrlSafeBase64Encode(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Reverses <see cref="UrlSafeBase64Encode"/>: the text whose UTF-8 bytes the URL-safe base64
        /// stands for. Throws FormatException when the value is not URL-safe base64.
        /// </summary>
        public static string UrlSafeBase64Decode(string value)
        {
            string base64 = value.Replace('-', '+').Replace('_', '/');
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        private static int CharsFittingBytes(string value, int start, int maxBytes)
        {
            int bytes = 0;
            int index = start;
            while (index < value.Length)
            {
                int charCount = char.IsHighSurrogate(value[index]) && index + 1 < value.Length && char.IsLowSurrogate(value[index + 1]) ? 2 : 1;
                int charBytes = Encoding.UTF8.GetByteCount(value.ToCharArray(index, charCount));
                if (bytes + charBytes > maxBytes)
                {
                    break;
                }
                bytes += charBytes;
                index += charCount;
            }
            return index - start;
        }
    }
}
