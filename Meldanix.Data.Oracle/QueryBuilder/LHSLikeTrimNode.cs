/*
 * Opens an RTRIM( call before the left-hand operand of a LIKE comparison when the inherited
 * isRightTrimNeeded check holds, and RHSLikeTrimNode appends the matching closing parenthesis.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System.Collections.Generic;

    internal class LHSLikeTrimNode : LikeTrimNode
    {
        public LHSLikeTrimNode(OracleDataType dataType, string value)
            : base(dataType, value)
        {
        }

        internal override void Build(OracleQueryStringBuilder builder, System.Collections.Generic.Queue<object> passedInValues)
        {
            // This check and the one in the closing node must agree, or the generated SQL ends up
            // with unbalanced parentheses.
            if (this.isRightTrimNeeded(passedInValues))
            {
                builder.Append("RTRIM(");
            }
        }

        /// <summary>
        /// Reuses Build because the text it writes is fixed and needs no parameter placeholder.
        /// </summary>
        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            this.Build(builder, passedInValues);
        }
    }
}
