/*
 * Renders aggregate functions in an ORDER BY clause as their double-quoted alias instead of
 * repeating the function call.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the functions in the order by clause.
    /// </summary>
    internal class OracleOrderByFunctionVisitor : ISqlFunctionVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal OracleOrderByFunctionVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(CountFunction function)
        {
            appendAlias(function);
        }

        public void Visit(MinFunction function)
        {
            appendAlias(function);
        }

        public void Visit(MaxFunction function)
        {
            appendAlias(function);
        }

        public void Visit(SumFunction function)
        {
            appendAlias(function);
        }

        /// <summary>
        /// A function without an alias throws QueryBuildingException, so every aggregate used for
        /// ordering must have an alias. The alias keeps its case, matching how
        /// OracleProjectedSqlFunctionVisitor writes it: Total stays "Total", unlike the
        /// upper-casing in OracleOrderByExpressVisitor.
        /// </summary>
        private void appendAlias(DatabaseColumn column)
        {
            if (string.IsNullOrEmpty(column.Alias))
            {
                throw new QueryBuildingException("Functions used in ORDER BY clause must have a column alias");
            }
            else
            {
                _builder.Append("\"" + column.Alias + "\"");
            }
        }
    }
}
