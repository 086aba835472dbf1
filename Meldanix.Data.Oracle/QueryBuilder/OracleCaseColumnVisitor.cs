/*
 * Writes an operand of a CASE condition as SQL text: a database column is rendered by the
 * condition database column visitor, and a literal column by the literal column visitor.
 * OracleCaseExpressionVisitor uses it for every left operand and for right operands that are
 * columns.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    class OracleCaseColumnVisitor : ICaseColumnVisitor
    {
        private readonly OracleConditionDatabaseColumnVisitor _databaseColumnVisitor;
        private readonly OracleLiteralColumnVisitor _literalColumnVisitor;
        //=============================================================================================
        public OracleCaseColumnVisitor(OracleConditionDatabaseColumnVisitor databaseColumnVisitor, OracleLiteralColumnVisitor literalColumnVisitor)
        {
            _databaseColumnVisitor = databaseColumnVisitor;
            _literalColumnVisitor = literalColumnVisitor;
        }
        //=============================================================================================
        public void Visit(IDatabaseColumn column)
        {
            // Double dispatch: the column's Accept picks the visitor overload for its concrete
            // column type.
            column.Accept(_databaseColumnVisitor);
        }
        //=============================================================================================
        public void Visit<T>(LiteralColumn<T> column)
        {
            _literalColumnVisitor.Visit<T>(column);
        }
    }
}
