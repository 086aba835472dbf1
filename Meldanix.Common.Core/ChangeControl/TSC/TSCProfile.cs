using System;

namespace Meldanix.Common.Core.ChangeControl.TSC {
    public class TSCProfile {
        public string DiskGroupPath { get; set; }
        public object AllUserPassword { get; set; }
        public object CustomQueries { get; set; }
        public long InstallID { get; set; }
        public object RemoveNonSystemAccounts { get; set; }
        public object DocTypes { get; set; }
        public object MaxResults { get; set; }
        public object RemoveDocumentData { get; set; }
        public long ValueSetId { get; set; }
        public bool ShowDetailedLogs { get; set; }
    }
}
