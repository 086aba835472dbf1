/*
 * Walks a CASE statement inside a GROUP BY item and sends each part to the right visitor. Result
 * and comparison columns go to the column visitor. Searched WHEN conditions go to the case
 * expression visitor, which reaches their columns in turn.
 */
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class GroupBySqlExpressionVisitor : ISqlExpressionVisitor
    {
        private readonly ICaseExpressionVisitor _caseExpresssionVisitor;
        private readonly ICaseColumnVisitor _caseColumnVisitor;

        public GroupBySqlExpressionVisitor(ICaseExpressionVisitor caseExpresssionVisitor, ICaseColumnVisitor caseColumnVisitor)
        {
            _caseExpresssionVisitor = caseExpresssionVisitor;
            _caseColumnVisitor = caseColumnVisitor;
        }

        /// <summary>
        /// Simple CASE: visits the driving column first, then each WHEN and THEN column, then ELSE
        /// when it exists.
        /// </summary>
        public void Visit(SimpleCaseStatement simpleCaseStatement)
        {
            ((ICaseColumn)simpleCaseStatement.DrivingColumn).Accept(_caseColumnVisitor);

            foreach (var expression in simpleCaseStatement.CaseExpressions)
            {
                expression.When.Accept(_caseColumnVisitor);
                expression.Then.Accept(_caseColumnVisitor);
            }

            // ELSE is optional, so a null ElseColumn is skipped rather than visited.
            if (simpleCaseStatement.ElseColumn != null)
                simpleCaseStatement.ElseColumn.Accept(_caseColumnVisitor);
        }

        /// <summary>
        /// A searched CASE has no driving column. Each WHEN is a condition rather than a column, so
        /// it goes to the expression visitor.
        /// </summary>
        public void Visit(SearchedCaseStatement searchedCaseStatement)
        {
            foreach (var expression in searchedCaseStatement.CaseExpressions)
            {
                expression.Then.Accept(_caseColumnVisitor);
                expression.WhenExpression.Accept(_caseExpresssionVisitor);
            }

            if (searchedCaseStatement.ElseColumn != null)
                searchedCaseStatement.ElseColumn.Accept(_caseColumnVisitor);
        }
    }
}
