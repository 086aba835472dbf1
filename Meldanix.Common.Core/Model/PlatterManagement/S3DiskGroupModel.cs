/*
 * Reads and writes one S3 disk group through ModelBase keyed storage: its name, number, object
 * count, total size, and newest and oldest file dates.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3DiskGroupModel : ModelBase {
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNumber {
            get { return GetValue<long>("DiskGroupNumber"); }
            set { SetValue("DiskGroupNumber", value); }
        }
        public long Objects {
            get { return GetValue<long>("Objects"); }
            set { SetValue("Objects", value); }
        }
        public long TotalSize {
            get { return GetValue<long>("TotalSize"); }
            set { SetValue("TotalSize", value); }
        }
        /// <summary>
        /// NewestFile and OldestFile are nullable DateTime, so they can hold null, unlike the plain
        /// DateTime dates in the other models here.
        /// </summary>
        public DateTime? NewestFile {
            get { return GetValue<DateTime?>("NewestFile"); }
            set { SetValue("NewestFile", value); }
        }
        public DateTime? OldestFile {
            get { return GetValue<DateTime?>("OldestFile"); }
            set { SetValue("OldestFile", value); }
        }
    }
}
