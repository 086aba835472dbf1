/*
 * Reads and writes, through ModelBase keyed storage, one S3 analysis job as it is queued or
 * running. It holds the S3AnalysisType, the criteria date range, the job number, the start and
 * last activity times, the S3AnalysisJobProcessingStatus and the disk group.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3AnalysisJobModel : ModelBase {
        public S3AnalysisType AnalysisType {
            get { return GetValue<S3AnalysisType>("AnalysisType"); }
            set { SetValue("AnalysisType", value); }
        }
        public DateTime StartCriteria {
            get { return GetValue<DateTime>("StartCriteria"); }
            set { SetValue("StartCriteria", value); }
        }
        public DateTime EndCriteria {
            get { return GetValue<DateTime>("EndCriteria"); }
            set { SetValue("EndCriteria", value); }
        }
        public long JobNumber {
            get { return GetValue<long>("JobNumber"); }
            set { SetValue("JobNumber", value); }
        }
        public DateTime JobStarted {
            get { return GetValue<DateTime>("JobStarted"); }
            set { SetValue("JobStarted", value); }
        }
        public DateTime LastActivity {
            get { return GetValue<DateTime>("LastActivity"); }
            set { SetValue("LastActivity", value); }
        }
        /// <summary>
        /// Uses the processing status enum, not the completion status enum that the history model
        /// uses. The two number their states differently, so Complete is 6 here but 3 there.
        /// </summary>
        public S3AnalysisJobProcessingStatus Status {
            get { return GetValue<S3AnalysisJobProcessingStatus>("Status"); }
            set { SetValue("Status", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
    }
}
