/*
 * Reads and writes the processing state of one S3 analysis job through ModelBase keyed storage. It
 * holds the job number and status, the start and last activity times, the last error text and the
 * chunk counts.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3AnalysisJobProcessingStateModel : ModelBase {
        public long JobNumber {
            get { return GetValue<long>("JobNumber"); }
            set { SetValue("JobNumber", value); }
        }
        public S3AnalysisJobProcessingStatus Status {
            get { return GetValue<S3AnalysisJobProcessingStatus>("Status"); }
            set { SetValue("Status", value); }
        }
        public DateTime JobStarted {
            get { return GetValue<DateTime>("JobStarted"); }
            set { SetValue("JobStarted", value); }
        }
        public DateTime LastActivity {
            get { return GetValue<DateTime>("LastActivity"); }
            set { SetValue("LastActivity", value); }
        }
        public string LastError {
            get { return GetValue<string>("LastError"); }
            set { SetValue("LastError", value); }
        }
        /// <summary>
        /// TotalChunks and CompletedChunks are plain ints, and nothing here checks one against the
        /// other.
        /// </summary>
        public int TotalChunks {
            get { return GetValue<int>("TotalChunks"); }
            set { SetValue("TotalChunks", value); }
        }
        public int CompletedChunks {
            get { return GetValue<int>("CompletedChunks"); }
            set { SetValue("CompletedChunks", value); }
        }
    }
}
