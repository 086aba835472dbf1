/*
 * Collects the parts of a SQL Server UPDATE through fluent setters and turns them into text only
 * in Build. Build writes UPDATE, an optional TOP, the alias, the SET clause through
 * SQLServerUpdateItemVisitor, a FROM clause naming schema, table and alias, and a WHERE clause
 * when there are items. All of this goes into the one QueryNodeBuilder that the returned compiled
 * query wraps. The SET and WHERE lists can each be given only once.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerUpdateQueryBuilder : UpdateQueryBuilder
    {
        private IEnumerable<IUpdateItem> _updateItems;
        private IEnumerable<IWhereItem> _whereItems;
        private string _alias;
        private TableDefinition _tableDefinition;
        /// <summary>
        /// Zero, which is the default, or any negative value leaves out TOP; a positive value
        /// limits the rows updated.
        /// </summary>
        private int _maxRowCount;
        private readonly QueryNodeBuilder _builder;
        private readonly DataTypeConverter _dataTypeConverter;

        internal SqlServerUpdateQueryBuilder(QueryNodeBuilder builder, DataTypeConverter dataTypeConverter)
        {
            Guard.VerifyArgumentNotNull(builder, "builder");
            Guard.VerifyArgumentNotNull(dataTypeConverter, "dataTypeConverter");

            _builder = builder;
            _dataTypeConverter = dataTypeConverter;
        }

        public override UpdateQueryBuilder AddUpdateItems(IEnumerable<IUpdateItem> updateItems)
        {
            // A second call throws instead of replacing the earlier list, even when that first
            // list was empty.
            if (_updateItems != null)
            {
                throw new System.InvalidOperationException("The SET clause can only be set once on UpdateQueryBuilder");
            }
            _updateItems = updateItems;
            return this;
        }

        public override UpdateQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            if (_whereItems != null)
            {
                throw new System.InvalidOperationException("The WHERE clause can only be set once on UpdateQueryBuilder");
            }
            _whereItems = whereItems;
            return this;
        }

        public override UpdateQueryBuilder SetMaxRowCount(int maxRowCount)
        {
            _maxRowCount = maxRowCount;
            return this;
        }

        public override UpdateQueryBuilder SetTable(TableDefinition tableDefinition)
        {
            _tableDefinition = tableDefinition;
            return this;
        }

        public override UpdateQueryBuilder UseTableAlias(string tableAlias)
        {
            _alias = tableAlias;
            return this;
        }

        public override CompiledQuery Build()
        {
            // These checks fail before anything is written, whereas the SET check below runs after
            // "UPDATE" is already in the builder.
            Guard.StringIsNotNullOrEmpty(_alias, "_alias");
            Guard.VerifyArgumentNotNull(_tableDefinition, "_tableDefinition");
            _builder.Append($"UPDATE ");

            if (_maxRowCount > 0)
            {
                // With maxRowCount 50 the text so far reads "UPDATE TOP (50) ", followed by the
                // alias.
                _builder.Append($"TOP ({_maxRowCount}) ");
            }
            _builder.Append(_alias + " ");

            if (_updateItems == null)
            {
                throw new System.InvalidOperationException("The SET clause is required on UpdateQueryBuilder");
            }

            // One adapter and one column visitor serve both the SET and the WHERE clause, and both
            // write into the same builder.
            SqlServerParameterVisitorAdapter adapter = new SqlServerParameterVisitorAdapter(_dataTypeConverter);

            SqlServerConditionDatabaseColumnVisitor columnVisitor = new SqlServerConditionDatabaseColumnVisitor(_builder);
            SQLServerUpdateItemVisitor settingsVisitor = new SQLServerUpdateItemVisitor(_builder, columnVisitor, adapter);
            settingsVisitor.AppendSetClause(_updateItems);

            // Produces UPDATE alias SET ... FROM schema.table alias, so the alias after UPDATE
            // refers to the table named here.
            _builder.Append("FROM " + _tableDefinition.SchemaName + "." + _tableDefinition.TableName + " " + _alias);

            // An empty or absent WHERE list writes no WHERE clause at all.
            if (_whereItems != null && _whereItems.Any())
            {
                SqlServerWhereItemVisitor whereItemVisitor = SqlServerWhereItemVisitor.Create(_builder, _dataTypeConverter, adapter, columnVisitor);
                whereItemVisitor.AppendWhereClause(_whereItems);
            }

            return new SqlServerQueryNodeCompiledQuery(_builder);
        }
    }
}
