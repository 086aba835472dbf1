/*
 * Wraps an OracleTransaction so that it can be completed only once, and rolls it back on disposal
 * if it was never completed. Commit and Rollback share the _isCompleted flag, so after either one
 * has run, calling either again throws InvalidOperationException.
 */
using System;
using System.Data.Common;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal sealed class OracleDatabaseTransaction : DatabaseTransaction
    {
        private bool _isDisposed;
        private bool _isCompleted;

        internal OracleDatabaseTransaction(OracleTransaction txn, OracleDatabaseConnection conn, bool ownConnection)
            : base(txn, conn, ownConnection)
        {
            OracleTransaction = txn;
        }

        /// <summary>
        /// Kept apart from the base's transaction for typed access, and set to null on disposal.
        /// </summary>
        internal OracleTransaction OracleTransaction { get; private set; }

        public override void Commit()
        {
            if (!_isCompleted)
            {
                OracleTransaction.Commit();
                // The flag is set only after Commit returns, so a commit that throws leaves the
                // transaction open for Rollback or disposal.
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
                OracleTransaction.Rollback();
                _isCompleted = true;
            }
            else
            {
                throw new InvalidOperationException("Transaction could not be rolled back. Already completed.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (!_isCompleted)
                    {
                        // An uncompleted transaction is rolled back before disposal, so leaving a
                        // using block without calling Commit discards the work.
                        Rollback();
                    }

                    OracleTransaction?.Dispose();
                    OracleTransaction = null;
                }

                base.Dispose(disposing);

                _isDisposed = true;
            }
        }
    }
}
