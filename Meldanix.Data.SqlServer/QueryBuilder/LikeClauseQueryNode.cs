using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  /// <summary>
  /// Renders a LIKE operand with '*' and '?' turned into '%' and '_', adding an ESCAPE clause
  /// whenever a character was escaped.
  /// </summary>
  internal sealed class LikeClauseQueryNode : QueryNode
  {
    private readonly string _likeValue;
    private readonly SqlDbType _dbType;

    internal LikeClauseQueryNode(SqlDbType dbType, string likeValue)
    {
      _dbType = dbType;
      _likeValue = likeValue;
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      (SqlServerDatabaseParameter parameter, SqlServerDatabaseParameter escapeCharacterParameter) = createParameters(builder, passedInValues);

      builder.Append(parameter.SqlParameter.ParameterName);
      builder.AddParameter(parameter);
      if (escapeCharacterParameter != null)
      {
        builder.Append(" ESCAPE ");
        builder.Append(escapeCharacterParameter.SqlParameter.ParameterName);
        builder.AddParameter(escapeCharacterParameter);
      }
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      (SqlServerDatabaseParameter parameter, SqlServerDatabaseParameter escapeCharacterParameter) = createParameters(builder, passedInValues);

      builder.AppendEscapedParameterValue(_dbType, parameter.SqlParameter.Value);
      if (escapeCharacterParameter != null)
      {
        builder.Append(" ESCAPE ");
        builder.AppendEscapedParameterValue(_dbType, escapeCharacterParameter.SqlParameter.Value);
      }
    }

    private (SqlServerDatabaseParameter likeValue, SqlServerDatabaseParameter escapeCharacter) createParameters(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Guard.VerifyArgumentNotNull(builder);

      SqlServerDatabaseParameter escapeCharacterParameter = null;
      // A value set at construction takes priority; only a null one makes the node consume a
      // queued value.
      string likeValue = _likeValue;
      string pattern = null;
      string escapeCharacter = null;
      int maxBytesInValue = 0;

      // if an instance LIKE value was not provided, use the dynamically provided one
      if (likeValue == null && passedInValues != null && passedInValues.Count > 0)
      {
        object parameterValue = passedInValues.Dequeue();
        // A queued null leaves the pattern null; the parameter is then created with size 0 and a
        // null value.
        likeValue = parameterValue == null ? null : Convert.ToString(parameterValue, CultureInfo.InvariantCulture);
      }

      // translate *,? characters into % and _
      if (likeValue != null)
      {
        getLikeClauseValue(likeValue, out pattern, out escapeCharacter);

        // for non-Unicode columns we need to account for the fact that the CLR encodes
        // UTF16 for strings, when the database is going to see the number of bytes
        // in the server's character encoding
        Encoding encoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
        encoding.GetByteCount(pattern);
        // The size is given in ANSI code page bytes, so a non-Unicode column sees the byte length
        // the server counts, not the UTF-16 char count.
        maxBytesInValue = encoding.GetByteCount(pattern);
      }

      SqlServerDatabaseParameter parameter = builder.CreateParameter(_dbType, maxBytesInValue, pattern);

      // add ESCAPE clause if needed
      if (!String.IsNullOrEmpty(escapeCharacter))
      {
        // The escape parameter is always sent as CHAR, whatever the column type.
        escapeCharacterParameter = builder.CreateParameter(SqlDbType.Char, escapeCharacter.Length, escapeCharacter);
      }
      return (parameter, escapeCharacterParameter);
    }

    // SQL LIKE requires that we escape these wildcard characters in our input strings
    private static void getLikeClauseValue(string likeValue, out string pattern, out string escapeCharacter)
    {
      Guard.VerifyArgumentNotNull(likeValue, nameof(likeValue));

      // initial buffer (2 * sizeof(likeValue) + 13) size is enough to handle the situation when all
      // characters in likeValue are pattern symbols that must be replaced with two-symbol sequence
      var buffer = new StringBuilder(likeValue.Length * 2 + 13);

      // '!' is in the set so that a literal '!' is doubled and cannot be read as the escape
      // character itself.
      char[] patternCharsForEscape = new char[] { '!', '%', '_', '[', ']', '^', '\0' };

      int lastPoint = 0;
      escapeCharacter = null;
      int indexOfChar = likeValue.IndexOfAny(patternCharsForEscape, lastPoint);

      while (indexOfChar != -1)
      {
        buffer.Append(likeValue, lastPoint, indexOfChar - lastPoint); // append fragment that dont need to be escaped
        // Example: "50%_x" becomes "50!%!_x". The escape marker always comes before the original
        // character.
        buffer.Append('!').Append(likeValue[indexOfChar]); // append escape character and character to be escaped
        lastPoint = indexOfChar + 1;
        indexOfChar = likeValue.IndexOfAny(patternCharsForEscape, lastPoint);
      }

      if (lastPoint < likeValue.Length)
      {
        buffer.Append(likeValue, lastPoint, likeValue.Length - lastPoint);
      }

      // Wildcards are swapped after escaping, so a user '*' becomes a live '%' while a user '%'
      // stays escaped.
      buffer.Replace('*', '%');
      buffer.Replace('?', '_');

      // lastPoint only moves when a character was escaped, so a value without special characters
      // gets no ESCAPE clause.
      if (lastPoint > 0)
      {
        // We need escape characters if we do any special character translation
        escapeCharacter = "!";
      }

      pattern = buffer.ToString();
    }
  }
}
