using System;
using System.Data.Common;

namespace Meldanix.Data
{
    /// <summary>
    /// Manages a unique connection for a series of database operations
    /// </summary>
    [Obsolete("Deprecated. Consider using DatabaseContext.BeginTransaction()")]
    public class TransactionScope : IDisposable, Legacy.ITransaction
    {
        private Legacy.AccessBase _dab;

        private bool _completed;
        private bool _previouslyObtained;
        private DbConnection _connection;
        private SustainedConnection _sustainedConn;
        private bool _isDisposed;

        internal TransactionScope(Legacy.AccessBase dab, bool isUserTransaction)
        {
            _dab = dab;
            // A transaction already on the shared AccessBase makes this a nested scope. It opens
            // no connection and begins no transaction, and its Commit, Rollback and Dispose leave
            // the outer transaction alone.
            if (_dab.Transaction != null)
            {
                _previouslyObtained = true;
                return;
            }

            if(_dab.Database.IsSustainedConnection)
            {
                _connection = _dab.Database.SustainedConnection;
            }
            else
            {
                // This scope owns only a SustainedConnection it creates here, and disposes it in
                // Dispose. One that was already active is left to whoever opened it.
                _sustainedConn = new SustainedConnection(_dab);
                _connection = _dab.Database.SustainedConnection;
            }
            if (_connection == null)
                throw new ArgumentNullException("_connection", "The Connection could not be obtained from the Transaction.");
            
            // The transaction is stored on the shared AccessBase, so any scope built later on it
            // is treated as nested until this scope is disposed.
            _dab.Transaction = _dab.Database.BeginTransaction(_connection, isUserTransaction);
        }

        /// <summary>
        /// The name of the data source associated with the handle.
        /// </summary>
        [Obsolete("Deprecated. Consider using DataSourceName on DatabaseContext")]
        public string DataSourceName { get { return _dab.DataSourceName; } }

        /// <summary>
        /// The Database that is associated with this TransactionScope.
        /// </summary>
        internal Database.OnBaseDatabase Database { get { return _dab.Database; } }

        /// <summary>
        /// The Transaction associated with this instance
        /// </summary>
        public DbTransaction Transaction { get { return _dab.Transaction; } }

        internal Legacy.AccessBase DataAccess { get { return _dab; } }

        internal bool IsSustainedConnection
        {
            get { return _dab.Database.IsSustainedConnection; }
        }

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        /// <seealso cref="System.Data.Common.DbTransaction.Commit()"/>
        [Obsolete("Deprecated. Consider using DatabaseTransaction.Commit()")]
        public virtual void Commit()
        {
            // Transaction is null once the owning scope has been disposed, so a call after that
            // throws.
            if (_dab.Transaction != null)
            {
                if (!_completed)
                {
                    // A nested scope returns without committing and never marks itself completed,
                    // so the outer scope decides the outcome.
                    if (!_previouslyObtained)
                    {
                        _dab.Transaction.Commit();
                        _completed = true;
                    }
                }
                else
                    throw new InvalidOperationException("Transaction could not be committed.  Already completed.");
            }
            else
                throw new InvalidOperationException("Transaction could not be found.  Already disposed?");
        }

        /// <summary>
        /// Rolls back all the actions that have taken place in the context of the active transaction. This can only be called once.  After it has been rolled back, it can no longer be used.
        /// </summary>
        /// <seealso cref="System.Data.Common.DbTransaction.Rollback()"/>
        [Obsolete("Deprecated. Consider using DatabaseTransaction.Rollback()")]
        public virtual void Rollback()
        {
            if (_dab.Transaction != null)
            {
                if (!_completed)
                {
                    if (!_previouslyObtained)
                    {
                        _dab.Transaction.Rollback();
                        _completed = true;
                    }
                }
                else
                    throw new InvalidOperationException("Transaction could not be rolled back.  Already completed.");
            }
            else
                throw new InvalidOperationException("Transaction could not be found.  Already disposed?");
        }

        /// <summary>
        /// Dispose will rollback the current transaction, if it has not already been completed.
        /// This controls whether or not the connection is returned to the connection pool, so it is extremely important
        /// that you call this after you are finished with the transaction.
        /// 
        /// Consider using a "using" statement, which will automatically rollback the transaction if it has not already been completed.
        /// </summary>
        [Obsolete("Deprecated. Consider using DatabaseTransaction.Dispose()")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [Obsolete("Deprecated. Consider using DatabaseTransaction.Dispose()")]
        protected virtual void Dispose(bool disposing)
        {
            // A nested scope skips cleanup entirely, because the transaction and connection belong
            // to the outer scope.
            if (!_isDisposed && !_previouslyObtained)
            {
                if (disposing)
                {
                    if (!_completed)
                    {
                        // Rollback must run before Transaction is cleared below, because it throws
                        // when Transaction is null.
                        Rollback();
                    }
                    if (_sustainedConn != null)
                    {
                        _sustainedConn.Dispose();
                    }

                    _dab.Transaction.Dispose();
                    _dab.Transaction = null;
                    _sustainedConn = null;
                    _connection = null;
                }
            }

            // This is set even for nested scopes, so a repeated Dispose call does nothing.
            _isDisposed = true;
        }
    }
}
