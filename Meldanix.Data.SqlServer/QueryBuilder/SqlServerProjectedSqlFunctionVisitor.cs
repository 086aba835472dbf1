/*
 * Renders aggregate functions for a SELECT list. Each Visit hands the function to the wrapped
 * SqlServerSqlFunctionVisitor, which writes the SQL text, and then appends the function's alias.
 * Both must write into the same QueryNodeBuilder so that the alias lands directly after its
 * function.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerProjectedSqlFunctionVisitor : ISqlFunctionVisitor
    {
        private readonly SqlServerSqlFunctionVisitor _functionVisitor;
        private readonly QueryNodeBuilder _builder;

        internal SqlServerProjectedSqlFunctionVisitor(
            SqlServerSqlFunctionVisitor functionVisitor,
            QueryNodeBuilder builder)
        {
            _functionVisitor = functionVisitor;
            _builder = builder;
        }

        public void Visit(CountFunction function)
        {
            _functionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        public void Visit(MinFunction function)
        {
            _functionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        public void Visit(MaxFunction function)
        {
            _functionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        public void Visit(SumFunction function)
        {
            _functionVisitor.Visit(function);
            appendColumnAlias(function);
        }

        /// <summary>
        /// Writes the alias in double quotes after the function text, and adds nothing for a null
        /// or empty alias. Example: MAX over t.Price with alias MaxPrice yields MAX(t.Price)
        /// "MaxPrice".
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
