using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Tables.Comparers;

namespace Meldanix.Data
{
    /// <summary>
    /// Defines a database table structure, including indexes and other DB components
    /// </summary>
    public sealed class TableDefinition : IEquatable<TableDefinition>

    {
        private string _tableName;
        private readonly string _schemaName;
        private ColumnDefinition[] _primaryColumnDefs;
        private ColumnDefinition[] _columns;
        private ColumnDefinition[] _virtualColumns;
        private Dictionary<string, ColumnDefinition> _columnMap;
        private IndexDefinition[] _indexes;
        private DbSpace _dbSpace;
        private Type _dataObjectType;
        private const string DefaultSchemaName = "dranerel";
        /// <summary>
        /// Shared by every caller of Empty: no columns, no indexes, no primary keys, default
        /// schema.
        /// </summary>
        private static readonly TableDefinition _empty = new TableDefinition("empty", Array.Empty<ColumnDefinition>());

        /// <summary>
        /// TableDefinition constructor
        /// NOTE: No longer preferred, use constructor that allows for schema name.
        /// </summary>
        /// <param name="tableName">name of table</param>
        /// <param name="columns">
        /// Reference type (class) column definitions for this table.
        /// If Value Type (struct) column definitions are desired, use the virtual property to pass them in.
        /// </param>
        /// <summary>
        /// A definition that carries only the table's name, with no columns or indexes, for a
        /// table or view addressed by name alone (as when granting rights on it).
        /// </summary>
        public TableDefinition(string tableName)
            : this(tableName, Array.Empty<ColumnDefinition>(), Array.Empty<IndexDefinition>()) { }

        [Obsolete("This constructor is deprecated")]
        public TableDefinition(string tableName, ColumnDefinition[] columns)
            : this(tableName, columns, Array.Empty<IndexDefinition>(), DbSpace.None, null, DefaultSchemaName) { }

        /// <summary>
        /// TableDefinition Constructor
        /// </summary>
        /// <param name="tableName">name of table</param>
        /// <param name="columns">
        /// Reference type (class) column definitions for this table.
        /// If Value Type (struct) column definitions are desired, use the virtual property to pass them in.
        /// </param>
        /// <param name="indexes">indexes on this table</param>
        /// <param name="dbspace">Only relevant for Platform on DB2. Used to specify the DB2 tablespace to create table in.</param>
        /// <param name="dataObjectType">the DataObject class this TableDefinition defines</param>
        /// <param name="schemaName">the schema where the table lives</param>
        /// <exception cref="ArgumentNullException"> If tableName, columns, indexes, or schemaName are null</exception>
        /// <exception cref="ArgumentException"> If tableName or schemaName are empty strings</exception>
        public TableDefinition(
            string tableName, ColumnDefinition[] columns, IndexDefinition[] indexes,
            DbSpace dbspace = DbSpace.None, Type dataObjectType = null, string schemaName = DefaultSchemaName)
        {
            // The data object type is the only reference argument allowed to be null.
            Guard.StringIsNotNullOrEmpty(tableName, nameof(tableName));
            Guard.VerifyArgumentNotNull(columns);
            Guard.VerifyArgumentNotNull(indexes);
            Guard.StringIsNotNullOrEmpty(schemaName, nameof(schemaName));

            TableName = tableName;
            // Lowercased with the invariant culture, so "DRANEREL" and "dranerel" give the same SchemaName;
            // the table name keeps its casing.
            _schemaName = schemaName.ToLowerInvariant();
            // The caller's arrays are kept by reference, so later changes to them show through
            // Columns and Indexes.
            _columns = columns;
            _indexes = indexes;
            _dbSpace = dbspace;
            _dataObjectType = dataObjectType;

            // Lookups ignore case, so two columns whose names differ only by case make Add throw
            // ArgumentException, and a null name makes it throw ArgumentNullException.
            _columnMap = new Dictionary<string, ColumnDefinition>(columns.Length, StringComparer.OrdinalIgnoreCase);
            var primaryColumns = new List<ColumnDefinition>(2);

            for (int i = 0; i < columns.Length; i++)
            {
                _columnMap.Add(columns[i].ColumnName, columns[i]);
                if (columns[i].IsPrimary)
                {
                    primaryColumns.Add(columns[i]);
                }
            }

            // Primary key columns keep their declaration order from the columns array.
            _primaryColumnDefs = primaryColumns.ToArray();

            // Stays empty unless the constructor taking virtual columns sets it afterwards.
            _virtualColumns = Array.Empty<ColumnDefinition>();

            // Runs last so every index points at a fully built table; an index passed to several
            // tables ends up pointing at the last one built.
            setTableOnColumns(_indexes);
        }

