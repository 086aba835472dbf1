/*
 * Routes each WHERE operand to the matching writer by double dispatch: the operand's Accept picks
 * the overload, then SQL expressions go to the condition expression visitor and database columns
 * to the condition column visitor.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using DataProvider.QueryBuilder;

    internal sealed class OracleWhereColumnVisitor : IWhereColumnVisitor
    {
        private readonly OracleCondtionSqlExpressionVisitor _expressionVisitor;
        private readonly OracleConditionDatabaseColumnVisitor _databaseColumnVisitor;

        internal OracleWhereColumnVisitor(OracleCondtionSqlExpressionVisitor expressionVisitor,
                                          OracleConditionDatabaseColumnVisitor databaseColumnVisitor)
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
