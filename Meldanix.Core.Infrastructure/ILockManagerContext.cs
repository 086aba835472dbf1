using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// ILockManagerContext. This interface is used to abstract OpenContext's data access layer for the lock manager down to a series of static queries.
    /// </summary>
    public interface ILockManagerContext
    {
        /// <summary>
        /// Lock table writes should run inside the transaction from ObtainDatabaseTransaction so
        /// that the insert or update is atomic.
        /// </summary>
        bool InsertLockTable();

        long UpdateLockTable();

        DatabaseTransaction ObtainDatabaseTransaction();
   }
}
