/*
 * Reads and writes one repaired S3 analysis problem through ModelBase keyed storage. It records
 * the S3BadFileType and file number, when the problem was found, the disk group, and when and by
 * which user number and name the repair was made.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3AnalysisRepairHistoryModel : ModelBase {
        public S3BadFileType ErrorType {
            get { return GetValue<S3BadFileType>("ErrorType"); }
            set { SetValue("ErrorType", value); }
        }
        public long FileNumber {
            get { return GetValue<long>("FileNumber"); }
            set { SetValue("FileNumber", value); }
        }
        public DateTime ProblemDate {
            get { return GetValue<DateTime>("ProblemDate"); }
            set { SetValue("ProblemDate", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
        public DateTime RepairDate {
            get { return GetValue<DateTime>("RepairDate"); }
            set { SetValue("RepairDate", value); }
        }
        public string RepairUserName {
            get { return GetValue<string>("RepairUserName"); }
            set { SetValue("RepairUserName", value); }
        }
        /// <summary>
        /// RepairUserNum and RepairUserName are separate keys, so setting one does not update the
        /// other.
        /// </summary>
        public long RepairUserNum {
            get { return GetValue<long>("RepairUserNum"); }
            set { SetValue("RepairUserNum", value); }
        }
    }
}
