/*
 * Pairs a root CompiledQuery with a copy flag and a QueryId, chooses which query object runs, and
 * opens a Debug timed log entry for it. ExecutionContext passes no copying and no parameters, so
 * the root itself runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    internal class LoggedCompiledQuery
    {
        private CompiledQuery _rootCompiledQuery;
        private bool _needsCopied;
        private QueryId _queryId;

        internal LoggedCompiledQuery (CompiledQuery rootCompiledQuery, bool needsCopied, QueryId queryId)
        {
            this._rootCompiledQuery = rootCompiledQuery;
            this._needsCopied = needsCopied;
            this._queryId = queryId;
        }

        internal IDisposable GetTimedLogger(string dataSourceName, Logger logger, CompiledQuery executionCompiledQuery)
        {
            IDisposable timedLogger = null;
            // Returns null when Debug is off, skipping SQL rendering and hashing.
            if (logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug)) {
                string sqlTextToLog = GetSqlToLog(executionCompiledQuery);
                long queryId = this._queryId.GetQueryId(executionCompiledQuery, this._needsCopied);
                timedLogger = logger.BeginTimedLogger(Microsoft.Extensions.Logging.LogLevel.Debug, DatabaseLoggingEvents.SQL, dataSourceName, sqlTextToLog, queryId);
            }

            return timedLogger;
        }

        internal virtual string GetSqlToLog(CompiledQuery executionCompiledQuery)
        {
            string sqlTextToLog;
            if (executionCompiledQuery.IsSuppressedParameterization) {
                sqlTextToLog = executionCompiledQuery.SqlText;
            } else {
                // Logs a literalized copy, with parameter values written into the SQL text, while
                // the query that runs keeps its parameters.
                sqlTextToLog = executionCompiledQuery.SuppressParameterization().SqlText;
            }
            return sqlTextToLog;
        }

        internal CompiledQuery GetCompiledQuery(IEnumerable<object> parameters, bool suppressedParameterization)
        {
            CompiledQuery executionCompiledQuery;
            // The copy flag without suppression gives a deep copy; suppression gives the
            // literalized query whatever the copy flag; otherwise the shared root is used as is.
            if (this._needsCopied && !suppressedParameterization) {
                executionCompiledQuery = this._rootCompiledQuery.DeepCopy();
            } else if (suppressedParameterization) {
                executionCompiledQuery = this._rootCompiledQuery.SuppressParameterization();
            } else {
                executionCompiledQuery = this._rootCompiledQuery;
            }
            // Any() requires a non-null sequence; when the root was chosen, setting values changes
            // that shared root query.
            if (parameters.Any()) {
                executionCompiledQuery.SetParameterValues(parameters);
            }

            return executionCompiledQuery;
        }


    }
}
