/*
 * Emits one value as either a bind placeholder or an escaped literal. The value is the one given
 * at construction or, if that is null, the next entry dequeued from the passed-in values. It is
 * truncated by data type and column length before the builder creates the parameter.
 */
using Meldanix.Data.Oracle.DatabaseOperation;
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Query node for a parameter.
    /// </summary>
    internal sealed class ParameterQueryNode : QueryNode
    {
        #region Private Members

        private readonly OracleDataType _dataType;
        private readonly long _columnLength;
        private readonly object _parameterValue;

        #endregion

        #region Internal Methods

        internal ParameterQueryNode(OracleDataType dbType, long columnLength, object parameterValue)
        {
            _dataType = dbType;
            _columnLength = columnLength;
            _parameterValue = parameterValue;
        }

        #endregion

        #region Private Methods

        private OracleDatabaseParameter createParameter(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            Guard.VerifyArgumentNotNull(builder);
            Guard.VerifyArgumentNotNull(passedInValues);

            // A null constructor value makes the node consume one queued value; an empty queue
            // falls back to null instead of throwing. A node built with null therefore still
            // dequeues whenever values remain.
            var result = _parameterValue ?? (passedInValues.Count > 0 ? passedInValues.Dequeue() : null);
            // Truncation happens before the parameter is created, so the placeholder and literal
            // outputs both see the shortened value.
            TruncateParameterValue(_dataType, _columnLength, ref result);

            return builder.CreateParameter(_dataType.DbType, _columnLength, result);
        }

        #endregion

        #region Internal Methods

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            var param = createParameter(builder, passedInValues);
            builder.Append(param.OracleParameter.ParameterName);
            // The name goes into the SQL and the parameter is registered, so the placeholder
            // binds.
            builder.AddParameter(param);
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            var param = createParameter(builder, passedInValues);
            // Only the value is written; the parameter is never registered with the builder.
            builder.AppendEscapedParameterValue(_dataType, param.OracleParameter.Value);
        }

        #endregion
    }
}
