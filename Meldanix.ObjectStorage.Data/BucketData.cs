/*
 * Holds a bucket's name and creation date, as ListBuckets fills it from the store.
 */
using System;

namespace Meldanix.ObjectStorage.Data
{
    public class BucketData
    {
        public DateTime CreationDate { get; set; }
        public String BucketName { get; set; }
    }
}
