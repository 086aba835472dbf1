/*
 * Routes a WHERE operand to the writer for its kind: SQL expressions go to the expression visitor
 * and database columns go to the column visitor. Each operand is dispatched through its own
 * Accept, so its concrete subtype picks the matching overload on those visitors.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal sealed class SqlServerWhereColumnVisitor : IWhereColumnVisitor
    {
        private readonly SqlServerConditionSqlExpressionVisitor _expressionVisitor;
        private readonly SqlServerConditionDatabaseColumnVisitor _databaseColumnVisitor;

        internal SqlServerWhereColumnVisitor(SqlServerConditionSqlExpressionVisitor expressionVisitor,
            SqlServerConditionDatabaseColumnVisitor databaseColumnVisitor)
        {
            _expressionVisitor = expressionVisitor;
            _databaseColumnVisitor = databaseColumnVisitor;
        }

        public void Visit(IWhereSqlExpression expression)
        {
            expression.Accept(_expressionVisitor);
        }

        public void Visit(IDatabaseColumn column)
        {
            column.Accept(_databaseColumnVisitor);
        }
    }
}
