using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A reference from one column of a row to rows of another table that the table's own tags do
    /// not describe: which column, which table, and what the column's value refers to.
    /// </summary>
    public class ConditionalReference {
        /// <summary>What a conditional reference's value points at.</summary>
        public enum ReferenceType {
            /// <summary>The referenced table's max-number key.</summary>
            MaxNumKey,
            /// <summary>A document number.</summary>
            Document
        }

        private static readonly Regex KeyTypeToken = new Regex("(%([LUCW]\\()?K[0-9]{5}\\.?[0-9]*\\)?)");
        private static readonly Regex KeyTypeNumber = new Regex("(?<=K)\\d{5}(?=\\.?)");

        public string ColumnName { get; set; }

        public string ReferencedTable { get; set; }

        public ReferenceType ReferencedType { get; set; }

        /// <summary>The ids the row's column refers to (its value).</summary>
        public IEnumerable<string> GetReferencedIds(IReadOnlyRow row) {
            return new List<string> { row.GetColumnAsString(ColumnName) };
        }

        /// <summary>
        /// The keyword type numbers that an autoname string's tokens (such as %K00012 or
        /// %U(K00012.3)) name: the five digits after K, so K00012 gives "12".
        /// </summary>
        public static IEnumerable<string> ParseKeyTypeNums(string autoNameValue) {
            return KeyTypeToken.Matches(autoNameValue ?? string.Empty).Cast<Match>()
                .Select(match => Convert.ToInt64(KeyTypeNumber.Match(match.Value).Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
        }
    }
}
