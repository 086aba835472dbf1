using System;
using System.Data.Common;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data
{
    /// <summary>
    /// Base class for Database transactions.
    /// </summary>
    public abstract class DatabaseTransaction : IDisposable
    {
        /// <summary>
        /// When true, disposing the transaction also disposes its connection; sustained and
        /// external connections are created without this ownership.
        /// </summary>
        private readonly bool _ownConnection;
        /// <summary>
        /// The Commit method permits you to commit the currently-open transaction.
        /// </summary>
        public abstract void Commit();
        /// <summary>
        /// The Rollback method permits you to rollback the currently-open transaction.
        /// </summary>
        public abstract void Rollback();

        // This constructor is placed here (even though abstract types cannot be instantiated) because the
        // version released has a public construtctor available to anyone, so
        // it must be left here to satisfy any code that relies type and name matching the
        //  assembly to which it was compiled against.
        ///<summary>
        /// Base constructor intended for creating a sub-instance of the DatabaseTransaction.
        ///</summary>
        protected DatabaseTransaction()
        {
            // No need to Verify as this constructor, while public, cannot be reached as DatabaseTransaction is marked abstract.
        }

        /// <summary>
        /// Base-class constructor for a provider-specific implementation of the DatabaseTransaction class.
        /// </summary>
        protected DatabaseTransaction(DbTransaction txn, DatabaseConnection conn, bool ownConnection)
        {
            Guard.VerifyArgumentNotNull(txn, nameof(txn));

            Connection = conn;
            _ownConnection = ownConnection;
            DbTransaction = txn;
        }

        /// <summary>
        /// Must be overridden in a version-specific implementation of the DatabaseTransaction class.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The connection is disposed before the transaction; both references are then
                // cleared, which makes the context see the transaction as no longer open.
                if (_ownConnection)
                {
                    Connection?.Dispose();
                }
                DbTransaction?.Dispose();
                Connection = null;
                DbTransaction = null;
            }
        }

        /// <summary>
        /// The Dispose method releases all of the resources that are being used to access a data source.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressed even though no finalizer is declared, so derived types that add one are
            // not finalized again after Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets teh internal value of DbTransaction.
        /// With OneNetXL, this should remain NULL until it is time to Dispose of connection.
        /// </summary>
        protected internal DbTransaction DbTransaction { get; private set; }

        /// <summary>
        /// Gets or sets the database connection.  With OneNetXL, this should remain NULL until it is time to Dispose of connection.
        /// <para />
        /// The declared limitation of the Connection property is only to spare the calling developer any
        /// steps associated with Connection Management. Dispose of the resource when you are done with it
        /// using the Dispose method, using the keyword, or in Visual Basic, the Exit Try structured
        /// exception handling construct.
        /// </summary>
        protected internal DatabaseConnection Connection { get; set; }
    }
}
