/*
 * Turns a LIKE argument into an Oracle pattern parameter. The argument comes from the constructor,
 * or, if that is null, it is dequeued from the passed-in values and converted to a string with the
 * invariant culture. Every '!', '%', '_' and NUL character is prefixed with '!', and then '*' and
 * '?' are mapped to '%' and '_'. If anything was prefixed, '!' is stored in EscapeCharacter for
 * the following EscapeClauseQueryNode to emit.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Oracle.DatabaseOperation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Query node for a like query.
    /// </summary>
    internal sealed class LikeClauseQueryNode : QueryNode
    {
        #region Private Members

        private readonly string _likeValue;

        #endregion

        #region Internal Methods

        internal LikeClauseQueryNode(OracleDataType dbType, string likeValue)
        {
            DataType = dbType;
            _likeValue = likeValue;
        }

        /// <summary>
        /// Read by EscapeClauseQueryNode. createParameter assigns it only when the pattern needed
        /// an escape character.
        /// </summary>
        internal string EscapeCharacter { get; private set; }

        internal OracleDataType DataType { get; }

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            // Both build modes take the argument and create the parameter the same way; they
            // differ only in how the value reaches the SQL.
            var likeArg = getLikeArgument(passedInValues);
            var likeParam = createParameter(builder, likeArg);
            builder.Append(likeParam.OracleParameter.ParameterName);
            builder.AddParameter(likeParam);
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            var likeArg = getLikeArgument(passedInValues);
            var likeParam = createParameter(builder, likeArg);
            builder.AppendEscapedParameterValue(DataType, likeParam.OracleParameter.Value);
        }

        #endregion

        #region Private Methods

        private string getLikeArgument(Queue<object> passedInValues)
        {
            // A queued value is consumed only when no constructor value exists. LikeTrimNode only
            // peeks, so the same entry is still here for this node.
            if (_likeValue == null && passedInValues != null && passedInValues.Count > 0)
            {
                var arg = passedInValues.Dequeue();
                return arg != null ? Convert.ToString(arg, CultureInfo.InvariantCulture) : null;
            }

            return _likeValue;
        }

        private OracleDatabaseParameter createParameter(OracleQueryStringBuilder builder, string likeArgument)
        {
            Guard.VerifyArgumentNotNull(builder);

            string pattern = null;
            string escapeCharacter = null;
            var length = 0;

            // A null argument gives a null pattern with length 0 and no escape character.
            if (likeArgument != null)
            {
                getLikeClauseValue(likeArgument, out pattern, out escapeCharacter);
                var encoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
                encoding.GetByteCount(pattern);
                // The size is the pattern's byte count in the current culture's ANSI code page,
                // not its character count. For a single-byte code page the two are equal.
                length = encoding.GetByteCount(pattern);
            }

            var param = builder.CreateParameter(DataType.DbType, length, pattern);

            if (!string.IsNullOrEmpty(escapeCharacter))
            {
                EscapeCharacter = escapeCharacter;
            }

            return param;
        }

        /// <summary>
        /// Example: "a_b*" becomes "a!_b%" with escape "!". "ab?" becomes "ab_" with no escape,
        /// because nothing was prefixed.
        /// </summary>
        private static void getLikeClauseValue(string likeValue, out string pattern, out string escapeCharacter)
        {
            //
            // Start by escaping the escape character, the '%' sign and the '_' sign
            //
            var escapedPattern = new StringBuilder(likeValue.Length * 2 + 13);
            // '!' is in the set because it is itself the escape character, so a literal '!' in the
            // input becomes "!!".
            char[] charsToEscape = { '!', '%', '_', '\0' };
            int startIndex = 0;
            escapeCharacter = null;
            int charPos = likeValue.IndexOfAny(charsToEscape, startIndex);

            while (charPos != -1)
            {
                escapedPattern.Append(likeValue, startIndex, charPos - startIndex);
                // Text before the match is copied first, then the matched character with '!' in
                // front of it.
                escapedPattern.Append('!').Append(likeValue[charPos]);
                startIndex = charPos + 1;
                charPos = likeValue.IndexOfAny(charsToEscape, startIndex);
            }

            // Copies the text after the last match, or the whole input when nothing matched.
            if (startIndex < likeValue.Length)
            {
                escapedPattern.Append(likeValue, startIndex, likeValue.Length - startIndex);
            }

            //
            //Convert from SQL Server to Oracle Wildcard chars
            //
            escapedPattern.Replace('*', '%');
            // The mapping runs after escaping, so an input '*' becomes an unescaped wildcard while
            // an input '%' stays the escaped literal "!%".
            escapedPattern.Replace('?', '_');

            // At this point the pattern starts out as all characters unchanged.  We add a '!' to
            // escape any special characters now.  So if we had to escape any characters above
            // we need to use '!' as the escape character.
            if (startIndex > 0)
            {
                // startIndex moves past zero only when at least one character was prefixed, so it
                // tells whether '!' is needed.
                escapeCharacter = "!";
            }

            pattern = escapedPattern.ToString();
        }

        #endregion
    }
}
