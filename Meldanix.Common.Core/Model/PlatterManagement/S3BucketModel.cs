/*
 * Reads and writes one S3 bucket through ModelBase keyed storage: its number, name, provider name,
 * object count and total size. The count and size are longs.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3BucketModel : ModelBase {
        public long BucketNum {
            get { return GetValue<long>("BucketNum"); }
            set { SetValue("BucketNum", value); }
        }
        public string Name {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public string ProviderName {
            get { return GetValue<string>("ProviderName"); }
            set { SetValue("ProviderName", value); }
        }
        public long Objects {
            get { return GetValue<long>("Objects"); }
            set { SetValue("Objects", value); }
        }
        public long TotalSize {
            get { return GetValue<long>("TotalSize"); }
            set { SetValue("TotalSize", value); }
        }
    }
}
