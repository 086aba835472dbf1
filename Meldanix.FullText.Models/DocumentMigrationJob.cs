using System;
using System.Collections.Generic;

namespace Meldanix.FullText.Models {
    /// <summary>
    /// A request to queue (or, with Remove, take out) the documents of some document types for
    /// full-text indexing, optionally limited to file types, a date range or failed entries.
    /// </summary>
    public class DocumentMigrationJob {
        public List<long> TypeIDs { get; set; } = new List<long>();
        public bool Remove { get; set; }
        public bool FailedOnly { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public List<long> IncludedFiletypeIDs { get; set; } = new List<long>();
        /// <summary>
        /// The date range applies to the date stored rather than the document date.
        /// </summary>
        public bool UseStoredDate { get; set; }
    }
}
