/*
 * Reads and writes one S3 multipart upload through ModelBase keyed storage: its object key, upload
 * id, owner and initiator strings, start time and MultipartUploadStatus. Every property reads and
 * writes the value under its own name.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3MultipartUploadModel : ModelBase {
        public string Key {
            get { return GetValue<string>("Key"); }
            set { SetValue("Key", value); }
        }
        public string UploadID {
            get { return GetValue<string>("UploadID"); }
            set { SetValue("UploadID", value); }
        }
        public string Owner {
            get { return GetValue<string>("Owner"); }
            set { SetValue("Owner", value); }
        }
        public string Initiator {
            get { return GetValue<string>("Initiator"); }
            set { SetValue("Initiator", value); }
        }
        public DateTime Initiated {
            get { return GetValue<DateTime>("Initiated"); }
            set { SetValue("Initiated", value); }
        }
        public MultipartUploadStatus Status {
            get { return GetValue<MultipartUploadStatus>("Status"); }
            set { SetValue("Status", value); }
        }
    }
}
