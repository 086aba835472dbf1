/*
 * Writes the opening and closing parentheses that group join conditions, one character per scope
 * item, so nested conditions in an ON clause keep their grouping. Pairing them correctly depends
 * on the item sequence.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit method for the open/close scope.
    /// </summary>
    internal class OracleJoinScopeVisitor : IJoinItemScopeVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal OracleJoinScopeVisitor(QueryNodeBuilder builder)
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
