/*
 * Describes one pending multipart upload: its target key, upload id, owner, initiator and start
 * time.
 */
using System;

namespace Meldanix.ObjectStorage.Data
{
    public class MultipartUploadData
    {
        public String Key { get; set; }
        public String UploadId { get; set; }
        public String Owner { get; set; }
        public String Initiator { get; set; }
        public DateTime Initiated { get; set; }
    }
}
