/*
 * Adds the right-hand parameter of a column-to-value CASE condition. For a database column, it
 * asks the adapter for the column's SQL type and length and registers a parameter with a null
 * value. A literal column goes to the plain literal visitor, which adds a parameter carrying the
 * literal's value.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using DataProvider.QueryBuilder;
    using Meldanix.Data.Query.Expressions;

    internal class SqlServerCaseParameterVisitor : ICaseColumnVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly SqlServerParameterVisitorAdapter _parameterVisitorAdapter;
        private readonly SqlServerLiteralColumnVisitor _literalColumnVisitor;
        
        internal SqlServerCaseParameterVisitor(QueryNodeBuilder builder, SqlServerParameterVisitorAdapter parameterVisitorAdapter, SqlServerLiteralColumnVisitor literalColumnVisitor)
        {
            _builder = builder;
            _parameterVisitorAdapter = parameterVisitorAdapter;
            _literalColumnVisitor = literalColumnVisitor;
        }

        public void Visit(IDatabaseColumn column)
        {
            var parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(column);
            _builder.AddParameter(parameterInfo.DbType, parameterInfo.Length, null);
        }

        public void Visit<T>(LiteralColumn<T> column)
        {
            _literalColumnVisitor.Visit(column);
        }
    }
}
