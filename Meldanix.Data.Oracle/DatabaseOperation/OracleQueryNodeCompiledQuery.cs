/*
 * Holds a query tree builder and renders it to SQL text and Oracle parameters on the first read of
 * SqlText. It caches both until SetParameterValues supplies new values and clears the text, and
 * Parameters stays empty until SqlText has been read. DeepCopy and SuppressParameterization return
 * new instances that share the builder and copy the pending values, which leaves the original's
 * cached text and settings untouched.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Oracle.QueryBuilder;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal class OracleQueryNodeCompiledQuery : OracleCompiledQuery
    {
        /// <summary>
        /// Shared empty queue used as the default value. The code here only copies it and never
        /// dequeues from it.
        /// </summary>
        internal static Queue<object> _emptyQuery = new Queue<object>();

        private QueryNodeBuilder _queryBuilder;
        private IEnumerable<OracleDatabaseParameter> _dbParameters;
        private string _sqlText;
        private bool _suppressParameterization;
        private Queue<object> _valueQueue = _emptyQuery;

        public OracleQueryNodeCompiledQuery(QueryNodeBuilder queryBuilder)
        {
            _queryBuilder = queryBuilder;
        }

        public override string SqlText
        {
            get
            {
                if (_sqlText == null)
                {
                    var queryBuilder = new OracleQueryStringBuilder();
                    // The build is given a copy of the value queue and may consume it.
                    _queryBuilder.Build(queryBuilder, _suppressParameterization, new Queue<object>(_valueQueue));
                    _sqlText = queryBuilder.ToString();
                    // The parameters come from the same build as the text, so they always match
                    // the cached SQL.
                    _dbParameters = queryBuilder.Parameters;
                }

                return _sqlText;
            }
        }

        public override IEnumerable<DatabaseParameter> Parameters => OracleParameters;

        internal override IEnumerable<OracleDatabaseParameter> OracleParameters => _dbParameters ?? Enumerable.Empty<OracleDatabaseParameter>();

        public override bool IsSuppressedParameterization => _suppressParameterization;

        public override CompiledQuery DeepCopy()
        {
            // An empty queue is replaced by the shared one instead of a new copy.
            var queue = _valueQueue.Any() ? new Queue<object>(_valueQueue) : _emptyQuery;
            return new OracleQueryNodeCompiledQuery(_queryBuilder)
            {
                _valueQueue = queue,
                _suppressParameterization = _suppressParameterization,
            };
        }

        public override CompiledQuery SuppressParameterization()
        {
            var result = (OracleQueryNodeCompiledQuery)DeepCopy();
            result._suppressParameterization = true;
            return result;
        }

        public override void SetParameterValues(IEnumerable<object> values)
        {
            Guard.VerifyArgumentNotNull(values);
            _valueQueue = new Queue<object>(values);
            // Clearing the text forces the next SqlText read to rebuild the query with the new
            // values.
            _sqlText = null;
        }
    }
}
