using System.Collections.Generic;
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Vendor-specific temporary tables, exposed through ITempTable.
    /// </summary>
    public abstract class TempTableService
    {
        /// <summary>
        /// Creates a temporary database table with a one data column.  
        /// The table will be cleaned up when the current session/connection is closed.
        /// </summary>
        /// <param name="table">The table whose data is stored in the temporary table.</param>
        public abstract ITempTable CreateTemporaryTable(DataTable table);

        /// <summary>
        /// Creates a temporary database table with one or more pages starting with a specific pagenum.
        /// </summary>
        /// <param name="queryBuilder">The query builder that corresponds to the query whose result will be used to populate the temporary table</param>
        /// <param name="parameters">The parameters for the queryBuilder.</param>
        public abstract ITempTable CreateTemporaryTable(SelectQueryBuilder queryBuilder, params object[] parameters);

        /// <summary>
        /// Creates a temporary database table with one item(DT_LONG) column and one page(DT_INT) column.
        /// </summary>
        /// <param name="ids">The Itemnums to be inserted into the DT_LONG column of the temporary table.</param>
        /// <param name="schema">The schema the temporary table belongs to.</param>
        public abstract ITempTable CreateTemporaryTable(IEnumerable<long> ids, string schema);
    }
}
