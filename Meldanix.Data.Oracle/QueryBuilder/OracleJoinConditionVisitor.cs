/*
 * Writes the SQL for each comparison inside a join's ON clause into the query builder.
 * Column-to-column comparisons render both columns through the join column visitor around the
 * operator. Column-to-value comparisons render the column and the operator, then a parameter whose
 * type and length come from the parameter adapter. LIKE and NOT LIKE go through the builder's
 * like-clause helpers instead, which take the column's data type and the value. The Value
 * overloads carry condition.Value into the parameter; the others add a parameter without a value.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Center of a visitor pattern (Double dispatch pattern)
    /// </summary>
    internal sealed class OracleJoinConditionVisitor : IJoinItemConditionVisitor
    {
        /// <summary>
        /// Receives operators and parameters, while column text comes from _joinColumnVisitor. The
        /// calls alternate between the two and must stay in left-to-right order.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        /// <summary>
        /// Renders a join column's SQL. Every comparison calls it before the operator is appended,
        /// and column-to-column comparisons call it again for the right side.
        /// </summary>
        private readonly OracleJoinColumVisitor _joinColumnVisitor;

        /// <summary>
        /// Maps a column to its Oracle parameter type and length through GetSqlDatabaseParameter.
        /// </summary>
        private readonly OracleParameterVisitorAdapter _parameterVisitorAdapter;

        internal OracleJoinConditionVisitor(QueryNodeBuilder builder, OracleJoinColumVisitor joinColumnVisitor, OracleParameterVisitorAdapter parameterVisitorAdapter)
        {
            _builder = builder;
            _joinColumnVisitor = joinColumnVisitor;
            _parameterVisitorAdapter = parameterVisitorAdapter;
        }

        public void Visit(JoinColumnLikeValueCondition condition)
        {
            // The parameter info is fetched first because AppendLikeClauseColumn needs the data
            // type while writing the column. Only DataType is used here; Length is not passed to
            // the LIKE parameter.
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // The column fragment precedes " LIKE " and the parameter is added after it, giving
            // the order column, operator, parameter.
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, parameterInfo.DataType, condition.Value).Append(" LIKE ");
            _builder.AddLikeClauseParameter(parameterInfo.DataType, condition.Value);
        }

        public void Visit(JoinColumnLikeCondition condition)
        {
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // Passes null because this condition carries no value; the parameter below is added
            // without one as well.
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, parameterInfo.DataType, null).Append(" LIKE ");
            _builder.AddLikeClauseParameter(parameterInfo.DataType);
        }

        public void Visit(JoinColumnNotLikeValueCondition condition)
        {
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // Same sequence as the LIKE value case, with the operator negated.
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, parameterInfo.DataType, condition.Value).Append(" NOT LIKE ");
            _builder.AddLikeClauseParameter(parameterInfo.DataType, condition.Value);
        }

        public void Visit(JoinColumnNotLikeCondition condition)
        {
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.AppendLikeClauseColumn(_joinColumnVisitor, condition.Column, parameterInfo.DataType, null).Append(" NOT LIKE ");
            _builder.AddLikeClauseParameter(parameterInfo.DataType, null);
        }

        public void Visit(JoinColumnEqualsValueCondition condition)
        {
            // The column text is appended before the parameter lookup and before " = ", so the SQL
            // reads column = parameter.
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // AddParameter is chained on the builder returned by Append. It places the parameter
            // right after the operator, using the column's type and length and the condition's
            // value.
            _builder.Append(" = ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        public void Visit(JoinColumnEqualsColumnCondition condition)
        {
            // Neither side is a parameter here, so no adapter lookup happens. Left column,
            // operator and right column are written in that order.
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" = ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        public void Visit(JoinColumnEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // Same as the value form, except AddParameter gets no value argument.
            _builder.Append(" = ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        public void Visit(JoinColumnNotEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // Inequality uses the SQL <> operator.
            _builder.Append(" <> ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        public void Visit(JoinColumnNotEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <> ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        public void Visit(JoinColumnNotEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_joinColumnVisitor);
            _builder.Append(" <> ");
            condition.RightColumn.Accept(_joinColumnVisitor);
        }

        public void Visit(JoinColumnGreaterThanValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // Ordering comparisons follow the same shape; only the operator text differs (>, >=,
            // <, <=).
            _builder.Append(" > ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        public void Visit(JoinColumnGreaterThanCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" > ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        public void Visit(JoinColumnGreaterThanEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" >= ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        public void Visit(JoinColumnGreaterThanEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" >= ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        public void Visit(JoinColumnLessThanCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" < ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        public void Visit(JoinColumnLessThanValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" < ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        public void Visit(JoinColumnLessThanEqualsValueCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <= ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        public void Visit(JoinColumnLessThanEqualsCondition condition)
        {
            condition.Column.Accept(_joinColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" <= ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        /// <summary>
        /// Column-to-column ordering comparisons mirror JoinColumnEqualsColumnCondition with a
        /// different operator and add no parameter.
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
