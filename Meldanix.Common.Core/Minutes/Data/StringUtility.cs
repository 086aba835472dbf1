using System.Text.RegularExpressions;

namespace Meldanix.Common.Core.Minutes.Data {
    /// <summary>
    /// Text helpers of the agenda and minutes data.
    /// </summary>
    public static class StringUtility {
        private static readonly Regex _loneLineFeed = new Regex("(?<!\r)\n");

        /// <summary>
        /// Puts a carriage return before every line feed that lacks one, so that line breaks read
        /// as CR LF; null stays null.
        /// </summary>
        public static string InsertMissingCarriageReturnCharacters(string text) {
            return text == null ? null : _loneLineFeed.Replace(text, "\r\n");
        }
    }
}
