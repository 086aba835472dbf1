namespace Meldanix.WorkView
{
    /// <summary>Enumeration LastModifiedResourceType</summary>
    public enum LastModifiedResourceType
    {
        /// <summary>Corresponds to wvlastmodifiedresourcetype:ConsistentLastModifiedDate.</summary>
        ConsistentLastModifiedDate = 1,
        /// <summary>Corresponds to wvlastmodifiedresourcetype:FileCopyLastModified.</summary>
        FileCopyLastModified = 2,
        /// <summary>Corresponds to wvlastmodifiedresourcetype:DatabaseCopyLastModified.</summary>
        DatabaseCopyLastModified = 3
    }
}
