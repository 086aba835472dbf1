/*
 * Closes the RTRIM( opened by LHSLikeTrimNode after a LIKE column, writing ) only when the same
 * right-trim test passes. Neither trim node dequeues, so both see the same queued LIKE value.
 */
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class RHSLikeTrimNode : LikeTrimNode
  {
    public RHSLikeTrimNode(SqlDbType dbType, string value)
      : base(dbType, value)
    {
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      if (isRightTrimNeeded(passedInValues))
        builder.Append(')');
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Build(builder, passedInValues);
    }
  }
}
