/*
 * Renders the select list of a query. AppendSelectList walks the projected columns, and each
 * column's Accept calls back the Visit overload for its kind, which hands it to the database
 * column, function or expression visitor. Those visitors write the column text; this class adds
 * only the separators between them.
 */
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the projected columns.
    /// We call this in BuildColumnList.
    /// </summary>    
    internal class OracleProjectedColumnVisitor : IProjectedColumnVisitor
    {
        private readonly QueryNodeBuilder _builder;

        private readonly OracleDatabaseColumnVisitor _databaseColumnVisitor;

        private readonly OracleProjectedSqlFunctionVisitor _sqlFunctionVisitor;

        private readonly OracleExpressionVisitor _expressionVisitor;

        internal OracleProjectedColumnVisitor(QueryNodeBuilder builder, OracleDatabaseColumnVisitor databaseColumnVisitor, OracleProjectedSqlFunctionVisitor sqlFunctionVisitor, OracleExpressionVisitor oracleExpressionVisitor)
        {
            _builder = builder;
            _databaseColumnVisitor = databaseColumnVisitor;
            _sqlFunctionVisitor = sqlFunctionVisitor;
            _expressionVisitor = oracleExpressionVisitor;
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
            expression.Accept(_expressionVisitor);
        }

        internal void AppendSelectList(IEnumerable<IProjectedColumn> projectedColumns)
        {
            // Tracks whether any column has been written, so ", " goes before every column except
            // the first. For example, three columns a, b, c give "a, b, c ".
            var appended = false;

            foreach (IProjectedColumn projectedColumn in projectedColumns)
            {
                if (appended)
                {
                    _builder.Append(", ");
                }

                projectedColumn.Accept(this);
                appended = true;
            }

            // A trailing space always follows the list, even when the list is empty, so the next
            // keyword can be appended directly.
            _builder.Append(' ');
        }
    }
}
