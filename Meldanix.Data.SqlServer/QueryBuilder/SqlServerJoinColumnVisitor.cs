/*
 * Routes each operand of a join condition to the writer for its kind: SQL expressions go to the
 * expression visitor and plain database columns to the condition database column visitor.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SQLServerJoinColumnVisitor : IJoinColumnVisitor
    {
        private readonly SqlServerConditionDatabaseColumnVisitor _joinColumnVisitor;
        private readonly SqlServerConditionSqlExpressionVisitor _expressionVisitor;

        public SQLServerJoinColumnVisitor(SqlServerConditionDatabaseColumnVisitor joinColumnVisitor, 
                                          SqlServerConditionSqlExpressionVisitor expressionVisitor)
        {
            _joinColumnVisitor = joinColumnVisitor;
            _expressionVisitor = expressionVisitor;
        }

        /// <summary>
        /// Double dispatch: the expression picks its own Visit overload on the expression visitor.
        /// </summary>
        public void Visit(IJoinSqlExpression expression)
        {
            expression.Accept(_expressionVisitor);
        }

        public void Visit(IDatabaseColumn column)
        {
            column.Accept(_joinColumnVisitor);
        }
    }
}
