/*
 * Writes the opening and closing parentheses that group join conditions. No spaces are added,
 * since the connectors already carry their own padding.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerJoinScopeVisitor : IJoinItemScopeVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal SqlServerJoinScopeVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(JoinBeginScope beginScope)
        {
            _builder.Append('(');
        }

        public void Visit(JoinEndScope endScope)
        {
            _builder.Append(')');
        }
    }
}
