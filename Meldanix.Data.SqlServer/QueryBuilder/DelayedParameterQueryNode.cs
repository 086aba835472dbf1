/*
 * Defers choosing a parameter's SqlDbType and length until build time. Each Build or
 * BuildNonParameterized call dequeues one passed-in value, asks the converter for that value's
 * type and length, has the factory create a ParameterQueryNode holding it, and hands output to
 * that node with the same queue.
 */
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class DelayedParameterQueryNode : QueryNode
  {
    private DataTypeConverter _dataTypeConverter;
    private ParameterNodeFactory _parameterNodeFactory;

    internal DelayedParameterQueryNode(
      DataTypeConverter dataTypeConverter,
      ParameterNodeFactory parameterNodeFactory)
    {
      _dataTypeConverter = dataTypeConverter;
      _parameterNodeFactory = parameterNodeFactory;
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      // Dequeue throws InvalidOperationException on an empty queue, so each such node needs one
      // queued value. Because the new node holds that value, it does not dequeue another.
      createParameterNode(passedInValues.Dequeue()).Build(builder, passedInValues);
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      createParameterNode(passedInValues.Dequeue()).BuildNonParameterized(builder, passedInValues);
    }

    private ParameterQueryNode createParameterNode(object parameter)
    {
      // The value must be non-null, since its runtime type is what picks the SqlDbType.
      SqlDbType dataType = _dataTypeConverter.GetType(parameter.GetType());
      return _parameterNodeFactory.Create(
        dataType,
        _dataTypeConverter.GetLength(dataType, parameter),
        parameter);
    }
  }
}
