/*
 * Reads and writes one S3 analysis job as its history records it: its number and S3AnalysisType,
 * an S3AnalysisJobCompletionStatus, the disk group, the start and end criterion dates, when it
 * ran, and what it found. Each property reads and writes the value stored under its own name in
 * ModelBase, so the key strings must stay matched to the property names.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3AnalysisHistoryModel : ModelBase {
        public long JobNumber {
            get { return GetValue<long>("JobNumber"); }
            set { SetValue("JobNumber", value); }
        }
        public S3AnalysisType AnalysisType {
            get { return GetValue<S3AnalysisType>("AnalysisType"); }
            set { SetValue("AnalysisType", value); }
        }
        public S3AnalysisJobCompletionStatus Completion {
            get { return GetValue<S3AnalysisJobCompletionStatus>("Completion"); }
            set { SetValue("Completion", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
        /// <summary>
        /// StartCriterion and EndCriterion use singular key names, unlike StartCriteria and
        /// EndCriteria in S3AnalysisJobModel. Values therefore do not carry across between the two
        /// models under the same key.
        /// </summary>
        public DateTime StartCriterion {
            get { return GetValue<DateTime>("StartCriterion"); }
            set { SetValue("StartCriterion", value); }
        }
        public DateTime EndCriterion {
            get { return GetValue<DateTime>("EndCriterion"); }
            set { SetValue("EndCriterion", value); }
        }
        public long FilesAnalyzed {
            get { return GetValue<long>("FilesAnalyzed"); }
            set { SetValue("FilesAnalyzed", value); }
        }
        public DateTime JobStarted {
            get { return GetValue<DateTime>("JobStarted"); }
            set { SetValue("JobStarted", value); }
        }
        public DateTime JobEnded {
            get { return GetValue<DateTime>("JobEnded"); }
            set { SetValue("JobEnded", value); }
        }
        public long ProblemsFound {
            get { return GetValue<long>("ProblemsFound"); }
            set { SetValue("ProblemsFound", value); }
        }
        public long SizeDownloaded {
            get { return GetValue<long>("SizeDownloaded"); }
            set { SetValue("SizeDownloaded", value); }
        }
    }
}
