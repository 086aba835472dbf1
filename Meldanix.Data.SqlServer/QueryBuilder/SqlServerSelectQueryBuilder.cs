/*
 * Collects the parts of a SQL Server SELECT through chained setters. On Build it writes them in a
 * fixed order into one QueryNodeBuilder, which the returned compiled query wraps.
 * PopulateQueryNodes either emits raw SQL alone, or validates the alias, source and projection and
 * then writes SELECT, DISTINCT, TOP, the select list, FROM (a table or a nested inline view),
 * joins, WHERE, GROUP BY, HAVING, unions and ORDER BY, each through its own visitor. Subqueries,
 * joins and unions come from this builder's factory methods and must be the SqlServer types,
 * because the add methods cast them and reject any other type.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// SqlServer specific Select Query Builder
    /// </summary>
    internal class SqlServerSelectQueryBuilder : SelectQueryBuilder
    {
        private IEnumerable<IProjectedColumn> _projectedColumns;
        private IEnumerable<IDatabaseColumn> _groupByColumns;
        private IEnumerable<IWhereItem> _whereItems;
        private bool _isDistinct;
        private string _alias;
        private TableDefinition _tableDefinition;
        /// <summary>
        /// A value of zero or less means no TOP clause is written.
        /// </summary>
        private int _maxRowCount;
        private IEnumerable<IOrderByItem> _orderByItems;
        private readonly QueryNodeBuilder _queryNodeBuilder;
        private readonly DataTypeConverter _dataTypeConverter;
        /// <summary>
        /// Joins are stored already built, so later changes to a join builder are not seen here.
        /// </summary>
        private List<SqlServerJoinQueryClause> _joinClauses;
        /// <summary>
        /// Holds the nested SELECT that is rendered in parentheses in FROM when no table name is
        /// set.
        /// </summary>
        private SqlServerSelectQueryBuilder _inlineViewBuilder;
        /// <summary>
        /// Union builders are kept unbuilt and rendered only when PopulateQueryNodes runs.
        /// </summary>
        private List<SqlServerUnionQueryBuilder> _unionClauses;
        private IEnumerable<IHavingItem> _havingItems;
        /// <summary>
        /// When set, this replaces the whole generated statement.
        /// </summary>
        private RawSQL _sql;

		/// <summary>
        /// Constructor for testing purposes only.
        /// </summary>
        protected SqlServerSelectQueryBuilder()
        {
        }

        /// <summary>
        /// The node builder is the single output target shared by every visitor that
        /// PopulateQueryNodes creates.
        /// </summary>
        internal SqlServerSelectQueryBuilder(QueryNodeBuilder queryNodeBuilder, DataTypeConverter dataTypeConverter)
        {
            Guard.VerifyArgumentNotNull(queryNodeBuilder, nameof(queryNodeBuilder));
            Guard.VerifyArgumentNotNull(dataTypeConverter, nameof(dataTypeConverter));

            _queryNodeBuilder = queryNodeBuilder;
            _dataTypeConverter = dataTypeConverter;
        }

        /// <summary>
        /// Like the other single-value setters, this replaces any earlier projection; the sequence
        /// is stored as given and enumerated only when PopulateQueryNodes runs.
        /// </summary>
        public override SelectQueryBuilder AddProjectColumns(IEnumerable<IProjectedColumn> projectedColumns)
        {
            _projectedColumns = projectedColumns;
            return this;
        }

        public override SelectQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            // A second call throws only if the earlier value was non-null; a first call with null
            // leaves the slot open for another call.
            if (_whereItems != null)
            {
                throw new QueryBuildingException(
                    "The WHERE clause can only be set once on SelectQueryBuilder");
            }

            _whereItems = whereItems;
            return this;
        }

        public override SelectQueryBuilder AddGroupByColumns(IEnumerable<IDatabaseColumn> groupByColumns)
        {
            _groupByColumns = groupByColumns;
            return this;
        }

        public override SelectQueryBuilder AddHavingClause(IEnumerable<IHavingItem> havingItems)
        {
            _havingItems = havingItems;
            return this;
        }

        public override SelectQueryBuilder AddOrderByClause(IEnumerable<IOrderByItem> orderByItems)
        {
            _orderByItems = orderByItems;
            return this;
        }

        /// <summary>
        /// Also sets the alias, so whichever of this method and SetInlineView is called last
        /// decides the alias.
        /// </summary>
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

        public override SelectQueryBuilder SetRawSQL(RawSQL sql)
        {
            _sql = sql;
            return this;
        }

        /// <summary>
        /// Nodes accumulate in the shared builder, so each call appends a complete statement after
        /// whatever the builder already holds.
        /// </summary>
        public override CompiledQuery Build()
        {
            PopulateQueryNodes();
            return new SqlServerQueryNodeCompiledQuery(_queryNodeBuilder);
        }

        /// <summary>
        /// Opened some protection to allow us to test this class without having to define
        /// the QueryNodeBuilder dependency until we build.
        /// </summary>
        internal virtual void PopulateQueryNodes()
        {
            // Raw SQL short-circuits everything: no validation runs and no other clause is
            // emitted.
            if (_sql != null)
            {
                _queryNodeBuilder.Append(_sql.Sql);
                return;
            }

            if(string.IsNullOrEmpty(_alias))
            {
                throw new QueryBuildingException("SqlServerSelectQueryBuilder requires a Table Alias string in order to build a CompiledQuery.");
            }

            // Either a table definition or an inline view satisfies this check.
            if (_tableDefinition == null && _inlineViewBuilder == null)
            {
                throw new QueryBuildingException("SqlServerSelectQueryBuilder requires an instance of TableDefinition in order to build a CompiledQuery.");
            }

            if (_projectedColumns == null)
            {
                throw new QueryBuildingException("SqlServerSelectQueryBuilder requires Projected Columns in order to build a CompiledQuery.");
            }

            _queryNodeBuilder.Append("SELECT ");

            if (_isDistinct)
            {
                _queryNodeBuilder.Append("DISTINCT ");
            }

            // Example: a max row count of 50 writes TOP(50) after any DISTINCT, while 0 writes
            // nothing.
            if (_maxRowCount > 0)
            {
                _queryNodeBuilder.Append("TOP(" + _maxRowCount.ToString(CultureInfo.InvariantCulture) + ") ");
            }

            // These visitors all write into the same builder, so the select list follows directly
            // after the SELECT prefix.
            var databaseColumnVisitor = new SqlServerDatabaseColumnVisitor(_queryNodeBuilder);
            var projectedFunctionVisitor =
                new SqlServerProjectedSqlFunctionVisitor(
                    new SqlServerSqlFunctionVisitor(_queryNodeBuilder, _dataTypeConverter),
                    _queryNodeBuilder);
            var expressionVisitor = SqlServerExpressionVisitor.Create(_queryNodeBuilder, _dataTypeConverter);

            var projVisitor = new SqlServerProjectedColumnVisitor(
                _queryNodeBuilder,
                databaseColumnVisitor,
                 projectedFunctionVisitor,
                 expressionVisitor);

            projVisitor.AppendSelectList(_projectedColumns);

            //FROM CLAUSE
            _queryNodeBuilder.Append("FROM");
            // A table name takes precedence over an inline view when both are set. Example: schema
            // dbo, table Orders and alias o give FROM dbo.Orders o.
            if (_tableDefinition?.TableName != null)
            {
                _queryNodeBuilder.Append(
                    " " + _tableDefinition.SchemaName + "." + _tableDefinition.TableName + " " + _alias);
            }
            else
            {
                _queryNodeBuilder.Append(" (");
                // The view first fills its own node builder; its nodes are then copied here
                // between the parentheses and followed by _alias.
                _inlineViewBuilder.PopulateQueryNodes();
                _inlineViewBuilder.AppendTo(_queryNodeBuilder);
                _queryNodeBuilder.Append(") " + _alias);
            }

            // Joins and WHERE share one parameter adapter and one column visitor.
            var parameterVisitor = new SqlServerParameterVisitorAdapter(_dataTypeConverter);
            var columnVisitor = new SqlServerConditionDatabaseColumnVisitor(_queryNodeBuilder);
            if (_joinClauses != null)
            {
                var joinVisitor = SqlServerJoinItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter, parameterVisitor, columnVisitor);
                foreach (var joinClause in _joinClauses)
                {
                    joinVisitor.AppendJoinClause(joinClause);
                }
            }

            // An empty WHERE sequence produces no WHERE clause.
            if (_whereItems != null && _whereItems.Any())
            {
                var wiv = SqlServerWhereItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter, parameterVisitor, columnVisitor);
                wiv.AppendWhereClause(_whereItems);
            }

            // Clause order matters: unions follow HAVING, and ORDER BY is written last, after any
            // union.
            generateGroupBy();
            generateHavingClause();
            generateUnions();
            generateOrderBy();
        }

        private void generateHavingClause()
        {
            // No separator is written between HAVING items here; each item writes itself through
            // the having visitor's Accept.
            if (_havingItems != null && _havingItems.Any())
            {
                _queryNodeBuilder.Append(" HAVING ");
                var havingVisitor = SqlServerHavingItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter);
                foreach (var havingItem in _havingItems)
                {
                    havingItem.Accept(havingVisitor);
                }
            }
        }

        private void generateUnions()
        {
            if (_unionClauses != null)
            {
                foreach (var unionClause in _unionClauses)
                {
                    // Each union writes itself into this builder, in the order the unions were
                    // added.
                    unionClause.Build(_queryNodeBuilder);
                }
            }
        }

        /// <summary>
        /// Opened some protection to allow us to test this class without having to define
        /// a QueryNodeBuilder dependency.
        /// </summary>
        /// <param name="builder">A build object that holds the state of the Query String being generated.</param>
        internal virtual void AppendTo(QueryNodeBuilder builder)
        {
            // Adds each node of this builder to the target's Nodes in order, without clearing this
            // builder's own list.
            foreach (var node in _queryNodeBuilder.Nodes)
            {
                builder.Nodes.Add(node);
            }
        }

        private void generateGroupBy()
        {
            if (_groupByColumns != null && _groupByColumns.Any())
            {
                // A comma goes before every column except the first, so columns a and b give GROUP
                // BY a, b.
                bool carryDelimiter = false;
                _queryNodeBuilder.Append(" GROUP BY ");
                var columnVisitor = new SqlServerConditionDatabaseColumnVisitor(_queryNodeBuilder);
                foreach (IDatabaseColumn column in _groupByColumns)
                {
                    if (carryDelimiter)
                    {
                        _queryNodeBuilder.Append(", ");
                    }
                    else
                    {
                        carryDelimiter = true;
                    }
                    column.Accept(columnVisitor);
                }
            }
        }

        private void generateOrderBy()
        {
            if (_orderByItems != null && _orderByItems.Any())
            {
                bool carryDelimiter = false;
                _queryNodeBuilder.Append(" ORDER BY ");
                // The item visitor gets a projected-column visitor built from column, function and
                // expression visitors, and all of them write into the same builder.
                var columnVisitor = new SqlServerConditionDatabaseColumnVisitor(_queryNodeBuilder);
                var functionVisitor = new SqlServerOrderByFunctionVisitor(_queryNodeBuilder);
                var expressionVisitor = new SqlServerOrderByExpressVisitor(_queryNodeBuilder);
                var projectedColumnVisitor = new SqlServerOrderByProjectedColumnVisitor(columnVisitor, functionVisitor, expressionVisitor);
                var orderByItemVisitor = new SqlServerOrderByItemVisitor(_queryNodeBuilder, projectedColumnVisitor);
                foreach (IOrderByItem orderByItem in _orderByItems)
                {
                    if (carryDelimiter)
                    {
                        _queryNodeBuilder.Append(", ");
                    }
                    else
                    {
                        carryDelimiter = true;
                    }
                    orderByItem.Accept(orderByItemVisitor);
                }
            }
        }

        /// <summary>
        /// Join builders are created independently of this query and take effect only once passed
        /// to AddJoinClause.
        /// </summary>
        public override JoinQueryBuilder CreateInner()
        {
            return new SqlServerJoinQueryBuilder(JoinType.Inner);
        }

        public override JoinQueryBuilder CreateLeftOuter()
        {
            return new SqlServerJoinQueryBuilder(JoinType.LeftOuter);
        }

        public override JoinQueryBuilder CreateRightOuter()
        {
            return new SqlServerJoinQueryBuilder(JoinType.RightOuter);
        }

        public override SelectQueryBuilder AddJoinClause(JoinQueryBuilder joinQueryBuilder)
        {
            if(_joinClauses == null)
            {
                _joinClauses = new List<SqlServerJoinQueryClause>();
            }

            // Only a SqlServerJoinQueryBuilder is accepted; its Build runs at once, and the
            // resulting clause is appended in call order.
            var jsqb = joinQueryBuilder as SqlServerJoinQueryBuilder;
            if(jsqb != null)
            {
                _joinClauses.Add(jsqb.Build());
                return this;
            }
            
            throw new QueryBuildingException(
                string.Format("Invalid type of JoinQueryBuilder provided. Expected OracleJoinQueryBuilder. Found {0}", joinQueryBuilder.GetType()));
                
        }

        /// <summary>
        /// The subquery gets a fresh node builder, so its nodes stay separate until AppendTo copies
        /// them; it shares this builder's data type converter.
        /// </summary>
        public override SelectQueryBuilder CreateSubQueryBuilder()
        {
            return new SqlServerSelectQueryBuilder(new QueryNodeBuilder(), _dataTypeConverter);
        }

        /// <summary>
        /// Replaces any driving-table alias with the view alias; a table definition that has a name
        /// still takes precedence in FROM.
        /// </summary>
        public override SelectQueryBuilder SetInlineView(SelectQueryBuilder subqueryBuilder, string alias)
        {
            var ssqb = subqueryBuilder as SqlServerSelectQueryBuilder;
            if(ssqb != null)
            {
                _alias = alias;
                _inlineViewBuilder = ssqb;
                return this;
            }

            throw new QueryBuildingException("A SqlServerSelectQueryBuilder must be used as an inline view SelectQueryBuilder.");
        }

        public override UnionQueryBuilder CreateUnionQueryBuilder()
        {
            return new SqlServerUnionQueryBuilder(_dataTypeConverter);
        }

        public override SelectQueryBuilder AddUnion(UnionQueryBuilder unionQueryBuilder)
        {
            if(_unionClauses == null)
            {
                _unionClauses = new List<SqlServerUnionQueryBuilder>();
            }

            // Only a SqlServerUnionQueryBuilder is accepted; any other type throws.
            var usqb = unionQueryBuilder as SqlServerUnionQueryBuilder;
            if(usqb != null)
            {
                _unionClauses.Add(usqb);
                return this;
            }

            throw new QueryBuildingException("A SqlServerUnionQueryBuilder must be used as the union.");
        }

        /// <summary>
        /// Returns the stored sequence as given, which is null before AddProjectColumns is called.
        /// </summary>
        internal virtual IEnumerable<IProjectedColumn> GetProjectedColumns()
        {
            return _projectedColumns;
        }

        /// <summary>
        /// Reads the schema from the driving table definition, so SetDrivingTable must have been
        /// called with a non-null definition.
        /// </summary>
        internal virtual string GetSchema()
        {
            return _tableDefinition.SchemaName;
        }
    }
}
