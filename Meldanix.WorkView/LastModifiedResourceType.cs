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
        DatabaseCopyLastModified = 3,

        /// <summary>
        /// The names Resource uses for the values above.
        /// </summary>
        Equal = ConsistentLastModifiedDate,
        File = FileCopyLastModified,
        Database = DatabaseCopyLastModified
    }
}
