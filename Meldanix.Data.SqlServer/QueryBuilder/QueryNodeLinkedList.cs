/*
 * Holds query nodes in insertion order and builds them front to back. Every node gets the same
 * value queue, so each consumes its values in turn. Current is the most recently added node, which
 * QueryNodeBuilder checks so it can merge consecutive text.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class QueryNodeLinkedList : IEnumerable<QueryNode>
  {
    private LinkedList<QueryNode> _queryNodes = new LinkedList<QueryNode>();
    private LinkedListNode<QueryNode> _current;

    internal QueryNode Current
    {
      get { return _current?.Value; }
    }

    internal void Add(QueryNode node)
    {
      // Because _current always tracks the newest node, AddAfter appends at the end.
      if (_queryNodes.Count == 0)
        _current = _queryNodes.AddFirst(node);
      else
        _current = _queryNodes.AddAfter(_current, node);
    }

    internal void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      foreach (QueryNode node in this)
      {
        node.Build(builder, passedInValues);
      }
    }

    internal void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      foreach (QueryNode node in this)
      {
        node.BuildNonParameterized(builder, passedInValues);
      }
    }

    public IEnumerator<QueryNode> GetEnumerator()
    {
      return _queryNodes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _queryNodes.GetEnumerator();
    }
  }
}
