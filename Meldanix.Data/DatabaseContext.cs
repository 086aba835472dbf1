using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Meldanix.Data.DataOperation;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Database;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;
using Microsoft.Extensions.Logging;

namespace Meldanix.Data
{
    /// <summary>
    /// Provides API for running input queries against the related database
    /// </summary>
    public class DatabaseContext : IDatabaseContext, IDisposable
    {
        /// <summary>
        /// Holds the sustained connection; while it is open every command reuses it instead of
        /// creating and disposing one per call.
        /// </summary>
        private DatabaseConnection _connection;
        private string _dataSourceName;
        private DatabaseProperties _databaseProperties;
        private DatabaseTransaction _transaction;
        private ConnectionStringSettings _connectionString;
        private readonly DatabaseContextOptions _dbContextOptions;
        /// <summary>
        /// Raw flag; read it through isUsingExternalTransaction, which clears it once the assigned
        /// transaction is no longer open.
        /// </summary>
        private bool _isUsingExternalTransaction;

        // Required to avoid changing inheritable library and breaking binary compatibility
        /// <summary>Initializes a new instance of the <see cref="DatabaseContext" /> class.</summary>
        protected DatabaseContext()
        {
        }

        /// <summary>
        /// Object to be used for establishing and maintaining a connection to a database
        /// using a specified dataSourceName.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public DatabaseContext(string dataSourceName)
            : this(dataSourceName, new DatabaseContextOptions())
        {
        }

        /// <summary>
        /// Object to be used for establishing and maintaining a connection to a database
        /// using a specified dataSourceName with provided options.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="options"></param>
        public DatabaseContext(string dataSourceName, DatabaseContextOptions options)
        {
            Guard.VerifyArgumentNotNull(options);
            _dataSourceName = dataSourceName;
            _dbContextOptions = options;
        }

        /// <summary>
        /// Creates a new instance of <see cref="DatabaseContext" /> for a given
        /// <see cref="ConnectionStringSettings" /> using default options.
        /// </summary>
        /// <param name="connectionString">
        /// One of the <see cref="System.Configuration.ConnectionStringsSection.ConnectionStrings" />
        /// registered.
        /// </param>
        public DatabaseContext(ConnectionStringSettings connectionString)
            : this(connectionString, new DatabaseContextOptions())
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="DatabaseContext" /> for a given
        /// <see cref="ConnectionStringSettings" /> using default options.
        /// </summary>
        /// <param name="connectionString">
        /// One of the <see cref="System.Configuration.ConnectionStringsSection.ConnectionStrings" />
        /// registered.
        /// </param>
        /// <param name="options">
        /// Options for how this <see cref="DatabaseContext" /> will behave
        /// </param>
        public DatabaseContext(ConnectionStringSettings connectionString, DatabaseContextOptions options)
        {
            Guard.VerifyArgumentNotNull(options);
            _connectionString = connectionString;
            // A null settings object leaves the data source name null, and DatabaseProperties then
            // throws on first use.
            _dataSourceName = _connectionString?.Name;
            _dbContextOptions = options;
        }

        /// <summary>
        /// Builds a new wrapper on every access when options carry a logger, so callers that need
        /// it several times take it once into a local.
        /// </summary>
        internal Logger Logger =>
            _dbContextOptions == null || _dbContextOptions.Logger == null
                ? Logger.Instance
                : new Logger(_dbContextOptions.Logger);

        /// <summary>
        /// Executes the Query.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <param name="parameters"></param>
        /// <returns>The DataObjects from the result of the query.</returns>
        public virtual IEnumerable<AggregateDataObject> Execute(IQuery query, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(query, "query");

            // Only queries built as SelectAPI and FluentInterfaceQuery are accepted; any other
            // IQuery implementation fails these casts with InvalidCastException.
            LoaderInformation queryLoaderInformation = ((SelectAPI) query).LoaderInformation;
            var loader = new ProvidersAggregateDataObjectLoader(
                queryLoaderInformation.ProvidersAggregateDataObject,
                queryLoaderInformation.ProjectedColumns,
                Logger);

            LoggedCompiledQuery loggedCompiledQuery = ((FluentInterfaceQuery) query).GetLoggedCompiledQuery(DatabaseProperties);
            CompiledQuery compiledQuery = loggedCompiledQuery.GetCompiledQuery(parameters,
                query.SuppressParameterization);
            // The reader is not closed here; the loader consumes it, and outside a transaction or
            // sustained connection the connection is only released through the reader, since
            // ExecuteReader closes it on failure only.
            DatabaseReader executeReader = ExecuteReader(loggedCompiledQuery, compiledQuery);
            return loader.Load(executeReader);
        }

