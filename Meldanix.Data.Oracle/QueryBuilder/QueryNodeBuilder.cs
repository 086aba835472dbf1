using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Used primarily in OracleQueryStringBuilder to build a query
    /// node linked list so that wildcard replacement and truncation of
    /// parameters goes through the entire query.        
    /// </summary>
    internal sealed class QueryNodeBuilder
    {
        #region Internal Methods

        internal QueryNodeBuilder()
        {
            Nodes = new QueryNodeLinkedList();
        }

        #endregion

        #region Internal Properties

        internal QueryNodeLinkedList Nodes { get; private set; }

        #endregion

        #region Private Methods

        private static void validateQueueIsEmpty(Queue<object> objectQueue)
        {
            // All parameters passed in should have been consumed, so our queue should be empty.
            if (objectQueue.Count > 0)
            {
                throw new QueryBuildingException("Invalid number of dynamic parameters.");
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Appends a single character to the query string builder.
        /// </summary>
        /// <param name="character">The single character to append.</param>
        /// <returns>A reference to this instance after the append operation has completed.</returns>
        internal QueryNodeBuilder Append(char character)
        {
            if (Nodes.Current is StringQueryNode node)
            {
                node.Append(character);
            }
            else
            {
                //create a new string node and link it to the current one
                Nodes.Add(new StringQueryNode(character));
            }
            return this;
        }

        /// <summary>
        /// Appends a String onto the end of this Builder.
        /// </summary>
        /// <param name="str">The String that will be appended.</param>
        /// <returns>A reference to this instance after the append operation has completed.</returns>
        internal QueryNodeBuilder Append(string str)
        {
            if (Nodes.Current is StringQueryNode node)
            {
                node.Append(str);
            }
            else
            {
                //create a new string node and link it to the current one
                Nodes.Add(new StringQueryNode(str));
            }
            return this;
        }

        /// <summary>
        /// Every queued value must be consumed by the nodes in order; leftovers throw after the
        /// build and too few are handled by each node.
        /// </summary>
        internal void Build(
            OracleQueryStringBuilder builder, bool suppressParameterization, IEnumerable<object> values)
        {
            Guard.VerifyArgumentNotNull(builder);
            Guard.VerifyArgumentNotNull(values);

            Queue<object> queue = new Queue<object>(values);

            if (suppressParameterization)
            {
                Nodes.BuildNonParameterized(builder, queue);
            }
            else
            {
                Nodes.Build(builder, queue);
            }

            validateQueueIsEmpty(queue);
        }

        /// <summary>
        /// The column is emitted between the two trim nodes, so the visitor must append to this
        /// same builder.
        /// </summary>
        internal QueryNodeBuilder AppendLikeClauseColumn(
            IWhereColumnVisitor whereColumnVisitor, IWhereColumn column, OracleDataType dataType, object likeValue = null)
        {
            // The cast throws InvalidCastException when likeValue is not a string or null.
            Nodes.Add(new LHSLikeTrimNode(dataType, (string)likeValue));
            column.Accept(whereColumnVisitor);
            Nodes.Add(new RHSLikeTrimNode(dataType, (string)likeValue));
            return this;
        }

        internal QueryNodeBuilder AppendLikeClauseColumn(
            IJoinColumnVisitor joinColumnVisitor, IJoinColumn column, OracleDataType dataType, object likeValue = null)
        {
            Nodes.Add(new LHSLikeTrimNode(dataType, (string)likeValue));
            column.Accept(joinColumnVisitor);
            Nodes.Add(new RHSLikeTrimNode(dataType, (string)likeValue));
            return this;
        }

        internal QueryNodeBuilder AddLikeClauseParameter(OracleDataType dataType, object value = null)
        {
            var likeNode = new LikeClauseQueryNode(dataType, (string)value);
            Nodes.Add(likeNode);
            // Must follow the LIKE node in the list, because it reads the escape character that
            // the LIKE node sets while building.
            Nodes.Add(new EscapeClauseQueryNode(likeNode));
            return this;
        }

        internal ValueListNodeBuilder CreateValueListNodeBuilder()
        {
            return new ValueListNodeBuilder();
        }

        internal void AddValueListNode(ValueListNodeBuilder valueListNodeBuilder)
        {
            Nodes.Add(valueListNodeBuilder.Build());
        }

        internal QueryNodeBuilder AddDelayedParameter(DataTypeConverter dataTypeConverter)
        {
            Nodes.Add(new DelayedParameterQueryNode(dataTypeConverter));
            return this;
        }

        internal QueryNodeBuilder AddParameter(OracleDataType dataType, long columnLength, object value = null)
        {
            Nodes.Add(new ParameterQueryNode(dataType, columnLength, value));
            return this;
        }

        internal QueryNodeBuilder AddUpperParameter(OracleDataType dataType, long columnLength, object value)
        {
            if (value is string str)
            {
                // Upper-cased when the node is added, so only constructor values are upper-cased;
                // queued values are not.
                value = str.ToUpperInvariant();
            }
            Nodes.Add(new ParameterQueryNode(dataType, columnLength, value));
            return this;
        }

        internal QueryNodeBuilder AddInClauseParameters(OracleDataType dataType, long columnLength, IEnumerable<object> parameterValues)
        {
            Nodes.Add(new InClauseQueryNode(dataType, columnLength, parameterValues));
            return this;
        }

        #endregion
    }
}
