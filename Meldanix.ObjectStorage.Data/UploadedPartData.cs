/*
 * Part entry as ListParts returns it, adding modification time and size to the number and ETag.
 */
using System;

namespace Meldanix.ObjectStorage.Data
{
    public class UploadedPartData : PartETagData
    {
        public DateTime LastModified { get; set; }
        public long Size { get; set; }
    }
}
