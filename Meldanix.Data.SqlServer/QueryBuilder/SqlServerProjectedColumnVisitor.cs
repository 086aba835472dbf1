/*
 * Writes the SELECT list of a SQL Server query by sending each projected item to the visitor for
 * its kind. Database columns go to SqlServerDatabaseColumnVisitor, functions to the projected
 * function visitor and expressions to the expression visitor. Those visitors produce the text for
 * each item; this class only adds separators to its builder.
 */
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerProjectedColumnVisitor : IProjectedColumnVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly SqlServerDatabaseColumnVisitor _databaseColumnVisitor;
        private readonly SqlServerProjectedSqlFunctionVisitor _sqlFunctionVisitor;
        private readonly SqlServerExpressionVisitor _sqlServerExpressionVisitor;

        internal SqlServerProjectedColumnVisitor(
            QueryNodeBuilder builder,
            SqlServerDatabaseColumnVisitor databaseColumnVisitor,
            SqlServerProjectedSqlFunctionVisitor sqlFunctionVisitor,
            SqlServerExpressionVisitor sqlServerExpressionVisitor)
        {
            _builder = builder;
            _databaseColumnVisitor = databaseColumnVisitor;
            _sqlFunctionVisitor = sqlFunctionVisitor;
            _sqlServerExpressionVisitor = sqlServerExpressionVisitor;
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
            expression.Accept(_sqlServerExpressionVisitor);
        }

        internal void AppendSelectList(IEnumerable<IProjectedColumn> projectedColumns)
        {
            // A comma goes before every item after the first. The trailing space is added even for
            // an empty list, keeping whatever follows apart from the list.
            bool append = false;
            foreach(IProjectedColumn projection in projectedColumns)
            {
                if(append)
                {
                    _builder.Append(", ");
                }
                projection.Accept(this);
                append = true;
            }
            _builder.Append(' ');
        }
    }
}
