/*
 * Emits the ESCAPE part of a LIKE predicate from the escape character recorded by the
 * LikeClauseQueryNode it was given. That node sets EscapeCharacter while building, so this node
 * must be built after it; when no escape character was recorded, nothing is emitted.
 */
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Query node for the escape clause for a like query.
    /// </summary>
    internal sealed class EscapeClauseQueryNode : QueryNode
    {
        #region Private Members

        private readonly OracleDataType _dbType;
        private readonly LikeClauseQueryNode _likeClauseQueryNode;

        #endregion

        #region Internal Methods

        internal EscapeClauseQueryNode(LikeClauseQueryNode likeClauseNode)
        {
            _dbType = likeClauseNode.DataType;
            // The node keeps a reference to the like node because EscapeCharacter is only known
            // once that node has built.
            _likeClauseQueryNode = likeClauseNode;
        }

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            // Only add the escape when one was returned
            if (!string.IsNullOrEmpty(_likeClauseQueryNode.EscapeCharacter))
            {
                // The parameter uses the like node's data type, and its size is the escape
                // string's length in characters.
                var escapeParam =
                    builder.CreateParameter(_dbType.DbType, _likeClauseQueryNode.EscapeCharacter.Length, _likeClauseQueryNode.EscapeCharacter);
                builder.Append(" ESCAPE ");
                builder.Append(escapeParam.OracleParameter.ParameterName);
                // The placeholder name goes into the SQL text and the parameter is registered with
                // the builder, so the two bind together.
                builder.AddParameter(escapeParam);
            }
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            // Only add the escape when one was returned
            if (!string.IsNullOrEmpty(_likeClauseQueryNode.EscapeCharacter))
            {
                var escapeParam =
                    builder.CreateParameter(_dbType.DbType, _likeClauseQueryNode.EscapeCharacter.Length, _likeClauseQueryNode.EscapeCharacter);
                builder.Append(" ESCAPE ");
                // Here the parameter only carries the value, which is written as an escaped
                // literal. It is never added to the builder.
                builder.AppendEscapedParameterValue(_dbType, escapeParam.OracleParameter.Value);
            }
        }

        #endregion
    }
}
