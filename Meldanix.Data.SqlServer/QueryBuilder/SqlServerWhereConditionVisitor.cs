/*
 * Translates each where-condition node into SQL Server text appended to a shared QueryNodeBuilder,
 * through double dispatch: a condition calls the matching Visit overload. Columns are rendered
 * through the where-column visitor. Before a parameter is added, the parameter adapter supplies
 * the column's SqlDbType and length. Comparison, LIKE, flag and IN conditions write the column,
 * then the operator, then the parameter, in that order. Subquery conditions build a nested
 * SqlServerSelectQueryBuilder over the same QueryNodeBuilder, so the subquery's SQL lands inline
 * inside the surrounding parentheses.
 */
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// One instance serves a whole WHERE clause, and every Visit writes at the builder's current
    /// end, so the order in which conditions are visited is the order in which their SQL appears.
    /// </summary>
    internal sealed class SqlServerWhereConditionVisitor : IWhereConditionVisitor
    {
        /// <summary>
        /// Every subquery builder created here receives this same builder. When
        /// SqlServerWhereItemVisitor.Create does the wiring, the column visitor's expression
        /// visitor writes to it too, so all of them append to one piece of text.
        /// </summary>
        private readonly QueryNodeBuilder _builder;
        private readonly SqlServerWhereColumnVisitor _whereColumnVisitor;
        private readonly SqlServerParameterVisitorAdapter _parameterVisitorAdapter;
        /// <summary>
        /// Handed on to each subquery builder, so nested selects get the same converter as the
        /// outer query.
        /// </summary>
        private readonly DataTypeConverter _dataTypeConverter;

        public SqlServerWhereConditionVisitor(QueryNodeBuilder builder,
            SqlServerWhereColumnVisitor whereColumnVisitor,
            SqlServerParameterVisitorAdapter parameterVisitorAdapter,
            DataTypeConverter dataTypeConverter)
        {
            _builder = builder;
            _whereColumnVisitor = whereColumnVisitor;
            _parameterVisitorAdapter = parameterVisitorAdapter;
            _dataTypeConverter = dataTypeConverter;
        }

        public void Visit(ExistsCondition condition)
        {
            // The subquery builder shares _builder instead of owning its own text, which is why
            // its output appears between the parentheses that VisitExistsQuery writes.
            var subQuery = new SqlServerSelectQueryBuilder(_builder, _dataTypeConverter);
            condition.BuildSubQuery(subQuery);
            // PopulateQueryNodes inside VisitExistsQuery emits the subquery after the opening
            // text, producing EXISTS (<subquery>).
            VisitExistsQuery(subQuery);
        }

        /// <summary>
        /// The opening text must be appended before PopulateQueryNodes runs; otherwise the subquery
        /// would be written ahead of the parenthesis rather than inside it.
        /// </summary>
        internal void VisitExistsQuery(SqlServerSelectQueryBuilder query)
        {
            _builder.Append("EXISTS (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        public void Visit(NotExistsCondition condition)
        {
            var subQuery = new SqlServerSelectQueryBuilder(_builder, _dataTypeConverter);
            condition.BuildSubQuery(subQuery);
            VisitNotExistsQuery(subQuery);
        }

        internal void VisitNotExistsQuery(SqlServerSelectQueryBuilder query)
        {
            _builder.Append("NOT EXISTS (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        public void Visit(ColumnInQueryCondition condition)
        {
            var subQuery = new SqlServerSelectQueryBuilder(_builder, _dataTypeConverter);
            condition.BuildSubQuery(subQuery);
            VisitInQuery(condition.Column, subQuery);
        }
        
        /// <summary>
        /// Writes the column, then " IN (", then the subquery, then ")", for example Status IN
        /// (&lt;subquery&gt;). The column visitor must run first because it writes to the same
        /// builder.
        /// </summary>
        internal void VisitInQuery(IWhereColumn column, SqlServerSelectQueryBuilder query)
        {
            column.Accept(_whereColumnVisitor);
            _builder.Append(" IN (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        public void Visit(ColumnNotInQueryCondition condition)
        {
            var subQuery = new SqlServerSelectQueryBuilder(_builder, _dataTypeConverter);
            condition.BuildSubQuery(subQuery);
            VisitNotInQuery(condition.Column, subQuery);
        }

        /// <summary>
        /// Same shape as VisitInQuery with NOT IN, for example Status NOT IN (&lt;subquery&gt;).
        /// </summary>
        internal void VisitNotInQuery(IWhereColumn column, SqlServerSelectQueryBuilder query)
        {
            column.Accept(_whereColumnVisitor);
            _builder.Append(" NOT IN (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        /// <summary>
        /// Unlike the subquery forms, these IN and NOT IN forms append only the keyword here. The
        /// text that follows comes from AddInClauseParameters.
        /// </summary>
        public void Visit(ColumnNotInCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            _builder.Append(" NOT IN ");
            addInParameter(condition.Column);
        }

        /// <summary>
        /// The Values variants pass condition.Values as the list. ColumnInCondition and
        /// ColumnNotInCondition pass nothing, which leaves the argument at its null default.
        /// </summary>
        public void Visit(ColumnNotInValuesCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            _builder.Append(" NOT IN ");
            addInParameter(condition.Column, condition.Values);
        }

        public void Visit(ColumnInValuesCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);            
            _builder.Append(" IN ");
            addInParameter(condition.Column, condition.Values);
        }

        public void Visit(ColumnInCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            _builder.Append(" IN ");
            addInParameter(condition.Column);            
        }

        /// <summary>
        /// Gets the column's SqlDbType and length from the adapter and hands both, along with the
        /// optional InClauseList, to AddInClauseParameters.
        /// </summary>
        private void addInParameter(IWhereColumn column, InClauseList value = null)
        {
            var databaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(column);
            _builder.AddInClauseParameters(databaseParameter.DbType, databaseParameter.Length, value);
        }

        /// <summary>
        /// The column goes through AppendLikeClauseColumn instead of the plain column visitor. It
        /// receives the parameter's DbType and the pattern value, the same two inputs that
        /// AddLikeClauseParameter receives after the keyword.
        /// </summary>
        public void Visit(ColumnLikeValueCondition condition)
        {
            var databaseParameter = getLikeParamater(condition.Column);
            _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, databaseParameter.DbType, condition.Value);
            _builder.Append(" LIKE ");
            _builder.AddLikeClauseParameter(databaseParameter.DbType, condition.Value);
        }

        public void Visit(ColumnLikeCondition condition)
        {
            var databaseParameter = getLikeParamater(condition.Column);
            // The LIKE forms without a value pass null as the pattern to both the column call and
            // the parameter call.
            _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, databaseParameter.DbType, null);
            _builder.Append(" LIKE ");
            _builder.AddLikeClauseParameter(databaseParameter.DbType, null);
        }

        public void Visit(ColumnNotLikeValueCondition condition)
        {
            var databaseParameter = getLikeParamater(condition.Column);
            _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, databaseParameter.DbType, condition.Value);
            _builder.Append(" NOT LIKE ");
            _builder.AddLikeClauseParameter(databaseParameter.DbType, condition.Value);
        }

        public void Visit(ColumnNotLikeCondition condition)
        {
            var databaseParameter = getLikeParamater(condition.Column);
            _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, databaseParameter.DbType, null);
            _builder.Append(" NOT LIKE ");
            _builder.AddLikeClauseParameter(databaseParameter.DbType, null);
        }

        /// <summary>
        /// Delegates to the parameter adapter. The LIKE visits use only DbType from the result,
        /// never Length.
        /// </summary>
        private SqlServerParameterInfo getLikeParamater(IWhereColumn column)
        {
            return _parameterVisitorAdapter.GetSqlDatabaseParameter(column);
        }

        public void Visit(HasFlagSetCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" & ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null)
                .Append(" <> 0");
        }

        /// <summary>
        /// The = 0 form is the opposite test. A column value of 6 with a parameter of 1 (001) gives
        /// 6 &amp; 1 = 0, so the row matches because none of the parameter's bits are set.
        /// </summary>
        public void Visit(FlagNotSetCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" & ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null)
                .Append(" = 0");
        }

        public void Visit(FlagNotSetValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" & ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value)
                .Append(" = 0");
        }

        public void Visit(HasFlagSetValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" & ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value)
                .Append(" <> 0");
        }

        /// <summary>
        /// Column-to-column flag test: the column visitor renders both sides, and no parameter is
        /// added, so the parameter adapter is not consulted.
        /// </summary>
        public void Visit(HasFlagSetColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" & ");
            condition.RightColumn.Accept(_whereColumnVisitor);
            _builder.Append(" <> 0");
        }

        public void Visit(FlagNotSetColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" & ");
            condition.RightColumn.Accept(_whereColumnVisitor);
            _builder.Append(" = 0");
        }

        /// <summary>
        /// The parameter is typed from the column's SqlDbType and length reported by the adapter,
        /// not from condition.Value.
        /// </summary>
        public void Visit(ColumnEqualsValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" = ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value);
        }

        /// <summary>
        /// Column-to-column comparisons add no parameters. The same pattern holds for the &lt;&gt;,
        /// &gt;, &gt;=, &lt; and &lt;= forms below.
        /// </summary>
        public void Visit(ColumnEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" = ");
            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        /// <summary>
        /// Produces the same text as the Value form, but passes null where that form passes
        /// condition.Value.
        /// </summary>
        public void Visit(ColumnEqualsCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" = ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null);
        }
        
        public void Visit(ColumnNotEqualsValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <> ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value);
        }

        public void Visit(ColumnNotEqualsCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <> ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null);
        }

        public void Visit(ColumnNotEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" <> ");
            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        public void Visit(ColumnGreaterThanValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" > ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value);
        }

        public void Visit(ColumnGreaterThanCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" > ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null);
        }

        public void Visit(ColumnGreaterThanEqualsValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" >= ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value);
        }

        public void Visit(ColumnGreaterThanEqualsCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" >= ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null);
        }

        public void Visit(ColumnLessThanCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" < ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null);
        }

        public void Visit(ColumnLessThanValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" < ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value);
        }

        public void Visit(ColumnLessThanEqualsValueCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <= ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, condition.Value);
        }

        public void Visit(ColumnLessThanEqualsCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <= ")
                .AddParameter(sqlDatabaseParameter.DbType, sqlDatabaseParameter.Length, null);
        }

        /// <summary>
        /// The test is written inline and no parameter is added.
        /// </summary>
        public void Visit(ColumnIsNullCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            _builder.Append(" IS NULL");
        }

        public void Visit(ColumnIsNotNullCondition condition)
        {
            condition.Column.Accept(_whereColumnVisitor);
            _builder.Append(" IS NOT NULL");
        }

        public void Visit(ColumnGreaterThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" > ");
            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        public void Visit(ColumnGreaterThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" >= ");
            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        public void Visit(ColumnLessThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" <= ");
            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        public void Visit(ColumnLessThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(" < ");
            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        /// <summary>
        /// The empty literal follows the column's type: N'' for NVarChar and NChar columns and ''
        /// otherwise. An NVarChar column therefore yields (Name IS NULL OR Name = N'').
        /// </summary>
        public void Visit(ColumnIsNullOrEmptyCondition condition)
        {
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            var emptyString = (sqlDatabaseParameter.DbType == SqlDbType.NVarChar || sqlDatabaseParameter.DbType == SqlDbType.NChar)
                ? "N''"
                : "''";
            
            // The outer parentheses keep the OR together when connectors join conditions. Without
            // them, A = 1 AND Name IS NULL OR Name = '' would be read as (A = 1 AND Name IS NULL)
            // OR Name = ''.
            _builder.Append('(');
                condition.Column.Accept(_whereColumnVisitor);
                _builder.Append(" IS NULL OR ");
                // The column visitor runs twice, once for each test, so whatever it appends is
                // written twice.
                condition.Column.Accept(_whereColumnVisitor);
                _builder.Append(" = " + emptyString + ")");
        }

        public void Visit(ColumnIsNotNullOrEmptyCondition condition)
        {
            // Mirrors the null-or-empty case using IS NOT NULL AND and <>, for example (Name IS
            // NOT NULL AND Name <> N'') for an NChar column.
            var sqlDatabaseParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            var emptyString = (sqlDatabaseParameter.DbType == SqlDbType.NVarChar || sqlDatabaseParameter.DbType == SqlDbType.NChar)
                ? "N''"
                : "''";

            // The parentheses keep this AND group as a single operand when it sits next to an OR
            // connector.
            _builder.Append('(');
                condition.Column.Accept(_whereColumnVisitor);
                _builder.Append(" IS NOT NULL AND ");
                condition.Column.Accept(_whereColumnVisitor);
                _builder.Append(" <> " + emptyString + ")");
        }
    }

}
