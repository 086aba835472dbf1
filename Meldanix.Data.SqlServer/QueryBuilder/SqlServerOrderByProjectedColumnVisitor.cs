/*
 * Routes each kind of projected ORDER BY column to its own visitor. Database columns go to the
 * condition column visitor, SQL functions go to the ORDER BY function visitor that writes their
 * alias, and expressions go to the expression visitor. The constructor takes the concrete SQL
 * Server visitors but keeps them as interfaces, and this class writes no output itself.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class SqlServerOrderByProjectedColumnVisitor : IProjectedColumnVisitor
  {
    private readonly IDatabaseColumnVisitor _databaseColumnVisitor;
    private readonly ISqlFunctionVisitor _sqlFunctionVisitor;
    private readonly ISqlExpressionVisitor _sqlExpressionVisitor;

    public SqlServerOrderByProjectedColumnVisitor(
      SqlServerConditionDatabaseColumnVisitor databaseColumnVisitor,
      SqlServerOrderByFunctionVisitor sqlFunctionVisitor,
      SqlServerOrderByExpressVisitor sqlExpressionVisitor)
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
