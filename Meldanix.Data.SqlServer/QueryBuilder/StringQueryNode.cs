/*
 * Holds literal SQL text that keeps growing through Append while it is the last node added. It
 * writes that text unchanged in both output modes and never touches the value queue.
 */
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal sealed class StringQueryNode : QueryNode
  {
    /// <summary>
    /// Accumulates consecutive text appends, so a run of literals becomes one node rather than
    /// many.
    /// </summary>
    private readonly StringBuilder _stringBuilder = new StringBuilder();

    internal StringQueryNode(string s)
    {
      _stringBuilder.Append(s);
    }

    internal StringQueryNode(char c)
    {
      _stringBuilder.Append(c);
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Guard.VerifyArgumentNotNull(builder);
      builder.Append(_stringBuilder);
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Guard.VerifyArgumentNotNull(builder);
      builder.Append(_stringBuilder);
    }

    internal void Append(string s)
    {
      _stringBuilder.Append(s);
    }

    internal void Append(char c)
    {
      _stringBuilder.Append(c);
    }
  }
}