        /// <summary>
        /// Executes the input modifier query.
        /// </summary>
        /// <param name="query">The modifier query.</param>
        /// <param name="parameters"></param>
        /// <returns>The number of rows affected</returns>
        public virtual long Execute(IModifierQuery query, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(query, nameof(query));
            // Unlike the select overloads, a null parameter array is rejected here rather than
            // passed on to compilation.
            Guard.VerifyArgumentNotNull(parameters, nameof(parameters));
            LoggedCompiledQuery loggedCompiledQuery = ((FluentInterfaceQuery) query).GetLoggedCompiledQuery(DatabaseProperties);
            CompiledQuery compiledQuery = loggedCompiledQuery.GetCompiledQuery(parameters, query.SuppressParameterization);
            return ExecuteNonQuery(loggedCompiledQuery, compiledQuery);
        }

        /// <summary>
        /// Executes the Query.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <param name="parameters"></param>
        /// <returns>DataTable holding the result of the query.</returns>
        public virtual DataTable ExecuteDataTable(IQuery query, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(query, "query");

            return executeProviders(query, new DataTableObjectLoader(query.ProjectedColumns, Logger), parameters);
        }

        /// <summary>
        /// Executes the Query.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <param name="parameters"></param>
        /// <returns>DataSet holding the result of the query.</returns>
        public virtual DataSet ExecuteDataSet(IQuery query, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(query, "query");

            return executeProviders(query, new DataSetObjectLoader(query.ProjectedColumns, Logger), parameters);
        }

