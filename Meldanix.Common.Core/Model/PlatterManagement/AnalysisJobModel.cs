/*
 * Describes a queued platter analysis job: the disk group, volume and copy to analyze, the copy to
 * compare against, when it was queued and last tried, why its last attempt stopped and whether it
 * is disabled. All of it is held in ModelBase's keyed store.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AnalysisJobModel : ModelBase {
        /// <summary>
        /// Uses the key AnalysisJobNum, while the history models number their rows under different
        /// keys.
        /// </summary>
        public long AnalysisJobNum {
            get { return GetValue<long>("AnalysisJobNum"); }
            set { SetValue("AnalysisJobNum", value); }
        }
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
        public DateTime TimeQueued {
            get { return GetValue<DateTime>("TimeQueued"); }
            set { SetValue("TimeQueued", value); }
        }
        public AnalysisType AnalysisType {
            get { return GetValue<AnalysisType>("AnalysisType"); }
            set { SetValue("AnalysisType", value); }
        }
        /// <summary>
        /// CompareCopy is a plain long, and no check here ties it to CopyNumber.
        /// </summary>
        public long CompareCopy {
            get { return GetValue<long>("CompareCopy"); }
            set { SetValue("CompareCopy", value); }
        }
        public DateTime LastAttempt {
            get { return GetValue<DateTime>("LastAttempt"); }
            set { SetValue("LastAttempt", value); }
        }
        /// <summary>
        /// The abort reason enum's zero member is UnsupportedPlatter, not None, so a zero stored
        /// here reads as that reason.
        /// </summary>
        public AnalysisAbortReason LastAbortReason {
            get { return GetValue<AnalysisAbortReason>("LastAbortReason"); }
            set { SetValue("LastAbortReason", value); }
        }
        public bool Disabled {
            get { return GetValue<bool>("Disabled"); }
            set { SetValue("Disabled", value); }
        }
    }
}
