/*
 * Renders a column inside a CASE expression by dispatching on its kind. Database columns go to the
 * condition column visitor, and literal columns go to the literal visitor this instance was built
 * with. SqlServerExpressionVisitor builds two of these, one with the plain literal visitor and one
 * with the casting one.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using DataProvider.QueryBuilder;
    using Meldanix.Data.Query.Expressions;

    internal class SqlServerCaseColumnVisitor : ICaseColumnVisitor
    {
        private readonly SqlServerConditionDatabaseColumnVisitor _databaseColumnVisitor;
        private readonly SqlServerLiteralColumnVisitor _literalColumnVisitor;

        internal SqlServerCaseColumnVisitor(SqlServerConditionDatabaseColumnVisitor databaseColumnVisitor, SqlServerLiteralColumnVisitor literalColumnVisitor)
        {
            _databaseColumnVisitor = databaseColumnVisitor;
            _literalColumnVisitor = literalColumnVisitor;
        }

        public void Visit(IDatabaseColumn column)
        {
            column.Accept(_databaseColumnVisitor);
        }

        public void Visit<T>(LiteralColumn<T> column)
        {
            _literalColumnVisitor.Visit(column);
        }
    }
}
