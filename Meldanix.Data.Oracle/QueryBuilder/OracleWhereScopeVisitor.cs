using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Visitor that can interpret and append an IWhereScope to a QueryBuilder
    /// </summary>
    internal class OracleWhereScopeVisitor : IWhereScopeVisitor
    {
        /// <summary>
        /// This visitor only writes parentheses; nothing here checks that each opening scope has a
        /// matching closing one.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        internal OracleWhereScopeVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        /// <summary>
        /// Visit a begin scope
        /// </summary>
        /// <param name="beginScope">The BeginScope to visit</param>
        public void Visit(BeginScope beginScope)
        {
            // Parentheses are written without spaces, and connectors supply their own spacing.
            _builder.Append('(');
        }

        /// <summary>
        /// Visit an end scope
        /// </summary>
        /// <param name="endScope">The EndScope to visit</param>
        public void Visit(EndScope endScope)
        {
            _builder.Append(')');
        }
    }
}
