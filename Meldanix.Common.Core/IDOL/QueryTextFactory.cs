using System;

namespace Meldanix.Common.Core.IDOL {
    public class QueryTextFactory {
        /// <summary>
        /// Parses the full-text search string a user entered into its words, phrases, operators
        /// and groups.
        /// </summary>
        public static QueryText ParseRawQueryText(string rawQueryText) { return new QueryText(rawQueryText); }
    }
}