        /// <summary>
        /// Executes the Query.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <param name="parameters"></param>
        /// <returns>number of records that would be returned by this query</returns>
        public virtual long ExecuteCount(IQuery query, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(query, "query");

            var selectQueryBuilder = ((SelectAPI) query).SelectBuilder;
            // Runs a separately built count query, so the caller's projection and loader are not
            // used; the count is read from the first cell of the first row.
            SelectQueryData countQuery = selectQueryBuilder.BuildCountQuery();
            var loggedCompiledQuery = new LoggedCompiledQuery(
                countQuery.SelectQuery.CompileQuery(DatabaseProperties.CreateQueryBuilderProvider()), false,
                new QueryId());
            CompiledQuery executionCompiledQuery = loggedCompiledQuery.GetCompiledQuery(parameters,
                query.SuppressParameterization);
            DatabaseReader dataReaderFromDatabase = ExecuteReader(loggedCompiledQuery, executionCompiledQuery);
            var loader = new DataTableObjectLoader(countQuery.LoaderInformation.ProjectedColumns, Logger);
            // Drivers return the count as different numeric types, so it is converted with the
            // invariant culture rather than cast directly.
            return Convert.ToInt64(loader.Load(dataReaderFromDatabase).Rows[0].ItemArray[0],
                CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Executes the Query.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <param name="placeholderValues"></param>
        /// <returns>IValueCurator which holds the result of the query, and exposes value curation api (Disposable! - wrap in using statement)</returns>
        public virtual IDisposableResults ExecuteDataReader(IQuery query, params object[] placeholderValues)
        {
            Guard.VerifyArgumentNotNull(query, "query");

            // The as-cast yields null for a non-SelectAPI query, which surfaces as a
            // NullReferenceException on the next access rather than an InvalidCastException.
            LoaderInformation queryLoaderInformation = (query as SelectAPI).LoaderInformation;
            var loader = new ProvidersDisposableResultsLoader(
                DatabaseProperties.DataSourceName,
                queryLoaderInformation.ProvidersAggregateDataObject,
                queryLoaderInformation.ProjectedColumns,
                Logger);

            // The returned results hold the reader and, outside a transaction, its connection, so
            // the caller must dispose them.
            return executeProviders(query, loader, placeholderValues);
        }

        /// <summary>
        /// Runs a stored procedure on SQL Server only and returns its output values by name; the
        /// connection is closed afterwards unless a transaction or sustained connection owns it.
        /// </summary>
        public virtual IDictionary<string, object> ExecuteStoredProcedure(string storedProcedureName,
            params object[] parameterValues)
        {
            Guard.StringIsNotNullOrEmpty(storedProcedureName, nameof(storedProcedureName));
            DatabaseConnection connection = null;
            IDictionary<string, object> resultValue = null;
            try
            {
                connection = GetConnection();
                DatabaseTransaction transaction = GetTransaction();
                // The provider check comes after the connection is obtained, so the finally block
                // still closes it when the provider is wrong.
                if (DatabaseProperties.DatabaseProvider != DatabaseProvider.MSSqlServer)
                {
                    throw new InvalidOperationException("Incorrect database provider");
                }

                var databaseCommand = createProviderCommand(connection, transaction);
                var schemaSvc = this.CreateSchemaServices();
                // Procedure metadata is cached per database properties, so schema services are
                // only queried on a cache miss.
                var sp = DatabaseProperties.StoreProcedureCache.GetStoredProcedure(storedProcedureName, schemaSvc);
                databaseCommand.PrepareCommand(sp, parameterValues);
                using (getTimedLogger(DataSourceName, Logger, sp))
                {
                    resultValue = RepeatableExecution.Execute(databaseCommand.ExecuteStoredProcedure, databaseCommand,
                        Logger);
                }
            }
            finally
            {
                closeConnection(connection);
            }

            return resultValue;
        }

        /// <summary>
        /// Returns null when debug logging is off; a using block accepts null, so no timing or
        /// query id generation is done in that case.
        /// </summary>
        private static IDisposable getTimedLogger(string dataSourceName, Logger logger, StoredProcedure storedProcedure)
        {
            return logger.IsEnabled(LogLevel.Debug)
                ? logger.BeginTimedLogger(LogLevel.Debug, DatabaseLoggingEvents.SQL, dataSourceName,
                    storedProcedure.Name, QueryId.GenerateQueryId(storedProcedure.Name))
                : null;
        }

        /// <summary>
        /// Oracle counterpart of ExecuteStoredProcedure that returns an open reader; the connection
        /// is left open on success because the reader still needs it, so the caller must dispose
        /// the reader.
        /// </summary>
        public virtual IDataReader ExecuteStoredProcedureReader(string storedProcedureName,
            params object[] parameterValues)
        {
            Guard.StringIsNotNullOrEmpty(storedProcedureName, nameof(storedProcedureName));
            Guard.VerifyArgumentNotNull(parameterValues, nameof(parameterValues));
            DatabaseConnection connection = null;
            IDataReader resultOValue = null;

            try
            {
                connection = GetConnection();
                DatabaseTransaction transaction = GetTransaction();
                if (DatabaseProperties.DatabaseProvider != DatabaseProvider.Oracle)
                {
                    throw new InvalidOperationException("Incorrect database provider");
                }

                var databaseCommand = createProviderCommand(connection, transaction);
                var schemaSvc = this.CreateSchemaServices();
                var sp = DatabaseProperties.StoreProcedureCache.GetStoredProcedure(storedProcedureName, schemaSvc);
                databaseCommand.PrepareCommand(sp, parameterValues);
                using (getTimedLogger(DataSourceName, Logger, sp))
                {
                    resultOValue = RepeatableExecution.Execute(databaseCommand.ExecuteStoredProcedureReader,
                        databaseCommand,
                        Logger);
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("An error occurred when executing stored procedure: {0}", exception);
                closeConnection(connection);
                resultOValue?.Dispose();
                throw;
            }

            return resultOValue;
        }

        /// <summary>
        /// Inserts a dataObject's values into a table.
        /// </summary>
        /// <param name="dataObject">DataObject to insert into table.</param>
        /// <param name="overrideMaxNumKey"></param>
        /// <param name="failOnConstraintViolation">False to have a unique constraint violation give false instead of an exception.</param>
        /// <returns>True if the insert statement succeeded; otherwise false.</returns>
        /// <exception cref="Meldanix.Data.DataObjectException" />
        public virtual bool Insert<T>(T dataObject, bool overrideMaxNumKey = false, bool failOnConstraintViolation = true) where T : DataObject
        {
            Guard.VerifyArgumentNotNull(dataObject);

            var insertBuilder = new InsertBuilder(dataObject);
            InsertQuery insertQuery = insertBuilder.Build();
            InsertQueryBuilder providerInsertQueryBuilder =
                DatabaseProperties.CreateQueryBuilderProvider().CreateInsertQueryBuilder();
            var loggedCompiledQuery =
                new LoggedCompiledQuery(
                    insertQuery.CompileInsert(DatabaseProperties.IdentityProvider, providerInsertQueryBuilder,
                        overrideMaxNumKey, DataSourceName), false, new QueryId());
            // The insert values are already inside the compiled statement, so no placeholder
            // values are supplied.
            CompiledQuery executionCompiledQuery = loggedCompiledQuery.GetCompiledQuery(Enumerable.Empty<object>(), false);
            // A zero row count is reported as failure and leaves the object marked new and dirty,
            // so it can be retried as an insert.
            bool success;
            try
            {
                success = ExecuteNonQuery(loggedCompiledQuery, executionCompiledQuery) != 0;
            }
            catch (Meldanix.Data.Exceptions.DatabaseException exception) when (!failOnConstraintViolation && exception.ContainsNativeErrorCode(Meldanix.Data.Exceptions.DatabaseExceptionCode.UniqueConstraintViolated))
            {
                success = false;
            }
            if (success)
            {
                IDataState dataState = dataObject;
                dataState.IsNew = false;
                dataState.IsDirty = false;
            }

            return success;
        }

        /// <summary>
        /// Inserts an IEnumerable of dataObject values into a db.
        /// </summary>
        /// <param name="dataObjects">IEnumerable of DataObjects to be used to for bulk insert into db</param>
        /// <param name="overrideMaxNumKey"></param>
        /// <param name="duplicateKeyIsError">False to skip the rows whose key is already present instead of failing: each row is then inserted on its own.</param>
        /// <returns>True if the insert was a success otherwise false</returns>
        public virtual bool BulkInsert<T>(IEnumerable<T> dataObjects, bool overrideMaxNumKey = false, bool duplicateKeyIsError = true) where T : DataObject, new()
        {
            Guard.VerifyArgumentNotNull(dataObjects);

            if (!duplicateKeyIsError)
            {
                foreach (T dataObject in dataObjects)
                {
                    Insert(dataObject, overrideMaxNumKey, failOnConstraintViolation: false);
                }
                return true;
            }

            // The first element supplies the table mapping for the whole batch, so all elements
            // are expected to map to the same table; an empty sequence is rejected.
            var genericDataObject = (DataObject) dataObjects.FirstOrDefault();

            if (genericDataObject == null)
                throw new InvalidOperationException("List of dataObject must contain at least one record");

            var insertBuilder = new InsertBuilder(genericDataObject);
            InsertQuery insertQuery = insertBuilder.Build();

            bool insertAllDataObjects;
            InsertQueryBuilder providerInsertQueryBuilder =
                DatabaseProperties.CreateQueryBuilderProvider().CreateInsertQueryBuilder();
            // The sequence may be enumerated again below to reset state flags, so a lazily
            // produced sequence must yield the same objects each time.
            IEnumerable<CompiledQuery> compiledQueries =
                    insertQuery.CompileBulkInsert(dataObjects, DatabaseProperties.IdentityProvider,
                        providerInsertQueryBuilder,
                        overrideMaxNumKey, DataSourceName);
            // Inside an existing transaction the caller decides on commit or rollback; otherwise a
            // local transaction is used, and leaving it uncommitted on failure undoes the rows
            // already inserted when it is disposed.
            if (HasOpenTransaction)
            {
                insertAllDataObjects = executeNonQueries(compiledQueries);
            }
            else
            {
                using (DatabaseTransaction transaction = BeginTransaction())
                {
                    insertAllDataObjects = executeNonQueries(compiledQueries);
                    if (insertAllDataObjects)
                        transaction.Commit();
                }
            }

            if (insertAllDataObjects)
            {
                foreach (T dataObject in dataObjects)
                {
                    IDataState dataState = dataObject;
                    dataState.IsNew = false;
                    dataState.IsDirty = false;
                }
            }

            return insertAllDataObjects;
        }

        /// <summary>
        /// Stops at the first statement that affects zero rows: later statements are skipped, not
        /// executed, and false is returned. An empty sequence returns true.
        /// </summary>
        private bool executeNonQueries(IEnumerable<CompiledQuery> compiledQueries)
        {
            bool executionSuccess = true;
            foreach (CompiledQuery compiledQuery in compiledQueries)
            {
                // The loop keeps enumerating after a failure without executing, so a lazily
                // compiled sequence still runs to its end.
                if (!executionSuccess) continue;
                var loggedCompiledQuery = new LoggedCompiledQuery(compiledQuery, false, new QueryId());
                CompiledQuery loggedStatement = loggedCompiledQuery.GetCompiledQuery(Enumerable.Empty<object>(), false);
                executionSuccess = ExecuteNonQuery(loggedCompiledQuery, loggedStatement) != 0;
            }

            return executionSuccess;
        }

        /// <summary>
        /// Updates a row within a table by comparing the DataObject's values to the primary key/primary where clause values within the table.
        /// </summary>
        /// <param name="dataObject">DataObject to update in table.</param>
        /// <returns>Number of rows successfully updated in table.</returns>
        /// <exception cref="Meldanix.Data.DataObjectException" />
        public virtual long Update<T>(T dataObject) where T : DataObject
        {
            Guard.VerifyArgumentNotNull(dataObject);

            // Table definition lookup comes before query creation so an unmapped type fails before
            // anything is sent to the database.
            var tableDefinition = TableDefinitionManager.GetTableDefinition(dataObject, false);
            var loggedCompiledQuery = new LoggedCompiledQuery(
                ProvidersDataObjectUpdate.Instance.CreateUpdateQuery(dataObject, tableDefinition,
                        DatabaseProperties.IdentityProvider, Logger)
                    .CompiledQuery(DatabaseProperties.CreateQueryBuilderProvider()), false, new QueryId());
            CompiledQuery executionCompiledQuery = loggedCompiledQuery.GetCompiledQuery(Enumerable.Empty<object>(), false);
            long rowsAffected = ExecuteNonQuery(loggedCompiledQuery, executionCompiledQuery);
            // Only IsDirty is cleared on success; IsNew is left as it is.
            if (rowsAffected > 0L)
            {
                dataObject.IsDirty = false;
            }

            return rowsAffected;
        }

        /// <summary>
        /// Deletes rows from a table using the primary key/primary where clause values that are set on the input DataObject.
        /// </summary>
        /// <param name="dataObject">DataObject used to map to the table where the primary key/primary where clauses are compared to this DataObject's values.</param>
        /// <returns>Number of rows affected from deletion.</returns>
        /// <exception cref="Meldanix.Data.DataObjectException" />
        public virtual long Delete<T>(T dataObject) where T : DataObject
        {
            Guard.VerifyArgumentNotNull(dataObject);

            var tableDefinition = TableDefinitionManager.GetTableDefinition(dataObject, false);
            var loggedCompiledQuery = new LoggedCompiledQuery(
                ProvidersDataObjectDelete.Instance.CreateDeleteQuery(dataObject, tableDefinition, Logger)
                    .CompiledQuery(DatabaseProperties.CreateQueryBuilderProvider()), false, new QueryId());
            CompiledQuery executionCompiledQuery = loggedCompiledQuery.GetCompiledQuery(Enumerable.Empty<object>(), false);
            return ExecuteNonQuery(loggedCompiledQuery, executionCompiledQuery);
        }

        /// <summary>
        /// Gets the current time including timezone from the database.
        /// </summary>
        /// <returns>The current dateTime from the database using the current connection.</returns>
        public virtual DateTimeOffset GetDatabaseDateTimeOffset()
        {
            var databaseTimeInformation = getDatabaseTimeInformation();
            // The cache keeps the database time information per data source name, so the database
            // is not queried on every call; the current local time is passed to estimate the
            // database's time from it.
            var estimatedDatabaseTime = DatabaseTimeCache.GetDatabaseTimeInfo(_dataSourceName,
                databaseTimeInformation,
                DateTimeOffset.Now);
            return estimatedDatabaseTime.GetDatabaseTime(DateTimeOffset.Now);
        }

        /// <summary>
        /// Creates the database services used to read the database time.
        /// </summary>
        /// <returns>The database services for this context.</returns>
        private DatabaseServices getDatabaseTimeInformation()
        {
            return DatabaseProperties.CreateDatabaseManagementProvider()
                .CreateDatabaseServices(new ExecutionContext(this));
        }
        /// <summary>
        /// Begins the Transaction, this needs to the root and it also needs to be disposed no means of getting out of this
        /// other than calling Dispose()
        /// </summary>
        public virtual DatabaseTransaction BeginTransaction()
        {
            // Nesting is not supported: a second begin while any transaction, including an
            // external one, is open throws.
            if (inOpenTransaction)
            {
                throw new InvalidOperationException("Cannot begin a new transaction when another is in use");
            }

            DatabaseConnection connection = null;
            try
            {
                connection = GetConnection();
                // When a sustained connection is active, the transaction does not take ownership
                // of it, so disposing the transaction leaves the sustained connection open.
                _transaction = connection.CreateTransaction(!inSustainedConnection);
                isUsingExternalTransaction = false;
            }
            catch
            {
                // Closes a connection created for this call only; a sustained connection survives
                // because closeConnection skips it while it is open.
                closeConnection(connection);
                throw;
            }

            return _transaction;
        }

        /// <summary>
        /// Explicitly establishes a connection that is isolated from connections created
        /// through the Connection Manager. You must call <c>Dispose()</c> when you're
        /// finished with the sustained connection.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Connection has already been sustained or the connection has already been
        /// sustained through an external transaction via a call to
        /// <c>UseTransaction(DatabaseTransaction)</c>.
        /// </exception>
        /// <seealso cref="UseTransaction(DatabaseTransaction)" />
        /// <returns>An IDisposable object that must be disposed of to free the connection.</returns>
        public virtual IDisposable ObtainSustainedConnection()
        {
            if (inSustainedConnection)
            {
                throw new InvalidOperationException("Connection has already been sustained.");
            }

            if (isUsingExternalTransaction)
            {
                throw new InvalidOperationException(
                    "Connection has already been sustained through an external transaction");
            }

            // Inside an open transaction GetConnection returns the transaction's connection, which
            // becomes the sustained one here.
            _connection = GetConnection();
            // Unhooked after the connection is obtained, so a failure in GetConnection leaves the
            // transaction intact.
            if (inOpenTransaction)
            {
                // because we need to use the sustained connection, unhook it from
                // our transaction. We unhook it here though so if there's a failure
                // serving up the sustained connection it's safe
                _transaction.Connection = null;
            }

            return _connection;
        }

        /// <summary>Releases the sustained connection, if this context holds one.</summary>
        public void Dispose()
        {
            _connection?.Dispose();
            _connection = null;
        }

        /// <summary>
        /// Assigns an externally-managed DatabaseTransaction for use. This is helpful when multiple
        /// connection strings within an ensemble must participate within a single transaction.
        /// </summary>
        /// <param name="txn">A DatabaseTransaction to be managed by this DatabaseContext</param>
        /// <exception cref="System.ArgumentNullException">txn is <c>null</c></exception>
        /// <exception cref="System.InvalidOperationException">
        /// DatabaseContext is inside an open transaction, or is using a Sustained Connection.
        /// </exception>
        /// <example>
        /// <code source="..\UnitTests\Meldanix.Data.Unit.Tests\DataSourceSpecific\Postgres\PostgresDtsTest.cs" region="TransfersDifferentVendorsTest" />
        /// </example>
        public virtual void UseTransaction(DatabaseTransaction txn)
        {
            Guard.VerifyArgumentNotNull(txn);
            Guard.VerifyArgumentNotNull(txn.DbTransaction);
            // Both checks guard against replacing state this context already manages; an owned
            // transaction would otherwise be orphaned undisposed.
            if (inOpenTransaction)
            {
                throw new InvalidOperationException(
                    "Cannot assign ownership of a DbTransaction when another is in use");
            }

            if (inSustainedConnection)
            {
                throw new InvalidOperationException(
                    "A transaction cannot be assigned while the DatabaseContext is in a Sustained Connection.");
            }

            _transaction = txn;
            isUsingExternalTransaction = true;
            // These checks run after the transaction is stored, so a failure here leaves the
            // context holding the transaction with the external flag set.
            Guard.VerifyArgumentNotNull(txn.DbTransaction.Connection);
            Guard.VerifyArgumentNotFalse(txn.DbTransaction.Connection.State != ConnectionState.Closed, "State");
        }

        /// <summary>
        /// Assigns a non-dto externally-managed DatabaseTransaction for use. This is helpful when multiple
        /// connection strings within an ensemble must participate within a single transaction.
        /// </summary>
        /// <param name="txn">A DbTransaction intended to be participate within this context.</param>
        /// <exception cref="System.ArgumentNullException">txn is <c>null</c></exception>
        /// <exception cref="System.InvalidOperationException">
        /// DatabaseContext is inside an open transaction, or is using a Sustained Connection.
        /// </exception>
        /// <exception cref="System.ArgumentException">txn is an unsupported type.</exception>
        /// <seealso cref="UseTransaction(DatabaseTransaction)" />
        /// <example>
        /// Here's an example using System.Data.SqlClient.SqlTransaction, which you can substitute
        /// with your own provider.
        /// <code>
        ///    using (DatabaseContext context = new DatabaseContext("source"))
        ///    using (SqlConnection connection = new SqlConnection(context.ConnectionString))
        ///    {
        ///        connection. Open();
        ///        using (SqlTransaction someTransaction = connection.BeginTransaction())
        ///        {
        ///            context.UseTransaction(someTransaction);
        ///
        ///            // do some work
        ///            using (context.ObtainSustainedConnection())
        ///            { ... }
        ///
        ///            context.Insert(dataObject);
        ///
        ///            someTransaction.Commit();
        ///        }
        ///    }
        /// </code>
        /// </example>
        public virtual void UseTransaction(DbTransaction txn)
        {
            Guard.VerifyArgumentNotNull(txn, nameof(txn));

            // The provider wraps the raw transaction; an unsupported transaction type is rejected
            // by the provider.
            DatabaseTransaction tx = DatabaseProperties.CreateDatabaseOperationProvider().UseTransaction(txn);

            UseTransaction(tx);
        }

        /// <summary>
        /// Uses the current transaction or sustained connection when present, otherwise a fresh
        /// connection that is always closed in finally.
        /// </summary>
        internal virtual long ExecuteNonQuery(LoggedCompiledQuery loggedCompiledQuery, CompiledQuery executionCompiledQuery)
        {
            DatabaseConnection dataConnection = null;
            long resultValue;
            try
            {
                dataConnection = GetConnection();
                DatabaseTransaction transaction = GetTransaction();
                var commandExec = createProviderCommand(dataConnection, transaction);
                commandExec.PrepareCommand(executionCompiledQuery);
                using (loggedCompiledQuery.GetTimedLogger(DataSourceName, Logger, executionCompiledQuery))
                {
                    resultValue =
                        RepeatableExecution.Execute(commandExec.ExecuteNonQuery, commandExec, Logger);
                }
            }
            finally
            {
                closeConnection(dataConnection);
            }

            return resultValue;
        }

        internal virtual DatabaseReader ExecuteReader(LoggedCompiledQuery loggedCompiledQuery, CompiledQuery executionCompiledQuery)
        {
            DatabaseConnection connection = null;
            DatabaseReader dataReader = null;

            try
            {
                connection = GetConnection();
                DatabaseTransaction transaction = GetTransaction();
                var commandExec = createProviderCommand(connection, transaction);
                commandExec.PrepareCommand(executionCompiledQuery);
                using (loggedCompiledQuery.GetTimedLogger(DataSourceName, Logger, executionCompiledQuery))
                {
                    // On success the connection is not closed here, because the reader still reads
                    // through it; disposing the reader is expected to release it.
                    dataReader = RepeatableExecution.Execute(commandExec.ExecuteDataReader, commandExec, Logger);
                }
            }
            catch (Exception)
            {
                dataReader?.Dispose();
                closeConnection(connection);
                throw;
            }

            return dataReader;
        }

        internal virtual T ExecuteScalar<T>(LoggedCompiledQuery loggedCompiledQuery, CompiledQuery executionCompiledQuery)
        {
            object resultValue;
            DatabaseConnection connection = null;
            try
            {
                connection = GetConnection();
                var transaction = GetTransaction();
                var commandExec = createProviderCommand(connection, transaction);
                commandExec.PrepareCommand(executionCompiledQuery);
                using (loggedCompiledQuery.GetTimedLogger(DataSourceName, Logger, executionCompiledQuery))
                {
                    resultValue = RepeatableExecution.Execute(commandExec.ExecuteScalar, commandExec, Logger);
                }
            }
            finally
            {
                closeConnection(connection);
            }

            // A driver may return a different numeric type or DBNull; a direct match skips
            // conversion, anything else goes through ChangeType with invariant culture.
            if (resultValue is T convertedValue)
            {
                return convertedValue;
            }

            try
            {
                // A null or DBNull result cannot be converted to a value type and ends up as the
                // InvalidCastException below.
                return (T) Convert.ChangeType(resultValue, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new InvalidCastException(
                    "The result of ExecuteScalar could not be returned as type of '" + typeof(T).FullName + "'.", e);
            }
        }

        private T executeProviders<T>(IQuery query, DataLoader<T> loader, object[] parameters)
        {
            LoggedCompiledQuery loggedCompiledQuery = ((FluentInterfaceQuery) query).GetLoggedCompiledQuery(DatabaseProperties);
            CompiledQuery compiledQuery = loggedCompiledQuery.GetCompiledQuery(parameters, query.SuppressParameterization);
            DatabaseReader executeReader = ExecuteReader(loggedCompiledQuery, compiledQuery);
            return loader.Load(executeReader);
        }

        internal DatabaseProperties DatabaseProperties
        {
            get
            {
                // Resolved lazily on first use and then kept for the life of this context; a
                // name-only context looks up registered properties, a settings object adds them if
                // needed.
                if (_databaseProperties == null)
                {
                    DatabaseProperties dbProp;
                    if (_dataSourceName != null && _connectionString == null)
                    {
                        dbProp = DatabasePropertiesCache.GetDatabaseProperties(_dataSourceName);
                    }
                    else if (_connectionString != null)
                    {
                        dbProp = DatabasePropertiesCache.GetOrAddDatabaseProperties(_connectionString);
                    }
                    else
                    {
                        throw new InvalidOperationException("DatabaseContext is not properly initialized");
                    }

                    _databaseProperties = dbProp;
                }

                return _databaseProperties;
            }
            set => _databaseProperties = value;
        }

        /// <summary>
        /// True only while the sustained connection is still open; disposing it clears the
        /// sustained state without resetting the field.
        /// </summary>
        private bool inSustainedConnection
        {
            get { return _connection != null && _connection.Connection != null && _connection.Connection.State != ConnectionState.Closed; }
        }

        private bool isUsingExternalTransaction
        {
            get
            {
                // Clears the flag once the external transaction has ended, so a later sustained
                // connection is not refused by stale state.
                if (_isUsingExternalTransaction && inOpenTransaction)
                    return true;
                _isUsingExternalTransaction = false;
                return false;
            }
            set => _isUsingExternalTransaction = value;
        }

        /// <summary>
        /// Treated as open while the underlying transaction still has a connection; after commit or
        /// dispose the connection is dropped and this turns false.
        /// </summary>
        private bool inOpenTransaction
        {
            get { return _transaction != null && _transaction.DbTransaction != null && _transaction.DbTransaction.Connection != null; }
        }

        private DatabaseCommand createProviderCommand(DatabaseConnection connection, DatabaseTransaction transaction)
        {
            DatabaseCommand databaseCommand =
                DatabaseProperties.CreateDatabaseOperationProvider().CreateCommand(connection, transaction);
            databaseCommand.SetTimeout(_dbContextOptions.CommandTimeout);
            // With a shared connection the command must not close it when its reader closes, so
            // the provider's default behaviour is replaced with Default.
            if (inSustainedConnection || inOpenTransaction)
            {
                databaseCommand.CommandBehavior = CommandBehavior.Default;
            }

            return databaseCommand;
        }

        /// <summary>
        /// Order matters: a sustained connection wins over the transaction's connection, matching
        /// ObtainSustainedConnection unhooking the transaction.
        /// </summary>
        internal DatabaseConnection GetConnection()
        {
            if (inSustainedConnection)
            {
                return _connection;
            }

            if (inOpenTransaction)
            {
                return _transaction.Connection;
            }

            return DatabaseProperties.CreateDatabaseOperationProvider().CreateWithLogging(Logger, _dataSourceName);
        }

        internal DatabaseTransaction GetTransaction()
        {
            if (inOpenTransaction)
            {
                return _transaction;
            }

            return null;
        }

        /// <summary>
        /// Connections owned by a transaction or sustained connection are left open; any other
        /// connection is disposed, and a null one is ignored.
        /// </summary>
        private void closeConnection(DatabaseConnection connection)
        {
            // Close the connection only if not in  sustained connection
            if (!inOpenTransaction && !inSustainedConnection)
            {
                connection?.Dispose();
            }
        }

        /// <summary>
        /// Provides access to the datasource name.
        /// </summary>
        public virtual string DataSourceName
        {
            get
            {
                // Registers the settings with the cache so the name can later resolve to them,
                // even before DatabaseProperties is first read.
                if (_databaseProperties == null && _connectionString != null)
                {
                    DatabasePropertiesCache.AddConnectionString(_connectionString);
                }

                return _dataSourceName;
            }
            protected set => _dataSourceName = value;
        }

        /// <summary>
        /// Checks if there is an open connection
        /// </summary>
        public bool HasOpenConnection => inSustainedConnection || inOpenTransaction;

        /// <summary>
        /// Checks if there is an open transaction
        /// </summary>
        public bool HasOpenTransaction => inOpenTransaction;
    }
}
