/*
 * Closes the RTRIM( opened by LHSLikeTrimNode by appending a closing parenthesis after the operand
 * when the inherited isRightTrimNeeded check holds.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System.Collections.Generic;

    internal class RHSLikeTrimNode : LikeTrimNode
    {
        public RHSLikeTrimNode(OracleDataType dataType, string value)
            : base(dataType, value)
        {
        }

        internal override void Build(OracleQueryStringBuilder builder, System.Collections.Generic.Queue<object> passedInValues)
        {
            // Appends ')' only under the same condition that led the opening node to write RTRIM(.
            if (this.isRightTrimNeeded(passedInValues))
            {
                builder.Append(')');
            }
        }

        /// <summary>
        /// Parameterized and non-parameterized output are the same here, because the node writes
        /// only fixed text and never a parameter.
        /// </summary>
        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            this.Build(builder, passedInValues);
        }
    }
}
