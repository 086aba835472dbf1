/*
 * Reads and writes, through ModelBase keyed storage, one file that a disk group migration job
 * could not move. It records the job, the source and destination disk groups, the logical platter,
 * the path, the failure kind, a failure count, an error text and the queue status. There is only
 * the implicit parameterless constructor, so every value arrives through a setter.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DGMFailedFileModel : ModelBase {
        public long FailedFileNum {
            get { return GetValue<long>("FailedFileNum"); }
            set { SetValue("FailedFileNum", value); }
        }
        public long DGMigrationJobNum {
            get { return GetValue<long>("DGMigrationJobNum"); }
            set { SetValue("DGMigrationJobNum", value); }
        }
        public long SourceDGNum {
            get { return GetValue<long>("SourceDGNum"); }
            set { SetValue("SourceDGNum", value); }
        }
        public long DestDGNum {
            get { return GetValue<long>("DestDGNum"); }
            set { SetValue("DestDGNum", value); }
        }
        public long LogicalPlatterNum {
            get { return GetValue<long>("LogicalPlatterNum"); }
            set { SetValue("LogicalPlatterNum", value); }
        }
        public string FilePath {
            get { return GetValue<string>("FilePath"); }
            set { SetValue("FilePath", value); }
        }
        /// <summary>
        /// FailureType and Status are separate enums: the first says why the file failed, and the
        /// second says where it stands in the queue.
        /// </summary>
        public DGMFailedFileFailureType FailureType {
            get { return GetValue<DGMFailedFileFailureType>("FailureType"); }
            set { SetValue("FailureType", value); }
        }
        public long FailureCount {
            get { return GetValue<long>("FailureCount"); }
            set { SetValue("FailureCount", value); }
        }
        public string ErrorDescription {
            get { return GetValue<string>("ErrorDescription"); }
            set { SetValue("ErrorDescription", value); }
        }
        public DGMFailedFileStatus Status {
            get { return GetValue<DGMFailedFileStatus>("Status"); }
            set { SetValue("Status", value); }
        }
    }
}
