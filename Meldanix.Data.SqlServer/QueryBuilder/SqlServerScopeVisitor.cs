/*
 * Writes the parentheses that group WHERE conditions: '(' for a BeginScope and ')' for an
 * EndScope, appended straight to the shared builder, so nesting follows the order in which scope
 * items are visited.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal sealed class SqlServerScopeVisitor : IWhereScopeVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal SqlServerScopeVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(BeginScope beginScope)
        {
            _builder.Append('(');
        }

        public void Visit(EndScope endScope)
        {
            _builder.Append(')');
        }
    }
}