        /// <summary>
        /// TableDefinition Constructor taking the columns and indexes as lists.
        /// </summary>
        public TableDefinition(
            string tableName, IEnumerable<ColumnDefinition> columns, IEnumerable<IndexDefinition> indexes,
            DbSpace dbspace = DbSpace.None, Type dataObjectType = null, string schemaName = DefaultSchemaName)
            : this(tableName, columns?.ToArray(), indexes?.ToArray(), dbspace, dataObjectType, schemaName) { }

        /// <summary>
        /// TableDefinition Constructor
        /// </summary>
        /// <param name="tableName">name of table</param>
        /// <param name="columns">
        /// Reference type (class) column definitions for this table.
        /// If Value Type (struct) column definitions are desired, use the virtual property to pass them in.
        /// </param>
        /// <param name="virtualColumns">
        /// Value type (struct) column definitions to be mapped into DataObject<T>.
        /// If only Reference type (class) definitions are desired, use the other constructor.
        /// </param>
        /// <param name="indexes">indexes on this table</param>
        /// <param name="dbspace">Only relevant for Platform on DB2. Used to specify the DB2 tablespace to create table in.</param>
        /// <param name="dataObjectType">the DataObject class this TableDefinition defines</param>
        /// <param name="schemaName">the schema where the table lives</param>
        /// <exception cref="ArgumentNullException"> If tableName, columns, indexes or schemaName are null</exception>
        /// <exception cref="ArgumentException"> If tableName or schemaName are empty strings</exception>
        [Obsolete("This constructor is deprecated")]
        public TableDefinition(
            string tableName, ColumnDefinition[] columns, ColumnDefinition[] virtualColumns, IndexDefinition[] indexes,
            DbSpace dbspace, Type dataObjectType, string schemaName = DefaultSchemaName)
            : this(tableName, columns, indexes, dbspace, dataObjectType, schemaName)
        {
            // This check runs after the chained constructor, so indexes already point at this
            // table even when it throws.
            Guard.VerifyArgumentNotNull(virtualColumns);
            _virtualColumns = virtualColumns;
        }

        /// <summary>
        /// Create a TableDefinition comparer.<br/>
        /// Options are used to determine which parts of the table definition are included in the comparing.
        /// </summary>
        /// <param name="options">The TableDefinition comparer options.</param>
        /// <returns></returns>
        public static IEqualityComparer<TableDefinition> GetComparer(TableDefinitionComparerOptions options) =>
            new TableDefinitionComparer(options);

        /// <summary>
        /// The table's name.
        /// </summary>
        public string TableName
        {
            get => _tableName;
            // Renaming changes Equals and GetHashCode, because the shared comparer compares table
            // names; a definition used as a key should not be renamed.
            internal set => _tableName = value;
        }

        /// <summary>
        /// The table's schema name.
        /// </summary>
        public string SchemaName => _schemaName;

        /// <summary>
        /// Gets a reference to the DataObjectType associated with this TableDefinition
        /// May be NULL.
        /// </summary>
        public Type DataObjectType => _dataObjectType;

        /// <summary>
        /// Array of all columns in this table
        /// </summary>
        public ColumnDefinition[] Columns => _columns;

        /// <summary>
        /// An empty table definition without columns.
        /// </summary>
        public static TableDefinition Empty => _empty;

        /// <summary>
        /// Array of all indexes on this table
        /// </summary>
        public IndexDefinition[] Indexes => _indexes;

        /// <summary>
        /// Only relevant for Platform on DB2.
        /// Used to specify the DB2 tablespace to create table in.
        /// </summary>
        public DbSpace DbSpace => _dbSpace;
        
        /// <summary>
        /// Collection of structs for this TableDefinition
        /// </summary>
        public ColumnDefinition[] VirtualColumns => _virtualColumns;

        internal static ColumnDefinition[] GetColumnDefinitions(TableDefinition tableDef, string[] columns)
        {
            Guard.VerifyArgumentNotNull(tableDef, nameof(tableDef));

            // A null or empty list means all columns and returns the table's own array, not a
            // copy.
            if (columns == null || columns.Length == 0)
            {
                return tableDef.Columns;
            }

            ColumnDefinition[] columnDefs = new ColumnDefinition[columns.Length];
            for (int index = 0; index < columns.Length; index++)
            {
                // An unknown name leaves a null entry instead of throwing; the result keeps the
                // length and order of the names given.
                columnDefs[index] = tableDef.GetColumnDefinition(columns[index]);
            }

            return columnDefs;
        }

