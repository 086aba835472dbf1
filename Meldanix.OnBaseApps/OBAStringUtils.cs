/*
 * Removes every line break from help text. Null, empty or whitespace-only input returns null
 * rather than the input.
 */
using Meldanix.Common;
using System;
using System.Text.RegularExpressions;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// OBA Class for String Utility methods
    /// </summary>
    public static class OBAStringUtils
    {
        /// <summary>
        /// Matches a CRLF pair, a lone CR or a lone LF.
        /// </summary>
        public static Regex HelpTextRegex = new Regex(@"(\r\n|\r|\n)");

        public static string CleanHelpTextString(string value)
        {
            string retVal = null;
            if (StringUtils.IsNotNullOrWhiteSpace(value))
            {
                // For example, "a\r\nb\nc" becomes "abc". No space is inserted, so words on
                // adjacent lines run together.
                retVal = HelpTextRegex.Replace(value, @"");
            }
            return retVal;
        }
    }
}
