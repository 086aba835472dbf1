/*
 * Renders each CASE condition as SQL by writing into the QueryNodeBuilder in strict left-to-right
 * order: left operand, operator text, then right operand. Column-to-column conditions write both
 * sides through the case column visitor. Column-to-value conditions write the column and then pass
 * that same column to the parameter visitor, which adds a parameter typed from it. Null checks
 * write only the column and a fixed suffix. Because every call appends, reordering the Accept and
 * Append calls changes the generated SQL.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class OracleCaseExpressionVisitor : ICaseExpressionVisitor
    {
        private readonly QueryNodeBuilder _queryNodeBuilder;
        private readonly OracleCaseColumnVisitor _oracleCaseColumnVisitor;
        private readonly OracleCaseColumnParameterVisitor _parameterVisitor;
        //===================================================================
        internal OracleCaseExpressionVisitor(QueryNodeBuilder queryNodeBuilder, OracleCaseColumnVisitor oracleCaseColumnVisitor, OracleCaseColumnParameterVisitor parameterVisitor)
        {
            _queryNodeBuilder = queryNodeBuilder;
            _oracleCaseColumnVisitor = oracleCaseColumnVisitor;
            _parameterVisitor = parameterVisitor;
        }
        //===================================================================
        public void Visit(CaseColumnEqualsCondition condition)
        {
            // For a condition on column C, the output is C's rendering, then the text " = ", then
            // a parameter whose type and length come from C itself.
            condition.Column.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" = ");
            condition.Column.Accept(_parameterVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnEqualsColumnCondition condition)
        {
            // Both sides go through the same column visitor, so either side may be a database
            // column or a literal.
            condition.LeftColumn.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" = ");
            condition.RightColumn.Accept(_oracleCaseColumnVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnGreaterThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_oracleCaseColumnVisitor);
            // The spaces around the operator text keep it apart from both operands in the SQL.
            _queryNodeBuilder.Append(" > ");
            condition.RightColumn.Accept(_oracleCaseColumnVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnGreaterThanCondition condition)
        {
            condition.Column.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" > ");
            condition.Column.Accept(_parameterVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnIsNotNullCondition condition)
        {
            condition.Column.Accept(_oracleCaseColumnVisitor);
            // IS NOT NULL takes no right operand, so no parameter is added and the parameter
            // visitor is not called.
            _queryNodeBuilder.Append(" IS NOT NULL");
        }
        //===================================================================
        public void Visit(CaseColumnGreaterThanEqualsCondition condition)
        {
            condition.Column.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" >= ");
            condition.Column.Accept(_parameterVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnIsNullCondition condition)
        {
            condition.Column.Accept(_oracleCaseColumnVisitor);
            // As with IS NOT NULL, nothing follows the column.
            _queryNodeBuilder.Append(" IS NULL");
        }
        //===================================================================
        public void Visit(CaseColumnGreaterThanEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" >= ");
            condition.RightColumn.Accept(_oracleCaseColumnVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnLessThanCondition condition)
        {
            condition.Column.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" < ");
            // Strictly less-than; the LessThanEquals condition below writes " <= " with the same
            // parameter pattern.
            condition.Column.Accept(_parameterVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnLessThanEqualsCondition condition)
        {
            condition.Column.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" <= ");
            condition.Column.Accept(_parameterVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnLessThanColumnCondition condition)
        {
            condition.LeftColumn.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" < ");
            condition.RightColumn.Accept(_oracleCaseColumnVisitor);
        }
        //===================================================================
        public void Visit(CaseColumnLessThanEqualsColumnCondition condition)
        {
            // Column-to-column form of <=; neither side becomes a parameter.
            condition.LeftColumn.Accept(_oracleCaseColumnVisitor);
            _queryNodeBuilder.Append(" <= ");
            condition.RightColumn.Accept(_oracleCaseColumnVisitor);
        }
    }
}
