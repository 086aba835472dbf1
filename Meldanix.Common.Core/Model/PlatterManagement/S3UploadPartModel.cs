/*
 * Holds one upload part's number, ETag, last-modified time and size in the backing element; until
 * set, these read 0, null, DateTime.MinValue and 0.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3UploadPartModel : ModelBase {
        /// <summary>
        /// A stored value of another type, such as a long, is converted to int with the invariant
        /// culture.
        /// </summary>
        public int PartNum {
            get { return GetValue<int>("PartNum"); }
            set { SetValue("PartNum", value); }
        }
        public string ETag {
            get { return GetValue<string>("ETag"); }
            set { SetValue("ETag", value); }
        }
        public DateTime LastModified {
            get { return GetValue<DateTime>("LastModified"); }
            set { SetValue("LastModified", value); }
        }
        public long Size {
            get { return GetValue<long>("Size"); }
            set { SetValue("Size", value); }
        }
    }
}
