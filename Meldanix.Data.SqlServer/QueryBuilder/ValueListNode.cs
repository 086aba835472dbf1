/*
 * Writes a parenthesised, comma-separated list of parameter nodes, letting each node write itself
 * in the chosen mode with the shared queue. Example: three nodes give (a, b, c), and an empty list
 * gives ().
 */
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class ValueListNode : QueryNode
  {
    private readonly List<ParameterQueryNode> _parameters;

    internal ValueListNode(List<ParameterQueryNode> parameters)
    {
      _parameters = parameters;
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      // first becomes true once the first item is written, and from then on adds a comma before
      // each further item.
      bool first = false;
      builder.Append('(');
      foreach (ParameterQueryNode parameterNode in _parameters)
      {
        if (first)
          builder.Append(", ");

        parameterNode.Build(builder, passedInValues);

        first = true;
      }
      builder.Append(')');
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      bool first = false;
      builder.Append('(');
      foreach (ParameterQueryNode parameterNode in _parameters)
      {
        if (first)
          builder.Append(", ");

        parameterNode.BuildNonParameterized(builder, passedInValues);

        first = true;
      }
      builder.Append(')');
    }
  }
}
