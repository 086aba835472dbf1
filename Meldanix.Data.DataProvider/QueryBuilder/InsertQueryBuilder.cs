using System.Collections.Generic;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Builder for Insert queries.
    /// </summary>
    public abstract class InsertQueryBuilder
    {
        #region Public Methods

        public abstract InsertQueryBuilder SetTable(TableDefinition tableDefinition);

        public abstract InsertQueryBuilder SetIdentity(DatabaseColumn databaseColumn);

        /// <summary>
        /// The values given to AddValues are expected in the same column order as this list.
        /// </summary>
        public abstract InsertQueryBuilder SetColumns(IEnumerable<DatabaseColumnValue> databaseColumnValues);

        public abstract InsertQueryBuilder AddValues(IEnumerable<DatabaseColumnValue> databaseColumnValues);

        public abstract CompiledQuery Build();

        /// <summary>
        /// Builds from every row added with AddValues and may return several queries.
        /// </summary>
        public abstract IEnumerable<CompiledQuery> BuildBulk();

        #endregion // Public Methods
    }
}
