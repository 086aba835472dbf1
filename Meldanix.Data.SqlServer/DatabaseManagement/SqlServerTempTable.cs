using System.Collections.Generic;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Provides basic methods to get total rows and table definition for the temporary table.
    /// </summary>
    /// <seealso cref="Meldanix.Data.DataProvider.DatabaseManagement.ITempTable"/>
    internal class SqlServerTempTable : ITempTable
    {
        private bool _isDisposed;
        private readonly SchemaServices _schemaServices;
        private readonly LoggingContext _loggingContext;

        internal SqlServerTempTable(SchemaServices schemaServices, LoggingContext loggingContext)
        {
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
        }

        /// <summary>
        /// Gets the total rows for the temporary table.
        /// </summary>
        public long TotalRows { get; internal set; }

        /// <summary>
        /// Gets the table definition basing of the temporary table created.
        /// </summary>
        public TableDefinition TableDefinition { get; internal set; }

        /// <summary>
        /// Gets the sequence column of the <see cref="TableDefinition"/>.
        /// </summary>
        public ColumnDefinition SequenceColumn { get; internal set; }
        /// <summary>
        /// For the ID-list and select-query overloads this holds only the single "id" or first
        /// projected column; for the DataTable overload it holds every column after seqnum.
        /// </summary>
        public IEnumerable<ColumnDefinition> IdentifierColumns { get; internal set; }

        #region Vendor Overrides

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            // Dispose is idempotent: the flag is set only after the drop attempt, and DropTable
            // swallows database errors, so a failed drop still marks the instance disposed and is
            // never retried.
            DropTable(_schemaServices, TableDefinition, _loggingContext);
            _isDisposed = true;
        }

        private static void DropTable(SchemaServices schemaServices, TableDefinition tableDefinition,
            LoggingContext loggingContext)
        {
            var success = false;
            try
            {
                // A table that no longer exists counts as a failed drop, so the finally block logs
                // an error even though nothing is left to clean up.
                if (schemaServices.DoesTableExist(tableDefinition))
                {
                    schemaServices.DropTable(tableDefinition);
                    success = true;
                }
            }
            catch (SqlServerDatabaseException ex)
            {
                // Just log and ignore. This is best-effort.
                loggingContext.LogError(ex.Message, ex);
            }
            finally
            {
                // Runs for both a caught database error and a missing table, so either case logs
                // the table name; other exception types still propagate after this log.
                if (!success)
                {
                    loggingContext.LogError("Temporary table \"" + tableDefinition.TableName +
                                             "\" failed to drop while cleaning up resources");
                }
            }
        }

        #endregion
    }
}
