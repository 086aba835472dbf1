/*
 * Turns a SelectBuilder plus an alias into an InlineView, a subquery that can be used as a table.
 * SetQuery and SetAlias return the builder for chaining, and both must be called before Build.
 * Build builds the subquery, derives a table definition from its projected columns and wraps that
 * in an AliasedTable flagged as an inline view.
 */
using Meldanix.Data.Query.Functions;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class InlineViewBuilder
    {
        private SelectBuilder _subQuery;
        private string _alias;

        internal InlineViewBuilder SetQuery(SelectBuilder selectBuilder)
        {
            _subQuery = selectBuilder;
            return this;
        }

        internal InlineViewBuilder SetAlias(string alias)
        {
            _alias = alias;
            return this;
        }

        /// <summary>
        /// The alias is validated before the subquery, so when both are missing the alias error is
        /// the one reported.
        /// </summary>
        internal virtual InlineView Build()
        {
            if (string.IsNullOrEmpty(_alias))
            {
                throw new QueryBuildingException("An alias is required for a valid Subquery");
            }

            if (_subQuery == null)
            {
                throw new QueryBuildingException("A SelectBuilder is required for a valid Subquery");
            }

            var selectQueryData = _subQuery.Build();
            var loaderInformation = selectQueryData.LoaderInformation;

            // Checked before the table definition is made, since that definition takes its columns
            // one-for-one from these projected columns.
            if (loaderInformation.ProjectedColumns.Any(z => z is SQLFunction))
            {
                throw new QueryBuildingException("Inline views must not contain SQL functions");
            }

            var tableDefinition = createTableDefinition(selectQueryData.SelectQuery, loaderInformation);
            // UseDefaultAlias is turned off so that the caller's alias is the one used for the
            // view.
            var aliasedTable = new AliasedTable(tableDefinition)
            {
                Alias = _alias,
                UseDefaultAlias = false,
                IsInlineView = true
            };
            return new InlineView
            {
                AliasedTable = aliasedTable,
                Query = selectQueryData.SelectQuery,
                ProjectedDatabaseColumns = loaderInformation.ProjectedColumns
            };
        }

        /// <summary>
        /// Unlike HavingClauseBuilder's shallow clone, this makes a new instance holding a copy of
        /// the subquery built with the given parameter queue; only the alias string is carried over
        /// as is.
        /// </summary>
        internal InlineViewBuilder CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            return new InlineViewBuilder {_subQuery = _subQuery.CopyWithConstantValues(dynamicParameters), _alias = _alias};
        }

        private TableDefinition createTableDefinition(
            SelectQuery selectQuery,
            DataOperation.LoaderInformation loaderInformation)
        {
            // Each projected column's header, data type and length become a ColumnDefinition; the
            // table has no indexes, uses DbSpace.None and is named after the alias.
            var columns =
                loaderInformation.ProjectedColumns.Select(z => new ColumnDefinition(z.Header, z.DataType, z.Length))
                    .ToArray();
            TableDefinition tableDefinition = null;
            // With no source table there is no schema to inherit, so a fixed literal schema name
            // is used; otherwise the source table's schema name is carried over.
            if (selectQuery.Table == null)
            {
                tableDefinition = new TableDefinition(_alias, columns, new IndexDefinition[] { }, DbSpace.None,
                    null, "dranerel");
            }
            else
            {
                tableDefinition = new TableDefinition(_alias, columns, new IndexDefinition[] { }, DbSpace.None,
                    null, selectQuery.Table.SchemaName);
            }
            return tableDefinition;
        }
    }
}
