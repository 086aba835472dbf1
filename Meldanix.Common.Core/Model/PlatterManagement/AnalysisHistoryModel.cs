/*
 * Records one completed platter analysis run: which disk group, volume and copy were checked,
 * when, with which analysis type, against which copy, and the overall result. Each value is a
 * typed accessor over ModelBase's keyed store.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AnalysisHistoryModel : ModelBase {
        public long AnalysisHistoryNum {
            get { return GetValue<long>("AnalysisHistoryNum"); }
            set { SetValue("AnalysisHistoryNum", value); }
        }
        /// <summary>
        /// Both the disk group name and the disk group number are stored, and nothing here keeps
        /// them consistent.
        /// </summary>
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
        public long VolumeNumber {
            get { return GetValue<long>("VolumeNumber"); }
            set { SetValue("VolumeNumber", value); }
        }
        public long CopyNumber {
            get { return GetValue<long>("CopyNumber"); }
            set { SetValue("CopyNumber", value); }
        }
        public DateTime DateRun {
            get { return GetValue<DateTime>("DateRun"); }
            set { SetValue("DateRun", value); }
        }
        public AnalysisType AnalysisType {
            get { return GetValue<AnalysisType>("AnalysisType"); }
            set { SetValue("AnalysisType", value); }
        }
        public long CompareCopy {
            get { return GetValue<long>("CompareCopy"); }
            set { SetValue("CompareCopy", value); }
        }
        /// <summary>
        /// AnalysisResult has aliases: Success and Passed equal PMAllOK, and Warning equals
        /// PMProbFoundOverallSuccess. Compare values, not names.
        /// </summary>
        public AnalysisResult Result {
            get { return GetValue<AnalysisResult>("Result"); }
            set { SetValue("Result", value); }
        }
    }
}
