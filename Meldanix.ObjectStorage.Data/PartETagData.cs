/*
 * Pairs a part number with its ETag, the form CompleteMultipartUpload takes for each part.
 */
using System;

namespace Meldanix.ObjectStorage.Data
{
    public class PartETagData
    {
        public Int32 PartNumber { get; set; }
        public String ETag { get; set; }
    }
}
