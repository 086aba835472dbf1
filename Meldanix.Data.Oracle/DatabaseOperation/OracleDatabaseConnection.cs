/*
 * Opens an Oracle connection from configuration settings and wraps it as a DatabaseConnection that
 * can start read-committed transactions. Create is the entry point: it constructs and opens the
 * OracleConnection, disposes it again if anything fails, and translates OracleException into
 * OracleDatabaseException. Dispose releases the wrapped connection once and then defers to the
 * base class.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Configuration;
using System.Data;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    /// <summary>
    /// Oracle imlementation of connection to the database.
    /// </summary>
    internal sealed class OracleDatabaseConnection : DatabaseConnection
    {
        #region Private Members

        private bool _isDisposed = false;

        #endregion

        #region Internal Methods

        internal OracleDatabaseConnection(OracleConnection connection) : base(connection)
        {
            OracleConnection = connection;
        }

        internal static OracleDatabaseConnection Create(ConnectionStringSettings settings)
        {
            OracleConnection connection = null;

            try
            {
                connection = new OracleConnection(settings.ConnectionString);
                // The connection is opened before it is wrapped, so every instance returned by
                // Create starts open.
                connection.Open();
                return new OracleDatabaseConnection(connection);
            }
            catch (OracleException ex)
            {
                // A connection whose Open failed is disposed before the translated exception is
                // thrown. Any other exception gets the same cleanup and is rethrown as is.
                connection?.Dispose();
                throw new OracleDatabaseException(ex.Message, ex);
            }
            catch
            {
                connection?.Dispose();
                throw;
            }
        }

        #endregion

        #region Internal Properties

        internal OracleConnection OracleConnection { get; private set; }

        #endregion

        #region Public Methods

        public override DatabaseTransaction CreateTransaction(bool ownConnection = true)
        {
            DatabaseTransaction transaction = null;
            try
            {
                // Every transaction uses ReadCommitted isolation. ownConnection is passed to the
                // transaction unchanged.
                transaction = new OracleDatabaseTransaction(OracleConnection.BeginTransaction(IsolationLevel.ReadCommitted), this, ownConnection);
            }
            catch
            {
                transaction?.Dispose();
                throw;
            }

            return transaction;
        }

        #endregion

        #region IDisposable Methods

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Free any other managed objects here.
                    OracleConnection?.Dispose();
                    // Clearing the property makes later reads return null instead of a disposed
                    // connection.
                    OracleConnection = null;
                }

                // Call base class implementation.
                base.Dispose(disposing);
                // The flag makes repeated Dispose calls do nothing after the first, including the
                // base call.
                _isDisposed = true;
            }
        }

        #endregion
    }
}
