using System.Collections.Generic;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Runs an HTML custom query with the values a user posted from its form: the page hands it,
    /// serialized to JSON, to the client's query call.
    /// </summary>
    public class HtmlCustomQueryDocQueryExecuteContract : BaseDocQueryExecuteContract
    {
        public long CustomQueryId { get; set; }

        public bool DistinctResults { get; set; }

        /// <summary>
        /// Only the custom query's own keywords are searched on.
        /// </summary>
        public bool useOnlyCQKeywords { get; set; }

        /// <summary>
        /// The posted form's fields, in posted order.
        /// </summary>
        public List<HtmlPostData> PostData { get; set; } = new List<HtmlPostData>();
    }
}