        /// <summary>
        /// Returns the column definition with the specified name (case-insensitive) from the column definitions array.
        /// If no column with the specified name is found, method returns null.
        /// </summary>
        /// <param name="name">Column name</param>
        /// <returns>Column definition for the specified column name</returns>
        public ColumnDefinition GetColumnDefinition(string name)
        {
            ColumnDefinition def;
            // The empty check avoids passing null to TryGetValue, which would throw; null and
            // empty names return null.
            if (!string.IsNullOrEmpty(name) && _columnMap.TryGetValue(name, out def))
            {
                return def;
            }

            return null;
        }

        /// <summary>
        /// Gets the array of primary column definitions from this table definition
        /// </summary>
        /// <returns>Array of primary column definitions</returns>
        public ColumnDefinition[] GetPrimaryColumnDefs()
        {
            // Returns the internal array, so changes to it affect this definition.
            return _primaryColumnDefs;
        }

        /// <summary>
        /// Returns the column position for the specified column (case-sensitive) from the column definitions array.
        /// If no column with the specified name is found, method returns -1.
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <returns>One-based column position for the specified column name. -1, otherwise.</returns>
        public int GetColumnPosition(string columnName)
        {
            // Unlike GetColumnDefinition, this match is case-sensitive and skips virtual columns;
            // the third column gives 3, no match gives -1.
            for (int i = 0; i < _columns.Length; i++)
            {
                if (String.Equals(_columns[i].ColumnName, columnName, StringComparison.Ordinal))
                {
                    return i + 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Clones this TableDefinition by deep-copying its columns and indexes
        /// </summary>
        /// <returns>The cloned TableDefinition</returns>
        public TableDefinition Clone()
        {
            // clone columns
            ColumnDefinition[] clonedCols = new ColumnDefinition[_columns.Length];
            for (int i = 0; i < _columns.Length; i++)
            {
                clonedCols[i] = (ColumnDefinition)_columns[i].Clone();
            }

            ColumnDefinition[] clonedVirtualCols = new ColumnDefinition[_virtualColumns.Length];
            for (int i = 0; i < _virtualColumns.Length; i++)
            {
                clonedVirtualCols[i] = (ColumnDefinition)_virtualColumns[i].Clone();
            }

            // clone indexes
            IndexDefinition[] clonedIdx = new IndexDefinition[_indexes.Length];
            for (int i = 0; i < _indexes.Length; i++)
            {
                clonedIdx[i] = _indexes[i].Clone();
            }

            // Uses the constructor taking virtual columns so they carry over; the clone's
            // constructor repoints the cloned indexes at the clone, leaving the originals attached
            // to this table.
            return new TableDefinition(_tableName, clonedCols, clonedVirtualCols, clonedIdx, _dbSpace, _dataObjectType, _schemaName);
        }

        private void setTableOnColumns(IndexDefinition[] indexes)
        {
            foreach (IndexDefinition index in indexes)
            {
                index.ParentTable = this;
            }
        }

        #region IEquality - manual implmentation

        /// <summary>
        /// One comparer shared by all instances; it looks only at table name, index names and
        /// column names, so definitions that differ in schema, column types or space still compare
        /// equal.
        /// </summary>
        private static readonly TableDefinitionComparer _comparer = createTableComparer();

        private static TableDefinitionComparer createTableComparer()
        {
            IndexDefinitionComparerOptions indexComparerOptions = new IndexDefinitionComparerOptions
            {
                IndexDefinitionOptions = IndexDefinitionOption.IndexName,
                ColumnDefinitionOptions = ColumnDefinitionOption.ColumnName
            };

            return new TableDefinitionComparer(
                new TableDefinitionComparerOptions
                {
                    TableDefinitionOption = TableDefinitionOption.TableName,
                    IndexDefinitionComparerOptions = indexComparerOptions,
                    ColumnDefinitionOptions = ColumnDefinitionOption.ColumnName
                });
        }

        /// <summary>
        /// Called to determine whether this object instance is equal to another.
        /// </summary>
        /// <param name="other">The other object to check equality against.</param>
        /// <returns>True if the objects are equal, otherwise false.</returns>
        public bool Equals(TableDefinition other)
        {
            return _comparer.Equals(this, other);
        }

        /// <summary>
        /// <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as TableDefinition);
        }

        /// <summary>
        /// <see cref="Object.GetHashCode()"/>
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes with the same comparer as Equals, so equal definitions always share a hash
            // code.
            return _comparer.GetHashCode(this);
        }

        #endregion
    }
}
