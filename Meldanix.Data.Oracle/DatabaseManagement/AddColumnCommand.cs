/*
 * Adds to an existing table only those requested columns that the database does not already
 * report. Execute reads the table's current column names through the schema services and keeps
 * each requested column whose name matches none of them, ignoring case. It then issues one add
 * call for the remaining set. When nothing is left no call is made, so running it again changes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal class AddColumnCommand
    {
        private TableDefinition _tableDefinition;
        private IEnumerable<ColumnDefinition> _columns;

        public AddColumnCommand(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columns)
        {
            Guard.VerifyArgumentNotNull(columns, nameof(columns));
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            _columns = columns;
            _tableDefinition = tableDefinition;
        }

        internal void Execute(OracleSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));

            var columnsFound = schemaServices.GetColumnNamesFromTable(_tableDefinition.SchemaName, _tableDefinition.TableName);

            var columnsToAdd = new List<ColumnDefinition>();
            foreach (var column in _columns)
            {
                // Example: with existing columns ID and NAME, requesting name and Email leaves
                // only Email to add, since name matches NAME regardless of case.
                if (!columnsFound.Any(c => c.Equals(column.ColumnName, StringComparison.OrdinalIgnoreCase)))
                {
                    columnsToAdd.Add(column);
                }
            }

            if (columnsToAdd.Any())
            {
                schemaServices.AddTableColumns(_tableDefinition, columnsToAdd);
            }
        }
    }
}
