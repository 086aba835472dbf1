using Meldanix.Data.DataProvider.DatabaseOperation;
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    /// <summary>
    /// Oracle implementation for a compiled query.
    /// </summary>
    internal abstract class OracleCompiledQuery : CompiledQuery
    {
        #region Internal Properties

        /// <summary>
        /// Gets the list of Oracle parameters to pass with this query.
        /// </summary>
        internal abstract IEnumerable<OracleDatabaseParameter> OracleParameters { get; }

        #endregion
    }
}
