namespace Meldanix.WorkView
{
    /// <summary>
    /// Values of an attribute's stored index type (rmattribute.indextype) for which the attribute's
    /// column carries a database index. The field holds the numbers AttributeIndexType names.
    /// </summary>
    public enum IndexType : long
    {
        /// <summary>
        /// A database index that allows duplicate values (AttributeIndexType.AllowDuplicates).
        /// </summary>
        IndexedDatabase = AttributeIndexType.AllowDuplicates,

        /// <summary>
        /// A database index that forces unique values (AttributeIndexType.Unique).
        /// </summary>
        TextDatabase = AttributeIndexType.Unique,
        // The unique index types the configuration repository's class handler (017) looks for.
        Unique = AttributeIndexType.Unique,
        UniqueRequired = AttributeIndexType.CompositeUnique,
        // The composite key index the attribute alter checks (017) look for.
        CompositeKey = AttributeIndexType.CompositeUnique,
    }
}
