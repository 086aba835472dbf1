/*
 * Writes the condition of each WHEN branch of a searched CASE into the shared query node builder.
 * Each Visit writes the left operand, then the operator text, then the right operand, and the
 * calls must stay in that order for the text to read correctly. Column-to-column conditions render
 * both sides through the column visitor. Column-to-value conditions visit the same Column twice:
 * once for its text and once through the parameter visitor, which adds the right-hand parameter.
 * Null checks write only the column and the keyword.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using Meldanix.Data.Query.Expressions;

    internal class SqlServerCaseExpressionVisitor : ICaseExpressionVisitor
    {
        private readonly QueryNodeBuilder _queryNodeBuilder;
        private readonly SqlServerCaseColumnVisitor _databaseColumnVisitor;
        private readonly SqlServerCaseParameterVisitor _parameterVisitor;

        internal SqlServerCaseExpressionVisitor(QueryNodeBuilder queryNodeBuilder,
            SqlServerCaseColumnVisitor columnVisitor, SqlServerCaseParameterVisitor parameterVisitor)
        {
            _queryNodeBuilder = queryNodeBuilder;
            _databaseColumnVisitor = columnVisitor;
            _parameterVisitor = parameterVisitor;
        }

        /// <summary>
        /// The right side comes from the same Column object. For a database column, the parameter
        /// visitor adds a parameter of that column's type and length with no value attached. For a
        /// literal column, it adds the literal's value.
        /// </summary>
        public void Visit(CaseColumnEqualsCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" = ");
            condition.Column.Accept(_parameterVisitor);
        }

        public void Visit(CaseColumnEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" = ");
            condition.RightColumn.Accept(_databaseColumnVisitor);
        }
    
        public void Visit(CaseColumnGreaterThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" > ");
            condition.RightColumn.Accept(_databaseColumnVisitor);
        }

        public void Visit(CaseColumnGreaterThanCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" > ");
            condition.Column.Accept(_parameterVisitor);
        }

        /// <summary>
        /// IS NOT NULL takes no right operand, so no parameter is added here.
        /// </summary>
        public void Visit(CaseColumnIsNotNullCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" IS NOT NULL");
        }

        public void Visit(CaseColumnGreaterThanEqualsCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" >= ");
            condition.Column.Accept(_parameterVisitor);
        }

        public void Visit(CaseColumnIsNullCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" IS NULL");
        }

        /// <summary>
        /// Left is written before right, so swapping LeftColumn and RightColumn would reverse the
        /// comparison.
        /// </summary>
        public void Visit(CaseColumnGreaterThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" >= ");
            condition.RightColumn.Accept(_databaseColumnVisitor);
        }

        /// <summary>
        /// Same shape as the greater-than case; only the operator text differs.
        /// </summary>
        public void Visit(CaseColumnLessThanCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" < ");
            condition.Column.Accept(_parameterVisitor);
        }

        public void Visit(CaseColumnLessThanEqualsCondition condition)
        {
            condition.Column.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" <= ");
            condition.Column.Accept(_parameterVisitor);
        }

        public void Visit(CaseColumnLessThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" < ");
            condition.RightColumn.Accept(_databaseColumnVisitor);
        }

        public void Visit(CaseColumnLessThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_databaseColumnVisitor);
            _queryNodeBuilder.Append(" <= ");
            condition.RightColumn.Accept(_databaseColumnVisitor);
        }
    }
}
