namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using System;

    /// <summary>
    /// Contains the data for an ID file; an ID file tells PM about the allowable contents of a bucket.
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    public class OStoreIdFile
    {
        /// <summary>
        /// Compared case-insensitively when verified; a mismatch means the bucket belongs to
        /// another installation.
        /// </summary>
        public string InstallID { get; set; }
        public long ProviderNum { get; set; }
        public long BucketNum { get; set; }
        public DateTime CreationUTC { get; set; }
    }
}
