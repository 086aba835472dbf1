using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Data;
using System;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// Base class for data access layer classes.
    /// </summary>
    public class DataAccessBase : ITransactionProvider
    {
        /// <summary>
        /// Obtains a new, unscoped DataOperation for use with the IDataAccess. If this DataOperation is not scoped, it cannot be used to modify data.
        /// </summary>
        /// <param name="dataSourceName">The Data Source to obtain a DataOperation for.</param>
        public DataOperation NewUnscopedDataOperation(string dataSourceName)
        {
            // A fresh GenericDataAccess is built per call and not tied to any transaction scope,
            // so the operation it returns can read but not modify data.
            var dataAccess = new GenericDataAccess(dataSourceName);
            return dataAccess.NewDataOperation();
        }

        /// <summary>
        /// Obtains the current datetime from the database.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to obtain the datetime from.  </param>
        public DateTime GetDatabaseTime(string dataSourceName)
        {
            // The time comes from the database server, not the local clock, so timestamps stay
            // consistent across machines writing to the same data source.
            return DBUtils.GetDatabaseTime(dataSourceName);
        }

        /// <summary>
        /// Obtains a new scoped WVTransactionScope.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to create a ITransactionScope for.</param>
        /// <returns>A new scoped WVTransactionScope.</returns>
        protected WVTransactionScope ObtainTransactionScope(string dataSourceName)
        {
            // Each call opens a new transaction; the caller owns the returned scope and must call
            // Commit before Dispose, or the work is not committed.
            return new WVTransactionScope(dataSourceName);
        }

        /// <summary>
        /// Explicit interface implementation so callers holding only ITransactionProvider can still
        /// obtain a scope while the typed method stays protected.
        /// </summary>
        ITransactionScope ITransactionProvider.ObtainTransactionScope(string dataSourceName)
            => ObtainTransactionScope(dataSourceName);

        /// <summary>
        /// Defines a scoped transaction creator for multi-stage database transactions.
        /// </summary>
        protected class WVTransactionScope : ITransactionScope
        {
            /// <summary>
            /// Kept so that scoped data operations come from the same data access object that
            /// opened the transaction.
            /// </summary>
            private GenericDataAccess _genericDataAccess;
            private TransactionScope _transactionScope;

            /// <summary>
            /// Initializes a new instance of the <see cref="WVTransactionScope" /> class.
            /// </summary>
            /// <param name="dataSourceName">The name of the datasource to create a transaction scope for.</param>
            public WVTransactionScope(string dataSourceName)
            {
                _genericDataAccess = new GenericDataAccess(dataSourceName);
                // The transaction is opened in the constructor, so creating this object already
                // starts database work that Dispose must end.
                _transactionScope = _genericDataAccess.ObtainTransactionScope();
            }

            /// <summary>
            /// Gets the scoped underlying database-specific TransactionScope.
            /// </summary>
            public TransactionScope TransactionScope
            {
                get
                {
                    // After Dispose the inner scope is null; throwing here gives a clear error
                    // instead of a NullReferenceException.
                    if (_disposedValue)
                    {
                        throw new ObjectDisposedException(nameof(TransactionScope));
                    }

                    return _transactionScope;
                }
            }

            /// <summary>
            /// Gets a database-specific DataOperation that is scoped to the TransactionScope.
            /// </summary>
            /// <returns></returns>
            public DataOperation GetScopedDataOperation()
            {
                if (_disposedValue)
                {
                    // Operations from a disposed scope would no longer be enrolled in the
                    // transaction, so they are refused.
                    throw new ObjectDisposedException(nameof(_genericDataAccess));
                }

                return _genericDataAccess.NewDataOperation();
            }

            #region IDisposable Support

            private bool _disposedValue;

            /// <inheritdoc/>
            protected virtual void Dispose(bool disposing)
            {
                // Guarded by the flag so a second Dispose call does nothing rather than failing on
                // the now-null scope.
                if (!_disposedValue)
                {
                    // Goes through the property, which is safe only because the disposed flag is
                    // still false at this point; setting the flag first would make this throw.
                    TransactionScope.Dispose();
                    _transactionScope = null;
                    _genericDataAccess = null;

                    _disposedValue = true;
                }
            }

            /// <inheritdoc/>
            public void Dispose()
            {
                Dispose(true);
            }

            #endregion

            /// <inheritdoc/>
            public void Commit()
            {
                // Commit after Dispose throws ObjectDisposedException through the property getter.
                TransactionScope.Commit();
            }
        }

    }
}
