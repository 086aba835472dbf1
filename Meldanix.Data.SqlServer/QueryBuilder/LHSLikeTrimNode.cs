/*
 * Opens an RTRIM( wrapper before a LIKE column when the base class decides right-trimming is
 * needed. RHSLikeTrimNode closes it using the same test, and both output modes write the same
 * text.
 */
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class LHSLikeTrimNode : LikeTrimNode
  {
    public LHSLikeTrimNode(SqlDbType dbType, string value)
      : base(dbType, value)
    {
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      if (isRightTrimNeeded(passedInValues))
        builder.Append("RTRIM(");
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Build(builder, passedInValues);
    }
  }
}
