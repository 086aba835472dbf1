/*
 * Renders aggregate functions in a select list. The function text comes from
 * OracleSqlFunctionVisitor, and a double-quoted alias is appended afterwards when one is set. The
 * alias is written after the inner Visit returns, so the inner visitor's text must already be in
 * the same builder for the alias to follow it, as in a COUNT call followed by "Total".
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the projected sql functions.
    /// Mostly used in BuildColumnList or in the projected columns.
    /// Appends the alias to the select column list when used.
    /// </summary>
    internal class OracleProjectedSqlFunctionVisitor : ISqlFunctionVisitor
    {
        private readonly OracleSqlFunctionVisitor _sqlFunctionVisitor;

        private readonly QueryNodeBuilder _builder;

        internal OracleProjectedSqlFunctionVisitor(OracleSqlFunctionVisitor sqlFunctionVisitor, QueryNodeBuilder builder)
        {
            _sqlFunctionVisitor = sqlFunctionVisitor;
            _builder = builder;
        }

        public void Visit(CountFunction function)
        {
            _sqlFunctionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        public void Visit(MinFunction function)
        {
            _sqlFunctionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        public void Visit(MaxFunction function)
        {
            _sqlFunctionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        public void Visit(SumFunction function)
        {
            _sqlFunctionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        /// <summary>
        /// An empty or null alias writes nothing. A set alias keeps its case, so
        /// OracleOrderByFunctionVisitor can reference it exactly as written.
        /// </summary>
        private void appendColumnAlias(SQLFunction function)
        {
            if (!string.IsNullOrEmpty(function.Alias))
            {
                _builder.Append(" \"" + function.Alias + "\"");
            }
        }
    }
}
