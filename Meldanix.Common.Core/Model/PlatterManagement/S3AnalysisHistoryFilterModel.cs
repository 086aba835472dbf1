/*
 * Filter for analysis history. Each value is paired with a bool Set flag, and CompletionStatus is
 * untyped.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3AnalysisHistoryFilterModel {
        public bool DiskGroupNumSet { get; set; }
        public long DiskGroupNum { get; set; }
        public bool CompletionStatusSet { get; set; }
        public object CompletionStatus { get; set; }
        public bool FileDateSet { get; set; }
        public DateTime FileDate { get; set; }
    }
}
