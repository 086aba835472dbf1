/*
 * Supplies Oracle connections, commands and transactions to the library's data access layer.
 * CreateConnection first checks that the configured connection string names the managed Oracle
 * client, then builds a connection from it. CreateCommand binds a new OracleCommand to the given
 * wrapped connection and optional transaction, and wraps it with the reader factory.
 * UseTransaction adopts an externally created transaction without taking ownership of its
 * connection.
 */
using System;
using System.Data.Common;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal sealed class OracleDatabaseOperationProvider : DatabaseOperationProvider
    {
        private const string ORACLE_PROVIDER = "Oracle.ManagedDataAccess.Client";

        private DatabaseOperationProviderConfiguration _config;
        private DatabaseReaderFactory _databaseReaderFactory;
        /// <summary>
        /// Set only after validation passes, so a failed check is repeated on the next
        /// CreateConnection.
        /// </summary>
        private bool _checkConnectionString;

        internal OracleDatabaseOperationProvider(DatabaseOperationProviderConfiguration config, DatabaseReaderFactory databaseReaderFactory)
        {
            _config = config;
            _databaseReaderFactory = databaseReaderFactory;
        }

        public override DatabaseCommand CreateCommand(DatabaseConnection conn, DatabaseTransaction tran)
        {
            // VerifyType outputs the argument as the Oracle wrapper type, which gives access to
            // the underlying OracleConnection.
            Guard.VerifyType(conn, nameof(conn), out OracleDatabaseConnection dbConnection);

            OracleDatabaseTransaction dbTransaction = null;
            // A null transaction is allowed and leaves the command outside any transaction.
            if (tran != null)
            {
                Guard.VerifyType(tran, nameof(tran), out dbTransaction);
            }

            // InitialLONGFetchSize sets how much LONG column data the provider fetches with each
            // row.
            OracleCommand command = new OracleCommand()
            {
                Connection = dbConnection.OracleConnection,
                Transaction = dbTransaction?.OracleTransaction,
                InitialLONGFetchSize = 100
            };

            return new OracleDatabaseCommand(command, _databaseReaderFactory);
        }

        public override DatabaseConnection CreateConnection()
        {
            if (!_checkConnectionString)
            {
                validateConnectionStringProvider();
                _checkConnectionString = true;
            }

            return OracleDatabaseConnection.Create(_config.ConnectionString);
        }

        private void validateConnectionStringProvider()
        {
            // Validate that the configured ConnectionString.ProviderName has the expected value.
            if (!_config.ConnectionString.ProviderName.Equals(ORACLE_PROVIDER, StringComparison.OrdinalIgnoreCase))
            {
                throw new DatabaseOperationException("Invalid database provider for dataSource '" + _config.ConnectionString.Name
                    + "' Expected: 'Oracle.ManagedDataAccess.Client' Found: '" + _config.ConnectionString.ProviderName + "'");
            }
        }

        public override DatabaseTransaction UseTransaction(DbTransaction txn)
        {
            Guard.VerifyType(txn, nameof(txn), out OracleTransaction oracleTransaction);
            Guard.VerifyType(txn.Connection, nameof(txn.Connection), out OracleConnection oracleConnection);
            // The false flag marks the connection as not owned by the wrapper, since the caller
            // created it.
            return new OracleDatabaseTransaction(oracleTransaction, new OracleDatabaseConnection(oracleConnection), false);
        }
    }
}
