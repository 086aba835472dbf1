using System.Collections.Generic;

namespace Meldanix.Common.Core.ChangeControl.TSC {
    /// <summary>
    /// A saved set of test system creation settings: where the copy goes, what it keeps (custom
    /// queries, document types, at most how many documents) and how users and documents are
    /// treated.
    /// </summary>
    public class TSCProfile {
        public string DiskGroupPath { get; set; }
        public string AllUserPassword { get; set; }
        public List<TSCProfileItem> CustomQueries { get; set; } = new List<TSCProfileItem>();
        public string InstallID { get; set; }
        public bool RemoveNonSystemAccounts { get; set; }
        public List<TSCProfileItem> DocTypes { get; set; } = new List<TSCProfileItem>();
        public int MaxResults { get; set; }
        public bool RemoveDocumentData { get; set; }
        public long ValueSetId { get; set; }
        public bool ShowDetailedLogs { get; set; }
    }
}
