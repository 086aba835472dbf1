/*
 * Renders an IN list as a parenthesized, comma-separated sequence, either as bind placeholders or
 * as escaped literals. Values come from the list given at construction; when that list is empty
 * they come from the head of the shared passed-in queue, which must be an InClauseList. Each value
 * is truncated by its data type's rule against the column length before the builder creates a
 * parameter for it.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Oracle.DatabaseOperation;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Query node for an in clause.
    /// </summary>
    internal sealed class InClauseQueryNode : QueryNode
    {
        #region Private Members

        private readonly OracleDataType _dataType;
        private readonly long _columnLength;
        private readonly IEnumerable<object> _values;

        #endregion

        #region Internal Methods

        internal InClauseQueryNode(OracleDataType dataType, long columnLength, IEnumerable<object> values)
        {
            _dataType = dataType;
            _columnLength = columnLength;
            // A null list becomes empty, which sends getParameters to the passed-in queue instead.
            _values = values ?? Enumerable.Empty<object>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Both build modes call this, so each value gets a builder parameter even when the SQL is
        /// written without placeholders.
        /// </summary>
        private List<OracleDatabaseParameter> getParameters(
            OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            Guard.VerifyArgumentNotNull(builder);
            Guard.VerifyArgumentNotNull(passedInValues);

            var parameters = new List<OracleDatabaseParameter>();

            // A non-empty constructor list takes precedence, and the queue is left untouched so
            // its head stays available to later nodes.
            if (_values.Any())
            {
                foreach (var value in _values)
                {
                    var currValue = value;
                    TruncateParameterValue(_dataType, _columnLength, ref currValue);

                    var param = builder.CreateParameter(_dataType.DbType, _columnLength, currValue);
                    parameters.Add(param);
                }
            }
            else if (passedInValues.Count > 0 && passedInValues.Peek() is InClauseList tuple)
            {
                // Dequeue runs only after Peek has confirmed the type. A queue whose head is some
                // other value is left intact, and the node throws below.
                passedInValues.Dequeue();
                foreach (var value in tuple)
                {
                    var currValue = value;
                    TruncateParameterValue(_dataType, _columnLength, ref currValue);

                    var param = builder.CreateParameter(_dataType.DbType, _columnLength, currValue);
                    parameters.Add(param);
                }
            }
            else
            {
                // Reached when the constructor list is empty and the queue is either empty or
                // headed by something other than an InClauseList.
                throw new QueryBuildingException("Missing parameter values when creating an IN clause");
            }

            return parameters;
        }

        #endregion

        #region Internal Methods

        internal override void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            var parameters = getParameters(builder, passedInValues);

            // An InClauseList with no items yields no parameters, and the output is just ().
            builder.Append('(');

            for (int i = 0; i < parameters.Count; ++i)
            {
                // Example: three values give (a, b, c), with a separator before every item except
                // the first.
                if (i > 0)
                {
                    //For each parameter except the first one, prepend with a comma to separate them correctly.
                    builder.Append(", ");
                }

                var param = parameters[i];
                builder.Append(param.OracleParameter.ParameterName);
                builder.AddParameter(param);
            }

            builder.Append(')');
        }

        internal override void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues)
        {
            var parameters = getParameters(builder, passedInValues);

            builder.Append('(');

            for (int i = 0; i < parameters.Count; ++i)
            {
                if (i > 0)
                {
                    //For each parameter except the first one, prepend with a comma to separate them correctly.
                    builder.Append(", ");
                }

                var param = parameters[i];
                // Only each parameter's truncated value is used; the parameters themselves are not
                // added to the builder.
                builder.AppendEscapedParameterValue(_dataType, param.OracleParameter.Value);
            }

            builder.Append(')');
        }

        #endregion
    }
}
