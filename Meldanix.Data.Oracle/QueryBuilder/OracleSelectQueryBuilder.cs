/*
 * Assembles an Oracle SELECT statement into the node builder passed in at construction. The setter
 * methods only store pieces and return the builder for chaining. Nothing is written until Build or
 * PopulateQueryNodes runs, which appends these in order, each through its own visitor: SELECT, the
 * select list, FROM, joins, WHERE, GROUP BY, HAVING, unions and ORDER BY. Inline views and union
 * branches are separate builders with their own node lists; each populates itself, and its nodes
 * are then copied into this builder. Raw SQL, when set, replaces all generated text.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using DatabaseOperation;
    using Meldanix.Data.DataProvider.DatabaseOperation;
    using Meldanix.Data.DataProvider.QueryBuilder;

    internal class OracleSelectQueryBuilder : SelectQueryBuilder
    {
        private string                              _alias;
        private IEnumerable<IOrderByItem>           _orderByItems;
        private IEnumerable<IProjectedColumn>       _projectedColumns;
        /// <summary>
        /// Zero or less means no row limit; a positive value wraps the whole query in a ROWNUM
        /// filter.
        /// </summary>
        private int                                 _maxRowCount;
        private bool                                _isDistinct;

        private TableDefinition _tableDefinition;
        private IEnumerable<IWhereItem> _whereItems;

        private readonly QueryNodeBuilder _queryNodeBuilder;
        private readonly DataTypeConverter _dataTypeConverter;

        private List<OracleJoinQueryClause> _joinClauses;
        /// <summary>
        /// Set by SetInlineView and used as the FROM source when no table name is available.
        /// </summary>
        private OracleSelectQueryBuilder _inlineViewBuilder;
        private IEnumerable<IDatabaseColumn> _groupByColumns;

        private IEnumerable<IHavingItem>         _havingItems;

        private List<OracleUnionQueryBuilder>    _unionClauses;
        /// <summary>
        /// When set, PopulateQueryNodes appends its text and skips every other setting.
        /// </summary>
        private RawSQL                           _sql;

        /// <summary>
        /// Leaves the readonly node builder and converter null.
        /// </summary>
        protected OracleSelectQueryBuilder()
        {
        }

        internal OracleSelectQueryBuilder(QueryNodeBuilder queryNodeBuilder, DataTypeConverter dataTypeConverter)
        {
            Guard.VerifyArgumentNotNull(queryNodeBuilder, nameof(queryNodeBuilder));
            Guard.VerifyArgumentNotNull(dataTypeConverter, nameof(dataTypeConverter));

            _queryNodeBuilder = queryNodeBuilder;
            _dataTypeConverter = dataTypeConverter;
        }

        public override SelectQueryBuilder AddProjectColumns(IEnumerable<IProjectedColumn> projectedColumns)
        {
            _projectedColumns = projectedColumns;
            return this;
        }

        /// <summary>
        /// Unlike the other setters, which overwrite, this one accepts the WHERE items only once. A
        /// second call throws QueryBuildingException even if the first list was empty.
        /// </summary>
        public override SelectQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            if (_whereItems != null)
            {
                throw new QueryBuildingException("The WHERE clause can only be set once on SelectQueryBuilder");
            }

            _whereItems = whereItems;
            return this;
        }

        public override SelectQueryBuilder AddGroupByColumns(IEnumerable<IDatabaseColumn> groupByColumns)
        {
            _groupByColumns = groupByColumns;
            return this;
        }

        public override SelectQueryBuilder AddOrderByClause(IEnumerable<IOrderByItem> orderByItems)
        {
            _orderByItems = orderByItems;
            return this;
        }

        public override SelectQueryBuilder SetDrivingTable(TableDefinition tableDefinition, string tableAlias)
        {
            _tableDefinition = tableDefinition;
            _alias = tableAlias;
            return this;
        }

        public override SelectQueryBuilder SetMaxRowCount(int maxRowCount)
        {
            _maxRowCount = maxRowCount;
            return this;
        }

        public override SelectQueryBuilder SetIsDistinct()
        {
            _isDistinct = true;
            return this;
        }

        public override SelectQueryBuilder AddHavingClause(IEnumerable<IHavingItem> havingItems)
        {
            _havingItems = havingItems;
            return this;
        }

        /// <summary>
        /// Nodes are appended to the builder's existing list, and nothing is cleared first.
        /// </summary>
        public override CompiledQuery Build()
        {
            PopulateQueryNodes();

            return new OracleQueryNodeCompiledQuery(_queryNodeBuilder);
        }

        internal virtual void PopulateQueryNodes()
        {
            // Raw SQL bypasses the alias and table checks below as well as every generated clause.
            if (_sql != null)
            {
                _queryNodeBuilder.Append(_sql.Sql);
                return;
            }

            if (string.IsNullOrEmpty(_alias))
            {
                throw new QueryBuildingException("OracleSelectQueryBuilder requires a Table Alias string in order to build a CompiledQuery.");
            }

            if (_tableDefinition == null && _inlineViewBuilder == null)
            {
                throw new QueryBuildingException("OracleSelectQueryBuilder requires an instance of TableDefinition in order to build a CompiledQuery.");
            }

            // With a row limit, the whole query becomes an inline view filtered by ROWNUM at the
            // end, including unions and ORDER BY, so rows are counted after ordering. Example:
            // limit 5 gives SELECT * FROM (SELECT ... ORDER BY ...) WHERE ROWNUM <= 5.
            if (_maxRowCount > 0)
            {
                _queryNodeBuilder.Append("SELECT * FROM (");
            }

            _queryNodeBuilder.Append("SELECT ");

            if (_isDistinct)
            {
                _queryNodeBuilder.Append("DISTINCT ");
            }

            // The select-list column visitor, the joins and the WHERE clause share this parameter
            // visitor. The joins and the WHERE clause also share the condition column visitor
            // created below.
            var parameterVisitor = new OracleParameterVisitorAdapter(_dataTypeConverter);
            var databaseColumnVisitor = new OracleDatabaseColumnVisitor(_queryNodeBuilder, parameterVisitor);
            OracleProjectedSqlFunctionVisitor projectedFunctionVisitor = new OracleProjectedSqlFunctionVisitor(
                new OracleSqlFunctionVisitor(_queryNodeBuilder), _queryNodeBuilder);
            OracleExpressionVisitor expressionVisitor = OracleExpressionVisitor.Create(_queryNodeBuilder, _dataTypeConverter);
            OracleProjectedColumnVisitor projectedColumnVisitor = new OracleProjectedColumnVisitor(
                _queryNodeBuilder, databaseColumnVisitor, projectedFunctionVisitor, expressionVisitor);
            OracleConditionDatabaseColumnVisitor conditionDatabaseColumnVisitor = new OracleConditionDatabaseColumnVisitor(_queryNodeBuilder);
            projectedColumnVisitor.AppendSelectList(_projectedColumns);

            _queryNodeBuilder.Append("FROM");

            // A driving table with a name is written as schema.table alias. Otherwise the inline
            // view is used: it is first populated into its own node list, then copied in between
            // parentheses and followed by the alias.
            if (_tableDefinition?.TableName != null)
            {
                _queryNodeBuilder.Append($" {_tableDefinition.SchemaName}.{_tableDefinition.TableName} {_alias}");
            }
            else
            {
                _queryNodeBuilder.Append(" (");
                _inlineViewBuilder.PopulateQueryNodes();
                _inlineViewBuilder.AppendTo(_queryNodeBuilder);
                _queryNodeBuilder.Append($") {_alias}");
            }

            // Join clauses were built when they were added, and they are written here in that
            // order.
            if (_joinClauses != null)
            {
                OracleJoinItemVisitor joinItemVisitor = OracleJoinItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter, parameterVisitor, conditionDatabaseColumnVisitor);

                foreach (OracleJoinQueryClause joinClause in _joinClauses)
                {
                    joinItemVisitor.AppendJoinClause(joinClause);
                }
            }

            // An empty WHERE list writes nothing, the same as none.
            if (_whereItems != null && _whereItems.Any())
            {
                OracleWhereItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter, parameterVisitor, conditionDatabaseColumnVisitor)
                                      .AppendWhereClause(_whereItems);
            }

            // GROUP BY and HAVING belong to this SELECT. Unions follow, then ORDER BY, which in
            // SQL orders the combined result of every branch.
            generateGroupBy();
            generateHavingCluase();
            generateUnions();
            generateOrderBy();

            if (_maxRowCount > 0)
            {
                // Closes the parenthesis opened for the row limit; invariant culture keeps the
                // number in plain digits.
                _queryNodeBuilder.Append($") WHERE ROWNUM <= {_maxRowCount.ToString(CultureInfo.InvariantCulture)}");
            }
        }

        /// <summary>
        /// Returns the stored list as is, which is null when AddProjectColumns was never called.
        /// </summary>
        internal virtual IEnumerable<IProjectedColumn> GetProjectedColumns()
        {
            return _projectedColumns;
        }

        private void generateUnions()
        {
            if (_unionClauses != null)
            {
                foreach (var unionQuery in _unionClauses)
                {
                    // Each branch writes UNION or UNION ALL and then its own query.
                    unionQuery.Build(_queryNodeBuilder);
                }
            }
        }

        /// <summary>
        /// Copies this builder's node references into another builder and keeps its own list.
        /// Callers run PopulateQueryNodes first, as the inline view and union code do.
        /// </summary>
        internal virtual void AppendTo(QueryNodeBuilder builder)
        {
            foreach (var queryNode in _queryNodeBuilder.Nodes)
            {
                builder.Nodes.Add(queryNode);
            }
        }

        /// <summary>
        /// Join builders carry only a join type at creation; AddJoinClause takes them back.
        /// </summary>
        public override JoinQueryBuilder CreateInner()
        {
            return new OracleJoinQueryBuilder(JoinType.Inner);
        }

        public override JoinQueryBuilder CreateLeftOuter()
        {
            return new OracleJoinQueryBuilder(JoinType.LeftOuter);
        }

        public override JoinQueryBuilder CreateRightOuter()
        {
            return new OracleJoinQueryBuilder(JoinType.RightOuter);
        }

        /// <summary>
        /// Accepts only Oracle join builders; the join is built at once and its clause is kept in
        /// order.
        /// </summary>
        public override SelectQueryBuilder AddJoinClause(JoinQueryBuilder joinQueryBuilder)
        {
            if (_joinClauses == null)
            {
                _joinClauses = new List<OracleJoinQueryClause>();
            }

            var mssqlJoinBuilder = joinQueryBuilder as OracleJoinQueryBuilder;

            if (mssqlJoinBuilder != null)
            {
                _joinClauses.Add(mssqlJoinBuilder.Build());
                return this;
            }

            throw new QueryBuildingException($"Invalid type of JoinQueryBuilder provided. Expected OracleJoinQueryBuilder. Found {joinQueryBuilder.GetType()}");
        }

        private void generateGroupBy()
        {
            // Columns are written through the condition column visitor, with a comma before every
            // column after the first, so a, b and c give GROUP BY a, b, c.
            if (_groupByColumns != null &&
                _groupByColumns.Any())
            {
                _queryNodeBuilder.Append(" GROUP BY ");

                OracleConditionDatabaseColumnVisitor conditionColumnVisitor = new OracleConditionDatabaseColumnVisitor(_queryNodeBuilder);
                var first = false;

                foreach (IDatabaseColumn col in _groupByColumns)
                {
                    if (first)
                    {
                        _queryNodeBuilder.Append(", ");
                    }
                    else
                    {
                        first = true;
                    }
                    col.Accept(conditionColumnVisitor);

                }
            }
        }

        private void generateHavingCluase()
        {
            if (_havingItems != null &&
                _havingItems.Any())
            {
                _queryNodeBuilder.Append(" HAVING ");

                // Each HAVING item is visited in turn; no separator is written between items here.
                OracleHavingItemVisitor survey = OracleHavingItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter);

                foreach (IHavingItem item in _havingItems)
                {
                    item.Accept(survey);
                }
            }
        }

        private void generateOrderBy()
        {
            if (_orderByItems != null &&
                _orderByItems.Any())
            {
                _queryNodeBuilder.Append(" ORDER BY ");

                // The item visitor writes one ORDER BY entry and dispatches projected columns to
                // column, function or expression writers. Entries are separated by commas, as in
                // GROUP BY.
                OracleConditionDatabaseColumnVisitor conditionDatabaseColumnVisitor = new OracleConditionDatabaseColumnVisitor(_queryNodeBuilder);
                var orderByFunctionVisitor = new OracleOrderByFunctionVisitor(_queryNodeBuilder);
                var orderByExpressVisitor = new OracleOrderByExpressVisitor(_queryNodeBuilder);
                var orderByProjectedColumnVisitor = new OracleOrderByProjectedColumnVisitor(conditionDatabaseColumnVisitor,
                                                                                            orderByFunctionVisitor,
                                                                                            orderByExpressVisitor);
                var orderByItemVisitor = new OracleOrderByItemVisitor(_queryNodeBuilder, orderByProjectedColumnVisitor);
                var first = false;

                foreach (IOrderByItem orderByItem in _orderByItems)
                {
                    if (first)
                    {
                        _queryNodeBuilder.Append(", ");
                    }
                    else
                    {
                        first = true;
                    }

                    orderByItem.Accept(orderByItemVisitor);
                }
            }
        }

        public override SelectQueryBuilder CreateSubQueryBuilder()
        {
            // A subquery gets a fresh node builder, so its nodes stay apart until they are copied
            // in; it shares this builder's converter.
            return new OracleSelectQueryBuilder(new QueryNodeBuilder(), _dataTypeConverter);
        }

        /// <summary>
        /// Sets the FROM source and its alias together. A driving table name set earlier still
        /// takes precedence in PopulateQueryNodes.
        /// </summary>
        public override SelectQueryBuilder SetInlineView(SelectQueryBuilder subqueryBuilder, string alias)
        {
            if (subqueryBuilder is OracleSelectQueryBuilder src)
            {
                _alias = alias;
                _inlineViewBuilder = src;

                return this;
            }

            throw new QueryBuildingException("An OracleSelectQueryBuilder must be used as an inline view SelectQueryBuilder.");
        }

        public override UnionQueryBuilder CreateUnionQueryBuilder()
        {
            return new OracleUnionQueryBuilder(_dataTypeConverter);
        }

        /// <summary>
        /// Only Oracle union builders are accepted, and branches are kept in the order they were
        /// added.
        /// </summary>
        public override SelectQueryBuilder AddUnion(UnionQueryBuilder unionQueryBuilder)
        {
            if(_unionClauses == null)
            {
                _unionClauses = new List<OracleUnionQueryBuilder>();
            }

            if (unionQueryBuilder is OracleUnionQueryBuilder src)
            {
                _unionClauses.Add(src);
                return this;
            }

            throw new QueryBuildingException("An OracleUnionQueryBuilder must be used as the union.");
        }

        /// <summary>
        /// Reads the schema of the driving table, so a driving table must have been set.
        /// </summary>
        internal virtual string GetSchema()
        {
            return _tableDefinition.SchemaName;
        }

        public override SelectQueryBuilder SetRawSQL(RawSQL sql)
        {
            _sql = sql;
            return this;
        }
    }
}
