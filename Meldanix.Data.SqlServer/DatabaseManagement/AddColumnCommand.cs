/*
 * Adds to an existing table only those requested columns that the table does not already have.
 * Execute reads the table's current column names through the schema services, keeps each requested
 * column whose name matches none of them, and passes the remaining columns to the schema services
 * in a single add request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Database;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class AddColumnCommand
    {
        private IEnumerable<ColumnDefinition> _columns;
        private TableDefinition _tableDefinition;

        public AddColumnCommand(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columns)
        {
            Guard.VerifyArgumentNotNull(columns, nameof(columns));
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            _columns = columns;
            _tableDefinition = tableDefinition;
        }

        internal void Execute(SqlServerSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));

            var columnsInTable = schemaServices.GetColumnNamesFromTable(_tableDefinition.SchemaName, _tableDefinition.TableName);

            var columnsToAdd = new List<ColumnDefinition>();

            foreach (var column in _columns)
            {
                // The match ignores case, so a requested column "Id" is skipped when the table
                // already has "ID".
                if (!columnsInTable.Any(c => c.Equals(column.ColumnName, StringComparison.OrdinalIgnoreCase)))
                {
                    columnsToAdd.Add(column);
                }
            }

            // When every requested column already exists, no add request is made at all.
            if (columnsToAdd.Any())
            {
                schemaServices.AddTableColumns(_tableDefinition, columnsToAdd);
            }
        }
    }
}
