namespace Meldanix.WorkView
{
    /// <summary>
    /// Type of index an attribute should use.
    /// </summary>
    public enum AttributeIndexType
    {
        /// <summary>
        /// Stored values map directly to these numbers; zero means the attribute has no index, and
        /// 1 through 3 grow stricter about uniqueness.
        /// </summary>
        None = 0,

        /// <summary>
        /// Allow duplicate values.
        /// </summary>
        AllowDuplicates = 1,

        /// <summary>
        /// Force unique values.
        /// </summary>
        Unique = 2,

        /// <summary>
        /// Force unique values with unique ID appended.
        /// </summary>
        CompositeUnique = 3,
        /// <summary>
        /// The names 120's WVClass and WVAttribute give the composite index: attributes of this
        /// type form the class's composite key.
        /// </summary>
        Composite = CompositeUnique,
        CompositeIndex = CompositeUnique,
        // The key columns of an external class's keys table (017 ImportExportTableViewBuilder).
        Key = CompositeUnique,
    }
}
