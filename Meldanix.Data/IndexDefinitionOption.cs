using System;

namespace Meldanix.Data {
    /// <summary>
    /// Parts of an index definition
    /// </summary>
    [Flags]
    public enum IndexDefinitionOption {
        /// <summary>
        /// All is 7, which is IndexName, IsIndexUnique and IsIndexClustered together (1 | 2 | 4).
        /// </summary>
        All = 7,
        IndexName = 1,
        IsIndexUnique = 2,
        IsIndexClustered = 4,
        /// <summary>
        /// No part of the index definition.
        /// </summary>
        None = 0,
        // Other names the schema comparers give the parts above: the SQL Server comparer takes
        // all three, the Oracle one (which has no clustered indexes) the name and uniqueness.
        IdName = IndexName,
        InUse = IndexName,
        IsUnique = IsIndexUnique,
        IdTypes = IsIndexUnique,
        IndexType = IsIndexClustered
    }
}
