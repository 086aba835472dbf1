/*
 * Assembles a SQL Server DELETE statement from state gathered by fluent setters, each of which
 * returns the builder so calls can chain. Build requires a table and a table alias and emits an
 * optional TOP limit. It names the aliased table twice, in T-SQL's DELETE alias FROM table alias
 * form. Any WHERE items go to SqlServerWhereItemVisitor with the condition column visitor, so
 * columns come out as alias-qualified references. The text and parameters accumulate in the
 * injected QueryNodeBuilder, which is wrapped into the returned compiled query.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal sealed class SqlServerDeleteQueryBuilder : DeleteQueryBuilder
    {
        private IEnumerable<IWhereItem> _whereItems;
        private string _alias;
        private TableDefinition _tableDefinition;
        private int _maxRowCount;
        private readonly QueryNodeBuilder _queryNodeBuilder;
        private readonly DataTypeConverter _dataTypeConverter;

        internal SqlServerDeleteQueryBuilder(QueryNodeBuilder queryNodeBuilder, DataTypeConverter dataTypeConverter)
        {
            Guard.VerifyArgumentNotNull(queryNodeBuilder, "queryNodeBuilder");
            Guard.VerifyArgumentNotNull(dataTypeConverter, "dataTypeConverter");
            this._queryNodeBuilder = queryNodeBuilder;
            this._dataTypeConverter = dataTypeConverter;
        }

        public override DeleteQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            // Only null counts as unset, so a second call throws even when the first passed an
            // empty sequence, but not when the first passed null.
            if(_whereItems != null)
            {
                throw new InvalidOperationException("The WHERE clause can only be set once on DeleteQueryBuilder");
            }
            _whereItems = whereItems;
            return this;
        }

        public override DeleteQueryBuilder SetMaxRowCount(int maxRowCount)
        {
            _maxRowCount = maxRowCount;
            return this;
        }

        public override DeleteQueryBuilder SetTable(TableDefinition tableDefinition)
        {
            _tableDefinition = tableDefinition;
            return this;
        }

        public override DeleteQueryBuilder UseTableAlias(string tableAlias)
        {
            _alias = tableAlias;
            return this;
        }

        public override CompiledQuery Build()
        {
            Guard.StringIsNotNullOrEmpty(_alias, "_alias");
            Guard.VerifyArgumentNotNull(_tableDefinition, "_tableDefinition");
            _queryNodeBuilder.Append("DELETE ");
            // Zero, the default, or any negative value leaves the row count unlimited, while 50
            // yields "DELETE TOP(50) ".
            if(_maxRowCount > 0)
            {
                _queryNodeBuilder.Append("TOP(").Append(_maxRowCount.ToString(CultureInfo.InvariantCulture)).Append(") ");
            }
            _queryNodeBuilder.Append("FROM " + _alias + " FROM " + _tableDefinition.SchemaName + "." + _tableDefinition.TableName + " " + _alias);
            // A missing or empty WHERE list produces no WHERE text, so the statement removes every
            // row of the table, up to any TOP limit.
            if(_whereItems != null && _whereItems.Any())
            {
                SqlServerWhereItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter, new SqlServerParameterVisitorAdapter(_dataTypeConverter), new SqlServerConditionDatabaseColumnVisitor(_queryNodeBuilder)).AppendWhereClause(_whereItems);
            }
            return new SqlServerQueryNodeCompiledQuery(_queryNodeBuilder);
        }
    }
}
