using System;

namespace Meldanix.Common.Core.Scheduler {
    public class WorkItemManagementResults {
        public WorkItemManagementResults() { }
        public WorkItemManagementResults(object arg1) { }
        public bool ValidConfiguration { get; set; }
        public object Warnings { get; set; }
        public long VerificationReportID { get; set; }
    }
}
