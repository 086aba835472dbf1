/*
 * Holds literal SQL text, which grows through Append while the node is the list's current tail.
 * Both build methods copy the text to the builder unchanged, and neither reads nor consumes
 * passed-in values.
 */
using System.Text;
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Query node for storing a string of a query.
    /// </summary>
    internal sealed class StringQueryNode : QueryNode
    {
        #region Private Members

        private readonly StringBuilder _stringBuilder = new StringBuilder();

        #endregion

        #region Internal Methods

        internal StringQueryNode(string s)
        {
            _stringBuilder.Append(s);
        }

        internal StringQueryNode(char c)
        {
            _stringBuilder.Append(c);
        }

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            Guard.VerifyArgumentNotNull(builder);

            // The text is the same with or without parameterization, so both build methods do the
            // same work.
            builder.Append(_stringBuilder);
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            Guard.VerifyArgumentNotNull(builder);

            builder.Append(_stringBuilder);
        }

        internal void Append(string s)
        {
            // Called by QueryNodeBuilder when this node is the current tail, which merges
            // consecutive text into one node.
            _stringBuilder.Append(s);
        }

        internal void Append(char c)
        {
            _stringBuilder.Append(c);
        }

        #endregion
    }
}
