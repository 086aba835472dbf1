/*
 * Collects the SET assignments and optional WHERE clause for an update against one table and turns
 * them into an UpdateQuery. The constructor registers that table in a new TableMap, and later
 * column lookups and the WHERE clause resolve against that map. AddEqualsCondition keeps each
 * column twice: raw for validation, and alias-qualified inside its condition. Build runs all
 * checks only at the end, so a bad or repeated column is reported there rather than when it is
 * added.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// This class builds up the UpdateParameters needed for Data Object Updates
    /// </summary>
    internal sealed class DataObjectUpdateBuilder : DataUpdateBuilder
    {
        private WhereClauseBuilder _whereClauseBuilder;
        private List<IUpdateCondition> _updateConditions;
        private TableMap _tableMap;
        private TableDefinition _tableDefinition;
        private string _alias;
        private List<DatabaseColumn> _setColumns;

        internal DataObjectUpdateBuilder(TableMapFactory tableMapFactory, TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableMapFactory, nameof(tableMapFactory));

            _tableDefinition = tableDefinition;

            // Create the TableMap and save the alias
            _tableMap = tableMapFactory.Create();
            var aliasedTable = new AliasedTable(_tableDefinition);
            _tableMap.Add(aliasedTable);
            // Read after Add, because Add fills in a generated alias when the table has none, so
            // _alias always matches the key the map stored.
            _alias = aliasedTable.Alias;
            _updateConditions = new List<IUpdateCondition>();
            _setColumns = new List<DatabaseColumn>();
        }

        internal DataObjectUpdateBuilder AddWhereClause(WhereClauseBuilder whereClauseBuilder)
        {
            // Replaces any earlier builder; if this is never called, Build leaves WhereClause
            // null.
            _whereClauseBuilder = whereClauseBuilder;
            return this;
        }

        internal override DataUpdateBuilder AddEqualsCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            // The condition gets the alias-qualified copy, while _setColumns keeps the caller's
            // column for the identity and duplicate checks in Build.
            _updateConditions.Add(new SetColumnEqualsValueCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(_tableMap.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"), value));
            return this;
        }

        internal UpdateQuery Build(IdentityProvider identityProvider)
        {
            ValidateTableDefinition(_tableDefinition);
            ValidateSetColumns(identityProvider, _setColumns);
            var updateQuery = new UpdateQuery()
            {
                Table = _tableDefinition,
                Alias = _alias,
                WhereClause = _whereClauseBuilder?.Build(_tableMap),
                UpdateItems = _updateConditions
            };
            return updateQuery;
        }
    }
}
