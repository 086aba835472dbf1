using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  /// <summary>
  /// Decides whether the column side of a LIKE is wrapped in RTRIM, based on the pattern's last
  /// character and the column type.
  /// </summary>
  internal abstract class LikeTrimNode : QueryNode
  {
    private readonly SqlDbType _dbType;
    private readonly string _likeValue;

    public LikeTrimNode(SqlDbType dbType, string value)
    {
      _dbType = dbType;
      _likeValue = value;
    }

    private string getLikeArgument(Queue<object> passedInValues)
    {
      // Get the like value from either the the Dynamic parameters, or from the instance parameter given.
      if (_likeValue == null && passedInValues != null && passedInValues.Count > 0)
      {
        // Only peeked, because the LikeClauseQueryNode built later dequeues the same value.
        object parameterValue = passedInValues.Peek();

        // we don't dequeue this, because the value is converted into a SqlServerDatabaseParameter by the actual
        // parameter value, not the value we are using for administrating the trimming
        return parameterValue == null ? null : Convert.ToString(parameterValue, CultureInfo.InvariantCulture);
      }

      return _likeValue;
    }

    protected bool isRightTrimNeeded(Queue<object> passedInValues)
    {
      if (_dbType == SqlDbType.NChar)
      {
        string likeValue = getLikeArgument(passedInValues);
        // For NChar, trailing pad spaces are trimmed unless the pattern ends in '*', which already
        // matches them.
        return likeValue.LastIndexOf('*') != likeValue.Length - 1;
      }

      if (_dbType == SqlDbType.Char)
      {
        string likeValue = getLikeArgument(passedInValues);
        // For Char, trimming happens only when the pattern ends in '?'.
        return likeValue.LastIndexOf('?') == likeValue.Length - 1;
      }

      return false;
    }
  }
}
