using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    /// <summary>
    /// A compiled query is what is used to prepare query commands.  This
    /// is called when the build method is used on a select query builder.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Class does not hold on to any dispoable resources")]
    internal abstract class SqlServerCompiledQuery : CompiledQuery
    {
        /// <summary>
        /// PrepareCommand adds these SqlParameter objects to the SqlCommand as they are, so they
        /// line up with the placeholders in SqlText.
        /// </summary>
        internal abstract IEnumerable<SqlServerDatabaseParameter> SqlParameters { get; }
    }
}
