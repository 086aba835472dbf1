/*
 * Builds the DELETE query for one stored data object from its table definition, through a single
 * shared instance. It refuses objects with no table definition, objects still marked new, and
 * objects with unsaved changes, then maps the object's non-null columns into a where clause and
 * attaches it to a delete builder for that table.
 */
using System;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    internal class ProvidersDataObjectDelete
    {
        private ProvidersDataObjectDelete()
        {
        }

        internal static ProvidersDataObjectDelete Instance { get; } = new ProvidersDataObjectDelete();

        internal DeleteQuery CreateDeleteQuery(DataObject dataObject, TableDefinition tableDefinition, Logger logger)
        {
            if (tableDefinition == TableDefinition.Empty)
            {
                throw new ArgumentException("DataObject must contain a valid TableDefinition");
            }

            if (dataObject.IsNew)
            {
                throw new InvalidOperationException("Cannot DELETE a DataObject marked as New");
            }

            // Either the object-level flag or any single dirty column blocks the delete.
            if (dataObject.IsDirty || dataObject.GetDirtyColumns().Any())
            {
                throw new InvalidOperationException(
                    "Cannot delete a DataObject containing dirty columns, use IModifierQuery instead");
            }

            var where = new WhereClauseBuilder(logger);
            // Only non-null columns are offered to the where mapper, so null values never reach
            // the where clause.
            var whereMapper = PrimaryWhereColumnMapper.Create(dataObject.NotNullColumns, tableDefinition, where);
            dataObject.MapDataObject(whereMapper);

            var deleteQuery = new DeleteBuilder(new TableMapFactory(logger));
            deleteQuery.SetTable(tableDefinition).AddWhereClause(where);
            return deleteQuery.Build();
        }
    }
}
