using System;

namespace Meldanix.Data {
    /// <summary>
    /// Parts of a table definition
    /// </summary>
    [Flags]
    public enum TableDefinitionOption {
        /// <summary>
        /// All is 7, which is TableName, SchemaName and DbSpace together (1 | 2 | 4).
        /// </summary>
        All = 7,
        TableName = 1,
        SchemaName = 2,
        DbSpace = 4
    }
}
