/*
 * Renders individual join ON conditions as SQL Server text into a shared query node builder.
 * Conditions take three shapes. LIKE and NOT LIKE go through the builder's dedicated LIKE helpers.
 * Value comparisons write the column, an operator and a typed parameter. Column-to-column
 * comparisons write left operand, operator and right operand with no parameter. Operands are
 * written through the join column visitor, so a side may be a plain column or a SQL expression,
 * and the parameter adapter supplies type and length from the compared column.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerJoinConditionVisitor : IJoinItemConditionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        /// <summary>
        /// Writes operands. It is called before the operator for value comparisons and on both
        /// sides for column comparisons.
        /// </summary>
        private readonly SQLServerJoinColumnVisitor _joinColumnVisitor;
        /// <summary>
        /// Supplies the database type and length used to declare each parameter, taken from the
        /// compared column.
        /// </summary>
        private readonly SqlServerParameterVisitorAdapter _parameterVisitorAdapter;

        internal SqlServerJoinConditionVisitor(QueryNodeBuilder builder, SQLServerJoinColumnVisitor joinColumnVisitor,
            SqlServerParameterVisitorAdapter parameterVisitorAdapter)
        {
            _builder = builder;
            _joinColumnVisitor = joinColumnVisitor;
            _parameterVisitorAdapter = parameterVisitorAdapter;
        }

        /// <summary>
        /// AppendLikeClauseColumn receives the column visitor, the column, its database type and
        /// the value rather than the column being visited directly, and " LIKE " is chained onto
        /// its result. The pattern parameter is then added with the type only; no length is passed,
        /// unlike the comparison overloads.
        /// </summary>
        public void Visit(JoinColumnLikeValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, dbTypeTuple.DbType, condition.Value)
                .Append(" LIKE ");
            _builder.AddLikeClauseParameter(dbTypeTuple.DbType, condition.Value);
        }

        /// <summary>
        /// Same sequence as the Value form, except that null is passed both to the column helper
        /// and as the parameter value.
        /// </summary>
        public void Visit(JoinColumnLikeCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, dbTypeTuple.DbType, null).Append(" LIKE ");
            _builder.AddLikeClauseParameter(dbTypeTuple.DbType, null);
        }

        /// <summary>
        /// Differs from the LIKE form only in the " NOT LIKE " operator text.
        /// </summary>
        public void Visit(JoinColumnNotLikeValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, dbTypeTuple.DbType, condition.Value)
                .Append(" NOT LIKE ");
            _builder.AddLikeClauseParameter(dbTypeTuple.DbType, condition.Value);
        }

        /// <summary>
        /// Null-value counterpart of NOT LIKE, passing null to both LIKE helpers.
        /// </summary>
        public void Visit(JoinColumnNotLikeCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, dbTypeTuple.DbType, null).Append(" NOT LIKE ");
            _builder.AddLikeClauseParameter(dbTypeTuple.DbType, null);
        }

        /// <summary>
        /// Column text is written first, then the type is looked up for the parameter. Example:
        /// column C compared with 10 yields the text for C, then " = ", then a parameter declared
        /// with C's type and length that holds 10.
        /// </summary>
        public void Visit(JoinColumnEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" = ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        /// <summary>
        /// A column-to-column equality adds no parameter. Both sides go through the same column
        /// visitor, so either may be a plain column or a SQL expression.
        /// </summary>
        public void Visit(JoinColumnEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" = ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        /// <summary>
        /// Equality whose parameter is added with a null value instead of a value from the
        /// condition.
        /// </summary>
        public void Visit(JoinColumnEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" = ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        /// <summary>
        /// Not-equal against a bound value, using the &lt;&gt; operator.
        /// </summary>
        public void Visit(JoinColumnNotEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <> ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(JoinColumnNotEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <> ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        /// <summary>
        /// Not-equal between two operands, again with no parameter.
        /// </summary>
        public void Visit(JoinColumnNotEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" <> ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        /// <summary>
        /// The ordered comparisons from here on repeat the equality pattern with &gt;, &gt;=, &lt;
        /// or &lt;=. Each Value form binds condition.Value and each plain form binds null, always
        /// writing the column before looking up its type.
        /// </summary>
        public void Visit(JoinColumnGreaterThanValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" > ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(JoinColumnGreaterThanCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" > ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(JoinColumnGreaterThanEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" >= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(JoinColumnGreaterThanEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" >= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(JoinColumnLessThanCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" < ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(JoinColumnLessThanValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" < ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(JoinColumnLessThanEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(JoinColumnLessThanEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        /// <summary>
        /// Column-to-column ordered comparisons. In each of these, LeftColumn is written before the
        /// operator, so swapping the two properties reverses the comparison.
        /// </summary>
        public void Visit(JoinColumnGreaterThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" > ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        public void Visit(JoinColumnGreaterThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" >= ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        public void Visit(JoinColumnLessThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" <= ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        public void Visit(JoinColumnLessThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" < ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }
    }
}
