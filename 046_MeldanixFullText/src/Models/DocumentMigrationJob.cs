using System;

namespace Meldanix.FullText.Models {
    public class DocumentMigrationJob {
        public long TypeIDs { get; set; }
        public bool Remove { get; set; }
        public bool FailedOnly { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public object IncludedFiletypeIDs { get; set; }
        public bool UseStoredDate { get; set; }
    }
}
