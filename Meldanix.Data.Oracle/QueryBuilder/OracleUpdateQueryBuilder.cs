/*
 * Assembles an Oracle UPDATE statement into a node builder. Callers set the table, alias, SET
 * items, optional WHERE items and an optional row limit in any order. Build then writes the UPDATE
 * head and lets the update item visitor write the SET clause. Next the where item visitor writes
 * the conditions, using the same parameter and column visitors. Finally Build appends a ROWNUM
 * limit and wraps the nodes in a compiled query.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Meldanix.Data.DataProvider.DatabaseOperation;
    using Meldanix.Data.DataProvider.QueryBuilder;
    using Meldanix.Data.Oracle.DatabaseOperation;

    internal class OracleUpdateQueryBuilder : UpdateQueryBuilder
    {
        private IEnumerable<IUpdateItem> _updateItems;
        private IEnumerable<IWhereItem> _whereItems;

        private string _alias;
        private TableDefinition _tableDefinition;
        private int _maxRowCount;

        private readonly QueryNodeBuilder _builder;
        private readonly DataTypeConverter _dataTypeConverter;

        public OracleUpdateQueryBuilder(QueryNodeBuilder builder, DataTypeConverter dataTypeConverter)
        {
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            Guard.VerifyArgumentNotNull(dataTypeConverter, nameof(dataTypeConverter));

            _builder = builder;
            _dataTypeConverter = dataTypeConverter;
        }

        /// <summary>
        /// SET items, like WHERE items below, can be given only once; a second call throws instead
        /// of replacing them.
        /// </summary>
        public override UpdateQueryBuilder AddUpdateItems(IEnumerable<IUpdateItem> updateItems)
        {
            if (_updateItems != null)
            {
                throw new InvalidOperationException("The SET clause can only be set once on UpdateQueryBuilder");
            }

            _updateItems = updateItems;
            return this;
        }

        public override UpdateQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            if (_whereItems != null)
            {
                throw new InvalidOperationException("The WHERE clause can only be set once on UpdateQueryBuilder");
            }

            _whereItems = whereItems;
            return this;
        }

        public override CompiledQuery Build()
        {
            // Alias and table are checked before any text is written, while the missing-SET check
            // below comes after the UPDATE head has been appended.
            Guard.StringIsNotNullOrEmpty(_alias, nameof(_alias));
            Guard.VerifyArgumentNotNull(_tableDefinition, nameof(_tableDefinition));

            _builder.Append($"UPDATE {_tableDefinition.SchemaName}.{_tableDefinition.TableName} {_alias} ");

            if (_updateItems == null)
            {
                throw new InvalidOperationException("The SET clause is required on UpdateQueryBuilder");
            }

            // The same column visitor writes SET targets and WHERE columns, and one parameter
            // visitor types every bind parameter.
            OracleParameterVisitorAdapter parameterVisitor = new OracleParameterVisitorAdapter(_dataTypeConverter);
            OracleConditionDatabaseColumnVisitor updateColumnVisitor = new OracleConditionDatabaseColumnVisitor(_builder);
            OracleUpdateItemVisitor updateItemVisitor = new OracleUpdateItemVisitor(_builder, updateColumnVisitor, parameterVisitor);

            updateItemVisitor.AppendSetClause(_updateItems);

            if (_whereItems != null && _whereItems.Any())
            {
                OracleWhereItemVisitor.Create(_builder, _dataTypeConverter, parameterVisitor, updateColumnVisitor)
                                      .AppendWhereClause(_whereItems);
            }

            // A positive limit restricts the rows updated through ROWNUM. It is joined with AND
            // when a WHERE clause was written above; otherwise it opens one. Example: limit 10
            // with no WHERE items gives ... WHERE ROWNUM <= 10. Zero or a negative value adds
            // nothing.
            if (_maxRowCount > 0)
            {
                if (_whereItems != null && _whereItems.Any())
                {
                    _builder.Append(" AND");
                }
                else
                {
                    _builder.Append(" WHERE");
                }

                // Invariant culture keeps the number in plain digits whatever the thread culture.
                _builder.Append($" ROWNUM <= {_maxRowCount.ToString(CultureInfo.InvariantCulture)}");
            }

            return new OracleQueryNodeCompiledQuery(_builder);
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
    }
}
