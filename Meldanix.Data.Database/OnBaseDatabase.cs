/*
 * Runs stored procedures, scalar queries, non-queries and readers against one configured database
 * through an ADO.NET provider factory for SQL Server, Oracle or ODBC, retrying statements that hit
 * a deadlock. The constructor picks the factory once from DatabaseProperties, and every later
 * command is created from it and given a timeout set in minutes. Calls made without a caller
 * transaction open a connection (or reuse the sustained one) and bind the command to a new
 * transaction in createImplicitTransaction. They then run it through RepeatableExecution, which
 * translates provider errors and retries on deadlock. Stored procedure names are first passed
 * through GetQualifiedName, which asks the server to quote or validate them. Connections are
 * closed after each call unless a sustained connection is set; readers instead close their
 * connection when the reader is closed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Consider using DatabaseContext
    /// </summary>
    [Obsolete("Consider using DatabaseContext")]
    public sealed class OnBaseDatabase
    {
        /// <summary>
        /// Static, so a single cache is shared by every instance and every thread that uses this
        /// class; ExecuteStoredProcedure fills command parameters from it by procedure name.
        /// </summary>
        private static ParameterCache _parameterCache = new ParameterCache();
        /// <summary>
        /// Chosen once in setupDbProviderFactory and never changed; every command, parameter and
        /// connection this class builds comes from it, so its concrete type decides which
        /// provider-specific branch runs.
        /// </summary>
        private DbProviderFactory _dbProviderFactory;
        /// <summary>
        /// When non-null, OpenConnection hands this connection back instead of opening one, and the
        /// execute methods skip closing it, so its lifetime belongs to whoever set it.
        /// </summary>
        private DbConnection _sustainedConnection;
        private DatabaseProperties _dbProperties;
        /// <summary>
        /// Stored in minutes, not seconds; setCommandTimeOut multiplies by 60, so the default 5
        /// becomes a 300-second CommandTimeout.
        /// </summary>
        private int _sqlCommandTimeout = 5; // 5 minutes

        /// <summary>
        /// Requires non-null properties; an unsupported provider makes setupDbProviderFactory
        /// throw, so an instance never exists without a factory.
        /// </summary>
        internal OnBaseDatabase(DatabaseProperties properties)
        {
            Guard.VerifyArgumentNotNull(properties);
            setupDbProviderFactory(properties);
        }

        /// <summary>
        /// Setting this switches the instance into sustained mode: every later OpenConnection
        /// returns this object, and nothing here closes it.
        /// </summary>
        internal DbConnection SustainedConnection
        {
#pragma warning disable 618  // Obsolete
            get { return _sustainedConnection; }
#pragma warning restore 618  //Obsolete
            set { _sustainedConnection = value; }
        }

        /// <summary>
        /// Write-only and in minutes; it affects only commands created after it is set, for example
        /// 2 gives 120 seconds on the next command, while existing commands keep their timeout.
        /// </summary>
        internal int SqlCommandTimeout
        {
            set { _sqlCommandTimeout = value; }
        }

        /// <summary>
        /// Consider using DatabaseContext.HasOpenConnection
        /// </summary>
        [Obsolete("Consider using DatabaseContext.HasOpenConnection")]
        public bool IsSustainedConnection
        {
            get { return this._sustainedConnection != null; }
        }

        /// <summary>
        /// Also stores the properties, so Properties and _dbProperties are both filled only through
        /// this call.
        /// </summary>
        private void setupDbProviderFactory(DatabaseProperties props)
        {
            _dbProperties = props;

            // ODBC is checked before the provider, so an ODBC data source gets OdbcFactory
            // whatever its DatabaseProvider is.
            if (_dbProperties.IsODBC)
            {
                _dbProviderFactory = OdbcFactory.Instance;
            }
            else
            {
                switch (_dbProperties.DatabaseProvider)
                {
                    case DatabaseProvider.SqlServer:
                        _dbProviderFactory = SqlClientFactory.Instance;
                        break;
                    case DatabaseProvider.Oracle:
                        _dbProviderFactory = OracleClientFactory.Instance;
                        break;
                    default:
                        // Only SQL Server and Oracle have native factories here; any other
                        // provider without ODBC fails at construction.
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Consider using DatabaseContext.ExecuteStoredProcedureReader
        /// </summary>
        [Obsolete("Consider using DatabaseContext.ExecuteStoredProcedureReader")]
        public IDataReader ExecuteStoredProcedureReader(string storedProcedureName,
            params object[] parameterValues)
        {
            // Returns a reader over the ref cursor that the Oracle procedure returns; the cursor
            // is bound as the first parameter and the supplied values follow in argument order.
            Guard.StringIsNotNullOrEmpty(storedProcedureName, nameof(storedProcedureName));

            // The provider must be Oracle even on the ODBC path, because the command shape below
            // assumes the procedure's first argument is an output cursor.
            if (Properties.DatabaseProvider != DatabaseProvider.Oracle)
            {
                throw new InvalidOperationException("Incorrect database provider");
            }

            var command = _dbProviderFactory.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            setCommandTimeOut(command);

            // This runs its own query through ExecuteScalar (except on ODBC), so it opens and
            // closes a connection before this command is used.
            storedProcedureName = GetQualifiedName(storedProcedureName);
            using (command)
            {
                // With OdbcFactory the call is written in ODBC escape syntax and bound by
                // position; otherwise the native Oracle client is used with
                // CommandType.StoredProcedure.
                if (_dbProviderFactory is OdbcFactory)
                {
#pragma warning disable 618  // Obsolete
                    var refCur = _dbProviderFactory.CreateParameter() as OdbcParameter;
#pragma warning restore 618
                    // One placeholder per value plus one for the leading output parameter; for two
                    // values and a procedure named X, the text is {call X(?,?,?)}.
                    command.CommandText = string.Format("{{call {0}({1})}}",
                        storedProcedureName,
                        string.Join(",", Enumerable.Repeat("?", parameterValues.Length + 1)));

                    // The leading output is bound as a 2000-character Char on ODBC, taking the
                    // first placeholder, so it must be added before any input.
                    refCur.OdbcType = OdbcType.Char;
                    refCur.ParameterName = string.Empty;
                    refCur.Size = 2000;
                    refCur.Direction = ParameterDirection.Output;
                    refCur.SourceColumnNullMapping = true;
                    refCur.Precision = 0;
                    refCur.Scale = 0;
                    refCur.SourceColumn = string.Empty;
                    refCur.SourceVersion = DataRowVersion.Default;
                    refCur.Value = DBNull.Value;
                    command.Parameters.Add(refCur);

                    // Each value becomes an unnamed input parameter in order, its ODBC type and
                    // size derived from the runtime value; the ? placeholders match by position
                    // only.
                    var parameterCount = parameterValues.Length;

                    for (var i = 0; i < parameterCount; i++)
                    {
                        refCur = _dbProviderFactory.CreateParameter() as OdbcParameter;
                        refCur.OdbcType = DBUtils.GetOdbcTypeFromObjectType(Properties,
                            parameterValues[i],
                            out int length);
                        refCur.ParameterName = string.Empty;
                        refCur.Size = length;
                        refCur.Direction = ParameterDirection.Input;
                        refCur.SourceColumnNullMapping = true;
                        refCur.Precision = 0;
                        refCur.Scale = 0;
                        refCur.SourceColumn = string.Empty;
                        refCur.SourceVersion = DataRowVersion.Default;
                        refCur.Value = parameterValues[i];
                        command.Parameters.Add(refCur);
                    }
                }
                else
                {
                    // The native client sends just the qualified name with
                    // CommandType.StoredProcedure and no call syntax.
                    command.CommandText = storedProcedureName;

                    var refCur = _dbProviderFactory.CreateParameter() as OracleParameter;
                    // RefCursor as the first, output-direction parameter is what lets
                    // ExecuteReader return the cursor's rows as a data reader.
                    refCur.OracleDbType = OracleDbType.RefCursor;
                    refCur.ParameterName = string.Empty;
                    refCur.Size = 2000;
                    refCur.Direction = ParameterDirection.Output;
                    refCur.SourceColumnNullMapping = true;
                    refCur.Precision = 0;
                    refCur.Scale = 0;
                    refCur.SourceColumn = string.Empty;
                    refCur.SourceVersion = DataRowVersion.Default;
                    refCur.Value = DBNull.Value;
                    command.Parameters.Add(refCur);

                    var parameterCount = parameterValues.Length;

                    // Names stay empty, so binding depends on order: ODP.NET binds by position
                    // unless BindByName is set, which this command never sets.
                    for (var i = 0; i < parameterCount; i++)
                    {
                        refCur = _dbProviderFactory.CreateParameter() as OracleParameter;
                        // Types here are DbType values derived from the runtime object; Precision
                        // and Scale are left at their defaults, unlike the ODBC branch.
                        refCur.DbType = DBUtils.GetDbTypeFromObjectType(Properties,
                          parameterValues[i],
                            out int length);
                        refCur.ParameterName = string.Empty;
                        refCur.Size = length;
                        refCur.Direction = ParameterDirection.Input;
                        refCur.SourceColumnNullMapping = true;
                        refCur.SourceColumn = string.Empty;
                        refCur.SourceVersion = DataRowVersion.Default;
                        refCur.Value = parameterValues[i];
                        command.Parameters.Add(refCur);
                    }
                }

                // ExecuteReader opens the connection and transaction; the returned reader closes
                // the connection when closed unless a sustained connection is in use.
                var commandBuilder = new LoggableCommandBuilder(command);
                return ExecuteReader(commandBuilder);
            }
        }

        /// <summary>
        /// Converts the minute-based setting to seconds, the unit DbCommand.CommandTimeout uses.
        /// </summary>
        private void setCommandTimeOut(DbCommand command)
        {
            command.CommandTimeout = _sqlCommandTimeout * 60;
        }

        /// <summary>
        /// Consider using DatabaseContext.ExecuteStoredProcedure
        /// </summary>
        [Obsolete("Consider using DatabaseContext.ExecuteStoredProcedure")]
        public IEnumerable<OutputParameter> ExecuteStoredProcedure(string storedProcedureName,
            params object[] parameterValues)
        {
            // Runs a SQL Server procedure with positional values and returns every Output and
            // InputOutput parameter after execution, in the order the parameters appear on the
            // command.
            Guard.StringIsNotNullOrEmpty(storedProcedureName, "storedProcedureName");

            // Only SQL Server is accepted, including for ODBC data sources whose provider is SQL
            // Server.
            if (Properties.DatabaseProvider != DatabaseProvider.SqlServer)
            {
                throw new InvalidOperationException("Incorrect database provider");
            }

            if (_parameterCache == null)
            {
                _parameterCache = new ParameterCache();
            }

            StringBuilder objBuilder = new StringBuilder();

            var command = _dbProviderFactory.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            setCommandTimeOut(command);

            // Qualifies the name first because the cache key and the command text both use the
            // quoted form.
            storedProcedureName = GetQualifiedName(storedProcedureName);
            using (command)
            {
                // The parameter list comes from the cache rather than from the caller, so the
                // values array must line up with the procedure's parameter order.
                _parameterCache.SetParameters(this, command, storedProcedureName);

                // A count mismatch is rejected before any value is assigned, so a short values
                // array cannot cause an index error in the loop below.
                if (!sameNumberOfParametersAndValues(command, parameterValues))
                {
                    throw new InvalidOperationException(
                        "The number of parameters does not match number of values for stored procedure.");
                }

                if (command is OdbcCommand)
                {
                    objBuilder.AppendFormat("{{call {0}({1})}}",
                        storedProcedureName,
                        string.Join(",", Enumerable.Repeat("?", command.Parameters.Count)));
                }
                else
                {
                    objBuilder.Append(storedProcedureName);
                }

                var paramCount = command.Parameters.Count;

                // Value i goes to parameter i by position; null is turned into DBNull.Value, since
                // a null Value is not sent as SQL NULL.
                for (int i = 0; i < paramCount; i++)
                {
                    IDataParameter parameterToConsider = command.Parameters[i];
                    object paramValue = parameterValues[i];

                    //  Values generally get set before you call any DbParameter methods to 
                    //  discover what parameters are needed for the DB command.
                    //  Our DBUtilities AddParameter method supports these semantics.
                    //  However, we also reuse the parameter information from one call to the next.
                    //  So need to clear previous runs' values for each of these parameters.
                    command.Parameters[parameterToConsider.ParameterName].Value =
                        (paramValue == null) ? DBNull.Value : paramValue;
                }

                var commandBuilder = new LoggableCommandBuilder(command);
                // Runs through the implicit-transaction path, so the connection is closed
                // afterwards unless sustained, but parameter values stay readable on the command.
                ExecuteNonQuery(commandBuilder);

                var parameters = new List<OutputParameter>();

                var countOfParameters = command.Parameters.Count;

                // we now need to find all the parameters whose value may have been filled
                // with server-side data or who may have their value modified by the server-side
                // call we just did.
                for (int i = 0; i < countOfParameters; i++)
                {
                    DbParameter param = command.Parameters[i];

                    // Input and ReturnValue parameters are skipped, so a procedure's return code
                    // is not among the results; an empty list means the procedure has no output
                    // parameters.
                    if ((param != null) &&
                        ((param.Direction == ParameterDirection.InputOutput) || (param.Direction == ParameterDirection.Output)))
                    {
                        // Add the parameter to the parms list if the direction of the 
                        // parameter was input-only/output or input/output.
                        parameters.Add(new OutputParameter(param.ParameterName, param.Value));
                    }
                }

                return parameters;
            }
        }

        /// <summary>
        /// Returns the name as the server formats it; on ODBC it is returned untouched with no
        /// round trip.
        /// </summary>
        internal string GetQualifiedName(string storedProcName)
        {
            if (_dbProviderFactory is OdbcFactory)
            {
                return storedProcName;
            }

            if (Properties.DatabaseProvider == DatabaseProvider.SqlServer)
            {
                // A separate command, so quoting uses its own connection and transaction through
                // ExecuteScalar and never touches the caller's command.
                DbCommand quoteNameCommand = _dbProviderFactory.CreateCommand();
                DbParameter spParam = _dbProviderFactory.CreateParameter();
                const string PARAM_NAME = "@storedProc";
                spParam.ParameterName = PARAM_NAME;

                // The name part is passed as a parameter instead of being concatenated, so the
                // server sees it only as data to quote.
                quoteNameCommand.CommandText = "SELECT QUOTENAME(" + PARAM_NAME + ")";
                quoteNameCommand.Parameters.Add(spParam);
                // Each dot-separated part is quoted in its own round trip; dbo.GetItems becomes
                // [dbo].[GetItems] after two queries and is joined back with dots.
                string[] objectNameFormatted = storedProcName.Split('.');
                List<string> objectNameQuoted = new List<string>();
                // The same command and parameter are reused, and only the Value changes between
                // iterations.
                foreach (string objectName in objectNameFormatted)
                {
                    var commandBuilder = new LoggableCommandBuilder(quoteNameCommand);
                    spParam.Value = objectName;
                    // QUOTENAME returns NULL for input over 128 characters, and Convert.ToString
                    // turns that DBNull into an empty string in the result.
                    objectNameQuoted.Add(Convert.ToString(ExecuteScalar(commandBuilder)));
                }
                return string.Join(".", objectNameQuoted);
            }
            else if (Properties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                DbCommand quoteNameCommand = _dbProviderFactory.CreateCommand();
                DbParameter spParam = _dbProviderFactory.CreateParameter();

                const string PARAM_NAME = ":storedProc";
                spParam.ParameterName = PARAM_NAME;
                spParam.Value = storedProcName;

                // DBMS_ASSERT.QUALIFIED_SQL_NAME returns the whole dotted name if it is a valid
                // qualified SQL name and raises an error otherwise, so Oracle needs only one round
                // trip.
                quoteNameCommand.CommandText = "SELECT DBMS_ASSERT.QUALIFIED_SQL_NAME(" +
                    PARAM_NAME + ") FROM DUAL";
                quoteNameCommand.Parameters.Add(spParam);
                var commandBuilder = new LoggableCommandBuilder(quoteNameCommand);
                return Convert.ToString(ExecuteScalar(commandBuilder));
            }
            else
            {
                // Reached only for a non-ODBC factory whose provider is neither SQL Server nor
                // Oracle, which the constructor already prevents.
                throw new InvalidOperationException("Incorrect database provider");
            }
        }

        /// <summary>
        /// Consider using DatabaseContext.ObtainSustainedConnection
        /// </summary>
        [Obsolete("Consider using DatabaseContext.ObtainSustainedConnection")]
        public DbConnection OpenConnection()
        {
            // In sustained mode the same open connection is shared, and callers must not close it.
            if (IsSustainedConnection)
            {
                return SustainedConnection;
            }

            DbConnection connection = null;

            try
            {
                // A fresh connection belongs to the caller, who must close it; the execute methods
                // here do so in their finally blocks.
                connection = _dbProviderFactory.CreateConnection();

                connection.ConnectionString = _dbProperties.ConnectionStringSettings.ConnectionString;

                connection.Open();
            }
            catch
            {
                // If Open fails the half-built connection is closed before the exception
                // propagates, so no connection object is left open.
                if (connection != null)
                {
                    connection.Close();
                }
                throw;
            }

            return connection;
        }

        /// <summary>
        /// Builds a text command with the configured timeout but no connection; one of the execute
        /// methods attaches the connection later through prepareCommand.
        /// </summary>
        internal LoggableCommandBuilder CreateTextCommandBuilder(string commandText)
        {
            Guard.StringIsNotNullOrEmpty(commandText, "commandText");

            var command = _dbProviderFactory.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = commandText;
            setCommandTimeOut(command);
            return new LoggableCommandBuilder(command).SetCommandText(commandText);
        }

        /// <summary>
        /// Runs a command in its own implicit transaction and returns the first column of the first
        /// row.
        /// </summary>
        internal object ExecuteScalar(LoggableCommandBuilder commandBuilder)
        {
            Guard.VerifyArgumentNotNull(commandBuilder);

            DbConnection connection = null;
            DbTransaction transaction = null;
            try
            {
#pragma warning disable 612
                (connection, transaction) = createImplicitTransaction(commandBuilder);
#pragma warning restore 612
                return doExecuteScalar(commandBuilder.Build());
            }
            finally
            {
                // The transaction is disposed here rather than in createImplicitTransaction
                // because that method hands it back to this caller.
                if (transaction != null)
                {
                    transaction.Dispose();
                }

                // Closed even when the command throws, but never in sustained mode, where the
                // connection outlives this call.
                if ((connection != null) && (!IsSustainedConnection))
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// The caller owns the transaction and its connection, so nothing is closed or disposed
        /// here.
        /// </summary>
        internal object ExecuteScalar(LoggableCommandBuilder commandBuilder,
            DbTransaction transaction)
        {
            prepareCommand(commandBuilder, transaction);

            return doExecuteScalar(commandBuilder.Build());
        }

        /// <summary>
        /// Mirrors ExecuteScalar but returns the provider's affected-row count; the same close
        /// rules apply.
        /// </summary>
        internal int ExecuteNonQuery(LoggableCommandBuilder commandBuilder)
        {
            DbConnection connection = null;
            DbTransaction transaction = null;

            try
            {
#pragma warning disable 612
                (connection, transaction) = createImplicitTransaction(commandBuilder);
#pragma warning restore 612
                return doExecuteNonQuery(commandBuilder.Build());
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }

                if ((connection != null) && (!IsSustainedConnection))
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the open connection and transaction that the builder is now bound to; callers
        /// dispose the transaction and close the connection when not sustained.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability",
            "CA2000:Dispose objects before losing scope",
            Justification = "The returned transaction is disposed by the caller.")]
        private (DbConnection,DbTransaction) createImplicitTransaction(LoggableCommandBuilder commandBuilder)
        {
            DbConnection connection = null;
            DbTransaction transaction = null;

            try
            {
                connection = OpenConnection();
                // ReadUncommitted is used only when the provider's behavior object says it is
                // supported; otherwise ReadCommitted.
                transaction = connection.BeginTransaction(DatabaseBehavior.SupportsReadUncommittedTransactions
                    ? IsolationLevel.ReadUncommitted
                    : IsolationLevel.ReadCommitted
                );

                // The builder is bound to the transaction's connection and the transaction, so the
                // later Build produces a command that is already enlisted.
                prepareCommand(commandBuilder, transaction);

                // The commit happens here, before the caller executes the built command.
                transaction.Commit();
            }
            catch(Exception)
            {
                // On any failure the transaction, if begun, is disposed before the rethrow;
                // nothing is returned, so callers see null for both values in their finally
                // blocks.
                transaction?.Dispose();
                throw;
            }
            return (connection, transaction);
        }

        /// <summary>
        /// Caller-supplied transaction variant; the command joins that transaction, and neither it
        /// nor its connection is closed here.
        /// </summary>
        internal int ExecuteNonQuery(LoggableCommandBuilder commandBuilder, DbTransaction transaction)
        {
            prepareCommand(commandBuilder, transaction);

            return doExecuteNonQuery(commandBuilder.Build());
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "N/A")]
        internal IDataReader ExecuteReader(LoggableCommandBuilder commandBuilder)
        {
            // Starts true when this call owns the connection; it is cleared once the reader
            // exists, so the finally block closes the connection only if opening the reader
            // failed.
            var connClosedInternally = !IsSustainedConnection;

            DbConnection connection = null;
            IDataReader returnReader = null;

            try
            {
                (connection, _) = createImplicitTransaction(commandBuilder);

                // CloseConnection hands the connection's lifetime to the reader, so closing the
                // reader closes the connection this call opened; a sustained connection gets
                // Default and stays open.
                CommandBehavior behavior = connClosedInternally ?
                    CommandBehavior.CloseConnection :
                    CommandBehavior.Default;

                returnReader = doExecuteReader(commandBuilder.Build(), behavior);
                // From here on the reader owns the connection, so the finally block must leave it
                // open.
                connClosedInternally = false;
            }
            finally
            {
                if (connClosedInternally && connection != null)
                {
                    connection.Close();
                }
            }
            return returnReader;
        }

        /// <summary>
        /// The reader runs inside the caller's transaction with Default behavior, so closing it
        /// leaves the caller's connection open.
        /// </summary>
        internal IDataReader ExecuteReader(LoggableCommandBuilder commandBuilder,
            DbTransaction transaction)
        {
            prepareCommand(commandBuilder, transaction);

            return doExecuteReader(commandBuilder.Build(), CommandBehavior.Default);
        }

        /// <summary>
        /// Adds one input parameter to the builder, adjusting its type for the configured provider.
        /// </summary>
        internal void AddParameter(LoggableCommandBuilder commandBuilder,
            string parameterName,
            DbType dbType,
            long size,
            object value)
        {
            Guard.StringIsNotNullOrEmpty(parameterName, nameof(parameterName));

            var param = _dbProviderFactory.CreateParameter();

            // Oracle with carets doesn't process the params correctly
            if (!string.IsNullOrEmpty(parameterName))
            {
                param.ParameterName = parameterName;
            }

            Guard.VerifyArgumentNotNull(param);

            param.DbType = dbType;
            // Convert.ToInt32 throws OverflowException for a size above int.MaxValue instead of
            // truncating it.
            param.Size = Convert.ToInt32(size);
            param.Direction = ParameterDirection.Input;
            param.IsNullable = true;
            param.SourceColumn = string.Empty;
            param.SourceVersion = DataRowVersion.Default;

            // null becomes DBNull.Value, and a DateTimeOffset is reduced to its clock time with
            // the offset dropped: 10:30 at +02:00 is sent as 10:30 with no offset.
            if (value == null)
            {
                param.Value = DBNull.Value;
            }
            else if (value.GetType() == typeof(DateTimeOffset))
            {
                param.Value = ((DateTimeOffset)value).DateTime;
            }
            else
            {
                param.Value = value;
            }

            // Provider-specific type fixes run after DbType is set, because they read or override
            // the provider type that setting DbType inferred.
            if (_dbProperties.DatabaseProvider == DatabaseProvider.SqlServer)
            {
                if (_dbProperties.IsODBC)
                {
                    // Microsoft Recommends explicitly setting the scale when using the datetime2(7) type via ODBC
                    if (dbType == DbType.DateTime || dbType == DbType.DateTime2)
                    {
#pragma warning disable 618  // Obsolete
                        // Scale 7 gives a DateTime or DateTime2 parameter sent through ODBC seven
                        // fractional-second digits.
                        if (param is OdbcParameter odbcParameter)
#pragma warning restore 618  //Obsolete
                        {
                            odbcParameter.Scale = 7;
                        }
                    }
                }
                else
                {
                    // With SupportsUnicode false, the national string types SqlClient infers
                    // (DbType.String gives NVarChar, DbType.StringFixedLength gives NChar) are
                    // swapped for their single-byte counterparts.
                    if (!_dbProperties.SupportsUnicode && (dbType == DbType.String || dbType == DbType.StringFixedLength))
                    {
                        if (param is SqlParameter sqlParam)
                        {
                            if (sqlParam.SqlDbType == SqlDbType.NChar)
                            {
                                sqlParam.SqlDbType = SqlDbType.Char;
                            }
                            else if (sqlParam.SqlDbType == SqlDbType.NText)
                            {
                                sqlParam.SqlDbType = SqlDbType.Text;
                            }
                            else if (sqlParam.SqlDbType == SqlDbType.NVarChar)
                            {
                                sqlParam.SqlDbType = SqlDbType.VarChar;
                            }
                        }
                    }
                }
            }
            else if (!_dbProperties.IsODBC && _dbProperties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                // Native Oracle only: date-time parameters are forced to OracleDbType.Date
                // whatever the Unicode setting.
                if (dbType == DbType.DateTime || dbType == DbType.DateTime2)
                {
                    if (param is OracleParameter oracleParameter)
                    {
                        oracleParameter.OracleDbType = OracleDbType.Date;
                    }
                }
                else if (!_dbProperties.SupportsUnicode)
                {
                    if (dbType == DbType.String || dbType == DbType.StringFixedLength)
                    {
                        if (param is OracleParameter)
                        {
                            var oracleParam = param as OracleParameter;
                            if (oracleParam.OracleDbType == OracleDbType.NChar)
                            {
                                oracleParam.OracleDbType = OracleDbType.Char;
                            }
                            else if (oracleParam.OracleDbType == OracleDbType.NClob)
                            {
                                oracleParam.OracleDbType = OracleDbType.Clob;
                            }
                            else if (oracleParam.OracleDbType == OracleDbType.NVarchar2)
                            {
                                oracleParam.OracleDbType = OracleDbType.Varchar2;
                            }
                        }
                    }
                }
            }

            // The parameter is added to the builder last, so every adjustment above is in place
            // before it joins the command.
            commandBuilder.AddParameter(param);
        }

        /// <summary>
        /// True when the command already holds exactly one parameter per value; the guards throw on
        /// a null command or array instead of returning false.
        /// </summary>
        private bool sameNumberOfParametersAndValues(DbCommand command, object[] values)
        {
            Guard.VerifyArgumentNotNull(command);
            Guard.VerifyArgumentNotNull(values);

            var valueCount = values.Length;

            return command.Parameters.Count == valueCount;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Need to account for multiple database providers.")]
        internal void DiscoverParameters(DbCommand command)
        {
            DbConnection conn = null;
            try
            {
                conn = OpenConnection();

                // A throwaway command with the same type, text and timeout is used, so the server
                // lookup does not disturb the caller's command.
                var cloneCommand = _dbProviderFactory.CreateCommand();
                cloneCommand.CommandType = command.CommandType;
                cloneCommand.CommandText = command.CommandText;
                setCommandTimeOut(cloneCommand);

                using (cloneCommand)
                {
                    cloneCommand.Connection = conn;

#pragma warning disable 618  // Obsolete
                    if (Properties.IsODBC)
                    {
                        // Each provider's command builder fills cloneCommand.Parameters from the
                        // server's metadata; the cast requires the factory-created command to
                        // match the provider, which setupDbProviderFactory ensures.
                        OdbcCommandBuilder.DeriveParameters((OdbcCommand)cloneCommand);
                    }
                    else
#pragma warning restore 618  // Obsolete
                    {
                        switch (Properties.DatabaseProvider)
                        {
                            case DatabaseProvider.SqlServer:
                                SqlCommandBuilder.DeriveParameters((SqlCommand)cloneCommand);
                                break;
                            case DatabaseProvider.Oracle:
                                OracleCommandBuilder.DeriveParameters((OracleCommand)cloneCommand);
                                break;
                            default:
                                throw new InvalidOperationException("Invalid database provider");
                        }
                    }

                    // Each derived parameter is cloned rather than moved, so the copies added to
                    // command are not tied to cloneCommand's collection, which is disposed with
                    // it.
                    foreach (IDataParameter cloneParameter in cloneCommand.Parameters)
                    {
                        IDataParameter paramClone =
                            (IDataParameter)((ICloneable)cloneParameter).Clone();
                        command.Parameters.Add(paramClone);
                    }
                }
            }
            finally
            {
                // Closed even if derivation throws, unless the connection is the sustained one.
                if ((conn != null) && (!IsSustainedConnection))
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Uses the same isolation choice as createImplicitTransaction; isolation does not depend
        /// on the flag passed in.
        /// </summary>
        internal DbTransaction BeginTransaction(DbConnection connection, bool isUserTransaction)
            => connection.BeginTransaction(DatabaseBehavior.SupportsReadUncommittedTransactions
                    ? IsolationLevel.ReadUncommitted
                    : IsolationLevel.ReadCommitted
            );

        /// <summary>
        /// The three do-methods differ only in the call and result type; each runs the command
        /// through RepeatableExecution with this database's properties.
        /// </summary>
        private object doExecuteScalar(ILoggableCommand command)
        {
            RepeatableExecution<object>.Execute(() => command.ExecuteScalar(), command, _dbProperties, out object result);
            return result;
        }

        private int doExecuteNonQuery(ILoggableCommand command)
        {
            RepeatableExecution<int>.Execute(() => command.ExecuteNonQuery(), command, _dbProperties, out int result);
            return result;
        }

        private IDataReader doExecuteReader(ILoggableCommand command, CommandBehavior cmdBehavior)
        {
            RepeatableExecution<IDataReader>.Execute(() => command.ExecuteReader(cmdBehavior), command, _dbProperties, out IDataReader result);
            return result;
        }

        /// <summary>
        /// Binds the builder to a connection; both arguments must be non-null.
        /// </summary>
        private static void prepareCommand(LoggableCommandBuilder commandBuilder,
            DbConnection connection)
        {
            Guard.VerifyArgumentNotNull(commandBuilder);
            Guard.VerifyArgumentNotNull(connection);

            commandBuilder.SetConnection(connection);
        }

        /// <summary>
        /// Binds the builder to the transaction's own connection before the transaction itself, so
        /// both always come from the same connection.
        /// </summary>
        private static void prepareCommand(LoggableCommandBuilder commandBuilder,
            DbTransaction transaction)
        {
            Guard.VerifyArgumentNotNull(commandBuilder);
            Guard.VerifyArgumentNotNull(transaction);

            prepareCommand(commandBuilder, transaction.Connection);
            commandBuilder.SetTransaction(transaction);
        }

        /// <summary>
        /// Builds a new behavior object on every access; SQL Server and Oracle get their own, and
        /// any other provider falls back to DefaultImplBehavior.
        /// </summary>
        internal DbBehavior DatabaseBehavior
        {
            get
            {
                switch (Properties.DatabaseProvider)
                {
                    case DatabaseProvider.SqlServer: return new MSSqlDbBehavior(Properties);
                    case DatabaseProvider.Oracle: return new OracleDbBehavior(Properties);
                }

                return new DefaultImplBehavior(Properties);
            }
        }

        /// <summary>
        /// Consider using DatabasePropertiesCache.GetOrAddDatabaseProperties(dataSourceName)
        /// </summary>
        [Obsolete("Consider using DatabasePropertiesCache.GetOrAddDatabaseProperties(dataSourceName)")]
        public DatabaseProperties Properties
        {
            get { return _dbProperties; }
        }

        /// <summary>
        /// Consider using DatabasePropertiesCache.GetDatabaseProvider(dataSourceName)
        /// </summary>
        [Obsolete("Consider using DatabasePropertiesCache.GetDatabaseProvider(dataSourceName)")]
        public static DatabaseProvider GetDatabaseProvider(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            // Delegates to the shared properties cache, so no instance of this class is needed.
            return DatabasePropertiesCache.GetDatabaseProvider(dataSourceName);
        }

        /// <summary>
        /// Consider using DatabasePropertiesCache.GetDatabaseProperties
        /// </summary>
        [Obsolete("Consider using DatabasePropertiesCache.GetDatabaseProperties")]
        public static DatabaseProperties GetOnBaseDatabaseProperties(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            return DatabasePropertiesCache.GetDatabaseProperties(dataSourceName);
        }

        /// <summary>
        /// Removals are no longer supported.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns>False always</returns>
        [Obsolete("The removing of DatabaseProperties is no longer supported")]
        public static bool RemoveOnBaseDatabaseProperties(string dataSourceName)
        {
            return false;
        }

        /// <summary>
        /// Consider using DatabasePropertiesCache.GetDatabaseProperties
        /// </summary>
        [Obsolete("Consider using DatabasePropertiesCache.GetDatabaseProperties")]
        public static DatabaseProperties GetExternalDatabaseProperties(ConnectionStringSettings settings)
        {
            // A DatabaseContext is built from the settings only to get its DataSourceName, which
            // is then used as the cache key.
            return DatabasePropertiesCache.GetDatabaseProperties(
                new DatabaseContext(settings).DataSourceName);
        }
    }

    /// <summary>
    /// Runs a database call and retries it only when the translated error is a transaction
    /// deadlock, up to 100 attempts with a 50 ms pause between them.
    /// </summary>
    internal static class RepeatableExecution<T>
    {
        /// <summary>
        /// Total attempts, not extra retries: at most 99 pauses of 50 ms, about 4950 ms of waiting
        /// besides the calls themselves.
        /// </summary>
        private const int RETRY_ATTEMPTS = 100;
        internal static void Execute(Func<T> callback, ILoggableCommand command, DatabaseProperties databaseProperties, out T returnValue)
        {
            var commandText = command.CommandText;
            string errorMessage = null;
            string deadlockMessage = null;

            for (var i = 0; i < RETRY_ATTEMPTS; i++)
            {
                try
                {
                    // The same callback and command are invoked on every attempt, so parameters
                    // already set on the command are sent again unchanged.
                    returnValue = callback.Invoke();
                    return;
                }
                catch (Exception ex) when (ex is OdbcException || ex is SqlException || ex is OracleException)
                {
                    var databaseException = DatabaseExceptionFactory.Create(databaseProperties.DatabaseProvider, ex);

                    // Rethrow the original exception when no database exception could be created
                    if (databaseException == null)
                    {
                        // A bare throw keeps the original exception and stack trace when the
                        // factory has no translation for it.
                        throw;
                    }

                    // Any error other than a deadlock throws the translated exception on the first
                    // occurrence, without retry.
                    if (!databaseException.ContainsNativeErrorCode(DatabaseExceptionCode.TransactionDeadlocked))
                    {
                        throw databaseException;
                    }

                    // The final-failure message is built on the first deadlock and reused, so the
                    // formatting runs at most once per call.
                    if (errorMessage == null)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture,
                            "Deadlocked transaction failed for SQL Statement: {0}{1}",
                            Environment.NewLine, commandText);
                    }

                    // On the 100th attempt (i = 99) the failure is written to the error log and
                    // the translated exception is thrown instead of sleeping again.
                    if (i == RETRY_ATTEMPTS - 1) // failure
                    {
                        ErrorViewerWriter.Write(
                            0, errorMessage,
                            true, LogLevel.Error);

                        throw databaseException;
                    }

                    // The retry message is also built once and then logged on every deadlock
                    // before the pause.
                    if (deadlockMessage == null)
                    {
                        deadlockMessage = string.Format(CultureInfo.InvariantCulture,
                            "Deadlock detected - Retrying SQL statement: {0}{1}",
                            Environment.NewLine, commandText);
                    }

                    ErrorViewerWriter.Write(
                        0, deadlockMessage,
                        LogLevel.Error);

                    // A short fixed pause, not a growing one, lets the competing transaction
                    // finish before the next attempt.
                    Thread.Sleep(50);
                }
            }

            returnValue = default(T);
        }
    }
}
