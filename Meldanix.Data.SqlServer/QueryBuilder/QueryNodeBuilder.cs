using System.Collections.Generic;
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  /// <summary>
  /// The QueryNodeBuilder appends QueryNodes to its QueryNodeLinkedList.  Most QueryNodes are created
  /// by this class.
  /// </summary>
  internal sealed class QueryNodeBuilder
  {
    internal QueryNodeBuilder()
    {
      Nodes = new QueryNodeLinkedList();
    }

    internal QueryNodeLinkedList Nodes { get; private set; }

    internal QueryNodeBuilder Append(char character)
    {
      // Next to each other, pieces of text are merged into one node, so the number of nodes
      // follows only the typed pieces.
      if (Nodes.Current is StringQueryNode stringQueryNode)
      {
        // The last node added was a string node so just append to that node
        stringQueryNode.Append(character);
      }
      else
      {
        // The last node added was a different type so just create a new string node
        // adn append that to the current node in the linked list
        Nodes.Add(new StringQueryNode(character));
      }

      return this;
    }

    internal QueryNodeBuilder Append(string str)
    {
      if (Nodes.Current is StringQueryNode stringQueryNode)
      {
        // The last node added was a string node so just append to that node
        stringQueryNode.Append(str);
      }
      else
      {
        // The last node added was a different type so just create a new string node
        // adn append that to the current node in the linked list
        Nodes.Add(new StringQueryNode(str));
      }

      return this;
    }

    // Calls build for each node in Nodes and builds the builder parameter up
    internal void Build(SqlServerQueryStringBuilder builder, bool suppressParameterization, IEnumerable<object> values)
    {
      Guard.VerifyArgumentNotNull(builder);
      Guard.VerifyArgumentNotNull(values);

      // Queued values are consumed in node order, so they must be passed in the order their
      // placeholders were appended.
      var valuesQueue = new Queue<object>(values);

      if (suppressParameterization)
        Nodes.BuildNonParameterized(builder, valuesQueue);
      else
        Nodes.Build(builder, valuesQueue);

      // Leftover values mean more values were passed than the nodes consumed; too few values are
      // detected only by the nodes that need them.
      validateQueueIsEmpty(valuesQueue);
    }

    private static void validateQueueIsEmpty(Queue<object> objectQueue)
    {
      if (objectQueue.Count > 0)
      {
        throw new QueryBuildingException("Invalid number of dynamic parameters.");
      }
    }

    internal QueryNodeBuilder AppendLikeClauseColumn(SqlServerWhereColumnVisitor visitor, IWhereColumn column, SqlDbType dbType, object likeValue = null)
    {
      // The trim nodes around the column both see the same LIKE value, so RTRIM( and ) are either
      // both written or both left out.
      Nodes.Add(new LHSLikeTrimNode(dbType, (string)likeValue));
      column.Accept(visitor);
      Nodes.Add(new RHSLikeTrimNode(dbType, (string)likeValue));
      return this;
    }

    internal QueryNodeBuilder AppendLikeClauseColumn(SQLServerJoinColumnVisitor visitor, IJoinColumn column, SqlDbType dbType, object likeValue = null)
    {
      Nodes.Add(new LHSLikeTrimNode(dbType, (string)likeValue));
      column.Accept(visitor);
      Nodes.Add(new RHSLikeTrimNode(dbType, (string)likeValue));
      return this;
    }

    internal QueryNodeBuilder AddLikeClauseParameter(SqlDbType dataType, object value = null)
    {
      Nodes.Add(new LikeClauseQueryNode(dataType, (string)value));
      return this;
    }

    internal QueryNodeBuilder AddParameter(SqlDbType dataType, long columnLength, object value = null)
    {
      Nodes.Add(ParameterNodeFactory.Instance.Create(dataType, columnLength, value));
      return this;
    }

    /// <summary>
    /// This function is used when we don't know the SqlDbType until after creating the nodes, because the value
    /// is provided in the parameters of the Query (Execute) call.  During parameter building, then the node is built
    /// which calls the passed in DataTypeConverter for the type, and gets the appropriate length.  
    /// </summary>
    internal QueryNodeBuilder AddDelayedParameterWithCastInfo(DataTypeConverter dataTypeConverter)
    {
      Nodes.Add(new DelayedParameterQueryNode(dataTypeConverter, new ParameterNodeWithCastInfoFactory(dataTypeConverter)));
      return this;
    }

    /// <summary>
    /// Used for when its been determined that the parameter will need Cast info for resolving equality issues in SQL.    
    /// </summary>
    internal QueryNodeBuilder AddParameterWithCastInfo(SqlDbType sqlDbType, long length, object value, DataTypeConverter dataTypeConverter)
    {
      var parameterWithCastInfoFactory = new ParameterNodeWithCastInfoFactory(dataTypeConverter);
      Nodes.Add(parameterWithCastInfoFactory.Create(sqlDbType, length, value));
      return this;
    }

    internal ValueListNodeBuilder CreateValueListNodeBuilder()
    {
      return new ValueListNodeBuilder(ParameterNodeFactory.Instance);
    }

    /// <summary>
    /// This function is used when we don't know the SqlDbType until after creating the nodes, because the value
    /// is provided in the parameters of the Query (Execute) call.  During parameter building, then the node is built
    /// which calls the passed in DataTypeConverter for the type, and gets the appropriate length.  
    /// </summary>
    internal QueryNodeBuilder AddDelayedParameter(DataTypeConverter dataTypeConverter)
    {
      Nodes.Add(new DelayedParameterQueryNode(dataTypeConverter, ParameterNodeFactory.Instance));
      return this;
    }

    internal void AddValueListNode(ValueListNodeBuilder valueListNodeBuilder)
    {
      Nodes.Add(valueListNodeBuilder.Build());
    }

    internal QueryNodeBuilder AddInClauseParameter(SqlDbType dataType, long columnLength)
    {
      // With no fixed values, the node expects an InClauseList in the queue at build time.
      Nodes.Add(new InClauseQueryNode(dataType, columnLength, null));
      return this;
    }

    internal QueryNodeBuilder AddInClauseParameters(SqlDbType dataType, long columnLength, IEnumerable<object> parameterValues)
    {
      Nodes.Add(new InClauseQueryNode(dataType, columnLength, parameterValues));
      return this;
    }
  }
}
