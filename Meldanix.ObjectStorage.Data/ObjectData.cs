/*
 * Snapshot of one stored object's fields, including whether it exists, its size, modification
 * time, ETag and storage class.
 */
using System;

namespace Meldanix.ObjectStorage.Data
{
    public class ObjectData
    {
        public String Key { get; set; }
        public Boolean Exists { get; set; }
        public DateTime LastModified { get; set; }
        public String Owner { get; set; }
        public long Size { get; set; }
        public String ETag { get; set; }
        public String StorageClass { get; set; }
    }
}
