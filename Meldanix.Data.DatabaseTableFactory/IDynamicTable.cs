namespace Meldanix.Data.DatabaseTableFactory {
    /// <summary>
    /// Interface for tables which vary based on configuration
    /// </summary>
    public interface IDynamicTable {
        /// <summary>
        /// The name of the table
        /// </summary>
        string TableName { get; }
        /// <summary>
        /// The column definitions for this table
        /// </summary>
        ColumnDefinition[] Columns { get; }
        /// <summary>
        /// The index definitions for this table
        /// </summary>
        IndexDefinition[] Indexes { get; }

        /// <summary>
        /// The total TableDefinition for this table
        /// </summary>
        TableDefinition TableDefinition { get; }
    }
}
