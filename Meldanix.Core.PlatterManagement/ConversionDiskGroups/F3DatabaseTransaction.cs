/*
 * Exposes a data-layer DatabaseTransaction through IF3DatabaseTransaction. It passes Commit and
 * Dispose straight to the wrapped transaction and adds no behaviour of its own.
 */
using Meldanix.Data;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3DatabaseTransaction : IF3DatabaseTransaction, System.IDisposable
    {
        private readonly DatabaseTransaction _transaction;

        public F3DatabaseTransaction(DatabaseTransaction transaction) 
        {
            _transaction = transaction;
        }

        public void Commit()
        {
            _transaction.Commit();
        }

        public void Dispose()
        {
            _transaction.Dispose();
        }
    }
}
