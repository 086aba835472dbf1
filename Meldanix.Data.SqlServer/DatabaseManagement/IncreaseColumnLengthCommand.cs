/*
 * Widens a single column of an existing table. The constructor stores the target table and the
 * desired column definition. Execute reads the table's current definition through the schema
 * services and checks that the table and column exist and that the new length is not smaller. Only
 * then does it ask the schema services to alter the column.
 */
using Meldanix.Data.Database;
using System;
using System.Linq;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{       
    internal class IncreaseColumnLengthCommand
    {
        ColumnDefinition _column;
        TableDefinition _tableDefinition;
        internal IncreaseColumnLengthCommand(TableDefinition tableDefinition, ColumnDefinition column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            _column = column;
            _tableDefinition = tableDefinition;
        }

        internal void Execute(SqlServerSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull(schemaServices, "schemaServices");
            var existingTable = schemaServices.GetTableDefinitionFromTable(_tableDefinition.SchemaName, _tableDefinition.TableName);
            if (existingTable == null)
            {
                throw new InvalidOperationException("Table " + _tableDefinition.TableName + " does not exist in the database");
            }
            // Names match ignoring case, so a column stored as 'Name' is found when 'NAME' is
            // requested.
            var existingColumn = existingTable.Columns.SingleOrDefault(c => c.ColumnName.Equals(_column.ColumnName, StringComparison.OrdinalIgnoreCase));
            if (existingColumn == null)
            {
                throw new InvalidOperationException("Column " + _column.ColumnName + " does not exist on table " + existingTable.TableName);
            }
            // An existing length of 100 with a requested 50 throws here, while 100 and 100 passes
            // this check but skips the alter below.
            if(existingColumn.ColumnLength > _column.ColumnLength)
            {
                throw new InvalidOperationException(string.Format("Column {0} length cannot be modified. Columns current length {1} is greater than the length being set {2}", 
                    _column.ColumnName, existingColumn.ColumnLength, _column.ColumnLength)); 
            } 
            if (_column.ColumnLength != existingColumn.ColumnLength)
            {
                schemaServices.AlterColumnLength(_tableDefinition, _column);
            }
        }
    }
}
