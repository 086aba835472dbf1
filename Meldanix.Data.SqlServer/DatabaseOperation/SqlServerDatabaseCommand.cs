/*
 * Runs SQL Server commands behind the provider's DatabaseCommand surface. A PrepareCommand
 * overload either loads SQL text and parameters from a compiled query or hands the SqlCommand to a
 * stored procedure to set up, and the execute methods then run it. Each execute method first
 * checks IsPrepared. It rethrows any SqlException as SqlServerDatabaseException, keeping the same
 * message and the original exception as the inner one. Readers are wrapped by the injected
 * DatabaseReaderFactory, so the configuration decides which reader type callers receive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    /// <summary>
    ///     Wrapper around a SqlCommand object
    /// </summary>
    internal sealed class SqlServerDatabaseCommand : DatabaseCommand
    {
        /// <summary>
        /// Chooses the DatabaseReader wrapper for each SqlDataReader this command opens.
        /// </summary>
        private DatabaseReaderFactory _databaseReaderFactory;
        
        internal SqlServerDatabaseCommand(SqlCommand cmd, DatabaseReaderFactory databaseReaderFactory)
            : base(cmd)
        {
            SqlCommand = cmd;
            _databaseReaderFactory = databaseReaderFactory;
        }

        internal SqlCommand SqlCommand { get; private set; }

        /// <summary>
        /// With CloseConnection, closing the returned reader also closes the underlying
        /// SqlConnection, so the connection stays open only as long as the reader does.
        /// </summary>
        public override CommandBehavior CommandBehavior { get; set; } = CommandBehavior.CloseConnection;

        public override void PrepareCommand(CompiledQuery query)
        {
            SqlServerCompiledQuery compiledQuery;
            // Guard yields the query typed as SqlServerCompiledQuery in compiledQuery, and the SQL
            // text and parameters below are read only from that typed value.
            Guard.VerifyType(query, nameof(query), out compiledQuery);

            SqlCommand.CommandType = CommandType.Text;
            SqlCommand.CommandText = compiledQuery.SqlText;
            // Parameters are appended to whatever the SqlCommand's collection already holds.
            foreach (var databaseParameter in compiledQuery.SqlParameters)
            {
                SqlCommand.Parameters.Add(databaseParameter.SqlParameter);
            }
        }

        /// <summary>
        ///     Executes the command
        /// </summary>
        /// <returns></returns>
        public override int ExecuteNonQuery()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException("PrepareCommand must be called before ExecuteNonQuery can be used");
            }

            try
            {
                return SqlCommand.ExecuteNonQuery();
            }
            catch (SqlException exception)
            {
                throw new SqlServerDatabaseException(exception.Message, exception);
            }
        }

        public override void SetTimeout(int seconds)
        {
            SqlCommand.CommandTimeout = seconds;
        }

        public override object ExecuteScalar()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException("PrepareCommand must be called before ExecuteScalar can be used");
            }

            try
            {
                return SqlCommand.ExecuteScalar();
            }
            catch (SqlException exception)
            {
                throw new SqlServerDatabaseException(exception.Message, exception);
            }
        }

        public override DatabaseReader ExecuteDataReader()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException(
                    "PrepareCommand must be called before ExecuteDataReader can be used");
            }

            try
            {
                // The reader opens with the current CommandBehavior property, so a caller who
                // changes it before this call changes what closing the reader does.
                var reader = SqlCommand.ExecuteReader(CommandBehavior);
                return _databaseReaderFactory.Create(reader);
            }
            catch (SqlException exception)
            {
                throw new SqlServerDatabaseException(exception.Message, exception);
            }
        }

        public override void PrepareCommand(StoredProcedure procedure, object[] parameterValues)
        {
            SqlServerStoredProcedure sqlProcedure;
            Guard.VerifyType(procedure, nameof(procedure), out sqlProcedure);
            // The procedure itself fills the SqlCommand from the supplied values; this command
            // only lends it its SqlCommand.
            sqlProcedure.PrepareCommand(SqlCommand, parameterValues);
        }

        public override IDictionary<string, object> ExecuteStoredProcedure()
        {
            // Going through ExecuteNonQuery applies the same prepared check and exception wrapping
            // before any output values are read.
            ExecuteNonQuery();

            // Names are compared case-insensitively, so "@Total" and "@total" are one key, and a
            // second Add under either name throws.
            var parameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < SqlCommand.Parameters.Count; i++)
            {
                var parameter = SqlCommand.Parameters[i];
                if (parameter != null && parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Output)
                {
                    parameterValues.Add(parameter.ParameterName, parameter.Value);
                }
            }
            return parameterValues;
        }

        public override IDataReader ExecuteStoredProcedureReader()
        {
            throw new NotImplementedException("ExecuteStoredProcedureReader Not supported in SQLServer");
        }
    }
}
