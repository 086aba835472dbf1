/*
 * Reads and writes, through ModelBase keyed storage, one file waiting for S3 upload. It holds the
 * disk group name and number, the file path, when the file was queued and when an upload attempt
 * last failed.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3PendingUploadModel : ModelBase {
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNum {
            get { return GetValue<long>("DiskGroupNum"); }
            set { SetValue("DiskGroupNum", value); }
        }
        public string FilePath {
            get { return GetValue<string>("FilePath"); }
            set { SetValue("FilePath", value); }
        }
        public DateTime TimeQueued {
            get { return GetValue<DateTime>("TimeQueued"); }
            set { SetValue("TimeQueued", value); }
        }
        public DateTime LastFailedAttempt {
            get { return GetValue<DateTime>("LastFailedAttempt"); }
            set { SetValue("LastFailedAttempt", value); }
        }
    }
}
