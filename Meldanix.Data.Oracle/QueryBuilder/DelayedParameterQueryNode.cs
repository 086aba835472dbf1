/*
 * Holds no value of its own: when built, it takes the next passed-in value and writes it through a
 * new ParameterQueryNode whose type comes from that value.
 */
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class DelayedParameterQueryNode : QueryNode
    {
        private DataTypeConverter _dataTypeConverter;

        internal DelayedParameterQueryNode(DataTypeConverter dataTypeConverter)
        {
            _dataTypeConverter = dataTypeConverter;
        }

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            // A null or empty queue writes nothing; otherwise one value is dequeued, so nodes take
            // values in the order they are built.
            if (passedInValues != null && passedInValues.Count > 0)
            {
                ParameterQueryNode parameterNode = createParameterNode(passedInValues.Dequeue());
                parameterNode.Build(builder, passedInValues);
            }
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            if (passedInValues != null && passedInValues.Count > 0)
            {
                ParameterQueryNode parameterNode = createParameterNode(passedInValues.Dequeue());
                parameterNode.BuildNonParameterized(builder, passedInValues);
            }
        }

        private ParameterQueryNode createParameterNode(object parameter)
        {
            // The value must not be null, since its runtime type picks the Oracle type; the length
            // then comes from that type's DbType and the value.
            OracleDataType dataType = _dataTypeConverter.GetType(parameter.GetType());
            return new ParameterQueryNode(dataType, _dataTypeConverter.GetLength(dataType.DbType, parameter), parameter);
        }
    }
}
