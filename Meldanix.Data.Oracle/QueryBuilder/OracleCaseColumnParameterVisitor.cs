/*
 * Writes the value side of a CASE condition: a database column becomes a query parameter whose
 * type and length come from that column, and a literal column is handed to the literal column
 * visitor. OracleCaseExpressionVisitor passes the same column here after writing it on the left of
 * the operator, so the parameter matches the compared column.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;


namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class OracleCaseColumnParameterVisitor : ICaseColumnVisitor
    {
        private readonly OracleParameterVisitorAdapter _parameterVisitorAdapter;
        private readonly OracleLiteralColumnVisitor _literalColumnVisitor;
        private readonly QueryNodeBuilder _builder;
        //=============================================================================================
        internal OracleCaseColumnParameterVisitor(OracleParameterVisitorAdapter parameterVisitorAdapter, OracleLiteralColumnVisitor literalColumnVisitor, QueryNodeBuilder builder)
        {
            _parameterVisitorAdapter = parameterVisitorAdapter;
            _literalColumnVisitor = literalColumnVisitor;
            _builder = builder;
        }
        //=============================================================================================
        public void Visit(IDatabaseColumn column)
        {
            // The adapter runs a fresh type visitor over this column, so only this column's data
            // type and length are read.
            var dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(column);
            // No value is supplied here; only the parameter's type and length are registered.
            _builder.AddParameter(dbParameter.DataType, dbParameter.Length, null);
        }
        //=============================================================================================
        public void Visit<T>(LiteralColumn<T> column)
        {
            _literalColumnVisitor.Visit<T>(column);
        }
    }
}
