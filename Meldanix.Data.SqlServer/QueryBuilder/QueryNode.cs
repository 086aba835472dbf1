/*
 * Base for every query fragment. Subclasses write SQL text to a SqlServerQueryStringBuilder,
 * either as parameters or with values inline, and may consume values from a shared queue in node
 * order. TruncateParameterValue trims string values to the column length: by bytes in the current
 * culture's ANSI code page for Char and VarChar, and by characters for NChar and NVarChar. It also
 * strips the time from Date values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal abstract class QueryNode
  {
    internal abstract void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues);

    internal abstract void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues);

    internal void TruncateParameterValue(SqlDbType dataType, long length, ref object value)
    {
      switch (dataType)
      {
        case SqlDbType.Char:
        case SqlDbType.VarChar:
          if (value is string stringValue)
          {
            // Convert.ToInt32 throws OverflowException for a length outside the int range.
            var lengthAsInt = Convert.ToInt32(length);
            value = SubstringOfByteSize(stringValue, lengthAsInt);
          }
          break;
        case SqlDbType.NChar:
        case SqlDbType.NVarChar:
          if (value is string unicodeStringValue)
          {
            var lengthAsInt = Convert.ToInt32(length);
            // A length of zero or less means no truncation; example: "abcdef" with length 4
            // becomes "abcd".
            if (length > 0 && unicodeStringValue.Length > length)
              value = unicodeStringValue.Substring(0, lengthAsInt);
          }
          break;
        case SqlDbType.Date:
          {
            // Date values lose their time part; null and database null values are left as they are.
            if (value != null && !(value is DBNull))
            {
              // Any time of day is dropped, leaving midnight of the same day.
              var dateTimeValue = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
              value = dateTimeValue.Date;
            }
          }
          break;
      }
    }

    private static string SubstringOfByteSize(string value, int maxByteCount)
    {
      // truncate the value if we go over the max byte count
      if (!string.IsNullOrEmpty(value) && maxByteCount > 0)
      {
        Encoding encoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);

        int byteCount = encoding.GetByteCount(value);

        if (byteCount > maxByteCount)
        {
          // With one byte per character, byte and character counts match, so a plain substring is
          // enough.
          if (encoding.IsSingleByte)
          {
            value = value.Substring(0, maxByteCount);
          }
          else
          {
            // Example: a value taking 7 bytes with a limit of 5 loses characters from the end;
            // removing one 2-byte character leaves 5 bytes and stops the loop.
            char[] charAry = value.ToCharArray();
            int len = charAry.Length;
            int removedByteCount = 0;

            // drop characters from the end until the remaining bytes fit
            while (byteCount - removedByteCount > maxByteCount)
            {
              removedByteCount += encoding.GetByteCount(charAry, len - 1, 1);
              len--;
            }

            value = new string(charAry, 0, len);
          }
        }
      }

      return value;
    }
  }
}
