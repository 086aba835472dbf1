/*
 * Writes simple and searched CASE statements into a query node builder. Create wires the visitor
 * graph over one shared builder and one type converter, so every nested visitor appends to the
 * same text and parameter list. The driving column and simple WHEN values use the plain literal
 * visitor, while THEN and ELSE results use the casting one. Searched WHEN conditions go through
 * the case expression visitor. Each statement ends with END and a double-quoted, upper-cased name.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using DataProvider.QueryBuilder;
    using Meldanix.Data.Query.Expressions;

    internal class SqlServerExpressionVisitor : ISqlExpressionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly SqlServerCaseColumnVisitor _columnVisitor;
        private readonly SqlServerCaseColumnVisitor _columnWithCastVisitor;
        private readonly SqlServerCaseExpressionVisitor _caseExpressionVisitor;


        /// <summary>
        /// The converter is shared by the parameter adapter and both literal visitors, so they
        /// agree on SQL types. The casting literal visitor is reachable only through
        /// caseColumnWithCastVisitor.
        /// </summary>
        internal static SqlServerExpressionVisitor Create(QueryNodeBuilder queryNodeBuilder,
            DataTypeConverter dataTypeConverter)
        {
            var parameterVisitorAdapter = new SqlServerParameterVisitorAdapter(dataTypeConverter);
            var wherePredicateVisitor =
                new SqlServerConditionDatabaseColumnVisitor(queryNodeBuilder);
            var columnVisitor = new SqlServerLiteralColumnVisitor(queryNodeBuilder, dataTypeConverter);
            var columnWithCastVisitor = new SqlServerLiteralWithCastColumnVisitor(queryNodeBuilder, dataTypeConverter);
            var caseColumnWithCastVisitor =
                new SqlServerCaseColumnVisitor(
                    wherePredicateVisitor, columnWithCastVisitor);
            var caseColumnVisitor =
                new SqlServerCaseColumnVisitor(wherePredicateVisitor,
                    columnVisitor);
            var caseParameterVisitor = new SqlServerCaseParameterVisitor(queryNodeBuilder, parameterVisitorAdapter, columnVisitor);
            var caseExpressionVisitor = new SqlServerCaseExpressionVisitor(queryNodeBuilder,
                caseColumnVisitor, caseParameterVisitor);
            // The argument order matches the constructor, with the plain column visitor second and
            // the cast column visitor last. Swapping them would cast the driving and WHEN values
            // instead of the results.
            return new SqlServerExpressionVisitor(
                queryNodeBuilder, caseColumnVisitor, caseExpressionVisitor, caseColumnWithCastVisitor);
        }

        internal SqlServerExpressionVisitor(QueryNodeBuilder builder, SqlServerCaseColumnVisitor columnVisitor,
            SqlServerCaseExpressionVisitor caseExpressionVisitor, SqlServerCaseColumnVisitor sqlServerCaseWithCastColumnVisitor)
        {
            _builder = builder;
            _columnVisitor = columnVisitor;
            _caseExpressionVisitor = caseExpressionVisitor;
            _columnWithCastVisitor = sqlServerCaseWithCastColumnVisitor;
        }

        public void Visit(SimpleCaseStatement simpleCaseStatement)
        {
            _builder.Append("CASE ");
            ((ICaseColumn)simpleCaseStatement.DrivingColumn).Accept(_columnVisitor);
            foreach (var caseExpression in simpleCaseStatement.CaseExpressions)
            {
                _builder.Append(" WHEN ");
                caseExpression.When.Accept(_columnVisitor);
                _builder.Append(" THEN ");
                caseExpression.Then.Accept(_columnWithCastVisitor);
            }
            // ELSE is optional; without it nothing is written, and SQL Server yields NULL for rows
            // that match no WHEN.
            if (simpleCaseStatement.ElseColumn != null)
            {
                _builder.Append(" ELSE ");
                simpleCaseStatement.ElseColumn.Accept(_columnWithCastVisitor);
            }
            _builder.Append(" END ");
            // A set alias wins over the name, and an empty alias counts as unset. Either one is
            // upper-cased with the invariant culture and double-quoted, so the alias total gives
            // "TOTAL".
            if (string.IsNullOrEmpty(simpleCaseStatement.Alias))
            {
                _builder.Append("\"" + simpleCaseStatement.Name.ToUpperInvariant() + "\"");
            }
            else
            {
                _builder.Append("\"" + simpleCaseStatement.Alias.ToUpperInvariant() + "\"");
            }
        }

        public void Visit(SearchedCaseStatement searchedCaseStatement)
        {
            // There is no trailing space after CASE because each WHEN adds its own leading space,
            // giving "CASE WHEN ...".
            _builder.Append("CASE");
            foreach (var caseExpression in searchedCaseStatement.CaseExpressions)
            {
                _builder.Append(" WHEN ");
                caseExpression.WhenExpression.Accept(_caseExpressionVisitor);
                _builder.Append(" THEN ");
                caseExpression.Then.Accept(_columnWithCastVisitor);
            }
            if (searchedCaseStatement.ElseColumn != null)
            {
                _builder.Append(" ELSE ");
                searchedCaseStatement.ElseColumn.Accept(_columnWithCastVisitor);
            }
            _builder.Append(" END ");
            if (string.IsNullOrEmpty(searchedCaseStatement.Alias))
            {
                _builder.Append("\"" + searchedCaseStatement.Name.ToUpperInvariant() + "\"");
            }
            else
            {
                _builder.Append("\"" + searchedCaseStatement.Alias.ToUpperInvariant() + "\"");
            }
        }

    }
}
