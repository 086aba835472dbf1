/*
 * Exposes a DatabaseTransaction through ITransaction, forwarding Commit, Rollback and Dispose to
 * it. These members are virtual so a subclass can intercept them.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    public class DatabaseTransactionWrapper : ITransaction, IDisposable
    {
        /// <summary>
        /// Stored as given; the wrapper disposes it when it is disposed itself.
        /// </summary>
        private readonly DatabaseTransaction _transaction;

        public DatabaseTransactionWrapper(DatabaseTransaction transaction)
        {
            _transaction = transaction;
        }

        public virtual void Commit()
        {
            _transaction.Commit();
        }

        public virtual void Dispose()
        {
            _transaction.Dispose();
        }

        public virtual void Rollback()
        {
            _transaction.Rollback();
        }

        public void TransactionScope()
        {
            _transaction.Commit();
        }
    }
}
