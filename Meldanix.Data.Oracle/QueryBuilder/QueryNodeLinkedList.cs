/*
 * Holds query nodes in insertion order and builds them front to back, with every node writing to
 * the same builder and reading from the same value queue. Current tracks the last node added, so
 * QueryNodeBuilder can extend a trailing StringQueryNode instead of adding a new one.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class QueryNodeLinkedList : IEnumerable<QueryNode>
    {
        #region Private Members

        private LinkedList<QueryNode> _queryNodes = new LinkedList<QueryNode>();
        /// <summary>
        /// Always the tail node, because Add only inserts after it. It is null until the first Add.
        /// </summary>
        private LinkedListNode<QueryNode> _current;

        #endregion

        #region Internal Properties
        internal QueryNode Current => _current?.Value;

        #endregion

        #region Internal Methods
        internal void Add(QueryNode node)
        {
            if (_queryNodes.Count == 0)
            {
                _current = _queryNodes.AddFirst(node);
            }
            else
            {
                // Inserting after _current is the same as appending at the end, since _current is
                // always the tail.
                _current = _queryNodes.AddAfter(_current, node);
            }
        }

        internal void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            // Order matters: nodes that dequeue passed-in values take them in list order.
            foreach (var node in this)
            {
                node.Build(builder, passedInValues);
            }
        }

        internal void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            foreach (var node in this)
            {
                node.BuildNonParameterized(builder, passedInValues);
            }
        }

        #endregion

        #region IEnumerable<QueryNode> Implementation

        public IEnumerator<QueryNode> GetEnumerator()
        {
            return _queryNodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _queryNodes.GetEnumerator();
        }

        #endregion
    }
}
