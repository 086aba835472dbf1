/*
 * Routes each ORDER BY column to the visitor for its kind. Plain columns go to the condition
 * database column visitor, aggregate functions to OracleOrderByFunctionVisitor, and expressions to
 * OracleOrderByExpressVisitor. It holds no builder itself; all output comes from those visitors,
 * so they must write into the builder where the ORDER BY is being built.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the projected columns that are order by columns
    /// </summary>    
    internal class OracleOrderByProjectedColumnVisitor : IProjectedColumnVisitor
    {
        private readonly IDatabaseColumnVisitor _databaseColumnVisitor;

        private readonly ISqlFunctionVisitor _sqlFunctionVisitor;

        private readonly ISqlExpressionVisitor _sqlExpressionVisitor;

        public OracleOrderByProjectedColumnVisitor(OracleConditionDatabaseColumnVisitor databaseColumnVisitor, OracleOrderByFunctionVisitor sqlFunctionVisitor, OracleOrderByExpressVisitor sqlExpressionVisitor)
        {
            _databaseColumnVisitor = databaseColumnVisitor;
            _sqlFunctionVisitor = sqlFunctionVisitor;
            _sqlExpressionVisitor = sqlExpressionVisitor;
        }

        public void Visit(IDatabaseColumn databaseColumn)
        {
            databaseColumn.Accept(_databaseColumnVisitor);
        }

        public void Visit(ISqlFunction function)
        {
            function.Accept(_sqlFunctionVisitor);
        }

        public void Visit(ISqlExpression expression)
        {
            expression.Accept(_sqlExpressionVisitor);
        }
    }
}
