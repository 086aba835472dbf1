using System.Text.RegularExpressions;

namespace Meldanix.Common.Core.Minutes.Data {
    /// <summary>
    /// Text helpers for the agenda and minutes tables.
    /// </summary>
    public class StringUtility {
        private static readonly Regex LoneLineBreak = new Regex("(?<!\r)\n", RegexOptions.Compiled);

        /// <summary>
        /// Gives every line feed that has no carriage return before it one, so stored text always
        /// breaks lines with CR LF. Null stays null.
        /// </summary>
        public static string InsertMissingCarriageReturnCharacters(string value) {
            return value == null ? null : LoneLineBreak.Replace(value, "\r\n");
        }
    }
}
