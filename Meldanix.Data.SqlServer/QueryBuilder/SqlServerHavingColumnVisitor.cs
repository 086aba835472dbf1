/*
 * Renders a column in a HAVING clause, which is always an SQL function here. The function accepts
 * the shared function visitor, so the function's own type picks the rendering.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using DataProvider.QueryBuilder;

    internal class SqlServerHavingColumnVisitor : IHavingColumnVisitor
    {
        private readonly SqlServerSqlFunctionVisitor _functionVisitor;

        internal SqlServerHavingColumnVisitor(SqlServerSqlFunctionVisitor functionVisitor)
        {
            _functionVisitor = functionVisitor;
        }

        public void Visit(ISqlFunction function)
        {
            function.Accept(_functionVisitor);
        }
    }
}
