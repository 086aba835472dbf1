using System;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// A filter's results as sent to the web client; each serializer has its own model.
    /// </summary>
    public class FilterModelBase {
        /// <summary>
        /// The number of results: the query's total, or the page size for a paged model.
        /// </summary>
        public long Count { get; set; }
    }
}
