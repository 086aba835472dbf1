/*
 * Widens an existing column to the length given in a column definition, after checking the live
 * table. Execute reloads the table definition from the database and finds the column by name,
 * ignoring case. It throws when the table or column is missing, or when the current length exceeds
 * the requested one. Equal lengths do nothing.
 */
using System;
using System.Linq;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal class IncreaseColumnLengthCommand
    {
        private ColumnDefinition _column;
        private TableDefinition _tableDefinition;

        internal IncreaseColumnLengthCommand(TableDefinition tableDefinition, ColumnDefinition column)
        {
            Guard.VerifyArgumentNotNull(column, nameof(column));

            _column = column;
            _tableDefinition = tableDefinition;
        }

        internal void Execute(OracleSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));

            var tableDefinition = schemaServices.GetTableDefinitionFromTable(_tableDefinition.SchemaName, _tableDefinition.TableName);
            if (tableDefinition == null)
            {
                throw new InvalidOperationException("Table " + _tableDefinition.TableName + " does not exist in the database");
            }

            // SingleOrDefault throws if more than one column matches the name when case is
            // ignored.
            var column = tableDefinition.Columns.SingleOrDefault(c => c.ColumnName.Equals(_column.ColumnName, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                throw new InvalidOperationException("Column " + _column.ColumnName + " does not exist on table " + tableDefinition.TableName);
            }

            // Example: with a current length of 50, a request of 100 alters the column, a request
            // of 30 throws, and a request of 50 makes no call.
            if (column.ColumnLength > _column.ColumnLength)
            {
                throw new InvalidOperationException(string.Format("Column {0} length cannot be modified. Columns current length {1} is greater than the length being set {2}", _column.ColumnName, column.ColumnLength, _column.ColumnLength));
            }
            else if (_column.ColumnLength != column.ColumnLength)
            {
                // The requested definition is passed to the alter, not the one read back from the
                // database.
                schemaServices.AlterColumnLength(_tableDefinition, _column);
            }
        }
    }
}
