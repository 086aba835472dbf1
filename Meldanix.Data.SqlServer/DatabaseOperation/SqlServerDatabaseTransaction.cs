using System;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal sealed class SqlServerDatabaseTransaction : DatabaseTransaction
    {
        private bool _isDisposed;
        private bool _isCompleted;

        internal SqlServerDatabaseTransaction(SqlTransaction txn, SqlServerDatabaseConnection conn, bool ownConnection)
            : base(txn, conn, ownConnection)
        {
            SqlTransaction = txn;
        }

        internal SqlTransaction SqlTransaction { get; private set; }

        /// <summary>
        /// A transaction completes only once; a second Commit or Rollback throws.
        /// </summary>
        public override void Commit()
        {
            if (!_isCompleted)
            {
                SqlTransaction.Commit();
                _isCompleted = true;
            }
            else
            {
                throw new InvalidOperationException("Transaction could not be committed. Already completed.");
            }
        }

        public override void Rollback()
        {
            if (!_isCompleted)
            {
                SqlTransaction.Rollback();
                _isCompleted = true;
            }
            else
            {
                throw new InvalidOperationException("Transaction could not be rolled back. Already completed.");
            }
        }

        /// <summary>
        /// Disposing a transaction that was never committed or rolled back rolls it back first, so
        /// unfinished work is not kept.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (!_isCompleted)
                    {
                        Rollback();
                    }

                    SqlTransaction?.Dispose();
                    SqlTransaction = null;
                }

                // The base class is told to dispose even on the finalizer path; it decides whether
                // the connection goes with it.
                base.Dispose(disposing);

                _isDisposed = true;
            }
        }
    }
}
