/*
 * Writes one ORDER BY item. The projected-column visitor emits the column, alias or expression
 * first, and ASC or DESC is appended after it.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class SqlServerOrderByItemVisitor : IOrderByItemVisitor
  {
    private readonly QueryNodeBuilder _builder;
    private readonly IProjectedColumnVisitor _projectedColumnVisitor;

    public SqlServerOrderByItemVisitor(
      QueryNodeBuilder builder,
      SqlServerOrderByProjectedColumnVisitor projectedColumnVisitor)
    {
      _builder = builder;
      // Stored as the interface, although the constructor requires the ORDER BY–specific visitor.
      _projectedColumnVisitor = projectedColumnVisitor;
    }

    public void Visit(AscendingColumnOrderBy orderBy)
    {
      orderBy.OrderByColumn.Accept(_projectedColumnVisitor);
      _builder.Append(" ASC");
    }

    public void Visit(DescendingColumnOrderBy orderBy)
    {
      orderBy.OrderByColumn.Accept(_projectedColumnVisitor);
      _builder.Append(" DESC");
    }
  }
}
