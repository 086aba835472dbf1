using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    /// <summary>
    ///     Wrapper around an SqlConnection
    /// </summary>
    internal sealed class SqlServerDatabaseConnection : DatabaseConnection
    {
        private bool _isDisposed;

        internal SqlServerDatabaseConnection(SqlConnection connection)
            : base(connection)
        {
            SqlConnection = connection;
        }

        /// <summary>
        /// Opens the connection straight away; on any failure the connection is disposed before the
        /// error is passed on.
        /// </summary>
        internal static SqlServerDatabaseConnection Create(ConnectionStringSettings settings)
        {
            var connection = new SqlConnection(settings.ConnectionString);
            try
            {
                connection.Open();
                // Runs right after Open, once per new connection, before the wrapper is handed
                // out.
                setIsolationLevel(connection);
            }
            catch (SqlException exception)
            {
                // SqlException is wrapped as SqlServerDatabaseException; any other error is
                // rethrown unchanged.
                connection?.Dispose();
                throw new SqlServerDatabaseException(exception.Message, exception);
            }
            catch
            {
                connection?.Dispose();
                throw;
            }
            return new SqlServerDatabaseConnection(connection);
        }

        internal SqlConnection SqlConnection { get; private set; }


        /// <summary>
        ///     Creates a new transaction
        /// </summary>
        /// <param name="ownConnection">do I own the sql connection - should I dispose of it when I'm done</param>
        /// <returns></returns>
        public override DatabaseTransaction CreateTransaction(bool ownConnection = true)
        {
            DatabaseTransaction transaction =  null;
            try
            {
                // Every transaction runs at ReadUncommitted, so it can read uncommitted rows from
                // other sessions.
                transaction = new SqlServerDatabaseTransaction(
                    SqlConnection.BeginTransaction(IsolationLevel.ReadUncommitted), this, ownConnection);
            }
            catch
            {
                transaction?.Dispose();
                throw;
            }
            return transaction;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The connection is disposed only for an explicit Dispose and set to null so a
                    // second call does nothing.
                    SqlConnection?.Dispose();
                    SqlConnection = null;
                }
                // Disposing connection - Therefore, set to true
                base.Dispose(disposing);
                _isDisposed = true;
            }
        }

        /// <summary>
        /// GetSchema does not support ReadUncommitted isolation level
        /// So temporarily turn on ReadUncommitted so that we don't hang on schema calls...
        /// </summary>
        private static void setIsolationLevel(SqlConnection connection)
        {
            // Starting and committing an empty ReadUncommitted transaction leaves that isolation
            // level on the connection for later commands.
            using (var transaction = connection.BeginTransaction(IsolationLevel.ReadUncommitted))
            {
                transaction.Commit();
            }
        }
    }
}
