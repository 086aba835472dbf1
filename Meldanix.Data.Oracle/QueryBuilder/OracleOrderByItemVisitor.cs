/*
 * Writes one ORDER BY entry. The projected column visitor renders the column in the form for plain
 * columns, functions or expressions, and then ASC or DESC is appended after it. Separators between
 * entries are not written here.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the Order by columns in the Oracle data provider.
    /// </summary>
    internal class OracleOrderByItemVisitor : IOrderByItemVisitor
    {
        private readonly QueryNodeBuilder _builder;

        private readonly IProjectedColumnVisitor _projectedColumnVisitor;

        public OracleOrderByItemVisitor(QueryNodeBuilder builder, OracleOrderByProjectedColumnVisitor projectedColumnVisitor)
        {
            _builder = builder;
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
