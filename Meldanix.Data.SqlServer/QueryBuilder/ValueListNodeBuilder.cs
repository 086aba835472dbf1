/*
 * Collects parameter nodes created by the given factory and wraps them in a ValueListNode. Build
 * passes along the same list object, so parameters added after Build also appear in nodes already
 * built.
 */
using System.Collections.Generic;
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class ValueListNodeBuilder
  {
    private readonly ParameterNodeFactory _factory;

    private readonly List<ParameterQueryNode> _parameters = new List<ParameterQueryNode>();

    internal ValueListNodeBuilder(ParameterNodeFactory factory)
    {
      _factory = factory;
    }

    internal void AddParameter(SqlDbType sqlDbType, long length, object v)
    {
      _parameters.Add(_factory.Create(sqlDbType, length, v));
    }

    internal ValueListNode Build()
    {
      return new ValueListNode(_parameters);
    }
  }
}
