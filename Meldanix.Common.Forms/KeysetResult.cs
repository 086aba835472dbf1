using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// One row of a keyset expansion: the values of the row, keyed by keyword type ID.
    /// </summary>
    public class KeysetResult
    {
        /// <summary>The row's values, keyed by keyword type ID.</summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        /// <summary>Sets the value of a keyword type in this row.</summary>
        public void AddValue(string key, string value)
        {
            Values[key] = value;
        }
    }
}
