using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Builds the UPDATE of a data object: a SET for each changed column, matched on the primary
    /// key (or primary where) values that the object holds.
    /// </summary>
    internal class ProvidersDataObjectUpdate
    {
        private ProvidersDataObjectUpdate()
        {
        }

        /// <summary>
        /// Stateless, so one shared instance serves all calls.
        /// </summary>
        internal static ProvidersDataObjectUpdate Instance { get; } = new ProvidersDataObjectUpdate();

        internal UpdateQuery CreateUpdateQuery(DataObject dataObject, TableDefinition tableDefinition, IdentityProvider identityProvider, Logger logger)
        {
            if (tableDefinition == TableDefinition.Empty)
            {
                throw new ArgumentException("DataObject must contain a valid TableDefinition");
            }

            var builder = new DataObjectUpdateBuilder(new TableMapFactory(logger), tableDefinition);
            if (dataObject.GetDatabaseColumnLookUp() != null)
            {
                PopulateBuildersViaDatabaseColumns(builder, dataObject, tableDefinition, true);
            }
            else
            {
                PopulateBuilders(builder, dataObject, tableDefinition, true);
            }

            var where = new WhereClauseBuilder(logger);
            dataObject.MapDataObject(PrimaryWhereColumnMapper.Create(dataObject.NotNullColumns, tableDefinition, where));
            builder.AddWhereClause(where);
            return builder.Build(identityProvider);
        }

        /// <summary>
        /// Sets the columns from the data object's field values.
        /// </summary>
        /// <param name="dirtyColumnsOnly">Set only the columns the object reports as changed; else every column that holds a value.</param>
        internal void PopulateBuilders(DataUpdateBuilder updateBuilder, DataObject dataObject, TableDefinition tableDefinition, bool dirtyColumnsOnly)
        {
            var mapper = new ColumnValueMapper();
            dataObject.MapDataObject(mapper);
            var setColumns = new HashSet<string>(
                dirtyColumnsOnly ? dataObject.GetDirtyColumns() : (IEnumerable<string>)dataObject.NotNullColumns.CloneWithLocking(),
                StringComparer.OrdinalIgnoreCase);
            foreach (ColumnValue columnValue in mapper.GetColumnValues().Where(c => setColumns.Contains(c.ColumnName)))
            {
                updateBuilder.AddEqualsCondition(DatabaseColumn.Create(columnValue.ColumnName, tableDefinition), columnValue.Value);
            }
        }

        /// <summary>
        /// Sets the columns from the data object's own column instances.
        /// </summary>
        /// <param name="dirtyColumnsOnly">Set only the columns that are marked changed; else every column that is not NULL.</param>
        internal void PopulateBuildersViaDatabaseColumns(DataUpdateBuilder updateBuilder, DataObject dataObject, TableDefinition tableDefinition, bool dirtyColumnsOnly)
        {
            foreach (DatabaseColumn column in dataObject.GetDatabaseColumnLookUp().Values)
            {
                if (dirtyColumnsOnly ? column.IsDirty : !column.IsNull)
                {
                    updateBuilder.AddEqualsCondition(DatabaseColumn.Create(column.Name, tableDefinition), column.GetValue());
                }
            }
        }
    }
}
