/*
 * Wraps one Oracle table built by the temp-table service so that disposing it drops the table.
 * Dispose runs the drop at most once per instance, and any failure is logged rather than thrown
 * back to the caller.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using System.Collections.Generic;
using Meldanix.Data.Oracle.DatabaseOperation;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal class OracleTempTable : ITempTable
    {
        /// <summary>
        /// Set after the first Dispose even when the drop fails, so a later Dispose never tries the
        /// drop again.
        /// </summary>
        bool _isDisposed = false;
        private SchemaServices _schemaServices;
        private LoggingContext _loggingContext;

        internal OracleTempTable(SchemaServices schemaServices, LoggingContext loggingContext)
        {
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
        }
        public TableDefinition TableDefinition { get; internal set; }
        public ColumnDefinition SequenceColumn { get; internal set; }
        public IEnumerable<ColumnDefinition> IdentifierColumns { get; internal set; }
        public long TotalRows { get; internal set; }

        public void Dispose()
        {
            if (!this._isDisposed)
            {
                dropTable(_schemaServices, this.TableDefinition, this._loggingContext);
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Returns true only when the table existed and was dropped. An Oracle error is logged and
        /// swallowed, and the finally block logs a second error whenever the result is false,
        /// including when the table was already gone.
        /// </summary>
        private static bool dropTable(SchemaServices schemaServices, TableDefinition tableDefinition, LoggingContext loggingContext)
        {
            bool isBestEffort = false;
            try
            {
                if (schemaServices.DoesTableExist(tableDefinition))
                {
                    schemaServices.DropTable(tableDefinition);
                    isBestEffort = true;
                }
            }
            catch (OracleDatabaseException ex)
            {
                loggingContext.LogError(ex.Message, ex);
            }
            finally
            {
                if (!isBestEffort)
                {
                    loggingContext.LogError("Temporary table \"" + tableDefinition.TableName + "\" failed to drop while cleaning up resources");
                }
            }
            return isBestEffort;
        }
    }
}
