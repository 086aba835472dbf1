/*
 * Creates the SQL Server objects behind the provider-neutral command, transaction and connection
 * types. CreateConnection checks, on its first call, that the configured connection string names
 * the System.Data.SqlClient provider, and then builds connections from that string. CreateCommand
 * binds a new SqlCommand to a given connection and an optional transaction. UseTransaction wraps
 * an existing ADO.NET transaction without taking ownership of its connection.
 */
using System.Data.Common;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Exceptions;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal sealed class SqlServerDatabaseOperationProvider : DatabaseOperationProvider
    {
        private const string SQL_PROVIDER = "System.Data.SqlClient";
        private DatabaseReaderFactory _databaseReaderFactory;
        private DataOperationConfiguration _config;
        private bool _checkConnectionString;

        internal SqlServerDatabaseOperationProvider(DataOperationConfiguration config, DatabaseReaderFactory databaseReaderFactory)
        {
            _config = config;
            _databaseReaderFactory = databaseReaderFactory;
        }

        public override DatabaseCommand CreateCommand(DatabaseConnection conn, DatabaseTransaction tran)
        {
            Guard.VerifyType(conn, nameof(conn), out SqlServerDatabaseConnection sqlConn);
            Guard.VerifyArgumentNotNull(sqlConn, nameof(sqlConn));

            SqlServerDatabaseTransaction txn = null;

            // A null transaction is allowed and leaves the command outside any transaction.
            if (tran != null)
            {
                Guard.VerifyType(tran, nameof(tran), out txn);
            }

            SqlCommand sqlCommand = new SqlCommand
            {
                Connection = sqlConn.SqlConnection,
                Transaction = txn?.SqlTransaction
            };

            return new SqlServerDatabaseCommand(sqlCommand, _databaseReaderFactory);
        }

        public override DatabaseTransaction UseTransaction(DbTransaction txn)
        {
            Guard.VerifyType(txn, nameof(txn), out SqlTransaction sqlTxn);
            Guard.VerifyType(txn.Connection, nameof(txn.Connection), out SqlConnection sqlConnection);

            // The connection came with the caller's transaction, so the wrapper is created with
            // ownConnection false.
            return new SqlServerDatabaseTransaction(sqlTxn, new SqlServerDatabaseConnection(sqlConnection), ownConnection: false);
        }

        public override DatabaseConnection CreateConnection()
        {
            // The provider check runs only until it first passes. If it throws, the flag stays
            // false and the next call checks again.
            if (!_checkConnectionString)
            {
                validateConnectionStringProvider();
                _checkConnectionString = true;
            }

            return SqlServerDatabaseConnection.Create(_config.ConnectionString);
        }

        private void validateConnectionStringProvider()
        {
            // The comparison ignores case, so "system.data.sqlclient" is accepted as well.
            if (!_config.ConnectionString.ProviderName.Equals(SQL_PROVIDER, System.StringComparison.OrdinalIgnoreCase))
            {
                throw new DatabaseOperationException("Invalid database provider for dataSource '" + _config.ConnectionString.Name + "' Expected: '" + SQL_PROVIDER + "' Found: '" + _config.ConnectionString.ProviderName + "'");
            }
        }
    }
}
