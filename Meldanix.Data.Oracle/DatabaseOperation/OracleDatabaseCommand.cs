/*
 * Wraps an OracleCommand so callers can run text queries or stored procedures through the
 * provider-neutral DatabaseCommand API. A PrepareCommand overload comes first: it copies SQL text
 * and parameters from an OracleCompiledQuery, or lets an OracleStoredProcedure set up the command.
 * Each execute method throws InvalidOperationException while IsPrepared is false. OracleException
 * from execution is rethrown as OracleDatabaseException, and readers from ExecuteDataReader are
 * wrapped by the DatabaseReaderFactory supplied at construction.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    /// <summary>
    /// Oracle implementation for a database command.
    /// </summary>
    internal sealed class OracleDatabaseCommand : DatabaseCommand
    {
        #region Private Members

        private DatabaseReaderFactory _databaseReaderFactory;

        #endregion

        #region Public Methods

        /// <summary>
        /// Defaults to CloseConnection, so closing a reader returned by ExecuteDataReader or
        /// ExecuteStoredProcedureReader also closes the underlying connection. Set it before
        /// executing to change that.
        /// </summary>
        public override CommandBehavior CommandBehavior { get; set; } = CommandBehavior.CloseConnection;

        internal OracleDatabaseCommand(OracleCommand command, DatabaseReaderFactory databaseReaderFactory) : base(command)
        {
            OracleCommand = command;
            _databaseReaderFactory = databaseReaderFactory;
        }

        public OracleCommand OracleCommand { get; }

        public override void PrepareCommand(CompiledQuery query)
        {
            OracleCompiledQuery oracleQuery;
            
            // oracleQuery comes from Guard.VerifyType applied to query. The Oracle subclass is
            // needed to reach OracleParameters.
            Guard.VerifyType(query, nameof(query), out oracleQuery);

            OracleCommand.CommandType = CommandType.Text;
            OracleCommand.CommandText = oracleQuery.SqlText;
            // Parameters are appended to whatever the command's collection already holds, in the
            // order OracleParameters yields them.
            foreach (OracleDatabaseParameter oracleParam in oracleQuery.OracleParameters)
            {
                OracleCommand.Parameters.Add(oracleParam.OracleParameter);
            }
        }

        public override int ExecuteNonQuery()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException("PrepareCommand must be called before ExecuteNonQuery can be used");
            }

            try
            {
                return OracleCommand.ExecuteNonQuery();
            }
            catch (OracleException ex)
            {
                // Only OracleException is translated, and the original stays as the inner
                // exception. Any other exception passes through unchanged.
                throw new OracleDatabaseException(ex.Message, ex);
            }
        }

        public override void SetTimeout(int seconds)
        {
            OracleCommand.CommandTimeout = seconds;
        }

        public override object ExecuteScalar()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException("PrepareCommand must be called before ExecuteScalar can be used");
            }

            try
            {
                return OracleCommand.ExecuteScalar();
            }
            catch (OracleException ex)
            {
                throw new OracleDatabaseException(ex.Message, ex);
            }
        }

        public override DatabaseReader ExecuteDataReader()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException("PrepareCommand must be called before ExecuteDataReader can be used");
            }

            try
            {
                // The OracleDataReader is opened with the current CommandBehavior and handed to
                // the factory, which chooses the wrapper type.
                return _databaseReaderFactory.Create(OracleCommand.ExecuteReader(CommandBehavior));
            }
            catch (OracleException ex)
            {
                throw new OracleDatabaseException(ex.Message, ex);
            }
        }

        #endregion

        #region Stored Procedure Methods

        public override void PrepareCommand(
            StoredProcedure procedure, object[] parameters)
        {
            OracleStoredProcedure oracleProc;
            
            Guard.VerifyType(procedure, nameof(procedure), out oracleProc);

            // The stored procedure object configures OracleCommand itself from the positional
            // parameters array.
            oracleProc.PrepareCommand(OracleCommand, parameters);
        }

        public override IDictionary<string, object> ExecuteStoredProcedure()
        {
            // This overload always throws. Stored procedure results on Oracle are read only
            // through ExecuteStoredProcedureReader.
            throw new NotImplementedException("ExecuteStoredProcedure not supported on Oracle");
        }

        public override IDataReader ExecuteStoredProcedureReader()
        {
            if (!IsPrepared)
            {
                throw new InvalidOperationException("PrepareCommand must be called before ExecuteStoredProcedureReader can be used");
            }

            try
            {
                // Unlike ExecuteDataReader, the reader is returned as a plain IDataReader without
                // passing through the reader factory.
                return OracleCommand.ExecuteReader(CommandBehavior);
            }
            catch (OracleException ex)
            {
                throw new OracleDatabaseException(ex.Message, ex);
            }
        }
        #endregion

    }
}
