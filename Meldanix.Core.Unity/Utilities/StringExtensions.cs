/*
 * Splits delimited text into a list of longs or strings. It uses a fixed default delimiter
 * character when none is supplied. Null or empty input gives an empty list, and empty segments
 * between adjacent delimiters are dropped.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Unity.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// Used by the one-argument overloads, and by the two-argument overloads when their
        /// delimiter is null.
        /// </summary>
        private static char[] DefaultDelimiter = new[] {'\uF102'};

        public static List<long> ToLongList(this string delimitedString)
        {
            // ToList runs the parsing immediately, so a non-numeric segment throws from long.Parse
            // during this call rather than later.
            return !string.IsNullOrEmpty(delimitedString) ? Enumerable.ToList(delimitedString.Split(DefaultDelimiter, System.StringSplitOptions.RemoveEmptyEntries).Select(long.Parse)) : new List<long>();
        }

        public static List<long> ToLongList(this string delimitedString, char[] delimiter)
        {
            // A null delimiter array falls back to the default delimiter, not to splitting on
            // whitespace.
            return !string.IsNullOrEmpty(delimitedString) ? Enumerable.ToList(delimitedString.Split(delimiter ?? DefaultDelimiter, System.StringSplitOptions.RemoveEmptyEntries).Select(long.Parse)) : new List<long>();
        }

        public static List<string> ToStringList(this string delimitedString)
        {
            return !string.IsNullOrEmpty(delimitedString) ? Enumerable.ToList(delimitedString.Split(DefaultDelimiter, System.StringSplitOptions.RemoveEmptyEntries)) : new List<string>();
        }

        /// <summary>
        /// Keeps the segments as text, so no parse errors can arise.
        /// </summary>
        public static List<string> ToStringList(this string delimitedString, char[] delimiter)
        {
            return !string.IsNullOrEmpty(delimitedString) ? Enumerable.ToList(delimitedString.Split(delimiter ?? DefaultDelimiter, System.StringSplitOptions.RemoveEmptyEntries)) : new List<string>();
        }
    }
}
