/*
 * Walks the conditions in a searched CASE's WHEN branches and hands every column they reference to
 * one column visitor, so GROUP BY checking sees columns hidden inside conditions. Conditions that
 * compare a column with a value visit only that column. Conditions that compare two columns visit
 * the left column and then the right one. Nothing is recorded here; the effect lies in the visitor
 * passed in, which GroupByColumnVisitor supplies as itself.
 */
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class GroupByCaseExpresssionVisitor : ICaseExpressionVisitor
    {
        /// <summary>
        /// Receives every column found. It is shared with the caller, so all columns land in the
        /// caller's collection.
        /// </summary>
        private readonly ICaseColumnVisitor _visitor;

        public GroupByCaseExpresssionVisitor(ICaseColumnVisitor visitor)
        {
            _visitor = visitor;
        }

        public void Visit(CaseColumnEqualsCondition caseColumnEqualsCondition)
        {
            // Only the column is visited, because the compared value is not a column and adds
            // nothing to the GROUP BY set.
            caseColumnEqualsCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnEqualsColumnCondition caseColumnEqualsColumnCondition)
        {
            // Both sides are columns, so both are visited, left before right.
            caseColumnEqualsColumnCondition.LeftColumn.Accept(_visitor);
            caseColumnEqualsColumnCondition.RightColumn.Accept(_visitor);
        }

        public void Visit(CaseColumnGreaterThanColumnCondition caseColumnGreaterThanColumnCondition)
        {
            caseColumnGreaterThanColumnCondition.LeftColumn.Accept(_visitor);
            caseColumnGreaterThanColumnCondition.RightColumn.Accept(_visitor);
        }

        public void Visit(CaseColumnGreaterThanCondition caseColumnGreaterThanCondition)
        {
            caseColumnGreaterThanCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnIsNotNullCondition caseColumnIsNotNullCondition)
        {
            // A null test has no second operand, so only the tested column is visited.
            caseColumnIsNotNullCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnGreaterThanEqualsCondition caseColumnGreaterThanEqualsCondition)
        {
            caseColumnGreaterThanEqualsCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnIsNullCondition caseColumnIsNullCondition)
        {
            caseColumnIsNullCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnGreaterThanEqualsColumnCondition caseColumnGreaterThanEqualsColumnCondition)
        {
            caseColumnGreaterThanEqualsColumnCondition.LeftColumn.Accept(_visitor);
            caseColumnGreaterThanEqualsColumnCondition.RightColumn.Accept(_visitor);
        }

        public void Visit(CaseColumnLessThanCondition caseColumnLessThanCondition)
        {
            caseColumnLessThanCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnLessThanEqualsCondition caseColumnLessThanEqualsCondition)
        {
            caseColumnLessThanEqualsCondition.Column.Accept(_visitor);
        }

        public void Visit(CaseColumnLessThanColumnCondition caseColumnLessThanColumnCondition)
        {
            caseColumnLessThanColumnCondition.LeftColumn.Accept(_visitor);
            caseColumnLessThanColumnCondition.RightColumn.Accept(_visitor);
        }

        public void Visit(CaseColumnLessThanEqualsColumnCondition caseColumnLessThanEqualsColumnCondition)
        {
            caseColumnLessThanEqualsColumnCondition.LeftColumn.Accept(_visitor);
            caseColumnLessThanEqualsColumnCondition.RightColumn.Accept(_visitor);
        }
    }
}
