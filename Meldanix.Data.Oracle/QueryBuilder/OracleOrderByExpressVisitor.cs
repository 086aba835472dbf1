/*
 * Renders case-statement expressions in an ORDER BY clause by reference rather than by their SQL.
 * It writes the alias, or the name when the alias is empty, upper-cased and wrapped in double
 * quotes.
 */
using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the expressions in the order by clause.
    /// </summary>
    internal class OracleOrderByExpressVisitor : ISqlExpressionVisitor
    {
        private readonly QueryNodeBuilder _builder;

        public OracleOrderByExpressVisitor(QueryNodeBuilder builder)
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
        /// Example: alias Total gives "TOTAL"; with no alias, name status gives "STATUS".
        /// Upper-casing uses the invariant culture.
        /// </summary>
        private void appendAlias(DatabaseColumn column)
        {
            if (string.IsNullOrEmpty(column.Alias))
            {
                _builder.Append("\"" + column.Name.ToUpperInvariant() + "\"");
            }
            else
            {
                _builder.Append("\"" + column.Alias.ToUpperInvariant() + "\"");
            }
        }
    }
}
