using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Runs compiled queries through a DatabaseContext. Every call gets its own QueryId, so ids are
    /// never cached across calls.
    /// </summary>
    public class ExecutionContext
    {
        private DatabaseContext _databaseContext;
        public virtual bool HasOpenTransaction => _databaseContext.HasOpenTransaction;
        /// <summary>
        /// For derived types, such as test doubles, that override every virtual member. The base
        /// members would otherwise fail on a null context.
        /// </summary>
        protected ExecutionContext() { }

        internal ExecutionContext(DatabaseContext databaseContext)
        {
            _databaseContext = databaseContext;
        }

        /// <summary>
        /// A null query is rejected before any copy is made or anything is logged.
        /// </summary>
        public virtual DatabaseReader ExecuteReader(CompiledQuery compiledQuery)
        {
            Guard.VerifyArgumentNotNull(compiledQuery, nameof(compiledQuery), null);
            var loggedCompiledQuery = getLoggedCompiledQuery(compiledQuery);
            var executionCompiledQuery = getExecutionCompiledQuery(loggedCompiledQuery);

            return _databaseContext.ExecuteReader(loggedCompiledQuery, executionCompiledQuery);
        }

        /// <summary>
        /// No values are supplied and parameterization is not suppressed, so the query runs with
        /// the values it already holds.
        /// </summary>
        private static CompiledQuery getExecutionCompiledQuery(LoggedCompiledQuery loggedCompiledQuery)
        {
            return loggedCompiledQuery.GetCompiledQuery(Enumerable.Empty<object>(), false);
        }

        private static LoggedCompiledQuery getLoggedCompiledQuery(CompiledQuery compiledQuery)
        {
            // Passing needsCopied false means the caller's query object itself is executed.
            return new LoggedCompiledQuery(compiledQuery, false, new QueryId());
        }

        public virtual T ExecuteScalar<T>(CompiledQuery compiledQuery)
        {
            Guard.VerifyArgumentNotNull(compiledQuery, nameof(compiledQuery), null);
            var loggedCompiledQuery = getLoggedCompiledQuery(compiledQuery);
            var executionCompiledQuery = getExecutionCompiledQuery(loggedCompiledQuery);

            return _databaseContext.ExecuteScalar<T>(loggedCompiledQuery, executionCompiledQuery);
        }

        public virtual long ExecuteNonQuery(CompiledQuery compiledQuery)
        {
            Guard.VerifyArgumentNotNull(compiledQuery, nameof(compiledQuery), null);
            var loggedCompiledQuery = getLoggedCompiledQuery(compiledQuery);
            var executionCompiledQuery = getExecutionCompiledQuery(loggedCompiledQuery);
            return _databaseContext.ExecuteNonQuery(loggedCompiledQuery, executionCompiledQuery);
        }

        /// <summary>
        /// Use this overload when the SQL or its values must not appear in logs. The override text
        /// is logged in their place.
        /// </summary>
        public virtual long ExecuteNonQuery(CompiledQuery compiledQuery, string overrideLoggedQuery)
        {
            Guard.VerifyArgumentNotNull(compiledQuery, nameof(compiledQuery), null);
            var loggedCompiledQuery = new SensitiveLoggedCompiledQuery(compiledQuery, false, new QueryId(), overrideLoggedQuery);
            var executionCompiledQuery = getExecutionCompiledQuery(loggedCompiledQuery);

            return _databaseContext.ExecuteNonQuery(loggedCompiledQuery, executionCompiledQuery);
        }

        /// <summary>
        /// Bulk inserts a collection of objects derived from DataObject into its underlying table.
        /// No duplication checks on the itemnum are performed so this is usually only used when inserting new objects
        /// into the database.
        /// </summary>
        /// <typeparam name="T">The type of objects to bulk insert.</typeparam>
        /// <param name="data">Database objects to bulk insert.</param>
        public virtual bool BulkInsert<T>(IEnumerable<T> data, bool overrideMaxnumKeys) where T : DataObject, new()
        {
            Guard.VerifyArgumentNotNull(data, nameof(data), null);
            return _databaseContext.BulkInsert<T>(data, overrideMaxnumKeys);
        }

        /// <summary>
        /// Opens a database transaction to be explicitly committed or rolled back after one or more
        /// database operations are performed.
        /// </summary>
        public virtual DatabaseTransaction BeginTransaction()
        {
            return _databaseContext.BeginTransaction();
        }
    }
}
