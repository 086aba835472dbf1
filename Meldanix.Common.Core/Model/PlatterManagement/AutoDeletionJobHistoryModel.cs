using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AutoDeletionJobHistoryModel {
        public object ApprovedBy { get; set; }
        public object ApprovedByUsername { get; set; }
        public object DiskGroup { get; set; }
        public string DiskGroupName { get; set; }
        public object JobHistoryNumber { get; set; }
        public object LogicalPlatter { get; set; }
        public object PhysicalPlatter { get; set; }
        public string RuleName { get; set; }
        public object RuleNumber { get; set; }
        public object TimeFinished { get; set; }
        public object TimeQueued { get; set; }
    }
}
