using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    /// This class is used to define indexes in Migrations.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class IndexBuilder<T>
        where T : DataObject
    {
        private readonly string _name;
        private readonly DbSpace _dbspace;
        private bool _isUnique;
        private bool _isClustered;

        private readonly TableDefinition _tableDef;
        private readonly List<ColumnDefinition> _columns = new List<ColumnDefinition>();

        public IndexBuilder(string name, DbSpace dbSpace)
        {
            Guard.StringIsNotNullOrEmpty(name, nameof(name));
            // Casting an arbitrary integer to DbSpace compiles, so membership in the enumeration
            // is checked explicitly.
            if (!Enum.IsDefined(typeof(DbSpace), dbSpace))
            {
                throw new ArgumentException("The provided DbSpace does not exist in the enumeration.");
            }

            _name = name;
            _dbspace = dbSpace;
            // The table definition of T is resolved once here; every column added later must exist
            // in it, otherwise Column throws.
            _tableDef = TableDefinitionManager.GetTableDefinition<T>(true);
            if (_tableDef is null || _tableDef == TableDefinition.Empty)
            {
                throw new InvalidOperationException(
                    $"A valid TableDefinition does not exist for the DataObject '{typeof(T).Name}'");
            }
        }

        /// <summary>
        /// Creates a unique constraint. Default is false.
        /// </summary>
        /// <returns>This IndexBuilder</returns>
        public IndexBuilder<T> Unique()
        {
            _isUnique = true;
            return this;
        }

        /// <summary>
        /// Creates a clustered index. Default is false
        /// </summary>
        /// <returns>This IndexBuilder</returns>
        public IndexBuilder<T> Clustered()
        {
            _isClustered = true;
            return this;
        }

        /// <summary>
        /// Adds a column to the index. Column order is important here.
        /// When the first column exhausts the uniques, the second column will be used, etc...
        /// </summary>
        /// <param name="column">The database column to add.</param>
        /// <returns>This IndexBuilder</returns>
        public IndexBuilder<T> Column(DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, nameof(column));
            // The lookup uses the column name, so a column belonging to another table with a
            // matching name would also be accepted.
            var colDef = _tableDef.GetColumnDefinition(column.Name) ??
                         throw new InvalidOperationException(
                             $"ColumnDefinition for '{column.Name}' does not exist in the TableDefinition for '{typeof(T).Name}'");
            // Columns stay in the order they are added, which becomes the key order of the index.
            _columns.Add(colDef);
            return this;
        }

        /// <summary>
        /// Adds a column to the index with a descending sort. Column order is important here.
        /// When the first column exhausts the uniques, the second column will be used, etc...
        /// </summary>
        /// <param name="column">The database column to add.</param>
        /// <returns>This IndexBuilder</returns>
        public IndexBuilder<T> DescendingColumn(DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, nameof(column));
            var colDef = _tableDef.GetColumnDefinition(column.Name) ??
                         throw new InvalidOperationException(
                             $"ColumnDefinition for '{column.Name}' does not exist in the TableDefinition for '{typeof(T).Name}'");
            // This sets the sort direction on the definition returned by the lookup, not on a
            // private copy made here.
            colDef.IndexSortDirection = OrderType.Desc;
            _columns.Add(colDef);
            return this;
        }

        internal IndexDefinition Build()
        {
            // An index without columns is rejected at build time, not when the builder is created.
            if (!_columns.Any())
            {
                throw new InvalidOperationException("The index must contain at least one column.");
            }

            return new IndexDefinition(_name, _columns.ToArray(), _dbspace) { IsUnique = _isUnique, IsClustered = _isClustered };
        }
    }
}
