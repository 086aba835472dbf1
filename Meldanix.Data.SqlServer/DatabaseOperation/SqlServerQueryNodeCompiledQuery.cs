/*
 * Turns a query node builder into SQL text and parameters. It builds lazily and caches the result
 * until new parameter values arrive. SetParameterValues stores the values and clears the cached
 * text, and the next SqlText read rebuilds both the text and the parameter list from a copy of
 * those values. DeepCopy and SuppressParameterization return new instances that share the builder
 * and carry the values and the suppression flag, but not the cached text.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.SqlServer.QueryBuilder;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal sealed class SqlServerQueryNodeCompiledQuery : SqlServerCompiledQuery
    {
        /// <summary>
        /// Shared by every instance that has no values. This class only reads the queue and copies
        /// it before building.
        /// </summary>
        internal static Queue<object> _emptyQuery = new Queue<object>();

        private QueryNodeBuilder _queryBuilder;
        private IEnumerable<SqlServerDatabaseParameter> _SqlParameters;
        private Queue<object> _valueQueue = _emptyQuery;
        private bool _suppressParameterization;
        private string _sqlText;

        public SqlServerQueryNodeCompiledQuery(QueryNodeBuilder queryBuilder)
        {
            _queryBuilder = queryBuilder;
        }

        public override string SqlText
        {
            get
            {
                if (_sqlText == null)
                {
                    SqlServerQueryStringBuilder builder = new SqlServerQueryStringBuilder();
                    // Build consumes values from the queue it is given, so it gets a copy and the
                    // stored values stay available to DeepCopy.
                    _queryBuilder.Build(builder, _suppressParameterization, new Queue<object>(_valueQueue));
                    _sqlText = builder.ToString();
                    _SqlParameters = builder.Parameters;
                }
                return _sqlText;
            }
        }

        /// <summary>
        /// Stays empty until SqlText has been read once, because only that getter fills the list.
        /// After SetParameterValues, it keeps the previous list until SqlText is read again.
        /// </summary>
        public override IEnumerable<DatabaseParameter> Parameters => SqlParameters;

        internal override IEnumerable<SqlServerDatabaseParameter> SqlParameters
        {
            get
            {
                return _SqlParameters ?? Enumerable.Empty<SqlServerDatabaseParameter>();
            }
        }

        public override bool IsSuppressedParameterization => _suppressParameterization;

        public override CompiledQuery DeepCopy()
        {
            Queue<object> valueQueue = _valueQueue.Any() ? new Queue<object>(_valueQueue) : _emptyQuery;
            return new SqlServerQueryNodeCompiledQuery(_queryBuilder){
                _valueQueue = valueQueue,
                _suppressParameterization = _suppressParameterization
            };
        }

        public override CompiledQuery SuppressParameterization()
        {
            var result = (SqlServerQueryNodeCompiledQuery)DeepCopy();
            // The flag is set on the copy, so this instance keeps its parameterized form.
            result._suppressParameterization = true;
            return result;
        }

        public override void SetParameterValues(IEnumerable<object> values)
        {
            Guard.VerifyArgumentNotNull(values, nameof(values));

            _valueQueue = new Queue<object>(values);
            _sqlText = null;
        }
    }
}
