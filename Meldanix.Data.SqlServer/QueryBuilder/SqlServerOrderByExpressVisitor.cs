/*
 * Renders CASE expressions in an ORDER BY by their output name rather than their full expression.
 * Both case statement kinds write the alias, or the name when the alias is null or empty.
 */
using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerOrderByExpressVisitor : ISqlExpressionVisitor
    {
        private readonly QueryNodeBuilder _builder;

        public SqlServerOrderByExpressVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(SimpleCaseStatement simpleCaseStatement)
        {
            appendAlias(simpleCaseStatement);
        }

        public void Visit(SearchedCaseStatement searchedCaseStatement)
        {
            appendAlias(searchedCaseStatement);
        }

        /// <summary>
        /// Example: alias "total" is written as TOTAL wrapped in double quotes. When no alias
        /// exists, the name is upper-cased and quoted the same way.
        /// </summary>
        private void appendAlias(DatabaseColumn column)
        {
            if (String.IsNullOrEmpty(column.Alias))
            {
                _builder.Append('\"' + column.Name.ToUpperInvariant() + '\"');
            }
            else
            {
                _builder.Append('\"' + column.Alias.ToUpperInvariant() + '\"');
            }
        }
    }
}
